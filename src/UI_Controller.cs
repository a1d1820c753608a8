/*
 * Switches between the menu, shop, tutorial, gameplay, pause and game-over views, and sets
 * StateMachine's state to match. It also handles the escape key, analytics screen hits and
 * interstitial ads. Ads are loaded and shown only while noAdsPurchased is false. Pausing works
 * through Time.timeScale, so every path back to play or to the menu sets it to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class UI_Controller : MonoBehaviour
{

	public GameObject MenuView;
	public GameObject ShopView;
	public Tutorial Tutorial;
	public GameObject GamePlayView;
	public GameObject gameOverView;
	public PlayButton playButton;
	public GameObject pausePanel;
	public SoundSwitcher menuSound;
	public SoundSwitcher pauseSound;
	public GameObject creditsView;

	void Start(){
		GoogleMobileAd.Init ();
		if(!AppData.Instance.noAdsPurchased)
		{
			GoogleMobileAdBanner banner = GoogleMobileAd.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
			GoogleMobileAd.LoadInterstitialAd ();
		}
		// Back is the escape handler. Its behaviour depends on the current StateMachine state.
		InputController.Instance.OnEscape += Back;
		StateMachine.Instance.currentState = State.UI_Menu;
		ShowGameOver (false);
		GamePlayView.SetActive (false);
		ShopView.SetActive (false);
		MenuView.SetActive (true);
		pausePanel.SetActive (false);

		menuSound.RefreshSound ();

		SA.Analytics.Google.GA_Manager.Client.SendScreenHit ("MainMenu");
	}

	public void Play(){
		if (!AppData.Instance.noAdsPurchased) {
			GoogleMobileAd.LoadInterstitialAd ();
		}
		SA.Analytics.Google.GA_Manager.Client.SendScreenHit ("Playing");
		MenuView.SetActive (false);
		ShopView.SetActive (false);
		GamePlayView.SetActive (true);
		pausePanel.SetActive (false);
		ShowGameOver (false);

		pauseSound.RefreshSound ();

		GameController.Instance.Play ();
	}

	public void BackToMenu(){
		SA.Analytics.Google.GA_Manager.Client.SendScreenHit ("MainMenu");
		// The interstitial is shown only if one has already finished loading; otherwise it is
		// skipped.
		if (!AppData.Instance.noAdsPurchased && GoogleMobileAd.IsInterstitialReady) {
			Debug.Log ("@BackToMenu()");
			GoogleMobileAd.ShowInterstitialAd ();
		}

		// Restores time, because this can be reached from the paused panel.
		Time.timeScale = 1;
		playButton.ShowPlayButton ();
		GamePlayView.SetActive (false);
		ShopView.SetActive (false);
		MenuView.SetActive (true);
		pausePanel.SetActive (false);
		ShowGameOver (false);

		menuSound.RefreshSound ();
		// Clears the board without placing new units; Play starts the next game.
		Spawner.Instance.ResetField (false);
		StateMachine.Instance.currentState = State.UI_Menu;
		InputController.Instance.isTouchable = true;
	}

	public void Restart(){
		Time.timeScale = 1;

		ShowGameOver(false);
		pausePanel.SetActive(false);
		GameController.Instance.Play ();
	}

	public void Pause(){
		SA.Analytics.Google.GA_Manager.Client.SendScreenHit ("Paused");
		// A timeScale of 0 also freezes WaitForSeconds coroutines such as unit moves and
		// animations.
		Time.timeScale = 0;
		pausePanel.SetActive (true);
	}
	public void Resume(){
		SA.Analytics.Google.GA_Manager.Client.SendScreenHit ("Playing");
		pausePanel.SetActive (false);
		Time.timeScale = 1;
	}

	public void RateUs(){
		GameController.Instance.RateUs ();
	}

	public void Stats(){
		GameController.Instance.Stats ();
	}

	public void Shop(){
		GamePlayView.SetActive (false);
		MenuView.SetActive (false);
		ShopView.SetActive (true);
		TutorialViewHide ();
        // Set after TutorialViewHide, which sets UI_Menu; the other order would leave the shop
        // marked as menu.
        StateMachine.Instance.currentState = State.UI_Shop;
	}

	public void TutorialViewShow(){
		Tutorial.Show ();
		StateMachine.Instance.currentState = State.UI_Tutorial;
	}

	public void TutorialViewHide(){
		Tutorial.Hide ();
		StateMachine.Instance.currentState = State.UI_Menu;
	}

	/// <summary>
	/// Does nothing while input is not touchable. In the menu it saves and quits. In play it
	/// toggles pause on timeScale. From other states, such as the shop or tutorial, it returns to
	/// the menu.
	/// </summary>
	public void Back(){
		if (InputController.Instance.isTouchable) {
			if (StateMachine.Instance.currentState == State.UI_Menu) {
				AppData.Instance.Save ();
				Application.Quit ();
			}
			if (StateMachine.Instance.currentState == State.Moving || StateMachine.Instance.currentState == State.Selected || StateMachine.Instance.currentState == State.WaitingToSelect) {
				if (Time.timeScale == 1) {
					this.Pause ();
				} else {
					Resume ();
				}
				return;
			}
			GamePlayView.SetActive (false);
			ShopView.SetActive (false);
			MenuView.SetActive (true);
			TutorialViewHide ();
		}
	}

	public void ShowGameOver(bool b){
		SA.Analytics.Google.GA_Manager.Client.SendScreenHit ("GameOver");
		if (!AppData.Instance.noAdsPurchased && b && GoogleMobileAd.IsInterstitialReady) {
			GoogleMobileAd.ShowInterstitialAd ();
		}
		gameOverView.SetActive (b);
	}

	public void ShowCredits() {
		creditsView.SetActive (true);
	}

	public void HideCredits() {
		creditsView.SetActive (false);
	}
}
