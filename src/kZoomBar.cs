/*
 * Draws a fading vertical track with a thumb on both the left and right screen edges, placed above
 * the menu button. Show enables the bar and fades it in only when kGlobals.zoomVisible is set.
 * Update counts uptime while no fade is running, starts a fade-out once uptime has passed, and
 * moves the alpha toward its target each frame. OnGUI sizes the tracks from the zoom and menu
 * button heights. OnDisable resets the fade, the alpha and the timer.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ZoomBar")]
public class kZoomBar : kGUIBase
{
	/// <summary>
	/// Rate factor for the alpha Lerp; larger values fade faster.
	/// </summary>
	public float speed;
	/// <summary>
	/// Thumb height as a fraction of the bar height, clamped to 0..1 on every Update.
	/// </summary>
	public float thumbRelativeHeight;
	/// <summary>
	/// Seconds the bar stays up before hiding itself; 0 or less turns auto-hide off.
	/// </summary>
	public float uptime;
	private float currentAlpha;
	private float value;
	private float desiredValue;
	private GUIFadingState fadingState;
	private float currentTime;
	/// <summary>
	/// startTime is always reset to 0, so the elapsed time equals currentTime.
	/// </summary>
	private float startTime;
	private float barHeight;

	public kZoomBar()
	{
		speed = 10f;
		thumbRelativeHeight = 0.2f;
		uptime = 1f;
		fadingState = GUIFadingState.None;
	}

	public override void Awake()
	{
		SetEnabled(false);
		return;
	}

	public override void Update()
	{
		GUIFadingState gUIFadingState;
		thumbRelativeHeight = Mathf.Clamp(thumbRelativeHeight, 0, 1f);
		// The timer advances only while no fade is running, so time spent fading in is not
		// counted.
		if (fadingState == GUIFadingState.None && uptime > 0)
		{
			currentTime = currentTime + Time.deltaTime;
			if (currentTime - startTime >= uptime)
			{
				Hide();
			}
		}
		if (fadingState != GUIFadingState.None)
		{
			gUIFadingState = fadingState;
			if (gUIFadingState == GUIFadingState.FadingIn)
			{
				// Each frame closes about speed × deltaTime of the gap; at speed 10 and 60 fps
				// that is about a sixth. The alpha snaps to 1 above 0.98.
				currentAlpha = Mathf.Lerp(currentAlpha, 1f, Time.deltaTime * speed);
				if (currentAlpha > 0.98f)
				{
					fadingState = GUIFadingState.None;
					currentAlpha = 1f;
				}
			}
			else if (gUIFadingState == GUIFadingState.FadingOut)
			{
				currentAlpha = Mathf.Lerp(currentAlpha, 0, Time.deltaTime * speed);
				if (currentAlpha < 0.02f)
				{
					// Below 0.02 the bar is disabled, and OnDisable then zeroes the alpha.
					HideImmediate();
				}
			}
		}
		return;
	}

	public override void Initialize()
	{
		base.Initialize();
		// This turns the component back on after Awake turned it off.
		enabled = true;
		if (!initialized)
		{
			initialized = true;
		}
		return;
	}

	public override void Show()
	{
		if (kGlobals.zoomVisible)
		{
			SetEnabled(true);
			fadingState = GUIFadingState.FadingIn;
		}
		// Every Show call restarts the countdown, even when the bar stays hidden.
		ResetUptimeTimer();
		return;
	}

	public override void Hide()
	{
		if (enabled)
		{
			fadingState = GUIFadingState.FadingOut;
		}
		return;
	}

	public override void HideImmediate()
	{
		SetEnabled(false);
		return;
	}

	public override void SetDesiredValue(float _value)
	{
		// Stored inverted: an input of 0.25 is kept as 0.75, and the getters return the inverted
		// value.
		desiredValue = 1 - _value;
		return;
	}

	public override void SetValue(float _value)
	{
		value = 1 - _value;
		return;
	}

	public override float GetDesiredValue()
	{
		return desiredValue;
	}

	public override float GetValue()
	{
		return value;
	}

	private void ResetUptimeTimer()
	{
		startTime = 0;
		currentTime = 0;
		return;
	}

	public override void OnGUI()
	{
		GUIStyle barStyle;
		GUIStyle thumbStyle;
		float menuButtonHeight;
		float zoomHeight;
		float barTop;
		float thumbHeight;
		float freeTrack;
		float thumbOffset;
		float alpha;
		Color color;
		if (initialized)
		{
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_ZOOMBAR;
			barStyle = GUI.skin.GetStyle("Zoom Bar");
			thumbStyle = GUI.skin.GetStyle("Zoom Bar Thumb");
			menuButtonHeight = kService.menuButton.GetLeftRect().height;
			zoomHeight = kService.zoom.GetLeftRect().height;
			// The bottom margin is dropped, making the bar taller, when the menu button is visible
			// and the popup menu is enabled.
			barHeight = zoomHeight - barStyle.margin.top - ((kGlobals.menuButtonVisible && kService.popupMenu.popupMenuEnabled) ? 0 : barStyle.margin.bottom);
			barTop = kScreen.rect.bottom - zoomHeight - menuButtonHeight + barStyle.margin.top;
			thumbHeight = barHeight * thumbRelativeHeight;
			freeTrack = barHeight - thumbHeight;
			// A stored value of 1 puts the thumb at the top of the track. For example, a bar 200
			// high with a relative thumb height of 0.2 gives a thumb 40 high and a free track of
			// 160; a stored 0.75 then gives an offset of 40.
			thumbOffset = freeTrack - freeTrack * value;
			alpha = currentAlpha;
			color = GUI.color;
			color.a = alpha;
			GUI.color = color;
			GUI.Box(new Rect(kScreen.rect.left + barStyle.margin.left, barTop, barStyle.fixedWidth, barHeight), string.Empty, barStyle);
			GUI.Box(new Rect(kScreen.rect.left + thumbStyle.margin.left, barTop + thumbOffset, thumbStyle.fixedWidth, thumbHeight), string.Empty, thumbStyle);
			GUI.Box(new Rect(kScreen.rect.right - barStyle.margin.right - barStyle.fixedWidth, barTop, barStyle.fixedWidth, barHeight), string.Empty, barStyle);
			GUI.Box(new Rect(kScreen.rect.right - thumbStyle.margin.right - thumbStyle.fixedWidth, barTop + thumbOffset, thumbStyle.fixedWidth, thumbHeight), string.Empty, thumbStyle);
			// Alpha is set back to 1 so that later GUI drawing is not faded.
			color = GUI.color;
			color.a = 1f;
			GUI.color = color;
		}
		return;
	}

	/// <summary>
	/// Updated only in OnGUI, so it reflects the last drawn frame and is 0 before the first draw.
	/// </summary>
	public override float GetBarHeight()
	{
		return barHeight;
	}

	public override void OnDisable()
	{
		fadingState = GUIFadingState.None;
		currentAlpha = 0;
		ResetUptimeTimer();
		return;
	}

	public override void Main()
	{
		return;
	}
}
