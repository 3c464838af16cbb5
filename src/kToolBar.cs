/*
 * Slides a top toolbar in and out and draws it with immediate-mode GUI: a title with an exit icon
 * and optional previous/next bundle buttons, plus a row of tool buttons that may carry sliders.
 * Show, Hide and Change set a start height, a target height and a state, and Update eases
 * currentPositionY between them with SmoothStep. OnGUI places the bar so its bottom edge sits at
 * currentPositionY, measures the width the buttons need, and calls UpdateTitle to ellipsize the
 * title when that width changes. Nothing is drawn until Initialize sets initialized, and the
 * layout is mirrored for right-to-left languages.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Service/ToolBar")]
public partial class kToolBar : kAsset {

	/// <summary>
	/// Selects what GetDefaultTitleText returns: the title, the current control button's text, or
	/// both joined by a separator.
	/// </summary>
	public TitleShowElements showTitleElements = TitleShowElements.TitleOnly;
	/// <summary>
	/// Multiplies elapsed time in Update, so a slide lasts at most about 1/speed seconds; at zero a
	/// transition never ends.
	/// </summary>
	public float speed = 1;

	/// <summary>
	/// Displayed title, possibly RTL-converted and ellipsized by UpdateTitle; rawText is the source
	/// used for measuring and text-to-speech.
	/// </summary>
	string text = string.Empty;
	string rawText = string.Empty;

	ToolBarState barState = ToolBarState.None;
	/// <summary>
	/// Interpolation parameter, reset to 0 at the start of each transition; SmoothStep clamps
	/// anything above 1.
	/// </summary>
	float smoothTime;

	/// <summary>
	/// NULLRECT until set; barRect is rebuilt on every OnGUI pass, while titleRect and buttonsRect
	/// are captured only on Repaint.
	/// </summary>
	Rect barRect = kConstants.NULLRECT;
	Rect titleRect = kConstants.NULLRECT;
	Rect buttonsRect = kConstants.NULLRECT;
	/// <summary>
	/// -1 means not measured yet, which makes OnGUI reload the button styles; since no measured
	/// width equals -1, the first measurement also triggers UpdateTitle.
	/// </summary>
	float buttonsWidth = -1f;

	GUIStyle toolbuttonStyle;
	GUIStyle toolbuttonsStyle;
	GUIStyle sliderStyle;

	/// <summary>
	/// Visible bar height in pixels: 0 is fully hidden, the skin's "Tool Bar" fixedHeight is fully
	/// shown.
	/// </summary>
	float fromPositionY;
	float toPositionY;
	float currentPositionY;

	/// <summary>
	/// Frozen while Closing or Changing, so the bar slides out with its previous direction and skin
	/// even if either has changed.
	/// </summary>
	bool lastRTL;
	GUISkin lastSkin;

	/// <summary>
	/// Button that received the left MouseDown; a click fires only when the MouseUp lands on this
	/// same button.
	/// </summary>
	ToolButtonStruct clickedButton;

	/// <summary>
	/// GUI.changed is never cleared here, so without this flag every later button drawn in the pass
	/// would report the change again.
	/// </summary>
	bool guiChangeHandled;
	/// <summary>
	/// When true, the exit style is used if the skin has it, and a click on the icon requests quit.
	/// </summary>
	bool exitIconVisible = false;

	public override void Awake() {

		// Check if there is a "hasBundleHistory" event in a previous scene
		k.service.SendMessageToRenderPlayer("RequestForBundleHistory");

		// Check for iPad
		if (SystemInfo.deviceModel.Contains("iPad")) {
			// Substring match on the device model string.
			isIpad = true;
		}
		lastScreenOrientation = Screen.orientation;

		// The bar stays disabled until Show calls SetEnabled(true).
		SetEnabled(false);

		exitIconVisible = false;

		exitIconVisible = true;
	}

	/// <summary>
	/// Matches exact screen widths only; every other width falls back to 40.
	/// </summary>
	public override void CalculateStatusBarHeight() {
		if(Screen.width == 1920 || Screen.width == 1080) {
			iOSStatusBarHeight = 52.173912f;
		}
		else if(Screen.width == 2208 || Screen.width == 1242) {
			iOSStatusBarHeight = 60;
		}
		else {
			iOSStatusBarHeight = 40;
		}
	}

	public override void SetExitIconVisible(bool _exitIconVisible) {
		exitIconVisible = _exitIconVisible;
	}

	/// <summary>
	/// Only Opening, Closing and Changing animate; Opened and Closed do nothing per frame.
	/// </summary>
	public override void Update() {
		if(barState == ToolBarState.Opening || barState == ToolBarState.Closing || barState == ToolBarState.Changing) {
			smoothTime += (Time.deltaTime * speed);
			// Example: with speed 1 and 0.5 s elapsed, SmoothStep gives 0.5, so a bar opening from
			// 0 to a fixedHeight of 40 sits at 20.
			currentPositionY = Mathf.Lerp(fromPositionY, toPositionY, Mathf.SmoothStep(0, 1, smoothTime));

			// Once smoothTime reaches 1 SmoothStep returns exactly 1, so for a positive speed this
			// snap always fires and ends the transition.
			if(Mathf.Abs(currentPositionY - toPositionY) < 0.01) {
				currentPositionY = toPositionY;
				switch(barState) {
					case ToolBarState.Opening:
						barState = ToolBarState.Opened;
						// Button rects are refreshed only once the bar has stopped moving.
						kService.toolButtons.UpdateRects();
						break;
					case ToolBarState.Closing:
						barState = ToolBarState.Closed;
						HideImmediate();
						break;
					case ToolBarState.Changing:
						// Marked Closed first so that Show's state guard passes and the bar slides
						// back in.
						barState = ToolBarState.Closed;
						StartCoroutine_Auto(Show());
						break;
				}
			}

			// Reloaded every animated frame so that, while opening, the target follows the current
			// skin's bar height.
			barStyle = kService.skinManager.GetCurrentGUISkin().GetStyle("Tool Bar");

			if(barState == ToolBarState.Opening && barStyle != null) {
				toPositionY = barStyle.fixedHeight;
			}
		}

	}

	/// <summary>
	/// base.Initialize runs on every call; the guarded part runs once and leaves the bar Closed at
	/// height 0, which OnGUI requires before it draws.
	/// </summary>
	public override void Initialize() {
		base.Initialize();

		if(!initialized) {
			kService.toolButtons.Initialize();

			currentPositionY = 0;
			barState = ToolBarState.Closed;
			initialized = true;
		}
	}

	/// <summary>
	/// Coroutine; does nothing when there is no current skin or the bar is already Opening, Opened
	/// or Changing.
	/// </summary>
	public virtual IEnumerator Show() {

		currentSkin = k.skinManager.GetCurrentGUISkin();
		if(currentSkin && barState != ToolBarState.Opening && barState != ToolBarState.Opened && barState != ToolBarState.Changing) {
			barStyle = currentSkin.GetStyle("Tool Bar");
			fromPositionY = 0;
			toPositionY = barStyle.fixedHeight;
			currentPositionY = fromPositionY;
			smoothTime = 0;
			// Enabled at height 0, so during the 0.2 s wait OnGUI draws the bar just above the top
			// edge of the screen.
			SetEnabled(true);

			yield return new WaitForSeconds(0.2f);

			if(kService.control.automated.changeTitle) {
				SetTitleText(GetDefaultTitleText(false), GetDefaultTitleText(true));
			}
			UpdateTitle();

			// Update starts moving the bar only from this point.
			barState = ToolBarState.Opening;
			kService.events.DoToolBarShow();
		}
	}

	/// <summary>
	/// Starts from the current height, so hiding while the bar is still opening reverses it
	/// smoothly from where it is.
	/// </summary>
	public override void Hide() {

		currentSkin = kService.skinManager.GetCurrentGUISkin();
		if(enabled && currentSkin && barState != ToolBarState.Closing && barState != ToolBarState.Closed && barState != ToolBarState.Changing) {
			fromPositionY = currentPositionY;
			toPositionY = 0;
			smoothTime = 0;
			barState = ToolBarState.Closing;
		}
	}

	public override void HideImmediate() {
		SetEnabled(false);
		kService.events.DoToolBarHide();
	}

	/// <summary>
	/// Same start as Hide but ends in Changing, which Update turns into Closed followed by a new
	/// Show.
	/// </summary>
	public override void Change() {
		if(enabled && barState != ToolBarState.Closing && barState != ToolBarState.Closed &&barState != ToolBarState.Changing) {
			fromPositionY = currentPositionY;
			toPositionY = 0;
			smoothTime = 0;
			barState = ToolBarState.Changing;
		}
	}

	/// <summary>
	/// When a skin is current, UpdateTitle overwrites text from rawText, so _text is kept only when
	/// there is no skin.
	/// </summary>
	public override void SetTitleText(string _text, string _rawText) {
		text = _text;
		rawText = _rawText;
		UpdateTitle();
		k.events.DoTitleChanged(_rawText);
	}

	public override string GetTitleText() {
		return text;
	}

	public override string GetTitleRawText() {
		return rawText;
	}

	public override Rect GetRect() {
		return barRect;
	}

	public virtual ToolBarState GetState() {
		return barState;
	}

	/// <summary>
	/// Truncates toward zero, so a bar at 12.7 px reports 12.
	/// </summary>
	public override int GetVisibleHeight() {
		return (int) currentPositionY;
	}

	/// <summary>
	/// barRect uses GUI coordinates, which run top-down, while Input.mousePosition runs bottom-up;
	/// the point therefore goes through kUtils.ReverseY before the test.
	/// </summary>
	public override bool IsMouseOverBar() {
		return enabled && barRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}

	/// <summary>
	/// Tests only the most recent touch.
	/// </summary>
	public override bool IsTouchOverBar() {
		return enabled && Input.touchCount > 0 && barRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount-1).position));
	}

	/// <summary>
	/// Also stores the chosen parts in titleText and buttonText. Raw mode always puts the title
	/// first; display mode under RTL swaps the order. Example: title A, button B, TitleAndButton,
	/// LTR gives "A &lt;separator&gt; B".
	/// </summary>
	public override string GetDefaultTitleText(bool isRaw) {

		string title = string.Empty;
		titleText = isRaw ? GetCurrentTitleRawText() : GetCurrentTitleText();
		buttonText = isRaw ? GetCurrentButtonRawText() : GetCurrentButtonText();

		switch(showTitleElements) {
			case TitleShowElements.TitleOnly:
				title = titleText;
				break;
			case TitleShowElements.ButtonOnly:
				title = buttonText;
				break;
			case TitleShowElements.TitleAndButton:
				if(isRaw || !kService.data.IsRightToLeft()) {
					title = titleText + " " + kConstants.TITLE_TEXT_SEPARATOR + " " + buttonText;
				}
				else {
					title = buttonText + " " + kConstants.TITLE_TEXT_SEPARATOR + " " + titleText;
				}
				break;
		}
		return kUtils.RemoveNewlines(title);
	}

	public override void RefreshButtons() {
		if(initialized) {
			kService.toolButtons.UpdateRects();
			UpdateTitle();
		}
	}

	/// <summary>
	/// Arrows appear only for two or more entries; index 0 shows back as inactive, and index
	/// length-1 shows forward as inactive.
	/// </summary>
	public override void SetBundleHistory(int _bundleHistoryLength, int _bundleHistoryId) {
		bundleHistoryLength = _bundleHistoryLength;
		bundleHistoryId = _bundleHistoryId;
		hasBundleHistory = (_bundleHistoryLength > 1);
	}

	/// <summary>
	/// Falls back to the triple-dots constant and logs when the language data lacks a title;
	/// literal backslash-n sequences become real newlines.
	/// </summary>
	string GetCurrentTitleText() {
		string titleText = kConstants.STRING_TRIPLE_DOTS;
		try {
			titleText = kJson.JsonToString(kData.language.dbinit["title"]);
			titleText = titleText.Replace("\\n", "\n");
			if(k.data.IsRightToLeft()) {
				titleText = kConverter.TextToRTL(titleText);
			}
		}
		catch(Exception) {
			RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
		}

		return titleText;
	}

	/// <summary>
	/// Same as GetCurrentTitleText, without the RTL conversion.
	/// </summary>
	string GetCurrentTitleRawText() {
		string titleText = kConstants.STRING_TRIPLE_DOTS;
		try {
			titleText = kJson.JsonToString(kData.language.dbinit["title"]);
			titleText = titleText.Replace("\\n", "\n");
		}
		catch(Exception) {
			RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
		}

		return titleText;
	}

	/// <summary>
	/// Triple dots when there is no current control button.
	/// </summary>
	string GetCurrentButtonText() {
		string buttonText = kConstants.STRING_TRIPLE_DOTS;
		ControlButtonStruct button = kService.controlButtons.GetCurrentButton();
		if(button != null) {
			buttonText = button.text;
		}

		return buttonText;
	}

	string GetCurrentButtonRawText() {
		string buttonText = kConstants.STRING_TRIPLE_DOTS;
		ControlButtonStruct button = kService.controlButtons.GetCurrentButton();
		if(button != null) {
			buttonText = button.rawText;
		}

		return buttonText;
	}

	/// <summary>
	/// Refreshes the title styles from the current skin and sets text to the RTL-converted rawText,
	/// ellipsized to the space left beside the buttons and history arrows.
	/// </summary>
	void UpdateTitle() {
		currentSkin = kService.skinManager.GetCurrentGUISkin();
		if(currentSkin) {
			titleStyle = new GUIStyle(currentSkin.GetStyle("Tool Bar Title"));
			labelStyle = currentSkin.GetStyle("Tool Bar Title Label");
			backButtonStyle = currentSkin.GetStyle("Tool Bar Button Back");
			backButtonInactiveStyle = currentSkin.GetStyle("Tool Bar Button Back Inactive");
			forwardButtonStyle = currentSkin.GetStyle("Tool Bar Button Forward");
			forwardButtonInactiveStyle = currentSkin.GetStyle("Tool Bar Button Forward Inactive");

			iconStyle = currentSkin.GetStyle("Tool Bar Title Icon");
			if(exitIconVisible && currentSkin.GetStyle("Tool Bar Title Icon Exit") != null) {
				iconStyle = currentSkin.GetStyle("Tool Bar Title Icon Exit");
			}

			int labelWidth = (int) labelStyle.CalcSize(new GUIContent(k.data.IsRightToLeft() ? kConverter.TextToRTL(rawText) : rawText)).x;
			int extraWidth = (int) (iconStyle.fixedWidth + titleStyle.padding.left + titleStyle.padding.right + iconStyle.margin.left + iconStyle.margin.right + labelStyle.margin.left + labelStyle.margin.right);

			// Title too wide, shorten it
			int totalWidth = labelWidth + extraWidth;
			// Example: screen 800, extraWidth 60, buttonsWidth 200 and no history give
			// maxTextWidth 540, so a 600 px label is ellipsized to 540.
			int maxTextWidth = (int) (Screen.width - extraWidth - buttonsWidth - (hasBundleHistory ? (backButtonStyle.fixedWidth + backButtonStyle.margin.horizontal + forwardButtonStyle.fixedWidth + forwardButtonStyle.margin.horizontal) : 0));
			if(labelWidth > maxTextWidth) {
				labelWidth = maxTextWidth;
				text = kUtils.EllipsizeString(k.data.IsRightToLeft() ? kConverter.TextToRTL(rawText) : rawText, maxTextWidth, labelStyle);
			}
			else {
				text = k.data.IsRightToLeft() ? kConverter.TextToRTL(rawText) : rawText;
			}
		}
	}

	// OnGUI gets called MANY times per each Update().
	// This IS the normal behaviour (so don't be worried if you see a lot of OnGUI's per each Update() in the profiler).
	// See "http://answers.unity3d.com/questions/8827/why-are-ongui-calls-so-often.html" for more info on this
	public override void OnGUI() {

		if(initialized) {
			guiChangeHandled = false;
			bool isRTL = kService.data.IsRightToLeft();
			skin = kService.skinManager.GetCurrentGUISkin();

			// Store far-back actual values
			if(barState != ToolBarState.Closing && barState != ToolBarState.Changing) {
				lastRTL = isRTL;
				lastSkin = skin;
			}

			// If different language or skin, update stuff
			if(GUI.skin != lastSkin || buttonsWidth == -1) {
				// Styles come from lastSkin, which during a slide-out can still be the previous
				// skin.
				toolbuttonStyle =		lastSkin.GetStyle("Tool Bar Button");
				sliderStyle =			lastSkin.GetStyle("Tool Bar Slider");
				toolbuttonsStyle = 		new GUIStyle(lastSkin.GetStyle("Tool Bar Buttons"));
			}

			// Draw toolbar
			GUI.skin = lastSkin;
			GUI.depth = (int) kConstants.GUI_DEPTH_TOOLBAR;

			barStyle = GUI.skin.GetStyle("Tool Bar");
			// The bottom edge sits at currentPositionY: at 0 the bar is entirely above the screen,
			// at fixedHeight it is fully visible.
			barRect = new Rect(0, currentPositionY - barStyle.fixedHeight, Screen.width, barStyle.fixedHeight);

			// Calculate buttons minimum width
			buttons = kToolButtons.buttons;
			float minButtonsWidth = 0;
			foreach(ToolButtonStruct button in buttons) {
				if(button.visible) {
					// If button is a slider, add its width and margins
					if(button.type == ToolButtonType.Slider) {
						minButtonsWidth += (sliderStyle.fixedWidth + sliderStyle.margin.left + sliderStyle.margin.right);
					}
					minButtonsWidth += (toolbuttonStyle.fixedWidth + toolbuttonStyle.margin.left + toolbuttonStyle.margin.right);
				}
			}
			// Example: one visible slider button with button 40+4+4, slider 100+2+2 and padding
			// 5+5 gives 48+104+10 = 162.
			minButtonsWidth += (toolbuttonsStyle.padding.left + toolbuttonsStyle.padding.right);

			// Update title with new buttons width
			if(buttonsWidth != minButtonsWidth) {
				buttonsWidth = minButtonsWidth;
				UpdateTitle();
			}

			GUILayout.BeginArea(barRect, barStyle);
			GUILayout.BeginHorizontal();

			// In RTL the buttons are laid out first, so they end up on the left with the title on
			// the right.
			if(lastRTL) {
				GUIDrawButtons(lastRTL, Event.current);
				GUIDrawTitle(lastRTL, Event.current);
			}
			else {
				GUIDrawTitle(lastRTL, Event.current);
				GUIDrawButtons(lastRTL, Event.current);
			}

			GUILayout.EndHorizontal();
			GUILayout.EndArea();

			// This is need because OnMouseOver doesn't work when touching stuff
			bool isFire1Pressed = Input.touchCount > 0 || Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButton("Fire3");

			// If not repaint or layout event, catch mouse events within bounds, and use them in a dirty way, to prevent the InputManager responds to phantom mouse clicks
			if(Event.current.type != EventType.Repaint && Event.current.type != EventType.Layout && barRect.Contains(Event.current.mousePosition)) {
				if(isFire1Pressed) {
					Event.current.Use();
				}
			}
		}
	}

	/// <summary>
	/// Clicking the title label speaks rawText; the exit icon is always drawn but acts only when
	/// exitIconVisible is set.
	/// </summary>
	void GUIDrawTitle(bool isRTL, Event _event) {
		labelStyle = GUI.skin.GetStyle("Tool Bar Title Label");
		iconStyle = GUI.skin.GetStyle("Tool Bar Title Icon");
		if(exitIconVisible && GUI.skin.GetStyle("Tool Bar Title Icon Exit") != null) {
			iconStyle = GUI.skin.GetStyle("Tool Bar Title Icon Exit");
		}

		GUILayout.BeginVertical(string.Empty, titleStyle);
		GUILayout.BeginHorizontal();

		// Caps the label button at its text width so the FlexibleSpace takes the remaining room.
		var width = (int) labelStyle.CalcSize(new GUIContent(text)).x;
		if(isRTL) {
			GUILayout.FlexibleSpace();
			if(GUILayout.Button(text, labelStyle, GUILayout.MaxWidth((float) width))) {
				k.textToSpeech.GetSpeechByType(rawText, "Title");
			}
			if(hasBundleHistory && k.service.HasRenderPlayer()) {
				// In RTL forward is drawn before back, mirroring the arrow order.
				if(GUILayout.Button(string.Empty, bundleHistoryId >= (bundleHistoryLength-1) ? forwardButtonInactiveStyle : forwardButtonStyle) && kGlobals.sceneStarted) {
					k.service.SendMessageToRenderPlayer("LoadNextBundle");
				}
				if(GUILayout.Button(string.Empty, bundleHistoryId <= 0 ? backButtonInactiveStyle : backButtonStyle) && kGlobals.sceneStarted) {
					k.service.SendMessageToRenderPlayer("LoadPreviousBundle");
				}
			}
			if(GUILayout.Button(string.Empty, iconStyle) && exitIconVisible) {
				// Outside the scene with id "3dmenu", a toolbar opened from the 3D menu switches
				// the quit action to dialog-and-event.
				if(kService.fromMenu3D && !kUtils.StringsEqual(k.data.GetSceneId(),"3dmenu")) {
					k.service.quitAction = ServiceQuitAction.QuitDialogeAndEvent;
				}
				StartCoroutine_Auto(k.service.ApplicationQuitRequest(ApplicationQuitEvent.ToolBarExitButton));
			}
		}
		else {
			if(GUILayout.Button(string.Empty, iconStyle) && exitIconVisible) {
				if(kService.fromMenu3D && !kUtils.StringsEqual(k.data.GetSceneId(),"3dmenu")) {
					k.service.quitAction = ServiceQuitAction.QuitDialogeAndEvent;
				}
				StartCoroutine_Auto(k.service.ApplicationQuitRequest(ApplicationQuitEvent.ToolBarExitButton));
			}
			if(hasBundleHistory && k.service.HasRenderPlayer()) {
				if(GUILayout.Button(string.Empty, bundleHistoryId <= 0 ? backButtonInactiveStyle : backButtonStyle) && kGlobals.sceneStarted) {
					k.service.SendMessageToRenderPlayer("LoadPreviousBundle");
				}
				if(GUILayout.Button(string.Empty, bundleHistoryId >= (bundleHistoryLength-1) ? forwardButtonInactiveStyle : forwardButtonStyle) && kGlobals.sceneStarted) {
					k.service.SendMessageToRenderPlayer("LoadNextBundle");
				}
			}
			if(GUILayout.Button(text, labelStyle, GUILayout.MaxWidth((float) width))) {
				k.textToSpeech.GetSpeechByType(rawText, "Title");
			}
			GUILayout.FlexibleSpace();
		}

		GUILayout.EndHorizontal();
		GUILayout.EndVertical();

		// GetLastRect is only meaningful on Repaint; during Layout it does not reflect the final
		// position.
		if(_event.type == EventType.Repaint) {
			titleRect = GUILayoutUtility.GetLastRect();
		}
	}

	void GUIDrawButtons(bool isRTL, Event _event) {
		GUILayout.BeginVertical(string.Empty, toolbuttonsStyle);
		GUILayout.BeginHorizontal();

		int i;
		if(isRTL) {
			// Reverse order so the first button ends up on the right in RTL.
			for(i = buttons.Length - 1 ; i >= 0 ; i--) {
				GUIDrawButton(buttons[i], isRTL, _event);
			}
		}
		else {
			for(i = 0 ; i < buttons.Length ; i++) {
				GUIDrawButton(buttons[i], isRTL, _event);
			}
		}

		GUILayout.EndHorizontal();
		GUILayout.EndVertical();

		if(_event.type == EventType.Repaint) {
			buttonsRect = GUILayoutUtility.GetLastRect();
		}
	}

	void GUIDrawButton(ToolButtonStruct button, bool isRTL, Event _event) {

		// If state is visible, show the icon button on it's state
		if(button.visible) {
			try {
				if(isRTL) {
					// Slider before the toolbar button, in RTL
					if(button.type == ToolButtonType.Slider) {
						// Max and min are swapped, so dragging to the left raises the value in
						// RTL.
						button.sliderValue = GUILayout.HorizontalSlider(button.sliderValue, button.sliderMax, button.sliderMin, "Tool Bar Slider", "Tool Bar Slider Thumb");
					}

					// RTL mirrored icons
					iconEnabled = (button.iconEnabledRTL == null) ? button.iconEnabled : button.iconEnabledRTL;
					iconDisabled = (button.iconDisabledRTL == null) ? button.iconDisabled : button.iconDisabledRTL;
					GUILayout.Box(button.state ? iconEnabled : iconDisabled, "Tool Bar Button");

					// Store button rect
					if(button.rect == kConstants.NULLRECT && _event.type == EventType.Repaint) {
						button.rect = GUILayoutUtility.GetLastRect();
					}
				}
				else {
					iconEnabled = button.iconEnabled;
					iconDisabled = button.iconDisabled;

					// Icon before the slider, in LTR
					GUILayout.Box(button.state ? iconEnabled : iconDisabled, "Tool Bar Button");

					// Store button rect
					if(button.rect == kConstants.NULLRECT && _event.type == EventType.Repaint) {
						button.rect = GUILayoutUtility.GetLastRect();
					}

					if(button.type == ToolButtonType.Slider) {
						button.sliderValue = GUILayout.HorizontalSlider(button.sliderValue, button.sliderMin, button.sliderMax, "Tool Bar Slider", "Tool Bar Slider Thumb");
					}
				}

				if(!guiChangeHandled && GUI.changed) {
					k.events.DoToolButtonChange(button, button.sliderValue);
					guiChangeHandled = true;
				}

				if(button.rect != kConstants.NULLRECT) {
					// Left button only, and only after the scene has started.
					if(_event.type == EventType.MouseDown && _event.button == 0 && button.rect.Contains(_event.mousePosition) && kGlobals.sceneStarted) {
						clickedButton = button;
					}
					else if(_event.type == EventType.MouseUp && _event.button == 0 && RuntimeServices.EqualityOperator(clickedButton, button) && button.rect.Contains(_event.mousePosition)) {
						k.events.DoToolButtonClick(button);
						clickedButton = null;
					}
				}
				else {
					// A button with no stored rect yet cancels any pending press.
					clickedButton = null;
				}
			}
			catch(Exception) {
			}
		}
	}

	/// <summary>
	/// Returns the bar to Closed at height 0 with empty titles and NULLRECT geometry, so the next
	/// Show begins from a clean state.
	/// </summary>
	public override void OnDisable() {
		text = string.Empty;
		rawText = string.Empty;

		fromPositionY = 0;
		toPositionY = 0;
		currentPositionY = 0;
		smoothTime = 0;
		lastRTL = false;
		lastSkin = null;
		barRect = kConstants.NULLRECT;
		titleRect = kConstants.NULLRECT;
		buttonsRect = kConstants.NULLRECT;
		clickedButton = null;
		barState = ToolBarState.Closed;
	}

	//// EVENTS

	public override void OnScreenResize(object[] _params) {
		// Refreshes only when the fourth parameter is true; a non-bool value there makes the cast
		// throw.
		if((bool) _params[3]) {
			RefreshButtons();

		}
	}

	public override void OnScreenOrientationChanged(object[] _params) {
		RefreshButtons();

	}

	public override void Main() {
	}
}
