/*
 * Level-select button: SetIndex shows a one-based label (number 0 shows "1") and disables the
 * button past MenuManager.instance.levelRiched.
 */
using UnityEngine;
using UnityEngine.UI; 

public class ButtonLevelController : MonoBehaviour {

	public int index;
	
	public void OnPointerDown () {
		MenuManager.instance.LoadLevel (index);
	}

	public void SetIndex(int inIndex,int number){
		index = inIndex;
		GetComponentInChildren<Text>().text = (number + 1).ToString () ;
		
		if (MenuManager.instance.levelRiched<inIndex) {
			GetComponent<Button>().interactable = false;
		}
	}
}
