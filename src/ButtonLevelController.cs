using UnityEngine;
using UnityEngine.UI; 

public class ButtonLevelController : MonoBehaviour {

	public int index;
	
	public void OnPointerDown () {
		MenuManager.instance.LoadLevel (index);
	}

	public void SetIndex(int inINdex,int text){
		index = inINdex;
		// Shown number is one-based; levels beyond the reached one become non-interactable.
		GetComponentInChildren<Text>().text = (text + 1).ToString () ;
		
		if (MenuManager.instance.levelRiched<inINdex) {
			GetComponent<Button>().interactable = false;
		}
	}
}
