/*
 * Groups, as a component, one wrapper object per 3D text setting, each pairing a value with an
 * overrideProperty flag, and its Awake, Update and Main are empty. No wrapper is created in this
 * class.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/Text3DGlobalSettings")]
public class Text3DGlobalSettings : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}

	public Text3DSettingAnchor anchor;
	public Text3DSettingAlignment alignment;
	public Text3DSettingBendValue bendValue;
	public Text3DSettingCharacterSize characterSize;
	public Text3DSettingExcludedFrom excludedFrom;
	public Text3DSettingFadeDistance fadeDistance;
	public Text3DSettingFacing facing;
	public Text3DSettingFacingParented facingParented;
	public Text3DSettingFacingYAxisOnly facingYAxisOnly;
	public Text3DSettingFacingUpdateIn facingUpdateIn;
	public Text3DSettingFontSize fontSize;
	public Text3DSettingFontStyle fontStyle;
	public Text3DSettingHasTexture hasTexture;
	public Text3DSettingHint hint;
	public Text3DSettingHintMaxWidth hintMaxWidth;
	/// <summary>
	/// This field uses the TextSetting wrapper type rather than a Text3DSetting one, so it shares
	/// its type with TextGlobalSettings.
	/// </summary>
	public TextSettingHintShowWhenAnimated hintShowWhenAnimated;
	public Text3DSettingHintUptime hintUptime;
	public Text3DSettingIsTrigger isTrigger;
	public Text3DSettingLineSpacing lineSpacing;
	public Text3DSettingLoadFromXML loadFromXML;
	public Text3DSettingTextColor textColor;
	public Text3DSettingTextureColor textureColor;
	public Text3DSettingTextureSettings textureSettings;
	public Text3DSettingShadow shadow;
	public Text3DSettingShadowColor shadowColor;
	public Text3DSettingShadowOffset shadowOffset;
	public Text3DSettingTranslatable translatable;
	public Text3DSettingVisible visible;
	/// <summary>
	/// Only XMLChildren1 has a wrapper here, while Text3D also has XMLChildren2 and
	/// ignoreGlobalSettings.
	/// </summary>
	public Text3DSettingXMLChildren1 XMLChildren1;
}
