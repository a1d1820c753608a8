/*
 * Holds the current State, shared through the Instance set in Awake.
 */
using UnityEngine;

public class StateMachine : MonoBehaviour
{
	public static StateMachine Instance;
	public State currentState;

	void Awake(){
		Instance = this;
	}
}
