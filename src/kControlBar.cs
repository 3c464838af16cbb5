/*
 * Draws a control bar along the bottom edge of the screen with Unity's immediate-mode GUI. The bar
 * holds a horizontally scrollable row of control buttons beside a group of control icons and a
 * logo, and the order of these parts is mirrored for right-to-left languages. Update slides the
 * bar's visible height through the Opening, Closing and Changing states, shows a hover thumbnail
 * after a delay, and eases the scroll offset toward a target set by dragging or by centring the
 * current button. OnGUI lays everything out on each GUI pass and records button, icon and area
 * rects on repaint. It also measures overflow to decide whether scrolling is needed, and turns a
 * press followed by a release on the same button or icon into a click event. Update and OnGUI do
 * nothing until initialized is true; Update polls the button and icon services to set it.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ControlBar")]
public class kControlBar : kGUIBase {

    //show/hide values
    public float deadzoneHeight     = 20.0f;
    //auto-scroll
    public float scrollThreshold    = 5.0f;
    /// <summary>
    /// Rate factor for easing currentScrollX toward desiredScrollX, multiplied by Time.deltaTime in
    /// Update. Zero or a negative value makes the scroll jump straight to its target.
    /// </summary>
    public float scrollDamping      = 5.0f;
    /// <summary>
    /// Converts horizontal input-axis movement into a change of desiredScrollX while dragging. The
    /// axis value is subtracted, so a drag to the right lowers the target and the content follows
    /// the pointer.
    /// </summary>
    public float scrollSpeed        = 1.0f;
    /// <summary>
    /// How fast smoothTime advances during the slide animation. smoothTime reaches 1 after 1/speed
    /// seconds, so with speed 2 the bar opens or closes in about half a second.
    /// </summary>
    public float speed              = 1.0f;
    //thumbnails
    public float thumbnailDelay     = 0.5f;
    /// <summary>
    /// When false, thumbnails are shown only for buttons whose state is false.
    /// </summary>
    public bool thumbnailOnActiveButton = true;


    //control bar variables
    private ControlBarState barState        = ControlBarState.None;
    /// <summary>
    /// Set by a drag and cleared once currentScrollX comes within scrollThreshold of
    /// desiredScrollX. While it is set, GUIDrawButton ignores hover and clicks unless centring is
    /// in progress.
    /// </summary>
    private bool isScrolling                = false;
    /// <summary>
    /// While true, Update skips snapping desiredScrollX back inside the scroll-space limits, so a
    /// drag can run into the spacer areas; the target is pulled back on release.
    /// </summary>
    private bool isDragged                  = false;
    /// <summary>
    /// True when the button row is wider than the space left beside the icons. It is recomputed in
    /// GUIDrawButtons on a repaint after guiUpdated is set.
    /// </summary>
    private bool scrollable                 = false;
    /// <summary>
    /// The previous value of scrollable, used to detect a change so that the scroll offset and
    /// button rects are refreshed only once.
    /// </summary>
    private bool lastScrollable             = false;
    /// <summary>
    /// Horizontal overflow in pixels: row width minus screen width plus icons width, floored at 0.
    /// For example, a 1200 px row on a 1024 px screen with 200 px of icons gives 376.
    /// </summary>
    private float scrollSize                = 0;
    /// <summary>
    /// Passed to BeginScrollView on each pass. Update writes its x from currentScrollX, and the
    /// scroll view may write it back.
    /// </summary>
    private Vector2 scrollPosition          = Vector2.zero;
    /// <summary>
    /// Eased scroll offset that moves toward desiredScrollX each frame in Update.
    /// </summary>
    private float currentScrollX            = 0;
    /// <summary>
    /// Scroll target, changed by dragging, by the clamps in Update and by
    /// MoveCurrentButtonToCenter.
    /// </summary>
    private float desiredScrollX            = 0;
    /// <summary>
    /// Start height of the current slide animation.
    /// </summary>
    private float fromPositionY             = 0;
    /// <summary>
    /// End height of the current slide animation.
    /// </summary>
    private float toPositionY               = 0;
    /// <summary>
    /// Pixels of the bar currently shown above the bottom edge. OnGUI places the bar at
    /// Screen.height minus this value.
    /// </summary>
    private float currentPositionY          = 0;
    /// <summary>
    /// Bar rectangle in GUI space, rebuilt on every OnGUI pass from currentPositionY and the skin's
    /// bar height.
    /// </summary>
    private Rect barRect                    = kConstants.NULLRECT;
    /// <summary>
    /// Visible scroll area of the button row, captured on repaint. IsPositionOverButtons tests
    /// positions against it as they are passed in.
    /// </summary>
    private Rect buttonsScrollRect          = kConstants.NULLRECT;
    /// <summary>
    /// Full laid-out width of the button row, including spacers, captured on repaint once
    /// guiUpdated is set.
    /// </summary>
    private Rect buttonsEntireRect          = kConstants.NULLRECT;
    /// <summary>
    /// Rectangle of the icon group, captured on repaint. The button row's overflow and the
    /// thumbnail offset are measured against it.
    /// </summary>
    private Rect iconsRect                  = kConstants.NULLRECT;
    /// <summary>
    /// Button that received a left mouse-down. A click fires only if mouse-up happens over the same
    /// button.
    /// </summary>
    private ControlButtonStruct clickedButton;
    /// <summary>
    /// Icon that received a left mouse-down, used in the same way as clickedButton.
    /// </summary>
    private ControlIconStruct clickedIcon;
    //auto-deactivate
    private bool click;
    //thumbnails
    private ControlButtonStruct buttonUnder;
    /// <summary>
    /// Button hovered in the previous frame. When it differs from buttonUnder, the thumbnail timer
    /// restarts.
    /// </summary>
    private ControlButtonStruct lastButtonUnder;
    //scroll shadows
    private bool isLeftShadowVisible        = false;
    /// <summary>
    /// Record whether the right shadow was drawn on the last shadow pass.
    /// </summary>
    private bool isRightShadowVisible       = false;
    //last values
    private bool lastRTL                    = false;
    /// <summary>
    /// lastRTL and lastSkin freeze while the bar is Closing or Changing, so the bar slides out with
    /// its old direction and look.
    /// </summary>
    private GUISkin lastSkin                = null;
    //other
    private bool isEventOverButtons         = false;
    /// <summary>
    /// Set on the first repaint after a reset. Overflow measurement and scroll positioning wait for
    /// it, so they use rects from a finished layout. UpdateGUI and OnDisable clear it.
    /// </summary>
    private bool guiUpdated                 = false;
    /// <summary>
    /// Set by Show. OnGUI consumes it on a repaint by calling SetScrollOnFirstButton.
    /// </summary>
    private bool resetScrollPosition        = false;
    /// <summary>
    /// Requests that the scroll centre the current button. While it is set, Update eases with
    /// autoScrollSpeed instead of scrollDamping and skips the 0..scrollSize clamp.
    /// </summary>
    private bool moveCurrentButtonToCenter  = false;
    /// <summary>
    /// False from MoveCurrentButton until SetScrollOnFirstButton has run. Until then Update will
    /// not settle the scroll or clear the centring request.
    /// </summary>
    private bool currentButtonCentered      = true;
    /// <summary>
    /// Lerp rate used instead of scrollDamping while the scroll is centring the current button.
    /// </summary>
    private int autoScrollSpeed             = 5;
    //other
    private bool canShowThumbnails          = true;
    /// <summary>
    /// Thumbnail hover timer. Update accumulates it and ResetThumbnailTimer zeroes it.
    /// </summary>
    private float currentTime               = 0;
    private float startTime                 = 0;
    /// <summary>
    /// Progress of the slide animation, from 0 toward 1, fed through SmoothStep.
    /// </summary>
    private float smoothTime                = 0;
    //rtl
    private bool isRTL;
    /// <summary>
    /// Most fields from here down are working values refreshed by OnGUI, its draw helpers or the
    /// query methods, so they hold only the latest pass's result.
    /// </summary>
    private GUISkin skin;
    private GUIStyle barStyle;
    private ControlButtonStruct[] buttons;
    private GUIStyle spaceLeftStyle;
    private GUIStyle spaceRightStyle;
    private ControlIconStruct[] icons;
    private GUIStyle logoStyle;
    private int scrollSpaceLeftWidth;
    private int scrollSpaceRightWidth;
    private Rect tempRect;
    private string separatorStr;
    private string typeStr;
    private GUISkin currentSkin;
    private ControlButtonStruct lastButton;
    private GUIStyle labelStyle;
    private GUIStyle iconStyle;
    private GUIStyle expandIconStyle;
    private Texture2D icon;
    private GUIStyle controlButtonStyle;
    private Color origLabelColor;
    private int origLabelFontSize;
    private float iconWidth;
    private float iconHeight;
    private int buttonWidth;
    private GUIStyle leftShadowStyle;
    private GUIStyle rightShadowStyle;
    private GUIStyle scrollSpaceLeftStyle;
    private GUIStyle scrollSpaceRightStyle;
    private float scrollShadowOrigAlpha;
    private int scrollShadowMin;
    private int scrollShadowMax;
    private Rect flexibleRect;
    private Rect deadzoneRect;
    private ThumbnailStruct tempThumbnail;
    private ControlButtonStruct currentButton;
    private int scrollLeftWidth;
    private int scrollRightWidth;
    private float newScrollPosition;

    private Touch touch;
    private float dt;
    private Vector2 glassDelta;

    /// <summary>
    /// Requests centring. OnGUI calls SetScrollOnFirstButton on the next repaint after guiUpdated,
    /// and Update then eases the scroll there with autoScrollSpeed.
    /// </summary>
    public override void MoveCurrentButton() {
        moveCurrentButtonToCenter = true;
        currentButtonCentered = false;
    }

    /// <summary>
    /// Reuses the OnDisable reset so the component starts Closed with zero height, zero scroll and
    /// no pending clicks.
    /// </summary>
    public override void Awake() {
        OnDisable();
    }

    /// <summary>
    /// Runs every frame: it advances the slide animation, then handles hover thumbnails and
    /// scrolling only once the bar is Opened and the scene has started.
    /// </summary>
    public override void Update() {

        if ( initialized ) {
            // Paired with StoreNewAxes at the end, to bracket this frame's reads of the input
            // axes.
            StoreOldAxes();
            #region Input
            // Any axis movement allows thumbnails again after MoveCurrentButtonToCenter has
            // switched them off.
            if ( GetInputAxisX() != 0 || GetInputAxisY() != 0 ) canShowThumbnails = true;
            #endregion
            #region Bar position
            if ( barState == ControlBarState.Opening || barState == ControlBarState.Closing || barState == ControlBarState.Changing ) {
                smoothTime += Time.deltaTime * speed;
                // For example, with speed 1 and half a second elapsed, smoothTime is 0.5 and
                // SmoothStep returns 0.5, so a 0-to-60 open sits at 30.
                currentPositionY = Mathf.Lerp(fromPositionY,toPositionY,Mathf.SmoothStep(0,1,smoothTime));
                // Snaps to the target once within 0.01, because SmoothStep approaches its end
                // slowly.
                if ( Mathf.Abs(currentPositionY - toPositionY) < 0.01f ) {
                    currentPositionY = toPositionY;
                    switch ( barState ) {
                        case ControlBarState.Opening:
                            barState = ControlBarState.Opened;
                            break;
                        case ControlBarState.Closing:
                            barState = ControlBarState.Closed;
                            HideImmediate();
                            break;
                        // Change has finished sliding down. Setting Closed first lets Show's state
                        // guard pass, so the bar reopens with freshly loaded skin, texts and
                        // rects.
                        case ControlBarState.Changing:
                            barState = ControlBarState.Closed;
                            StartCoroutine(Show());
                            break;
                    }
                }
                // The style is reread each animation frame, so a skin change while opening moves
                // the target height to the new skin's fixed height.
                barStyle = kService.skinManager.GetCurrentGUISkin().GetStyle("Control Bar");
                if ( barState == ControlBarState.Opening && barStyle != null ) toPositionY = barStyle.fixedHeight;
            }
            #endregion
            #region Button workflow
            if ( barState == ControlBarState.Opened && kGlobals.sceneStarted ) {
                #region Button under
                if ( lastButtonUnder != buttonUnder ) {
                    lastButtonUnder = buttonUnder;
                    ResetThumbnailTimer();
                }
                #endregion
                #region Thumbnails
                // Pointer movement hides the current thumbnail and restarts the timer, so the
                // delay only counts while the pointer rests.
                if ( GetInputAxes() != Vector2.zero ) HideThumbnail();
                // The timer runs only while all of these hold: a delay is set; the hovered button
                // has a thumbnail and is allowed by thumbnailOnActiveButton; that thumbnail is not
                // already shown; the button is not the current button; and the mouse is inside the
                // screen.
                if ( thumbnailDelay > 0 && buttonUnder != null ) if ( thumbnailOnActiveButton || !buttonUnder.state ) if ( buttonUnder.thumbnail ) if ( !k.thumbnail.enabled || k.thumbnail.GetThumbnail().parent != buttonUnder ) if ( k.controlButtons.GetCurrentButton() == null || buttonUnder.id != k.controlButtons.GetCurrentButton().id ) if ( new Rect(0,0,Screen.width,Screen.height).Contains(Input.mousePosition) ) {
					currentTime += Time.deltaTime;
					// ResetThumbnailTimer leaves startTime at 0, so with a delay of 0.5 the
					// thumbnail appears after about half a second of hovering.
					if ( currentTime - startTime >= thumbnailDelay ) ShowThumbnail(buttonUnder);
				}
                #endregion
                #region Scroll
                // Scrolling is disabled while draw mode is on or the row fits without scrolling.
                if ( scrollable && !k.drawTool.GetDrawMode() ) {
                    // A held primary button over the scroll area turns horizontal axis movement
                    // into a drag of the target.
                    if ( ( Input.GetButton("Fire1") ) && scrollable && IsPositionOverButtons(Input.mousePosition) ) {
                        desiredScrollX -= GetInputAxisX() * scrollSpeed;
                        isScrolling = true;
                        isDragged = true;
                    } else isDragged = false;
                    scrollSpaceLeftWidth = GetScrollSpaceLeftWidth();
                    scrollSpaceRightWidth = GetScrollSpaceRightWidth();
                    // After release, the target is pulled back inside the area between the left
                    // and right spacer widths.
                    if ( !isDragged ) {
                        if ( desiredScrollX < scrollSpaceLeftWidth ) {
                            desiredScrollX = scrollSpaceLeftWidth;
                            if ( barState == ControlBarState.Opening || barState == ControlBarState.Closing ) currentScrollX = scrollSpaceLeftWidth;
                        }
                        else if ( desiredScrollX > scrollSize - scrollSpaceRightWidth ) {
                            desiredScrollX = scrollSize - scrollSpaceRightWidth;
                            if ( barState == ControlBarState.Opening || barState == ControlBarState.Closing ) currentScrollX = scrollSize - scrollSpaceRightWidth;
                        }
                    }
                    // Close enough and not centring: the scroll snaps to the rounded-up target and
                    // any centring request ends.
                    if ( Mathf.Abs(currentScrollX - desiredScrollX) < 1 && currentButtonCentered ) {
                        currentScrollX = Mathf.Ceil(desiredScrollX);
                        moveCurrentButtonToCenter = false;
                    } else {
                        if ( !moveCurrentButtonToCenter ) {
                            // The ordinary easing path keeps the target within 0..scrollSize
                            // before easing toward it.
                            desiredScrollX = Mathf.Clamp(desiredScrollX,0,scrollSize);
                            // For example, with damping 5 at 60 fps the lerp factor is about
                            // 0.083, so each frame closes about 8% of the remaining gap.
                            currentScrollX = ( scrollDamping > 0 ) ? Mathf.Lerp(currentScrollX,desiredScrollX,Time.deltaTime * scrollDamping) : desiredScrollX;
                        } else currentScrollX = Mathf.Lerp(currentScrollX,desiredScrollX,Time.deltaTime * autoScrollSpeed);
                    }
                    scrollPosition.x = currentScrollX;
                    // Ends the scrolling phase so GUIDrawButton accepts hovers and clicks again.
                    if ( isScrolling && Mathf.Abs(currentScrollX - desiredScrollX) < scrollThreshold ) isScrolling = false;
                } else isScrolling = false;
                #endregion
            }
            #endregion
            StoreNewAxes();
        } else initialized = kService.controlButtons.IsInitialized() && kService.controlIcons.IsInitialized();
    }
    /// <summary>
    /// On first initialization, prepares the button, icon and drag-drop services and starts the bar
    /// Closed at zero height.
    /// </summary>
    public override void Initialize() {
        base.Initialize();
        if ( !initialized ) {
            kService.controlButtons.Initialize();
            kService.controlIcons.Initialize();
            kService.dragDrop.Initialize();
            currentPositionY = 0;
            barState = ControlBarState.Closed;
        }
    }

    /// <summary>
    /// Scans every icon and returns true if any icon with the given id contains the raw mouse
    /// position.
    /// </summary>
    public override bool IsMouseOverIcon(String _id) {
        bool result = false;
        for ( var i = 0; i < kControlIcons.icons.Length; i++ ) if ( kControlIcons.icons[i].rect.Contains(Input.mousePosition) && kUtils.StringsEqual(kControlIcons.icons[i].id,_id) ) result = true;
        return result;
    }
    /// <summary>
    /// Builds a flipped copy of iconsRect and tests the mouse position after ReverseY. A position
    /// over the deadzone also counts.
    /// </summary>
    public override bool IsMouseOverIcons() {
        tempRect = new Rect(iconsRect.x,kUtils.ReverseY(iconsRect.y + iconsRect.height),iconsRect.width,iconsRect.height);
        return ( enabled && tempRect.Contains(kUtils.ReverseY(Input.mousePosition)) || IsPositionOverDeadzone(Input.mousePosition) );
    }
    /// <summary>
    /// Same check as IsMouseOverIcon, but uses the most recent touch and returns false when there
    /// are no touches.
    /// </summary>
    public override bool IsTouchOverIcon(String _id) {
        bool result = false;
        if ( Input.touchCount > 0 ) for ( var i = 0; i < kControlIcons.icons.Length; i++ ) if ( kControlIcons.icons[i].rect.Contains(Input.GetTouch(Input.touchCount - 1).position) && kUtils.StringsEqual(kControlIcons.icons[i].id,_id) ) result = true;
        return result;
    }
    /// <summary>
    /// Touch version of IsMouseOverIcons, using the most recent touch and requiring at least one.
    /// </summary>
    public override bool IsTouchOverIcons() {
        tempRect = new Rect(iconsRect.x,kUtils.ReverseY(iconsRect.y + iconsRect.height),iconsRect.width,iconsRect.height);
        return ( enabled && Input.touchCount > 0 ) && ( tempRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position)) || IsPositionOverDeadzone(Input.GetTouch(Input.touchCount - 1).position) );
    }
    /// <summary>
    /// Tests the ReverseY-converted mouse position against barRect. The deadzone strip above the
    /// bar also counts.
    /// </summary>
    public override bool IsMouseOverBar() {
        return ( enabled && barRect.Contains(kUtils.ReverseY(Input.mousePosition)) || IsPositionOverDeadzone(Input.mousePosition) );
    }
    /// <summary>
    /// Touch version of IsMouseOverBar. It requires the component to be enabled and at least one
    /// touch.
    /// </summary>
    public override bool IsTouchOverBar() {
        return ( enabled && Input.touchCount > 0 ) && ( barRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position)) || IsPositionOverDeadzone(Input.GetTouch(Input.touchCount - 1).position) );
    }
    public override bool IsScrollable() {
        return scrollable;
    }
    public override Rect GetRect() {
        return barRect;
    }
    public override Rect GetIconsRect() {
        return iconsRect;
    }
    public virtual ControlBarState GetState() {
        return barState;
    }
    /// <summary>
    /// The visible height, truncated to whole pixels.
    /// </summary>
    public override int GetVisibleHeight() {
        return (int)currentPositionY;
    }
    public override ControlButtonStruct GetButtonUnder() {
        return buttonUnder;
    }
    public override Vector2 GetScrollPosition() {
        return scrollPosition;
    }

    /// <summary>
    /// Coroutine that opens the bar. It does nothing while the bar is Opening, Opened or Changing.
    /// It sets a slide from 0 to the skin's bar height, refreshes button texts and button and icon
    /// rects, and enables the component. After 0.2 s it requests a scroll reset, starts Opening and
    /// raises the show event.
    /// </summary>
    public virtual IEnumerator Show() {
        currentSkin = k.skinManager.GetCurrentGUISkin();
        if ( currentSkin && barState != ControlBarState.Opening && barState != ControlBarState.Opened && barState != ControlBarState.Changing ) {
            barStyle = currentSkin.GetStyle("Control Bar");
            fromPositionY = 0;
            toPositionY = barStyle.fixedHeight;
            currentPositionY = fromPositionY;
            smoothTime = 0;
            k.controlButtons.UpdateTexts();
            k.controlButtons.UpdateRects();
            k.controlIcons.UpdateRects();
            SetEnabled(true);
            yield return new WaitForSeconds(0.2f);
            resetScrollPosition = true;
            barState = ControlBarState.Opening;
            k.events.DoControlBarShow();
        }
    }
    /// <summary>
    /// Starts sliding down from the current height. Update calls HideImmediate when the slide
    /// reaches 0.
    /// </summary>
    public override void Hide() {
        if ( enabled && barState != ControlBarState.Closing && barState != ControlBarState.Closed && barState != ControlBarState.Changing ) {
            fromPositionY = currentPositionY;
            toPositionY = 0;
            smoothTime = 0;
            barState = ControlBarState.Closing;
        }
    }
    /// <summary>
    /// Disables the component and raises the hide event without animating. Update calls it when
    /// Closing ends.
    /// </summary>
    public override void HideImmediate() {
        SetEnabled(false);
        k.events.DoControlBarHide();
    }
    /// <summary>
    /// Same slide-down as Hide, but Update reopens the bar through Show when it finishes.
    /// </summary>
    public override void Change() {
        if ( enabled && barState != ControlBarState.Closing && barState != ControlBarState.Closed && barState != ControlBarState.Changing ) {
            fromPositionY = currentPositionY;
            toPositionY = 0;
            smoothTime = 0;
            barState = ControlBarState.Changing;
        }
    }

    /// <summary>
    /// Hides any thumbnail and restarts the hover timer.
    /// </summary>
    public override void HideThumbnail() {
        k.thumbnail.Hide();
        ResetThumbnailTimer();
    }

    /// <summary>
    /// Raises a click from code, as a mouse release would. The current button is read before the
    /// event so handlers get the previous button.
    /// </summary>
    public override void ClickOnButton(ControlButtonStruct button) {
        if ( button != null ) {
            lastButton = k.controlButtons.GetCurrentButton();
            clickedButton = null;
            HideThumbnail();
            k.events.DoControlButtonClick(button,lastButton);
        }
    }
    /// <summary>
    /// Unknown ids are ignored.
    /// </summary>
    public override void ClickOnButton(String buttonId) {
        ControlButtonStruct button = kService.controlButtons.GetButton(buttonId);
        if ( button != null ) ClickOnButton(button);
    }
    /// <summary>
    /// Raises an icon click from code and clears any pending icon press.
    /// </summary>
    public override void ClickOnIcon(ControlIconStruct icon) {
        if ( icon != null ) {
            clickedIcon = null;
            kService.events.DoControlIconClick(icon);
        }
    }
    public override void ClickOnIcon(String iconId) {
        ControlIconStruct icon = kService.controlIcons.GetIcon(iconId);
        if ( icon != null ) ClickOnIcon(icon);
    }

    /// <summary>
    /// Clearing guiUpdated makes the next repaint skip overflow measurement and scroll positioning
    /// and then re-arm them, so the following repaint recomputes with fresh rects.
    /// </summary>
    public override void UpdateGUI() {
        guiUpdated = false;
    }

    // LOGIC

    private bool IsPositionOverButtons(Vector2 position) {
        // The position is tested as passed, without ReverseY.
        return buttonsScrollRect.Contains(position);
    }
    private bool IsPositionOverDeadzone(Vector2 position) {
        // The strip spans the screen minus the menu button's width on each side, rises
        // deadzoneHeight above the bar, and overlaps it by 1 px. For example, a 1024 px screen, 64
        // px menu button and 20 px deadzone give a 896 px-wide, 21 px-tall strip.
        deadzoneRect = new Rect(kScreen.rect.left + kService.menuButton.rectWidth,barRect.y - deadzoneHeight,kScreen.rect.width - kService.menuButton.rectWidth * 2,deadzoneHeight + 1);
        return deadzoneRect.Contains(kUtils.ReverseY(position));
    }

    private void ResetThumbnailTimer() {
        startTime = 0;
        currentTime = 0;
    }
    /// <summary>
    /// Positions the thumbnail at the hovered button's rect, shifted from layout space to screen
    /// space by subtracting the scroll offset.
    /// </summary>
    private void ShowThumbnail(ControlButtonStruct button) {
        if ( button != null && button.thumbnail && canShowThumbnails ) {
            tempThumbnail = new ThumbnailStruct();
            tempThumbnail.image = buttonUnder.thumbnail;
            tempThumbnail.parent = buttonUnder;
            tempThumbnail.parentRect = buttonUnder.rect;
            // In right-to-left layout the icons sit left of the buttons, so the icons' right edge
            // is added. For example, a button at x 300 with scroll 100 and icons ending at 200
            // gives 400.
            if ( kService.data.IsRightToLeft() ) {
                tempThumbnail.parentRect.x -= scrollPosition.x;
                tempThumbnail.parentRect.x += ( iconsRect.x + iconsRect.width );
            }
            else tempThumbnail.parentRect.x -= scrollPosition.x;
            kService.thumbnail.Show(tempThumbnail);
            ResetThumbnailTimer();
        }
    }
	
	/// <summary>
	/// Reads the left spacer's fixed width from the current skin. Any failure in the lookup yields
	/// 0.
	/// </summary>
	private int GetScrollSpaceLeftWidth() {
		try {
			return (int)kService.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Scroll Space Left").fixedWidth;
		} catch ( Exception ) {
			return 0;
		}
	}
	/// <summary>
	/// Right-spacer counterpart of GetScrollSpaceLeftWidth, also yielding 0 on failure.
	/// </summary>
	private int GetScrollSpaceRightWidth() {
		try {
			return (int)kService.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Scroll Space Right").fixedWidth;
		} catch ( Exception ) {
			return 0;
		}
	}

	/// <summary>
	/// Applies a scroll reset or centring. With centring during a started scene, current and target
	/// differ so Update eases between them; otherwise the scroll jumps straight to the computed
	/// position.
	/// </summary>
	private void SetScrollOnFirstButton() {
        if ( scrollable ) desiredScrollX = MoveCurrentButtonToCenter();
        if ( moveCurrentButtonToCenter && kGlobals.sceneStarted ) currentScrollX = scrollPosition.x;
        else {
            desiredScrollX = currentScrollX;
            scrollPosition.x = currentScrollX;
        }
        resetScrollPosition = false;
        currentButtonCentered = true;
    }
    /// <summary>
    /// Returns the scroll offset that puts the current button's centre in the middle of the scroll
    /// area, clamped between the spacer limits. As a side effect it switches thumbnails off until
    /// input moves.
    /// </summary>
    private float MoveCurrentButtonToCenter() {
        newScrollPosition = 0;
        scrollLeftWidth = GetScrollSpaceLeftWidth();
        scrollRightWidth = GetScrollSpaceRightWidth();
        currentButton = k.controlButtons.GetCurrentButton();
        canShowThumbnails = false;
        if ( currentButton != null ) {
            // Sums the widths of the visible buttons before the current one. In right-to-left
            // layout the current button's own width is included.
            for ( var i = 0; i < kControlButtons.buttons.Length; i++ ) {
                if ( kControlButtons.buttons[i].id != currentButton.id ) {
                    if ( kControlButtons.buttons[i].visible ) newScrollPosition += kControlButtons.buttons[i].rect.width;
                } else {
                    if ( kControlButtons.buttons[i].visible && k.data.IsRightToLeft() ) newScrollPosition += kControlButtons.buttons[i].rect.width;
                    break;
                }
            }
            if ( k.data.IsRightToLeft() ) {
                // The right-to-left row is reversed, so the offset is measured back from the row's
                // full width.
                currentScrollX = buttonsEntireRect.width - newScrollPosition - scrollRightWidth - buttonsScrollRect.width / 2 + currentButton.rect.width / 2;
                if ( currentScrollX < scrollLeftWidth ) currentScrollX = scrollLeftWidth;
                else if ( currentScrollX > scrollSize - scrollRightWidth ) currentScrollX = scrollSize - scrollRightWidth;
            }
            else {
                // For example, 300 px of buttons before it, a 20 px left spacer, a 600 px viewport
                // and a 100 px button give 300 + 20 - 300 + 50 = 70.
                currentScrollX = newScrollPosition + scrollLeftWidth - buttonsScrollRect.width / 2 + currentButton.rect.width / 2;
                if ( currentScrollX < scrollLeftWidth ) currentScrollX = scrollLeftWidth;
                else if ( currentScrollX > scrollSize - scrollRightWidth ) currentScrollX = scrollSize - scrollRightWidth;
            }
        } else {
            // Without a current button, the scroll goes to the start of the row in reading order.
            if ( k.data.IsRightToLeft() ) currentScrollX = scrollSize - scrollRightWidth;
            else currentScrollX = scrollLeftWidth;
        }
        return currentScrollX;
    }

    /// <summary>
    /// Draws the bar on each GUI event. Buttons and icons record their rects on repaint, and those
    /// rects drive hover, clicks and overflow on later events.
    /// </summary>
    public override void OnGUI() {
        if ( initialized ) {

            #region Definitions
            isRTL = k.data.IsRightToLeft();
            skin = k.skinManager.GetCurrentGUISkin();
            // Direction and skin are frozen while the bar is sliding out.
            if ( barState != ControlBarState.Closing && barState != ControlBarState.Changing ) {
                lastRTL = isRTL;
                lastSkin = skin;
            }
            GUI.skin = lastSkin;
            GUI.depth = kConstants.GUI_DEPTH_CONTROLBAR;
            #endregion

            #region Control Bar
            barStyle = GUI.skin.GetStyle("Control Bar");
            // The bar is one pixel taller than the skin height, and its top follows the animated
            // visible height.
            barRect = new Rect(0,Screen.height - currentPositionY,Screen.width,barStyle.fixedHeight + 1);
            GUILayout.BeginArea(barRect,barStyle);
            GUILayout.BeginHorizontal();
            // In right-to-left layout the icons come first so they end up on the left.
            if ( lastRTL ) {
                GUIDrawIcons(lastRTL,Event.current);
                GUIDrawButtons(lastRTL,Event.current);
            } else {
                GUIDrawButtons(lastRTL,Event.current);
                GUIDrawIcons(lastRTL,Event.current);
            }
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
            #endregion

            #region Is event over buttons
            // In left-to-right layout the buttons lie left of the icons; in right-to-left layout
            // they lie right of the scroll area's start.
            isEventOverButtons = ( !isRTL ? Event.current.mousePosition.x < iconsRect.x : Event.current.mousePosition.x > buttonsScrollRect.x );
            #endregion

            #region Scroll shadow
            if ( scrollable ) GUIDrawScrollShadows(lastRTL,Event.current);
            #endregion

            #region Auto-deactivate
            // While any button or touch is held over the bar, non-layout, non-repaint events are
            // marked used, so GUI code that runs later treats them as already handled.
            click = ( Input.touchCount > 0 || Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButton("Fire3") );
            if ( Event.current.type != EventType.Repaint && Event.current.type != EventType.layout && barRect.Contains(Event.current.mousePosition) && click ) Event.current.Use();
            #endregion

            #region Scroll positioning
            // Scroll positioning waits for a repaint with completed layout, so the rects used for
            // centring are current.
            if ( guiUpdated && ( Event.current.type == EventType.repaint ) )
                if ( resetScrollPosition ) SetScrollOnFirstButton();
                else if ( moveCurrentButtonToCenter ) SetScrollOnFirstButton();
            if ( !guiUpdated && ( Event.current.type == EventType.repaint ) ) guiUpdated = true;
            #endregion
        }
    }

    public override GUIStyle GetControlButtonIconStyle() {
        return iconStyle;
    }
    public override void SetControlButtonIconStyle(GUIStyle _iconStyle) {
        iconStyle = _iconStyle;
    }
    
    /// <summary>
    /// Draws one button or separator in the current horizontal layout, captures its rect on the
    /// first repaint, and handles hover and press-release clicks.
    /// </summary>
    private void GUIDrawButton(ControlButtonStruct button, bool isRTL, Event _event) {
        #region Buttons
        if ( button.visible ) {
            if ( button.type == ControlButtonType.Separator ) {
                // Separator style is "Line" only for the Line style; every other style uses
                // "Space".
                separatorStr = ( button.separatorStyle != ControlSeparatorStyle.Line ) ? "Space" : "Line";
                GUILayout.Button(String.Empty,"Control Separator " + separatorStr);
            } else {
                #region Styles
                // Builds the style name from the button's flags. For example, a fixed toggle
                // button becomes "Control Button Toggle Fixed " followed by the enabled or
                // disabled suffix.
                typeStr = ( !button.isFixed ) ? "Stretched" : "Fixed";
                if ( button.toggle ) typeStr = "Toggle " + typeStr;
                labelStyle = GUI.skin.GetStyle("Control Button Label");
                iconStyle = ( button.type != ControlButtonType.Image ) ? GUI.skin.GetStyle("Control Button Icon") : GUI.skin.GetStyle("Control Button Image");
                expandIconStyle = GUI.skin.GetStyle("Control Button Expand Icon");
                origLabelColor = labelStyle.normal.textColor;
                // The label style is shared by all buttons, so colour and font size are saved here
                // and restored after drawing.
                if ( button.state ) labelStyle.normal.textColor = labelStyle.active.textColor;
                origLabelFontSize = labelStyle.fontSize;
                // Japanese, Chinese and Korean labels get an enlarged, non-bold font through
                // IncreaseByPercent with 20, rounded, except while the bar is sliding out.
                if ( barState != ControlBarState.Closing && barState != ControlBarState.Changing )
					if ( kData.language.id == kConstants.LANGUAGE_JA || kData.language.id == kConstants.LANGUAGE_ZH || kData.language.id == kConstants.LANGUAGE_KO ) {
	                    labelStyle.fontSize = (int)Mathf.Round(kUtils.IncreaseByPercent(labelStyle.fontSize,20));
	                    labelStyle.fontStyle = FontStyle.Normal;
					}
                #endregion
                #region Width calculation ; Image ; Layout
                // An exception anywhere in measuring or layout abandons the rest of this button's
                // drawing. The label style is still restored afterwards.
                try {
                    iconWidth = 0;
                    iconHeight = 0;
                    buttonWidth = 0;
                    controlButtonStyle = GUI.skin.GetStyle(( button.type == ControlButtonType.Image && button.imageStyle != ControlButtonImageStyle.Separated ) ? "Control Button Image " + ( !button.state ? kConstants.DISABLED : kConstants.ENABLED ) : "Control Button " + typeStr + " " + ( !button.state ? kConstants.DISABLED : kConstants.ENABLED ));
                    #region Width
                    if ( button.hasIcon ) if ( button.type == ControlButtonType.Image ) {
                        icon = ( !button.state ) ? button.iconDisabled : button.iconEnabled;
                        // Image buttons scale the icon to the style's fixed height. For example,
                        // height 40 with a 200x100 icon gives a width of 80.
                        buttonWidth = (int)Mathf.Ceil(iconStyle.fixedHeight * 1.0f * ( icon.width * 1.0f / ( icon.height * 1.0f ) ));
                    } else {
                        icon = ( !button.state ) ? button.iconDisabled : button.iconEnabled;
                        // Text buttons with an icon are the icon's width plus the label's measured
                        // width.
                        buttonWidth = (int)(icon.width + labelStyle.CalcSize(new GUIContent(button.text)).x);
                    } else buttonWidth = (int)labelStyle.CalcSize(new GUIContent(button.text)).x;
                    // Expandable buttons add the expand or collapse icon's width plus the expand
                    // style's horizontal padding and margins.
                    if ( button.expandable ) {
                        buttonWidth += ( !button.expanded ) ? button.iconExpand.width : button.iconCollapse.width;
                        buttonWidth += expandIconStyle.padding.left + expandIconStyle.padding.right;
                        buttonWidth += expandIconStyle.margin.left + expandIconStyle.margin.right;
                    }
                    #endregion
                    #region Layout
                    GUILayout.BeginVertical(String.Empty,controlButtonStyle,GUILayout.Width(buttonWidth));
                    GUILayout.BeginHorizontal();
                    // Fixed buttons get flexible space on both sides, which centres the content in
                    // the set width.
                    if ( button.isFixed ) GUILayout.FlexibleSpace();
                    // In right-to-left layout the content order is mirrored: expand icon, label,
                    // then icon.
                    if ( isRTL ) {
                        if ( button.expandable && button.iconExpand != null && button.iconCollapse != null ) {
                            GUILayout.Box(( !button.expanded ) ? button.iconExpand : button.iconCollapse,expandIconStyle);
                            GUILayout.FlexibleSpace();
                        }
                        if ( button.type != ControlButtonType.Image ) GUILayout.Label(button.text,labelStyle);
                        if ( button.hasIcon ) if ( button.type == ControlButtonType.Image ) {
                            icon = ( !button.state ) ? button.iconDisabled : button.iconEnabled;
                            iconHeight = iconStyle.fixedHeight;
                            iconWidth = iconStyle.fixedHeight * 1.0f * ( icon.width * 1.0f / ( icon.height * 1.0f ) );
                            GUILayout.Box(icon,iconStyle,GUILayout.Width(iconWidth),GUILayout.Height(iconHeight));
                        } else GUILayout.Box(( !button.state ) ? button.iconDisabled : button.iconEnabled,iconStyle);
                    } else {
                        if ( button.hasIcon ) if ( button.type == ControlButtonType.Image ) {
                            icon = ( !button.state ) ? button.iconDisabled : button.iconEnabled;
                            iconHeight = iconStyle.fixedHeight;
                            iconWidth = iconStyle.fixedHeight * 1.0f * ( icon.width * 1.0f / ( icon.height * 1.0f ) );
                            GUILayout.Box(icon,iconStyle,GUILayout.Width(iconWidth),GUILayout.Height(iconHeight));
                        } else GUILayout.Box(( !button.state ) ? button.iconDisabled : button.iconEnabled,iconStyle);
                        if ( button.type != ControlButtonType.Image ) GUILayout.Label(button.text,labelStyle);
                        if ( button.expandable && button.iconExpand != null && button.iconCollapse != null ) {
                            GUILayout.FlexibleSpace();
                            GUILayout.Box(( !button.expanded ) ? button.iconExpand : button.iconCollapse,expandIconStyle);
                        }
                    }
                    if ( button.isFixed ) GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                    // The rect is taken once, on the first repaint, and kept while it differs from
                    // NULLRECT.
                    if ( button.rect == kConstants.NULLRECT && _event.type == EventType.repaint ) button.rect = GUILayoutUtility.GetLastRect();
                    #endregion
                } catch ( Exception ) { }
                #endregion
                #region Restoring label style
                labelStyle.normal.textColor = origLabelColor;
                labelStyle.fontSize = origLabelFontSize;
                #endregion
                #region Actions
                // Hover and clicks need a known rect and no drag-scroll in progress, unless
                // centring.
                if ( button.rect != kConstants.NULLRECT && ( !isScrolling || moveCurrentButtonToCenter ) ) {
                    if ( button.rect.Contains(_event.mousePosition) && isEventOverButtons ) {
                        buttonUnder = button;
                        // A left press records the button and hides the thumbnail. The click fires
                        // only on release over the same button.
                        if ( _event.type == EventType.MouseDown && _event.button == 0 && kGlobals.sceneStarted && !k.drawTool.GetDrawMode() ) {
                            clickedButton = button;
                            HideThumbnail();
                        } else if ( _event.type == EventType.mouseUp && _event.button == 0 && clickedButton == button ) {
                            lastButton = kService.controlButtons.GetCurrentButton();
                            clickedButton = null;
                            HideThumbnail();
                            kService.events.DoControlButtonClick(button,lastButton);
                        }
                    }
                } else clickedButton = null;
                #endregion
            }
        }
        #endregion
    }
    /// <summary>
    /// Lays out the scroll view holding all buttons and flexible space, then, once layout is
    /// settled, measures overflow and updates scrollable and scrollSize.
    /// </summary>
    private void GUIDrawButtons(bool isRTL, Event _event) {
        #region Definitions
        buttons = kControlButtons.buttons;
        spaceLeftStyle = GUI.skin.GetStyle("Control Bar Scroll Space Left");
        spaceRightStyle = GUI.skin.GetStyle("Control Bar Scroll Space Right");
        int i;
        // Cleared on every pass; GUIDrawButton sets it again if the pointer is over a button.
        buttonUnder = null;
        #endregion

        try {
            #region Controlls
            GUILayout.BeginVertical(String.Empty,"Control Bar Buttons");
            scrollPosition = GUILayout.BeginScrollView(scrollPosition,GUIStyle.none,GUIStyle.none);
            GUILayout.BeginHorizontal();
            // Spacers exist only while scrolling, giving room past the first and last buttons.
            if ( scrollable ) GUILayout.Box(String.Empty,spaceLeftStyle);
            if ( isRTL ) {
                GUIDrawFlexibleSpace(isRTL,_event);
                // Right-to-left layout walks the buttons backward with the flexible space first,
                // which mirrors the row.
                for ( i = buttons.Length - 1; i >= 0; i-- ) GUIDrawButton(buttons[i],isRTL,_event);
            } else {
                for ( i = 0; i <= buttons.Length - 1; i++ ) GUIDrawButton(buttons[i],isRTL,_event);
                GUIDrawFlexibleSpace(isRTL,_event);
            }
            if ( scrollable ) GUILayout.Box(String.Empty,spaceRightStyle);
            GUILayout.EndHorizontal();
            #endregion
            #region Overflow calculations
            if ( _event.type == EventType.repaint && guiUpdated ) {
                buttonsEntireRect = GUILayoutUtility.GetLastRect();
                // For example, with a 1024 px screen and 200 px of icons, 824 px are free; a 900
                // px row then scrolls. Spacer widths are subtracted only when they are in the row,
                // so the same content is compared.
                scrollable = ( Screen.width - iconsRect.width < buttonsEntireRect.width - ( !scrollable ? 0 : spaceLeftStyle.fixedWidth + spaceRightStyle.fixedWidth ) );
                scrollSize = buttonsEntireRect.width - Screen.width;
                scrollSize += iconsRect.width;
                if ( scrollSize < 0 ) scrollSize = 0;
                if ( lastScrollable != scrollable ) {
                    lastScrollable = scrollable;
					// When scrolling begins, the offset starts just past the left spacer.
					if ( scrollable ) scrollPosition.x = GetScrollSpaceLeftWidth();
                    // A change in scrollability adds or removes the spacers, so the button rects
                    // are refreshed.
                    kService.controlButtons.UpdateRects();
                }
            }
            #endregion
            GUILayout.EndScrollView();
            GUILayout.EndVertical();
            // The last layout rect here is the enclosing vertical group, which is the visible
            // scroll area.
            if ( _event.type == EventType.repaint ) buttonsScrollRect = GUILayoutUtility.GetLastRect();
        } catch ( Exception ) {  }
    }

    /// <summary>
    /// Draws one icon, captures its rect on the first repaint, and raises a click only when a left
    /// press and release both land inside it.
    /// </summary>
    private void GUIDrawIcon(ControlIconStruct icon,bool isRTL,Event _event) {
        #region Icons
        if ( icon.visible ) {
            try {
                GUILayout.Box(( !icon.state ) ? icon.iconDisabled : icon.iconEnabled,"Control Icon");
                if ( icon.rect == kConstants.NULLRECT && _event.type == EventType.repaint ) icon.rect = GUILayoutUtility.GetLastRect();
            } catch ( Exception ) { }
            if ( icon.rect != kConstants.NULLRECT ) {
                if ( _event.type == EventType.MouseDown && _event.button == 0 && icon.rect.Contains(_event.mousePosition) && kGlobals.sceneStarted && !k.drawTool.GetDrawMode() ) clickedIcon = icon;
                else if ( _event.type == EventType.mouseUp && _event.button == 0 && clickedIcon == icon && icon.rect.Contains(_event.mousePosition) ) {
                    clickedIcon = null;
                    kService.events.DoControlIconClick(icon);
                }
            } else clickedIcon = null;
        }
        #endregion
    }
    /// <summary>
    /// Draws the icons and the logo button, mirrored in right-to-left layout, and captures
    /// iconsRect on repaint. A logo click in a started scene raises the logo event and switches to
    /// full screen.
    /// </summary>
    private void GUIDrawIcons(bool isRTL, Event _event) {
        #region Definitions
        icons = kControlIcons.icons;
        logoStyle = GUI.skin.GetStyle("Control Bar Logo");
        int i;
        #endregion
	
        try {
            #region Controlls
            GUILayout.BeginVertical(String.Empty,"Control Bar Icons");
            GUILayout.BeginHorizontal();
            if ( isRTL ) {
                if ( GUILayout.Button(String.Empty,logoStyle) && kGlobals.sceneStarted ) {
                    k.events.DoLogoClick(true);
                    k.control.SetFullScreen(true);
                    k.events.DoFullScreen(true);
                }
                for ( i = icons.Length - 1; i >= 0; i-- ) GUIDrawIcon(icons[i],isRTL,_event);
            } else {
                for ( i = 0; i <= icons.Length - 1; i++ ) GUIDrawIcon(icons[i],isRTL,_event);
                if ( GUILayout.Button(String.Empty,logoStyle) && kGlobals.sceneStarted ) {
                    k.events.DoLogoClick(true);
                    k.control.SetFullScreen(true);
                    k.events.DoFullScreen(true);
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            if ( _event.type == EventType.repaint ) iconsRect = GUILayoutUtility.GetLastRect();
            #endregion
        } catch ( Exception ) { }
    }
    
    /// <summary>
    /// Draws edge shadows that signal hidden buttons. Each shadow fades in over its own width as
    /// the scroll leaves the near limit, and is fully opaque past that width.
    /// </summary>
    private void GUIDrawScrollShadows(bool isRTL, Event _event) {
        leftShadowStyle = GUI.skin.GetStyle("Control Bar Shadow Left");
        rightShadowStyle = GUI.skin.GetStyle("Control Bar Shadow Right");
        scrollSpaceLeftStyle = GUI.skin.GetStyle("Control Bar Scroll Space Left");
        scrollSpaceRightStyle = GUI.skin.GetStyle("Control Bar Scroll Space Right");
        scrollShadowOrigAlpha = GUI.color.a;
        scrollShadowMin = (int)scrollSpaceLeftStyle.fixedWidth;
        // The scroll offset at which the right end of the row is reached: row width minus visible
        // width minus the right spacer.
        scrollShadowMax = (int)( buttonsEntireRect.width - buttonsScrollRect.width - scrollSpaceRightStyle.fixedWidth );
        if ( isRTL ) {
            if ( scrollPosition.x > scrollShadowMin ) {
                GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,( scrollPosition.x >= ( scrollShadowMin + leftShadowStyle.fixedWidth ) ) ? 1 : kUtils.NormalizeMinMax(scrollPosition.x - scrollShadowMin,0,leftShadowStyle.fixedWidth));
                // In right-to-left layout the left shadow starts at the icons' right edge and the
                // right shadow sits at the screen edge.
                GUI.Box(new Rect(iconsRect.x + iconsRect.width,barRect.y,leftShadowStyle.fixedWidth,barRect.height),String.Empty,leftShadowStyle);
                isLeftShadowVisible = true;
            } else isLeftShadowVisible = false;
            if ( scrollPosition.x < scrollShadowMax ) {
                GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,( scrollPosition.x <= ( scrollShadowMax - rightShadowStyle.fixedWidth ) ) ? 1 : kUtils.NormalizeMinMax(scrollShadowMax - scrollPosition.x,0,rightShadowStyle.fixedWidth));
                GUI.Box(new Rect(Screen.width - rightShadowStyle.fixedWidth,barRect.y,rightShadowStyle.fixedWidth,barRect.height),String.Empty,rightShadowStyle);
                isRightShadowVisible = true;
            } else isRightShadowVisible = false;
        } else {
            if ( scrollPosition.x > scrollShadowMin ) {
                GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,( scrollPosition.x >= ( scrollShadowMin + leftShadowStyle.fixedWidth ) ) ? 1 : kUtils.NormalizeMinMax(scrollPosition.x - scrollShadowMin,0,leftShadowStyle.fixedWidth));
                GUI.Box(new Rect(barRect.x,barRect.y,leftShadowStyle.fixedWidth,barRect.height),String.Empty,leftShadowStyle);
                isLeftShadowVisible = true;
            } else isLeftShadowVisible = false;
            if ( scrollPosition.x < scrollShadowMax ) {
                GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,( scrollPosition.x <= ( scrollShadowMax - rightShadowStyle.fixedWidth ) ) ? 1 : kUtils.NormalizeMinMax(scrollShadowMax - scrollPosition.x,0,rightShadowStyle.fixedWidth));
                // In left-to-right layout the right shadow sits just before the icons.
                GUI.Box(new Rect(iconsRect.x - rightShadowStyle.fixedWidth,barRect.y,rightShadowStyle.fixedWidth,barRect.height),String.Empty,rightShadowStyle);
                isRightShadowVisible = true;
            } else isRightShadowVisible = false;
        }
        // Restores the GUI alpha so later drawing is not faded.
        GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,scrollShadowOrigAlpha);
    }

    /// <summary>
    /// Fills leftover row width with a flexible space and paints it on repaint when it has width.
    /// The variant without a line is used when the last button is an image in Normal or None style.
    /// </summary>
    private void GUIDrawFlexibleSpace(bool isRTL, Event _event) {
        try {
            GUILayout.FlexibleSpace();
            if ( _event.type == EventType.repaint ) {
                flexibleRect = GUILayoutUtility.GetLastRect();
                if ( flexibleRect.width > 0 ) {
                    if ( kControlButtons.buttons[kControlButtons.buttons.Length-1].type == ControlButtonType.Image)
                        if ( kControlButtons.buttons[kControlButtons.buttons.Length-1].imageStyle == ControlButtonImageStyle.Normal || kControlButtons.buttons[kControlButtons.buttons.Length-1].imageStyle == ControlButtonImageStyle.None )
                            { GUI.Box(flexibleRect,String.Empty,"Control Bar Flexible Space Without Line"); return; }
                    GUI.Box(flexibleRect,String.Empty,"Control Bar Flexible Space");
                }
            }
        } catch ( Exception ) {
        }
    }

    /// <summary>
    /// Resets every scroll, animation, hover and click field and returns the bar to Closed. Awake
    /// also uses it as the starting state.
    /// </summary>
    public override void OnDisable() {
        ResetThumbnailTimer();
        isScrolling = false;
        isDragged = false;
        scrollable = false;
        lastScrollable = false;
        desiredScrollX = 0;
        currentScrollX = 0;
        fromPositionY = 0;
        toPositionY = 0;
        currentPositionY = 0;
        smoothTime = 0;
        scrollPosition = Vector2.zero;
        lastRTL = false;
        lastSkin = null;
        isLeftShadowVisible = false;
        isRightShadowVisible = false;
        isEventOverButtons = false;
        clickedButton = null;
        clickedIcon = null;
        buttonUnder = null;
        lastButtonUnder = null;
        barState = ControlBarState.Closed;
        guiUpdated = false;
        resetScrollPosition = false;
    }

    /// <summary>
    /// A click anywhere hides the thumbnail.
    /// </summary>
    public override void OnClickedAnywhere(object[] @params) {
        HideThumbnail();
    }
    /// <summary>
    /// Size or orientation changes hide the thumbnail and refresh icon rects.
    /// </summary>
    public override void OnScreenResize(object[] @params) {
        if ( initialized ) {
            HideThumbnail();
            k.controlIcons.UpdateRects();
        }
    }
    public override void OnScreenOrientationChanged(object[] @params) {
        if ( initialized ) {
            HideThumbnail();
            k.controlIcons.UpdateRects();
        }
    }
    /// <summary>
    /// A thumbnail being shown cancels any pending button press and restarts the hover timer.
    /// </summary>
    public override void OnThumbnailShow(object[] @params) {
        clickedButton = null;
        ResetThumbnailTimer();
    }
    public override void Main() {}

}
