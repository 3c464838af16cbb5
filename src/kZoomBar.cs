using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ZoomBar")]
public class kZoomBar : kGUIBase
{
	public float speed;
	public float thumbRelativeHeight;
	public float uptime;
	private float currentAlpha;
	private float value;
	private float desiredValue;
	private GUIFadingState fadingState;
	private float currentTime;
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
		// Clamped every frame so the thumb can never be taller than the bar.
		thumbRelativeHeight = Mathf.Clamp(thumbRelativeHeight, 0, 1f);
		// The uptime countdown runs only while no fade is active. An uptime of 0 or less keeps the
		// bar up until Hide is called.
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
				currentAlpha = Mathf.Lerp(currentAlpha, 1f, Time.deltaTime * speed);
				// Lerp only approaches its target, so thresholds end the fade: the fade-in snaps
				// to 1 above 0.98, and the fade-out disables below 0.02.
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
					HideImmediate();
				}
			}
		}
		return;
	}

	public override void Initialize()
	{
		base.Initialize();
		enabled = true;
		if (!initialized)
		{
			initialized = true;
		}
		return;
	}

	public override void Show()
	{
		kZoomBar kZoomBar2;
		kZoomBar2 = this;
		// When zoomVisible is false the bar is not shown, but the timer is still reset.
		if (kGlobals.zoomVisible)
		{
			SetEnabled(true);
			fadingState = GUIFadingState.FadingIn;
		}
		kZoomBar2.ResetUptimeTimer();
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
		// Stored inverted so that 0 draws the thumb at the bottom. For example, an input of 0.25
		// is stored as 0.75.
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
		GUIStyle gUIStyle;
		GUIStyle gUIStyle2;
		float num;
		float num2;
		float num3;
		float num4;
		float num5;
		float num6;
		float num7;
		Color color;
		if (initialized)
		{
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_ZOOMBAR;
			gUIStyle = GUI.skin.GetStyle("Zoom Bar");
			gUIStyle2 = GUI.skin.GetStyle("Zoom Bar Thumb");
			num = kService.menuButton.GetLeftRect().height;
			num2 = kService.zoom.GetLeftRect().height;
			// The bottom margin is dropped when the popup menu button is visible and enabled.
			barHeight = num2 - gUIStyle.margin.top - ((kGlobals.menuButtonVisible && kService.popupMenu.popupMenuEnabled) ? 0 : gUIStyle.margin.bottom);
			num3 = kScreen.rect.bottom - num2 - num + gUIStyle.margin.top;
			num4 = barHeight * thumbRelativeHeight;
			num5 = barHeight - num4;
			// Thumb offset from the bar top. For a bar height of 100 and thumb 0.2, the free track
			// is 80; a stored value of 0.75 puts the thumb at 20.
			num6 = num5 - num5 * value;
			num7 = currentAlpha;
			color = GUI.color;
			color.a = num7;
			GUI.color = color;
			GUI.Box(new Rect(kScreen.rect.left + gUIStyle.margin.left, num3, gUIStyle.fixedWidth, barHeight), string.Empty, gUIStyle);
			GUI.Box(new Rect(kScreen.rect.left + gUIStyle2.margin.left, num3 + num6, gUIStyle2.fixedWidth, num4), string.Empty, gUIStyle2);
			GUI.Box(new Rect(kScreen.rect.right - gUIStyle.margin.right - gUIStyle.fixedWidth, num3, gUIStyle.fixedWidth, barHeight), string.Empty, gUIStyle);
			GUI.Box(new Rect(kScreen.rect.right - gUIStyle2.margin.right - gUIStyle2.fixedWidth, num3 + num6, gUIStyle2.fixedWidth, num4), string.Empty, gUIStyle2);
			color = GUI.color;
			// The alpha is restored to 1 so that later GUI drawing in the same pass is not faded.
			color.a = 1f;
			GUI.color = color;
		}
		return;
	}

	public override float GetBarHeight()
	{
		return barHeight;
	}

	public override void OnDisable()
	{
		kZoomBar kZoomBar2;
		kZoomBar2 = this;
		// Disabling returns to a fully transparent, idle state, so the next Show fades in from 0.
		fadingState = GUIFadingState.None;
		currentAlpha = 0;
		kZoomBar2.ResetUptimeTimer();
		return;
	}

	public override void Main()
	{
		return;
	}
}
