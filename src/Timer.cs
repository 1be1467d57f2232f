/*
 * Counts a number of seconds down each frame on the Text component of its own object and calls a
 * callback once when the count reaches zero. StartTimer ignores counts of zero or less.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

	Text timerText;
	float remainSeconds;
	bool isActive;
	Action timesUp;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The callback runs on the first frame after remainSeconds has reached zero or below, and
		// the label then shows 00:00.
		if(isActive)
		{
			if(remainSeconds>0)
			{
				remainSeconds-=Time.deltaTime;
			}
			else 
			{
				remainSeconds=0;
				isActive=false;
				timesUp();
			}

			timerText.text=FormatTime((int)remainSeconds);
		}
	}

	public void StartTimer(int seconds, Action inTimesUp)
	{
		if(seconds > 0)
		{
		timerText=GetComponent<Text>();
		remainSeconds=seconds;
		isActive=true;
		timesUp=inTimesUp;
		}
	}


	/// <summary>
	/// Hours appear only when nonzero, and every field is padded to two digits. Examples: 3725
	/// gives "01:02:05" and 65 gives "01:05".
	/// </summary>
	string FormatTime(int Seconds)
	{
		int h,m;
		string outS=string.Empty;

		h=Seconds/3600;
		Seconds-=h*3600;

		m=Seconds/60;
		Seconds-=m*60;

		if(h>0)
			outS=((h>9)?(string.Empty+h):("0"+h))+":";
		outS=outS+( (m>9)?(string.Empty+m):("0"+m))+":";
		outS+=(Seconds>9)?(string.Empty+Seconds):("0"+Seconds);

		return outS;
	}

}
