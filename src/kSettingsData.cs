/*
 * Builds the settings menu model from JSON and keeps each entry's display state. A group's
 * JsonToObject creates one SettingStruct for each entry under "settings", fills it, and gives it a
 * back-reference to the group. Each setting holds toggle or slider state and icons loaded from the
 * current skin. Its setters clear the cached layout rect so that it gets measured again.
 * CheckResources asks the group's settingsPage to supply any icons that failed to load and any
 * labels still showing the placeholder. PendingSettingsStruct carries a group id, a setting id and
 * a state, with a hasBeenSet flag.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class PendingSettingsStruct
{
	// Group id
	public string groupId;

	// Setting id
	public string id;

	// Setting state
	public bool state;

	// Determines if the setting has been already set
	public bool hasBeenSet;

	// Constructor
	public PendingSettingsStruct(string _groupId, string _id, bool _state)
	{
		// hasBeenSet is not set here, so it starts false.
		this.groupId = _groupId;
		this.id = _id;
		this.state = _state;
	}
}

/// <summary>
/// A single entry in a group, either a toggle or a slider, with a label, icons and a cached layout
/// rect.
/// </summary>
[System.Serializable]
public class SettingStruct
{
	// The string id
	public string id;

	// Setting type
	public SettingType type;

	// Setting label
	public string text;

	// Internal storing data
	public object data;

	// Setting toggle icon enabled
	public Texture2D iconEnabled;

	// Setting toggle icon disabled
	public Texture2D iconDisabled;

	// Setting additional icon
	public Texture2D iconAdditional;

	// Setting order
	public int order;

	// Toggle visibility
	public bool visible;

	// Toggle is available
	public bool enabled;

	// Toggle state, on / off
	public bool state;

	// The minimum slider's value
	public float sliderMin;

	// The maximum slider's value
	public float sliderMax;

	// The current slider's value
	public float sliderValue;

	// Setting rect to clip on when swiping
	public Rect rect;

	// Group
	[System.NonSerialized]
	public SettingsGroupStruct group;

	// Constructor
	public SettingStruct()
	{
		this.id = string.Empty;
		this.type = SettingType.None;
		// The triple-dots placeholder tells CheckResources that a real label still needs to be
		// requested.
		this.text = kConstants.STRING_TRIPLE_DOTS;
		this.enabled = true;
		// With sliderMin left at 0, a new slider's range is 0 to 1 until JSON or SetSliderValue
		// changes it.
		this.sliderMax = 1.0f;
		this.rect = kConstants.NULLRECT;
	}

	public virtual void JsonToObject(string _id, JsonData jsonData)
	{
		if (!Equals(jsonData, null))
		{
			try
			{
				// id is assigned before LoadIcons runs, because LoadIcons reads id to detect
				// language settings.
				id = _id;
				type = SettingTypeToEnum(kJson.JsonToString(jsonData["type"]));
				order = kJson.JsonToInt(jsonData["order"]);
				visible = kJson.JsonToBoolean(jsonData["visible"]);

				if (type == SettingType.Slider)
				{
					sliderMin = kJson.JsonToFloat(jsonData["sliderMin"]);
					sliderMax = kJson.JsonToFloat(jsonData["sliderMax"]);
					sliderValue = kJson.JsonToFloat(jsonData["sliderValue"]);
				}
				else if (type == SettingType.Toggle) LoadIcons();

				// The catch below logs any failure, including a missing key. Fields already
				// assigned keep their values.
				if (kJson.JsonContainsKey(jsonData, "minVersion"))
				{
					string reqVersion = kJson.JsonToString(jsonData["minVersion"]);
					// If the running version sorts before minVersion, the setting is disabled.
					// After that, SetVisible(true) leaves it hidden.
					if (kService.self.GetVersionInfo().CompareTo(reqVersion) < 0) enabled = false;
				}
			}
			catch (System.Exception)
			{
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE);
			}
		}
	}

	// Sets setting text
	public virtual void SetText(string _text, int contentWidth)
	{
		if (k.data.IsRightToLeft())
		{
			if (!kUtils.StringEmpty(_text))
				_text = kConverter.TextToRTL(_text, (float)(contentWidth - iconDisabled.width), k.skinManager.GetCurrentGUISkin().GetStyle("Settings Toggle Label"));
		}

		text = _text;
		// Clearing the rect makes the new text get measured again.
		ResetRect();
	}

	// Sets setting visibility
	public virtual void SetVisible(bool _visible)
	{
		// A setting is visible only when asked to be and also enabled. For example,
		// SetVisible(true) on a disabled setting gives false.
		visible = (_visible) ? enabled : _visible;
		ResetRect();
	}

	// Sets item state (on/off)
	public virtual void SetState(bool _state)
	{
		state = _state;
		ResetRect();
	}

	// Sets item additional icon
	public virtual void SetAdditionalIcon(Texture2D _icon)
	{
		iconAdditional = _icon;
		ResetRect();
	}

	public virtual void SetSliderValue(float _value, float _minimum, float _maximum)
	{
		// Has no effect on toggles. The single-argument overload below keeps the current range.
		if (type == SettingType.Slider)
		{
			sliderValue = _value;
			sliderMin = _minimum;
			sliderMax = _maximum;
		}
	}

	public virtual void SetSliderValue(float _value)
	{
		if (type == SettingType.Slider) sliderValue = _value;
	}

	// Sets setting rect
	public virtual void SetRect(Rect _rect)
	{
		rect = _rect;
	}

	// Resets a setting rect
	public virtual void ResetRect()
	{
		rect = kConstants.NULLRECT;
	}

	public virtual void SetDefaultIcons()
	{
		LoadIcons();
	}

	public virtual void ReloadIcons()
	{
		LoadIcons();
	}

	// Converts a setting type string to an enum equivalent
	private SettingType SettingTypeToEnum(string typeString)
	{
		SettingType type = SettingType.None;
		string rawValue = typeString.Trim().ToLower();

		// After trimming and lowercasing, any string that matches neither constant becomes Toggle,
		// so this method never returns None.
		if (rawValue == kConstants.SETTING_TYPE_TOGGLE) type = SettingType.Toggle;
		else if (rawValue == kConstants.SETTING_TYPE_SLIDER) type = SettingType.Slider;
		else type = SettingType.Toggle;

		return type;
	}

	/// <summary>
	/// Chooses a narrated icon variant for language settings whose narration exists. Any exception
	/// is swallowed, which can leave icons null until CheckResources asks the page for them.
	/// </summary>
	private void LoadIcons()
	{
		try
		{
			string prefix = string.Empty;
			SkinStruct skin = kSkinManager.skin;

			string suffix = string.Empty;

			// Narrated-specific settings

			// Audio narration available
			if (id.IndexOf(kConstants.SETTING_PREFIX_LANGUAGES) > -1)
			{
				string langId = id.Replace(kConstants.SETTING_PREFIX_LANGUAGES, string.Empty);
				if (k.audioListener.HasNarration(langId)) suffix = " " + kConstants.SETTING_TOGGLE_IMAGE_NARRATED;
			}

			// Check for development skin
			if (kService.skinManager.developmentSkin)
			{
				// A development skin loads from Resources and applies the suffix only to the
				// disabled icon.
				prefix = kConstants.SKIN_GUI_SETTINGS + "/" + kService.skinManager.developmentSkinPrefix + kConstants.SETTING_TOGGLE_IMAGE_PREFIX;
				iconDisabled = Resources.Load(prefix + " " + kConstants.DISABLED + suffix, typeof(Texture2D)) as Texture2D;
				iconEnabled = Resources.Load(prefix + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
			}
			else
			{
				prefix = skin.prefix + kConstants.SETTING_TOGGLE_IMAGE_PREFIX;
				iconDisabled = k.skinManager.LoadAsset(prefix + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				iconEnabled = k.skinManager.LoadAsset(prefix + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;

				// Check specialized skin version only for narrated settings
				Texture2D specialDisabled = k.skinManager.LoadAsset(prefix + " " + kConstants.DISABLED + suffix, typeof(Texture2D)) as Texture2D;
				Texture2D specialEnabled = k.skinManager.LoadAsset(prefix + " " + kConstants.ENABLED + suffix, typeof(Texture2D)) as Texture2D;

				// A suffixed variant replaces a plain icon only when the suffix is non-empty and
				// the asset was found.
				if (suffix != string.Empty)
				{
					if (specialDisabled) iconDisabled = specialDisabled;
					if (specialEnabled) iconEnabled = specialEnabled;
				}
			}
		}
		catch (System.Exception) {}
	}

	public virtual void CheckResources()
	{
		CheckResources(group);
	}

	/// <summary>
	/// Only toggles that have a group are checked. A missing icon triggers UpdateIcons, and a
	/// placeholder label triggers UpdateTexts.
	/// </summary>
	public virtual void CheckResources(SettingsGroupStruct group)
	{
		if (type == SettingType.Toggle && !Equals(group, null))
		{
			if (iconDisabled == null || iconEnabled == null)
				if (group.settingsPage) group.settingsPage.UpdateIcons(this);

			if (text == kConstants.STRING_TRIPLE_DOTS && group.settingsPage) group.settingsPage.UpdateTexts(this);				
		}
	}
}

/// <summary>
/// All fields except settingsPage are marked NonSerialized.
/// </summary>
[System.Serializable]
public class SettingsGroupStruct
{
	// The string id
	[System.NonSerialized]
	public string id;

	// Order
	[System.NonSerialized]
	public int order;

	// Setting label
	[System.NonSerialized]
	public string text;

	// Toggle visibility
	[System.NonSerialized]
	public bool visible;

	// Toggle is available
	[System.NonSerialized]
	public bool enabled;

	// The settings collection
	[System.NonSerialized]
	public SettingStruct[] settings;

	// Referenced settings page
	public kSettingsPage settingsPage;

	// Constructor
	public SettingsGroupStruct()
	{
		this.id = string.Empty;
		this.text = kConstants.STRING_TRIPLE_DOTS;
		this.enabled = true;
		this.settings = new SettingStruct[0];
	}

	public virtual void JsonToObject(string _id, JsonData jsonData)
	{
		if (!Equals(jsonData, null))
		{
			try
			{
				id = _id;
				order = kJson.JsonToInt(jsonData["order"]);
				visible = kJson.JsonToBoolean(jsonData["visible"]);

				// Add settings
				if (kJson.JsonContainsKey(jsonData, "settings"))
				{
					// Settings are appended in JSON enumeration order. Each one grows the array by
					// one, for example 0, then 1, then 2 elements.
					foreach (KeyValuePair<string, JsonData> entry in jsonData["settings"])
					{
						SettingStruct setting = new SettingStruct();
						setting.JsonToObject(entry.Key, entry.Value);
						// This back-reference is what the parameterless CheckResources on a
						// setting uses.
						setting.group = this;

						settings = (SettingStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SettingStruct), settings, new SettingStruct[] { setting });
					}
				}

				if (kJson.JsonContainsKey(jsonData, "minVersion"))
				{
					string reqVersion = kJson.JsonToString(jsonData["minVersion"]);
					// This disables only the group itself; its settings' enabled flags stay
					// unchanged.
					if (kService.self.GetVersionInfo().CompareTo(reqVersion) < 0) enabled = false;
				}

			}
			catch (System.Exception)
			{
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE);
			}
		}
	}

	// Sets group text
	public virtual void SetText(string _text, int contentWidth)
	{
		if (kService.data.IsRightToLeft())
		{
			if (!kUtils.StringEmpty(_text)) _text = kConverter.TextToRTL(_text);
		}

		text = _text;
	}

	// Sets grouo visibility
	public virtual void SetVisible(bool _visible)
	{
		// Follows the same rule as the settings: a disabled group stays hidden.
		visible = (_visible) ? enabled : _visible;
	}

	public virtual void CheckResources()
	{
		if (text == kConstants.STRING_TRIPLE_DOTS && settingsPage) settingsPage.UpdateTexts(this);

		// Passes this group explicitly, so each child is checked against its current parent.
		foreach (SettingStruct setting in settings) setting.CheckResources(this);
	}
}
