/*
 * Persists settings and progress in PlayerPrefs. Most progress keys are built by prefixing the
 * current language, and hint and hide-button counts also append the current level index, so each
 * language and level reads its own set of values. The static helpers work without an instance,
 * while Instance lazily creates an object that survives scene loads.
 */
using UnityEngine;

public class SaveSystem : MonoBehaviour {

    private static SaveSystem instance = null;

    public static SaveSystem Instance
    {
        get
        {
            if (instance == null)
            {
                // AddComponent runs Awake at once, while instance is still null, so the new object
                // registers itself and is kept across loads before this assignment repeats it.
                instance = new GameObject("SaveSystem").AddComponent<SaveSystem>();
            }

            return instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // A second copy, such as one placed in a later scene, destroys its own object so only the
        // first stays.
        if (instance)
            DestroyImmediate(gameObject);
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
    }

    public void SetCurrentLanguage(string inLanguage)
    {
        SetString("currentLanguage", inLanguage);
    }

    public string GetCurrentLanguage()
    {
        return GetString("currentLanguage", string.Empty);
    }


    public int GetLanguageLevelRiched()
    {
        return PlayerPrefs.GetInt(GetCurrentLanguage() + "levelRiched", -1);
    }

    public int GetLanguageLevelRiched(string inLanguage)
    {
        return PlayerPrefs.GetInt(inLanguage + "levelRiched", -1);
    }

    public void SetLanguageLevelRiched(int inIndex)
    {
        // Only raises the record: stored 4 and inIndex 2 leaves 4, while with no key the -1
        // default lets any index from 0 up be saved.
        if (GetLanguageLevelRiched() < inIndex)
        {
            PlayerPrefs.SetInt(GetCurrentLanguage() + "levelRiched", inIndex);
        }
    }

    public void ResetLanguageLevelRiched()
    {
        // Writes 0 rather than deleting the key, so later reads see 0, not the -1 default.
        PlayerPrefs.SetInt(GetCurrentLanguage() + "levelRiched", 0);
    }

    public int GetCurrentIndex()
    {
        return PlayerPrefs.GetInt("currentLevelIndex", 0);
    }

    public void SetCurrentLevelIndex(int inIndex)
    {
        PlayerPrefs.SetInt("currentLevelIndex", inIndex);
    }

    public void SetNumberOfHintLetters(int inNumber)
    {
        // With language "en" and level 3 the key is "en3numberOfHintLetters".
        PlayerPrefs.SetInt(GetCurrentLanguage() + GetCurrentIndex()+"numberOfHintLetters", inNumber);
    }

    public int GetNumberOfHintLetters()
    {
        return PlayerPrefs.GetInt(GetCurrentLanguage() + GetCurrentIndex() + "numberOfHintLetters", 0);
    }

    public void SetNumberOfHideButtons(int inNumber)
    {
        PlayerPrefs.SetInt(GetCurrentLanguage() + GetCurrentIndex() + "NumberOfHideButtons", inNumber);
    }

    public int GetNumberOfHideButtons()
    {
        return PlayerPrefs.GetInt(GetCurrentLanguage() + GetCurrentIndex() + "NumberOfHideButtons", 0);
    }

    public static void SetString(string inKey, string inString)
    {
        PlayerPrefs.SetString(inKey,inString);
    }

    public static string GetString(string inKey, string defaultString)
    {
        if (PlayerPrefs.HasKey(inKey))
        {
            return PlayerPrefs.GetString(inKey,defaultString);
        }

        return defaultString;
    }

    public static void SetInt(string inKey, int inInt)
    {
        PlayerPrefs.SetInt(inKey, inInt);
    }

    public static int GetInt(string inKey,int defaultInt)
    {
        if (PlayerPrefs.HasKey(inKey))
        {
            return PlayerPrefs.GetInt(inKey,defaultInt);
        }

        return defaultInt;
    }


    public int GetLanguageChapterRiched()
    {
        return PlayerPrefs.GetInt(GetCurrentLanguage()+  "ChapterRiched", -1);
    }

    public void SetLanguageChapterRiched(int index)
    {
        PlayerPrefs.SetInt(GetCurrentLanguage()  + "ChapterRiched", index);
    }
}
