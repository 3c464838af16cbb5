/*
 * Drives an on-screen crop frame that can be dragged by its body, resized by eight handles or
 * snapped to a preset ratio, while always staying inside the screen. Handle drags reach AddDelta,
 * which calls ResizeRect for the size and then MoveRect so that the side opposite the handle stays
 * fixed; body drags go straight to MoveRect. After each change, UpdateBorder resizes the four
 * shading panels around the frame, ChangeNavigationPanelPosition flips the toolbar above or below
 * it, and HideNavigationButtons hides buttons that no longer fit. Sizes are kept in canvas units,
 * so screen pixels are divided by scaleFactor, and Update rescales everything when the canvas
 * scale or screen size changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ScreenshotCropInterfaceManager : MonoBehaviour, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IBeginDragHandler
{
    public RectTransform rectTransform;
    /// <summary>
    /// Frame width divided by height, as fed to the AspectRatioFitter; below 1 means portrait.
    /// </summary>
    private float aspRatio;
    /// <summary>
    /// Smallest allowed frame side in screen pixels; it is divided by scaleFactor before use, so at
    /// scale 2 the limit is 75 canvas units.
    /// </summary>
    private float minSize;
    private int i;
    /// <summary>
    /// Running total of button widths in HideNavigationButtons, reset to zero after each pass.
    /// </summary>
    private float leftPanelSize;
    /// <summary>
    /// Centred frame from Start, restored by ResetRect; Update rescales these with the canvas so a
    /// reset keeps the same on-screen size.
    /// </summary>
    private Vector2 rectOrgSize;
    private Vector2 rectOrgPos;
    private float orgWidth;
    private float orgHeight;
    /// <summary>
    /// How much ResizeRect shrank each side (negative when it grew); AddDelta passes these to
    /// MoveRect to keep the opposite edge in place.
    /// </summary>
    private float deltaWidth;
    private float deltaHeight;
    /// <summary>
    /// Frame bounds in screen pixels at the start of a body drag, used to test whether the press
    /// landed inside the frame.
    /// </summary>
    private Rect rectBeforeDrag;
    private Vector2 modifiedDelta;
    /// <summary>
    /// Tracks orientation so the ratio buttons are re-skinned only when it actually flips.
    /// </summary>
    public bool isPortrait;
    public bool isUnder;
    public AspectRatioFitter aspectRatioFitter;
    /// <summary>
    /// Screen size in canvas units as last seen by Update, used to detect resolution changes.
    /// </summary>
    public Vector2 res;
    /// <summary>
    /// Element 0 is never hidden and its width is reserved; the other buttons are hidden once they
    /// no longer fit.
    /// </summary>
    public List<RectTransform> buttonList;
    public CanvasScaler canvasScaler;
    /// <summary>
    /// Canvas scale the stored sizes are expressed in; it lags canvasScaler.scaleFactor until the
    /// next Update catches up.
    /// </summary>
    public float scaleFactor;
    [Header("ScreenshotCropHandle")]
    public ScreenshotCropHandle topLeftCornerHandle;
    public ScreenshotCropHandle topMiddleHandle;
    public ScreenshotCropHandle topRightCornerHandle;
    public ScreenshotCropHandle leftMiddleHandle;
    public ScreenshotCropHandle leftBottomCornerHandle;
    public ScreenshotCropHandle bottomMiddleHandle;
    public ScreenshotCropHandle bottomRightCornerHandle;
    public ScreenshotCropHandle rightMiddleHandle;
    [Header("Borders")]
    public RectTransform leftBorder;
    public RectTransform rightBorder;
    public RectTransform topBorder;
    public RectTransform bottomBorder;
    [Header("UI")]
    public RectTransform navigationPanel;
    public GameObject screenshotPanel;
    public GameObject screenshotButton;
    public ScreenshotSkinChanger screenshotSkinChanger;

    public ScreenshotCropInterfaceManager()
    {
        minSize = 150;
        isPortrait = true;
        isUnder = true;
        buttonList = new List<RectTransform>();
    }

    public virtual void Start()
    {
        // Screen size is measured with the canvas scale in force before it is set to the skin size
        // below; Update then sees the mismatch and rescales the frame.
        scaleFactor = canvasScaler.scaleFactor;
        res.x = Screen.width / scaleFactor;
        res.y = Screen.height / scaleFactor;
        aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.None;
        // The 0.6 cancels out, so the initial ratio is the screen's own, e.g. 1920x1080 at scale 1
        // gives about 1.78.
        aspectRatioFitter.aspectRatio = res.x * .6f / (res.y * .6f);
        aspRatio = aspectRatioFitter.aspectRatio;

        // The frame starts centred at 60% of the screen on each axis; anchoredPosition is treated
        // as its centre throughout.
        rectTransform.anchoredPosition = new Vector2(res.x * .5f, res.y * .5f);
        rectTransform.sizeDelta = new Vector2(res.x * .6f, res.y * .6f);
        // The reset size and position are stored in canvas units, like the frame itself.
        rectOrgSize = rectTransform.sizeDelta;
        rectOrgPos = rectTransform.anchoredPosition;

        canvasScaler.scaleFactor = kGlobals.skinSize;
        // Clearing isUnder lets ChangeNavigationPanelPosition move the panel below the frame on
        // this first call if there is room.
        isUnder = false;
        isPortrait = aspRatio < 1;
        screenshotSkinChanger.ChangeAspectRatioButtons(isPortrait);
        UpdateBorder();
        ChangeNavigationPanelPosition();
    }

    public virtual void Update()
    {
        // On a resolution change, MoveRect(0, 0) only clamps the frame back inside the new screen
        // before the borders are redrawn.
        if (res.x != (Screen.width / scaleFactor) ||res.y != (Screen.height / scaleFactor))
        {
            MoveRect(0, 0);
            UpdateBorder();
            res.x = Screen.width / scaleFactor;
            res.y = Screen.height / scaleFactor;
        }

        if (scaleFactor != canvasScaler.scaleFactor)
        {
            // Multiplying by old over new scale keeps the pixel size: going from scale 2 to 1, a
            // 100-unit frame (200 px) becomes 200 units.
            rectTransform.sizeDelta = rectTransform.sizeDelta * (scaleFactor / canvasScaler.scaleFactor);
            rectTransform.anchoredPosition = rectTransform.anchoredPosition * (scaleFactor / canvasScaler.scaleFactor);
            rectOrgSize *= scaleFactor / canvasScaler.scaleFactor;
            rectOrgPos *= scaleFactor / canvasScaler.scaleFactor;
            scaleFactor = canvasScaler.scaleFactor;
            MoveRect(0, 0);
            UpdateBorder();
            HideNavigationButtons();
        }
    }

    /// <summary>
    /// Each handle resizes with the opposite side as anchor, then shifts the centre by the size
    /// change so that side stays put. For the top-left handle, dragging 20 units left grows the
    /// width from 200 to 220, deltaWidth becomes -20, and MoveRect moves the centre by -10, so the
    /// right edge stays where it was.
    /// </summary>
    public virtual void AddDelta(Vector2 delta, ScreenshotCropHandle handle)
    {
        // Pointer deltas arrive in screen pixels, but the frame works in canvas units.
        delta /= scaleFactor;
        if (handle == topLeftCornerHandle)
        {
            ResizeRect(delta, TextAnchor.LowerRight);
            MoveRect(deltaWidth, -deltaHeight);
        }
        else if (handle == topMiddleHandle)
        {
            ResizeRect(delta, TextAnchor.LowerCenter);
            MoveRect(0, -deltaHeight);
            // Edge handles change one side only, so the ratio is re-read from the new size; corner
            // handles keep the current ratio.
            SetRatio(0, 0);
        }
        else if (handle == topRightCornerHandle)
        {
            ResizeRect(delta, TextAnchor.LowerLeft);
            MoveRect(-deltaWidth, -deltaHeight);
        }
        else if (handle == leftMiddleHandle)
        {
            ResizeRect(delta, TextAnchor.MiddleRight);
            MoveRect(deltaWidth, 0);
            SetRatio(0, 0);
        }
        else if (handle == leftBottomCornerHandle)
        {
            ResizeRect(delta, TextAnchor.UpperRight);
            MoveRect(deltaWidth, deltaHeight);
        }
        else if (handle == bottomMiddleHandle)
        {
            ResizeRect(delta, TextAnchor.UpperCenter);
            MoveRect(0, deltaHeight);
            SetRatio(0, 0);
        }
        else if (handle == bottomRightCornerHandle)
        {
            ResizeRect(delta, TextAnchor.UpperLeft);
            MoveRect(-deltaWidth, deltaHeight);
        }
        else if (handle == rightMiddleHandle)
        {
            ResizeRect(delta, TextAnchor.MiddleLeft);
            MoveRect(-deltaWidth, 0);
            SetRatio(0, 0);
        }

        // Buttons are re-skinned only when the orientation crosses over; a square frame counts as
        // landscape.
        if (rectTransform.sizeDelta.x >= rectTransform.sizeDelta.y && isPortrait == true)
        {
            isPortrait = false; 
            screenshotSkinChanger.ChangeAspectRatioButtons(isPortrait);
        }
        else if (rectTransform.sizeDelta.x < rectTransform.sizeDelta.y && isPortrait == false)
        {
            isPortrait = true;
            screenshotSkinChanger.ChangeAspectRatioButtons(isPortrait);
        }

    }

    public virtual void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Built in screen pixels, treating offsetMin as the frame's lower-left corner, so it can
        // be tested against the press position directly.
        rectBeforeDrag = new Rect(rectTransform.offsetMin.x * scaleFactor, rectTransform.offsetMin.y * scaleFactor, rectTransform.sizeDelta.x * scaleFactor, rectTransform.sizeDelta.y * scaleFactor);
    }

    public virtual void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Only drags that start inside the frame move it; the delta is doubled because MoveRect
        // applies half of what it is given.
        if (rectBeforeDrag.Contains(new Vector2(eventData.pressPosition.x, eventData.pressPosition.y)))
            MoveRect(eventData.delta.x / scaleFactor * 2, eventData.delta.y / scaleFactor * 2);
    }

    /// <summary>
    /// Passing 0, 0 keeps the current free-form ratio. Otherwise the pair is read as landscape and
    /// transposed for a portrait frame, so 16 by 9 gives 0.5625 in portrait and about 1.78 in
    /// landscape.
    /// </summary>
    public virtual void SetRatio(float wr, float hr)
    {
        if (wr == 0 && hr == 0)
        {
            aspRatio = rectTransform.sizeDelta.x / rectTransform.sizeDelta.y;
        }
        else if (isPortrait)
        {
            aspRatio = hr / wr;
        }
        else
        {
            aspRatio = wr / hr;
        }
            
        aspectRatioFitter.aspectRatio = aspRatio;
        // A zero delta with a corner anchor sets the fitter to WidthControlsHeight, so the width
        // is kept and the height follows the new ratio; MoveRect then clamps the resized frame
        // back on screen.
        ResizeRect(Vector2.zero, TextAnchor.LowerLeft);
        MoveRect(0, 0);
        UpdateBorder();
        HideNavigationButtons();
    }

    /// <summary>
    /// Applies a handle delta in canvas units to sizeDelta. The anchor names the side that stays
    /// fixed, so with a right anchor a positive x delta shrinks the width.
    /// </summary>
    public virtual void ResizeRect(Vector2 delta, TextAnchor textAnchor)
    {
        orgWidth = rectTransform.sizeDelta.x;
        orgHeight = rectTransform.sizeDelta.y;

        switch (textAnchor)
        {
            case TextAnchor.MiddleRight:
            case TextAnchor.MiddleLeft:
            case TextAnchor.UpperCenter:
            case TextAnchor.LowerCenter:
                // Edge handles turn the fitter off so one side can change freely.
                aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.None;
                break;
            default:
                // For corner handles, whichever axis moved more drives the fitter and the other
                // axis follows.
                if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
                    aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
                else
                    aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
                break;
        }


        // Corner case: the moving edge must stay on screen, and the height implied by the ratio
        // must stay between the minimum and the screen height. The width itself is clamped between
        // the minimum and the screen width.
        if (rectTransform.offsetMin.x + delta.x >= 0 &&
            (textAnchor == TextAnchor.LowerRight || textAnchor == TextAnchor.UpperRight) &&
            (rectTransform.sizeDelta.x - delta.x) / aspRatio > minSize / scaleFactor &&
            (rectTransform.sizeDelta.x - delta.x) / aspRatio < Screen.height / scaleFactor)
        {
            rectTransform.sizeDelta = new Vector2(Mathf.Clamp(rectTransform.sizeDelta.x - delta.x, minSize / scaleFactor, Screen.width / scaleFactor), rectTransform.sizeDelta.y);
        }
        else if (rectTransform.offsetMax.x + delta.x <= (Screen.width / scaleFactor) &&
            (textAnchor == TextAnchor.LowerLeft || textAnchor == TextAnchor.UpperLeft) &&
            (rectTransform.sizeDelta.x + delta.x) / aspRatio >= minSize/ scaleFactor &&
            (rectTransform.sizeDelta.x + delta.x) / aspRatio <= Screen.height / scaleFactor)
        {
            rectTransform.sizeDelta = new Vector2(Mathf.Clamp(rectTransform.sizeDelta.x + delta.x, minSize / scaleFactor, Screen.width / scaleFactor), rectTransform.sizeDelta.y);
        }
        else if (rectTransform.offsetMin.x + delta.x >= 0 && textAnchor == TextAnchor.MiddleRight)
        {
            rectTransform.sizeDelta = new Vector2(Mathf.Clamp(rectTransform.sizeDelta.x - delta.x, minSize/ scaleFactor, Screen.width/ scaleFactor), rectTransform.sizeDelta.y);
        }
        else if (rectTransform.offsetMax.x + delta.x <= (Screen.width/ scaleFactor) && textAnchor == TextAnchor.MiddleLeft)
        {
            rectTransform.sizeDelta = new Vector2(Mathf.Clamp(rectTransform.sizeDelta.x + delta.x, minSize/ scaleFactor, Screen.width/ scaleFactor), rectTransform.sizeDelta.y);
        }

        // Same rules on the vertical axis: with a top anchor the bottom edge moves, and the width
        // implied by height times ratio must stay in range.
        if (rectTransform.offsetMin.y + delta.y >= 0 &&
            (textAnchor == TextAnchor.UpperRight || textAnchor == TextAnchor.UpperLeft) &&
            (rectTransform.sizeDelta.y - delta.y) * aspRatio >= minSize / scaleFactor &&
            (rectTransform.sizeDelta.y - delta.y) * aspRatio <= Screen.width / scaleFactor)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, Mathf.Clamp(rectTransform.sizeDelta.y - delta.y, minSize/ scaleFactor, Screen.height/ scaleFactor));
        }
        else if (rectTransform.offsetMax.y + delta.y <= Screen.height / scaleFactor &&
            (textAnchor == TextAnchor.LowerRight || textAnchor == TextAnchor.LowerLeft) &&
            (rectTransform.sizeDelta.y + delta.y) * aspRatio >=  minSize / scaleFactor &&
            (rectTransform.sizeDelta.y + delta.y) * aspRatio <= Screen.width / scaleFactor)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, Mathf.Clamp(rectTransform.sizeDelta.y + delta.y, minSize / scaleFactor, Screen.height / scaleFactor));
        }
        else if (rectTransform.offsetMin.y + delta.y >= 0 && textAnchor == TextAnchor.UpperCenter)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, Mathf.Clamp(rectTransform.sizeDelta.y - delta.y, minSize / scaleFactor, Screen.height / scaleFactor));
        }
        else if(rectTransform.offsetMax.y + delta.y <= (Screen.height / scaleFactor) && textAnchor == TextAnchor.LowerCenter)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, Mathf.Clamp(rectTransform.sizeDelta.y + delta.y, minSize / scaleFactor, Screen.height / scaleFactor));
        }

        // Positive when the frame shrank, e.g. a height going from 200 to 180 gives 20.
        deltaHeight = orgHeight - rectTransform.sizeDelta.y;
        deltaWidth = orgWidth - rectTransform.sizeDelta.x;
        ChangeNavigationPanelPosition();
        HideNavigationButtons();
    }

    /// <summary>
    /// Moves the centre by half the given deltas, then clamps it between half the frame size and
    /// the screen size minus that half, so the frame never leaves the screen. MoveRect(0, 0) only
    /// clamps.
    /// </summary>
    public virtual void MoveRect(float deltaX, float deltaY)
    {
        rectTransform.anchoredPosition = new Vector2(Mathf.Clamp(rectTransform.anchoredPosition.x + deltaX * .5f, rectTransform.sizeDelta.x * .5f, Screen.width / scaleFactor - rectTransform.sizeDelta.x * .5f), rectTransform.anchoredPosition.y);
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, Mathf.Clamp(rectTransform.anchoredPosition.y + deltaY * .5f, rectTransform.sizeDelta.y * .5f, Screen.height / scaleFactor - rectTransform.sizeDelta.y * .5f));
        
        UpdateBorder();
        ChangeNavigationPanelPosition();
    }

    /// <summary>
    /// Sizes the panels that shade the area outside the frame. Left and right take the gaps to the
    /// screen sides as widths, and top and bottom take the gaps above and below as heights.
    /// </summary>
    public virtual void UpdateBorder()
    {

        leftBorder.sizeDelta = new Vector2(rectTransform.offsetMin.x, leftBorder.sizeDelta.y);
        rightBorder.sizeDelta = new Vector2(Screen.width / scaleFactor - rectTransform.offsetMax.x, rightBorder.sizeDelta.y);
        topBorder.sizeDelta = new Vector2(topBorder.sizeDelta.x, Screen.height / scaleFactor - rectTransform.offsetMax.y);
        bottomBorder.sizeDelta = new Vector2(bottomBorder.sizeDelta.x, rectTransform.offsetMin.y);

        // Top and bottom panels are centred vertically within their gap and horizontally on the
        // screen, and they span the full screen width.
        topBorder.anchoredPosition = new Vector2(topBorder.anchoredPosition.x, Screen.height / scaleFactor - topBorder.sizeDelta.y * .5f);
        topBorder.anchoredPosition = new Vector2(Screen.width / scaleFactor * .5f, topBorder.anchoredPosition.y);
        bottomBorder.anchoredPosition = new Vector2(bottomBorder.anchoredPosition.x, bottomBorder.sizeDelta.y * .5f);
        bottomBorder.anchoredPosition = new Vector2(Screen.width / scaleFactor * .5f, bottomBorder.anchoredPosition.y);

        if (topBorder.sizeDelta.x != Screen.width / scaleFactor)
            topBorder.sizeDelta = new Vector2(Screen.width / scaleFactor, topBorder.sizeDelta.y);
        if (bottomBorder.sizeDelta.x != Screen.width / scaleFactor)
            bottomBorder.sizeDelta = new Vector2(Screen.width / scaleFactor, bottomBorder.sizeDelta.y);
    }

    /// <summary>
    /// Puts the navigation panel below the frame when the gap under the frame's bottom edge is
    /// taller than the panel, and above it otherwise, by flipping its vertical pivot between 1 and
    /// 0 at anchored y 0. The isUnder checks make it act only on a change, and a gap exactly equal
    /// to the panel height leaves it as it is.
    /// </summary>
    public virtual void ChangeNavigationPanelPosition()
    {
        if ((rectTransform.anchoredPosition.y - rectTransform.sizeDelta.y * .5f - navigationPanel.sizeDelta.y > 0) && isUnder == false)
        {
            isUnder = true;
            navigationPanel.pivot = new Vector2(navigationPanel.pivot.x, 1);
            navigationPanel.anchoredPosition = new Vector2(navigationPanel.anchoredPosition.x, 0);
        }
        else if ((rectTransform.anchoredPosition.y - rectTransform.sizeDelta.y * .5f - navigationPanel.sizeDelta.y < 0) &&
                 isUnder == true)
        {
            isUnder = false;
            navigationPanel.pivot = new Vector2(navigationPanel.pivot.x, 0);
            navigationPanel.anchoredPosition = new Vector2(navigationPanel.anchoredPosition.x, 0);

        }
    }

    /// <summary>
    /// Restores the centred frame from Start but leaves aspRatio and the fitter's ratio as they
    /// are.
    /// </summary>
    public virtual void ResetRect()
    {
        aspectRatioFitter.aspectMode = AspectRatioFitter.AspectMode.None;
        rectTransform.anchoredPosition = rectOrgPos;
        rectTransform.sizeDelta = rectOrgSize;
        UpdateBorder();
        HideNavigationButtons();
    }

    /// <summary>
    /// Starting at index 1, adds up button widths and hides each button once the total reaches the
    /// frame width minus button 0's width. E.g. with a 300 frame, a 60-wide button 0 and three
    /// 100-wide buttons, totals of 100 and 200 stay visible, while 300 reaches 240 and is hidden.
    /// </summary>
    public virtual void HideNavigationButtons()
    {
        for (i = 1; i < buttonList.Count; i++)
        {
            leftPanelSize += buttonList[i].sizeDelta.x;

            if (leftPanelSize >= rectTransform.sizeDelta.x - buttonList[0].sizeDelta.x)
                buttonList[i].gameObject.SetActive(false);
            else if (buttonList[i].gameObject.activeSelf == false)
                buttonList[i].gameObject.SetActive(true);
        }

        leftPanelSize = 0;
    }

    public virtual void OnEnable()
    {
        // Rerunning Start re-centres the frame each time the object is enabled; on the first
        // enable, Unity calls Start as well.
        Start();
        canvasScaler.scaleFactor = kGlobals.skinSize;

    }

    public virtual void OnSkinChanged(object[] args)
    {
        // Only the canvas scale is set here; Update notices it on the next frame and rescales the
        // frame, borders and buttons.
        canvasScaler.scaleFactor = kGlobals.skinSize;
    }
}
