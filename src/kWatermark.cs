/*
 * Draws a fixed-size watermark logo aligned to a screen edge, corner or center, fading it in on
 * Show and out on Hide by easing the drawn alpha each frame. Update re-aligns the rect whenever
 * the public alignment fields differ from the values last applied. Screen resize and orientation
 * events rebuild size and position while it is shown. Clicking the logo when no fade is running
 * leaves full screen and raises the logo-click events, and GUI events over its area are consumed.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Watermark")]
public class kWatermark : kGUIBase
{
	public float alpha;
	public HorizontalAlign alignHorizontal;
	public VerticalAlign alignVertical;
	public Vector2 alignOffset;
	public float speed;
	
	/// <summary>
	/// Alpha actually drawn; it eases toward its target while fading and equals alpha otherwise.
	/// </summary>
	float currentAlpha;
	GUIFadingState fadingState;
	
	Rect watermarkRect;
	/// <summary>
	/// Alignment last applied by AlignToScreen; a mismatch with the public fields makes Update
	/// realign.
	/// </summary>
	HorizontalAlign lastAlignHorizontal;
	VerticalAlign lastAlignVertical;
	Vector2 lastAlignOffset;
	
	public kWatermark () : base ()
	{
		alpha = 1.0f;
		alignHorizontal = HorizontalAlign.Left;
		alignVertical = VerticalAlign.Top;
		alignOffset = Vector2.zero;
		speed = 5.0f;
		fadingState = GUIFadingState.None;
		watermarkRect = kConstants.NULLRECT;
		lastAlignHorizontal = HorizontalAlign.None;
		lastAlignVertical = VerticalAlign.None;
		lastAlignOffset = Vector2.zero;
	}

	public override void Awake ()
	{
		// Copying the current alignment avoids a realign on the first Update, and disabling keeps
		// the watermark hidden until Show.
		lastAlignHorizontal = alignHorizontal;
		lastAlignVertical = alignVertical;
		lastAlignOffset = alignOffset;
		
		SetEnabled (false);
	}
	
	public override void Update ()
	{
		alpha = Mathf.Clamp (alpha, 0.0f, 1.0f);
		
		if (fadingState != GUIFadingState.None) {
			switch (fadingState) {
			case GUIFadingState.FadingIn:
				// With speed 5 and a 0.02 s frame the step is 10% of the remaining gap, so from 0
				// toward 1 the alpha goes 0.1, 0.19, 0.271, and so on. Within 0.02 of the target
				// it snaps and the fade ends.
				currentAlpha = Mathf.Lerp (currentAlpha, alpha, Time.deltaTime * speed);
				if (currentAlpha > alpha - 0.02f) {
					fadingState = GUIFadingState.None;
					currentAlpha = alpha;
				}
				break;
			case GUIFadingState.FadingOut:
				currentAlpha = Mathf.Lerp (currentAlpha, 0.0f, Time.deltaTime * speed);
				// Below 0.02 the component is disabled, and OnDisable then zeroes the alpha and
				// resets the rect.
				if (currentAlpha < 0.02f) {
					fadingState = GUIFadingState.None;
					HideImmediate ();
				}
				break;
			}
		} else
			currentAlpha = alpha;
			
		if (lastAlignHorizontal != alignHorizontal
		    || lastAlignVertical != alignVertical
		    || lastAlignOffset != alignOffset)
			AlignToScreen ();
	}

	public override void Initialize ()
	{
		base.Initialize ();
		if (!initialized)
			initialized = true;
	}
	
	public override void Show ()
	{
		// Size and position are computed before the fade starts from zero alpha.
		UpdateWatermark ();
		currentAlpha = 0;
		fadingState = GUIFadingState.FadingIn;
		SetEnabled (true);
	}
	
	public override void Hide ()
	{	
		// Only fades while enabled, so hiding an already hidden watermark does nothing.
		if (enabled) 
			fadingState = GUIFadingState.FadingOut;
	}

	public override void HideImmediate ()
	{
		SetEnabled (false);
	}
	
	public override void UpdateWatermark ()
	{
		// UpdateRects must come first: it puts a rect of the style's fixed size at the origin, and
		// AlignToScreen then positions it.
		UpdateRects ();
		AlignToScreen ();
	}
	
	public override bool IsMouseOverWatermark ()
	{
		bool mouseOver = enabled;
		if (mouseOver)
			mouseOver = watermarkRect.Contains (kUtils.ReverseY (Input.mousePosition));
		return mouseOver;
	}
	
	public override bool IsTouchOverWatermark ()
	{
		// Only the most recent touch, at index touchCount - 1, is tested; with no touches the
		// result is false.
		bool touchOver = enabled;
		if (touchOver)
			touchOver = Input.touchCount > 0;
		if (touchOver)
			touchOver = watermarkRect.Contains (kUtils.ReverseY (Input.GetTouch (Input.touchCount - 1).position));
		return touchOver;
	}
	
	public override void UpdateRects ()
	{
		GUISkin skin = kService.skinManager.GetCurrentGUISkin ();
		if (skin) {
			GUIStyle style = skin.GetStyle ("Watermark");
			GUIStyle watermarkLogoStyle = skin.GetStyle ("Watermark Logo");
			watermarkRect = new Rect (0, 
				0, 
				style.fixedWidth,
				style.fixedHeight);
		}
	}
	
	void AlignToScreen ()
	{
		// Under right-to-left data, Left and Right swap edges, so the x offset is measured from
		// the opposite side. Offsets are scaled by kGlobals.skinSize.
		bool rtl = kService.data.IsRightToLeft ();
				
		if (alignHorizontal == HorizontalAlign.Left)
			watermarkRect.x = (float)(!rtl 
						? kScreen.rect.Left ((int)(alignOffset.x * kGlobals.skinSize)) 
						: kScreen.rect.Right ((int)(alignOffset.x * kGlobals.skinSize + watermarkRect.width)));
		else if (alignHorizontal == HorizontalAlign.Center)
			watermarkRect.x = (float)kScreen.rect.HorzCenter ((int)watermarkRect.width);
		else if (alignHorizontal == HorizontalAlign.Right)
			watermarkRect.x = (float)(!rtl 
						? kScreen.rect.Right ((int)(alignOffset.x * kGlobals.skinSize + watermarkRect.width)) 
						: kScreen.rect.Left ((int)(alignOffset.x * kGlobals.skinSize)));
		// For Bottom, a 600-pixel screen, offset.y 10, skinSize 1 and a 50-pixel rect give y = 600
		// - 10 - 50 = 540.
		if (alignVertical == VerticalAlign.Top)
			watermarkRect.y = alignOffset.y * kGlobals.skinSize;
		else if (alignVertical == VerticalAlign.Center)
			watermarkRect.y = Screen.height / 2 - watermarkRect.height / 2;
		else if (alignVertical == VerticalAlign.Bottom)
			watermarkRect.y = Screen.height - alignOffset.y * kGlobals.skinSize - watermarkRect.height;
		
		lastAlignHorizontal = alignHorizontal;
		lastAlignVertical = alignVertical;
		lastAlignOffset = alignOffset;
	}
	
	public override void OnGUI ()
	{
		if (initialized) {
			bool rtl = kService.data.IsRightToLeft ();
			
			GUI.skin = kService.skinManager.GetCurrentGUISkin ();
			GUI.depth = kConstants.GUI_DEPTH_WATERMARK;

			// While a screenshot is taken the watermark is drawn fully transparent.
			float alpha = (!kGlobals.screenshot 
							? currentAlpha 
							: 0);
			
			Color temp = GUI.color;
			temp.a = alpha;
			GUI.color = temp;
			
			GUILayout.BeginArea (watermarkRect, string.Empty, "Watermark");
			
			GUILayout.BeginHorizontal ();
			if (GUILayout.Button (String.Empty, "Watermark Logo") 
				&& fadingState == GUIFadingState.None 
				&& kGlobals.sceneStarted) {
				// The click only acts when no fade is running, the scene has started and the drawn
				// alpha is above zero.
				if (!(GUI.color.a <= 0)) {
					k.control.SetFullScreen (false);
					k.events.DoFullScreen (false);
					k.events.DoLogoClick (false);
				}
			}
			GUILayout.EndHorizontal ();
			
			GUILayout.EndArea ();
						
			// Input events over the watermark are marked used so other GUI does not also handle
			// them.
			if (Event.current.type != EventType.Repaint && Event.current.type != EventType.Layout)
				if (watermarkRect.Contains (Event.current.mousePosition))
					Event.current.Use ();

			// Restores full alpha so later GUI code is not drawn with the watermark's
			// transparency.
			Color restoreColor = GUI.color;
			restoreColor.a = 1.0f;
			GUI.color = restoreColor;
		}
	}
	
	public override void OnDisable ()
	{
		currentAlpha = 0;
		watermarkRect = kConstants.NULLRECT;
		fadingState = GUIFadingState.None;
	}
	
	public override void OnScreenResize (params object[] @params)
	{
		// Skips the work while hidden; Show recomputes size and position before the watermark next
		// appears.
		if (enabled && initialized)
			UpdateWatermark ();
	}
	
	public override void OnScreenOrientationChanged (params object[] @params)
	{
		if (enabled && initialized)
			UpdateWatermark ();
	}

	public override void Main ()
	{
	}
}
