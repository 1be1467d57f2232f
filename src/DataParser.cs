/*
 * Persistent singleton over the textFiles word lists. ParseCurrentLanguageText splits the asset
 * named like SaveSystem's current language into lines, and the later getters read those lines, so
 * it must run first.
 */
using UnityEngine;

public class DataParser : MonoBehaviour {
	string[] WordInFile;
	public TextAsset[] textFiles;
	static DataParser instance = null;
	public static DataParser Instance{
		get{
			if (instance == null) {
				// If nothing is in the scene yet, a new GameObject is created to hold the parser.
				instance = new GameObject("DataParser").AddComponent<DataParser>();
			}
			return instance;
		}
	}
	void Awake () {
		// A later copy destroys its own object, keeping the first instance.
		if (instance) {
			DestroyImmediate(this.gameObject);
		}else{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}

	}
	// Use this for initialization
	void Start () {
		print(textFiles [0].name);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public string[] GetListOfLanguages(){
		string[] listOfLanguages = new string[textFiles.Length];
		for (int i = 0; i < textFiles.Length; i++) {
			listOfLanguages[i] = textFiles[i].name;
		}
		return listOfLanguages;
	}


	public int ParseCurrentLanguageText(){
		string currentLanguage = SaveSystem.Instance.GetCurrentLanguage();
		// If no asset name matches, WordInFile keeps what the previous call stored.
		foreach (TextAsset file in textFiles) {
			if (file.name==currentLanguage) {

				string fileTxt = file.text.Trim();
				WordInFile= fileTxt.Split('\n');

			}
		}
		return WordInFile.Length;
	}
	public string[] GetNameAndTranslation(){

		// Picks the line at SaveSystem's current index and splits it on tabs.
		return WordInFile[SaveSystem.Instance.GetCurrentIndex()].Split('\t');
	}
	public int GetNumberOfCurrentLanguageLevels(){
		if (WordInFile.Length==0) {
			print(">>>>>>>>>>>NO levels!!!!");
		}
		return WordInFile.Length;
	}
}
