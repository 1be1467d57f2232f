/*
 * Shows an animated loading label and a progress bar while the scene at build index 1 loads
 * asynchronously. The load starts half a second after Start, and Update stays idle until then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {

    public Image progrresImage;
    public Text loadingText , progrresPercent;

    AsyncOperation async; 
	// Use this for initialization
	void Start () {
        StartCoroutine(LoadingAnim());

        Invoke("LoadLevel",0.5f);
    }

    void LoadLevel()
    {
        async = Application.LoadLevelAsync(1);
    }

    // Update is called once per frame
    void Update () {
        if (async == null)
            return;
        progrresImage.fillAmount = async.progress;
        // A progress of 0.45 shows as "%45".
        progrresPercent.text = "%"+(async.progress*100);
    }

    IEnumerator LoadingAnim()
    {
        // Cycles four label frames every 0.2 seconds; the loop never exits, so it runs until this
        // object is destroyed.
        while (true)
        {
            loadingText.text = " يراﺬﮔرﺎﺑ لﺎﺣ رد";
            yield return new WaitForSeconds(0.2f);
            loadingText.text = ". يراﺬﮔرﺎﺑ لﺎﺣ رد";
            yield return new WaitForSeconds(0.2f);
            loadingText.text = ".. يراﺬﮔرﺎﺑ لﺎﺣ رد";
            yield return new WaitForSeconds(0.2f);
            loadingText.text = "... يراﺬﮔرﺎﺑ لﺎﺣ رد";
            yield return new WaitForSeconds(0.2f);
        }
    }
}
