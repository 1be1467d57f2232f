using UnityEngine;
using UnityEngine.UI;

public class AnimationShopping : MonoBehaviour {

	public Animator animatorShop;

	// Use this for initialization
	void Start () {
		animatorShop = GetComponent<Animator>();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShopPanel(){
		// Both branches set "showshoppanel" to the inverse of "enter".
		bool isShow = animatorShop.GetBool("enter");
		if (isShow == false) {
			animatorShop.SetBool("showshoppanel", true);
		}else{
			animatorShop.SetBool("showshoppanel", !isShow);
		}

	}
}
