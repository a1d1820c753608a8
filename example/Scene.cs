/*
 * Builds in code the scene the game's behaviours expect and drives it with text commands. Build
 * resets the engine and creates the skins, the prefabs, a 9 by 9 grid, the singletons and the UI
 * views, keeping references in a Scene. Start loads the scene and runs its first frames. Do turns
 * one command into input or a call, runs two seconds of frames and returns Status, which lists the
 * active views, the state, score, coins, skin and sound, plus the board while the game view is
 * active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene that the Unity editor would hold, built in code, and the start's typed commands.
/// </summary>
public class Scene
{
	public Spawner spawner;
	public UI_Controller ui;
	public Shop shop;
	public AppData data;
	public GameController game;
	public SpriteColls colls;
	public tk2dBaseSprite background;
	public List<GameObject> views;

	/// <summary>
	/// Creates a new GameObject, which joins Engine.objects, and adds one component of type T to
	/// it.
	/// </summary>
	static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	public static Scene Build(){
		// Clears the engine's static object and coroutine lists, so a second scene built by the
		// tests starts from nothing.
		Engine.Reset();
		Scene s = new Scene();
		s.colls = Make<SpriteColls>("SpriteColls");
		s.colls.spriteColls = new List<tk2dSpriteCollectionData>();
		s.colls.animations = new List<tk2dSpriteAnimation>();
		s.data = Make<AppData>("AppData");
		s.data.skins = new List<Skin>();
		// Skin i pairs with spriteColls[i] and animations[i]. Only skin 0 lacks the rounding clip,
		// and the tint's blue falls with i: 1 for skin 0, 0.5 for skin 2, 0.25 for skin 3.
		for (int i = 0; i < 4; i++) {
			s.colls.spriteColls.Add(new tk2dSpriteCollectionData { name = "skin" + i });
			s.colls.animations.Add(new tk2dSpriteAnimation { name = "skin" + i });
			s.data.skins.Add(new Skin { haveRoundAnim = i > 0, units = new Skin.Units { c = new Color(1, 1, 1 - i / 4f) } });
		}

		GameObject dot = new GameObject("dot");
		dot.AddComponent<tk2dSprite>();
		// Removed from the scene, so the prefab itself is never awoken or updated; only its
		// Instantiate copies take part in frames.
		Engine.Prefab(dot);
		GameObject piece = new GameObject("piece");
		piece.AddComponent<tk2dSprite>();
		piece.AddComponent<tk2dSpriteAnimator>();
		piece.AddComponent<AnimTool>().scaleSpeed = 10;
		piece.AddComponent<Unit>().dotPrefab = dot;
		Engine.Prefab(piece);

		s.spawner = Make<Spawner>("Spawner");
		s.spawner.gridRows = new List<Transform>();
		// Row r, column c sits at world (c, -r), so a tap at x = c, y = -r lands on that cell.
		for (int r = 0; r < 9; r++) {
			Transform row = new GameObject("row").transform;
			for (int c = 0; c < 9; c++) {
				GridCell cell = Make<GridCell>("cell");
				cell.transform.position = new Vector3(c, -r, 0);
				cell.unitPrefab = piece;
				row.children.Add(cell.transform);
			}
			s.spawner.gridRows.Add(row);
		}
		Make<PathFinder>("PathFinder");
		Make<StateMachine>("StateMachine");
		Make<InputController>("InputController");
		Make<ScreenLocker>("ScreenLocker").locker = new GameObject("locker");
		s.background = Make<tk2dSprite>("Background");
		s.background.gameObject.AddComponent<Background>();

		UI_Controller ui = s.ui = Make<UI_Controller>("UI");
		ui.MenuView = new GameObject("Menu");
		s.shop = Make<Shop>("Shop");
		s.shop.coinsText = Make<tk2dTextMesh>("coins");
		s.shop.locker = new GameObject("shopLocker");
		s.shop.locker.SetActive(false);
		s.shop.items = new List<ShopItem>();
		// Item 1 costs 10 coins and the others 0; item 2 is the Facebook item and item 3 the
		// Twitter one.
		for (int i = 0; i < 4; i++) {
			ShopItem item = Make<ShopItem>("item");
			item.id = i;
			item.price = new[] { 0, 10, 0, 0 }[i];
			item.forFacebook = i == 2;
			item.forTwitter = i == 3;
			item.lockObject = new GameObject("lock");
			item.thumb = new GameObject("thumb");
			item.priceText = Make<tk2dTextMesh>("price");
			item.coinObject = new GameObject("coin");
			item.socialPanel = new GameObject("social");
			s.shop.items.Add(item);
		}
		ui.ShopView = s.shop.gameObject;
		ui.Tutorial = Make<Tutorial>("Tutorial");
		ui.Tutorial.clip = ui.Tutorial.gameObject.AddComponent<tk2dSpriteAnimator>();
		ui.GamePlayView = new GameObject("Game");
		ui.gameOverView = new GameObject("GameOver");
		ui.playButton = Make<PlayButton>("PlayButton");
		ui.pausePanel = new GameObject("Pause");
		ui.menuSound = SoundSwitcher();
		ui.pauseSound = SoundSwitcher();
		ui.creditsView = new GameObject("Credits");
		ui.creditsView.SetActive(false);
		s.views = new List<GameObject> { ui.MenuView, ui.ShopView, ui.Tutorial.gameObject, ui.GamePlayView, ui.pausePanel, ui.gameOverView, ui.creditsView };

		s.game = Make<GameController>("GameController");
		s.game.ui = ui;
		s.game.scoreText = Make<tk2dTextMesh>("score");
		s.game.storeUrl = "market://details?id=lines";
		s.game.leaderboard = "best";
		return s;
	}

	static SoundSwitcher SoundSwitcher(){
		SoundSwitcher switcher = Make<SoundSwitcher>("sound");
		switcher.onIcon = new GameObject("on");
		switcher.offIcon = new GameObject("off");
		return switcher;
	}

	/// <summary>Loads the scene and runs its first frames.</summary>
	public Scene Start(){
		// Every Awake, then every OnEnable; the two seconds, 120 frames of 1/60 s, run each Start
		// and the first coroutine steps.
		Engine.Load();
		Engine.Run(2);
		return this;
	}

	/// <summary>
	/// Carries out one command (a tap, the back key or a button), runs two seconds of frames and
	/// returns the status.
	/// </summary>
	public string Do(string command){
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A blank line gives an empty name, which falls to the default branch, finds no method and
		// comes back as unknown.
		string name = words.FirstOrDefault() ?? "";
		switch (name) {
		// The command is tap row column, so 'tap 2 5' taps (5, -2). A missing word or a non-number
		// throws, and the start reports the command as unknown.
		case "tap": Input.Tap(new Vector3(int.Parse(words[2]), -int.Parse(words[1]), 0)); break;
		case "esc": Input.Press(KeyCode.Escape); break;
		case "Next": ui.Tutorial.Next(); break;
		case "Prev": ui.Tutorial.Prev(); break;
		// Uses the pause panel's switcher while that panel is active, otherwise the menu's.
		case "Switch": (ui.pausePanel.activeSelf ? ui.pauseSound : ui.menuSound).Switch(); break;
		case "Buy": shop.items[int.Parse(words[1])].Buy(); break;
		default:
			// Only public, parameterless instance methods declared on UI_Controller itself
			// qualify, such as Play or Pause.
			MethodInfo button = typeof(UI_Controller).GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			if (button == null)
				return "unknown command: " + command + "\n";
			button.Invoke(ui, null);
			break;
		}
		Engine.Run(2);
		return Status();
	}

	public string Status(){
		string status = "views: " + string.Join(" ", views.Where(v => v.activeSelf).Select(v => v.name)) + "\n"
			+ $"state: {StateMachine.Instance.currentState} score: {game.score} coins: {data.currentCoins} skin: {data.currentSkin} sound: {(data.soundOn ? "on" : "off")}\n";
		return ui.GamePlayView.activeSelf ? status + Board() : status;
	}

	/// <summary>
	/// 9 lines of 9: '.' empty, '1' to '7' a piece, 'a' to 'g' a preview of piece 1 to 7.
	/// </summary>
	public string Board() => string.Concat(spawner.grid.Select(row => string.Concat(row.Select(Char)) + "\n"));

	/// <summary>
	/// A piece shows its type's number, so unit_3 is '3'. An empty cell with a preview shows a
	/// letter, 'a' for type 1 up to 'g' for 7. Any other cell is '.'.
	/// </summary>
	static char Char(GridCell cell){
		if (cell.type != CellType.Empty)
			return (char)('0' + (int)cell.type);
		return cell.tempUnit != null ? (char)('a' + (int)cell.tempUnit.GetComponent<Unit>().type - 1) : '.';
	}
}
