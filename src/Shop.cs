using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop view: the coins, the items, and a locker over the screen while a purchase runs.
/// </summary>
public class Shop : MonoBehaviour
{
	public static Shop Instance;
	public List<ShopItem> items;
	public tk2dTextMesh coinsText;
	public GameObject locker;

	void Awake(){
		Instance = this;
	}

	void OnEnable(){
		ChangeCoinsText (AppData.Instance.currentCoins.ToString ());
		foreach (ShopItem item in items) {
			if (AppData.Instance.openedSkins [item.id] == '1') {
				item.LockOff ();
			} else {
				item.LockOn ();
			}
		}
	}

	public void lockScreen(bool b){
		locker.SetActive (b);
	}

	public void SetPack(int id){
		AppData.Instance.currentSkin = id;
	}

	public void ChangeCoinsText(string s){
		coinsText.text = s;
	}
}
