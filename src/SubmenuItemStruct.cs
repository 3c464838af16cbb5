/*
 * Holds the state of one submenu entry: its label, type, visibility, enabled and toggle flags,
 * left and right icon textures, and a cached layout rect. JsonToObject fills id, type, order and
 * visibility from a JSON node, then loads the icons, and switches the item off when the app
 * version compares lower than the node's minVersion. Icon paths are built either from the
 * development skin folder, loaded with Resources.Load, or from the current skin prefix, loaded
 * through the skin manager. When an item-specific texture is not found, the default icon id is
 * used instead. Setters that change what is drawn clear the cached rect back to
 * kConstants.NULLRECT.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using LitJson;
using RenderSharp;

/// <summary>
/// Every field is marked NonSerialized, so Unity's serializer stores none of them; all values come
/// from the constructor, JsonToObject and the setters.
/// </summary>
[System.Serializable]
public class SubmenuItemStruct
{
    [NonSerialized]
    public string       id;
    [NonSerialized]
    public string       text;
    [NonSerialized]
    public string       altText;
    [NonSerialized]
    public object       data;
    [NonSerialized]
    public SubmenuItemType type;
    [NonSerialized]
    public int          order;
    [NonSerialized]
    public bool         visible;
    [NonSerialized]
    public bool         enabled;
    [NonSerialized]
    public bool         state;
    [NonSerialized]
    public bool         iconLeftState;
    [NonSerialized]
    public Texture2D    iconLeftDisabled;
    [NonSerialized]
    public Texture2D    iconLeftEnabled;
    [NonSerialized]
    public bool         iconRightState;
    [NonSerialized]
    public Texture2D    iconRightDisabled;
    [NonSerialized]
    public Texture2D    iconRightEnabled;
    [NonSerialized]
    public PopupMenuItemStruct parent;
    [NonSerialized]
    public Rect         rect;

    /// <summary>
    /// Only a few defaults are set here: enabled starts true while visible, state and order keep
    /// their language defaults of false and 0, and type stays None until JsonToObject parses one.
    /// </summary>
    public SubmenuItemStruct() 
    {
        id          = string.Empty;
        text        = kConstants.STRING_TRIPLE_DOTS;
        altText     = kConstants.STRING_TRIPLE_DOTS;
        type        = SubmenuItemType.None;
        enabled     = true;
        rect        = kConstants.NULLRECT;
    }

    /// <summary>
    /// A null node leaves every field untouched. Any exception, such as a missing key, is logged
    /// and stops the rest of the parsing, so fields assigned before the failure keep their new
    /// values. Here enabled can only be turned off, never back on.
    /// </summary>
    public virtual void JsonToObject(string _id, JsonData jsonData)
    {
        if(jsonData != null)
        {
            try
            {
                id      = _id;
                // Type must be parsed before LoadIcons runs, because it decides whether right
                // icons are loaded and which path postfix is used.
                type    = ItemTypeToEnum(kJson.JsonToString(jsonData["type"]));
                order   = kJson.JsonToInt(jsonData["order"]);
                // Visible is copied straight from JSON rather than set through SetVisible, so it
                // can be true even for an item that is disabled further down.
                visible = kJson.JsonToBoolean(jsonData["visible"]);

                LoadIcons();

                if (kJson.JsonContainsKey(jsonData, "minVersion"))
                {
                    string appVersion = kJson.JsonToString(jsonData["minVersion"]); 
                    // The item is disabled when the value from GetVersionInfo compares lower than
                    // minVersion; an equal or higher value leaves enabled as it was.
                    if (kService.self.GetVersionInfo().CompareTo(appVersion) < 0)
                        enabled = false;
                }
            }
            catch (System.Exception e) 
            {
                RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE);
            }
        }
    }
    
    /// <summary>
    /// The flag selects the slot: true writes the enabled texture and false writes the disabled
    /// one. Unlike the state setters, this does not reset the rect.
    /// </summary>
    public virtual void SetIconLeft(Texture2D texture, bool _state)
    {
        if(_state)
            iconLeftEnabled = texture;
        else 
            iconLeftDisabled = texture;
    }

    public virtual void SetIconRight(Texture2D texture, bool _state)
    {
        if(_state)
            iconRightEnabled = texture;
        else 
            iconRightDisabled = texture;
    }

    /// <summary>
    /// Loads the default icon id textures whatever the item id is. Item-specific icons are not
    /// tried, and there is no fallback. A missing resource leaves the field null, and an exception
    /// is swallowed, keeping any textures loaded before it.
    /// </summary>
    public virtual void SetDefaultIcons()
    {
        string path     = string.Empty;
        SkinStruct skin = kSkinManager.skin;
        string narrated = string.Empty;

        // The prefix may match anywhere in the id, and Replace removes every occurrence, so an id
        // made of the language prefix plus a code leaves just that code.
        if ((id.IndexOf(kConstants.SETTING_PREFIX_LANGUAGES) > -1))
        {
            string language = id.Replace(kConstants.SETTING_PREFIX_LANGUAGES, string.Empty); 

            // When narration exists for that language, the narrated suffix is added to the left
            // disabled path only; the enabled and right icons keep the plain names.
            if (k.audioListener.HasNarration(language))
                narrated = " " + kConstants.SETTING_TOGGLE_IMAGE_NARRATED;
        }

        try
        {
            // The development skin loads from the Resources submenu icon folder; otherwise the
            // current skin's prefix is passed to the skin manager's LoadAsset.
            if (kService.skinManager.developmentSkin)
            {
                path            = kConstants.SKIN_GUI_SUBMENU_ICONS + "/" + kService.skinManager.developmentSkinPrefix +
                                    kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
                iconLeftDisabled= (Texture2D)Resources.Load(path + " " + kConstants.DISABLED + narrated, typeof(Texture2D));
                iconLeftEnabled = (Texture2D)Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D));
                
                if(type == SubmenuItemType.DoubleIcon)
                {
                    iconRightDisabled   = (Texture2D)Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D));
                    iconRightEnabled    = (Texture2D)Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D));
                }
            }
            else 
            {
                path            = skin.prefix + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
                iconLeftDisabled= k.skinManager.LoadAsset(path + " " + kConstants.DISABLED + narrated, typeof(Texture2D)) as Texture2D;
                iconLeftEnabled = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
                
                if(type == SubmenuItemType.DoubleIcon)
                {
                    iconRightDisabled   = k.skinManager.LoadAsset(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
                    iconRightEnabled    = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
                }
            }
        } 
        catch(System.Exception e)
        {
        }
    }

    /// <summary>
    /// For right-to-left data, non-empty text is converted using the fixed width of the "Submenu
    /// Item" style. If the style lookup or the conversion throws, the unconverted text is stored.
    /// </summary>
    public virtual void SetText(string _text)
    {
        if(kService.data.IsRightToLeft() && !kUtils.StringEmpty(_text))
        {
            try
            {
                GUIStyle style  = kService.skinManager.GetCurrentGUISkin().GetStyle("Submenu Item");
                _text           = kConverter.TextToRTL(_text, style.fixedWidth, style, this);
            }
            catch (System.Exception e)
            {}
        }

        text = _text;
        ResetRect();
    }

    /// <summary>
    /// This conversion passes no width or style and has no try block, so an exception here reaches
    /// the caller and altText stays unchanged.
    /// </summary>
    public virtual void SetAltText(string _altText)
    {
        if(kService.data.IsRightToLeft() && !kUtils.StringEmpty(_altText))
        {
            _altText = kConverter.TextToRTL(_altText);
        }

        altText = _altText;
        ResetRect();
    }

    public virtual void SetVisible(bool _visible)
    {
        // Showing only takes effect when the item is enabled: with enabled false, SetVisible(true)
        // gives visible false. SetVisible(false) always hides it.
        visible = (_visible) ? enabled : _visible;
        ResetRect();
    }
    
    public virtual void SetState(bool _state)
    {
        state = _state;
        ResetRect();
    }

    public virtual void SetIconLeftState(bool _state)
    {
        iconLeftState = _state;
        ResetRect();
    }

    public virtual void SetIconRightState(bool _state)
    {
        iconRightState = _state;
        ResetRect();
    }

    /// <summary>
    /// Stores the given rect as is; ResetRect puts back the NULLRECT value that the constructor and
    /// the other setters use.
    /// </summary>
    public virtual void SetRect(Rect _rect)
    {
        rect = _rect;
    }
    public virtual void ResetRect()
    {
        rect = kConstants.NULLRECT;
    }
    
    /// <summary>
    /// Rebuilds the icons from the current id, type and skin settings through the same path logic
    /// as JsonToObject.
    /// </summary>
    public virtual void ReloadIcons()
    {
        LoadIcons();
    }
    
    
    //	P R I V A T E    m e t h o d s _________________________________________
    //
    
    private SubmenuItemType ItemTypeToEnum(string typeString)
    {
        // Input is trimmed and lower-cased before the exact comparison, and any unmatched string
        // maps to Common, so the result is never None. A null string throws in Trim, which
        // JsonToObject catches.
        SubmenuItemType type    = SubmenuItemType.None;
        string          typeVal = typeString.Trim().ToLower();

        if(typeVal == kConstants.SMI_TYPE_COMMON)
            type = SubmenuItemType.Common;
        else if(typeVal == kConstants.SMI_TYPE_DOUBLEICON)
            type = SubmenuItemType.DoubleIcon;
        else if(typeVal == kConstants.SMI_TYPE_DOUBLESIZEDICON)
            type = SubmenuItemType.DoubleSizedIcon;
        else 
            type = SubmenuItemType.Common; 

        return type;
    }

    /// <summary>
    /// Left icons are always loaded; right icons only for DoubleIcon items, whose paths carry left
    /// and right postfixes.
    /// </summary>
    private void LoadIcons()
    {
        LoadIconsLeft();
        
        if(type == SubmenuItemType.DoubleIcon)
            LoadIconsRight();
    }
    
    /// <summary>
    /// Two paths are built from the same base: one with the item id, with the left postfix added
    /// for DoubleIcon, and one with the default icon id. Each of the disabled and enabled textures
    /// is tried on the item path first and then on the default path. Exceptions are swallowed,
    /// keeping whatever was assigned before the failure.
    /// </summary>
    private void LoadIconsLeft()
    {
        try
        {
            string path = string.Empty;
            string path1 = string.Empty;
            SkinStruct skin = kSkinManager.skin;
            
            if(kService.skinManager.developmentSkin)
            {
                path        = kConstants.SKIN_GUI_SUBMENU_ICONS + "/" + kService.skinManager.developmentSkinPrefix;
                path1       = path + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
                
                if(type == SubmenuItemType.DoubleIcon)
                    path += kConstants.SMI_IMAGE_PREFIX + " " + id + " " + kConstants.SMI_IMAGE_POSTFIX_LEFT;
                else 
                    path += kConstants.SMI_IMAGE_PREFIX + " " + id;
                
                // For example, a Common item with id sound first tries the base plus
                // SMI_IMAGE_PREFIX, then " sound", then " " and the DISABLED name.
                iconLeftDisabled        = (Texture2D)Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D));
                
                // Unity's Object bool conversion is false for a null or destroyed texture, which
                // is what triggers the fallback to the default icon.
                if(!iconLeftDisabled)
                    iconLeftDisabled    = (Texture2D)Resources.Load(path1 + " " + kConstants.DISABLED, typeof(Texture2D));
                
                iconLeftEnabled         = (Texture2D)Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D));
                
                if(!iconLeftEnabled)
                    iconLeftEnabled     = (Texture2D)Resources.Load(path1 + " " + kConstants.ENABLED, typeof(Texture2D));
            } 
            else 
            {
                path                    = skin.prefix;
                path1                   = path + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
                
                if(type == SubmenuItemType.DoubleIcon)
                    path += kConstants.SMI_IMAGE_PREFIX + " " + id + " " + kConstants.SMI_IMAGE_POSTFIX_LEFT;
                else 
                    path += kConstants.SMI_IMAGE_PREFIX + " " + id;
                
                // LoadAsset results are cast with as, so an asset that is not a Texture2D also
                // comes out null and goes to the fallback.
                iconLeftDisabled        = k.skinManager.LoadAsset(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
                
                if(!iconLeftDisabled)
                    iconLeftDisabled    = k.skinManager.LoadAsset(path1 + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
                
                iconLeftEnabled         = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
                
                if(!iconLeftEnabled)
                    iconLeftEnabled     = k.skinManager.LoadAsset(path1 + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
            }
        } 
        catch(System.Exception e)
        {
        }
    }
    
    /// <summary>
    /// Mirrors LoadIconsLeft for the right slot, using the right postfix on DoubleIcon paths and
    /// the same default-id fallback for each texture.
    /// </summary>
    private void LoadIconsRight()
    {
        try
        {
            string path = string.Empty;
            string path1 = string.Empty;
            SkinStruct skin = kSkinManager.skin;
            
            if(kService.skinManager.developmentSkin)
            {
                path        = kConstants.SKIN_GUI_SUBMENU_ICONS + "/" + kService.skinManager.developmentSkinPrefix;
                path1       = path + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
                
                if(type == SubmenuItemType.DoubleIcon)
                    path += kConstants.SMI_IMAGE_PREFIX + " " + id + " " + kConstants.SMI_IMAGE_POSTFIX_RIGHT;
                else 
                    path += kConstants.SMI_IMAGE_PREFIX + " " + id;

                iconRightDisabled       = (Texture2D)Resources.Load(path + " " + kConstants.DISABLED, typeof(Texture2D));
                
                if(!iconRightDisabled)
                    iconRightDisabled   = (Texture2D)Resources.Load(path1 + " " + kConstants.DISABLED, typeof(Texture2D));
                
                iconRightEnabled        = (Texture2D)Resources.Load(path + " " + kConstants.ENABLED, typeof(Texture2D));
                
                if(!iconRightEnabled)
                    iconRightEnabled    = (Texture2D)Resources.Load(path1 + " " + kConstants.ENABLED, typeof(Texture2D));
            } 
            else 
            {
                path                    = skin.prefix;
                path1                   = path + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
                
                if(type == SubmenuItemType.DoubleIcon)
                    path += kConstants.SMI_IMAGE_PREFIX + " " + id + " " + kConstants.SMI_IMAGE_POSTFIX_RIGHT;
                else 
                    path += kConstants.SMI_IMAGE_PREFIX + " " + id;
                
                // Each right texture is looked up on the item path first; a null result moves on
                // to the default icon path below.
                iconRightDisabled       = k.skinManager.LoadAsset(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
                
                if(!iconRightDisabled)
                    iconRightDisabled   = k.skinManager.LoadAsset(path1 + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
                
                iconRightEnabled        = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
                
                if(!iconRightEnabled)
                    iconRightEnabled    = k.skinManager.LoadAsset(path1 + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
            }
        } 
        catch(System.Exception e)
        {
        }
    }
}
