/*
 * Shows the tree stage for the player's chapter in the current language and offers a prize when a
 * new chapter is reached. Start rescales the object, subscribes GrowingTrees to the language
 * event, caches tagged UI objects, then runs GrowingTrees. GrowingTrees maps the reached level to
 * a chapter index, and SetPrize stores it under "TreePrize" through SetPrizeParameter, which
 * lights the glow, shows the note and blocks the menu. MouseDown reads that key back, pays out,
 * records the chapter and resumes play after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreeGrowth : MonoBehaviour {

	public static TreeGrowth instance;

	public GameObject[] trees;
	public GameObject[] TreeGlows;

	public GameObject PrizeNote;
	public Text prizeNoteText;
	
	public AudioSource backGroundSound;

	CanvasGroup mainCanvasGroup;
	GameObject mainMenuPanel;
	GameObject settingButton;

	void Start () {

		float widthRatio = (float)Screen.width / 1080;
		float heightRatio = (float)Screen.height/1920;

        // Scales by the aspect ratio relative to 1080x1920. A 1080x2160 screen gives widthRatio 1
        // and heightRatio 1.125, so the scale is multiplied by 1.125.
        transform.localScale*=(heightRatio/widthRatio);

		MenuManager.instance.myLanguageSelected += GrowingTrees;

		// These must be cached before GrowingTrees runs below, since showing a prize toggles them.
		mainCanvasGroup = GameObject.FindGameObjectWithTag ("MainCanvas").GetComponent<CanvasGroup> ();
		mainMenuPanel = GameObject.FindGameObjectWithTag ("MainMenuPanel");
		settingButton = GameObject.FindGameObjectWithTag ("SettingButton");

		GrowingTrees ();
	}
	
	void Update () {
	
	}

	//--------------------------------------------------------
	public void GrowingTrees()
	{
		// With no language chosen there is no chapter file name to load, so nothing changes.
		if (SaveSystem.Instance.GetCurrentLanguage()==string.Empty) {
			return;
		}

		int levelNumbers = MenuManager.instance.numberOfLevels;
		int levelReached = SaveSystem.Instance.GetLanguageLevelRiched();
		// Loads the resource named by the language plus "Chapter"; its first seven lines must each
		// parse as an int threshold.
		TextAsset chapterFile = Resources.Load(SaveSystem.Instance.GetCurrentLanguage()+"Chapter") as TextAsset;
		string[] chapters = chapterFile.text.Split('\n');
		// Clears any pending prize and all glows before a new prize may be set.
		SetPrizeParameter (-1, false);
		int i;

		// i is the first chapter whose threshold exceeds the reached level: thresholds 10, 20, …
		// with level 15 give 1, and passing all seven gives 7.
		if (levelReached < int.Parse (chapters [0]))
			i = 0;
		else if (levelReached < int.Parse (chapters [1]))
			i = 1;
		else if (levelReached < int.Parse (chapters [2]))
			i = 2;
		else if (levelReached < int.Parse (chapters [3]))
			i = 3;
		else if (levelReached < int.Parse (chapters [4]))
			i = 4;
		else if (levelReached < int.Parse (chapters [5]))
			i = 5;
		else if (levelReached < int.Parse (chapters [6]))
			i = 6;
		else {
			i = 7;
		}
		SetPrize (i);

		foreach (GameObject tree in trees) {
			tree.SetActive (false);		
		}

		// A recorded chapter of 7 forces stage 7 with its glow lit.
		if (SaveSystem.Instance.GetLanguageChapterRiched ()==7) {//////اگر همه مراحل گذرانده شد
			i = 7;
			TreeGlows[i].SetActive(true);
		}

		trees [i].SetActive (true);
	}

	//----------------------------------------------------------------------
	void SetPrize(int index)
	{
		// Offers the prize only when the chapter is above the recorded one: recorded 2, computed 3
		// offers prize 3; recorded 3 offers nothing.
		if (SaveSystem.Instance.GetLanguageChapterRiched() < index) {
			SetPrizeParameter(index);
		}
	}

	//----------------------------------------------------------------------
	public void MouseDown()
	{
		print("im here "+this);

		// -1 means no pending prize.
		int index=SaveSystem.GetInt("TreePrize",-1);
		if (index>=0) {
			IAPBazzar.instance.GiveItem("currency_seke",150,true);
			// Recording the chapter makes SetPrize skip this index later.
			SaveSystem.Instance.SetLanguageChapterRiched(index);
			SetPrizeParameter(-1,false);
			// Invoke calls by name, so renaming ResumeGame breaks this.
			Invoke("ResumeGame",2.8f);
		}
	}

	//------------------------------------------------------------------
	void SetPrizeParameter(int index, bool enable=true)
	{
		// -1 hides every glow; any other index sets only that glow.
		if (index == -1) {
			foreach (GameObject glow in TreeGlows) {
				glow.SetActive (false);
			}
		} else
			TreeGlows [index].SetActive (enable);

		SaveSystem.SetInt ("TreePrize", index);

		PrizeNote.SetActive (enable);
		if(enable)
			SetPrizeNoteText (index);


		// This method only ever disables these, and only when showing a prize.
		if(enable){
			mainCanvasGroup.blocksRaycasts=!enable;
			mainMenuPanel.SetActive(!enable);
			settingButton.SetActive(!enable);
			backGroundSound.Pause();
		}
	}

	//-------------------------------------------------------------------
	void ResumeGame()
	{
		MenuManager.instance.PlayButton ();
	
	}

	void SetPrizeNoteText (int index)
	{
		// Indices 0 and 7 have their own texts; others share one.
		if (index == 0)
			prizeNoteText.text = "ﯽﺘﺷﺎﮐ ور ﺶﻧاد لﺎﻬﻧ\nﻪﻨﮑﯿﻣ ﺪﺷر لﺎﻬﻧ ﻦﯾا ﻞﺣاﺮﻣ ندﺮﮐ در ﺎﺑ\nﻦﮐ ﺲﻤﻟ ور لﺎﻬﻧ عوﺮﺷ یاﺮﺑ";
		else if (index == 7)
			prizeNoteText.text = "!یﺪﯿﺳر داﻮﺳ ﻢﻠﻋ ﻪﺗ ﻪﺑ\nﯽﻨﮐ ضﻮﻋ ور یزﺎﺑ عﻮﻧ هﺮﻧ تدﺎﯾ\nﯽﻨﮐ یزﺎﺑ هرﺎﺑود ور ﻞﺣاﺮﻣ ﻪﮑﻨﯾا ﺎﯾ";
		else
			prizeNoteText.text = "دﺮﮐ اﺪﯿﭘ ﺶﯾاﺰﻓا ﺖﺸﻧاد ﺢﻄﺳ\nﺮﯿﮕﺑ ور تﺰﯾﺎﺟ و ﻦﮐ ﺲﻤﻟ ور ﺖﺧرد";
	}
}
