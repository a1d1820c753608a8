using UnityEngine;

/// <summary>
/// One board cell: the piece placed on it and the preview waiting to spawn there. A preview leaves
/// the cell Empty, so it blocks neither paths nor moves.
/// </summary>
public class GridCell : MonoBehaviour
{
	public CellType type;
	public Unit unit;
	public GameObject tempUnit;
	public GameObject unitPrefab;

	public void PrepareForSpawn(CellType type){
		Instantiate (unitPrefab, transform.position, Quaternion.identity).GetComponent<Unit> ().PrepareToSpawn (type);
	}

	public void Spawn(){
		tempUnit.GetComponent<Unit> ().Spawn ();
		tempUnit = null;
	}

	/// <summary>
	/// The preview stays: a moved piece may land on it, and the next spawn tick moves it away.
	/// </summary>
	public void Attach(Unit unit){
		this.unit = unit;
		type = unit.type;
	}

	public void FreeCell(){
		unit = null;
		type = CellType.Empty;
	}

	public void RemovePrepared(){
		Destroy (tempUnit);
	}
}
