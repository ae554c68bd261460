/*
 * Build first records the board type in the shared data. It then creates the camera, the service
 * objects and an AudioManager whose clip fields are filled by reflection. Next it registers the
 * screen and bomb templates, and makes the tile and block templates before the board, block list,
 * hat objects and controller. Wire assigns fields in name and value pairs. UI, MakeText and
 * MakeButton give every element a RectTransform sized around its position, and MakeCanvas and
 * AddButton compose these into screens.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's start: builds in code what the scene and the prefabs of the square or the hex game
/// hold, wires the public fields that the game reads (by name, as a scene file does) and registers
/// the prefabs that the code loads by path. The art is blank placeholder sprites.
/// </summary>
public class GameScene {
	/// <summary>
	/// One blank sprite is shared by the tile, hat and bomb sprite renderers.
	/// </summary>
	static Sprite blank = new Sprite ("blank");

	/// <summary>Builds the scene; its Start messages run in the first frame. Returns the controller.</summary>
	public static GameObject Build (bool isHex) {
		// Set first, because the screens read isHex from the shared data to choose which
		// controller to use.
		GameData.getSharedGamedata ().isHex = isHex;

		GameObject mainCamera = new GameObject ("Main Camera", typeof(Camera));
		// The tag lets Camera.main, which the host uses to map touches, find this camera.
		mainCamera.tag = "MainCamera";
		// At z = -10 the camera sits in front of the z = 0 plane where the other objects are
		// created.
		mainCamera.transform.position = new Vector3 (0, 0, -10);
		new GameObject ("NotificationCenter", typeof(NotificationCenter));
		new GameObject ("Admob", typeof(GoogleMobileAdsDemoScript));
		new GameObject ("StoreEventHandler", typeof(StoreEventHandler));
		AudioManager audioManager = new GameObject ("AudioManager", typeof(AudioManager)).GetComponent<AudioManager> ();
		// Every public field declared on AudioManager gets a clip named after it. AudioClip fields
		// get the clip itself, and AudioClip[] fields get a one-element array, so each collapse
		// array holds exactly one clip. DeclaredOnly leaves out inherited fields.
		foreach (FieldInfo f in typeof(AudioManager).GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			AudioClip clip = new AudioClip (f.Name);
			f.SetValue (audioManager, f.FieldType == typeof(AudioClip) ? (object)clip : new AudioClip[] { clip });
		}

		// Registers the screens under their Prefab/ paths and the bomb under its name, as
		// templates to be loaded later.
		BuildCanvasPrefabs ();
		BuildBombPrefab (isHex);

		// The tile template carries the component of the chosen board, TileHex or Tile, with the
		// blank sprite.
		GameObject tilePrefab = Resources.Register (new GameObject ("Tile", typeof(SpriteRenderer), isHex ? typeof(TileHex) : typeof(Tile)));
		tilePrefab.GetComponent<SpriteRenderer> ().sprite = blank;
		GameObject testTile = new GameObject ("Test Tile");
		// Hex blocks get a RectTransform and square blocks a plain Transform; both carry a
		// BoxCollider.
		GameObject blockPrefab = Resources.Register (isHex
			? new GameObject ("Block", typeof(RectTransform), typeof(BlockHex), typeof(BoxCollider))
			: new GameObject ("Block", typeof(Block), typeof(BoxCollider)));
		// GetComponent<MonoBehaviour> returns the first MonoBehaviour on the object. Here Block or
		// BlockHex is the only one added, so Wire reaches it; the same holds for the board, block
		// list and controller.
		Wire (blockPrefab.GetComponent<MonoBehaviour> (), "tilePrefab", tilePrefab);

		// The board and the block list start before the controller, which uses them in its Start
		GameObject board = isHex ? new GameObject ("Board", typeof(RectTransform), typeof(BoardHex)) : new GameObject ("Board", typeof(Board));
		// A 100 by 100 background under the board, given to it as rtBgr on hex and rectBoardBgr on
		// square.
		RectTransform boardBgr = UI ("Board Bgr", board.transform, Vector2.zero, 100, 100);
		Wire (board.GetComponent<MonoBehaviour> (), "tilePrefab", tilePrefab, "testTile", testTile, isHex ? "rtBgr" : "rectBoardBgr", boardBgr);

		GameObject mainCanvas = new GameObject ("Canvas", typeof(RectTransform), typeof(Canvas));
		// The menu bar is centred at (360, 1216) and is 720 wide, the same width as the 720 by
		// 1280 screen background.
		GameObject menuPanel = UI ("MenuPanel", mainCanvas.transform, new Vector2 (360, 1216), 720, 128).gameObject;
		menuPanel.AddComponent<AspectRatioFitter> ();
		Button buttonMagicHat = MakeButton ("MagicHat", menuPanel.transform, new Vector2 (620, 1216));
		// The three rotate buttons are named Rotate0, Rotate1 and Rotate2, which the host's rotate
		// command presses by index. They start hidden.
		Button[] buttonRotates = new Button[3];
		for (int i = 0; i < 3; i++) {
			buttonRotates[i] = MakeButton ("Rotate" + i, mainCanvas.transform, Vector2.zero);
			buttonRotates[i].gameObject.SetActive (false);
		}

		GameObject blockList = new GameObject ("BlockList", isHex ? typeof(BlockListHex) : typeof(BlockList));
		// The same rotate button array is given to the block list here and to the controller
		// below.
		Wire (blockList.GetComponent<MonoBehaviour> (), "blockPrefab", blockPrefab, "tilePrefab", tilePrefab, "buttonRotates", buttonRotates);

		GameObject magicHat = new GameObject ("MagicHat", typeof(SpriteRenderer));
		magicHat.GetComponent<SpriteRenderer> ().sprite = blank;
		// HatBounds carries the 2D collider, and the host's hat command drags a block to its
		// position.
		GameObject hatBounds = new GameObject ("HatBounds", typeof(BoxCollider2D));
		hatBounds.transform.parent = magicHat.transform;
		// The hat position, wand holder and particle system are children of the hat, so they move
		// with it.
		GameObject hatPosition = new GameObject ("HatPosition");
		hatPosition.transform.parent = magicHat.transform;
		GameObject magicWandParent = new GameObject ("MagicWandParent");
		magicWandParent.transform.parent = magicHat.transform;
		new GameObject ("MagicWand", typeof(SpriteRenderer)).transform.parent = magicWandParent.transform;
		GameObject particle = new GameObject ("ParticleMagicHatApply", typeof(ParticleSystem));
		particle.transform.parent = magicHat.transform;

		// Starts hidden, like PointsAdd below; the controller is given both.
		GameObject panelNumHatAdd = UI ("PanelNumHatAdd", mainCanvas.transform, Vector2.zero, 100, 50).gameObject;
		panelNumHatAdd.SetActive (false);

		Text textPointsAdd = MakeText ("PointsAdd", mainCanvas.transform, Vector2.zero, "");
		textPointsAdd.gameObject.SetActive (false);
		GameObject controller = new GameObject ("GameController", isHex ? typeof(GameControllerHex) : typeof(GameController));
		MonoBehaviour c = controller.GetComponent<MonoBehaviour> ();
		// Each name must be a public field of the controller type. The pairs also create the +1,
		// hat count, score and best-score texts in place.
		Wire (c, "board", board, "blockList", blockList, "blockPrefab", blockPrefab, "menuPanel", menuPanel,
			"magicHat", magicHat, "hatBounds", hatBounds, "hatPosition", hatPosition, "magicWandParent", magicWandParent,
			"particleMagicHatApply", particle, "buttonRotates", buttonRotates, "buttonMagicHat", buttonMagicHat,
			"panelNumHatAdd", panelNumHatAdd, "textNumHatAdd", MakeText ("NumHatAdd", panelNumHatAdd.transform, Vector2.zero, "+1"),
			"textNumMagicHat", MakeText ("NumMagicHat", menuPanel.transform, new Vector2 (680, 1216), ""),
			"textPointsAdd", textPointsAdd,
			"textPointsScored", MakeText ("PointsScored", menuPanel.transform, new Vector2 (360, 1230), "0"),
			"textBestScore", MakeText ("BestScore", menuPanel.transform, new Vector2 (360, 1190), ""),
			"mainCanvas", mainCanvas.GetComponent<Canvas> ());
		// Only the square controller is given a bombCanvas.
		if (!isHex) {
			Wire (c, "bombCanvas", new GameObject ("BombCanvas", typeof(Canvas)).GetComponent<Canvas> ());
		}
		// These buttons call controller methods by message name, so they reach whichever
		// controller type was built.
		MakeButton ("Pause", menuPanel.transform, new Vector2 (60, 1216)).onClick.AddListener (() => controller.SendMessage ("PauseGame"));
		MakeButton ("Skin", menuPanel.transform, new Vector2 (160, 1216)).onClick.AddListener (() => controller.SendMessage ("ChangeToNextSkin"));
		buttonMagicHat.onClick.AddListener (() => controller.SendMessage ("ShowCanvasBuyMagicHat"));
		return controller;
	}

	// Sets fields by name, as a scene file does
	static void Wire (object target, params object[] namesAndValues) {
		// Steps by two: even entries are field names and odd entries their values, so the list
		// must hold full pairs.
		for (int i = 0; i < namesAndValues.Length; i += 2) {
			// GetField without flags finds only public fields, and each value must be assignable
			// to the field's type.
			target.GetType ().GetField ((string)namesAndValues[i]).SetValue (target, namesAndValues[i + 1]);
		}
	}

	static RectTransform UI (string name, Transform parent, Vector2 position, float width, float height) {
		RectTransform rt = new GameObject (name, typeof(RectTransform)).GetComponent<RectTransform> ();
		rt.transform.parent = parent;
		rt.position = position;
		// The offsets span width by height, half on each side. For example, 720 by 128 gives
		// (-360, -64) to (360, 64).
		rt.offsetMin = new Vector2 (-width / 2, -height / 2);
		rt.offsetMax = new Vector2 (width / 2, height / 2);
		return rt;
	}

	static Text MakeText (string name, Transform parent, Vector2 position, string text) {
		// Every text is 200 by 40.
		Text t = UI (name, parent, position, 200, 40).gameObject.AddComponent<Text> ();
		t.text = text;
		return t;
	}

	static Button MakeButton (string name, Transform parent, Vector2 position) {
		// Every button is 120 by 60.
		return UI (name, parent, position, 120, 60).gameObject.AddComponent<Button> ();
	}

	// A screen: the canvas with its component, a background panel and the main panel that slides in
	static T MakeCanvas<T> (string path, string title) where T : CanvasGame {
		// Substring(7) drops the "Prefab/" prefix, so "Prefab/CanvasPause" names the object
		// CanvasPause; every path passed here starts with that prefix.
		GameObject canvas = new GameObject (path.Substring (7), typeof(RectTransform), typeof(Canvas), typeof(T));
		T screen = canvas.GetComponent<T> ();
		// The background covers the full 720 by 1280 area centred at (360, 640). The main panel is
		// 600 by 500 at the same centre.
		screen.panelBgr = UI ("PanelBgr", canvas.transform, new Vector2 (360, 640), 720, 1280).gameObject;
		screen.panelBgr.AddComponent<Image> ();
		screen.panelMain = UI ("PanelMain", canvas.transform, new Vector2 (360, 640), 600, 500).gameObject;
		MakeText ("Title", screen.panelMain.transform, new Vector2 (360, 800), title);
		// Registered under the full path, which is how code loads it; for example, the host's back
		// command loads Prefab/CanvasExitGame.
		Resources.Register (canvas, path);
		return screen;
	}

	static void AddButton (CanvasGame screen, string name, UnityEngine.Events.UnityAction action) {
		// All screen buttons share one centre and are told apart by name, which is how the host's
		// press command finds them.
		MakeButton (name, screen.panelMain.transform, new Vector2 (360, 640)).onClick.AddListener (action);
	}

	static void BuildCanvasPrefabs () {
		CanvasGameOver gameOver = MakeCanvas<CanvasGameOver> ("Prefab/CanvasGameOver", "Game Over");
		gameOver.textScore = MakeText ("Score", gameOver.panelMain.transform, new Vector2 (360, 700), "");
		gameOver.textBestScore = MakeText ("Best", gameOver.panelMain.transform, new Vector2 (360, 650), "");
		gameOver.textBombExploded = MakeText ("BombExploded", gameOver.panelMain.transform, new Vector2 (360, 600), "A bomb exploded!").gameObject;
		AddButton (gameOver, "PlayAgain", gameOver.ButtonPlayAgain);

		CanvasPause pause = MakeCanvas<CanvasPause> ("Prefab/CanvasPause", "Paused");
		AddButton (pause, "Resume", pause.ButtonResume);
		AddButton (pause, "Restart", pause.ButtonRestart);

		CanvasBuyMagicHat buy = MakeCanvas<CanvasBuyMagicHat> ("Prefab/CanvasBuyMagicHat", "Magic Hats");
		AddButton (buy, "Buy", buy.ButtonBuyMagicHat);
		AddButton (buy, "RemoveAds", buy.ButtonNoAds);
		AddButton (buy, "Question", buy.ButtonQuestion);
		AddButton (buy, "Back", buy.ButtonBack);

		// These two screens use the plain CanvasGame with a single OK button that only hides the
		// main panel.
		CanvasGame removed = MakeCanvas<CanvasGame> ("Prefab/CanvasDidRemoveAds", "Ads removed");
		AddButton (removed, "OK", removed.HidePanelMain);
		CanvasGame tutorial = MakeCanvas<CanvasGame> ("Prefab/CanvasMagicHatTutorial", "Drop a block on the magic hat to change it into a small block");
		AddButton (tutorial, "OK", tutorial.HidePanelMain);

		CanvasExitGame exit = MakeCanvas<CanvasExitGame> ("Prefab/CanvasExitGame", "Exit the game?");
		AddButton (exit, "Yes", exit.ButtonYes);
		AddButton (exit, "No", exit.ButtonNo);
	}

	// The bomb on a tile: "Bomb 1" on the square board, "Bomb" on the hex board
	static void BuildBombPrefab (bool isHex) {
		GameObject bomb = new GameObject (isHex ? "Bomb" : "Bomb 1", typeof(Bomb));
		GameObject sprite = new GameObject ("Bomb", typeof(SpriteRenderer));
		sprite.GetComponent<SpriteRenderer> ().sprite = blank;
		sprite.transform.parent = bomb.transform;
		GameObject canvas = new GameObject ("Canvas", typeof(Canvas));
		canvas.transform.parent = bomb.transform;
		// The count text sits on its own canvas child of the bomb and is wired as textBombCount.
		bomb.GetComponent<Bomb> ().textBombCount = MakeText ("Text", canvas.transform, Vector2.zero, "");
		GameObject warning = new GameObject ("BombWarning", typeof(Animator), typeof(BombWarning));
		warning.transform.parent = bomb.transform;
		// Links the warning animator's isExploded event to didExploded. The warning starts
		// inactive.
		warning.GetComponent<Animator> ().AddEvent ("isExploded", "didExploded");
		warning.SetActive (false);
		// Registered by its object name rather than under a Prefab/ path.
		Resources.Register (bomb, bomb.name);
	}
}
