/*
 * Handles one letter button. While isActive, a press, or a drag into it with the left mouse button
 * held, sends its child Text string and itself to GameManager.instance.OnMouseEnter, and a press
 * first sets GameManager.instance.Clicked. DeActivateButton fires ForcePressed before clearing
 * isActive, because both animation methods do nothing once the button is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour {

	Text text;
	Button button;

	GameObject gameobject;
	Animator animator;
	public int iIndex;
	public int jIndex;
	public bool isActive = true;

	public static ButtonController instance;
	public bool locked;

	// Use this for initialization
	void Start () {
		gameobject = gameObject;
		text = GetComponentInChildren<Text>();
		button = GetComponent<Button>();
		animator = GetComponent<Animator>();
		// instance ends up pointing at whichever button ran Start last.
		instance = this;


	}

	public void OnClicked() {

		if (isActive) {
			GameManager.instance.OnMouseEnter(text.text,this);
		}
	}

	public void OnPointerDown () {
		if (isActive) {
			GameManager.instance.Clicked = true;
			OnClicked();
		}
	
	}

	public void PointerEnter(bool clicked){
		if (isActive&&Input.GetMouseButton (0)) {
			OnClicked();
		}	
	
	}

	public void OnPointerUp () {
	
	}
	public void PlayAnimPress () {
		if (isActive) {


		if (animator == null) {
			animator = GetComponent<Animator>();
		}

		animator.SetTrigger("Pressed");
		}
	}
	
	public void PlayForceAnimPress () {
		if (isActive) {
		if (animator == null) {
			animator = GetComponent<Animator>();
		}

		animator.SetTrigger("ForcePressed");
		}
	}
	
	public void DeActivateButton () {
		PlayForceAnimPress ();
		isActive = false;
	}
	public void ActivateButton () {
		isActive = true;
	}
}
