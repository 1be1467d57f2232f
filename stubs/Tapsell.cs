// Stand-in for the Tapsell ad SDK: the ad service is not rebuilt, so the offer wall says it is not reachable.
using UnityEngine;

public class TapsellWrapper : MonoBehaviour {
}

public class TapsellDeveloper {
	static TapsellDeveloper instance;
	TapsellObject tapsellObject;

	// The first call makes the one TapsellObject, kept across scenes.
	public static TapsellDeveloper getInstance () {
		if (instance == null) {
			instance = new TapsellDeveloper { tapsellObject = new TapsellObject () };
		}
		return instance;
	}

	public void startTapsell () {
		Debug.Log ("tapsell: the offer wall needs the Tapsell service, which is not reachable here");
	}
}
