using UnityEngine;

public class ButtonHint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void MenuClicked(){
		// Unless the flag is -1, past level 15 it is rerolled to 0 or 1.
		if (SaveSystem.GetInt("FirstRateOurGame",0)!=-1&&SaveSystem.Instance.GetLanguageLevelRiched()>15) {
			SaveSystem.SetInt("FirstRateOurGame", UnityEngine.Random.Range(0, 2));
		
		}
		AutoFade.LoadLevel("Menu", 0.5f, 0.5f, Color.black);
		
	}
}
