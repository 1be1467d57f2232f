using UnityEngine;

/// <summary>
/// The Menu scene's controller: the chosen language, its level buttons and the way into the game.
/// </summary>
public class MenuManager : MonoBehaviour {

	public static MenuManager instance;
	public int levelRiched;
	public int numberOfLevels;
	public delegate void LanguageSelected ();
	// Raised when a language is chosen; TreeGrowth grows the tree for it.
	public LanguageSelected myLanguageSelected;

	public GameObject levelButtonPrefab;
	public Transform levelButtonsParent;
	public ScrollController scrollController;

	void Awake () {
		instance = this;
	}

	void Start () {
		if (SaveSystem.Instance.GetCurrentLanguage () != string.Empty) {
			ShowLevels ();
		}
	}

	public void SelectLanguage (int index) {
		SaveSystem.Instance.SetCurrentLanguage (DataParser.Instance.GetListOfLanguages () [index]);
		// A language never played opens its first level.
		if (SaveSystem.Instance.GetLanguageLevelRiched () == -1) {
			SaveSystem.Instance.ResetLanguageLevelRiched ();
		}
		ShowLevels ();
		if (myLanguageSelected != null) {
			myLanguageSelected ();
		}
	}

	void ShowLevels () {
		numberOfLevels = DataParser.Instance.ParseCurrentLanguageText ();
		levelRiched = SaveSystem.Instance.GetLanguageLevelRiched ();
		for (int i = 0; i < levelButtonsParent.childCount; i++) {
			Destroy (levelButtonsParent.GetChild (i).gameObject);
		}
		for (int i = 0; i < numberOfLevels; i++) {
			GameObject levelButton = Instantiate (levelButtonPrefab);
			levelButton.name = "Level" + (i + 1);
			levelButton.transform.SetParent (levelButtonsParent, false);
			levelButton.GetComponent<ButtonLevelController> ().SetIndex (i, i);
		}
		scrollController.Init ();
	}

	public void LoadLevel (int index) {
		SaveSystem.Instance.SetCurrentLevelIndex (index);
		AutoFade.LoadLevel ("Game", 0.5f, 0.5f, Color.black);
	}

	public void PlayButton () {
		if (SaveSystem.Instance.GetCurrentLanguage () == string.Empty) {
			return;
		}
		// Once every level is won the reached level is past the last one, so the last one is played.
		LoadLevel (Mathf.Min (levelRiched, numberOfLevels - 1));
	}
}
