using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs one word-grid level at a time. Start, and later NextLevel, read the clue and answer, build
/// a square grid of buttons, and apply the saved hint and hide counts. While the pointer is held,
/// OnMouseEnter extends a path of adjacent buttons. When it is released, CheckGame either wins or
/// plays back the path. The inProcess flag blocks input while either coroutine animates.
/// </summary>
public class GameManager : MonoBehaviour {
	public AnimationShopping storebutton;
	public int levelIndex;
	public Text ctLevel;
	/// <summary>
	/// Passed to the generator as part of currentLevel + numberOfResetGame, so every regeneration
	/// changes what MakeArray is given. It is persisted under "numberOfResetGame".
	/// </summary>
	int numberOfResetGame;
	int currentLevel;
	public AudioClip gameWon;
	public AudioClip[] ButtonSounds;
	AudioSource audioSource;
	/// <summary>
	/// Index into ButtonSounds for the next selected letter; it wraps modulo the array length.
	/// </summary>
	int soundIndex;
	/// <summary>
	/// Number of extra buttons hidden so far. It is loaded from SaveSystem at level start and saved
	/// as 0 in GameWon.
	/// </summary>
	int numberOfHideButtons;
	/// <summary>
	/// Number of leading answer letters revealed as hints. It is loaded from SaveSystem and saved
	/// as 0 in GameWon.
	/// </summary>
	int numberOfHintLetters;
	public Animator animatorShop;
	TableGenerator tableGenerator;
	string currentText;
	/// <summary>
	/// Last button added to the path. Null means the next button touched starts a new path;
	/// otherwise adjacency is measured against it.
	/// </summary>
	ButtonController lastButton;
	public GameObject winAnim;
	public GameObject buttonPrefab;
	public GameObject panelPrefabVertical;
	public GameObject panelHor;
	public GameObject mainPanel;
	public Button HintLetterButton;
	public Button HideLetterButton;
	public Button RegenationButton;
	public Font farsiFont;
	public Font englishFont;
	public static GameManager instance;
	//this  list used for to manage reverse animation
	List<ButtonController> buttonList;
	//extra letter index
	List<KeyValuePair<int, int>> ExtraIndex;
	/// <summary>
	/// Set by MakeArray and copied into both satr and sotun, so the grid is always square.
	/// </summary>
	int TableSize;
	//checkWin is in process of checking for reverse animation and win method
	bool inProcess;
	/// <summary>
	/// Set in GameWon and cleared in NextLevel. While it is set, CheckGame skips matching.
	/// </summary>
	bool gameOver;
	GameObject[] panelver;
	/// <summary>
	/// Indexed [i, j], where i selects the vertical panel in panelver and j the button within it.
	/// </summary>
	GameObject[,] buttons;
	//text and number of letter under showtext text
	public GameObject ShowTextPanel;
	public Text topText;
	public Text showText;
	public Text showTextCount;
	//farsi, english in text
	public string inText;
	string inTranslate;
	/// <summary>
	/// inTranslate after the character replacement in Tableinfo. Its trimmed, space-free form is
	/// both the generator input and the win target.
	/// </summary>
	string cleanInTranslate;
	int satr, sotun;
	//number of extra button 
	int numberOfExtraButton;

	public GameObject touchParticle;
	bool clicked;
	public GameObject FourClickTut;
	/// <summary>
	/// Counts consecutive releases that ended with exactly one selected button. The fourth such
	/// release shows FourClickTut.
	/// </summary>
	int counterFourClickTut;
	public bool Clicked {
		get {
			return clicked;
		}
		set {
			clicked = value;
		}
	}

	//tutorial prameter
	public GameObject regenerateTut;
	public GameObject addHintTut;
	public GameObject hideTut;

	bool firstRegenerateTut;
	bool firstAddHintTut;
	bool firsthideTut;
	public GameObject showTextPanel_Tut;
	public GameObject topTextPanel_Tut;
	public Text showText_tut;
	public Text showTextCount_Tut;
	public Text topText_Tut;
	public GameObject Swipe_Tut;
	/// <summary>
	/// Decided by CheckNextLevel at win time. LoadNextLevel uses it to rebuild in place (true) or
	/// return to Menu (false).
	/// </summary>
	bool validNextLevel;
	int shuffleIndex;

	public AudioClip add_Hint_Sound;
	public AudioClip hide_hint_Sound;
	public AudioClip Regenerate_Hint_Sound;


	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		//Sound
		if (SaveSystem.GetInt ("Sound", 1) == 0) {
			AudioListener.volume = 0;
		}

		FourClickTut.SetActive (false);
		// currentLevel is one-based: saved index 0 gives level 1.
		currentLevel = SaveSystem.Instance.GetCurrentIndex () + 1;

		//reset tutorial
		if (currentLevel == 1) {
			// Level 1 always uses 20 here instead of the saved counter, so the generator gets 1 +
			// 20 = 21 every time the first level starts.
			numberOfResetGame = 20;
		} else {
			numberOfResetGame = SaveSystem.GetInt ("numberOfResetGame", 0);
		}

		audioSource = GetComponent<AudioSource> ();

		IAPBazzar.instance.AddToGoodBalanceChangedListeners (onGoodBalanceChanged);
		Application.targetFrameRate = 60;
		ReadNameAndTranslation ();
		buttonList = new List<ButtonController> ();
		instance = this;

		//number of extra characters in  game 
		CalculateNumberOfExtraButton ();
		string[,] table = Tableinfo ();

		//create buttons
		buttons = new GameObject[sotun, satr];
		panelver = new GameObject[sotun];
		CreateButton ();
		SetText (table);
//hint letter

		numberOfHintLetters = SaveSystem.Instance.GetNumberOfHintLetters ();
		UpdateText ();
//hide button
		numberOfHideButtons = SaveSystem.Instance.GetNumberOfHideButtons ();
		// Needs ExtraIndex from Tableinfo and the grid from CreateButton. With 2 saved hides, the
		// first 2 extra buttons are deactivated.
		HideExtraButton ();
		UpdateText ();
		// Disables the hide button once every extra button is hidden, e.g. 3 extras with 3 saved
		// hides.
		if (numberOfHideButtons >= ExtraIndex.Count) {
			print ("ExtraIndex" + ExtraIndex.Count);
			print ("numberOfHideButtons" + numberOfHideButtons);
			HideLetterButton.interactable = false;
		} else {
			HideLetterButton.interactable = true;

			if (SaveSystem.GetInt ("firsthideTut", 0) == 0) {
				Invoke ("HideTutorial", 1);
			}
		}
//font english farsi
		if (SaveSystem.Instance.GetCurrentLanguage () == "english") {

			// The clue gets the font of the current language and the answer text the other font,
			// since the answer is shown in the other language.
			topText.font = englishFont;
			topText_Tut.font = englishFont;
			showText.font = farsiFont;
			showText_tut.font = farsiFont;
		} else {
			topText.font = farsiFont;
			topText_Tut.font = farsiFont;
			showText.font = englishFont;
			showText_tut.font = englishFont;
		}
//current level index 
		ctLevel.text = currentLevel.ToString ();

//tutorial first time

		Invoke ("TopTextTutorial", 1);

//hint and regeneration tutorial disable
		if (currentLevel == 1) {
			// On level 1 hint and regenerate stay disabled; NextLevel enables them again.
			HintLetterButton.interactable = false;
			RegenationButton.interactable = false;
		} else {
			HintLetterButton.interactable = true;
			RegenationButton.interactable = true;
		}
	}

	void Update () {
		// Releasing the pointer ends a path: CheckGame evaluates the selection, then Clicked is
		// cleared.
		if (Input.GetMouseButtonUp (0)) {
			if (FourClickTut.activeSelf) {
				CloseFourClickTut ();
			}
			CheckGame ();
			Clicked = false;
		}

		if (Input.GetMouseButton (0)) {
			touchParticle.transform.position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// z is forced to 0 because ScreenToWorldPoint returns the camera's depth.
			touchParticle.transform.position = new Vector3 (touchParticle.transform.position.x, touchParticle.transform.position.y, 0);
			if (!touchParticle.activeSelf) {
				touchParticle.SetActive (true);
			}
			//close wipe tutorial
			if (Swipe_Tut.activeSelf) {
				CloseSwipeTutorial ();
			}
		} else {
			if (touchParticle.activeSelf) {
				touchParticle.SetActive (false);
			}
		}
		//Callled back button from keyboard 
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// The first Escape closes the shop if it is open; only when the shop is already hidden
			// does Escape fade to Menu.
			if (!storebutton.animatorShop.GetBool ("IsHidden")) {
				storebutton.animatorShop.SetBool ("IsHidden", true);
			} else {
				AutoFade.LoadLevel ("Menu", 0.5f, 0.5f, Color.black);
			}
		}
	}


	/// <summary>
	/// Calculates the number of extra button.
	/// </summary>
	void CalculateNumberOfExtraButton () {
		string[] data = DataParser.Instance.GetNameAndTranslation ();

		var cleanCount = RemoveExtraChar (data [2]);
		print (".................." + cleanCount+".......");
		// int.Parse throws if the trimmed, space-stripped entry is not an integer; " 3 " gives 3.
		numberOfExtraButton = int.Parse (cleanCount);
	}
	/// <summary>
	/// Creates the button.
	/// </summary>
	void CreateButton () {
		// Creates one vertical panel per i and satr buttons in each. Every button stores its i and
		// j so OnMouseEnter can test adjacency.
		for (int i = 0; i < sotun; i++) {
			panelver [i] = Instantiate (panelPrefabVertical);
			panelver [i].transform.SetParent (panelHor.transform, false);
			for (int j = 0; j < satr; j++) {
				//Spawn the new object
				buttons [i, j] = Instantiate (buttonPrefab);
				buttons [i, j].GetComponent<ButtonController> ().iIndex = i;
				buttons [i, j].GetComponent<ButtonController> ().jIndex = j;

				//Make that the new object is child of the vertical panel
				buttons [i, j].transform.SetParent (panelver [i].transform, false);
			}
		}
	}
	string[,] Tableinfo () {
		// The generator is created once and reused across regenerations and levels.
		if (tableGenerator == null) {
			tableGenerator = new TableGenerator ();
		}

		cleanInTranslate = inTranslate.Replace ("آ", "ا");
		// For example, level 5 after 2 regenerations passes 7. ExtraIndex and TableSize come back
		// through out parameters.
		string[,] table = tableGenerator.MakeArray (RemoveExtraChar (cleanInTranslate), numberOfExtraButton, SaveSystem.Instance.GetCurrentLanguage () == "english", out ExtraIndex, currentLevel + numberOfResetGame, out TableSize);
		satr = TableSize;
		sotun = TableSize;
		return table;
	}
	void SetText (string[,] inTable) {
		topText.text = RTLService.RTL.GetText (inText, RTLService.RTL.NumberFormat.Arabic, false, 0);

		// The count is the length of the trimmed, space-free answer, so "ab c" shows 3.
		showTextCount.text = RTLService.RTL.GetText ("حرفی", RTLService.RTL.NumberFormat.Arabic, false, 0) + " " + RTLService.RTL.GetText (RemoveExtraChar (inTranslate).Length.ToString (), RTLService.RTL.NumberFormat.Arabic, false, 0);


		for (int i = 0; i < sotun; i++) {
			for (int j = 0; j < satr; j++) {
				buttons [i, j].GetComponentInChildren<Text> ().text = inTable [i, j].ToUpper ();
				if (SaveSystem.Instance.GetCurrentLanguage () == "english") {
					buttons [i, j].GetComponentInChildren<Text> ().font = farsiFont;
				} else {
					buttons [i, j].GetComponentInChildren<Text> ().font = englishFont;
				}
				// Cells the generator filled with "_" are removed from play.
				if (buttons [i, j].GetComponentInChildren<Text> ().text == "_") {
					//Deactivate button From Game 
					buttons [i, j].GetComponent<ButtonController> ().DeActivateButton ();
				}
			}
		}

	}

	/// <summary>
	/// Reads the level's word and its translation
	/// </summary>
	public void ReadNameAndTranslation () {
		//Reads String From Resource 
		string[] data = DataParser.Instance.GetNameAndTranslation ();
		inText = data [0];
		// Lowercased so it matches currentText, which OnMouseEnter also lowercases.
		inTranslate = data [1].ToLower ();
	}

	public void OnMouseEnter (string inString, ButtonController inButton) {
		if (inProcess) {
			return;
		}
		// The first button of a path is accepted without the locked check. Later buttons must be
		// unlocked and at most one step away on both axes, diagonals included. From (2,3), (3,4)
		// is accepted and (4,3) is not.
		if (
		    lastButton == null ||
		    (!inButton.locked &&
		    Mathf.Abs (inButton.iIndex - lastButton.iIndex) <= 1 &&
		    Mathf.Abs (inButton.jIndex - lastButton.jIndex) <= 1)
		) {

			inButton.PlayAnimPress ();
			inButton.locked = true;
			// Each added button locks, so it cannot appear twice in a path.
			currentText += inString.ToLower ();
			showText.text = RTLService.RTL.GetText (currentText, RTLService.RTL.NumberFormat.Arabic, false, 0);

			buttonList.Add (inButton);
			lastButton = inButton;

			audioSource.PlayOneShot (ButtonSounds [soundIndex]);
			// Pitch rises 0.1 per letter and is reset to 1 in CheckGame. With 3 clips, soundIndex
			// runs 0, 1, 2, 0.
			audioSource.pitch += 0.1f;
			soundIndex++;
			soundIndex %= ButtonSounds.Length;
		}
	}

	public void CheckGame () {
		if (!gameOver) {
			if (inProcess) {
				return;
			}
			// Must run before the selection is cleared, because it reads buttonList.Count.
			ShowFourClickTut ();
			lastButton = null;
			audioSource.pitch = 1;
			// Both sides pass through the same RTL.GetText call, so the rendered texts can be
			// compared directly. On a match the spaced answer replaces the space-free one.
			if (showText.text == RTLService.RTL.GetText (RemoveExtraChar (cleanInTranslate), RTLService.RTL.NumberFormat.Arabic, false, 0)) {
				
				showText.text = RTLService.RTL.GetText (inTranslate, RTLService.RTL.NumberFormat.Arabic, false, 0);
				
				buttonList.Clear ();
				GameWon ();
			} else if (buttonList.Count > 0) {
				// A wrong path is played back by Reversecoroutine, which clears inProcess when it
				// finishes.
				inProcess = true;
				StartCoroutine ("Reversecoroutine");
			}
		}
		// Cleared even when gameOver is set, so the next path always starts empty.
		currentText = null;

		if (FourClickTut.activeSelf) {
			// Each release while the tutorial is visible restarts its 4-second auto-close.
			CancelInvoke ("CloseFourClickTut");
			Invoke ("CloseFourClickTut", 4.0f);
		}
		
	}

	public void CloseFourClickTut () {
		FourClickTut.SetActive (false);
		counterFourClickTut = 0;
	}

	void ShowFourClickTut () {
		// Any release with zero or several buttons selected resets the count, so only four
		// one-letter releases in a row trigger the tutorial.
		if (buttonList.Count == 1) {
			counterFourClickTut++;
			if (counterFourClickTut >= 4) {
				FourClickTut.SetActive (true);
			}
		} else {
			counterFourClickTut = 0;
		}
	}
	/// <summary>
	/// tutorial for regenerate table
	/// </summary>
	void RegenerateTutorial () {
		// Saved index 1 means the second level. It is checked after CheckNextLevel has already
		// advanced the index.
		int level = SaveSystem.Instance.GetCurrentIndex ();
		if (level == 1) {
			regenerateTut.SetActive (true);
		}
	}

	public void CloseRegenerateTutorial () {
		regenerateTut.SetActive (false);
		firstRegenerateTut = true;
		// The tutorial's regenerate is free because firstRegenerateTut is set just before ResetGame
		// runs.
		Invoke ("ResetGame", 0.75f);
		// The hint tutorial appears one second after the free regeneration has been started.
		Invoke ("AddHintTutorial", 1.75f);
	}

	/// <summary>
	/// tutorial for add hint button
	/// </summary>
	void AddHintTutorial () {
		int level = SaveSystem.Instance.GetCurrentIndex ();
		if (level == 1) {
			addHintTut.SetActive (true);
		}
	}

	public void CloseAddHintTutorial () {
		addHintTut.SetActive (false);
		SaveSystem.SetInt ("firstaddHintTut", 1);
		// Makes the AddHintLetter call invoked below free of charge.
		firstAddHintTut = true;
		Invoke ("AddHintLetter", 1.0f);
	}

	void HideTutorial () {
		hideTut.SetActive (true);

	}

	public void CloseHideTutorial () {
		hideTut.SetActive (false);
		// Makes the invoked AddNumberOfHide free. The saved flag stops Start and NextLevel from
		// showing this tutorial again.
		firsthideTut = true;
		Invoke ("AddNumberOfHide", 0.5f);
		SaveSystem.SetInt ("firsthideTut", 1);
	}

	void SwipeTutorial () {
		Swipe_Tut.SetActive (true);
	}

	public void CloseSwipeTutorial () {
		Swipe_Tut.SetActive (false);
	}

	void showTextTutorial () {
		int level = SaveSystem.Instance.GetCurrentIndex ();
		// Only on the first level. The chain runs TopTextTutorial, then this panel, then the swipe
		// tutorial, each started when the previous panel is closed.
		if (level == 0) {
			showTextPanel_Tut.SetActive (true);
			showTextCount_Tut.text = RTLService.RTL.GetText ("حرفی", RTLService.RTL.NumberFormat.Arabic, false, 0) + " " + RTLService.RTL.GetText (RemoveExtraChar (inTranslate).Length.ToString (), RTLService.RTL.NumberFormat.Arabic, false, 0);
		}

	}

	public void CloseshowTextTutorial () {
		showTextPanel_Tut.SetActive (false);
		Invoke ("SwipeTutorial", 0.5f);
	}

	void TopTextTutorial () {
		topText_Tut.text = RTLService.RTL.GetText (inText, RTLService.RTL.NumberFormat.Arabic, false, 0);
		int level = SaveSystem.Instance.GetCurrentIndex ();
		if (level == 0) {
			topTextPanel_Tut.SetActive (true);
		}
	}

	public void CloseTopTextTutorial () {
		topTextPanel_Tut.SetActive (false);
		Invoke ("showTextTutorial", 0.5f);
	}



	/// <summary>
	/// Reverses the selection of the pressed buttons.
	/// </summary>
	IEnumerator Reversecoroutine () {
		// Releases the path from the last button to the first, unlocking each and removing one
		// leading character of showText every 0.05 s, so 4 buttons take about 0.2 s.
		for (int i = buttonList.Count - 1; i >= 0; i--) {
			buttonList [i].GetComponent<Animator> ().SetTrigger ("Normal");
			buttonList [i].locked = false;
			if (showText.text.Length > 0) {
				showText.text = showText.text.Remove (0, 1);
			}
			yield return new WaitForSeconds (0.05f);

		}
		buttonList.Clear ();

		showText.text = String.Empty;

		// Restores the hint prefix after the selected letters are gone.
		UpdateText ();

		if (currentLevel == 1) {
			Swipe_Tut.SetActive (true);
		}
		// Cleared only after the playback, so input stays blocked until every button is restored.
		inProcess = false;


	}

	void GameWon () {
//win animation
		ShowTextPanel.GetComponent<Animator> ().SetTrigger ("Win");
		winAnim.SetActive (true);
		Invoke ("GivePrizeCoin", 1.75f);
//set number of hint letters and hidden buttons 0
		SaveSystem.Instance.SetNumberOfHintLetters (0);
		SaveSystem.Instance.SetNumberOfHideButtons (0);

//check Next level
		CheckNextLevel ();
		Invoke ("LoadNextLevel", 5);

//deactivete buttons 
		gameOver = true;
		for (int i = 0; i < sotun; i++) {
			for (int j = 0; j < satr; j++) {
				ButtonController inButton = buttons [i, j].GetComponent<ButtonController> ();
				// Active buttons are pressed and locked so the finished grid cannot be selected
				// again.
				if (inButton.isActive) {
					inButton.PlayAnimPress ();
					inButton.locked = true;
				}
			}
		}

	}

	void GivePrizeCoin () {
		IAPBazzar.instance.GiveItem ("currency_seke", 10, true);

	}

	void CheckNextLevel () {
		int nextLevel = SaveSystem.Instance.GetCurrentIndex ();
		nextLevel++;

		// More levels exist, so the saved index advances and the level is marked reached.
		if (DataParser.Instance.GetNumberOfCurrentLanguageLevels () > nextLevel) {
			SaveSystem.Instance.SetCurrentLevelIndex (nextLevel);
			SaveSystem.Instance.SetLanguageLevelRiched (nextLevel);
			TextAsset markLevelObj = Resources.Load (SaveSystem.Instance.GetCurrentLanguage () + "Chapter") as TextAsset;
			// The "<language>Chapter" resource is read as one integer per line; int.Parse throws
			// on any line that is not a number.
			string[] levelsArray = markLevelObj.text.Split ('\n');
			if (
			    SaveSystem.Instance.GetLanguageLevelRiched () == SaveSystem.Instance.GetCurrentIndex () &&
			    SaveSystem.Instance.GetLanguageChapterRiched () < 7
			) {
				foreach (var level in levelsArray) {
					// A next level listed in that resource sends the player to Menu instead of
					// continuing, while the chapter-reached value is below 7.
					if (int.Parse (level) == nextLevel) {
						validNextLevel = false;
						return;
					}
				}
			}
			validNextLevel = true;
		} else {
			// After the last level the index stays put and the game returns to Menu.
			SaveSystem.Instance.SetLanguageLevelRiched (nextLevel);
			validNextLevel = false;
		}
	}

	void LoadNextLevel () {
		if (validNextLevel) {
			NextLevel ();
		} else {
			AutoFade.LoadLevel ("Menu", 0.5f, 0.5f, Color.black);
		}
	}

//Set Up For Next Level
	void NextLevel () {
		// Rebuilds the level in place, following the same order as Start.
		currentLevel = SaveSystem.Instance.GetCurrentIndex () + 1;
		HintLetterButton.interactable = true;
		RegenationButton.interactable = true;
		FourClickTut.SetActive (false);

		Invoke ("RegenerateTutorial", 1);
		gameOver = false;
		winAnim.SetActive (false);
		for (int i = 0; i < panelver.Length; i++) {
			// DestroyImmediate removes the old panels and their buttons before new ones are
			// created under the same parent.
			DestroyImmediate (panelver [i]);
		}
		// Unlike Start, the saved counter is used even if this is level 1.
		numberOfResetGame = SaveSystem.GetInt ("numberOfResetGame", 0);


		Application.targetFrameRate = 60;
		ReadNameAndTranslation ();
		buttonList = new List<ButtonController> ();
		instance = this;
		CalculateNumberOfExtraButton ();
		string[,] table = Tableinfo ();

		buttons = new GameObject[sotun, satr];
		panelver = new GameObject[sotun];

		CreateButton ();
		SetText (table);

		numberOfHintLetters = SaveSystem.Instance.GetNumberOfHintLetters ();
		UpdateText ();

		numberOfHideButtons = SaveSystem.Instance.GetNumberOfHideButtons ();
		HideExtraButton ();
		UpdateText ();

		if (numberOfHideButtons >= ExtraIndex.Count) {
			HideLetterButton.interactable = false;
		} else {
			HideLetterButton.interactable = true;
			if (SaveSystem.GetInt ("firsthideTut", 0) != 1) {
				// Shown at once here, while Start delays it by a second.
				HideTutorial ();
			}
		}

		if (SaveSystem.Instance.GetCurrentLanguage () == "english") {

			topText.font = englishFont;
			showText.font = farsiFont;

		} else {
			topText.font = farsiFont;
			showText.font = englishFont;
		}


		ctLevel.text = currentLevel.ToString ();



	}


	public void AddHintLetter () {
		// Does nothing when the level is solved, an animation runs, or a path is still selected.
		if (showText.text == RTLService.RTL.GetText (inTranslate, RTLService.RTL.NumberFormat.Arabic, false, 0)) {
			return;
		}
		if (inProcess) {
			return;
		}
		if (buttonList.Count > 0) {
			return;
		}
		// The tutorial makes one hint free. Otherwise a hint needs an unrevealed letter and a coin
		// balance of at least the price, which is charged as a negative GiveItem.
		if (firstAddHintTut || (numberOfHintLetters < RemoveExtraChar (inTranslate).Length && IAPBazzar.instance.GetItemBalance ("currency_seke") >= IAPBazzar.instance.GetItemPriceByItemId ("add_hint_letter"))) {
			audioSource.PlayOneShot (add_Hint_Sound);
			numberOfHintLetters++;
			if (!firstAddHintTut) {
				IAPBazzar.instance.GiveItem ("currency_seke", -IAPBazzar.instance.GetItemPriceByItemId ("add_hint_letter"), false);
			}
			firstAddHintTut = false;
			SaveSystem.Instance.SetNumberOfHintLetters (numberOfHintLetters);
			showText.GetComponent<Animator> ().SetTrigger ("addHint");
			UpdateText ();
		} else if (numberOfHintLetters < RemoveExtraChar (inTranslate).Length) {
			storebutton.ShopPanel ();
		}
	}

	void UpdateText () {
		if (numberOfHintLetters > 0) {
			// Shows the first n letters of the space-free answer; n must not exceed its length,
			// which AddHintLetter keeps.
			showText.text = RTLService.RTL.GetText (RemoveExtraChar (inTranslate).Substring (0, numberOfHintLetters), RTLService.RTL.NumberFormat.Arabic, false, 0);
		} else {
			showText.text = null;
		}
	}

	public void AddNumberOfHide () {
		if (showText.text == RTLService.RTL.GetText (inTranslate, RTLService.RTL.NumberFormat.Arabic, false, 0)) {
			return;
		}
		if (inProcess) {
			return;
		}
		if (buttonList.Count > 0) {
			return;
		}

		// Same gating as AddHintLetter, with the limit set by the number of extra buttons.
		if (firsthideTut || (numberOfHideButtons < ExtraIndex.Count && IAPBazzar.instance.GetItemBalance ("currency_seke") >= IAPBazzar.instance.GetItemPriceByItemId ("hide_extra_button"))) {

			audioSource.PlayOneShot (hide_hint_Sound);
			if (!firsthideTut) {
				IAPBazzar.instance.GiveItem ("currency_seke", -IAPBazzar.instance.GetItemPriceByItemId ("hide_extra_button"), false);
			}
			firsthideTut = false;
			numberOfHideButtons++;
			HideExtraButton ();
			SaveSystem.Instance.SetNumberOfHideButtons (numberOfHideButtons);
		} else if (numberOfHideButtons < ExtraIndex.Count) {
			storebutton.ShopPanel ();
		}

		// Checked after every attempt so the button disables as soon as the last extra is hidden.
		if (numberOfHideButtons >= ExtraIndex.Count) {
			HideLetterButton.interactable = false;
		}
	}

	public void HideExtraButton () {
		// Deactivates the first numberOfHideButtons entries each time. Repeated calls reach the
		// same entries, so it can be re-run after a new table is generated.
		for (int i = 0; i < numberOfHideButtons; i++) {
			int iIndex = ExtraIndex [i].Key;
			int jIndex = ExtraIndex [i].Value;
			buttons [iIndex, jIndex].GetComponent<ButtonController> ().DeActivateButton ();
		}
	}

	public void ResetGame () {
		if (showText.text == RTLService.RTL.GetText (inTranslate, RTLService.RTL.NumberFormat.Arabic, false, 0)) {
			return;
		}
		if (inProcess) {
			return;
		}
		if (buttonList.Count > 0) {
			return;
		}

		// The tutorial makes one regeneration free; otherwise the balance must cover the price, or
		// the shop opens.
		if (firstRegenerateTut || (IAPBazzar.instance.GetItemBalance ("currency_seke") >= IAPBazzar.instance.GetItemPriceByItemId ("regenerate_table"))) {

			audioSource.PlayOneShot (Regenerate_Hint_Sound);

			inProcess = true;
			if (!firstRegenerateTut) {
				IAPBazzar.instance.GiveItem ("currency_seke", -IAPBazzar.instance.GetItemPriceByItemId ("regenerate_table"), false);
			}
			firstRegenerateTut = false;
			// The modulo turns int.MaxValue into 0 instead of letting the counter go negative.
			numberOfResetGame = (numberOfResetGame + 1) % int.MaxValue;
			SaveSystem.SetInt ("numberOfResetGame", numberOfResetGame);
			for (int i = 0; i < sotun; i++) {
				for (int j = 0; j < satr; j++) {
					ButtonController inButton = buttons [i, j].GetComponent<ButtonController> ();

					if (inButton.isActive) {
						inButton.PlayAnimPress ();

					}
				}
			}

			for (int i = 0; i < sotun; i++) {
				for (int j = 0; j < satr; j++) {
					// Every cell is reactivated so that SetText and HideExtraButton can deactivate
					// them again for the new table.
					buttons [i, j].GetComponent<ButtonController> ().ActivateButton ();
				}
			}

			// Writes the new letters into the existing grid; buttons are not recreated.
			string[,] table = Tableinfo ();
			SetText (table);
			HideExtraButton ();

			for (int i = 0; i < sotun; i++) {
				for (int j = 0; j < satr; j++) {
					ButtonController inButton = buttons [i, j].GetComponent<ButtonController> ();
					if (inButton.isActive) {
						// Active buttons are collected so ResetGamecoroutine can release them one
						// by one while inProcess blocks input.
						buttonList.Add (inButton);
					}
				}
			}
			StartCoroutine (ResetGamecoroutine ());
		} else {
			storebutton.ShopPanel ();
		}
	}

	/// <summary>
	/// Waits 0.2 s, then returns buttons to normal in grid order 0.05 s apart. 16 active buttons
	/// take about 1 s in all.
	/// </summary>
	IEnumerator ResetGamecoroutine () {
		yield return new WaitForSeconds (0.2f);
		for (int i = 0; i < buttonList.Count; i++) {
			buttonList [i].GetComponent<Animator> ().SetTrigger ("Normal");
			yield return new WaitForSeconds (0.05f);
		}
		buttonList.Clear ();

		inProcess = false;
	}

	/// <summary>
	/// Registered in Start and removed in OnDestroy; it does nothing with the balance change.
	/// </summary>
	public void onGoodBalanceChanged (Soomla.Store.VirtualGood good, int balance, int amountAdded) {
	}

	public void OnDestroy () {
		// Unregisters only when an IAPBazzar instance still exists.
		if (IAPBazzar.instance != null) {
			IAPBazzar.instance.RemoveToGoodBalanceChangedListeners (onGoodBalanceChanged);
		}
	}

	/// <summary>
	/// Trims both ends and removes every ASCII space, so " new york " becomes "newyork".
	/// </summary>
	string RemoveExtraChar (string inString) {
		inString = inString.Trim ();
		inString = inString.Replace (" ", string.Empty);
		return inString;
	}
}
