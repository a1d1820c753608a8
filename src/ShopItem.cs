using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GoogleMobileAds.Api;

public class ShopItem : MonoBehaviour
{

	public int id;
	public int price = 100;
	public bool locked = true;
	public GameObject lockObject;
	public GameObject thumb;
	public tk2dTextMesh priceText;
	public GameObject coinObject;
	public GameObject socialPanel;

	public bool forFacebook;
	public bool forInstagram;
	public bool forTwitter;

	void Start(){
		SetPrice (price);
	}

	public void LockOff(){
		this.locked = false;
		lockObject.SetActive(false);
		priceText.gameObject.SetActive(false);
		coinObject.SetActive(false);
		if(socialPanel!=null)
			socialPanel.SetActive(false);
	}

	public void LockOn(){
		lockObject.SetActive(true);
		locked = true;

		if (forTwitter || forFacebook || forInstagram) {
			socialPanel.SetActive(true);
			priceText.gameObject.SetActive (false);
			coinObject.SetActive (false);
		} else {
			priceText.gameObject.SetActive(true);
			coinObject.SetActive(true);
		}
	}

	public void SetPrice(int price){
		priceText.text = price.ToString ();
		this.price = price;
	}

	public void Buy(){
		Shop.Instance.lockScreen (true);

		if (forFacebook) {
			if (locked) {
				FB.Init(delegate() {
					FB.FeedShare(string.Empty, new System.Uri("https://www.welnenix.com/"), "Upline", "New Game by WelneNix", string.Empty, new System.Uri("http://welnenix.com/content/posters/upline_poster.png"), string.Empty, OnShare);
				});
			} else {
				Shop.Instance.SetPack (this.id);
				AppData.Instance.Save ();
				Shop.Instance.lockScreen (false);
				LockOff ();
			}
		} else if (forTwitter) {
			#if PLATFORM_ANDROID
			Utils.ShareOnTwitter("");
			#endif
			Shop.Instance.lockScreen (false);

		} else {
			if (AppData.Instance.currentCoins >= price) {
				Shop.Instance.SetPack (this.id);
				if (locked) {
					AppData.Instance.ChangeOpenedSkinsString (this.id);
					AppData.Instance.currentCoins -= price;
					Shop.Instance.ChangeCoinsText (AppData.Instance.currentCoins.ToString ());
					AppData.Instance.Save ();
					LockOff ();
				}
			}
			Shop.Instance.lockScreen (false);
		}
	}

	private void OnShare(IShareResult result) {
		if (!string.IsNullOrEmpty(result.RawResult))
		{
			if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
			{
				Shop.Instance.SetPack (this.id);
				if (locked) {
					AppData.Instance.ChangeOpenedSkinsString (this.id);
					AppData.Instance.Save ();
					LockOff ();
				}
			}
			Shop.Instance.lockScreen(false);
		}
	}
}
