/*
 * Draws two arrow buttons with the immediate-mode GUI and forwards clicks to whichever gallery
 * script shares this object. Start records the gallery kind once, and Update recomputes both
 * button rectangles from the screen size every frame. OnGUI draws the buttons and calls
 * MoveBackward for the first and MoveForward for the second. In the horizontal layout the first
 * button shows the left arrow; in the vertical layout it shows the down arrow and sits lower on
 * screen.
 */
using UnityEngine;
using System;

public enum BtnLayout
{
    horizontal,
    vertical
}

[Serializable]
public class LaGUI : MonoBehaviour
{

    /// <summary>
    /// Skin assigned to GUI.skin before drawing; no buttons are drawn while it is unassigned.
    /// </summary>
    public GUISkin s1;
    /// <summary>
    /// Button width and height in pixels, shared by both buttons.
    /// </summary>
    public float bX = 25;
    public float bY = 25;
    public Texture2D arrowBtnL;
    public Texture2D arrowBtnR;
    public Texture2D arrowBtnU;
    public Texture2D arrowBtnD;
    public BtnLayout btnLayout = BtnLayout.horizontal;
    /// <summary>
    /// Fractions of the free screen width and height, clamped to 0 to 1; yPosition applies to the
    /// horizontal layout and xPosition to the vertical one.
    /// </summary>
    public float xPosition = 0.5f;
    public float yPosition = 0.5f;
    /// <summary>
    /// Clamped to 0 to 1: at 0 the buttons touch at the screen centre, and at 1 they reach opposite
    /// screen edges.
    /// </summary>
    public float spacing = 1;

    private float curPosX1, curPosY1, curPosX2, curPosY2;
    private Texture2D curBtn1, curBtn2;
    private String galleryType = string.Empty;

    public virtual void Start()
    {
        // Checked in this order, so with several gallery scripts on one object the carousel wins,
        // then the filmstrip; the result stays fixed after Start.
        if (GetComponent(typeof(Carousel)))
            galleryType = "carousel";
        else if (GetComponent(typeof(Filmstrip)))
            galleryType = "filmstrip";
        else if (GetComponent(typeof(Swap)))
            galleryType = "swap";
        else
            galleryType = string.Empty;
    }

    public virtual void Update()
    {
        if (btnLayout == BtnLayout.horizontal)
        {
            curBtn1 = arrowBtnL;
            curBtn2 = arrowBtnR;
            curPosY1 = (Screen.height - bY) * Mathf.Clamp(yPosition, 0, 1);
            curPosY2 = curPosY1;
            // With screen width 800, bX 25 and spacing 1, the left button lands at x 0 and the
            // right at 775; with spacing 0 they land at 375 and 400.
            curPosX1 = (Screen.width - bX) / 2 - bX / 2 - (Screen.width - bX * 2) / 2 * Mathf.Clamp(spacing, 0, 1);
            curPosX2 = (Screen.width - bX) / 2 + bX / 2 + (Screen.width - bX * 2) / 2 * Mathf.Clamp(spacing, 0, 1);
        }
        else
        {
            curBtn1 = arrowBtnD;
            curBtn2 = arrowBtnU;
            // GUI y grows downward, so adding the offset puts the first, down-arrow button below
            // the centre.
            curPosY1 = (Screen.height - bY) / 2 + bY / 2 + (Screen.height - bY * 2) / 2 * Mathf.Clamp(spacing, 0, 1);
            curPosY2 = (Screen.height - bY) / 2 - bY / 2 - (Screen.height - bY * 2) / 2 * Mathf.Clamp(spacing, 0, 1);
            curPosX1 = (Screen.width - bX) * Mathf.Clamp(xPosition, 0, 1);
            curPosX2 = curPosX1;
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = s1;

        // Only the first missing asset is reported, and it is logged again on every GUI event
        // until assigned.
        if (!s1)
            Debug.LogError("Skin missing... Please assign a skin to the LaGUI component.");
        else if (!arrowBtnL)
            Debug.LogError("Left button texture missing... Please asign a texture to the LaGUI component");
        else if (!arrowBtnR)
            Debug.LogError("Right button texture missing... Please asign a texture to the LaGUI component");
        else if (!arrowBtnU)
            Debug.LogError("Up button texture missing... Please asign a texture to the LaGUI component");
        else if (!arrowBtnD)
            Debug.LogError("Down button texture missing... Please asign a texture to the LaGUI component");
        else
        {
            if (GUI.Button(new Rect(curPosX1, curPosY1, bX, bY), curBtn1))
            {
                switch (galleryType)
                {
                    case "carousel":
                        {
                            ((Carousel)GetComponent(typeof(Carousel))).MoveBackward();
                            break;
                        }
                    case "filmstrip":
                        {
                            ((Filmstrip)GetComponent(typeof(Filmstrip))).MoveBackward();
                            break;
                        }
                    case "swap":
                        {
                            ((Swap)GetComponent(typeof(Swap))).MoveBackward();
                            break;
                        }
                    default:
                        {
                            // Reached when Start found no gallery script, so the click only logs
                            // an error.
                            Debug.LogError("No gallery was found... please add one of the gallery scripts to the camera");
                            break;
                        }
                }
            }

            if (GUI.Button(new Rect(curPosX2, curPosY2, bX, bY), curBtn2))
            {
                switch (galleryType)
                {
                    case "carousel":
                        {
                            ((Carousel)GetComponent(typeof(Carousel))).MoveForward();
                            break;
                        }
                    case "filmstrip":
                        {
                            ((Filmstrip)GetComponent(typeof(Filmstrip))).MoveForward();
                            break;
                        }
                    case "swap":
                        {
                            ((Swap)GetComponent(typeof(Swap))).MoveForward();
                            break;
                        }
                    default:
                        {
                            Debug.LogError("No gallery was found... please add one of the gallery scripts to the camera");
                            break;
                        }
                }
            }
        }
    }
}
