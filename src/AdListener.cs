using UnityEngine;

/// <summary>
/// Banner AdListener class should be used to specify banner ad events via implementing its functions.
/// </summary> 
public class AdListener : AndroidJavaProxy
{
	/// <summary>
	/// AndroidSDK listener must be set "ir.adad.client.AdListener".
	/// </summary>
	public AdListener() : base("ir.adad.client.AdListener")
	{
	}

	/// <summary>
	/// Called when banner loaded successfully.
	/// </summary>
	void onAdLoaded()
	{
		// AndroidJavaProxy finds these handlers by name when the Java side calls the listener, so
		// names and parameters must match the Java interface exactly.
		Debug.Log("Banner ad loaded");
	}

	/// <summary>
	/// Called when fetching banner failed.
	/// </summary>
	void onAdFailedToLoad()
	{
		Debug.Log("Banner ad failed to load");
	}

	/// <summary>
	/// Called whenever banner received a message.
	/// </summary>
	void onMessageReceive (string message)
	{
		Debug.Log("Message recived: "+message);
	}

	/// <summary>
	/// Called when user clicked in "remove ads" button in banner.
	/// </summary>
	void onRemoveAdsRequested()
	{
		Debug.Log("Banner Ad, remove ads requested");
	}
}
