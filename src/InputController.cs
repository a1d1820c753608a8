using System;
using UnityEngine;

/// <summary>
/// Raises OnEscape on the back key. While touchable, a tap on a piece selects it, and with a piece
/// selected a tap on an empty cell moves it there. Taps off the board do nothing.
/// </summary>
public class InputController : MonoBehaviour
{
	public static InputController Instance;
	public event Action OnEscape = delegate {};
	public bool isTouchable = true;

	void Awake(){
		Instance = this;
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnEscape ();
		}
		if (!isTouchable || !Input.GetMouseButtonDown (0)) {
			return;
		}
		Vector3 point = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		int size = Spawner.Instance.grid.Count;
		if (point.x < 0 || point.y > 0 || point.x >= size || -point.y >= size) {
			return;
		}
		GridCell cell = Spawner.Instance.GridCellByWorldCoordinates (point);
		State state = StateMachine.Instance.currentState;
		if (cell.type != CellType.Empty && (state == State.WaitingToSelect || state == State.Selected)) {
			if (AppData.Instance.selectedUnit != null) {
				AppData.Instance.selectedUnit.Unselect ();
			}
			cell.unit.Select ();
		} else if (cell.type == CellType.Empty && state == State.Selected) {
			AppData.Instance.selectedUnit.Move (cell.transform.position);
		}
	}
}
