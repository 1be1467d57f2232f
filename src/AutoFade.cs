using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Loads a scene behind a fade: waits the fade-out time, loads, waits the fade-in time, then goes.
/// </summary>
public class AutoFade : MonoBehaviour {

	public static void LoadLevel (string levelName, float fadeOutTime, float fadeInTime, Color color) {
		GameObject fade = new GameObject ("AutoFade");
		DontDestroyOnLoad (fade);
		fade.AddComponent<AutoFade> ().StartCoroutine (Fade (fade, levelName, fadeOutTime, fadeInTime));
	}

	static IEnumerator Fade (GameObject fade, string levelName, float fadeOutTime, float fadeInTime) {
		yield return new WaitForSeconds (fadeOutTime);
		SceneManager.LoadScene (levelName);
		yield return new WaitForSeconds (fadeInTime);
		Destroy (fade);
	}
}
