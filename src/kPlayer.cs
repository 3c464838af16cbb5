/*
 * On-screen player bar drawn with immediate-mode GUI. It tracks a playback state (downloading,
 * paused, playing), a time and a length, and hides itself after uptime seconds. Update advances
 * the hide timer only while the game runs, the bar is not fading, it is playing or paused with
 * hideWhenPaused set, and the mouse is outside it; a Fire1 press brings it back. OnGUI sets skin,
 * alpha and scale and draws the window. WindowFunc then lays out Content inside a "Player Content"
 * row and records GUI.changed. Content, Rewind and DoButtonClick do nothing here.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Player")]
public class kPlayer : kCustomWindow
{
	//==============================
	// PUBLIC VARIABLES
	//==============================
	public bool fixedHeight = true;
	public bool hideWhenPaused = false;
	public bool showLabel = true;
	public bool showButton = true;

	public float uptime = 2f;

	//==============================
	// PROTECTED VARIABLES
	//==============================
	protected PlayerState state = PlayerState.Downloading;
	protected float currentTime;
	protected float startTime;
	protected bool isGUIChanged;

	protected float time;
	protected float lastTime;

	protected float length = 1f;
	protected float lastLength = 1f;

	protected bool lastFixedHeight;
	protected bool lastHideWhenPaused;

	protected Rect clickRect = kConstants.NULLRECT;
	protected Rect contentRect = kConstants.NULLRECT;

	protected PlayerState stateOnFocusLost = PlayerState.Paused;
	//==============================



	//==============================
	// CONSTRUCTOR
	//==============================
	public kPlayer()
	{

	}
	//==============================



	//==============================
	// INHERITED FUNCTIONS
	//==============================
	override public void Awake()
	{
		base.Awake();
	}

	override public void Reset()
	{
		width = (int)(400 * kGlobals.skinSize);
		height = (int)(45 * kGlobals.skinSize);
		draggable = false;
		horizontalAlign = HorizontalAlign.Center;
		verticalAlign = VerticalAlign.Bottom;
		horizontalOffset = (int)(5 * kGlobals.skinSize);
		verticalOffset = (int)(5 * kGlobals.skinSize);
	}

	override public void Update()
	{
		// Check for fixed height
		if(lastFixedHeight != fixedHeight)
		{
			// Re-running SetSize with the current size either takes the height from the skin or
			// releases it; lastFixedHeight makes this happen once per toggle.
			SetSize(width, height);
			lastFixedHeight = fixedHeight;
		}

		// Update timer, and auto-hide if uptime has been exceeded
		if(Time.timeScale > 0 && uptime > 0 && fadingState == GUIFadingState.None &&
			(state == PlayerState.Playing || (state == PlayerState.Paused && hideWhenPaused) ) )
		{
			// Input.mousePosition counts y from the bottom while windowRect uses GUI space from
			// the top, hence ReverseY; hovering keeps resetting the timer so the bar stays up.
			if(!windowRect.Contains(kUtils.ReverseY(Input.mousePosition))) // Counter-act OnGUI space
			{
				// startTime is always 0 after ResetUptimeTimer, so the difference is the
				// accumulated time; with uptime 2 and 0.016 s frames the bar hides after about 125
				// frames outside it.
				currentTime += Time.deltaTime;
				if(currentTime - startTime >= uptime)
				{
					// The component stays enabled so Update keeps running and a later click can
					// restore it.
					HideAndKeepEnabled();
				}
			}
			else
			{
				ResetUptimeTimer();
			}
		}

		// Any Fire1 press restores visibility unless the window is set to disable after hiding.
		if(Input.GetButtonDown("Fire1") && !disableAfterHide) { ResetVisibility(); }

		base.Update();
	}

	override public void Show()
	{
		ResetUptimeTimer();
		base.Show();
	}

	override public void HideAndDisable()
	{
		Hide(true, false);
	}

	override public void HideAndKeepEnabled()
	{
		Hide(false, false);
	}

	override public void ResetPlayer()
	{
		ResetUptimeTimer();
		time = 0;
		lastTime = 0;
		// Length drops to 0 here although its field starts at 1; OnEnable calls this, so every
		// enable starts from an empty, downloading player.
		length = 0;
		lastLength = 0;
		isGUIChanged = false;

		state = PlayerState.Downloading;
	}

	override public void SetSize(int newWidth, int newHeight)
	{
		if(fixedHeight)
		{
			try
			{
				// If the skin or its "Player" style cannot be read, the caller's height is kept.
				newHeight = (int)(kService.skinManager.GetCurrentGUISkin().GetStyle("Player").fixedHeight);
			}
			catch(Exception) { /* Do nothing */ }
		}

		// Minimums scale with skinSize, so with skinSize 2 both minimum width and height double
		// before clamping.
		if(newWidth < kConstants.PLAYER_MINIMUM_WIDTH * kGlobals.skinSize)
		{ newWidth = (int)(kConstants.PLAYER_MINIMUM_WIDTH * kGlobals.skinSize); }

		if(newHeight < kConstants.PLAYER_MINIMUM_HEIGHT * kGlobals.skinSize)
		{ newHeight = (int)(kConstants.PLAYER_MINIMUM_HEIGHT * kGlobals.skinSize); }

		width = newWidth;
		height = newHeight;
		// The rect is rebuilt before KeepOnScreen and AlignToScreen so both work on the new size.
		UpdateWindowRect();

		KeepOnScreen();
		AlignToScreen();
	}

	override public void Play()
	{
		SetState(PlayerState.Playing);
	}

	override protected void UnmuteSound()
	{
		// Volume is raised to 0.25 only when it is exactly 0; any other level is left alone.
		if(kGlobals.volume == 0) { k.control.SetVolume(0.25f); }
	}

	override public void Pause()
	{
		SetState(PlayerState.Paused);
	}

	override public void Rewind() { }

	override public void Stop()
	{
		// Stopping is a pause followed by a rewind; Rewind does nothing here, so a plain kPlayer
		// just pauses.
		Pause();
		Rewind();
	}

	override public PlayerState GetState() { return state; }

	override public void ResetUptimeTimer()
	{
		startTime = 0;
		currentTime = 0;
	}

	override public void SetTime(float _time)
	{
		time = _time;
		lastTime = _time;
	}
	
	override public float GetTime() { return time; }

	override public float GetLength() { return length; }

	override public bool IsPlaying() { return ( state == PlayerState.Playing ); }
	override public bool IsPaused() { return ( state == PlayerState.Paused ); }
	override public bool IsDownloading() { return ( state == PlayerState.Downloading ); }
	override public bool IsGUIChanged() { return ( isGUIChanged ); }

	/// <summary>
	/// Opaque only at full alpha; any value below 1.0, such as mid-fade, counts as transparent.
	/// </summary>
	override public bool IsOpaque() { return !( currentAlpha < 1.0f ); }

	override public void ResetVisibility()
	{
		// A fade-in starts only when the bar is not fully opaque, but the hide timer is reset
		// either way.
		if(!IsOpaque())
		{ fadingState = GUIFadingState.FadingIn; }

		ResetUptimeTimer();
	}

	override public void SkinSizeMultiply()
	{
		// Sizes are rebuilt from the original sizes, so repeated skin changes do not compound;
		// origWidth 400 with skinSize 1.5 gives 600.
		height = (int)(origHeight * kGlobals.skinSize);
		width = (int)(origWidth * kGlobals.skinSize);
		SetSize(width, height);
	}

	override public void SetState(PlayerState _state) { state = _state; }
	override protected void SetLength(float _length) { length = _length; lastLength = length; }

	override protected GUIStyle GetCurrentButtonStyle(bool isRTL)
	{
		GUIStyle temp = GUIStyle.none;

		// The button shows the action available: paused shows play, playing shows pause; an
		// unlisted state gets GUIStyle.none.
		switch(state)
		{
			case(PlayerState.Downloading):
				temp = GUI.skin.GetStyle("Player Button Download");
				break;
			case(PlayerState.Paused):
				temp = GUI.skin.GetStyle("Player Button Play");
				break;
			case(PlayerState.Playing):
				temp = GUI.skin.GetStyle("Player Button Pause");
				break;
			default:
				break;
		}

		return temp;
	}

	override protected string FormatTime(float _time)
	{
		// Time is scaled to hundredths; 125.7 s gives 12570, minutes floor(12570/6000)=2, seconds
		// floor(570/100)=5, formatted "2:05".
		float temp = _time*100;

		float minutes = Mathf.Floor(temp/6000);
		float seconds = Mathf.Floor((temp%6000)/100);

		return String.Format("{0:0}:{1:00}", minutes, seconds);
	}
	
	override protected void UpdateWindowRect()
	{
		base.UpdateWindowRect();

		// The click rect spans the full screen width at the window's vertical band.
		clickRect = new Rect((float)(kScreen.rect.left), windowRect.y, (float)(kScreen.rect.width), windowRect.height);
	}

	override public void OnGUI()
	{
		if(initialized)
		{
			// Making sure we are using player's skin
			GUI.skin = kService.skinManager.GetCurrentGUISkin();

			// Refresh depth
			GUI.depth = depth;

			// Apply current alpha
			float alpha = currentAlpha;
			Color fadedColor = GUI.color;
			fadedColor.a = alpha;
			GUI.color = fadedColor;

			// Apply scaling and pivot options
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, pivotPoint);

			// Prevent window from going outside of screen
			StickToScreen();

			// Get normal guistyle
			GUIStyle style = GUI.skin.GetStyle("Player");

			// Dynamically modified style whether fixedHeight is true or false
			GUIStyle usedStyle = new GUIStyle(style);
			// The skin style is copied before its fixed height is cleared, so the shared skin is
			// not altered; with fixedHeight off the window takes windowRect's height.
			usedStyle.fixedHeight = 0;

			windowRect = GUI.Window(internalId, windowRect, WindowFunc, String.Empty, (!fixedHeight ? usedStyle : style) );

			// While fading out, hovering the window cancels the fade by restoring visibility.
			if(fadingState == GUIFadingState.FadingOut && !disableAfterHide && windowRect.Contains(Event.current.mousePosition)) { ResetVisibility(); }
			KeepOnScreen();

			// Release mouse events on EventType.Repaint
			if(Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
			{
				// Mouse and key events over the window are consumed so they do not reach GUI drawn
				// beneath; layout and repaint pass through untouched.
				if(windowRect.Contains(Event.current.mousePosition))
				{
					Event.current.Use();
				}
			}

			// Restore old color
			alpha = 1.0f;
			Color restoredColor = GUI.color;
			restoredColor.a = alpha;
			// Alpha is reset to 1 so GUI drawn later in the frame is not faded.
			GUI.color = restoredColor;
		}
	}

	override protected void WindowFunc(int windowID)
	{
		// Cache RTL setting
		bool isRTL = kService.data.IsRightToLeft();

		// Set current alpha
		float alpha = currentAlpha;
		Color fadedColor = GUI.color;
		fadedColor.a = alpha;
		GUI.color = fadedColor;

		// Stop dragging if mouse escape the window
		if(isDragged && !IsMouseOverWindow())
		{
			// Leaving the window during a drag ends it and tells the input service dragging
			// stopped.
			isDragged = false;
			kService.input.SetGUIDragging(false);
		}

		// Update moved state
		if(isDragged) { SetMoved(true); }

		// Draw Content
		GUILayout.BeginArea( new Rect(0, 0, windowRect.width, windowRect.height) );
		GUIDrawContent(isRTL, Event.current);
		GUILayout.EndArea();

		// Make the window draggable
		if(draggable && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
		{
			Rect dragWindow = new Rect(0, 0, windowRect.width, windowRect.height);
			// Only MouseDrag events count as dragging; the whole window is the drag handle here.
			isDragged = Event.current.type == EventType.MouseDrag;
			kService.input.SetGUIDragging(isDragged);
			GUI.DragWindow(dragWindow);
		}
	}

	override protected void GUIDrawContent(bool isRTL, Event _event)
	{
		GUILayout.BeginHorizontal(String.Empty, "Player Content");
		{
			Content(isRTL, _event);
		}
		GUILayout.EndHorizontal();

		// GUI.changed after drawing records whether any control changed this pass; IsGUIChanged
		// returns it.
		isGUIChanged = GUI.changed;
	}

	override protected void Content(bool isRTL, Event _event) { }

	override protected void DoButtonClick() { }

	override public void OnEnable()
	{
		ResetPlayer();

		// The draw tool is told a player is visible while this component is enabled, and OnDisable
		// clears it.
		if(k.drawTool) { k.drawTool.SetHasVisiblePlayer(true); }
	}

	override public void OnDisable()
	{
		base.OnDisable();

		if(k.drawTool) { k.drawTool.SetHasVisiblePlayer(false); }
	}

	override public void OnSkinChanged()
	{
		SkinSizeMultiply();
	}
	//==============================



	//==============================
	// END INHERITED
	//==============================
	//==============================



	//==============================
	// BASE FUNCTIONS
	//==============================
	override public void Main() { }
	//==============================



	//==============================
	// END BASE
	//==============================
	//==============================
} // End of script
