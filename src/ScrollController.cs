/*
 * Snaps a horizontally scrolling ScrollRect to evenly spaced stops once a drag is released and its
 * velocity falls below a threshold, then eases the content there each frame. Init must be called
 * first, and until then Update does nothing. MainPanleShiftState lets buttons step one stop left
 * or right through the same snapping path.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour {

    RectTransform panelTransform;
    ScrollRect scrollRect;

    float offset;

    Vector2 newAnchoredPosition;

    bool isMouseUp = false;

    bool leftSwiped = false, rightSwiped = false;

    public int numberOfIntrestPoints = 5;

    public float minXPos, maxXPos;

    bool isInitialized = false;

	// Use this for initialization
	void Start () {

    }

    public void Init()
    {
        scrollRect = GetComponent<ScrollRect>();
        panelTransform = scrollRect.content;
        // Stop spacing: a content 1000 wide with 5 points gives an offset of 200.
        offset = panelTransform.rect.width / numberOfIntrestPoints;
        newAnchoredPosition = panelTransform.anchoredPosition;

        maxXPos = panelTransform.anchoredPosition.x;
        // The range runs from the starting x down to one stop short of the full width; starting at
        // 0 with offset 200 gives minXPos -800.
        minXPos = (maxXPos - panelTransform.rect.width) + offset;

        isInitialized = true;
    }

	// Update is called once per frame
	void Update () {

        if (!isInitialized)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0))
            isMouseUp = true;


        if (isMouseUp)
        {
            // While the fling is faster than 1050, isMouseUp stays set, so the snap target is
            // computed once the scroll slows.
            if (Mathf.Abs(scrollRect.velocity.x) < (1050))
            {
                isMouseUp = false;

                float snappedX = 0f;

                if (panelTransform.anchoredPosition.x <= 0)
                {
                    // Rounds a negative x to the nearest multiple of offset: at x -330 the
                    // remainder is 130, past half of 200, so Ceil(-1.65)*200-200 gives -400, while
                    // x -250 gives -200.
                    if ((Mathf.Abs(panelTransform.anchoredPosition.x % offset)) > (offset/2))
                    {
                        snappedX = Mathf.Ceil(panelTransform.anchoredPosition.x / offset) * offset - offset;
                    }
                    else
                    {
                        snappedX = Mathf.Ceil(panelTransform.anchoredPosition.x / offset) * offset;
                    }

                    
                }
                else
                {
                    if ((Mathf.Abs(panelTransform.anchoredPosition.x % offset)) < (offset / 2))
                    {
                        snappedX = Mathf.Floor(panelTransform.anchoredPosition.x / offset) * offset;
                    }
                    else
                    {
                        snappedX = Mathf.Floor(panelTransform.anchoredPosition.x / offset) * offset + offset;
                    }

                    
                }

                if (leftSwiped)
                {
                    // A left step moves the target one stop toward maxXPos and a right step toward
                    // minXPos, then clamping keeps it in range.
                    snappedX = snappedX + offset;
                    leftSwiped = false;
                }
                else if (rightSwiped)
                {
                    snappedX = snappedX - offset;
                    rightSwiped = false;
                }

                snappedX = Mathf.Clamp(snappedX, minXPos, maxXPos);

                newAnchoredPosition = new Vector2(snappedX, panelTransform.anchoredPosition.y);
            }
        }

        if (!Input.GetMouseButton(0))
        {
            if (Mathf.Abs(scrollRect.velocity.x) < (1050))
            {
                scrollRect.velocity = Vector2.zero;
                // Zeroing velocity stops the ScrollRect's inertia from fighting the ease, and each
                // frame covers 20% of the remaining distance.
                panelTransform.anchoredPosition = Vector2.Lerp(panelTransform.anchoredPosition, newAnchoredPosition, 0.2f);
            }
        }

        
    }

    void onValueChanged()
    {
        print("onValueChanged");
    }

    public void MainPanleShiftState(bool moveLeft)
    {
        if (moveLeft)
        {
            leftSwiped = true;
        }
        else
        {
            rightSwiped = true;
        }

        isMouseUp = true;
    }

   


}
