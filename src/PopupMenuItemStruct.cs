using UnityEngine;

//Popup menu item is a structure used for holding a single element to display in popup menu in column

[System.Serializable]
public class PopupMenuItemStruct {
	//element's id (for parsing purposes)
	public string id;
	//element's text
	[System.NonSerialized]
	public string text;
	//raw element's text
	[System.NonSerialized]
	public string rawText;
	//element's alternative text
	[System.NonSerialized]
	public string altText;
	//element's data (it can be any object)
	[System.NonSerialized]
	public object data;
	//element' type (common, slider)
	[System.NonSerialized]
	public PopupMenuItemType type;
	//has item submenu
	[System.NonSerialized]
	public bool hasSubmenu;
	//display order (important!!!)
	[System.NonSerialized]
	public int order;
	//is element enabled? used to define if element is clickable
	[System.NonSerialized]
	public bool enabled;
	//is element visible? used to define if element is visible
	[System.NonSerialized]
	public bool visible;
	//the current state of element (on/off)
	[System.NonSerialized]
	public bool state;
	//minimal value (gets translated to 0 on display)
	[System.NonSerialized]
	public float sliderMin;
	//maximal value 
	[System.NonSerialized]
	public float sliderMax;
	//current value (gets translated into [0;100]%)
	[System.NonSerialized]
	public float sliderValue;
	//item's disabled icon
	public Texture2D iconDisabled;
	//item's enabled icon
	public Texture2D iconEnabled;
	//disabled icon for RTL mode
	public Texture2D iconDisabledRTL;
	//enabled icon for RTL mode
	public Texture2D iconEnabledRTL;
	//element display rect, calculated from default style sizes (per skin)
	[System.NonSerialized]
	public Rect rect;
	//submenu (if exists)
	public SubmenuItemStruct[] submenu;

	//constructor for initialization typed elements with default values
	public PopupMenuItemStruct () {
		this.id = string.Empty;
		this.text = kConstants.STRING_TRIPLE_DOTS;
		this.rawText = kConstants.STRING_TRIPLE_DOTS;
		this.altText = kConstants.STRING_TRIPLE_DOTS;
		this.type = PopupMenuItemType.None;
		this.sliderMax = 1.0f;
		this.enabled = true;
		this.rect = kConstants.NULLRECT;
		this.submenu = new SubmenuItemStruct[0];
	}

	/// <summary>
	/// A missing key or bad value logs one error and leaves the fields read so far set and the rest
	/// at their earlier values.
	/// </summary>
	public virtual void JsonToObject (string _id, LitJson.JsonData jsonData) {
		if(jsonData != null){
			try 
			{
				//string id
				this.id = _id;
				//string type
				this.type = ItemTypeToEnum(kJson.JsonToString(jsonData["type"]));
				//int order
				this.order = kJson.JsonToInt(jsonData["order"]);
				//bool visible
				this.visible = kJson.JsonToBoolean(jsonData["visible"]);
				// Slider bounds and value are read only for slider items; other types keep
				// sliderMin 0, sliderMax 1 and sliderValue 0 from the constructor.
				if(type == PopupMenuItemType.Slider){
					//float sliderMin
					this.sliderMin = kJson.JsonToFloat(jsonData["sliderMin"]);
					//float sliderMax
					this.sliderMax = kJson.JsonToFloat(jsonData["sliderMax"]);
					//float sliderValue
					this.sliderValue = kJson.JsonToFloat(jsonData["sliderValue"]);
				}
				// Icons are loaded after id is set because the icon path is built from id.
				LoadIcons();
				if(kJson.JsonContainsKey(jsonData, "minVersion")){
					string minVersion = kJson.JsonToString(jsonData["minVersion"]);
					// If the app version compares lower than minVersion, the item is disabled, and
					// SetVisible then keeps it hidden.
					if(kService.self.GetVersionInfo().CompareTo(minVersion) < 0){
						this.enabled = false;
					}
				}
			}
			catch(System.Exception)
			{
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE);
			}
		}
	}

	//sets element's text property 
	public virtual void SetText (string _text) {
		// rawText always keeps the text as given, while text may hold the converted right-to-left
		// form.
		rawText = _text;
		if(kService.data.IsRightToLeft() && !kUtils.StringEmpty(_text)){
			// If the style lookup or conversion throws, the unconverted text is used.
			try {
				GUIStyle skin = kService.skinManager.GetCurrentGUISkin().GetStyle("Popup Menu Item");
				_text = kConverter.TextToRTL(_text, skin.fixedWidth, skin, this);
			} catch(System.Exception){}
		}
		text = _text;
		// Changing text, alt text, visibility or state resets rect to NULLRECT so its size is
		// worked out again; SetSliderValue and SetIcon leave rect as it is.
		ResetRect();
	}
	
	//sets element's alternative text property 
	public virtual void SetAltText (string _altText) {
		if(kService.data.IsRightToLeft() && !kUtils.StringEmpty(_altText)){
			_altText = kConverter.TextToRTL(_altText);
		}
		altText = _altText;
		ResetRect();
	}

	//sets element's visible property 
	public virtual void SetVisible (bool _visible) {
		// A disabled item can never become visible.
		this.visible = _visible && this.enabled;
		ResetRect();
	}

	//sets element's state property 
	public virtual void SetState (bool _state) {
		state = _state;
		ResetRect();
	}

	//sets element's slider value property
	public virtual void SetSliderValue (float _value) {
		// Values sent to non-slider items are ignored.
		if(type == PopupMenuItemType.Slider){
			sliderValue = _value;
		}
	}
	
	//sets icon
	public virtual void SetIcon (Texture2D texture, bool _state) {
		// Only the left-to-right icons are set here; the RTL icons stay as they were.
		if(_state){
			iconEnabled = texture;
		} else {
			iconDisabled = texture;
		}
	}

	//sets element display rect
	public virtual void SetRect (Rect _rect) {
		rect = _rect;
	}
	
	//sets element display rect to default
	public virtual void ResetRect () {
		rect = kConstants.NULLRECT;
	}

	//reloading icons
	public virtual void ReloadIcons () {
		LoadIcons();
	}

	//converts text to internal type
	private PopupMenuItemType ItemTypeToEnum (string typeString) {
		PopupMenuItemType type = PopupMenuItemType.None;
		// Matching ignores case and surrounding spaces, and any unknown type becomes Common, so
		// None is never returned.
		string s = typeString.Trim().ToLower();
		if(s == kConstants.PMI_TYPE_COMMON){
			type = PopupMenuItemType.Common;
		} else if(s == kConstants.PMI_TYPE_SLIDER){
			type = PopupMenuItemType.Slider;
		} else {
			type = PopupMenuItemType.Common;
		}
		return type;
	}

	private void LoadIcons () {
		try {
			string iconPath = string.Empty;
			SkinStruct skin = kSkinManager.skin;
			if(kService.skinManager.developmentSkin){
				// A development skin loads from Resources with its own prefix; otherwise the skin
				// manager loads using the current skin's prefix.
				iconPath = kConstants.SKIN_GUI_POPUP_MENU_ICONS+"/"+kService.skinManager.developmentSkinPrefix+kConstants.PMI_IMAGE_PREFIX+" "+id;
				// Each icon name is the path plus the state word, and the RTL forms add one more
				// postfix word; a missing asset leaves that icon null.
				iconDisabled = (Texture2D)Resources.Load(iconPath+" "+kConstants.DISABLED, typeof(Texture2D));
				iconEnabled = (Texture2D)Resources.Load(iconPath+" "+kConstants.ENABLED, typeof(Texture2D));
				iconDisabledRTL = (Texture2D)Resources.Load(iconPath+" "+kConstants.DISABLED+" "+kConstants.PMI_IMAGE_POSTFIX_RTL, typeof(Texture2D));
				iconEnabledRTL = (Texture2D)Resources.Load(iconPath+" "+kConstants.ENABLED+" "+kConstants.PMI_IMAGE_POSTFIX_RTL, typeof(Texture2D));
			} else {
				iconPath = skin.prefix+kConstants.PMI_IMAGE_PREFIX+" "+id;
				iconDisabled = k.skinManager.LoadAsset(iconPath+" "+kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				iconEnabled = k.skinManager.LoadAsset(iconPath+" "+kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
				iconDisabledRTL = k.skinManager.LoadAsset(iconPath+" "+kConstants.DISABLED+" "+kConstants.PMI_IMAGE_POSTFIX_RTL, typeof(Texture2D)) as Texture2D;
				iconEnabledRTL = k.skinManager.LoadAsset(iconPath+" "+kConstants.ENABLED+" "+kConstants.PMI_IMAGE_POSTFIX_RTL, typeof(Texture2D)) as Texture2D;
			}
		} catch(System.Exception){}
	}

}
