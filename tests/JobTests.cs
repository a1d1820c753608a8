/*
 * Exercises the game through the same commands the start reads, checking the status text, the
 * board's rows, objects' fields, saved preferences and the lines the stubbed plug-ins print. A
 * test that needs a flag or saved value in place before loading rebuilds the scene with
 * Scene.Build, sets it, then calls Start. Board positions are row and column pairs, as in the tap
 * command.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs, each through the start's commands on the scene that it builds.
/// </summary>
public class JobTests : SceneTest
{
	[Fact]
	public void Start_ShowsTheMenuWithAdsAndTheSoundState(){
		Assert.StartsWith("views: Menu\nstate: UI_Menu", s.Status());
		Assert.Contains("ads: banner", printed.ToString());
		Assert.Contains("analytics: screen MainMenu", printed.ToString());
		Assert.True(s.ui.menuSound.onIcon.activeSelf);
		Assert.False(s.ui.menuSound.offIcon.activeSelf);
	}

	[Fact]
	public void NoAdsPurchased_ShowsNoAds(){
		// Rebuilt so the flag is set before Start loads the scene; clearing printed drops the
		// first scene's banner line.
		s = Scene.Build();
		s.data.noAdsPurchased = true;
		printed.GetStringBuilder().Clear();
		s.Start().Do("Play");
		Assert.DoesNotContain("banner", printed.ToString());
		Assert.DoesNotContain("interstitial", printed.ToString());
	}

	[Fact]
	public void Play_SeedsThreePiecesAndThreePreviews(){
		Assert.StartsWith("views: Game\nstate: WaitingToSelect score: 0", s.Do("Play"));
		// In the board text, digits are pieces and letters are previews.
		Assert.Equal(3, Find(char.IsDigit).Length);
		Assert.Equal(3, Find(char.IsLetter).Length);
	}

	[Fact]
	public void Tap_SelectsAPieceThenMovesTheSelection(){
		s.Do("Play");
		var (a, b) = (Find(char.IsDigit)[0], Find(char.IsDigit)[1]);
		Assert.Contains("state: Selected", s.Do($"tap {a.r} {a.c}"));
		Assert.Same(Cell(a.r, a.c).unit, s.data.selectedUnit);
		// Tapping a second piece while one is selected moves the selection, and the first piece is
		// left at scale 0.9.
		s.Do($"tap {b.r} {b.c}");
		Assert.Same(Cell(b.r, b.c).unit, s.data.selectedUnit);
		Assert.Equal(0.9f, Cell(a.r, a.c).unit.GetComponent<tk2dBaseSprite>().scale.x);
	}

	[Fact]
	public void Move_TravelsWithTheScreenLockedThenSpawnsThePreviews(){
		s.Do("Play");
		string[] before = Rows();
		var previews = Find(char.IsLetter);
		var from = Find(char.IsDigit)[0];
		var to = Find(ch => ch == '.').First(t => Math.Abs(t.r - from.r) + Math.Abs(t.c - from.c) >= 4);
		s.Do($"tap {from.r} {from.c}");
		// The second tap goes through Input and one frame rather than Do, so the locker can be
		// seen before two seconds of frames finish the move.
		Input.Tap(new Vector3(to.c, -to.r, 0));
		Engine.Frame();
		Assert.True(ScreenLocker.Instance.locker.activeSelf);
		Engine.Run(2);
		string[] after = Rows();
		Assert.Equal(before[from.r][from.c], after[to.r][to.c]);
		Assert.Equal('.', after[from.r][from.c]);
		// Each old preview is now its piece: 'c' - 'a' + '1' gives '3'.
		foreach (var p in previews)
			Assert.Equal((char)(before[p.r][p.c] - 'a' + '1'), after[p.r][p.c]);
		Assert.Equal(3, Find(char.IsLetter).Length);
		Assert.Contains(Engine.objects, o => o.name == "dot");
		Assert.False(ScreenLocker.Instance.locker.activeSelf);
	}

	[Fact]
	public void Move_ToAWalledCell_LeavesThePieceAndSpawnsNothing(){
		s.Do("Play");
		var piece = Find(char.IsDigit)[0];
		string[] rows = Rows();
		// An empty cell off the border (row and column 1 to 7) whose whole 3 by 3 block is empty,
		// so walling its four neighbours covers no piece or preview.
		var walled = Find(ch => ch == '.').First(p => p.r % 8 > 0 && p.c % 8 > 0 && Enumerable.Range(-1, 3).All(d => rows[p.r + d].Substring(p.c - 1, 3) == "..."));
		foreach (var (dr, dc) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
			Place(walled.r + dr, walled.c + dc, CellType.unit_1);
		string before = s.Board();
		s.Do($"tap {piece.r} {piece.c}");
		// The move is refused: the state returns to WaitingToSelect and the board, previews
		// included, is unchanged.
		Assert.Contains("state: WaitingToSelect", s.Do($"tap {walled.r} {walled.c}"));
		Assert.Equal(before, s.Board());
	}

	[Fact]
	public void LineOfFive_VanishesScoresAndSpawnsNothing(){
		s.Do("Play");
		// An empty row gets unit_2 in columns 0 to 3 and 5, so moving the piece from column 5 to 4
		// makes five in a row.
		int row = Array.IndexOf(Rows(), ".........");
		for (int c = 0; c < 4; c++)
			Place(row, c, CellType.unit_2);
		Place(row, 5, CellType.unit_2);
		var previews = Find(char.IsLetter);
		s.Do($"tap {row} 5");
		// The five cleared pieces give one point and one coin each, and since a clearing move
		// spawns nothing, the previews stay put.
		Assert.Contains("score: 5 coins: 5", s.Do($"tap {row} 4"));
		Assert.Equal(".........", Rows()[row]);
		Assert.Equal(previews, Find(char.IsLetter));
	}

	[Fact]
	public void FullBoard_EndsTheGame(){
		s.Do("Play");
		foreach (var (r, c) in Find(ch => ch == '.'))
			Place(r, c, (CellType)((2 * r + c) % 7 + 1));
		var preview = Find(char.IsLetter)[0];
		// A piece one step from a preview; moving it onto that preview's empty cell fills all 81
		// cells.
		var piece = Find(char.IsDigit).First(p => Math.Abs(p.r - preview.r) + Math.Abs(p.c - preview.c) == 1);
		s.Do($"tap {piece.r} {piece.c}");
		Assert.StartsWith("views: Game GameOver", s.Do($"tap {preview.r} {preview.c}"));
		Assert.Equal(81, Find(char.IsDigit).Length);
		Assert.Contains("ads: interstitial shown", printed.ToString());
		// The reported score is 0 because no line was cleared, and game over saved the opened
		// skins, of which only skin 0 is open.
		Assert.Contains("leaderboard best: reported 0", printed.ToString());
		Assert.False(InputController.Instance.isTouchable);
		Assert.Equal("1000", PlayerPrefs.GetString("openedSkins", ""));
	}

	[Fact]
	public void PauseResumeRestartAndBackToMenu(){
		s.Do("Play");
		Assert.StartsWith("views: Game Pause", s.Do("Pause"));
		Assert.StartsWith("views: Game\n", s.Do("Resume"));
		Assert.StartsWith("views: Game Pause", s.Do("esc"));
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("views: Game\n", s.Do("esc"));
		s.Do("Pause");
		var (r, c) = Find(ch => ch == '.')[0];
		Place(r, c, CellType.unit_4);
		// Restart clears the piece placed while paused, seeds three pieces again and sets time
		// back to 1.
		Assert.StartsWith("views: Game\nstate: WaitingToSelect score: 0", s.Do("Restart"));
		Assert.Equal(3, Find(char.IsDigit).Length);
		Assert.Equal(1, Time.timeScale);
		Assert.StartsWith("views: Menu\nstate: UI_Menu", s.Do("BackToMenu"));
		Assert.Empty(Find(ch => ch != '.'));
	}

	[Fact]
	public void BackKey_LeavesTheShopAndTutorial_AndInTheMenuSavesAndQuits(){
		s.Do("Shop");
		Assert.StartsWith("views: Menu\nstate: UI_Menu", s.Do("esc"));
		s.Do("TutorialViewShow");
		Assert.StartsWith("views: Menu\nstate: UI_Menu", s.Do("esc"));
		// The back key in the menu saves before quitting, so the coins set here reach PlayerPrefs.
		s.data.currentCoins = 3;
		s.Do("esc");
		Assert.True(Application.quitting);
		Assert.Equal(3, PlayerPrefs.GetInt("coins", 0));
	}

	[Fact]
	public void Shop_BuysWithEnoughCoinsOnly_AndAppliesAnOwnedSkin(){
		s.data.currentCoins = 9;
		s.Do("Shop");
		Assert.Equal("9", s.shop.coinsText.text);
		Assert.Equal(new[] { false, true, true, true }, s.shop.items.Select(i => i.lockObject.activeSelf));
		// 9 coins are short of item 1's price of 10, so nothing changes. With 15 coins the
		// purchase leaves 5, applies skin 1 and saves '1100'.
		Assert.Contains("coins: 9 skin: 0", s.Do("Buy 1"));
		Assert.True(s.shop.items[1].locked);
		s.data.currentCoins = 15;
		Assert.Contains("coins: 5 skin: 1", s.Do("Buy 1"));
		Assert.False(s.shop.items[1].lockObject.activeSelf);
		Assert.Equal("5", s.shop.coinsText.text);
		Assert.Equal("1100", PlayerPrefs.GetString("openedSkins", ""));
		// Choosing item 0, which is already open, applies skin 0 and leaves the coins at 5.
		Assert.Contains("coins: 5 skin: 0", s.Do("Buy 0"));
		Assert.False(s.shop.locker.activeSelf);
	}

	[Fact]
	public void Shop_FacebookItemUnlocksAfterTheShare_TwitterItemOpensTheSharePage(){
		s.Do("Shop");
		// The stub share answers posted at once, so item 2 opens and is applied, saved as '1010'.
		Assert.Contains("skin: 2", s.Do("Buy 2"));
		Assert.False(s.shop.items[2].lockObject.activeSelf);
		Assert.Equal("1010", PlayerPrefs.GetString("openedSkins", ""));
		s.Do("Buy 3");
		Assert.Contains("open url: https://twitter.com/intent/tweet", printed.ToString());
		Assert.False(s.shop.locker.activeSelf);
	}

	[Fact]
	public void Skin_DressesThePiecesAndTheBackground(){
		// Saved before the scene is built, so AppData reads skin 2 in Awake.
		PlayerPrefs.SetInt("skin", 2);
		s = Scene.Build().Start();
		Assert.Same(s.colls.spriteColls[2], s.background.Collection);
		Assert.Equal("background", s.background.spriteName);
		s.Do("Play");
		var (r, c) = Find(char.IsDigit)[0];
		s.Do($"tap {r} {c}");
		Unit unit = Cell(r, c).unit;
		tk2dBaseSprite sprite = unit.GetComponent<tk2dBaseSprite>();
		Assert.Same(s.colls.spriteColls[2], sprite.Collection);
		Assert.Equal(unit.type.ToString(), sprite.spriteName);
		// Skin 2 has the rounding clip and the tint (1, 1, 0.5) from Scene.Build.
		Assert.Equal(s.data.skins[2].units.c, sprite.color);
		Assert.Same(s.colls.animations[2], unit.GetComponent<tk2dSpriteAnimator>().Library);
		Assert.Equal(unit.type + "_rounding", unit.GetComponent<tk2dSpriteAnimator>().clip);
	}

	[Fact]
	public void Tutorial_PagesStopAtTheEnds_AndCreditsShowAndHide(){
		Assert.StartsWith("views: Menu Tutorial", s.Do("TutorialViewShow"));
		tk2dSpriteAnimator clip = s.ui.Tutorial.clip;
		// On the first page Prev plays no clip; three Nexts reach tut3.
		s.Do("Prev");
		Assert.Null(clip.clip);
		s.Do("Next");
		s.Do("Next");
		s.Do("Next");
		Assert.Equal("tut3", clip.clip);
		s.Do("Prev");
		Assert.Equal("tut2", clip.clip);
		Assert.StartsWith("views: Menu\n", s.Do("TutorialViewHide"));
		Assert.StartsWith("views: Menu Credits", s.Do("ShowCredits"));
		Assert.StartsWith("views: Menu\n", s.Do("HideCredits"));
	}

	[Fact]
	public void SoundSwitch_TurnsSoundOffAndOn_ShowsItOnBothSwitchers_AndSaves(){
		Assert.Contains("sound: off", s.Do("Switch"));
		Assert.Equal(0, AudioListener.volume);
		Assert.True(s.ui.menuSound.offIcon.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
		s.Do("Play");
		// The pause panel's switcher shows the off state too.
		Assert.True(s.ui.pauseSound.offIcon.activeSelf);
		s.Do("Pause");
		Assert.Contains("sound: on", s.Do("Switch"));
		Assert.True(s.ui.pauseSound.onIcon.activeSelf);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void RateUsOpensTheStore_StatsShowsTheLeaderboard(){
		s.Do("RateUs");
		s.Do("Stats");
		Assert.Contains("open url: market://details?id=lines", printed.ToString());
		Assert.Contains("leaderboard: best " + Social.best, printed.ToString());
	}

	[Fact]
	public void SavedData_SurvivesARestart(){
		s.data.currentCoins = 12;
		s.data.currentSkin = 1;
		s.data.ChangeOpenedSkinsString(1);
		// Switch calls Save, which writes coins, skin, opened skins and sound, so all four survive
		// the rebuild.
		s.Do("Switch");
		s = Scene.Build().Start();
		Assert.Contains("coins: 12 skin: 1 sound: off", s.Status());
		Assert.Equal("1100", s.data.openedSkins);
	}
}
