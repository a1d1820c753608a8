using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved data (coins, skin, opened skins, sound) and what the pieces share.
/// </summary>
public class AppData : MonoBehaviour
{
	public static AppData Instance;
	public List<Skin> skins;
	public int currentSkin;
	public int currentCoins;
	public bool soundOn;
	/// <summary>
	/// One '1' (opened) or '0' a skin id; skin 0 is opened from the start.
	/// </summary>
	public string openedSkins;
	public bool noAdsPurchased;
	public Unit selectedUnit;
	public CellType currentTypeForTrail;

	public Skin skin {
		get { return skins [currentSkin]; }
	}

	void Awake(){
		Instance = this;
		currentCoins = PlayerPrefs.GetInt ("coins", 0);
		currentSkin = PlayerPrefs.GetInt ("skin", 0);
		openedSkins = PlayerPrefs.GetString ("openedSkins", "1".PadRight (skins.Count, '0'));
		soundOn = PlayerPrefs.GetInt ("sound", 1) == 1;
	}

	public void Save(){
		PlayerPrefs.SetInt ("coins", currentCoins);
		PlayerPrefs.SetInt ("skin", currentSkin);
		PlayerPrefs.SetString ("openedSkins", openedSkins);
		PlayerPrefs.SetInt ("sound", soundOn ? 1 : 0);
	}

	public void ChangeOpenedSkinsString(int id){
		char[] opened = openedSkins.ToCharArray ();
		opened [id] = '1';
		openedSkins = new string (opened);
	}
}
