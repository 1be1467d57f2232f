// The start: builds in code what each scene holds (placeholders for art), does the engine's and the phone's part
// (frames, touches, screen) and takes the player's commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// Set by the Menu builder and cleared by Splash and Game; Clickable reads it when a button is
	/// made, so only buttons built while it is set get the click sound, and clearing it later
	/// leaves those buttons as they were.
	/// </summary>
	static UISound uiSound;
	static AudioClip click;
	/// <summary>
	/// Set only by the Game builder. After a scene change the object is destroyed, and a destroyed
	/// object compares equal to null, so the swipe check and Show's grid check stop matching
	/// without this field being cleared.
	/// </summary>
	static GameObject grid;

	public static void Main (string[] args) {
		Console.OutputEncoding = Encoding.UTF8;
		string screen = "1080x1920", prefs = "playerprefs.txt";
		// Arguments are read in flag-value pairs, so a last flag without a value is ignored, and
		// an unknown flag is skipped together with the word after it.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args [i] == "--screen") {
				screen = args [i + 1];
			} else if (args [i] == "--prefs") {
				prefs = args [i + 1];
			}
		}
		// The screen value must be WIDTHxHEIGHT in whole numbers, for example 720x1280 gives 720
		// and 1280; any other form throws before the game starts.
		string[] size = screen.Split ('x');
		Start (int.Parse (size [0]), int.Parse (size [1]), prefs);
		string line;
		// Reads until input ends or a line is quit, spaces around it allowed; every other line
		// goes to Command, which runs at least one frame.
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			Command (line);
		}
	}

	// Loads the prefs (null: none kept) and the Splash scene, and runs its first frame.
	public static void Start (int width, int height, string prefs) {
		// The screen size is set before any scene is built because the Menu builder sizes the
		// level pages from Screen.width.
		Screen.width = width;
		Screen.height = height;
		PlayerPrefs.Load (prefs);
		// The order here is the build index, so Load(0) builds Splash, and the list must be set
		// before Load indexes it.
		Engine.scenes = new (string, Action)[] { ("Splash", Splash), ("Menu", Menu), ("Game", Game) };
		Engine.Load (0);
		// The first frame runs Start on everything Splash built, because Awake already ran as the
		// components were added.
		Engine.Frame ();
	}

	public static void Command (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// Integer division: a 1080x1920 screen gives (540, 960).
		Vector2 middle = new Vector2 (Screen.width / 2, Screen.height / 2);
		// An empty or blank line has no words, falls to the default branch, prints the help and
		// still runs one frame.
		switch (words.Length == 0 ? "" : words [0]) {
		case "look":
			Look ();
			Engine.Frame ();
			break;
		case "tap":
			// Objects are matched by name, in order of creation, so with duplicate names the
			// earliest one that is in the scene and active wins; prefab children never match.
			GameObject target = Engine.objects.FirstOrDefault (o => o.name == words [1] && o.inScene && o.activeInHierarchy);
			Button button = target == null ? null : target.GetComponent<Button> ();
			// The press is always at the middle of the screen, whatever the target. Scripts get
			// one frame of the pointer held, the click comes between frames, and the release at 62
			// makes the next frame see the button come up.
			Engine.Pointer (true, middle);
			Engine.Frame ();
			// A locked button (interactable false) and a missing one still get the press and the
			// release, but no click.
			if (button == null || !button.interactable) {
				Console.WriteLine (words [1] + (target == null ? " is not here" : " does not answer"));
			} else {
				button.onClick.Invoke ();
			}
			Engine.Pointer (false, middle);
			Engine.Frame ();
			break;
		case "swipe":
			// Still runs a frame, so the command costs the same frame as the others.
			if (grid == null) {
				Console.WriteLine ("no grid here");
				Engine.Frame ();
				break;
			}
			ButtonController[] cells = words.Skip (1).Select (w => w.Split (',').Select (int.Parse).ToArray ())
				.Select (c => grid.transform.GetChild (c [0]).GetChild (c [1]).GetComponent<ButtonController> ()).ToArray ();
			Engine.Pointer (true, middle);
			// The first cell is pressed directly, then each later cell is entered with a frame of
			// its own, and the release comes last, so the game sees the whole path before the
			// pointer goes up.
			cells [0].OnPointerDown ();
			Engine.Frame ();
			foreach (ButtonController cell in cells.Skip (1)) {
				cell.PointerEnter (true);
				Engine.Frame ();
			}
			Engine.Pointer (false, middle);
			Engine.Frame ();
			break;
		case "fling":
			// left starts at 80% of the width and ends at 20%; any other word does the reverse. On
			// a 1080 wide screen, fling left goes from x 864 to 216 at mid height.
			float from = words [1] == "left" ? 0.8f : 0.2f;
			Engine.Pointer (true, new Vector2 (Screen.width * from, middle.y));
			// Both the pointer and a touch are set. The touch lasts one frame, since each frame
			// clears the touches.
			Engine.Touch (TouchPhase.Began, new Vector2 (Screen.width * from, middle.y));
			Engine.Frame ();
			Engine.Pointer (false, new Vector2 (Screen.width * (1 - from), middle.y));
			// The end is set just before Wait, so the first of its 60 frames sees the release and
			// the Ended touch.
			Engine.Touch (TouchPhase.Ended, new Vector2 (Screen.width * (1 - from), middle.y));
			Wait (1);
			break;
		case "back":
			// The flag is read during the next frame and cleared at its end.
			Engine.Escape ();
			Engine.Frame ();
			break;
		case "wait":
			// The invariant culture makes 0.5 parse the same on any system locale.
			Wait (float.Parse (words [1], CultureInfo.InvariantCulture));
			break;
		default:
			Console.WriteLine ("commands: look, tap NAME, swipe I,J I,J ..., fling left|right, back, wait SECONDS, quit");
			Engine.Frame ();
			break;
		}
	}

	static void Wait (float seconds) {
		// 60 frames for each second, rounded, and never fewer than one: wait 0.5 runs 30 frames
		// and wait 0.001 runs one.
		for (int i = 0; i < Math.Max (1, (int)Math.Round (seconds * 60)); i++) {
			Engine.Frame ();
		}
	}

	// The scene's name, then each active object as it shows: text, buttons, images, animators, the list's page,
	// the camera, and the game's grid a row a line.
	static void Look () {
		Console.WriteLine ("scene " + Engine.scene);
		// Only root objects that are in the scene; children are reached by Show's recursion, and
		// prefabs and their children are left out.
		foreach (GameObject go in Engine.objects.Where (o => o.transform.parent == null && o.inScene).ToArray ()) {
			Show (go);
		}
	}

	static void Show (GameObject go) {
		// An inactive object hides its whole subtree. activeSelf is enough, because Show only
		// reaches a child through a parent that passed this check.
		if (!go.activeSelf) {
			return;
		}
		Text text = go.GetComponent<Text> ();
		Image image = go.GetComponent<Image> ();
		Button button = go.GetComponent<Button> ();
		Animator animator = go.GetComponent<Animator> ();
		ScrollRect scroll = go.GetComponent<ScrollRect> ();
		Camera camera = go.GetComponent<Camera> ();
		// An object prints at most one of these lines, button first, so a button's own Text or
		// Image is not printed; its children still are.
		if (button != null) {
			Console.WriteLine ("[" + go.name + (button.interactable ? "]" : " locked]"));
		} else if (text != null && text.enabled && text.text != "") {
			Console.WriteLine (go.name + ": " + text.text + (text.font == null ? "" : " (" + text.font.name + ")"));
		} else if (image != null && image.enabled) {
			Console.WriteLine ("(" + go.name + ")");
		}
		if (animator != null && (animator.trigger != null || animator.bools.ContainsValue (true))) {
			Console.WriteLine (go.name + " animator:" + string.Concat (animator.bools.Where (b => b.Value).Select (b => " " + b.Key)) + (animator.trigger == null ? "" : " trigger " + animator.trigger));
		}
		// One page is the content width over the number of points. In the Menu the content is 4 ×
		// 1080 = 4320 wide with 4 points, so a page is 1080; anchoredPosition.x = -2160 prints
		// page 3 of 4. Content of zero width is skipped before the division.
		if (scroll != null && scroll.content.rect.width > 0) {
			float page = scroll.content.rect.width / go.GetComponent<ScrollController> ().numberOfIntrestPoints;
			Console.WriteLine (go.name + ": page " + (1 + Math.Round (-scroll.content.anchoredPosition.x / page)) + " of " + Math.Round (scroll.content.rect.width / page));
		}
		if (camera != null) {
			CameraController fit = go.GetComponent<CameraController> ();
			// Every camera is taken to carry a CameraController with a BgRoot, as MainCamera
			// builds it.
			Console.WriteLine (go.name + ": size " + camera.orthographicSize + ", background at y " + fit.BgRoot.transform.position.y);
		}
		if (go == grid) {
			// Rows are counted from column 0 and each row takes cell j of every column, so every
			// column must have at least as many cells as the first; an empty grid prints no rows.
			for (int j = 0; j < (go.transform.childCount == 0 ? 0 : go.transform.GetChild (0).childCount); j++) {
				Console.WriteLine (string.Join (" ", Enumerable.Range (0, go.transform.childCount).Select (i => go.transform.GetChild (i).GetChild (j).GetComponent<ButtonController> ())
					.Select (cell => cell.isActive ? cell.GetComponentInChildren<Text> ().text : ".")));
			}
			// The grid's children are not printed one by one; the rows above stand for them.
			return;
		}
		foreach (Transform child in go.transform.children.ToArray ()) {
			Show (child.gameObject);
		}
	}

	// Scene helpers: an object under a parent, active or not, and the parts the scripts look for on it.
	static GameObject Obj (string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
		// The parent is set after SetActive and before any component is added, so components added
		// to a child of an inactive object or of a prefab are not woken at once.
		GameObject go = new GameObject (name) { tag = tag };
		go.SetActive (active);
		if (parent != null) {
			go.transform.SetParent (parent.transform);
		}
		return go;
	}

	static T Add<T> (string name, GameObject parent = null, bool active = true) where T : Component, new () {
		return Obj (name, parent, active).AddComponent<T> ();
	}

	static Text Label (string name, GameObject parent, string text = "") {
		Text label = Add<Text> (name, parent);
		label.text = text;
		return label;
	}

	static GameObject Picture (string name, GameObject parent, bool active = true) {
		return Add<Image> (name, parent, active).gameObject;
	}

	// A button; in the menu it also plays the click.
	static Button Clickable (GameObject go, Action onClick) {
		Button button = go.AddComponent<Button> ();
		// The sound and clip are copied into locals so the listener keeps those of the time the
		// button was made. The sound plays before onClick, because it is added first.
		UISound sound = uiSound;
		AudioClip clip = click;
		if (sound != null) {
			button.onClick.AddListener (() => sound.PlaySound (clip));
		}
		button.onClick.AddListener (onClick);
		return button;
	}

	static Button Btn (string name, GameObject parent, Action click) {
		return Clickable (Obj (name, parent), click);
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name, length = 0.5f };
	}

	static void MainCamera () {
		// The background is a separate root object, linked to the camera only through BgRoot.
		GameObject camera = Obj ("Main Camera", null, true, "MainCamera");
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraController> ().BgRoot = Picture ("Background", null);
	}

	static void Splash () {
		uiSound = null;
		SplashScreen splash = Add<SplashScreen> ("Splash");
		splash.progrresImage = Picture ("Progress", splash.gameObject).GetComponent<Image> ();
		splash.loadingText = Label ("Loading", splash.gameObject);
		splash.progrresPercent = Label ("Percent", splash.gameObject, "%0");
		Add<DataParser> ("DataParser").textFiles = new[] { Resources.Load ("english") as TextAsset, Resources.Load ("farsi") as TextAsset };
		Add<IAPBazzar> ("IAPBazzar");
		AudioSource music = Add<AudioSource> ("Music");
		music.clip = Clip ("music");
		music.gameObject.AddComponent<DontDestroyOnLoad> ();
	}

	static void Menu () {
		MainCamera ();
		// Set before any button of this scene is made, so every menu button, the level button
		// prefab included, plays the click.
		uiSound = Add<UISound> ("UISound");
		click = Clip ("click");
		GameObject canvas = Obj ("MainCanvas", null, true, "MainCanvas");
		canvas.AddComponent<CanvasGroup> ();
		MenuManager menu = Add<MenuManager> ("MenuManager");
		GameObject panel = Obj ("MainMenuPanel", canvas, true, "MainMenuPanel");
		Btn ("english", panel, () => menu.SelectLanguage (0));
		Btn ("farsi", panel, () => menu.SelectLanguage (1));
		Btn ("Play", panel, menu.PlayButton);

		ScrollRect levels = Add<ScrollRect> ("Levels", canvas);
		levels.content = (RectTransform)Obj ("LevelPages", levels.gameObject).transform;
		// Four screen widths wide, matching the four points set below, so one page is one screen
		// width in Look's page count.
		levels.content.rect = new Rect (0, 0, 4 * Screen.width, Screen.height / 2);
		menu.scrollController = levels.gameObject.AddComponent<ScrollController> ();
		menu.scrollController.numberOfIntrestPoints = 4;
		levels.gameObject.AddComponent<SwipeScript> ();
		menu.levelButtonsParent = levels.content;
		// The prefab's components never wake or run. When level buttons are instantiated from it,
		// the clone's listener is pointed at the clone's ButtonLevelController, while the click
		// sound's listener is kept unchanged.
		menu.levelButtonPrefab = Engine.Prefab ("Level");
		menu.levelButtonPrefab.AddComponent<Text> ();
		Clickable (menu.levelButtonPrefab, menu.levelButtonPrefab.AddComponent<ButtonLevelController> ().OnPointerDown);

		TreeGrowth tree = Add<TreeGrowth> ("Tree");
		Clickable (tree.gameObject, tree.MouseDown);
		// Eight stages and eight glows, all made inactive.
		tree.trees = Enumerable.Range (1, 8).Select (i => Picture ("Stage" + i, tree.gameObject, false)).ToArray ();
		tree.TreeGlows = Enumerable.Range (1, 8).Select (i => Picture ("Glow" + i, tree.gameObject, false)).ToArray ();
		tree.PrizeNote = Obj ("PrizeNote", canvas, false);
		tree.prizeNoteText = Label ("PrizeText", tree.PrizeNote);
		tree.backGroundSound = Add<AudioSource> ("BackgroundMusic");

		GameObject settings = Obj ("Settings", canvas, true, "SettingButton");
		SoundButton sound = Add<SoundButton> ("Sound", settings);
		Clickable (sound.gameObject, sound.OnClick);
		sound.noSound = Picture ("NoSound", sound.gameObject, false);
		Sekemajani free = Add<Sekemajani> ("Sekemajani", canvas);
		Btn ("Site", settings, free.OpenOurSite);
		Btn ("Instagram", settings, free.OpenOurInstagram);
		Btn ("Share", settings, free.ShareOurGame);
		Btn ("Rate", settings, free.RateOurGame);
		Btn ("OtherGames", settings, free.OurOtherGames);
		Btn ("Tapsell", settings, free.OpenTapsell);
		// Store's Eid button is made clickable only here; in Game the returned button is dropped
		// and gets no listener.
		free.EeidiButton = Store (canvas);
		Clickable (free.EeidiButton, free.Eeidi);
	}

	static void Game () {
		MainCamera ();
		// Cleared so buttons in the game scene have no click sound.
		uiSound = null;
		GameObject canvas = Obj ("Canvas");
		GameManager game = Add<GameManager> ("GameManager");
		game.gameObject.AddComponent<AudioSource> ();
		game.storebutton = Add<AnimationShopping> ("Shop", canvas);
		game.storebutton.gameObject.AddComponent<Animator> ();
		Clickable (game.storebutton.gameObject, game.storebutton.ShopPanel);
		ButtonHint menu = Add<ButtonHint> ("Menu", canvas);
		Clickable (menu.gameObject, menu.MenuClicked);
		game.HintLetterButton = Btn ("Hint", canvas, game.AddHintLetter);
		game.HideLetterButton = Btn ("Hide", canvas, game.AddNumberOfHide);
		game.RegenationButton = Btn ("Regenerate", canvas, game.ResetGame);
		game.ctLevel = Label ("Level", canvas);
		game.ShowTextPanel = Obj ("ShowTextPanel", canvas);
		game.ShowTextPanel.AddComponent<Animator> ();
		game.topText = Label ("TopText", game.ShowTextPanel);
		game.showText = Label ("ShowText", game.ShowTextPanel);
		game.showText.gameObject.AddComponent<Animator> ();
		game.showTextCount = Label ("Count", game.ShowTextPanel);
		// Also kept in grid so that swipe and Look can find the cells.
		game.panelHor = grid = Obj ("Grid", canvas);
		game.panelPrefabVertical = Engine.Prefab ("Column");
		game.buttonPrefab = Engine.Prefab ("Cell");
		game.buttonPrefab.AddComponent<Animator> ();
		game.buttonPrefab.AddComponent<ButtonController> ();
		// The Letter label is a child of each cell, so Show's GetComponentInChildren<Text> on a
		// cell finds its letter.
		Label ("Letter", game.buttonPrefab);
		// The fonts only carry names, so Look can print which font a text uses.
		game.farsiFont = new Font { name = "FarsiFont" };
		game.englishFont = new Font { name = "EnglishFont" };
		game.ButtonSounds = new[] { Clip ("letter1"), Clip ("letter2"), Clip ("letter3") };
		game.gameWon = Clip ("gameWon");
		game.add_Hint_Sound = Clip ("addHint");
		game.hide_hint_Sound = Clip ("hide");
		game.Regenerate_Hint_Sound = Clip ("regenerate");
		game.winAnim = Picture ("WinAnimation", canvas, false);
		game.touchParticle = Obj ("TouchParticle", null, false);
		game.FourClickTut = Picture ("FourTapTutorial", canvas, false);
		game.Swipe_Tut = Picture ("SwipeTutorial", canvas, false);
		game.topTextPanel_Tut = Tutorial ("TopTextTutorial", canvas, game.CloseTopTextTutorial);
		game.topText_Tut = Label ("TopTextTut", game.topTextPanel_Tut);
		game.showTextPanel_Tut = Tutorial ("ShowTextTutorial", canvas, game.CloseshowTextTutorial);
		game.showText_tut = Label ("ShowTextTut", game.showTextPanel_Tut);
		game.showTextCount_Tut = Label ("CountTut", game.showTextPanel_Tut);
		game.hideTut = Tutorial ("HideTutorial", canvas, game.CloseHideTutorial);
		game.regenerateTut = Tutorial ("RegenerateTutorial", canvas, game.CloseRegenerateTutorial);
		game.addHintTut = Tutorial ("AddHintTutorial", canvas, game.CloseAddHintTutorial);
		Store (canvas);
	}

	static GameObject Tutorial (string name, GameObject canvas, Action close) {
		// Panels start inactive; the whole panel is the button that closes it.
		GameObject panel = Obj (name, canvas, false);
		Clickable (panel, close);
		return panel;
	}

	// The store part of both scenes; gives the Eid gift button.
	static GameObject Store (GameObject canvas) {
		Label ("Coins", canvas).gameObject.tag = "SekeNumber";
		StoreManager store = Add<StoreManager> ("StorePanel", canvas);
		store.gameObject.AddComponent<Animator> ();
		store.kharidSound = Clip ("kharid");
		store.giftCoinSound = Clip ("giftCoin");
		Btn ("Store", canvas, store.OpenStore);
		// The pack buttons are named Pack1 to Pack5, in this order, for the tap command.
		Action[] packs = { store.on1_PackClicked, store.on2_PackClicked, store.on3_PackClicked, store.on4_PackClicked, store.on5_PackClicked };
		for (int i = 0; i < packs.Length; i++) {
			Btn ("Pack" + (i + 1), store.gameObject, packs [i]);
		}
		store.OnSaleBanners = Enumerable.Range (1, 4).Select (i => Banner ("Banner" + i, store.gameObject)).ToArray ();
		store.onSaleNotif = Obj ("SaleNotice", canvas, false);
		Label ("Countdown", store.onSaleNotif).gameObject.AddComponent<Timer> ();
		store.EeidNotif = Obj ("EidNotice", canvas, false);
		Label ("EidDays", store.EeidNotif);
		store.shopIcon = Picture ("ShopIcon", canvas);
		store.EeidiButton = Obj ("Eeidi", canvas, false);
		store.EeidiButton.AddComponent<CanvasGroup> ();
		store.coinParticlePrefab = Engine.Prefab ("CoinBurst");
		store.coinParticlePrefab.AddComponent<ParticleSystem> ();
		Add<ParticleAttractor> ("CoinTarget", canvas);
		return store.EeidiButton;
	}

	// An Image with its label, two child images (sale, Eid) and the old price, as OnSaleBanner indexes them.
	static OnSaleBanner Banner (string name, GameObject parent) {
		OnSaleBanner banner = Add<OnSaleBanner> (name, parent);
		banner.gameObject.AddComponent<Image> ();
		Label ("SaleLabel", banner.gameObject);
		Picture ("SaleTag", banner.gameObject).GetComponent<Image> ().enabled = false;
		Picture ("EidTag", banner.gameObject).GetComponent<Image> ().enabled = false;
		Label ("OldPrice", banner.gameObject).enabled = false;
		return banner;
	}
}
