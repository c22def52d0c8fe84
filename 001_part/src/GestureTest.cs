/*
 * Turns touch and mouse input into gameplay signals each frame. A quick single-finger flick, or
 * two left clicks in the editor, becomes a fire gesture that steers the player left or right. A
 * second finger landing raises the jump flag, and on device the screen half held by the first
 * finger accumulates hold time on the player's BotCtrl. Results leave only through the static
 * flags on InputData, which this class only ever sets to true, and through BotCtrl fields and
 * calls. Update does all the polling, and Fire holds the angle test shared by the touch path and
 * the mouse path through AddLinePoint.
 */
using UnityEngine;
using Vectrosity;


/// <summary>
/// Gesture test.
/// </summary>
public class GestureTest : MonoBehaviour
{
    /// <summary>
    /// Snapshot of the most recent touch to begin, compared against each ending touch to measure
    /// its duration and travel.
    /// </summary>
    private float fingerStartTime = 0.0f;
    private Vector2 fingerStartPos = Vector2.zero;
    private int swipeFingerId;

    /// <summary>
    /// Set on Began and cleared on Canceled; an ending touch counts as a swipe only while this is
    /// still true.
    /// </summary>
    private bool isSwipe = false;
    /// <summary>
    /// Thresholds in screen pixels and seconds: a touch ending 80 px from its start after 0.3 s
    /// passes, while 40 px or 0.6 s fails. Fire then demands at least 70 px, so strokes between 50
    /// and 70 px pass here but do nothing.
    /// </summary>
    private float minSwipeDist = 50.0f;
    private float maxSwipeTime = 0.5f;
	/// <summary>
	/// Dominant axis of the last accepted swipe as a unit vector, e.g. (-1, 0) for a leftward
	/// flick.
	/// </summary>
	private Vector2 swipeType;

    private float gesTime;

    /// <summary>
    /// When true, each click after the first fires a segment from the previous click; when false,
    /// clicks are consumed in separate pairs.
    /// </summary>
    private bool drawContinuousLine = false;
    private bool firstPoint = true;
    /// <summary>
    /// Index 0 holds the previous mouse click and index 1 the latest one.
    /// </summary>
    private Vector2[] linePoints = new Vector2[2];
    private bool countTouchTime = false;
    private Vector2 firstFingerPos;
    private Vector2 secondFingerPos;


    // Use this for initialization
    void Start()
    {
    }

  
    // Update is called once per frame
    void Update()
    {

        // do not perform checks, if showControls is enabled
        if (Registry.showControls)
        {
            // Returning here also skips the hold-timer code below, so countTouchTime and the
            // BotCtrl timers keep their values while controls are shown.
            return;
        }


        if (Input.touchCount > 0)
        {
            // All fingers share one set of start fields, so a Began from any finger overwrites the
            // tracked start; the finger-id check below rejects endings from other fingers.
            foreach (Touch touch in Input.touches)
            {
                switch (touch.phase)
                {
                    // Record initial touch position.
                    case TouchPhase.Began:
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        swipeFingerId = touch.fingerId;
                        break;

                    // Cancel the swipe.
                    case TouchPhase.Canceled:
                        isSwipe = false;
                        break;

                    // Report that a direction has been chosen when the finger is lifted.
                    case TouchPhase.Ended:
                        // Example: a touch began at t=2.00 at (100, 300) and ended at t=2.25 at
                        // (220, 310), giving 0.25 s and about 120 px.
                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;

                        if (isSwipe && touch.fingerId == swipeFingerId && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            Vector2 direction = touch.position - fingerStartPos;
                            swipeType = Vector2.zero;

                            // Ties go to the vertical branch; a direction of (-120, 40) yields
                            // swipeType (-1, 0).
                            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                            {
                                swipeType = Vector2.right * Mathf.Sign(direction.x);
                            }
                            else
                            {
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            }

                            gesTime = Time.time;

                            // Fire receives the raw start and end points, not swipeType, and
                            // applies its own distance and angle checks.
                            Fire(fingerStartPos, touch.position);
                        }
                        break;
                }
            }
        }


        // detect left and right sides holding
        if (Input.touchCount > 0)
        {
            // Only the first touch drives hold state, and its position is refreshed on every frame
            // it exists.
            Touch touch = Input.GetTouch(0);
             
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    countTouchTime = true;
                    break; 
                case TouchPhase.Canceled:
                    countTouchTime = false;
                    break;
                case TouchPhase.Ended:
                    countTouchTime = false;
                    break;
            }

            firstFingerPos = touch.position;
        }
        else
        {
            // With no touch the hold state is cleared, so the timers below are zeroed on device.
            countTouchTime = false;
        }


        // jump with two fingers touch
        if (Input.touchCount > 1)
        {
            // A second finger starting to touch counts as a jump wherever it lands.
            Touch touch2 = Input.GetTouch(1);

            if (touch2.phase == TouchPhase.Began)
            {
                InputData.jumpGesture = true;
            }
        }


        // on Android and iOS
        if (!Application.isEditor)
        {
            // Fetched every frame on device, so Registry.player must carry a BotCtrl here.
            BotCtrl botctrl = Registry.player.GetComponent<BotCtrl>();

            if (countTouchTime)
            {
                // left
                if (firstFingerPos.x < Screen.width * 0.5f)
                {
                    botctrl.leftSideHoldTime += Time.deltaTime;
                    botctrl.rightSideHoldTime = 0f;
                }
                else    // right
                {
                    botctrl.leftSideHoldTime = 0f;
                    botctrl.rightSideHoldTime += Time.deltaTime;
                }
            }
            else
            {
                botctrl.leftSideHoldTime = 0f;
                botctrl.rightSideHoldTime = 0f;
            }
        }

        // fire edit by mouse
        if (Input.GetMouseButtonDown(0) && Application.isEditor)
        {
            // Lets swipes be produced with the mouse in the editor; each pair of clicks acts as a
            // start and an end point.
            AddLinePoint(Input.mousePosition);
        }

        // A right click drops any pending first point, so the next left click starts a fresh pair.
        if (Input.GetMouseButtonDown(1))
        {
            firstPoint = true;
        }

    }

    /// <summary>
    /// Adds the line point.
    /// </summary>
    /// <param name="pnt">Position</param>
    void AddLinePoint(Vector3 pnt)
    {
        // The first click only stores its point; a later click shifts it into slot 0 and fires the
        // segment between the two.
        if (firstPoint)
        {
            linePoints[1] = pnt;
            firstPoint = false;
        }
        else
        {
            linePoints[0] = linePoints[1];
            linePoints[1] = pnt;
            Fire(linePoints[0], linePoints[1]);

            if (!drawContinuousLine)
            {
                firstPoint = true;
            }
        }
    }

    /// <summary>
    /// Upward counterpart of Fire: it needs at least 50 px and a stroke within 60 degrees of
    /// straight up, then sets the jump flag and steers like Fire.
    /// </summary>
    void Jump(Vector2 fingerStartPos, Vector2 touchPos)
    {
        float len = Vector2.Distance(fingerStartPos, touchPos);
        if (len < 50f)
        {
            return;
        }

        Vector2 dir = touchPos - fingerStartPos;
        // Atan2 takes x first, so the angle is measured from straight up: 0 is up, +90 right, -90
        // left and ±180 down.
        float ang = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;

        if (Mathf.Abs(ang) <= 60f)
        {
            InputData.jumpGesture = true;
            float goAngle = Mathf.Abs(ang) * 0.025f;

            if (ang < 0f)
            {
                Registry.player.GetComponent<BotCtrl>().GoLeft(goAngle);
            }
            else
            {
                Registry.player.GetComponent<BotCtrl>().GoRight(goAngle);
            }

            if (Application.isEditor)       // show line
            {
                VectorLine.SetLine(Color.green, 1f, new Vector2[] {fingerStartPos, touchPos});
            }
        }
    }

    void Fire(Vector2 fingerStartPos, Vector2 touchPos)
    {
        // Strokes shorter than 70 px are ignored; a stroke from (0, 0) to (60, 30) is about 67 px
        // and does nothing.
        float len = Vector2.Distance(fingerStartPos, touchPos);
        if (len < 70f)
        {
            return;
        }

        Vector2 dir = touchPos - fingerStartPos;
        float ang = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;

        // Accepts mainly sideways strokes, from 50 degrees off vertical up to 30 degrees below
        // horizontal. A stroke of (100, 0) gives 90 degrees and passes; (-60, 60) gives -45 and is
        // rejected.
        if ((Mathf.Abs(ang) >= 50f && Mathf.Abs(ang) <= 120f))
        {
            InputData.fireGesture = true;
            // Steering strength grows with the angle: 90 degrees gives 2.25 and 50 degrees gives
            // 1.25. The sign of the angle picks GoLeft or GoRight.
            float goAngle = Mathf.Abs(ang) * 0.025f;

            if (ang < 0f)
            {
                Registry.player.GetComponent<BotCtrl>().GoLeft(goAngle);
            }
            else
            {
                Registry.player.GetComponent<BotCtrl>().GoRight(goAngle);
            }

            if (Application.isEditor)       // show line
            {
                // Draws the stroke in the editor only, so the accepted gesture can be seen.
                VectorLine.SetLine(Color.green, 1f, new Vector2[] {fingerStartPos, touchPos});
            }
        }
    }
}
