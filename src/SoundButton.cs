/*
 * Toggles global audio through AudioListener.volume and keeps the choice under the "Sound" key,
 * where 1 or no key means sound is on.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundButton : MonoBehaviour {

    public GameObject noSound;

	// Use this for initialization
	void Start () {
	    if(SaveSystem.GetInt("Sound",1)==0){
            // noSound is flipped, not set, so it must start inactive in the scene to match the
            // sound-on state.
            noSound.SetActive(!noSound.activeSelf);
            AudioListener.volume = 0;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public void OnClick(){
        if(SaveSystem.GetInt("Sound",1)==1){
            noSound.SetActive(!noSound.activeSelf);
            AudioListener.volume = 0;
            SaveSystem.SetInt("Sound",0);
        }else{
            noSound.SetActive(!noSound.activeSelf);
            AudioListener.volume = 1;
            SaveSystem.SetInt("Sound",1);
        }
    }
}
