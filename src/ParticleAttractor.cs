using UnityEngine;

public class ParticleAttractor : MonoBehaviour {

	public ParticleSystem pSys;

	void Update () {
		// Draws the playing coin burst toward this object, where the coin counter sits.
		if (pSys != null) {
			pSys.transform.position = Vector3.Lerp (pSys.transform.position, transform.position, 0.1f);
		}
	}
}
