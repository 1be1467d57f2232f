/*
 * Handles buttons that open external pages or apps, and pays in-game currency for some of them.
 * Each reward is guarded by a PlayerPrefs flag through SaveSystem that is set before
 * IAPBazzar.instance.GiveItem is called, so it is paid once while that flag is stored. The Android
 * methods build an Intent with AndroidJavaObject and start it from Unity's current activity, and
 * the reward check runs only after that start call returns.
 */
using System.Collections;
using UnityEngine;
using System;

public class Sekemajani : MonoBehaviour {

    [SerializeField]
    public GameObject EeidiButton;
    /// <summary>
    /// Reward for each one-time social action, while Eeidi uses its own fixed 300.
    /// </summary>
    int prizeAmount = 30;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    


    public void OpenOurSite()
    {
        Application.OpenURL("http://garvaliostudio.com/");
        // The flag is written before the grant, so the reward is given only the first time even
        // though the page opens on every call.
        if (SaveSystem.GetInt("FirstOpenOurSite",0)==0)
        {
            SaveSystem.SetInt("FirstOpenOurSite",1);
            
            IAPBazzar.instance.GiveItem("currency_seke", prizeAmount, false);//Give Prize
        }
    }

    public void Eeidi()
    {
        if (SaveSystem.GetInt("FirstEeidi", 0)== 0)
        {
            SaveSystem.SetInt("FirstEeidi",1);
            IAPBazzar.instance.GiveItem("currency_seke", 300, false);
            // Fades the button out after the one-time grant, and expects a CanvasGroup on
            // EeidiButton.
            StartCoroutine(Fade(EeidiButton.GetComponent<CanvasGroup>()));
        }
    }

    public void OpenOurInstagram()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uriClass.CallStatic<AndroidJavaObject>("parse", "http://instagram.com/_u/garvaliostudio"));
        // setPackage restricts the view intent to one app package, so the link opens in that app
        // rather than in whatever handler the system picks.
        intentObject.Call<AndroidJavaObject>("setPackage", "com.instagram.android");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // If startActivity throws, such as when no installed app can handle the intent, execution
        // stops here and the reward below is not granted.
        currentActivity.Call("startActivity", new object[] { intentObject });
        if (SaveSystem.GetInt("FirstOpenOurInstagram",0)==0)
        {
            SaveSystem.SetInt("FirstOpenOurInstagram",1);
            IAPBazzar.instance.GiveItem("currency_seke", prizeAmount, false);
        }
    }
    public void ShareOurGame()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject share = new AndroidJavaObject("android.content.Intent");

        // Intent setters return the intent itself, which is why these calls use
        // Call<AndroidJavaObject>.
        share.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        share.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"),"بازی درخت انگلیسی");

        share.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),(" بازی درخت انگلیسی رو دانلود کن تا هم سرگرم بشی هم زبان یاد بگیری \n\n https://myket.ir/app/com.GarvalioStudio.zaban"));
        // With no package set, the choice of app that receives the shared text is left to the
        // system.
        share.Call<AndroidJavaObject>("setType", "text/plain");


        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", new object[] { share });
        if (SaveSystem.GetInt("FirstShareOurGame", 0) == 0)
        {
            SaveSystem.SetInt("FirstShareOurGame", 1);
            IAPBazzar.instance.GiveItem("currency_seke", prizeAmount, false);
        }
    }
    public void RateOurGame()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "myket://comment/#Intent;scheme=comment;package=com.GarvalioStudio.zaban;refId=app;end"));
        intentObject.Call<AndroidJavaObject>("setPackage", "ir.mservices.market");


        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", new object[] { intentObject });
        // Marks the rating action with -1 and gives no reward; the check only skips a redundant
        // write.
        if (SaveSystem.GetInt("FirstRateOurGame", 0) != -1)
        {
            SaveSystem.SetInt("FirstRateOurGame", -1);
        }
    }
    public void OurOtherGames()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "myket://myket.ir/DeveloperApps.aspx?Packagename=com.GarvalioStudio.zaban"));
        intentObject.Call<AndroidJavaObject>("setPackage", "ir.mservices.market");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", new object[] { intentObject });
        // Records the visit but grants nothing.
        if (SaveSystem.GetInt("FirstOurOtherGames",0)==0)
        {
            SaveSystem.SetInt("FirstOurOtherGames",1);
        }
    }
    public void OpenTapsell()
    {
        TapsellDeveloper.getInstance().startTapsell();
    }

    //Effects
    IEnumerator Fade(CanvasGroup CG)
    {
        // Each frame alpha moves 10% of the way to zero, from 1 to 0.9 and then 0.81, so the fade
        // slows as it goes.
        while (CG.alpha > 0.00f)
        {
            CG.alpha = Mathf.Lerp(CG.alpha,0.00f,0.1f);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
    }

}
