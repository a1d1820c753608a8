/*
 * Reactivates its own GameObject when ShowPlayButton is called.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{
	public void ShowPlayButton(){
		gameObject.SetActive (true);
	}
}
