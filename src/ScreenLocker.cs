/*
 * Shows or hides a locker object that covers the screen, through a static Instance set in Awake;
 * the locker starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenLocker : MonoBehaviour
{

	public static ScreenLocker Instance;
	public GameObject locker;

	void Awake(){
		Instance = this;
	}

	void Start () {
		Unlock ();
	}

	public void Lock(){
		locker.SetActive (true);
	}

	public void Unlock(){
		locker.SetActive (false);
	}
}
