/*
 * Draws two matching contrast bars, one at the left and one at the right screen edge, each with a
 * thumb whose position shows the set value. Show fades the bars in, but only while
 * kGlobals.contrastVisible is set. After uptime seconds without another Show call, the bars fade
 * out and the component disables itself. Update drives the fade and the timer, and OnGUI draws the
 * bars at the current alpha.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ContrastBar")]
public class kContrastBar : kGUIBase {
	
	public float speed = 10.0f;
	public float thumbRelativeHeight = 0.2f;
	
	public float uptime = 1.0f;
	
	float currentAlpha;
	float value;
	
	GUIFadingState fadingState = GUIFadingState.None;
	
	float currentTime;
	float startTime;
	
	public override void Awake() {
		SetEnabled(false);
	}
	
	/// <summary>
	/// Hide is called on every frame once the time runs out. It only starts a fade-out, because
	/// Hide checks that the component is enabled.
	/// </summary>
	public override void Update() {
		thumbRelativeHeight = Mathf.Clamp(thumbRelativeHeight, 0, 1);
		
		if(fadingState == GUIFadingState.None && uptime > 0) {
			currentTime += Time.deltaTime;
			if(currentTime - startTime >= uptime) Hide();
		}
		
		if(fadingState != GUIFadingState.None) {
			switch(fadingState) {
				case GUIFadingState.FadingIn:
					// Lerp by deltaTime*speed moves a fixed fraction of the remaining distance on
					// each frame. The alpha then snaps to 1 above 0.98, so the fade ends.
					currentAlpha = Mathf.Lerp(currentAlpha, 1, Time.deltaTime * speed);
					if(currentAlpha > 0.98f) {
						fadingState = GUIFadingState.None;
						currentAlpha = 1;
					}
				break;
				case GUIFadingState.FadingOut:
					currentAlpha = Mathf.Lerp(currentAlpha, 0, Time.deltaTime * speed);
					// Below 0.02 the bar is switched off instead of fading further toward zero.
					if(currentAlpha < 0.02f) HideImmediate();
				break;
			}
		}
	}
	
	public override void Initialize() {
		base.Initialize();
		if(!initialized) initialized = true;
	}
	
	public override void Show() {
		if(kGlobals.contrastVisible) {
			SetEnabled(true);
			fadingState = GUIFadingState.FadingIn;
		}
		
		// The timer is reset even when the bars stay hidden, so each Show call restarts the uptime
		// countdown.
		ResetUptimeTimer();
	}
	
	public override void Hide() {
		if(enabled) fadingState = GUIFadingState.FadingOut;
	}
	
	public override void HideImmediate() {
		SetEnabled(false);
	}
	
	public override bool IsVisible() {
		return currentAlpha > 0;
	}
	
	public override void SetValue(float _value) {
		// The stored value is inverted, so GetValue returns 1 minus the value that was set.
		value = 1 - _value;
	}
	
	public override float GetValue() {
		return value;
	}
	
	void ResetUptimeTimer() {
		startTime = 0;
		currentTime = 0;
	}
	
	public override void OnGUI() {
		if(initialized) {
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_CONTRASTBAR;
			
			var style = GUI.skin.GetStyle("Contrast Bar");
			var styleThumb = GUI.skin.GetStyle("Contrast Bar Thumb");
			
			var height = kService.contrast.GetLeftRect().height;
			
			var newHeight = height - (style.margin.top + style.margin.bottom);
			var y = kScreen.rect.top + style.margin.top;
			
			// With newHeight 400 and thumbRelativeHeight 0.2, the thumb is 80 high and can travel
			// h = 320. Setting 0.25 stores 0.75, which gives sy = 80 from the top. Setting 1 puts
			// the thumb at the bottom.
			var styleThumbHeight = newHeight * thumbRelativeHeight;
			
			var h = (newHeight - styleThumbHeight);
			var sy = h - h * value;
			
			var alpha = currentAlpha;
			
			var fadedColor = GUI.color;
			fadedColor.a = alpha;
			GUI.color = fadedColor;
			
			GUI.Box(new Rect(kScreen.rect.left + style.margin.left, y, style.fixedWidth, newHeight), string.Empty, style);
			GUI.Box(new Rect(kScreen.rect.left + styleThumb.margin.left, y + sy, styleThumb.fixedWidth, styleThumbHeight), string.Empty, styleThumb);
			
			GUI.Box(new Rect(kScreen.rect.right - style.margin.right - style.fixedWidth, y, style.fixedWidth, newHeight), string.Empty, style);
			GUI.Box(new Rect(kScreen.rect.right - styleThumb.margin.right - styleThumb.fixedWidth, y + sy, styleThumb.fixedWidth, styleThumbHeight), string.Empty, styleThumb);
			
			// Restores full opacity so that GUI drawn after the bars is not faded.
			var opaqueColor = GUI.color;
			opaqueColor.a = 1.0f;
			GUI.color = opaqueColor;
		}
	}
	
	public override void OnDisable() {
		fadingState = GUIFadingState.None;
		// Clears the fade and timer state, so the next enable starts from transparent.
		currentAlpha = 0;
		ResetUptimeTimer();
	}
	
	public override void Main() {}
}
