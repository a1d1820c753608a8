/*
 * Shows the tutorial pages as animator clips "tut1" to "tut3". Prev and Next stop at the first and
 * last page, and Show keeps the page last reached.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public tk2dSpriteAnimator clip;
	private int current = 1;

	void Start(){
		gameObject.SetActive (false);
	}

	public void Show(){
		gameObject.SetActive (true);
	}

	public void Hide(){
		gameObject.SetActive (false);
	}

	public void Prev(){
		if (current == 1)
			return;
		current--;
		clip.Play ("tut"+current);
	}

	public void Next(){
		if (current == 3)
			return;
		current++;
		clip.Play ("tut"+current);
	}
}
