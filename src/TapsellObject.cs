/*
 * Constructing one creates a GameObject named "TapsellObject" that survives scene loads, and keeps
 * the TapsellWrapper component attached to it.
 */
using UnityEngine;

public class TapsellObject
{

    public TapsellWrapper wrapper;

    public GameObject gameObject;

    public TapsellObject()
    {
		
        gameObject = new GameObject("TapsellObject");

		Object.DontDestroyOnLoad(gameObject);

        wrapper = gameObject.AddComponent<TapsellWrapper>();

    }

}
