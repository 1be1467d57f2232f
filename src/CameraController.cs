/*
 * Fits the main camera's orthographic size to the screen once, at Start.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public GameObject BgRoot;
	// Use this for initialization
	void Start () {
		float screenRatio = ((float)Screen.width / Screen.height);
		
		// For screens at least 9:16 wide (0.5625 = 1080/1920), the size scales by
		// heightRatio/widthRatio. For example, 1440x1920 gives 0.75, and BgRoot moves to the
		// view's bottom edge.
		if (screenRatio >= 0.5625f) {
			float widthRatio = Screen.width / 1080.0f;
			float heightRatio = Screen.height / 1920.0f;
			Debug.Log(Camera.main.orthographicSize);
			Camera.main.orthographicSize *= (heightRatio / widthRatio) ;
			BgRoot.transform.position = new  Vector3(BgRoot.transform.position.x  ,-Camera.main.orthographicSize  , BgRoot.transform.position.z);

		}
		else
			Camera.main.orthographicSize = 5.525f;
	}
}
