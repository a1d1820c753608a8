/*
 * Owns the square board of GridCells and runs each turn. A turn clears lines, spawns the previewed
 * units, clears again and picks the next previews. StartGame or ResetField(true) places three
 * random units and prepares newSpawnAmount previews. After each move, SpawnTick uses
 * CheckWhatToDelete to fill the shared toDelete mask. _whereToSpawn and _whatToSpawn hold the
 * pending previews, kept in step by index. The events report cleared counts and a full board.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class Spawner : MonoBehaviour
{
	public List<Transform> gridRows;
	public List<List<GridCell>> grid;
	public int[,] toDelete;

	public int newSpawnAmount = 3;
	public int lineSize = 5;

	private List <IntVector> _whereToSpawn;
	private List <CellType> _whatToSpawn;

	private static Spawner _instance;
	public static Spawner Instance{
		get{
			if (_instance == null) {
				// Throws rather than returning null when read before Awake has run.
				throw new System.NullReferenceException ("Instance is equals to null");
			}
			return _instance;
		}
	}

	/// <summary>
	/// Both events start with an empty delegate, so raising them with no subscribers does not
	/// throw.
	/// </summary>
	public event Action OnGameEnd = delegate {};
	public event Action <int> OnWaveCleared = delegate{};

	/// <summary>
	/// Builds grid[row][column] from gridRows. Each row must have at least gridRows.Count children,
	/// because the board is square and only that many children are read.
	/// </summary>
	void Awake(){
		_instance = this;
		int totalCount = gridRows.Count;
		grid = new List<List<GridCell>>();
		toDelete = new int[totalCount,totalCount];
		for (int i = 0; i < totalCount; i++) {
			grid.Add(new List<GridCell>());
			for (int j = 0; j < totalCount; j++) {
				grid[i].Add(gridRows[i].GetChild(j).GetComponent<GridCell>());
			}
		}
	}

	public void StartGame(){
		PrepareFieldUnits ();
	}

	private void PrepareFieldUnits(){
		int size = grid.Count;
		List<IntVector> freeCells = new List <IntVector>();
		for (int x = 0; x < size; x++) {
			for (int y = 0; y < size; y++) {
				freeCells.Add(new IntVector(x,y));
			}
		}

		// Fisher-Yates shuffle, so the first entries are distinct random cells.
		for (int i = 0; i < freeCells.Count; i++) {
			IntVector temp = freeCells[i];
			int randomIndex = UnityEngine.Random.Range(i, freeCells.Count);
			freeCells[i] = freeCells[randomIndex];
			freeCells[randomIndex] = temp;
		}

		// Fills the first three shuffled cells at once. Range(1,8) excludes 8, so types 1 to 7 are
		// used. The board needs at least 3 + newSpawnAmount cells.
		for (int i = 0; i < 3; i++) {
			grid[freeCells[i].x][freeCells[i].y].PrepareForSpawn((CellType)UnityEngine.Random.Range(1,8));
			grid[freeCells[i].x][freeCells[i].y].Spawn();
		}

		_whereToSpawn = new List <IntVector>();
		_whatToSpawn = new List <CellType>();
		for (int i = 3; i < 3 + newSpawnAmount; i++) {
			_whereToSpawn.Add(freeCells[i]);
			_whatToSpawn.Add((CellType)UnityEngine.Random.Range(1,8));

			grid[_whereToSpawn[i-3].x][_whereToSpawn[i-3].y].PrepareForSpawn(_whatToSpawn[i-3]);
		}
	}

	/// <summary>
	/// Clears toDelete and then marks with 1 every cell in a run of at least lineSize equal,
	/// non-empty types. It runs four passes: along the first index, along the second index, the
	/// down-right diagonal and the anti-diagonal.
	/// </summary>
	public void CheckWhatToDelete(){
		int size = gridRows.Count;

		for (int x = 0; x < size; x++) {
			for (int y = 0; y < size; y++) {
				toDelete[x,y] = 0;
			}
		}

		// Starts stop at size - lineSize so a run of lineSize fits. Once a start matches, marking
		// runs on until the type changes, so runs longer than lineSize are marked whole. On a 9 by
		// 9 board with lineSize 5, a run of 6 from row 2 is marked 2 to 7 by the start at 2, and
		// again by the start at 3.
		for (int x = 0; x < size - lineSize + 1; x++) {
			for (int y = 0; y < size; y++) {
				if(grid[x][y].type == CellType.Empty){
					continue;
				}
				bool equal = true;
				for (int i = 0; i < lineSize; i++) {
					if(grid[x+i][y].type != grid[x][y].type){
						equal = false;
					}
				}
				if(equal){
					for (int i = 0; x+i < size; i++) {
						if(grid[x+i][y].type == grid[x][y].type){
							toDelete[x+i,y] = 1;
						} else {
							break;
						}
					}
				}
			}
		}
		for (int x = 0; x < size; x++) {
			for (int y = 0; y < size - lineSize + 1; y++) {
				if(grid[x][y].type == CellType.Empty){
					continue;
				}
				bool equal = true;
				for (int i = 0; i < lineSize; i++) {
					if(grid[x][y+i].type != grid[x][y].type){
						equal = false;
					}
				}
				if(equal){
					for (int i = 0; y+i < size; i++) {
						if(grid[x][y+i].type == grid[x][y].type){
							toDelete[x,y+i] = 1;
						} else {
							break;
						}
					}
				}
			}
		}
		for (int x = 0; x < size - lineSize + 1; x++) {
			for (int y = 0; y < size - lineSize + 1; y++) {
				if(grid[x][y].type == CellType.Empty){
					continue;
				}
				bool equal = true;
				for (int i = 0; i < lineSize; i++) {
					if(grid[x+i][y+i].type != grid[x][y].type){
						equal = false;
					}
				}
				if(equal){
					for (int i = 0; y+i < size && x+i < size; i++) {
						if(grid[x+i][y+i].type == grid[x][y].type){
							toDelete[x+i,y+i] = 1;
						} else {
							break;
						}
					}
				}
			}
		}
		// Starts at lineSize-1 because this diagonal walks x down while y goes up.
		for (int x = lineSize-1; x < size; x++) {
			for (int y = 0; y < size - lineSize + 1; y++) {
				if(grid[x][y].type == CellType.Empty){
					continue;
				}
				bool equal = true;
				for (int i = 0; x-i >= 0 && y+i < size && i < lineSize; i++) {
					if(grid[x-i][y+i].type != grid[x][y].type){
						equal = false;
					}
				}
				if(equal){
					for (int i = 0; y+i < size && x-i >= 0; i++) {
						if(grid[x-i][y+i].type == grid[x][y].type){
							toDelete[x-i,y+i] = 1;
						} else {
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Row is the negated world y and column the world x, both cut toward zero. A position of (3.4,
	/// -2.7) gives grid[2][3].
	/// </summary>
	public GridCell GridCellByWorldCoordinates(Vector3 coords){
		return grid[(int)(-coords.y)][(int)coords.x];
	}

	/// <summary>
	/// Picks a random cell that is Empty, has no tempUnit and is not in _whereToSpawn. Returns
	/// (-1,-1) when there is none.
	/// </summary>
	private IntVector FindAnotherFreeCell(){
		int gridSize = grid.Count;
		List<IntVector> freeCells = new List <IntVector> ();
		for (int x = 0; x < gridSize; x++) {
			for(int y = 0; y < gridSize; y++){
				bool filter = false;
				for (int i = 0; i < _whereToSpawn.Count; i++) {
					if(_whereToSpawn[i] == new IntVector(x,y)){
						filter = true;
					}
				}
				if(filter){
					continue;
				}

				if(grid[x][y].type == CellType.Empty && grid[x][y].tempUnit == null){
					freeCells.Add(new IntVector(x,y));
				}
			}
		}
		if (freeCells.Count == 0) {
			return new IntVector(-1, -1);
		}

		return freeCells[UnityEngine.Random.Range(0,freeCells.Count)];
	}

	/// <summary>
	/// First clears any line the move made. When something clears, the turn ends without spawning
	/// and the previews stay.
	/// </summary>
	public void SpawnTick(){
		int size = grid.Count;
		int deletedCount = 0;
		CheckWhatToDelete ();

		for (int i = 0; i < size; i++) {
			for (int j = 0; j < size; j++) {
				if(toDelete[i,j] == 1){
					// Bang calls the callback before it returns, so the lambda frees the cell
					// while i and j still point at it.
					grid[i][j].unit.Bang(() => grid[i][j].FreeCell());
					deletedCount++;
				}
			}
		}

		if (deletedCount > 0) {
			OnWaveCleared(deletedCount);
			return;
		}

		for (int i = 0; i < _whereToSpawn.Count; i++) {
			
			// The player moved a unit onto this preview cell, so the preview is moved to another
			// free cell and spawned there. With no free cell left, it is skipped.
			if (grid [_whereToSpawn [i].x] [_whereToSpawn [i].y].type != CellType.Empty) {

				IntVector newCell = FindAnotherFreeCell ();

				if (newCell.x == -1 && newCell.y == -1) {
					continue;
				}
				grid[_whereToSpawn[i].x][_whereToSpawn[i].y].RemovePrepared();

				_whereToSpawn [i] = newCell;
				grid [newCell.x] [newCell.y].PrepareForSpawn (_whatToSpawn [i]);
				grid [newCell.x] [newCell.y].Spawn ();
			
			} else {

				grid[_whereToSpawn[i].x][_whereToSpawn[i].y].Spawn();
			
			}
		}

		// Spawned units can complete lines too. deletedCount is still 0 here, because the first
		// pass returned if it counted any.
		CheckWhatToDelete ();
		for (int i = 0; i < size; i++) {
			for (int j = 0; j < size; j++) {
				if(toDelete[i,j] == 1){
					grid[i][j].unit.Bang(() => grid[i][j].FreeCell());
					deletedCount++;
				}
			}
		}

		List<IntVector> freeCells = new List <IntVector>();
		for (int x = 0; x < size; x++) {
			for (int y = 0; y < size; y++) {
				if(grid[x][y].type == CellType.Empty && grid[x][y].tempUnit == null)
				freeCells.Add(new IntVector(x,y));
			}
		}

		for (int i = 0; i < freeCells.Count; i++) {
			IntVector temp = freeCells[i];
			int randomIndex = UnityEngine.Random.Range(i, freeCells.Count);
			freeCells[i] = freeCells[randomIndex];
			freeCells[randomIndex] = temp;
		}

		_whereToSpawn = new List <IntVector>();
		_whatToSpawn = new List <CellType>();
		// Near the end of a game there can be fewer free cells than newSpawnAmount, so only that
		// many previews are prepared.
		for (int i = 0; i < Mathf.Min(freeCells.Count, newSpawnAmount); i++) {
			_whereToSpawn.Add(freeCells[i]);
			_whatToSpawn.Add((CellType)UnityEngine.Random.Range(1,8));

			grid[freeCells[i].x][freeCells[i].y].PrepareForSpawn(_whatToSpawn[i]);
		}

		// Raised even with 0, so listeners hear about each finished turn.
		OnWaveCleared(deletedCount);

		int activeCells = 0;
		for (int x = 0; x < grid.Count; x++) {
			for (int y = 0; y < grid.Count; y++) {
				if (grid[x][y].type != CellType.Empty)
					activeCells++;
			}
		}

		// The game ends only when every cell has a type. On a 9 by 9 board that is 81 cells.
		if (activeCells == grid.Count * grid.Count) {
			OnGameEnd();
		}
	}

	/// <summary>
	/// Destroys placed and preview units and empties every cell and the pending plans. spawnNew
	/// decides whether a fresh opening layout follows.
	/// </summary>
	public void ResetField(bool spawnNew){
		int size = grid.Count;
		for (int i = 0; i < size; i++) {
			for (int j = 0; j < size; j++) {
				if(grid[i][j].unit != null){
					grid[i][j].unit.Kill();
				}
				if(grid[i][j].tempUnit != null){
					grid[i][j].tempUnit.GetComponent<Unit>().Kill();
				}
				grid[i][j].type = CellType.Empty;
			}
		}
		_whatToSpawn = new List <CellType>();
		_whereToSpawn = new List <IntVector>();

		if (spawnNew) {
			PrepareFieldUnits();
		}
	}
}
