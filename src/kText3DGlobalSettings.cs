/*
 * Defines a set of serializable wrapper classes, each pairing an overrideProperty flag with one
 * default value, and a component, kText3DGlobalSettings, that holds one of each wrapper. When the
 * component wakes, it walks every kText3D found under its GameObject and, for each wrapper whose
 * flag is set, copies the wrapper's value onto that child. Some values go straight onto the
 * child's Unity TextMesh (anchor, alignment, character size, font size, font style, line spacing,
 * text); the rest are written to fields of the kText3D script itself. Nothing in this class
 * reapplies the values after Awake, so later edits to a wrapper reach no child unless Awake runs
 * again.
 */
using System;
using UnityEngine;
/// <summary>
/// Override a Text3DAnchor property.
/// </summary>
[System.Serializable]
public class Text3DSettingAnchor
{
	/// <summary>
	/// Left false by default, so Awake leaves the child's anchor untouched until this flag is
	/// enabled in the inspector; the same flag-then-value pattern repeats in every wrapper below.
	/// </summary>
	public bool									overrideProperty;
	/// <summary>
	/// Only used when overrideProperty is true, and then written to TextMesh.anchor of each
	/// affected child.
	/// </summary>
	public TextAnchor							anchor							= TextAnchor.MiddleCenter;
}


/// <summary>
/// Override a Text3DAlignment property.
/// </summary>
[System.Serializable]
public class Text3DSettingAlignment
{
	public bool									overrideProperty;
	public TextAlignment						alignment						= TextAlignment.Center;
}


/// <summary>
/// Override a Text3DBackground property.
/// </summary>
[System.Serializable]
public class Text3DSettingBackground
{
	public bool									overrideProperty;
	public bool									background;
}


/// <summary>
/// Override a Text3DBackgroundColor property.
/// </summary>
[System.Serializable]
public class Text3DSettingBackgroundColor
{
	public bool									overrideProperty;
	/// <summary>
	/// Default is mid-grey at half opacity (0.5 for each of R, G, B and alpha).
	/// </summary>
	public Color								backgroundColor					= new Color(0.5f, 0.5f, 0.5f, 0.5f);
}


/// <summary>
/// Override a Text3DBackgroundSettings property.
/// </summary>
[System.Serializable]
public class Text3DSettingBackgroundSettings
{
	public bool									overrideProperty;
	/// <summary>
	/// Created inline so the field is never null when the component is first built; Awake assigns
	/// it to each child as a whole, not field by field.
	/// </summary>
	public Text3DBackroundStruct				backgroundSettings				= new Text3DBackroundStruct();
}


/// <summary>
/// Override a Text3DBendValue property.
/// </summary>
[System.Serializable]
public class Text3DSettingBendValue
{
	public bool									overrideProperty;
	public float								bendValue;
}


/// <summary>
/// Override a Text3DCharacterSize property.
/// </summary>
[System.Serializable]
public class Text3DSettingCharacterSize
{
	public bool									overrideProperty;
	/// <summary>
	/// Written to TextMesh.characterSize, which scales the rendered glyphs without changing the
	/// font's point size.
	/// </summary>
	public float								characterSize					= 0.5f;
}


/// <summary>
/// Override a Text3DDataType property.
/// </summary>
[System.Serializable]
public class Text3DSettingDataType
{
	public bool									overrideProperty;
	public DataType								dataType						= DataType.XML;
}


/// <summary>
/// Override a Text3DExcludedFrom property.
/// </summary>
[System.Serializable]
public class Text3DSettingExcludedFrom
{
	public bool									overrideProperty;
	/// <summary>
	/// Defaults to TextModeExclusion.None; Awake copies it to kText3D.excludedFrom only when the
	/// flag is set.
	/// </summary>
	public TextModeExclusion					excludedFrom					= TextModeExclusion.None;
}


/// <summary>
/// Override a Text3DFacing property.
/// </summary>
[System.Serializable]
public class Text3DSettingFacing
{
	public bool									overrideProperty;
	public bool									facing;
}


/// <summary>
/// Override a Text3DFacingParented property.
/// </summary>
[System.Serializable]
public class Text3DSettingFacingParented
{
	public bool									overrideProperty;
	public bool									facingParented;
}


/// <summary>
/// Override a Text3DFacingYAxisOnly property.
/// </summary>
[System.Serializable]
public class Text3DSettingFacingYAxisOnly
{
	public bool									overrideProperty;
	public bool									facingYAxisOnly;
}


/// <summary>
/// Override a Text3DFacingUpdateIn property.
/// </summary>
[System.Serializable]
public class Text3DSettingFacingUpdateIn
{
	public bool									overrideProperty;
	/// <summary>
	/// Defaults to UpdateIn.Update and is copied to kText3D.facingUpdateIn.
	/// </summary>
	public UpdateIn								facingUpdateIn					= UpdateIn.Update;
}


/// <summary>
/// Override a Text3DFadeDistance property.
/// </summary>
[System.Serializable]
public class Text3DSettingFadeDistance
{
	public bool									overrideProperty;
	/// <summary>
	/// Created inline so Awake can copy a non-null value if the flag is set without further setup.
	/// </summary>
	public FadeDistanceStruct					fadeDistance					= new FadeDistanceStruct();
}


/// <summary>
/// Override a Text3DFontSize property.
/// </summary>
[System.Serializable]
public class Text3DSettingFontSize
{
	public bool									overrideProperty;
	/// <summary>
	/// Written to TextMesh.fontSize; for example, enabling the flag with the default 21 makes every
	/// affected child's TextMesh use size 21.
	/// </summary>
	public int									fontSize						= 21;
}


/// <summary>
/// Override a Text3DFontStyle property.
/// </summary>
[System.Serializable]
public class Text3DSettingFontStyle
{
	public bool									overrideProperty;
	public FontStyle							fontStyle						= FontStyle.Normal;
}


/// <summary>
/// Override a Text3DCustomHint property.
/// </summary>
[System.Serializable]
public class Text3DSettingCustomHint
{
	public bool									overrideProperty;
	public kHint								customHint;
}


/// <summary>
/// Override a Text3DHint property.
/// </summary>
[System.Serializable]
public class Text3DSettingHint
{
	public bool									overrideProperty;
	/// <summary>
	/// Empty by default, so enabling the flag without editing the value clears the hint on every
	/// affected child.
	/// </summary>
	public string								hint							= string.Empty;
}


/// <summary>
/// Override a Text3DHintMaxWidth property.
/// </summary>
[System.Serializable]
public class Text3DSettingHintMaxWidth
{
	public bool									overrideProperty;
	/// <summary>
	/// Default maximum width of 350 for hints, copied to kText3D.hintMaxWidth.
	/// </summary>
	public float								hintMaxWidth					= 350.0f;
}


/// <summary>
/// Override a Text3DHintWhenAnimated property.
/// </summary>
[System.Serializable]
public class Text3DSettingHintShowWhenAnimated
{
	public bool									overrideProperty;
	/// <summary>
	/// Unlike most wrappers this value starts true, so enabling the flag alone keeps hints shown
	/// during animation.
	/// </summary>
	public bool									hintShowWhenAnimated			= true;
}


/// <summary>
/// Override a Text3DHintUptime property.
/// </summary>
[System.Serializable]
public class Text3DSettingHintUptime
{
	public bool									overrideProperty;
	public float								hintUptime;
}


/// <summary>
/// Override a Text3DIgnoreRightToLeft property.
/// </summary>
[System.Serializable]
public class Text3DSettingIgnoreRightToLeft
{
	public bool									overrideProperty;
	public bool									ignoreRightToLeft;
}


/// <summary>
/// Override a Text3DIsTrigger property.
/// </summary>
[System.Serializable]
public class Text3DSettingIsTrigger
{
	public bool									overrideProperty;
	public bool									isTrigger;
}


/// <summary>
/// Override a Text3DJsonDataGroupId property.
/// </summary>
[System.Serializable]
public class Text3DSettingJsonDataGroupId
{
	public bool									overrideProperty;
	/// <summary>
	/// Empty by default; when the flag is set, each affected child gets this exact string in
	/// kText3D.jsonDataGroupId.
	/// </summary>
	public string								jsonDataGroupId					= string.Empty;
}


/// <summary>
/// Override a Text3DJsonDataId property.
/// </summary>
[System.Serializable]
public class Text3DSettingJsonDataId
{
	public bool									overrideProperty;
	public string								jsonDataId						= string.Empty;
}


/// <summary>
/// Override a Text3DJsonDataIndex property.
/// </summary>
[System.Serializable]
public class Text3DSettingJsonDataIndex
{
	public bool									overrideProperty;
	/// <summary>
	/// Defaults to 0 and is copied to kText3D.jsonDataIndex when the flag is set.
	/// </summary>
	public int									jsonDataIndex;
}


/// <summary>
/// Override a Text3DLineSpacing property.
/// </summary>
[System.Serializable]
public class Text3DSettingLineSpacing
{
	public bool									overrideProperty;
	/// <summary>
	/// Written to TextMesh.lineSpacing; default 0.65.
	/// </summary>
	public float								lineSpacing						= 0.65f;
}


/// <summary>
/// Override a Text3DLoadFromDataFile property.
/// </summary>
[System.Serializable]
public class Text3DSettingLoadFromDataFile
{
	public bool									overrideProperty;
	public bool									loadFromDataFile;
}


/// <summary>
/// Override a Text3DText property.
/// </summary>
[System.Serializable]
public class Text3DSettingText
{
	public bool									overrideProperty;
	/// <summary>
	/// Written to TextMesh.text, not to a kText3D field, so the override replaces the mesh's
	/// displayed string directly.
	/// </summary>
	public string								text							= string.Empty;
}


/// <summary>
/// Override a Text3DTextColor property.
/// </summary>
[System.Serializable]
public class Text3DSettingTextColor
{
	public bool									overrideProperty;
	/// <summary>
	/// Opaque white by default; copied to kText3D.textColor, not to the TextMesh.
	/// </summary>
	public Color								textColor						= new Color(1.0f, 1.0f, 1.0f, 1.0f);
}


/// <summary>
/// Override a Text3DShadow property.
/// </summary>
[System.Serializable]
public class Text3DSettingShadow
{
	public bool									overrideProperty;
	public bool									shadow;
}


/// <summary>
/// Override a Text3DShadowColor property.
/// </summary>
[System.Serializable]
public class Text3DSettingShadowColor
{
	public bool									overrideProperty;
	/// <summary>
	/// Opaque black by default.
	/// </summary>
	public Color								shadowColor						= new Color(0.0f, 0.0f, 0.0f, 1.0f);
}


/// <summary>
/// Override a Text3DShadowOffset property.
/// </summary>
[System.Serializable]
public class Text3DSettingShadowOffset
{
	public bool									overrideProperty;
	/// <summary>
	/// Default offset of 0.4 on X and Y with none on Z.
	/// </summary>
	public Vector3								shadowOffset					= new Vector3(0.4f, 0.4f, 0.0f);
}


/// <summary>
/// Override a Text3DTranslatable property.
/// </summary>
[System.Serializable]
public class Text3DSettingTranslatable
{
	public bool									overrideProperty;
	/// <summary>
	/// Starts true, so enabling the flag alone marks every affected child as translatable.
	/// </summary>
	public bool									translatable					= true;
}


/// <summary>
/// Override a Text3DVisible property.
/// </summary>
[System.Serializable]
public class Text3DSettingVisible
{
	public bool									overrideProperty;
	public bool									visible;
	
	// Constructor
	public Text3DSettingVisible()
	{
		// This is the only wrapper whose flag starts true, so by default Awake forces every child
		// kText3D to visible = true unless the flag is cleared.
		overrideProperty					= true;
		visible								= true;
	}
}


/// <summary>
/// Override a Text3DXMLParentIndex property.
/// </summary>
[System.Serializable]
public class Text3DXMLParentIndex
{
	public bool									overrideProperty;
	/// <summary>
	/// Copied to kText3D.xmlParentIndex when the flag is set; defaults to 0.
	/// </summary>
	public int									xmlParentIndex;
}


/// <summary>
/// Override a Text3DXMLChildIndex property.
/// </summary>
[System.Serializable]
public class Text3DXMLChildIndex
{
	public bool									overrideProperty;
	/// <summary>
	/// Copied to kText3D.xmlChildIndex when the flag is set; defaults to 0.
	/// </summary>
	public int									xmlChildIndex;
}


/// <summary>
/// Component that pushes one shared set of overrides onto every kText3D below it in the hierarchy;
/// it extends kAsset and overrides its Awake and Main.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Acme Toolkit/Text Elements/Text3D/Text3DGlobalSettings")]
public class kText3DGlobalSettings : kAsset
{
	/// <summary>
	/// Every wrapper is instantiated inline so Awake can read its overrideProperty flag without a
	/// null check; Unity serialization then fills these from the inspector.
	/// </summary>
	public Text3DSettingAnchor					anchor							= new Text3DSettingAnchor();
	public Text3DSettingAlignment				alignment						= new Text3DSettingAlignment();
	public Text3DSettingBackground				background						= new Text3DSettingBackground();
	public Text3DSettingBackgroundColor			backgroundColor	= new Text3DSettingBackgroundColor();
	public Text3DSettingBackgroundSettings		backgroundSettings				= new Text3DSettingBackgroundSettings();
	public Text3DSettingBendValue				bendValue						= new Text3DSettingBendValue();
	public Text3DSettingCharacterSize			characterSize					= new Text3DSettingCharacterSize();
	public Text3DSettingDataType				dataType						= new Text3DSettingDataType();
	public Text3DSettingExcludedFrom			excludedFrom					= new Text3DSettingExcludedFrom();
	public Text3DSettingFacing					facing							= new Text3DSettingFacing();
	public Text3DSettingFacingParented			facingParented					= new Text3DSettingFacingParented();
	public Text3DSettingFacingYAxisOnly			facingYAxisOnly					= new Text3DSettingFacingYAxisOnly();
	public Text3DSettingFacingUpdateIn			facingUpdateIn					= new Text3DSettingFacingUpdateIn();
	public Text3DSettingFadeDistance			fadeDistance					= new Text3DSettingFadeDistance();
	public Text3DSettingFontSize				fontSize						= new Text3DSettingFontSize();
	public Text3DSettingFontStyle				fontStyle						= new Text3DSettingFontStyle();
	public Text3DSettingCustomHint				customHint						= new Text3DSettingCustomHint();
	public Text3DSettingHint					hint							= new Text3DSettingHint();
	public Text3DSettingHintMaxWidth			hintMaxWidth					= new Text3DSettingHintMaxWidth();
	public Text3DSettingHintShowWhenAnimated	hintShowWhenAnimated			= new Text3DSettingHintShowWhenAnimated();
	public Text3DSettingHintUptime				hintUptime						= new Text3DSettingHintUptime();
	public Text3DSettingIgnoreRightToLeft		ignoreRightToLeft				= new Text3DSettingIgnoreRightToLeft();
	public Text3DSettingIsTrigger				isTrigger						= new Text3DSettingIsTrigger();
	public Text3DSettingJsonDataGroupId			jsonDataGroupId					= new Text3DSettingJsonDataGroupId();
	public Text3DSettingJsonDataId				jsonDataId						= new Text3DSettingJsonDataId();
	public Text3DSettingJsonDataIndex			jsonDataIndex					= new Text3DSettingJsonDataIndex();
	public Text3DSettingLineSpacing				lineSpacing						= new Text3DSettingLineSpacing();
	public Text3DSettingLoadFromDataFile		loadFromDataFile				= new Text3DSettingLoadFromDataFile();
	public Text3DSettingText					text							= new Text3DSettingText();
	public Text3DSettingTextColor				textColor						= new Text3DSettingTextColor();
	public Text3DSettingShadow					shadow							= new Text3DSettingShadow();
	public Text3DSettingShadowColor				shadowColor						= new Text3DSettingShadowColor();
	public Text3DSettingShadowOffset			shadowOffset					= new Text3DSettingShadowOffset();
	public Text3DSettingTranslatable			translatable					= new Text3DSettingTranslatable();
	public Text3DSettingVisible					visible							= new Text3DSettingVisible();
	public Text3DXMLParentIndex					xmlParentIndex					= new Text3DXMLParentIndex();
	public Text3DXMLChildIndex					xmlChildIndex					= new Text3DXMLChildIndex();
	
	/// <summary>
	/// Applies the overrides once, at wake time, to each child; a child whose kText3D has
	/// ignoreGlobalSettings set keeps its own values for everything except visibility.
	/// </summary>
	public override void Awake()
	{
		// Loop in children
		foreach(kText3D kScript in gameObject.GetComponentsInChildren(typeof(kText3D), true))
		{
			// GetComponent returns null when the child's GameObject has no TextMesh, which the
			// check below uses to skip all other overrides for that child.
			TextMesh kText3DTextMesh									= (TextMesh)kScript.GetComponent(typeof(TextMesh));
			
			// All overrides except visibility need both a TextMesh and a kText3D that has not
			// opted out through ignoreGlobalSettings; if either test fails, the whole block is
			// skipped.
			if(kScript != null && kText3DTextMesh != null && !kScript.ignoreGlobalSettings)
			{
				// Anchor
				if(anchor.overrideProperty)
				{
					// TextMesh-level settings are written to the Unity component directly, so they
					// take effect on the mesh without going through kText3D.
					kText3DTextMesh.anchor							= anchor.anchor;
				}

				// Alignment
				if(alignment.overrideProperty)
				{
					kText3DTextMesh.alignment						= alignment.alignment;
				}
				
				// Background
				if(background.overrideProperty)
				{
					// From here on most settings are written to kText3D fields; how and when
					// kText3D acts on them is decided in that class, not here.
					kScript.background								= background.background;
				}
				
				// Background Color
				if(backgroundColor.overrideProperty)
				{
					kScript.backgroundColor						= backgroundColor.backgroundColor;
				}
				
				// Background Settings
				if(backgroundSettings.overrideProperty)
				{
					// The whole settings value is assigned in one step; only the flag on this
					// wrapper decides whether it is applied.
					kScript.backgroundSettings						= backgroundSettings.backgroundSettings;
				}
				
				// Bend Value
				if(bendValue.overrideProperty)
				{
					kScript.bendValue								= bendValue.bendValue;
				}

				// Character Size
				if(characterSize.overrideProperty)
				{
					// Each setting is guarded by its own flag and touches a single property, so
					// the flags are independent; for example, a set fontSize flag with a clear
					// characterSize flag changes only the font size.
					kText3DTextMesh.characterSize					= characterSize.characterSize;
				}

				// Data Type
				if(dataType.overrideProperty)
				{
					kScript.dataType								= dataType.dataType;
				}
				
				// Excluded From
				if(excludedFrom.overrideProperty)
				{
					kScript.excludedFrom							= excludedFrom.excludedFrom;
				}
				
				// Facing
				if(facing.overrideProperty)
				{
					kScript.facing									= facing.facing;
				}
				
				// Facing Parented
				if(facingParented.overrideProperty)
				{
					kScript.facingParented							= facingParented.facingParented;
				}
				
				// Facing Y-axis Only
				if(facingYAxisOnly.overrideProperty)
				{
					kScript.facingYAxisOnly						= facingYAxisOnly.facingYAxisOnly;
				}
				
				// Facing Update In
				if(facingUpdateIn.overrideProperty)
				{
					kScript.facingUpdateIn							= facingUpdateIn.facingUpdateIn;
				}

				// Fade Distance
				if(fadeDistance.overrideProperty)
				{
					// Assigned whole, like backgroundSettings, under this wrapper's single flag.
					kScript.fadeDistance							= fadeDistance.fadeDistance;
				}

				// Font Size
				if(fontSize.overrideProperty)
				{
					// Unity treats a TextMesh fontSize of 0 as the font's default size, so an
					// override value of 0 resets rather than hides text.
					kText3DTextMesh.fontSize						= fontSize.fontSize;
				}

				// Font Style
				if(fontStyle.overrideProperty)
				{
					kText3DTextMesh.fontStyle						= fontStyle.fontStyle;
				}

				// Hint Custom Hint
				if(customHint.overrideProperty)
				{
					// Copied as given, so a null kHint reference in the inspector clears the
					// child's custom hint when the flag is set.
					kScript.customHint								= customHint.customHint;
				}
				
				// Hint
				if(hint.overrideProperty)
				{
					kScript.hint									= hint.hint;
				}
				
				// Hint Max. Width
				if(hintMaxWidth.overrideProperty)
				{
					kScript.hintMaxWidth							= hintMaxWidth.hintMaxWidth;
				}
				
				// Hint Show When Animated
				if(hintShowWhenAnimated.overrideProperty)
				{
					kScript.hintShowWhenAnimated					= hintShowWhenAnimated.hintShowWhenAnimated;
				}

				// Hint Up-time
				if(hintUptime.overrideProperty)
				{
					kScript.hintUptime								= hintUptime.hintUptime;
				}

				// Ignore Right to Left
				if(ignoreRightToLeft.overrideProperty)
				{
					kScript.ignoreRightToLeft						= ignoreRightToLeft.ignoreRightToLeft;
				}
				
				// Is Trigger
				if(isTrigger.overrideProperty)
				{
					kScript.isTrigger								= isTrigger.isTrigger;
				}
				
				// JSON Data Group ID
				if(jsonDataGroupId.overrideProperty)
				{
					kScript.jsonDataGroupId						= jsonDataGroupId.jsonDataGroupId;
				}
				
				// JSON Data ID
				if(jsonDataId.overrideProperty)
				{
					kScript.jsonDataId								= jsonDataId.jsonDataId;
				}
				
				// JSON Data Index
				if(jsonDataIndex.overrideProperty)
				{
					kScript.jsonDataIndex							= jsonDataIndex.jsonDataIndex;
				}
				
				// Line Spacing
				if(lineSpacing.overrideProperty)
				{
					// Goes to the TextMesh rather than kText3D, like anchor, alignment, character
					// size, font size, font style and text.
					kText3DTextMesh.lineSpacing						= lineSpacing.lineSpacing;
				}
				
				// Load From Data File
				if(loadFromDataFile.overrideProperty)
				{
					kScript.loadFromDataFile						= loadFromDataFile.loadFromDataFile;
				}
				
				// Text
				if(text.overrideProperty)
				{
					// Replaces the mesh's string on each affected child; the same string is used
					// for every child under this component.
					kText3DTextMesh.text							= text.text;
				}
			
				// Text Color
				if(textColor.overrideProperty)
				{
					// Colour is handed to kText3D rather than set on the TextMesh or its material
					// here.
					kScript.textColor								= textColor.textColor;
				}
				
				// Shadow
				if(shadow.overrideProperty)
				{
					kScript.shadow									= shadow.shadow;
				}
			
				// Shadow Color
				if(shadowColor.overrideProperty)
				{
					kScript.shadowColor							= shadowColor.shadowColor;
				}			
			
				// Shadow Offset
				if(shadowOffset.overrideProperty)
				{
					kScript.shadowOffset							= shadowOffset.shadowOffset;
				}

				// Is Translatable
				if(translatable.overrideProperty)
				{
					kScript.translatable							= translatable.translatable;
				}
				
				// XML Parent Index
				if(xmlParentIndex.overrideProperty)
				{
					kScript.xmlParentIndex							= xmlParentIndex.xmlParentIndex;
				}
				
				// XML Child Index
				if(xmlChildIndex.overrideProperty)
				{
					kScript.xmlChildIndex							= xmlChildIndex.xmlChildIndex;
				}
			}
			
			// Visible
			if(visible.overrideProperty)
			{
				// Sits outside the guard above, so visibility is applied even to children that set
				// ignoreGlobalSettings or lack a TextMesh.
				kScript.visible									= visible.visible;
			}
		}
	}

	
	/// <summary>
	/// Empty override of kAsset.Main; this component does all its work in Awake.
	/// </summary>
	public override void Main()
	{

	}
}
