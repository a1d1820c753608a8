/*
 * When Play starts a game, resets the score and input and has the spawner seed the field. Each
 * cleared wave then adds its count to both score and coins, and the game's end shows game over,
 * stops taps, reports the score and saves.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Starts a game, counts its score and coins, and ends it when the board is full.
/// </summary>
public class GameController : MonoBehaviour
{
	public static GameController Instance;
	public UI_Controller ui;
	public tk2dTextMesh scoreText;
	public string storeUrl;
	public string leaderboard;
	public int score;

	void Awake(){
		Instance = this;
		PlayGamesPlatform.Activate ();
	}

	void Start(){
		Spawner.Instance.OnWaveCleared += OnWaveCleared;
		Spawner.Instance.OnGameEnd += OnGameEnd;
	}

	public void Play(){
		score = 0;
		scoreText.text = score.ToString ();
		InputController.Instance.isTouchable = true;
		StateMachine.Instance.currentState = State.WaitingToSelect;
		Spawner.Instance.ResetField (false);
		Spawner.Instance.StartGame ();
	}

	/// <summary>
	/// A line of five adds 5 to the score and 5 to the coins.
	/// </summary>
	void OnWaveCleared(int count){
		score += count;
		scoreText.text = score.ToString ();
		AppData.Instance.currentCoins += count;
	}

	void OnGameEnd(){
		ui.ShowGameOver (true);
		InputController.Instance.isTouchable = false;
		Social.ReportScore (score, leaderboard, success => {});
		AppData.Instance.Save ();
	}

	public void RateUs(){
		Application.OpenURL (storeUrl);
	}

	public void Stats(){
		Social.ShowLeaderboardUI ();
	}
}
