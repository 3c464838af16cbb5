/*
 * Builds the toolbar's button list from the "toolButtons" section of kData.service, one
 * ToolButtonStruct per key, sorted by each entry's order value. kToolButtons finds buttons by id
 * and passes visibility, state and slider changes on to them. Requests for an id not yet in the
 * static buttons array are queued and retried from Update every frame. Each ToolButtonStruct reads
 * its type, order, visibility and slider range from JSON. It loads four icon textures from
 * development resources or the current skin, and takes its hint from the language data, converted
 * for right-to-left layouts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One button's settings. The constructor leaves a new button enabled but not visible, with a 0..1
/// slider range and a NULLRECT rect, until JsonToObject fills it in.
/// </summary>
[Serializable]
public class ToolButtonStruct
{
	public string id;
	public string hint;
	public ToolButtonType type;
	public int order;
	public bool visible;
	/// <summary>
	/// JsonToObject sets this false when minVersion is not met, and SetVisible then keeps the
	/// button hidden.
	/// </summary>
	public bool enabled;
	public bool state;
	public float sliderMin;
	public float sliderMax;
	public float sliderValue;
	/// <summary>
	/// Normal and right-to-left variants of the disabled and enabled looks. Any of them can stay
	/// null when its asset is not found or loading throws.
	/// </summary>
	public Texture2D iconDisabled;
	public Texture2D iconEnabled;
	public Texture2D iconDisabledRTL;
	public Texture2D iconEnabledRTL;
	public Rect rect;
	
	public ToolButtonStruct ()
	{
		this.id = String.Empty;
		this.hint = kConstants.STRING_TRIPLE_DOTS;
		this.type = ToolButtonType.None;
		this.enabled = true;
		this.sliderMax = 1.0f;
		this.rect = kConstants.NULLRECT;
	}
	
	/// <summary>
	/// Fills the button from one toolButtons entry keyed by _id; slider bounds and value are read
	/// only for slider buttons. Any exception while reading is logged and ends parsing. Fields
	/// assigned before the failure keep their new values, and later ones keep the constructor
	/// defaults.
	/// </summary>
	public virtual void JsonToObject (string _id, LitJson.JsonData jsonData)
	{
		if (jsonData != null) {
			try {
				id = _id;
				type = ButtonTypeToEnum (kJson.JsonToString (jsonData ["type"])); 
				order = kJson.JsonToInt (jsonData ["order"]);
				visible = kJson.JsonToBoolean (jsonData ["visible"]); 
				if (type == ToolButtonType.Slider) {
					sliderMin = kJson.JsonToFloat (jsonData ["sliderMin"]);
					sliderMax = kJson.JsonToFloat (jsonData ["sliderMax"]);
					sliderValue = kJson.JsonToFloat (jsonData ["sliderValue"]);
				}
				// Runs after id is assigned because the icon paths are built from it.
				LoadIcons ();
				if (kJson.JsonContainsKey (jsonData, "minVersion")) {
					string minVersion = kJson.JsonToString (jsonData ["minVersion"]);
					// A negative CompareTo result, meaning the running version info sorts before
					// minVersion, disables the button.
					if (kService.self.GetVersionInfo ().CompareTo (minVersion) < 0)
						enabled = false;
				}
			} catch (System.Exception) {
				Debug.LogError (kLogMessages.ERR_DATA_MISSINGKEY_SERVICE);
			}
		}
	}
	
	/// <summary>
	/// With right-to-left language data the text first goes through kConverter.TextToRTL, with this
	/// button passed along.
	/// </summary>
	public virtual void SetHint (string _hint)
	{
		if (kService.data.IsRightToLeft ())
			_hint = kConverter.TextToRTL (_hint, this);
		this.hint = _hint;
	}
		
	public virtual void SetVisible (bool _visible)
	{
		// Showing only takes effect while enabled: SetVisible(true) copies enabled, so a button
		// disabled by minVersion stays hidden, while SetVisible(false) always hides.
		this.visible = (_visible ? enabled : _visible);
		ResetRect ();
	}
		
	public virtual void SetState (bool _state)
	{
		this.state = _state;
		ResetRect ();
	}
	
	/// <summary>
	/// Ignored for non-slider buttons; the value is stored as given, without clamping to
	/// sliderMin..sliderMax.
	/// </summary>
	public virtual void SetSliderValue (float _value)
	{
		if (type == ToolButtonType.Slider)
			this.sliderValue = _value;
	}
	
	public virtual void ResetRect ()
	{
		rect = kConstants.NULLRECT;
	}
	
	public virtual void ReloadIcons ()
	{
		LoadIcons ();
	}
	
	/// <summary>
	/// Trims and lower-cases the text before comparing it with TB_TYPE_BUTTON and TB_TYPE_SLIDER.
	/// Any other text falls back to Button, so None is never returned.
	/// </summary>
	ToolButtonType ButtonTypeToEnum (string typeString)
	{
		ToolButtonType type = ToolButtonType.None;
		string btnType = typeString.Trim ().ToLower ();
		if (btnType == kConstants.TB_TYPE_BUTTON)
			type = ToolButtonType.Button;
		else if (btnType == kConstants.TB_TYPE_SLIDER)
			type = ToolButtonType.Slider;
		else
			type = ToolButtonType.Button;
		return type;
	}
	
	/// <summary>
	/// Development skins load through Resources under SKIN_GUI_TOOL_BUTTON_ICONS with the
	/// development prefix; otherwise k.skinManager.LoadAsset is used with the current skin's
	/// prefix. Names are the path, a space and DISABLED or ENABLED, and RTL variants add another
	/// space and TB_IMAGE_POSTFIX_RTL. Exceptions are swallowed, leaving whichever icons were
	/// assigned before the failure.
	/// </summary>
	void LoadIcons ()
	{
		try {
			string path = string.Empty;
			SkinStruct skin = kSkinManager.skin;
			
			if (kService.skinManager.developmentSkin) {
				path = 
				kConstants.SKIN_GUI_TOOL_BUTTON_ICONS 
				+ "/" 
				+ kService.skinManager.developmentSkinPrefix 
				+ kConstants.TB_IMAGE_PREFIX 
				+ " " 
				+ id;
				iconDisabled = (Texture2D)Resources.Load (path + " " + kConstants.DISABLED, typeof(Texture2D));
				iconEnabled = (Texture2D)Resources.Load (path + " " + kConstants.ENABLED, typeof(Texture2D));
				iconDisabledRTL = (Texture2D)Resources.Load (path + " " + kConstants.DISABLED + " " + kConstants.TB_IMAGE_POSTFIX_RTL, typeof(Texture2D));
				iconEnabledRTL = (Texture2D)Resources.Load (path + " " + kConstants.ENABLED + " " + kConstants.TB_IMAGE_POSTFIX_RTL, typeof(Texture2D));
			} else {
				path = skin.prefix + kConstants.TB_IMAGE_PREFIX + " " + id;
				iconDisabled = k.skinManager.LoadAsset (path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				iconEnabled = k.skinManager.LoadAsset (path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
				iconDisabledRTL = k.skinManager.LoadAsset (path + " " + kConstants.DISABLED + " " + kConstants.TB_IMAGE_POSTFIX_RTL, typeof(Texture2D)) as Texture2D;
				iconEnabledRTL = k.skinManager.LoadAsset (path + " " + kConstants.ENABLED + " " + kConstants.TB_IMAGE_POSTFIX_RTL, typeof(Texture2D)) as Texture2D;
			}
		} catch (System.Exception) {
		}
	}
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/ToolButtons")]
public class kToolButtons : kGUIBase
{
	[NonSerialized]
	public static ToolButtonStruct[] buttons = new ToolButtonStruct[0];
	
	/// <summary>
	/// Requests for ids not found at call time, appended in call order and drained by Update.
	/// </summary>
	PendingButtonVisibilityStruct[] pendingButtonVisibility;
	PendingButtonStateStruct[] pendingButtonState;
	
	/// <summary>
	/// Scratch reference reused by most methods for their latest lookup; it carries nothing
	/// meaningful between calls.
	/// </summary>
	ToolButtonStruct button;
	
	public kToolButtons () : base ()
	{
		pendingButtonVisibility = new PendingButtonVisibilityStruct[0];
		pendingButtonState = new PendingButtonStateStruct[0];
	}

	public override void Initialize ()
	{
		base.Initialize ();
		// The flag keeps repeated Initialize calls from rebuilding the buttons array.
		if (!initialized) {
			CreateButtonsArray ();
			initialized = true;
		}
	}
	
	/// <summary>
	/// Linear scan returning the first button whose id matches under kUtils.StringsEqual, or null
	/// when none does.
	/// </summary>
	public virtual ToolButtonStruct GetButton (string id)
	{
		ToolButtonStruct btn = null;
		for (int i = 0, length = buttons.Length; i < length; i++)
			if (kUtils.StringsEqual (id, buttons [i].id, true)) {
				btn = buttons [i];
				break;
			}
		return btn;
	}
	
	/// <summary>
	/// Returns the value under the first key of the toolButtons object that matches id. Returns
	/// null when the section or key is absent, or when enumerating the section throws.
	/// </summary>
	public override LitJson.JsonData GetButtonData (LitJson.JsonData jsonData, string id)
	{
		LitJson.JsonData btnData = null;
		if (kJson.JsonContainsKey (jsonData, "toolButtons")) {
			try {
				LitJson.JsonData buttons = jsonData ["toolButtons"];
				foreach (KeyValuePair<string ,LitJson.JsonData> btn in buttons) {
					LitJson.JsonData button = btn.Value;
					string key = btn.Key;
					if (kUtils.StringsEqual (id, key, true)) {
						btnData = button;
						break;
					}
				}
			} catch (System.Exception) {
			}
		}
		return btnData;
	}
	
	/// <summary>
	/// Unknown ids are queued instead of dropped, so a request made before the buttons exist is
	/// applied later by Update. For a known button, all rects are cleared afterwards.
	/// </summary>
	public override void SetVisible (string id, bool visible)
	{
		button = GetButton (id);
		if (button != null) {
			button.SetVisible (visible);
			UpdateRects ();
		} else
			AddPendingButtonVisibility (id, visible);
	}
	
	public override bool GetVisible (string id)
	{
		bool visible = false;
		button = GetButton (id);
		if (button != null)
			visible = button.visible;
		return visible;
	}
	
	/// <summary>
	/// Same queueing as SetVisible, but no rects are cleared beyond the button's own.
	/// </summary>
	public override void SetState (string id, bool state)
	{
		button = GetButton (id);
		if (button != null)
			button.SetState (state);
		else
			AddPendingButtonState (id, state);
	}
	
	public override bool GetState (string id)
	{
		bool state = false;
		button = GetButton (id);
		if (button != null)
			state = button.state;
		return state;
	}
	
	public override void AddPendingButtonVisibility (string id, bool visible)
	{
		// Each call grows the array by one, and repeated requests for the same id are all kept.
		// They are applied in order within one frame, so the last one wins.
		pendingButtonVisibility = (PendingButtonVisibilityStruct[])kUtils.AddArrays (typeof(PendingButtonVisibilityStruct), pendingButtonVisibility, new PendingButtonVisibilityStruct[] { new PendingButtonVisibilityStruct (id, visible)});
	}
	
	public override void AddPendingButtonState (string id, bool state)
	{
		pendingButtonState = (PendingButtonStateStruct[])kUtils.AddArrays (typeof(PendingButtonStateStruct), pendingButtonState, new PendingButtonStateStruct[] { new PendingButtonStateStruct (id, state)});
	}
	
	public override void SetSliderValue (string id, float value)
	{
		ToolButtonStruct button = GetButton (id);
		if (button != null && button.type == ToolButtonType.Slider)
			button.SetSliderValue (value);
	}
	
	/// <summary>
	/// Returns 0 for unknown ids and for non-slider buttons.
	/// </summary>
	public override float GetSliderValue (string id)
	{
		float value = 0;
		button = GetButton (id);
		if (button != null && button.type == ToolButtonType.Slider)
			value = button.sliderValue;
		return value;
	}
	
	public override void Update ()
	{
		// Runs every frame, so pending requests are retried until their ids resolve.
		UpdatePendingButtonSettings ();
	}
	
	protected override void UpdatePendingButtonSettings ()
	{
		// Visibility entries are drained before state entries.
		UpdatePendingButtonVisibilitySettings ();
		UpdatePendingButtonStateSettings ();
	}
	
	/// <summary>
	/// Pending entries are retried every frame until their ids resolve; an entry is applied once
	/// when its id is found and then removed, while entries with unknown ids stay queued.
	/// </summary>
	protected override void UpdatePendingButtonVisibilitySettings ()
	{
		if (pendingButtonVisibility.Length > 0) {
			List<PendingButtonVisibilityStruct> remaining = new List<PendingButtonVisibilityStruct> ();
			for (int i = 0, count = pendingButtonVisibility.Length; i < count; i++) {
				button = GetButton (pendingButtonVisibility [i].id);
				if (button != null)
					button.SetVisible (pendingButtonVisibility [i].visibility);
				else
					remaining.Add (pendingButtonVisibility [i]);
			}
			pendingButtonVisibility = remaining.ToArray ();
		}
	}
	
	/// <summary>
	/// Same drain as the visibility queue: matched entries are applied and dropped, unmatched ones
	/// stay for the next frame.
	/// </summary>
	protected override void UpdatePendingButtonStateSettings ()
	{
		if (pendingButtonState.Length > 0) {
			List<PendingButtonStateStruct> remaining = new List<PendingButtonStateStruct> ();
			for (int i = 0, count = pendingButtonState.Length; i < count; i++) {
				button = GetButton (pendingButtonState [i].id);
				if (button != null)
					button.SetState (pendingButtonState [i].state);
				else
					remaining.Add (pendingButtonState [i]);
			}
			pendingButtonState = remaining.ToArray ();
		}
	}
	
	/// <summary>
	/// Hints are matched by button id in the toolButtons section of the current language data. A
	/// button without an entry gets the triple-dots placeholder, which SetHint still converts for
	/// right-to-left text.
	/// </summary>
	public override void UpdateHints ()
	{
		foreach (ToolButtonStruct btn in buttons) {
			LitJson.JsonData btnData = GetButtonData (kData.language.service, btn.id);
			if (btnData != null)
				btn.SetHint (kJson.JsonToString (btnData ["hint"]));
			else
				btn.SetHint (kConstants.STRING_TRIPLE_DOTS);
		}
	}
	
	public override void UpdateRects ()
	{
		// Only clears each rect to NULLRECT; no positions are computed here.
		foreach (ToolButtonStruct btn in buttons)
			btn.rect = kConstants.NULLRECT;
	}
	
	public override void UpdateIcons ()
	{
		foreach (ToolButtonStruct btn in buttons)
			btn.ReloadIcons ();
	}
	
	void CreateButtonsArray ()
	{
		// Clears the static array, appends one button per key and sorts by order ascending, then
		// loads hints. Without a toolButtons key the array stays empty and UpdateHints is not
		// called.
		buttons = new ToolButtonStruct[0];
		if (kJson.JsonContainsKey (kData.service, "toolButtons")) {
			LitJson.JsonData toolButtonsCollection = kData.service ["toolButtons"];
			if (toolButtonsCollection != null) {
				foreach (KeyValuePair<string ,LitJson.JsonData> btn in toolButtonsCollection) {
					button = new ToolButtonStruct ();
					button.JsonToObject (btn.Key, btn.Value);
					buttons = (ToolButtonStruct[])kUtils.AddArrays (typeof(ToolButtonStruct), buttons, new ToolButtonStruct[] { button });
				}
			}
			
			if (buttons.Length > 0)
				kUtils.SelectionSort (buttons, delegate(object item1,object item2) {
					// Example: orders 3, 1, 2 compare into the sequence 1, 2, 3.
					return ((item1 as ToolButtonStruct).order < (item2 as ToolButtonStruct).order
						? -1
						: ((item1 as ToolButtonStruct).order > (item2 as ToolButtonStruct).order
								? 1
								: 0));
				});
			UpdateHints ();
		}
	}
	
	public override void Main ()
	{
	}
}
