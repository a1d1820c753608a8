/// <summary>
/// A board position: x is the row and y the column, as in grid[x][y].
/// </summary>
public struct IntVector
{
	public int x;
	public int y;

	public IntVector(int x, int y){
		this.x = x;
		this.y = y;
	}

	public static bool operator ==(IntVector a, IntVector b){
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(IntVector a, IntVector b){
		return !(a == b);
	}
}
