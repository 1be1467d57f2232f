/*
 * Detects quick horizontal swipes on the touchscreen and tells the scene's ScrollController to
 * shift its main panel: true for a swipe to the right, false for a swipe to the left. A touch
 * counts when it ends within 0.5 s of starting and has moved more than 50 pixels. Vertical swipes
 * are ignored.
 */
using UnityEngine;

public class SwipeScript : MonoBehaviour 
{
	private ScrollController scrollController;

	Vector2 fingerStartPos = Vector2.zero;
	float fingerStartTime;

	/// <summary>
	/// These start values are shared by all touches, so with several fingers the most recent Began
	/// overwrites them.
	/// </summary>
	bool isSwipe;
	float minSwipeDist = 50;
	float maxSwipeTime = 0.5f;


	void Start()
	{
		scrollController=FindObjectOfType<ScrollController>();
	}

	void Update () 
	{
		if(Input.touchCount>0)
		{
			foreach (Touch touch in Input.touches) 
			{
				switch (touch.phase) 
				{
				case TouchPhase.Began:
					isSwipe=true;
					fingerStartTime = Time.time;
					fingerStartPos = touch.position;
					break;
				case TouchPhase.Canceled:
					isSwipe = false;
					break;
				case TouchPhase.Ended:

					float gestureTime = Time.time - fingerStartTime;
					float gestureDist = (touch.position - fingerStartPos).magnitude;

					if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
					{
						Vector2 direction = touch.position - fingerStartPos;
						Vector2 swipeType = Vector2.zero;

						// The larger axis decides the direction. Example: a movement of (80, 30)
						// is a right swipe, while (-20, -90) is vertical and is dropped.
						if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
							swipeType = Vector2.right * Mathf.Sign(direction.x);
						else
							swipeType = Vector2.up * Mathf.Sign(direction.y);

						if(swipeType.x != 0.0f)
						{
							if(swipeType.x > 0.0f)
							{
								scrollController.MainPanleShiftState(true);
							}
							else
							{
								scrollController.MainPanleShiftState(false);
							}
						}
					}
					break;
				}
			}
		}
	}
}
