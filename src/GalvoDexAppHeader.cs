/*
 * Moves a header RectTransform up out of view as a ScrollRect scrolls down, and back as it scrolls
 * up, all done frame by frame in Update. Awake caches the header height as the hidden position,
 * and Start caches scroll measurements. While content height is unchanged, each Update runs one of
 * three modes: a scroll-to-top animation, a timed snap to a required state, or following scroll
 * movement. ScrollToTop and OnHeaderPress only set flags or call out, and Update does the
 * movement.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = RenderSharp.Debug;

[Serializable]
public class GalvoDexAppHeader : MonoBehaviour
{
    public RectTransform header;
    private CanvasGroup _headerCanvas;
    public ScrollRect scroll;


    private RectTransform _scrollRect;

    /// <summary>
    /// Header y at which it is fully hidden, which is its own height, set in Awake and again by
    /// ResizeHeader.
    /// </summary>
    private float _headerUpperConstrain;
    /// <summary>
    /// Fully shown position; nothing here assigns it, so it stays 0, matching the y of 0 used when
    /// the header is shown.
    /// </summary>
    private float HeaderLowerConstrain;
    private bool _scrollToTopRunning;

    private float _lastScrollHeight;
    private int _lastScrollChildCount;
    private float _lastScrollPosition;
    private float _lastContentHeight;
    /// <summary>
    /// Set by Awake when header or scroll is unassigned; Start and Update then return early.
    /// </summary>
    private bool _mUpdateLock = false;
    /// <summary>
    /// True when content fits inside the viewport, which pins the header shown.
    /// </summary>
    private bool _mForceHeader = false;
    /// <summary>
    /// Units per frame for the snap animation; Start and Update set it to a thousandth of content
    /// height.
    /// </summary>
    private float _autoSpeed = 10f;

    /// <summary>
    /// Pending snap target chosen in Update when the header is left partway; None means follow the
    /// scroll.
    /// </summary>
    private HeaderRequiredState _requiredState = HeaderRequiredState.None;
    public virtual void Awake()
    {
        if (header == null || scroll == null)
        {
            _mUpdateLock = true;
            return;
        }

        _headerUpperConstrain = header.sizeDelta.y;
    }

    // Use this for initialization
    public virtual void Start ()
    {
        if (_mUpdateLock)
        {
            return;
        }
        _lastScrollHeight = scroll.GetComponent<RectTransform>().rect.height;
        _lastScrollChildCount = scroll.GetComponent<ScrollRect>().content.childCount;
	    _scrollRect = scroll.GetComponent<RectTransform>();
	    _headerCanvas = header.GetComponent<CanvasGroup>();
	    // _lastContentHeight is still 0 here, so speed starts at 0 until Update first reads the
	    // content height.
	    _autoSpeed = _lastContentHeight*0.001f;
    }
	
    // Update is called once per frame
    public virtual void Update ()
    {
        if (_mUpdateLock)
        {
            Debug.LogError("Missing scroll or header");
            return;
        }

        // Zero counts as unset, so the first frame captures the starting position.
        if (_lastScrollPosition == 0)
        {
            _lastScrollPosition = scroll.verticalNormalizedPosition;
        }

        if (Math.Abs(scroll.verticalNormalizedPosition - 1) < 0.01f)
        {
            _headerCanvas.alpha = 1;
        }

        // A change in content height resets speed and last position and skips movement this frame,
        // so added or removed items don't read as a scroll. Example: content 2000 gives a speed of
        // 2 per frame.
        if (Math.Abs(_lastContentHeight - scroll.content.rect.height) > 0.01f)
        {
            _lastContentHeight = scroll.content.rect.height;
            _autoSpeed = _lastContentHeight * 0.001f;
            _lastScrollPosition = scroll.verticalNormalizedPosition;
        }
        else
        {
            if (_scrollToTopRunning)
            {
                // Adds 0.2 per frame, so from the bottom the top is reached in about five frames;
                // then position and header snap exactly.
                if (scroll.verticalNormalizedPosition < 0.999f)
                    scroll.verticalNormalizedPosition += 0.2f;
                else
                {
                    _scrollToTopRunning = false;
                    scroll.verticalNormalizedPosition = 1;
                    header.anchoredPosition = new Vector2(header.anchoredPosition.x, 0);
                }
            }
            else if(_requiredState != HeaderRequiredState.None)
            {
                // Stops vertical inertia so the scroll does not fight the snap.
                var velocity = scroll.velocity;
                velocity.y = 0;
                scroll.velocity = velocity;
                var anchoredPosition = header.anchoredPosition;
                var heightConstrain = _requiredState;
                if (heightConstrain == HeaderRequiredState.Visible)
                {
                    if (anchoredPosition.y > HeaderLowerConstrain)
                    {
                        if (anchoredPosition.y - _autoSpeed > HeaderLowerConstrain)
                        {
                            anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y - _autoSpeed);
                            header.anchoredPosition = anchoredPosition;
                        }
                        else
                        {
                            anchoredPosition = new Vector2(anchoredPosition.x, 0);
                            header.anchoredPosition = anchoredPosition;
                            _requiredState = HeaderRequiredState.None;
                        }
                    }
                    else
                        _requiredState = HeaderRequiredState.None;
                }
                else if (heightConstrain == HeaderRequiredState.Hidden)
                {
                    // Stops hiding near the top, within one header height of the content. Example:
                    // header 100 and content 2000 give a threshold of 0.95.
                    if (scroll.verticalNormalizedPosition >= 1 - header.sizeDelta.y / _lastContentHeight)
                    {
                        _requiredState = HeaderRequiredState.None;
                    }
                    else if (anchoredPosition.y < _headerUpperConstrain)
                    {
                        if (anchoredPosition.y + _autoSpeed < _headerUpperConstrain)
                            anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y + _autoSpeed);
                        else
                        {
                            anchoredPosition = new Vector2(anchoredPosition.x, header.sizeDelta.y);
                            _requiredState = HeaderRequiredState.None;
                        }

                        header.anchoredPosition = anchoredPosition;
                    }
                    else
                        _requiredState = HeaderRequiredState.None;
                }
                else
                    _requiredState = HeaderRequiredState.None;
            }
            else
            {
                // Rechecks whether content overflows the viewport when the viewport height or
                // child count changes, and on every frame while not forced.
                if (Math.Abs(_scrollRect.rect.height - _lastScrollHeight) > 0.01f ||
                    _lastScrollChildCount != scroll.content.childCount || !_mForceHeader)
                {
                    _lastScrollHeight = _scrollRect.rect.height;
                    _mForceHeader = !IsEnoughContentForScroll();
                }

                // A header left between shown (0) and hidden (its height), with no drag underway,
                // snaps to the nearer end: with height 100, y 60 goes Hidden.
                if (Math.Abs(header.anchoredPosition.y) > 0.01f
                    && Math.Abs(header.anchoredPosition.y - header.sizeDelta.y) > 0.01f
                    && !app.scroll.IsDragging() && !app.scroll.IsPotentialDragging())
                {
                    if (header.anchoredPosition.y > header.sizeDelta.y / 2)
                        _requiredState = HeaderRequiredState.Hidden;
                    else
                        _requiredState = HeaderRequiredState.Visible;
                    return;
                }

                _requiredState = HeaderRequiredState.None;

                if (!_mForceHeader)
                {
                    if (Mathf.Approximately(_lastScrollPosition, scroll.verticalNormalizedPosition))
                        return;

                    float paddingY = 0;
                    var anchoredPosition = header.anchoredPosition;
                    // Converts the normalized change into content units: content 2000 and a change
                    // of 0.01 move the header 20.
                    if (_lastScrollPosition > scroll.verticalNormalizedPosition)
                        paddingY = scroll.content.sizeDelta.y * (_lastScrollPosition - scroll.verticalNormalizedPosition);
                    else
                        paddingY = scroll.content.sizeDelta.y*(scroll.verticalNormalizedPosition - _lastScrollPosition);

                    // Scrolling down (position falling) hides the header upward, clamped at its
                    // height; scrolling up shows it, clamped at 0.
                    if (_lastScrollPosition > scroll.verticalNormalizedPosition)
                    {
                        if (header.anchoredPosition.y + paddingY < _headerUpperConstrain)
                            anchoredPosition.y = anchoredPosition.y + paddingY;
                        else
                            anchoredPosition.y = header.sizeDelta.y;
                    }
                    else if (_lastScrollPosition < scroll.verticalNormalizedPosition)
                    {
                        if (header.anchoredPosition.y - paddingY > HeaderLowerConstrain)
                            anchoredPosition.y = anchoredPosition.y - paddingY;
                        else
                            anchoredPosition.y = 0;
                    }

                    header.anchoredPosition = anchoredPosition;
                    _lastScrollPosition = scroll.verticalNormalizedPosition;
                }
                else
                {
                    header.anchoredPosition = new Vector2(header.anchoredPosition.x, 0);
                }

                _lastScrollPosition = scroll.verticalNormalizedPosition;
            }
        }
    }

    /// <summary>
    /// True when content is taller than the viewport, so it can scroll.
    /// </summary>
    private bool IsEnoughContentForScroll()
    {
        return (_scrollRect.rect.height < scroll.content.rect.height);
    }

    /// <summary>
    /// Only raises the flag; Update performs the scroll, and a second call while it runs does
    /// nothing.
    /// </summary>
    public virtual void ScrollToTop()
    {
        if (_scrollToTopRunning)
            return;

        _scrollToTopRunning = true;
    }

    /// <summary>
    /// Coroutine: sets the new height and hidden position, then waits for end of frame so layout
    /// has applied before fitting each child Text.
    /// </summary>
    public virtual System.Collections.IEnumerator ResizeHeader(float size)
    {
        var sizeDelta = header.sizeDelta;
        sizeDelta.y = size;
        header.sizeDelta = sizeDelta;

        _headerUpperConstrain = size;

        app.views.SetScrollBasedOnHeader();

        yield return new WaitForEndOfFrame();

        var texts = header.GetComponentsInChildren<Text>();
        foreach (var text in texts)
        {
            m3DStatic.FitTextToRectWithSize(text.text,text);    
        }
    }

    /// <summary>
    /// At the top, or when content sizeDelta height is negative, and outside offline mode, triggers
    /// the controller reset; otherwise scrolls to top.
    /// </summary>
    public virtual void OnHeaderPress()
    {
        if ((Mathf.Approximately(scroll.verticalNormalizedPosition, 1f) || scroll.content.GetComponent<RectTransform>().sizeDelta.y < 0)
            && !app.offline.IsOfflineModeActivated())
        {
            app.controller.ResetAll();
        }   
        else
        {
            ScrollToTop();
        }
    }
}
