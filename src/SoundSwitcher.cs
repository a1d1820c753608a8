using UnityEngine;

/// <summary>
/// A sound button: it shows the saved state's icon, and its handler Switch turns sound on or off.
/// </summary>
public class SoundSwitcher : MonoBehaviour
{
	public GameObject onIcon;
	public GameObject offIcon;

	public void RefreshSound(){
		AudioListener.volume = AppData.Instance.soundOn ? 1 : 0;
		onIcon.SetActive (AppData.Instance.soundOn);
		offIcon.SetActive (!AppData.Instance.soundOn);
	}

	public void Switch(){
		AppData.Instance.soundOn = !AppData.Instance.soundOn;
		AppData.Instance.Save ();
		RefreshSound ();
	}
}
