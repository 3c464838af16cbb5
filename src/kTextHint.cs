/*
 * Draws a scrollable text hint box beside its parent text object, or at a fixed position, and lets
 * the user drag it vertically or swipe it away. Each GUI pass, Content measures the text, asks
 * CalcRect for the full content rectangle, and clips that to a visible viewRect whose extra height
 * becomes scrollSize. Update turns drag input into desiredScrollY and eases currentScrollY toward
 * it, writing the result into scrollPosition for the next Content pass. Content in turn sets
 * canScroll and resyncs both scroll values when the GUI consumes an event, so Update's smoothing
 * does not fight the scrollbar.
 */
#pragma warning disable 109

using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;
using Debug = System.Diagnostics.Debug;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/TextHint")]
public class kTextHint : kHint
{
    /// <summary>
    /// Pixel gap between current and desired scroll below which Update considers a scroll finished
    /// and clears isScrolling.
    /// </summary>
    public float scrollThreshold = 5.0f;

    /// <summary>
    /// Multiplied by Time.deltaTime to form the Lerp factor in Update; zero or less makes the
    /// scroll jump straight to the target.
    /// </summary>
    public float scrollDamping = 5.0f;

    /// <summary>
    /// Scales the per-frame vertical drag axis before it is added to desiredScrollY.
    /// </summary>
    public float scrollSpeed = 1.0f;

    /// <summary>
    /// Written by Update (y only) and by the GUI scroll views in Content, so both paths share one
    /// scroll offset.
    /// </summary>
    protected Vector2 scrollPosition = Vector2.zero;

    /// <summary>
    /// Visible box from the last Content pass; the hit tests in this class read it, and CalcRect
    /// uses its height and width to place hints above or left of a 3D parent.
    /// </summary>
    protected Rect viewRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);

    protected float currentScrollY;

    /// <summary>
    /// Target offset accumulated from drag input; Update clamps it to 0..scrollSize only while
    /// easing toward it.
    /// </summary>
    protected float desiredScrollY;

    /// <summary>
    /// Set only when a press begins over the scroll area, so a drag that starts elsewhere and
    /// slides onto the hint does not scroll it.
    /// </summary>
    protected bool isTouched;

    protected bool canGesture;

    /// <summary>
    /// Cleared by Content when the GUI consumed the current event, which pauses Update's smoothing
    /// for that frame.
    /// </summary>
    protected bool canScroll = true;

    protected bool isScrolling;

    /// <summary>
    /// Maximum scroll offset, content height minus visible height; 0 when everything fits, which
    /// pins the clamped target at 0.
    /// </summary>
    protected float scrollSize;

    protected bool scrollable = true;

    /// <summary>
    /// Created lazily because IsPositionOverScroll can run from Update before the first Content
    /// pass.
    /// </summary>
    protected GUIStyle scrollbarStyle;

    /// <summary>
    /// Returns the hint rectangle in GUI coordinates; the height is capped at k.textHint.maxHeight
    /// while placing and clamping, then reset to the full content height before returning.
    /// </summary>
    protected override Rect CalcRect(Vector2 size, bool isRTL)
    {
        // Example: size.y 350 with a cap of 200 gives a 200-high rect for positioning, restored to
        // 350 at the end.
        Rect rect = new Rect(0, 0, size.x, ((k.textHint.maxHeight >= size.y)
                    ? size.y
                    : k.textHint.maxHeight));
        if (hint.parent)
        {
            Rect parentScreenRect = default(Rect);
            bool hasBackground = default(bool);
            float correctionY = 0;
            // 2D parents: the hint is aligned to the parent's left edge, or its right edge for
            // RTL, with separate pixel offsets depending on whether the parent shows a background.
            if (hint.IsParentText2D())
            {
                parentScreenRect = kUtils.ReverseY(
                            (hint.parent as kText2D).GetScreenRect()
                        );
                hasBackground = (hint.parent as kText2D).IsBackgroundVisible();
                if (hasBackground)
                {
                    if (isRTL)
                    {
                        // RTL: right edges line up, so the hint's width is subtracted from the
                        // parent's right side.
                        rect.x = (parentScreenRect.x + parentScreenRect.width) - size.x - pixelCorrection.bgText2D.x;
                    }
                    else
                    {
                        rect.x = parentScreenRect.x + pixelCorrection.bgText2D.x;
                    }
                    rect.y = parentScreenRect.y + pixelCorrection.bgText2D.y;
                    correctionY = pixelCorrection.bgText2D.y;
                }
                else
                {
                    if (isRTL)
                    {
                        rect.x = (parentScreenRect.x + parentScreenRect.width) - size.x - pixelCorrection.text2D.x;
                    }
                    else
                    {
                        rect.x = parentScreenRect.x + pixelCorrection.text2D.x;
                    }
                    rect.y = parentScreenRect.y + pixelCorrection.text2D.y;
                    correctionY = pixelCorrection.text2D.y;
                }
            }
            else if (hint.IsParentText3D())
            {
                parentScreenRect = kUtils.ReverseY(
                            (hint.parent as kText3D).GetScreenRect()
                        );
                hasBackground = (hint.parent as kText3D).IsBackgroundVisible();
                // The hint anchor object is projected to viewport space, scaled to screen pixels
                // and Y-flipped to match the GUI rectangles it is compared with.
                Vector3 hintPoint = k.cameraManager.GetCurrentCamera().GetComponent<Camera>()
                                    .WorldToViewportPoint((hint.parent as kText3D).GetHintObject().transform.position);
                hintPoint.x = (hintPoint.x * Screen.width);
                hintPoint.y = kUtils.ReverseY((hintPoint.y * Screen.height));
                Vector2 parentCenter = new Vector2((parentScreenRect.x + (parentScreenRect.width * 0.5f)), (parentScreenRect.y + (parentScreenRect.height * 0.5f)));
                // Anchor right of the parent's center places the hint on the right side, otherwise
                // on the left; a non-facing parent whose anchor lies below center prefers below,
                // else above.
                if ((hintPoint.x > parentCenter.x))
                {
                    if (!(hint.parent as kText3D).facing && (hintPoint.y > parentCenter.y))
                    {
                        if (isRTL)
                        {
                            rect.x = (parentScreenRect.x + parentScreenRect.width) - rect.width;
                            rect.y = parentScreenRect.y + parentScreenRect.height;

                            // If the preferred side overflows horizontally, only the vertical
                            // choice is retried: first below, then above when below runs off the
                            // screen.
                            if (!(rect.x >= kScreen.rect.left))
                            {
                                rect.y = parentScreenRect.y + parentScreenRect.height;
                                if (!(rect.y + rect.height <= kScreen.rect.bottom))
                                {
                                    rect.y = parentScreenRect.y - viewRect.height;
                                }
                            }
                        }
                        else
                        {
                            rect.x = parentScreenRect.x + parentScreenRect.width;
                            rect.y = parentScreenRect.y + parentScreenRect.height;

                            if (!(rect.x + rect.width <= kScreen.rect.right))
                            {
                                rect.y = parentScreenRect.y + parentScreenRect.height;
                                if (!(rect.y + rect.height <= kScreen.rect.bottom))
                                {
                                    rect.y = parentScreenRect.y - viewRect.height;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (isRTL)
                        {
                            rect.x = (parentScreenRect.x + parentScreenRect.width) - rect.width;
                            rect.y = parentScreenRect.y - viewRect.height;

                            if (!(rect.x >= kScreen.rect.left))
                            {
                                rect.y = parentScreenRect.y - viewRect.height;
                                if (!(rect.y >= kScreen.rect.top))
                                {
                                    rect.y = parentScreenRect.y + parentScreenRect.height;
                                }
                            }
                        }
                        else
                        {
                            rect.x = parentScreenRect.x + parentScreenRect.width;
                            rect.y = parentScreenRect.y;

                            if (!(rect.x + rect.width <= kScreen.rect.right))
                            {
                                rect.y = parentScreenRect.y - viewRect.height;
                                if (!(rect.y >= kScreen.rect.top))
                                {
                                    rect.y = parentScreenRect.y + parentScreenRect.height;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (!(hint.parent as kText3D).facing
                        && (hintPoint.y > parentCenter.y))
                    {
                        if (isRTL)
                        {
                            rect.x = parentScreenRect.x - viewRect.width;
                            rect.y = parentScreenRect.y + parentScreenRect.height;

                            if (!(rect.x >= kScreen.rect.left))
                            {
                                rect.y = parentScreenRect.y + parentScreenRect.height;
                                if (!(rect.y + rect.height <= kScreen.rect.bottom))
                                {
                                    rect.y = parentScreenRect.y - viewRect.height;
                                }
                            }
                        }
                        else
                        {
                            rect.x = parentScreenRect.x;
                            rect.y = parentScreenRect.y + parentScreenRect.height;

                            if (!(rect.x + rect.width <= kScreen.rect.right))
                            {
                                rect.y = parentScreenRect.y + parentScreenRect.height;
                                if (!(rect.y + rect.height <= kScreen.rect.bottom))
                                {
                                    rect.y = parentScreenRect.y - viewRect.height;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (isRTL)
                        {
                            rect.x = parentScreenRect.x - rect.width;
                            rect.y = parentScreenRect.y;

                            if (!(rect.x >= kScreen.rect.left))
                            {
                                rect.y = parentScreenRect.y - viewRect.height;
                                if (!(rect.y >= kScreen.rect.top))
                                {
                                    rect.y = parentScreenRect.y + parentScreenRect.height;
                                }
                            }
                        }
                        else
                        {
                            rect.x = parentScreenRect.x;
                            rect.y = parentScreenRect.y - viewRect.height;

                            if (!(rect.x + rect.width <= kScreen.rect.right))
                            {
                                rect.y = parentScreenRect.y - viewRect.height;
                                if (!(rect.y >= kScreen.rect.top))
                                {
                                    rect.y = parentScreenRect.y + parentScreenRect.height;
                                }
                            }
                        }
                    }
                }
            }

            // Horizontal clamp; for a 2D parent that overflows right while its own right edge
            // stays on screen, the hint is shifted so its right edge meets the parent's right edge
            // instead of the screen edge.
            if (!(rect.x >= kScreen.rect.left))
            {
                rect.x = kScreen.rect.left;
            }
            else if (
                (hint.IsParentText2D()
                && !(rect.x + rect.width <= kScreen.rect.right))
                    && !(rect.x + parentScreenRect.width >= kScreen.rect.right)
                    )
            {
                rect.x = (rect.x + parentScreenRect.width) - rect.width;
            }
            else if (!(rect.x + rect.width <= kScreen.rect.right))
            {
                rect.x = kScreen.rect.right - rect.width;
            }

            // Repeated left clamp catches a hint wider than the screen, which the right-edge clamp
            // can push past the left side.
            if (!(rect.x >= kScreen.rect.left))
            {
                rect.x = kScreen.rect.left;
            }

            // Vertical placement for 2D parents; parentScreenRect.y is used as the parent's lower
            // edge and y minus height as its upper edge.
            if (hint.IsParentText2D())
            {
                // Example: parent y 500, height 20, screen 0..768 gives spaceAbove 480 and
                // spaceBelow 268; a 300-high hint misses below, fits above, and becomes
                // UpperNormal at y 180.
                int spaceAbove = (int)((parentScreenRect.y - parentScreenRect.height) - kScreen.rect.top);
                int spaceBelow = (int)(kScreen.rect.bottom - parentScreenRect.y);

                // While fading out the previously chosen hintSizeType is reused, so the hint keeps
                // its side and size instead of jumping during the fade.
                if (fadingState != GUIFadingState.FadingOut)
                {
                    if (!(spaceBelow <= rect.height))
                    {
                        hintSizeType = HintSizeType.LowerNormal;
                        rect.y = parentScreenRect.y;
                    }
                    else if (!(spaceAbove <= rect.height))
                    {
                        hintSizeType = HintSizeType.UpperNormal;
                        rect.y = (parentScreenRect.y - rect.height) - parentScreenRect.height;
                    }
                    else
                    {
                        // Neither side fits: the larger side wins and the inherited maxHeight is
                        // shrunk to that space, which Content then uses to clip the view and add a
                        // scrollbar.
                        if ((spaceBelow > spaceAbove))
                        {
                            hintSizeType = HintSizeType.LowerMinimized;
                            maxHeight = spaceBelow;
                            rect.y = parentScreenRect.y;
                        }
                        else
                        {
                            hintSizeType = HintSizeType.UpperMinimized;
                            rect.y = kScreen.rect.top;
                            maxHeight = (int)((parentScreenRect.y - parentScreenRect.height) - kScreen.rect.top);
                        }
                    }
                }
                else
                {
                    if (hintSizeType == HintSizeType.LowerNormal)
                    {
                        rect.y = parentScreenRect.y;
                    }
                    else if (hintSizeType == HintSizeType.UpperNormal)
                    {
                        // Same placement as the UpperNormal case above.
                        rect.y = (parentScreenRect.y - rect.height) - parentScreenRect.height;
                    }
                    else if (hintSizeType == HintSizeType.LowerMinimized)
                    {
                        maxHeight = spaceBelow;
                        rect.y = parentScreenRect.y;
                    }
                    else
                    {
                        rect.y = kScreen.rect.top;
                        maxHeight = (int)((parentScreenRect.y - parentScreenRect.height) - kScreen.rect.top);
                    }
                }
            }
            else if (hint.IsParentText3D())
            {
                // 3D parents: if the hint leaves the screen vertically and horizontally overlaps
                // the parent, it is flipped to the parent's other side to avoid covering it;
                // otherwise it is just pinned to the screen edge.
                if (!(rect.y >= kScreen.rect.top))
                {
                    if (!(rect.x < parentScreenRect.x + parentScreenRect.width) || !(rect.x > parentScreenRect.x - rect.width))
                    {
                        rect.y = kScreen.rect.top;
                    }
                    else
                    {
                        rect.y = parentScreenRect.y + parentScreenRect.height + 1;
                    }
                }
                else
                {
                    if (!(rect.y + rect.height <= kScreen.rect.bottom))
                    {
                        if (!(rect.x < parentScreenRect.x + parentScreenRect.width) || !(rect.x > parentScreenRect.x - rect.width))
                        {
                            rect.y = kScreen.rect.bottom - rect.height - 1;
                        }
                        else
                        {
                            rect.y = rect.y - parentScreenRect.height - rect.height - 1;
                        }
                    }
                }
            }
        }
        else
        {
            // No parent: hint.position is an offset from the screen's top-left, clamped
            // horizontally to the screen.
            rect.x = hint.position.x;

            rect.y = kScreen.rect.top + hint.position.y;
            if (!(rect.x >= kScreen.rect.left))
            {
                rect.x = kScreen.rect.left;
            }
            else if (!(rect.x + rect.width <= kScreen.rect.right))
            {
                rect.x = kScreen.rect.right - rect.width;
            }
            if (!(rect.y >= kScreen.rect.top))
            {
                rect.y = kScreen.rect.top;
            }
            else if (!(rect.y + rect.height <= kScreen.rect.bottom))
            {
                // Overflowing the bottom moves the hint up by its own height rather than pinning
                // it to the edge.
                rect.y = (rect.y - rect.height);
            }
        }
        rect.height = size.y;

        return rect;
    }

    /// <summary>
    /// Runs only while the hint is enabled; the axis values read between StoreOldAxes and
    /// StoreNewAxes drive the swipe and scroll logic.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (enabled)
        {
            StoreOldAxes();

            float axisX = 0;
            float axisY = 0;
            bool isRTL = k.data.IsRightToLeft();

            // check input
            if (Input.GetButtonDown("Fire1"))
            {
                if (IsPositionOverScroll(Input.mousePosition))
                {
                    isTouched = true;
                }
            }

            // input is being made right now
            if (isTouched && Input.GetButton("Fire1") && IsPositionOverScroll(Input.mousePosition))
            {
                // store axis input
                axisX = GetInputAxisX();
                axisY = GetInputAxisY();

                // Swipe to dismiss: under 0.1 vertical movement this frame and over 0.15
                // horizontal in the reading direction hides the hint, e.g. axisX 12 at deltaTime
                // 0.016 gives 0.192 and hides it left-to-right.
                if (canGesture)
                {
                    if (!(Mathf.Abs(axisY * Time.deltaTime) >= 0.1f))
                    {
                        if ((isRTL && (axisX * Time.deltaTime) < -0.15f)
                                || (!isRTL && !((axisX * Time.deltaTime) <= 0.15f)))
                        {
                            Hide();
                        }
                    }
                }
                    
                // Any vertical drag marks the hint as scrolling and closes an open submenu.
                if (canScroll && scrollable)
                {
                    desiredScrollY += axisY * scrollSpeed;

                    if (!(axisY == 0))
                    {
                        isScrolling = true;

                        if (k.submenu.enabled)
                        {
                            k.submenu.Hide();
                        }
                    }
                }
            }
            else
            {
                isTouched = false;
            }

            // Easing is skipped during fades so the offset stays fixed while the hint is appearing
            // or disappearing.
            if (canScroll
                    && (fadingState != GUIFadingState.FadingIn) && (fadingState != GUIFadingState.FadingOut))
            {
                // Within one pixel the offset snaps to the rounded-up target to end the Lerp's
                // endless approach.
                if (!(Mathf.Abs(currentScrollY - desiredScrollY) >= 1))
                {
                    currentScrollY = Mathf.Ceil(desiredScrollY);
                }
                else
                {
                    // Example: current 0, target 100, deltaTime 0.02, damping 5 gives a factor of
                    // 0.1 and a new current of 10.
                    desiredScrollY = Mathf.Clamp(desiredScrollY, 0, scrollSize);
                    currentScrollY = ((scrollDamping <= 0)
                                ? desiredScrollY
                                : Mathf.Lerp(currentScrollY, desiredScrollY, (Time.deltaTime * scrollDamping)));
                }

                scrollPosition.y = currentScrollY;
                if (isScrolling
                        && !(Mathf.Abs(currentScrollY - desiredScrollY) >= scrollThreshold))
                {
                        isScrolling = false;
                }
            }
            
            StoreNewAxes();
        }
    }

    /// <summary>
    /// Tests against viewRect narrowed by the scrollbar width, so pressing on that strip is left to
    /// the GUI scrollbar rather than starting a drag.
    /// </summary>
    protected override bool IsPositionOverScroll(Vector2 _position)
    {
        if (RuntimeServices.EqualityOperator(scrollbarStyle, null))
        {
            scrollbarStyle = new GUIStyle("Page Light Scrollbar");
        }

        return new Rect(viewRect.x, viewRect.y, (viewRect.width - scrollbarStyle.fixedWidth), viewRect.height).Contains(kUtils.ReverseY(_position));
    }

    /// <summary>
    /// Draws the hint for one GUI event; the rectangles and scrollSize it computes are what Update
    /// and the hit tests use on the next frame.
    /// </summary>
    protected override void Content(bool isRTL)
    {
        base.Content(isRTL);

        GUIStyle normalStyle = new GUIStyle("Hint");
        GUIStyle wrappedStyle = new GUIStyle("Hint");
        scrollbarStyle = new GUIStyle("Page Light Scrollbar");

        // Text is measured unwrapped because wrapping is already baked into hint.textWrapped; if
        // the single line exceeds a positive hint.maxWidth, the wrapped text and its fixed width
        // are used instead.
        string text = hint.textNowrap;
        bool defWordWrap = normalStyle.wordWrap;
        wrappedStyle.wordWrap = false;
        normalStyle.wordWrap = false;
        Vector2 size = normalStyle.CalcSize(new GUIContent(text));
        if (!(hint.maxWidth <= 0))
        {
            if (!(size.x <= hint.maxWidth))
            {
                text = hint.textWrapped;
                size.x = hint.wrappedMaxWidth;
                size.y = normalStyle.CalcHeight(new GUIContent(text), hint.wrappedMaxWidth);
            }
        }
        Rect rect = CalcRect(size, isRTL);
        // When the inherited maxHeight is at least the content height the view matches the
        // content; otherwise it is maxHeight tall and widened by the scrollbar.
        viewRect = new Rect(rect.xMin, rect.yMin, ((maxHeight >= rect.height) ? rect.width : (rect.width + scrollbarStyle.fixedWidth)), ((maxHeight >= rect.height) ? rect.height : maxHeight));

        GUI.Box(viewRect, string.Empty, normalStyle);

        // When scrolling is needed, the vertical padding moves from the content to the outer box
        // so the padding stays fixed while the text scrolls.
        if (!(rect.height <= viewRect.height))
        {
            viewRect.y = viewRect.y + normalStyle.padding.top;
            viewRect.height = viewRect.height - (normalStyle.padding.top + normalStyle.padding.bottom);

            rect.height = rect.height - (normalStyle.padding.top + normalStyle.padding.bottom);
            normalStyle.padding.top = 0;
            normalStyle.padding.bottom = 0;
            wrappedStyle.padding.top = 0;
            wrappedStyle.padding.bottom = 0;
        }

        Rect scrollbarContentRect = new Rect(rect.x, rect.y, 0, rect.height);
        Rect position = new Rect(viewRect.x, viewRect.y, scrollbarStyle.fixedWidth, viewRect.height);

        scrollSize = (rect.height - viewRect.height);

        // RTL: a scroll view with a zero-width content rect draws only the scrollbar on the left,
        // and its offset drives a second, scrollbar-less view of the text shifted right by the
        // scrollbar width.
        if (k.data.IsRightToLeft())
        {
            Rect contentViewRect;
            contentViewRect = new Rect(viewRect);
            if (!(scrollbarContentRect.height <= position.height))
            {
                contentViewRect.x = contentViewRect.x + scrollbarStyle.fixedWidth;
            }

            scrollPosition = GUI.BeginScrollView(position, scrollPosition, scrollbarContentRect, GUIStyle.none, scrollbarStyle);
            GUI.EndScrollView();
            GUI.BeginScrollView(contentViewRect, scrollPosition, rect, GUIStyle.none, GUIStyle.none);
        }
        else
        {
            scrollPosition = GUI.BeginScrollView(viewRect, scrollPosition, rect, GUIStyle.none, scrollbarStyle);
        }
            
        // The outer box already drew the background, so the inner text box is drawn without one.
        wrappedStyle.normal.background = null;
        GUI.Box(rect, text, wrappedStyle);
        GUI.EndScrollView();
        wrappedStyle.wordWrap = defWordWrap;
        normalStyle.wordWrap = defWordWrap;

        // For input events, a Used event means the GUI handled it (for example a scrollbar drag),
        // so Update's easing is paused and both offsets take the GUI's value.
        if (!(Event.current.type == EventType.Layout))
        {
            if (!(Event.current.type == EventType.Repaint))
            {
                canScroll = !(Event.current.type == EventType.Used);
                
                if ((Event.current.type == EventType.Used))
                {
                    currentScrollY = scrollPosition.y;
                    desiredScrollY = scrollPosition.y;
                }
            }
        }
    }
    
    /// <summary>
    /// True only while enabled and the mouse is inside the visible box.
    /// </summary>
    public override bool IsMouseOverTextHint()
    {
        bool isOver = enabled;
        if (isOver)
        {
            isOver = viewRect.Contains(kUtils.ReverseY(Input.mousePosition));
        }

        return isOver;
    }

    public override bool IsTouchOverTextHint()
    {
        bool isOver = enabled;
        if (isOver)
        {
            isOver = Input.touchCount > 0;
        }

        if (isOver)
        {
            // Only the most recent touch is tested.
            isOver = viewRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
        }

        return isOver;
    }

    /// <summary>
    /// Resets the scroll so the next time the hint appears it starts at the top.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        
        scrollPosition = new Vector2(0, 0);
        currentScrollY = 0;
        desiredScrollY = 0;
    }

    public override void Main()
    {
    }
}
