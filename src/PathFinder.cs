using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Breadth-first search over the board through Empty cells, to the four neighbours.
/// </summary>
public class PathFinder : MonoBehaviour
{
	public static PathFinder Instance;

	void Awake(){
		Instance = this;
	}

	/// <summary>
	/// Returns the world positions of the cells after from up to to along a shortest path, or an
	/// empty list when to cannot be reached.
	/// </summary>
	public List<Vector3> FindPath(Vector3 from, Vector3 to){
		List<List<GridCell>> grid = Spawner.Instance.grid;
		int size = grid.Count;
		IntVector start = new IntVector ((int)-from.y, (int)from.x);
		IntVector end = new IntVector ((int)-to.y, (int)to.x);
		IntVector?[,] previous = new IntVector?[size, size];
		Queue<IntVector> queue = new Queue<IntVector> ();
		previous [start.x, start.y] = start;
		queue.Enqueue (start);
		while (queue.Count > 0 && previous [end.x, end.y] == null) {
			IntVector cell = queue.Dequeue ();
			IntVector[] neighbours = { new IntVector (cell.x + 1, cell.y), new IntVector (cell.x - 1, cell.y), new IntVector (cell.x, cell.y + 1), new IntVector (cell.x, cell.y - 1) };
			foreach (IntVector next in neighbours) {
				if (next.x >= 0 && next.y >= 0 && next.x < size && next.y < size && previous [next.x, next.y] == null && grid [next.x] [next.y].type == CellType.Empty) {
					previous [next.x, next.y] = cell;
					queue.Enqueue (next);
				}
			}
		}

		List<Vector3> path = new List<Vector3> ();
		if (previous [end.x, end.y] == null) {
			return path;
		}
		for (IntVector cell = end; cell != start; cell = previous [cell.x, cell.y].Value) {
			path.Insert (0, grid [cell.x] [cell.y].transform.position);
		}
		return path;
	}
}
