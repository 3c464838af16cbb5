/*
 * Screen-anchored GUI window that keeps its position, size, alignment and offsets in public fields
 * and animates show and hide with a fade and scale popup. Each Update compares those fields with
 * cached "last" copies and reapplies changes through SetPosition, SetSize, SetAlign or SetOffset.
 * It also realigns after a screen size or orientation change. windowRect is the drawn rectangle:
 * UpdateWindowRect copies the fields into it, and UpdateProperties copies it back after
 * KeepOnScreen clamps it. Show and Hide set a fading state that Update lerps, and a finished
 * fade-out calls HideImmediate to disable the component and raise the hide event. Awake records
 * the starting enabled state and disables the window, and Initialize later shows it if it began
 * enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/CustomWindow")]
public class kCustomWindow : kGUIBase {

	[HideInInspector]
	public string id;

	[HideInInspector]
	public int internalId;

	[HideInInspector]
	public int depth;

	/// <summary>
	/// When true, Update skips the left/top change check and instead realigns every frame;
	/// OnDisable clears it.
	/// </summary>
	[HideInInspector]
	public bool isDragged;

	public int left;
	public int top;

	public int width;
	public int height;

	public HorizontalAlign horizontalAlign;
	public VerticalAlign verticalAlign;

	public int horizontalOffset;
	public int verticalOffset;

	/// <summary>
	/// popupScale is the scale a hidden window shrinks to and a shown one grows from. popupSpeed
	/// multiplies Time.deltaTime as the lerp factor, so at 15 and 60 fps each frame closes a
	/// quarter of the remaining gap.
	/// </summary>
	public float popupScale;
	public float popupSpeed;

	public bool draggable;

	protected float currentAlpha;
	protected float currentScale;

	protected GUIFadingState fadingState;

	/// <summary>
	/// Screen edge that KeepOnScreen last pinned the window to; StickToScreen reads it and
	/// AlignToScreen clears it for any axis with an alignment.
	/// </summary>
	protected HorizontalStick horizontalStick;
	protected VerticalStick verticalStick;

	protected bool isMoved;

	/// <summary>
	/// Values as last applied; Update compares them with the public fields to detect edits made
	/// from the inspector or other scripts.
	/// </summary>
	protected float lastLeft;
	protected float lastTop;

	protected float lastWidth;
	protected float lastHeight;

	protected HorizontalAlign lastHorizontalAlign;
	protected VerticalAlign lastVerticalAlign;

	protected float lastHorizontalOffset;
	protected float lastVerticalOffset;

	protected int lastScreenWidth;
	protected int lastScreenHeight;

	protected ScreenOrientation lastOrientation;

	/// <summary>
	/// Enabled state captured in Awake before it disables the component, so Initialize knows
	/// whether to show the window.
	/// </summary>
	protected bool origEnabled;

	protected Rect windowRect;
	protected Vector2 pivotPoint;

	/// <summary>
	/// Chosen by Hide; when false, the finished fade-out leaves the component enabled but fully
	/// transparent.
	/// </summary>
	protected bool disableAfterHide;
	protected bool closedWithButton;

	/// <summary>
	/// Unscaled size and offsets that SkinSizeMultiply scales from, so repeated calls do not
	/// compound.
	/// </summary>
	protected int origWidth;
	protected int origHeight;

	protected int origHorizontalOffset;
	protected int origVerticalOffset;

	protected bool popupOnShow;

	/// <summary>
	/// Set when Show is called on an already visible window with popupOnShow; UpdatePendingShow
	/// shows it again after the hide finishes.
	/// </summary>
	protected bool pendingShow;
	protected float pendingShowTimer;

	/// <summary>
	/// Awake overwrites every last* value from the serialized fields, so these initial values only
	/// matter before Awake runs.
	/// </summary>
	public kCustomWindow() {
		id = string.Empty;
		internalId = -1;

		left = 10;
		top = 10;

		width = 200;
		height = 200;

		horizontalAlign = HorizontalAlign.Left;
		verticalAlign = VerticalAlign.Top;

		horizontalOffset = 21;
		verticalOffset = 10;

		popupScale = 0.8f;
		popupSpeed = 15f;

		draggable = true;

		currentAlpha = 1f;
		currentScale = 1f;

		fadingState = GUIFadingState.None;

		horizontalStick = HorizontalStick.None;
		verticalStick = VerticalStick.None;

		lastLeft = 10;
		lastTop = 10;

		lastWidth = 200;
		lastHeight = 250;

		lastHorizontalAlign = HorizontalAlign.Left;
		lastVerticalAlign = VerticalAlign.Top;

		lastHorizontalOffset = 10;
		lastVerticalOffset = 10;

		windowRect = kConstants.NULLRECT;
		pivotPoint = Vector2.zero;

		disableAfterHide = true;
		closedWithButton = true;
	}

	public override void Awake() {
		origEnabled = enabled;

		origWidth = width;
		origHeight = height;

		origHorizontalOffset = horizontalOffset;
		origVerticalOffset = verticalOffset;

		lastLeft = left;
		lastTop = top;

		lastWidth = width;
		lastHeight = height;

		lastHorizontalAlign = horizontalAlign;
		lastVerticalAlign = verticalAlign;

		lastHorizontalOffset = horizontalOffset;
		lastVerticalOffset = verticalOffset;

		lastOrientation = Screen.orientation;

		currentAlpha = IsForceHidden() ? 0f : 1f;
		currentScale = 1f;

		UpdateWindowRect();

		// The window starts disabled; Initialize calls Show if origEnabled was true.
		SetEnabled( false );
	}

	/// <summary>
	/// Also updates origWidth so a later SkinSizeMultiply scales from the new width.
	/// </summary>
	public override void SetWidth( int _width ) {
		origWidth = _width;
		width = _width;
	}

	/// <summary>
	/// Waits until no fade is running, arms a timer 0.1 s ahead, then shows. Example: a fade-out
	/// finishing at t=5.0 sets the timer to 5.1, and Show runs on the first frame after 5.1.
	/// </summary>
	public override void UpdatePendingShow() {
		if( pendingShow ) {
			if( fadingState == GUIFadingState.None && pendingShowTimer == 0 ) {
				pendingShowTimer = Time.time + 0.1f;
			}

			if( pendingShowTimer > 0 && Time.time > pendingShowTimer ) {
				Show();

				pendingShow = false;
				pendingShowTimer = 0;
			}
		}
	}

	public override void Update() {
		if( initialized ) {
			// Unchanged screen and no drag means only left/top edits need applying; otherwise the
			// new screen size is recorded and the window is realigned.
			if( kScreen.rect.width == lastScreenWidth && kScreen.rect.height == lastScreenHeight && lastOrientation == Screen.orientation && !isDragged ) {
				if( lastLeft != left ) {
					SetPosition( left, top );
				}

				if( lastTop != top ) {
					SetPosition( left, top );
				}
			} else {
				lastScreenWidth = kScreen.rect.width;
				lastScreenHeight = kScreen.rect.height;

				lastOrientation = Screen.orientation;

				AlignToScreen();
			}

			if( lastWidth != width ) {
				SetSize( width, height );
			}

			if( lastHeight != height ) {
				SetSize( width, height );
			}

			if( lastHorizontalAlign != horizontalAlign ) {
				SetAlign( horizontalAlign, verticalAlign );
			}

			if( lastVerticalAlign != verticalAlign ) {
				SetAlign( horizontalAlign, verticalAlign );
			}

			if( lastHorizontalOffset != horizontalOffset ) {
				SetOffset( horizontalOffset, verticalOffset );
			}

			if( lastVerticalOffset != verticalOffset ) {
				SetOffset( horizontalOffset, verticalOffset );
			}

			//animation
			if( fadingState != GUIFadingState.None ) {
				// Alpha and scale approach their targets exponentially and snap once within 0.02.
				// While force-hidden, alpha stays 0, so a fade-in remains FadingIn until the
				// window is no longer hidden.
				switch( fadingState ) {
				case GUIFadingState.FadingIn:
					currentAlpha = IsForceHidden() ? 0f : Mathf.Lerp( currentAlpha, 1f, Time.deltaTime * popupSpeed );
					currentScale = Mathf.Lerp( currentScale, 1f, Time.deltaTime * popupSpeed );

					if( currentAlpha > 0.98f && Mathf.Abs( 1f - currentScale ) < 0.02f ) {
						fadingState = GUIFadingState.None;

						currentAlpha = IsForceHidden() ? 0f : 1f;
						currentScale = 1f;
					}
					break;
				case GUIFadingState.FadingOut:
					currentAlpha = IsForceHidden() ? 0f : Mathf.Lerp( currentAlpha, 0f, Time.deltaTime * popupSpeed );
					currentScale = Mathf.Lerp( currentScale, popupScale, Time.deltaTime * popupSpeed );

					if( currentAlpha < 0.02f && Mathf.Abs( popupScale - currentScale ) < 0.02f ) {
						fadingState = GUIFadingState.None;

						currentAlpha = 0f;
						currentScale = popupScale;

						// Disables the component only if the Hide call asked for it.
						HideImmediate();
					}
					break;
				}
			}
		}
	}

	protected override bool IsForceHidden() {
		var result = kGlobals.vr;

		// hide in VR and while a screenshot is being taken
		return result || ( k.screenshotTool != null && k.screenshotTool.IsScreenshotInProgress() );
	}

	public override void Initialize() {
		base.Initialize();

		// Guarded by initialized, so alignment and the first Show run once; the base class's
		// Initialize still runs on every call.
		if( !initialized ) {
			AlignToScreen();

			if( origEnabled ) {
				Show();
			}

			initialized = true;
		}
	}

	public override void Show() {
		// Starts a fade-in when the window is disabled, fading out or fully transparent, beginning
		// from alpha 0 at popupScale around the rect's centre.
		if( !enabled || fadingState == GUIFadingState.FadingOut || currentAlpha == 0 ) {
			UpdateWindowRect();

			currentAlpha = 0f;
			currentScale = popupScale;

			SetEnabled( true );
			pivotPoint = CalcPivotPoint();

			fadingState = GUIFadingState.FadingIn;

			k.events.DoWindowShow( this );
		} else if( popupOnShow ) {
			Hide();

			pendingShow = true;
		}
	}

	public override void Hide() {
		var closedWithButton = true;

		// Passes true as the disable-after-hide flag and false as the closed-with-button flag.
		Hide( closedWithButton, false );
	}

	public override void Hide( bool _disableAfterHide, bool _closedWithButton ) {
		// Ignored on a disabled window; the flags are kept for HideImmediate and its hide event.
		if( enabled ) {
			disableAfterHide = _disableAfterHide;
			closedWithButton = _closedWithButton;

			UpdateWindowRect();
			pivotPoint = CalcPivotPoint();

			fadingState = GUIFadingState.FadingOut;
		}
	}

	public override bool IsClosing() {
		var disableAfterHide = true;

		// True only while fading out toward a disable, not during a fade-out that keeps the
		// component enabled.
		return fadingState == GUIFadingState.FadingOut && this.disableAfterHide == disableAfterHide;
	}

	public override void HideImmediate( bool _disableAfterHide ) {
		if( _disableAfterHide ) {
			SetEnabled( false );

			k.events.DoWindowHide( this, closedWithButton );
		}
	}

	public override void HideImmediate() {
		HideImmediate( disableAfterHide );
	}

	/// <summary>
	/// Derives left/top from alignment and offsets through kScreen.rect helpers; an axis set to
	/// None keeps its coordinate. Centred horizontal placement is clamped between the screen's left
	/// edge and left+width minus the window width.
	/// </summary>
	public override void AlignToScreen() {
		switch( horizontalAlign ) {
		case HorizontalAlign.Left:
			left = kScreen.rect.Left( horizontalOffset );
			break;
		case HorizontalAlign.Center:
			left = Mathf.Clamp( kScreen.rect.HorzCenter( width ), kScreen.rect.left, kScreen.rect.left + kScreen.rect.width - width );
			break;
		case HorizontalAlign.Right:
			left = kScreen.rect.Right( width + horizontalOffset );
			break;
		}

		if( horizontalAlign != HorizontalAlign.None ) {
			horizontalStick = HorizontalStick.None;
		}

		switch( verticalAlign ) {
		case VerticalAlign.Top:
			top = kScreen.rect.Top( verticalOffset );
			break;
		case VerticalAlign.Center:
			top = kScreen.rect.VertCenter( height );
			break;
		case VerticalAlign.Bottom:
			top = kScreen.rect.Bottom( height + verticalOffset );
			break;
		}

		if( verticalAlign != VerticalAlign.None ) {
			verticalStick = VerticalStick.None;
		}

		// Recording these stops Update from treating the realigned position as a user edit.
		lastLeft = left;
		lastTop = top;

		UpdateWindowRect();
	}

	public override void SetVisible( bool visible ) {
		SetEnabled( visible );
	}

	public override bool GetVisible() {
		return enabled;
	}

	public override void SetPosition( int newLeft, int newTop ) {
		left = newLeft;
		top = newTop;

		// Moving clears both alignments, so the AlignToScreen call below leaves the clamped
		// coordinates alone and only resyncs last* values and windowRect.
		SetMoved( true );

		UpdateWindowRect();
		KeepOnScreen();

		AlignToScreen();
	}

	public override void SetSize( int newWidth, int newHeight ) {
		if( newWidth < kConstants.WINDOW_MINIMUM_WIDTH ) {
			newWidth = kConstants.WINDOW_MINIMUM_WIDTH;
		}

		if( newHeight < kConstants.WINDOW_MINIMUM_HEIGHT ) {
			newHeight = kConstants.WINDOW_MINIMUM_HEIGHT;
		}

		// When the gap on the left exceeds the gap on the right, left shifts by the growth so the
		// right edge stays put. Example: Screen.width 1000, left 700, width 200 growing to 300
		// gives left 600, keeping the right edge at 900.
		if( left > Screen.width - width - left ) {
			left -= newWidth - width;
		}

		if( top > Screen.height - height - top ) {
			top -= newHeight - height;
		}

		width = newWidth;
		height = newHeight;

		UpdateWindowRect();
		KeepOnScreen();

		// Reapplies any alignment, which can override the shift above.
		AlignToScreen();
	}

	public override void SetAlign( HorizontalAlign newHorzAlign, VerticalAlign newVertAlign ) {
		horizontalAlign = newHorzAlign;
		verticalAlign = newVertAlign;

		SetMoved( false );

		AlignToScreen();

		lastHorizontalAlign = horizontalAlign;
		lastVerticalAlign = verticalAlign;
	}

	public override void SetOffset( int newHorzOffset, int newVertOffset ) {
		// Negative offsets become 0. AlignToScreen is not called here, so an aligned window keeps
		// its current left/top until the next realign.
		if( newHorzOffset < 0 ) {
			newHorzOffset = 0;
		}

		if( newVertOffset < 0 ) {
			newVertOffset = 0;
		}

		horizontalOffset = newHorzOffset;
		verticalOffset = newVertOffset;

		KeepOnScreen();

		lastHorizontalOffset = horizontalOffset;
		lastVerticalOffset = verticalOffset;
	}

	public override bool IsMouseOverWindow() {
		var result = enabled;

		if( result ) {
			// Input.mousePosition goes through kUtils.ReverseY before the rect test; false
			// whenever the component is disabled.
			var mousePos = kUtils.ReverseY( Input.mousePosition );
			result = windowRect.Contains( mousePos );
		}

		return result;
	}

	public override bool IsTouchOverWindow() {
		var result = enabled;

		if( result ) {
			// False with no touches; otherwise only the most recent touch, at index touchCount-1,
			// is tested.
			result = Input.touchCount > 0;
		}

		if( result ) {
			var mousePos = kUtils.ReverseY( Input.GetTouch( Input.touchCount - 1 ).position );
			result = windowRect.Contains( mousePos );
		}

		return result;
	}

	public override Rect GetWindowRect() {
		return windowRect;
	}

	public override GUIFadingState GetFadingState() {
		return fadingState;
	}

	/// <summary>
	/// Example: origWidth 200 at skinSize 1.5 gives width 300. last* values are set too, so Update
	/// does not treat the change as an edit and call SetSize.
	/// </summary>
	public override void SkinSizeMultiply() {
		width = (int) ( origWidth * kGlobals.skinSize );
		windowRect.width = origWidth * kGlobals.skinSize;
		this.lastWidth = origWidth * kGlobals.skinSize;

		height = (int) ( origHeight * kGlobals.skinSize );
		windowRect.height = origHeight * kGlobals.skinSize;
		this.lastHeight = origHeight * kGlobals.skinSize;

		horizontalOffset = (int) ( origHorizontalOffset * kGlobals.skinSize );
		verticalOffset = (int) ( origVerticalOffset * kGlobals.skinSize );
	}

	protected override void SetMoved( bool moved ) {
		// A moved window loses both alignments, and their last copies are synced so Update does
		// not restore the old alignment.
		if( moved ) {
			horizontalAlign = HorizontalAlign.None;
			verticalAlign = VerticalAlign.None;

			lastHorizontalAlign = horizontalAlign;
			lastVerticalAlign = verticalAlign;
		}

		isMoved = moved;
	}

	protected override void UpdateProperties() {
		// Copies the clamped rect back into the int fields, truncating fractions, and marks it as
		// applied.
		left = (int) windowRect.x;
		top = (int) windowRect.y;

		width = (int) windowRect.width;
		height = (int) windowRect.height;

		lastLeft = left;
		lastTop = top;

		lastWidth = width;
		lastHeight = height;
	}

	protected override void UpdateWindowRect() {
		windowRect.x = left;
		windowRect.y = top;

		windowRect.width = width;
		windowRect.height = height;
	}

	protected override void StickToScreen() {
		if( horizontalStick == HorizontalStick.Left ) {
			windowRect.x = kScreen.rect.left;
		} else if( horizontalStick == HorizontalStick.Right ) {
			windowRect.x = kScreen.rect.right - windowRect.width;
		}

		if( verticalStick == VerticalStick.Top ) {
			windowRect.y = kScreen.rect.top;
		} else if( verticalStick == VerticalStick.Bottom ) {
			windowRect.y = kScreen.rect.bottom - windowRect.height;
		}
	}

	/// <summary>
	/// Within the offset of an edge, the window snaps flush to that edge rather than to the offset.
	/// Example: offset 21, screen left 0, x 15 gives x 0 and a Left stick.
	/// </summary>
	protected override void KeepOnScreen() {
		if( windowRect.x < kScreen.rect.left + horizontalOffset ) {
			windowRect.x = kScreen.rect.left;

			horizontalStick = HorizontalStick.Left;
		} else if( windowRect.x + windowRect.width > kScreen.rect.right - horizontalOffset ) {
			windowRect.x = kScreen.rect.right - windowRect.width;

			horizontalStick = HorizontalStick.Right;
		} else {
			horizontalStick = HorizontalStick.None;
		}

		if( windowRect.y < kScreen.rect.top + verticalOffset ) {
			windowRect.y = kScreen.rect.top;

			verticalStick = VerticalStick.Top;
		} else if( windowRect.y + windowRect.height > kScreen.rect.bottom - verticalOffset ) {
			windowRect.y = kScreen.rect.bottom - windowRect.height;

			verticalStick = VerticalStick.Bottom;
		} else {
			verticalStick = VerticalStick.None;
		}

		UpdateProperties();
	}

	protected override Vector2 CalcPivotPoint() {
		// Centre of windowRect, used as the pivot while the window scales during a fade.
		return new Vector2( windowRect.x + windowRect.width * 0.5f, windowRect.y + windowRect.height * 0.5f );
	}

	/// <summary>
	/// Waits for the end of the frame, then snaps alpha to 0 or 1, which also cuts short any alpha
	/// fade in progress.
	/// </summary>
	public override IEnumerator CheckIfForceHidden() {
		yield return new WaitForEndOfFrame();
		currentAlpha = IsForceHidden() ? 0f : 1f;
	}

	public override void SetPopupOnShow( object[] @params ) {
		// Reads only the first element, so the array needs at least one boxed bool.
		bool popupOnShow = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean( @params[0] );

		SetPopupOnShow( popupOnShow );
	}

	public override void SetPopupOnShow( bool _popupOnShow ) {
		popupOnShow = _popupOnShow;
	}

	public override void OnDisable() {
		isDragged = false;

		// Tells the input component dragging has stopped, when one exists.
		if( k.input != null ) {
			k.input.SetGUIDragging( false );
		}

		horizontalStick = HorizontalStick.None;
		verticalStick = VerticalStick.None;

		// Cancels any running fade and restores full scale, so a later Show starts clean.
		fadingState = GUIFadingState.None;

		currentAlpha = IsForceHidden() ? 0f : 1f;
		currentScale = 1f;
	}

	public override void OnLanguageChanged( object[] @params ) {
		// Defers the force-hidden check to the end of the frame through CheckIfForceHidden.
		StartCoroutine_Auto( CheckIfForceHidden() );
	}

	public override void Main() {}

}
