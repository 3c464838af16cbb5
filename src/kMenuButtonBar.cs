/*
 * Draws two menu-button boxes at the bottom-left and bottom-right of the screen with a shared
 * alpha. Show enables the component and fades it in. Update counts up while not fading and starts
 * a fade-out once uptime passes. The fade-out ends in HideImmediate, which disables the component;
 * OnDisable then resets alpha, fade state and timer, so the next Show starts from zero.
 */
using UnityEngine;

// Controls the left and right menu buttons.
[System.Serializable()]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/MenuButtonBar")]
public class kMenuButtonBar : kGUIBase {
	
	public float speed = 15.0f;
	public float uptime = 1.0f;
	private float currentAlpha;
	private GUIFadingState fadingState = GUIFadingState.None;
	
	private float currentTime;
	private float startTime;
	
	private Rect leftRect;
	private Rect rightRect;
	
	public override void Awake() {
		base.Awake();
		enabled = false;
	}
	
	public override void Update() {
		// startTime is only ever set to 0, so the elapsed time equals currentTime.
		if (fadingState == GUIFadingState.None && uptime > 0) {
			currentTime+= Time.deltaTime;
			if ((currentTime - startTime) >= uptime) {
				Hide();
			}
		}
		
		if (fadingState != GUIFadingState.None) {
			switch (fadingState) {
				case GUIFadingState.FadingIn:
					// Each frame closes a fraction of the gap; e.g. speed 15 at 1/60 s moves 0.25
					// of the way, so 0 becomes 0.25, then 0.4375. At 0.98 the value snaps to 1.
					currentAlpha = Mathf.Lerp(currentAlpha, 1.0f, Time.deltaTime * speed);
					if (currentAlpha >= 0.98f) {
						fadingState = GUIFadingState.None;
						currentAlpha = 1.0f;
					}
					break;
				case GUIFadingState.FadingOut:
					currentAlpha = Mathf.Lerp(currentAlpha, 0.0f, Time.deltaTime * speed);
					if (currentAlpha <= 0.02f) {
						// Disabling stops Update, and OnDisable sets alpha back to 0.
						HideImmediate();
					}
					break;
			}
		}
	}

	public override void Initialize() {
		base.Initialize();
		
		if (!initialized) initialized = true;
		
		// This makes the automatic timeout practically never fire.
		uptime = 999999999;
	}
	
	// Shows the menu buttons bar.
	public override void Show() {
		// Needs both the global flag and an enabled popup menu; otherwise Show does nothing.
		if (kGlobals.menuButtonVisible && k.popupMenu.popupMenuEnabled) {
			enabled = true;
			fadingState = GUIFadingState.FadingIn;
			ResetUptimeTimer();
		}
	}
	
	// fades the menu buttons bar away
	public override void Hide() {
		// Has no effect while disabled.
		if (enabled) fadingState = GUIFadingState.FadingOut;
	}
	
	// fades the menu buttons bar away instantly
	public override void HideImmediate() {
		enabled = false;
	}
	
	// returns if the buttonbox is visible or not
	public override bool IsVisible() {
		return currentAlpha > 0;
	}
	
	// Resets the up time.
	private void ResetUptimeTimer() {
		startTime = 0;
		currentTime = 0;
	}
	
	// Renders the GUI.
	public override void OnGUI() {
		if (initialized) {
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_MENUBUTTON;
			
			GUIStyle style = GUI.skin.GetStyle("Menu Button");
			// Both boxes sit this far above the bottom edge, so the style's fixedHeight and bottom
			// margin set their row.
			float topMost = kScreen.rect.bottom - style.fixedHeight - style.margin.bottom;
			
			float c = currentAlpha;
			Color color = GUI.color;
			color.a = c;
			GUI.color = color;
			
			leftRect = new Rect(kScreen.rect.left + style.margin.left, topMost, style.fixedWidth, style.fixedHeight);
			rightRect = new Rect(kScreen.rect.right - style.margin.right - style.fixedWidth, topMost, style.fixedWidth, style.fixedHeight);

			GUI.Box(leftRect, "", style);
			GUI.Box(rightRect, "", style);
			
			// Reset color
			c = 1.0f;
			// GUI alpha is set back to 1 so later GUI drawing is not faded.
			color = GUI.color;
			color.a = c;
			GUI.color = color;
		}
	}
	
	public override void OnDisable() {
		fadingState = GUIFadingState.None;
		currentAlpha = 0;
		ResetUptimeTimer();
	}
	
	/// <summary>
	/// Returns the rect computed in the last OnGUI; empty until one has run.
	/// </summary>
	public override Rect GetLeftTextureRect() {
	    return leftRect;
	}
	
	public override Rect GetRightTextureRect() {
	    return rightRect;
	}	
}
