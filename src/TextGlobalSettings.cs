/*
 * Holds one wrapper per text setting, each a value plus an overrideProperty flag, on a component
 * whose Awake, Update and Main are empty. Unlike Text3DGlobalSettings, it has fixed alignment and
 * offset, padding, fade speed, selection textures and a visibility object or point. It has no
 * anchor, bend, facing, shadow or line spacing.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/TextGlobalSettings")]
public class TextGlobalSettings : MonoBehaviour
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

	public TextSettingAlignment alignment;
	public TextSettingExcludedFrom excludedFrom;
	public TextSettingFadeDistance fadeDistance;
	public TextSettingFadeSpeed fadeSpeed;
	public TextSettingFontSize fontSize;
	public TextSettingFontStyle fontStyle;
	/// <summary>
	/// The @ prefix lets the C# keyword fixed serve as a field name.
	/// </summary>
	public TextSettingFixed @fixed;
	public TextSettingFixedHorzAlign fixedHorzAlign;
	public TextSettingFixedVertAlign fixedVertAlign;
	public TextSettingFixedOffset fixedOffset;
	public TextSettingHasTexture hasTexture;
	public TextSettingHint hint;
	public TextSettingHintMaxWidth hintMaxWidth;
	public TextSettingHintShowWhenAnimated hintShowWhenAnimated;
	public TextSettingHintUptime hintUptime;
	public TextSettingOffset offset;
	public TextSettingPadding padding;
	public TextSettingTextColor textColor;
	public TextSettingTexture texture;
	public TextSettingTextureSelectedNormal textureSelectedNormal;
	public TextSettingTextureSelectedWrong textureSelectedWrong;
	public TextSettingTextureColor textureColor;
	public TextSettingTranslatable translatable;
	public TextSettingVisibilityObject visibilityObject;
	public TextSettingVisibilityPoint visibilityPoint;
	public TextSettingVisible visible;
	public TextSettingXMLChildren1 XMLChildren1;
}
