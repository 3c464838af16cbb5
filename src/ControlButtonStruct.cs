/*
 * Holds one control-bar entry (button, image or separator) read from JSON, with its icons,
 * thumbnail, layout rect and display flags. JsonToObject parses the type and style and records
 * them as originals. It then loads icons and the thumbnail, and builds popup children recursively,
 * each pointing back through parent. UpdateType, UpdateStyle and UpdateVisible later apply
 * overrides from another JSON object; the first two fall back to the stored originals when a key
 * is absent. SetText, SetVisible and SetState change display state and reset rect; SetText also
 * measures the label to decide isFixed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using RenderSharp;
using UnityEngine;

[Serializable]
public class ControlButtonStruct {
	[NonSerialized] public string id = string.Empty;
	/// <summary>
	/// text and rawText start as the triple-dots placeholder, which SetText and SetVisible treat as
	/// "no label" and use to hide ordinary buttons.
	/// </summary>
	[NonSerialized] public string text = kConstants.STRING_TRIPLE_DOTS;
	[NonSerialized] public string rawText = kConstants.STRING_TRIPLE_DOTS;
	[NonSerialized] public ControlButtonType type = ControlButtonType.None;
	[NonSerialized] public ControlButtonStyle style = ControlButtonStyle.None;
	[NonSerialized] public ControlButtonImageStyle imageStyle = ControlButtonImageStyle.None;
	[NonSerialized] public ControlSeparatorStyle separatorStyle = ControlSeparatorStyle.None;
	[NonSerialized] public int order;
	[NonSerialized] public bool toggle;
	[NonSerialized] public bool visible;
	[NonSerialized] public bool state;
	[NonSerialized] public string infoId = string.Empty;
	[NonSerialized] public ControlButtonStruct parent;
	/// <summary>
	/// Starts as an empty array rather than null, so JsonToObject can append children with Concat
	/// and callers can read Length without a null check.
	/// </summary>
	[NonSerialized] public ControlButtonStruct[] popupButtons = new ControlButtonStruct[0];
	[NonSerialized] public bool isPopupButton;
	[NonSerialized] public bool isFixed;
	[NonSerialized] public bool hasIcon;
	[NonSerialized] public bool hasPopupButtons;
	[NonSerialized] public Texture2D iconDisabled;
	[NonSerialized] public Texture2D iconEnabled;
	[NonSerialized] public Texture2D iconExpand;
	[NonSerialized] public Texture2D iconCollapse;
	[NonSerialized] public Texture2D thumbnail;
	/// <summary>
	/// Every call to SetText, SetVisible or SetState sets this back to NULLRECT through ResetRect.
	/// </summary>
	[NonSerialized] public Rect rect = kConstants.NULLRECT;
	[NonSerialized] public bool expandable;
	[NonSerialized] public bool expanded;
	
	[NonSerialized] public string serviceLangId = string.Empty;
	
	/// <summary>
	/// origType, origStyle and origImageStyle keep the values JsonToObject parsed, so UpdateType
	/// and UpdateStyle can restore them when an override omits the key.
	/// </summary>
	private ControlButtonType origType = ControlButtonType.None;
	private ControlButtonStyle origStyle = ControlButtonStyle.None;
	private ControlButtonImageStyle origImageStyle = ControlButtonImageStyle.None;
	public ControlSeparatorStyle origSeparatorStyle = ControlSeparatorStyle.None;
	private bool origVisible = true;
	/// <summary>
	/// Set by SetText when the text is the placeholder; cleared by UpdateVisible whenever an
	/// override carries a "visible" key.
	/// </summary>
	[NonSerialized] public bool forceHidden;

	public ControlButtonStruct(string _id, string _text, ControlButtonType _type,
		ControlButtonStyle _style, ControlSeparatorStyle _separatorStyle, int _order,
		bool _toggle, bool _visible, bool _state, string _infoId) {
	}
	
	public ControlButtonStruct() {}
	
	/// <summary>
	/// A null jsonData leaves the object untouched. Any exception, such as a missing required key,
	/// is caught and logged as a missing-key error. Fields assigned before the failure keep their
	/// new values.
	/// </summary>
	public virtual void JsonToObject(string _id, JsonData jsonData) {
		if (jsonData != null) {
			try {
				id = _id;
				type = ButtonTypeToEnum(kJson.JsonToString(jsonData["type"]));
				origType = type;
				// Separators read only style, order and visible; they get no icons, thumbnail or
				// popup children.
				if (type == ControlButtonType.Separator) {
					separatorStyle = SeparatorStyleToEnum(
						kJson.JsonToString(jsonData["style"]));
					origSeparatorStyle = separatorStyle;
					order = kJson.JsonToInt(jsonData["order"]);
					visible = kJson.JsonToBoolean(jsonData["visible"]);
				} else {
					imageStyle = ButtonImageStyleToEnum(
						kJson.JsonToString(jsonData["style"]));
					style = ButtonStyleToEnum(
						kJson.JsonToString(jsonData["style"]));
					origStyle = style;
					origImageStyle = imageStyle;
					// Short-circuit: a Related style makes the entry a toggle without reading the
					// "toggle" key at all.
					toggle = style == ControlButtonStyle.Related || kJson.JsonToBoolean(jsonData["toggle"]);
					order = kJson.JsonToInt(jsonData["order"]);
					visible = kJson.JsonToBoolean(jsonData["visible"]);
					// infoId is optional; if it cannot be read it stays an empty string instead of
					// aborting the whole parse.
					try {
						infoId = kJson.JsonToString(jsonData["infoId"]);
					} catch (Exception) {}
					
					if (kJson.JsonContainsKey(jsonData, "expandable"))
						expandable = kJson.JsonToBoolean(jsonData["expandable"]);
					
					if (kJson.JsonContainsKey(jsonData, "serviceLangId"))
						serviceLangId = kJson.JsonToString(jsonData["serviceLangId"]);
					
					// LoadIcons branches on type, style, id and expandable, so it has to run after
					// all of these are assigned above.
					LoadIcons();
					LoadThumbnail();
					
					if (kJson.JsonContainsKey(jsonData, "popupButtons")) {
						// Each popup key becomes the child's id, and the child is parsed by the
						// same method, so popups can themselves carry popups. Concat builds a new
						// array for every child.
						foreach (KeyValuePair<string, JsonData> popupButton in jsonData["popupButtons"]) {
							ControlButtonStruct temp = new ControlButtonStruct();
							temp.JsonToObject(popupButton.Key, popupButton.Value);
							temp.isPopupButton = true;
							temp.parent = this;
							popupButtons = popupButtons.Concat(new ControlButtonStruct[]{temp}).ToArray();
						}
						if (popupButtons.Length > 0) hasPopupButtons = true;
					}
				}
				// Recorded after both branches, so separators and buttons alike keep their parsed
				// visibility.
				origVisible = visible;
			} catch (Exception) {
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT);
			}
		}
	}
	
	/// <summary>
	/// Only button-like types react; separators ignore the call. rawText keeps the text as given,
	/// while text holds the right-to-left converted form used for display and for the width
	/// measurement in CalcButtonFixed.
	/// </summary>
	public virtual void SetText(string _text) {
		if (IsButton()) {
			rawText = _text;
			if (k.data.IsRightToLeft()) {
				_text = kConverter.TextToRTL(_text, this);
			}
			text = _text;
			
			CalcButtonFixed();
			ResetRect();
			// For example, SetText("...") on a Button sets forceHidden and hides it, while an
			// Image with that text stays as it was.
			if (kUtils.StringsEqual(_text, kConstants.STRING_TRIPLE_DOTS) && type != ControlButtonType.Image) {
				forceHidden = true;
				SetVisible(false);
			}
		}
	}

	/// <summary>
	/// For ordinary buttons still showing the placeholder text, the request is overridden and
	/// visible becomes false. Separators and images take _visible as given.
	/// </summary>
	public virtual void SetVisible(bool _visible) {
		if (type != ControlButtonType.Separator && type != ControlButtonType.Image && kUtils.StringsEqual(text, kConstants.STRING_TRIPLE_DOTS))
			visible = false;
		else
			visible = _visible;
		ResetRect();
	}
	
	public virtual void SetState(bool _state) {
		if (IsButton()) {
			state = _state;
			ResetRect();
		}
	}
	
	public virtual void ResetRect() {
		rect = kConstants.NULLRECT;	
	}
	
	public virtual void ReloadIcons() {
		LoadIcons();
	}
	
	/// <summary>
	/// Button, ButtonFixed, ButtonStretched and Image count as buttons; Separator and None do not.
	/// </summary>
	public virtual bool IsButton() {
		return new[] {ControlButtonType.Button, ControlButtonType.ButtonFixed, ControlButtonType.ButtonStretched, ControlButtonType.Image}.Contains(type);
	}
	
	public virtual bool IsSeparator() {
		return type == ControlButtonType.Separator;
	}

	/// <summary>
	/// No "type" key means the type parsed by JsonToObject comes back.
	/// </summary>
	public virtual void UpdateType(JsonData jsonData) {
		if (kJson.JsonContainsKey(jsonData, "type"))
			type = ButtonTypeToEnum(kJson.JsonToString(jsonData["type"]));
		else
			type = origType;
	}
	
	/// <summary>
	/// An empty "style" string keeps the current style, but imageStyle still becomes None, because
	/// ButtonImageStyleToEnum maps anything unknown to None. Icons are reloaded afterwards because
	/// their paths depend on style.
	/// </summary>
	public virtual void UpdateStyle(JsonData jsonData) {
		if (kJson.JsonContainsKey(jsonData, "style")) {
			if (kJson.JsonToString(jsonData["style"]) != string.Empty)
				style = ButtonStyleToEnum(kJson.JsonToString(jsonData["style"]));
			imageStyle = ButtonImageStyleToEnum(kJson.JsonToString(jsonData["style"]));
		} else {
			style = origStyle;
			imageStyle = origImageStyle;
		}
		ReloadIcons();
	}
	
	/// <summary>
	/// Acts only when the key is present. QuizGame is forced hidden when no quiz is available or
	/// the site lock reports hijacked, and OtherGame when hijacked; every other style takes the
	/// JSON value.
	/// </summary>
	public virtual void UpdateVisible(JsonData jsonData, string id) {
		if (kJson.JsonContainsKey(jsonData, "visible")) {
			forceHidden = false;
			if ((((style == ControlButtonStyle.QuizGame) && (!k.control.IsQuizAvailable() || k.siteLock.hijacked)) || (style == ControlButtonStyle.OtherGame && k.siteLock.hijacked)))
				visible = false;
			else
				visible = kJson.JsonToBoolean(jsonData["visible"]);
		}
	}
	
	/// <summary>
	/// Matching is done on the trimmed, lower-cased string, so " BUTTON " and "button" give the
	/// same result. Empty or unknown strings fall back to Button.
	/// </summary>
	public virtual ControlButtonType ButtonTypeToEnum(string typeString) {
		ControlButtonType result = ControlButtonType.None;
		string s = typeString.Trim().ToLower();
		if (s == kConstants.CB_TYPE_BUTTON)
			result = ControlButtonType.Button;
		else if (s == kConstants.CB_TYPE_BUTTON_FIXED)
			result = ControlButtonType.ButtonFixed;
		else if (s == kConstants.CB_TYPE_BUTTON_STRETCHED)
			result = ControlButtonType.ButtonStretched;
		else if (s == kConstants.CB_TYPE_SEPARATOR)
			result = ControlButtonType.Separator;
		else if (s == kConstants.CB_TYPE_IMAGE)
			result = ControlButtonType.Image;
		else
			result = ControlButtonType.Button;
		return result;
	}
	
	/// <summary>
	/// Inverse of ButtonTypeToEnum; None maps to the button string.
	/// </summary>
	public virtual string ButtonTypeToString(ControlButtonType typeEnum) {
		string result = string.Empty;
		switch (typeEnum) {
			case ControlButtonType.Button:
				result = kConstants.CB_TYPE_BUTTON;
				break;
			case ControlButtonType.ButtonFixed:
				result = kConstants.CB_TYPE_BUTTON_FIXED;
				break;
			case ControlButtonType.ButtonStretched:
				result = kConstants.CB_TYPE_BUTTON_STRETCHED;
				break;
			case ControlButtonType.Separator:
				result = kConstants.CB_TYPE_SEPARATOR;
				break;
			case ControlButtonType.Image:
				result = kConstants.CB_TYPE_IMAGE;
				break;
			default:
				result = kConstants.CB_TYPE_BUTTON;
				break;
		}
		return result;
	}
	
	/// <summary>
	/// Unknown or empty strings yield None, which LoadIcons treats as "no style icon".
	/// </summary>
	public virtual ControlButtonStyle ButtonStyleToEnum(string styleString) {
		ControlButtonStyle result = ControlButtonStyle.None;
		string s = styleString.Trim().ToLower();
		if (s == kConstants.CB_STYLE_NARRANIM)
			result = ControlButtonStyle.NarrAnim;
		else if (s == kConstants.CB_STYLE_NARRATION)
			result = ControlButtonStyle.Narration;
		else if (s == kConstants.CB_STYLE_ANIMATION)
			result = ControlButtonStyle.Animation;
		else if (s == kConstants.CB_STYLE_QUIZGAME)
			result = ControlButtonStyle.QuizGame;
		else if (s == kConstants.CB_STYLE_OTHERGAME)
			result = ControlButtonStyle.OtherGame;
		else if (s == kConstants.CB_STYLE_TIMELINE)
			result = ControlButtonStyle.Timeline;
		else if (s == kConstants.CB_STYLE_WALKING)
			result = ControlButtonStyle.Walking;
		else if (s == kConstants.CB_STYLE_GLOBE)
			result = ControlButtonStyle.Globe;
		else if (s == kConstants.CB_STYLE_RELATED)
			result = ControlButtonStyle.Related;
		else if (s == kConstants.CB_STYLE_CUSTOM)
			result = ControlButtonStyle.Custom;
		return result;
	}
	
	/// <summary>
	/// None has no case here and comes back as an empty string.
	/// </summary>
	public virtual string ButtonStyleToString(ControlButtonStyle styleEnum) {
		string result = string.Empty;
		switch (styleEnum) {
			case ControlButtonStyle.NarrAnim:
				result = kConstants.CB_STYLE_NARRANIM;
				break;
			case ControlButtonStyle.Narration:
				result = kConstants.CB_STYLE_NARRATION;
				break;
			case ControlButtonStyle.Animation:
				result = kConstants.CB_STYLE_ANIMATION;
				break;
			case ControlButtonStyle.QuizGame:
				result = kConstants.CB_STYLE_QUIZGAME;
				break;
			case ControlButtonStyle.OtherGame:
				result = kConstants.CB_STYLE_OTHERGAME;
				break;
			case ControlButtonStyle.Timeline:
				result = kConstants.CB_STYLE_TIMELINE;
				break;
			case ControlButtonStyle.Walking:
				result = kConstants.CB_STYLE_WALKING;
				break;
			case ControlButtonStyle.Globe:
				result = kConstants.CB_STYLE_GLOBE;
				break;
			case ControlButtonStyle.Related:
				result = kConstants.CB_STYLE_RELATED;
				break;
			case ControlButtonStyle.Custom:
				result = kConstants.CB_STYLE_CUSTOM;
				break;
		}
		return result;
	}
	
	/// <summary>
	/// Only the normal and separated strings are recognised; everything else, including other
	/// button style names, gives None.
	/// </summary>
	public virtual ControlButtonImageStyle ButtonImageStyleToEnum(string styleString) {
		ControlButtonImageStyle result = ControlButtonImageStyle.None;
		string s = styleString.Trim().ToLower();
		if (s == kConstants.CB_IMAGE_STYLE_NORMAL)
			result = ControlButtonImageStyle.Normal;
		else if (s == kConstants.CB_IMAGE_STYLE_SEPARATED)
			result = ControlButtonImageStyle.Separated;
		return result;
	}
	
	public virtual string ButtonImageStyleToString(ControlButtonImageStyle styleEnum) {
		string result = string.Empty;
		switch (styleEnum) {
			case ControlButtonImageStyle.Normal:
				result = kConstants.CB_IMAGE_STYLE_NORMAL;
				break;
			case ControlButtonImageStyle.Separated:
				result = kConstants.CB_IMAGE_STYLE_SEPARATED;
				break;
		}
		return result;
	}
	
	/// <summary>
	/// Unknown strings default to Space, matching SeparatorStyleToString's default.
	/// </summary>
	public virtual ControlSeparatorStyle SeparatorStyleToEnum(string styleString) {
		ControlSeparatorStyle result = ControlSeparatorStyle.None;
		string s = styleString.Trim().ToLower();
		if (s == kConstants.CB_SEPARATOR_STYLE_SPACE)
			result = ControlSeparatorStyle.Space;
		else if (s == kConstants.CB_SEPARATOR_STYLE_LINE)
			result = ControlSeparatorStyle.Line;
		else
			result = ControlSeparatorStyle.Space;
		return result;
	}
	
	public virtual string SeparatorStyleToString(ControlSeparatorStyle styleEnum) {
		string result = string.Empty;
		switch (styleEnum) {
			case ControlSeparatorStyle.Space:
				result = kConstants.CB_SEPARATOR_STYLE_SPACE;
				break;
			case ControlSeparatorStyle.Line:
				result = kConstants.CB_SEPARATOR_STYLE_LINE;
				break;
			default:
				result = kConstants.CB_SEPARATOR_STYLE_SPACE;
				break;
		}
		return result;
	}
	
	/// <summary>
	/// Non-image buttons take their icons from one of three sources. Custom style loads from
	/// Resources by id. A development skin loads from Resources using the development prefix and
	/// the style's enum name. Otherwise the skin manager loads with the skin prefix and the enum
	/// name. Image buttons try the folder for the current skin base and size first, then fall back
	/// to the shared folder. In every case hasIcon is true only when both the enabled and disabled
	/// textures loaded.
	/// </summary>
	private void LoadIcons() {
		var path = string.Empty;
		var skin = kSkinManager.skin;

		if (type != ControlButtonType.Image) {
			if (style != ControlButtonStyle.None) {
				try {
					if (style == ControlButtonStyle.Custom) {
						path = kConstants.SKIN_GUI_CONTROL_BUTTON_ICONS + "/" + kConstants.CB_IMAGE_PREFIX + " " + id;
						iconDisabled = Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
						iconEnabled = Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
					} else if (kService.skinManager.developmentSkin) {
						path = kConstants.SKIN_GUI_CONTROL_BUTTON_ICONS + "/" + kService.skinManager.developmentSkinPrefix + kConstants.CB_IMAGE_PREFIX + " " + style.ToString();
						iconDisabled = Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
						iconEnabled = Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
					} else {
						path = skin.prefix + kConstants.CB_IMAGE_PREFIX + " " + style.ToString();
						iconDisabled = k.skinManager.LoadAsset(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
						iconEnabled = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
					}
				} catch (Exception) {}
				hasIcon = iconDisabled != null && iconEnabled != null;
			}
			// The expand and collapse icons come from the skin whenever expandable is set,
			// independent of style.
			if (expandable) {
				iconExpand = k.skinManager.LoadTextureFromSkin("GUI Text Game Window Button Compact");
				iconCollapse = k.skinManager.LoadTextureFromSkin("GUI Text Game Window Button Full");
			}
		} else {
			try {
				path = kConstants.SKIN_GUI_CONTROL_BUTTON_IMAGES + "/" + kConstants.CB_ICON_PREFIX + " " + id;
				iconDisabled = Resources.Load(kConstants.SKIN_GUI_CONTROL_BUTTON_IMAGES + "/" + k.skinManager.GetCurrentSkinBaseId() + k.skinManager.GetCurrentSkinSize() + "/" + kConstants.CB_ICON_PREFIX + " " + id + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				if (!iconDisabled) iconDisabled = Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				
				iconEnabled = Resources.Load(kConstants.SKIN_GUI_CONTROL_BUTTON_IMAGES + "/" + k.skinManager.GetCurrentSkinBaseId() + k.skinManager.GetCurrentSkinSize() + "/" + kConstants.CB_ICON_PREFIX + " " + id + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
				if (!iconEnabled) iconEnabled = Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D; 
			} catch (Exception ex) {
				RenderSharp.Debug.Log(ex);
			}
			hasIcon = iconDisabled != null && iconEnabled != null;
		}
	}

	/// <summary>
	/// Skipped for an empty id. Bundle scenes look the thumbnail up through a ThumbnailImageData
	/// object found in the scene; other scenes load it from Resources. A loaded texture is queued
	/// for scaling to the thumbnail size times skinSize. Any exception, including a scene without
	/// ThumbnailImageData, leaves thumbnail null.
	/// </summary>
	public virtual void LoadThumbnail() {
		if (!kUtils.StringEmpty(id)) {
			try {
				if (k.dataSource.IsBundleScene())
					thumbnail = (UnityEngine.Object.FindObjectOfType(typeof (ThumbnailImageData)) as ThumbnailImageData).GetThumbnailById(id);
				else
					thumbnail = Resources.Load(kConstants.SKIN_GUI_CONTROL_BUTTON_THUMBNAILS + "/" + kConstants.THUMBNAIL_PREFIX + " " + id, typeof(Texture2D)) as Texture2D;
				if (thumbnail) k.screen.AsyncScaleThumbnail(this, (int) (kConstants.THUMBNAIL_WIDTH * kGlobals.skinSize), (int) (kConstants.THUMBNAIL_HEIGHT * kGlobals.skinSize));
			} catch (Exception) {
				thumbnail = null;
			}
		}
	}
	
	/// <summary>
	/// ButtonFixed is always fixed, and ButtonStretched and Image never are. Plain Button is fixed
	/// only if its measured width fits the skin's fixedWidth. Example: padding 10+10, label margins
	/// 4+4, text 60, icon margins 2+2 and icon 24 gives 116, which is fixed under a fixedWidth of
	/// 120. Without a GUI skin, isFixed is left unchanged.
	/// </summary>
	private void CalcButtonFixed() {
		switch (type) {
			case ControlButtonType.ButtonFixed:
				isFixed = true;
				break;
			case ControlButtonType.ButtonStretched:
			case ControlButtonType.Image:
				isFixed = false;
				break;
			default:
				var guiSkin = k.skinManager.GetCurrentGUISkin();
				if (guiSkin) {
					var buttonStyle = guiSkin.GetStyle("Control Button Fixed Disabled");
					var labelStyle = guiSkin.GetStyle("Control Button Label");
					var iconStyle = guiSkin.GetStyle("Control Button Icon");
					var expandStyle = guiSkin.GetStyle("Control Button Expand Icon");
					var labelFontSize = labelStyle.fontSize;
					// For Japanese, Chinese and Korean, the label is measured with a font 20%
					// larger and normal weight; the original size is saved above and restored
					// after the comparison.
					if (kData.language.id == kConstants.LANGUAGE_JA ||
					    kData.language.id == kConstants.LANGUAGE_ZH ||
					    kData.language.id == kConstants.LANGUAGE_KO) {
						labelStyle.fontSize = (int) Mathf.Round(kUtils.IncreaseByPercent(labelStyle.fontSize, 20));
						labelStyle.fontStyle = FontStyle.Normal;
					}

					var widthSum = buttonStyle.padding.left + buttonStyle.padding.right;
					widthSum += (int) (labelStyle.margin.left + labelStyle.margin.right +
									   labelStyle.CalcSize(new GUIContent(text)).x);
					// Uses the disabled icon's width while state is false and the enabled one
					// otherwise, so the result depends on state at the time SetText runs.
					if (hasIcon) widthSum += iconStyle.margin.left + iconStyle.margin.right +
					                         (!state ? iconDisabled.width : iconEnabled.width);
					if (expandable) {
						widthSum += (!expanded ? iconExpand.width : iconCollapse.width);
						widthSum += expandStyle.padding.horizontal;
						widthSum += expandStyle.margin.horizontal;
					}
					isFixed = widthSum <= buttonStyle.fixedWidth;
					labelStyle.fontSize = labelFontSize;
				}
				break;
		}
	}
}
