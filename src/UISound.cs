using UnityEngine;



public class UISound : MonoBehaviour {




	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void PlaySound( AudioClip inClip)
	{
		if( inClip != null)
		{
			GameObject audioObj = new GameObject("OneShotAudio");
			AudioSource audio = audioObj.AddComponent<AudioSource>();
			audio.clip = inClip;
			// Keeps playing while the listener is paused.
			audio.ignoreListenerPause =true;
			audio.Play();
			DontDestroyOnLoad(audioObj);
			// Destroyed one second after the clip ends.
			Destroy(audioObj, inClip.length+1f);
		}
	}
}
