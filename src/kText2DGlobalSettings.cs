/*
 * Pushes one shared set of property values onto every kText2D found under this GameObject, so that
 * many texts can be configured from one place. Each Text2DSetting wrapper class pairs an
 * overrideProperty flag with a single value. kText2DGlobalSettings holds one wrapper per kText2D
 * property. In Awake it walks all kText2D components in its hierarchy and copies only the values
 * whose flag is set. Texts that set ignoreGlobalSettings are skipped for every property except
 * visible.
 */
using UnityEngine;


using System;

/// <summary>
/// Every wrapper below follows the same shape: the flag decides whether Awake writes the value, and
/// the value field has the name of the kText2D member it targets.
/// </summary>
[System.Serializable]
public class Text2DSettingAlignment
{
	/// <summary>
	/// Defaults to false, so a value edited in the inspector has no effect on any text until this
	/// flag is also ticked.
	/// </summary>
	public bool overrideProperty = false;
	
	public TextAlignment alignment = TextAlignment.Center;
}

[System.Serializable]
public class Text2DSettingBackground
{
	public bool overrideProperty = false;
	
	public bool background = true;
}

[System.Serializable]
public class Text2DSettingBackgroundTexture
{
	public bool overrideProperty = false;
	
	public Texture2D backgroundTexture = null;
}

[System.Serializable]
public class Text2DSettingBackgroundSelectedNormal
{
	public bool overrideProperty = false;
	
	public Texture2D backgroundSelectedNormal = null;
}

[System.Serializable]
public class Text2DSettingBackgroundSelectedWrong
{
	public bool overrideProperty = false;
	
	public Texture2D backgroundSelectedWrong = null;
}

[System.Serializable]
public class Text2DSettingBackgroundColor
{
	public bool overrideProperty = false;
	
	/// <summary>
	/// This half-grey, half-transparent default reaches texts only when
	/// backgroundColor.overrideProperty is set.
	/// </summary>
	public Color backgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
}

[System.Serializable]
public class Text2DSettingBackgroundBorder
{
	public bool overrideProperty = false;
	
	public RectSideOffset backgroundBorder = new RectSideOffset(0, 0, 0, 0);
}

[System.Serializable]
public class Text2DSettingBackgroundSelectedBorder
{
	public bool overrideProperty = false;
	
	public RectSideOffset backgroundSelectedBorder = new RectSideOffset(20, 20, 20, 20);
}

[System.Serializable]
public class Text2DSettingDataType
{
	public bool overrideProperty = false;
	
	public DataType dataType = DataType.XML;
}

[System.Serializable]
public class Text2DSettingExcludedFrom
{
	public bool overrideProperty = false;
	
	public TextModeExclusion excludedFrom = TextModeExclusion.None;
}

[System.Serializable]
public class Text2DSettingFadeDistance
{
	public bool overrideProperty = false;
	
	public FadeDistanceStruct fadeDistance = new FadeDistanceStruct();
}

[System.Serializable]
public class Text2DSettingFadeSpeed
{
	public bool overrideProperty = false;
	
	public float fadeSpeed = 4.0f;
}

[System.Serializable]
public class Text2DSettingFontSize
{
	public bool overrideProperty = false;
	
	public int fontSize = 20;
}

[System.Serializable]
public class Text2DSettingFontStyle
{
	public bool overrideProperty = false;
	
	public FontStyle fontStyle = FontStyle.Normal;
}

[System.Serializable]
public class Text2DSettingFixed
{
	public bool overrideProperty = false;
	
	/// <summary>
	/// The @ prefix is needed because fixed is a C# keyword; the field, the wrapper field in
	/// kText2DGlobalSettings and the kText2D member all use this verbatim name.
	/// </summary>
	public bool @fixed = false;
}

[System.Serializable]
public class Text2DSettingFixedAlignTo
{
	public bool overrideProperty = false;
	
	public FixedAlignTo fixedAlignTo = FixedAlignTo.VirtualScreen;
}

[System.Serializable]
public class Text2DSettingFixedHorzAlign
{
	public bool overrideProperty = false;
	
	public HorizontalAlign fixedHorzAlign = HorizontalAlign.Left;
}

[System.Serializable]
public class Text2DSettingFixedVertAlign
{
	public bool overrideProperty = false;
	
	public VerticalAlign fixedVertAlign = VerticalAlign.Top;
}

[System.Serializable]
public class Text2DSettingFixedOffset
{
	public bool overrideProperty = false;
	
	public Vector2 fixedOffset = Vector2.zero;
}

[System.Serializable]
public class Text2DSettingHideOnEdges
{
	public bool overrideProperty = false;
	
	public bool hideOnEdges = false;
}

[System.Serializable]
public class Text2DSettingCustomHint
{
	public bool overrideProperty = false;
	
	/// <summary>
	/// If overrideProperty is set while this stays null, Awake writes null into the customHint of
	/// every affected text.
	/// </summary>
	public kHint customHint = null;
}

[System.Serializable]
public class Text2DSettingHint
{
	public bool overrideProperty = false;
	
	/// <summary>
	/// Overriding with the default empty string clears the hint on every affected text rather than
	/// leaving each text's own hint.
	/// </summary>
	public string hint = string.Empty;
}

[System.Serializable]
public class Text2DSettingHintMaxWidth
{
	public bool overrideProperty = false;
	
	public float hintMaxWidth = 350.0f;
}

[System.Serializable]
public class Text2DSettingHintShowWhenAnimated
{
	public bool overrideProperty = false;
	
	public bool hintShowWhenAnimated = true;
}

[System.Serializable]
public class Text2DSettingHintUptime
{
	public bool overrideProperty = false;
	
	public float hintUptime = 0.0f;
}

[System.Serializable]
public class Text2DSettingIgnoreRightToLeft
{
	public bool overrideProperty = false;
	
	public bool ignoreRightToLeft = false;
}

[System.Serializable]
public class Text2DSettingJsonDataGroupId
{
	public bool overrideProperty = false;
	
	public string jsonDataGroupId = string.Empty;
}

[System.Serializable]
public class Text2DSettingJsonDataId
{
	public bool overrideProperty = false;
	
	public string jsonDataId = string.Empty;
}

[System.Serializable]
public class Text2DSettingJsonDataIndex
{
	public bool overrideProperty = false;
	
	public int jsonDataIndex = 0;
}

[System.Serializable]
public class Text2DSettingLineSpacing
{
	public bool overrideProperty = false;
	
	public float lineSpacing = 0.95f;
}

[System.Serializable]
public class Text2DSettingLoadFromDataFile
{
	public bool overrideProperty = false;
	
	public bool loadFromDataFile = true;
}

[System.Serializable]
public class Text2DSettingPadding
{
	public bool overrideProperty = false;
	
	public RectSideOffset padding = new RectSideOffset(8, 8, 8, 9);
}

[System.Serializable]
public class Text2DSettingStuck
{
	public bool overrideProperty = false;
	
	public bool stuck = false;
}

[System.Serializable]
public class Text2DSettingStuckFadeout
{
	public bool overrideProperty = false;
	
	public float stuckFadeout = 0.1f;
}

[System.Serializable]
public class Text2DSettingStuckMargins
{
	public bool overrideProperty = false;
	
	public RectSideOffset stuckMargins = new RectSideOffset(20, 20, 10, 10);
}

[System.Serializable]
public class Text2DSettingText
{
	public bool overrideProperty = false;
	
	/// <summary>
	/// As with hint, overriding without entering text replaces every affected text's own text with
	/// an empty string.
	/// </summary>
	public string text = string.Empty;
}

[System.Serializable]
public class Text2DSettingTextColor
{
	public bool overrideProperty = false;
	
	public Color textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
}

[System.Serializable]
public class Text2DSettingTranslatable
{
	public bool overrideProperty = false;
	
	public bool translatable = true;
}

[System.Serializable]
public class Text2DSettingVisibilityObject
{
	public bool overrideProperty = false;
	
	/// <summary>
	/// Overriding with this Transform makes every affected text reference the same object.
	/// </summary>
	public Transform visibilityObject = null;
}

[System.Serializable]
public class Text2DSettingVisibilityPoint
{
	public bool overrideProperty = false;
	
	public Vector3 visibilityPoint = Vector3.zero;
}

[System.Serializable]
public class Text2DSettingVisibilityOffset
{
	public bool overrideProperty = false;
	
	public float visibilityOffset = 0.0f;
}

[System.Serializable]
public class Text2DSettingVisible
{
	/// <summary>
	/// Unlike every other wrapper, this one defaults to overriding, so a freshly added settings
	/// component sets visible = true on every text it finds unless this flag is cleared.
	/// </summary>
	public bool overrideProperty = true;
	
	public bool visible = true;
}

[System.Serializable]
public class Text2DXMLParentIndex
{
	public bool overrideProperty = false;
	
	public int xmlParentIndex = 0;
}

[System.Serializable]
public class Text2DXMLChildIndex
{
	public bool overrideProperty = false;
	
	public int xmlChildIndex = 0;
}

/// <summary>
/// Each wrapper field is created inline, so Awake can read its overrideProperty without a null
/// check.
/// </summary>
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text2D/Text2DGlobalSettings")]
[System.Serializable]
public class kText2DGlobalSettings : kAsset
{
	public Text2DSettingAlignment			alignment				= new Text2DSettingAlignment();

	public Text2DSettingBackground			background				= new Text2DSettingBackground();
	public Text2DSettingBackgroundTexture	backgroundTexture		= new Text2DSettingBackgroundTexture();
	public Text2DSettingBackgroundSelectedNormal backgroundSelectedNormal = new Text2DSettingBackgroundSelectedNormal();
	public Text2DSettingBackgroundSelectedWrong backgroundSelectedWrong = new Text2DSettingBackgroundSelectedWrong();
	public Text2DSettingBackgroundColor		backgroundColor			= new Text2DSettingBackgroundColor();
	public Text2DSettingBackgroundBorder	backgroundBorder		= new Text2DSettingBackgroundBorder();
	public Text2DSettingBackgroundSelectedBorder	backgroundSelectedBorder = new Text2DSettingBackgroundSelectedBorder();
	
	public Text2DSettingDataType			dataType				= new Text2DSettingDataType();
	public Text2DSettingExcludedFrom		excludedFrom			= new Text2DSettingExcludedFrom();
	
	public Text2DSettingFadeDistance		fadeDistance			= new Text2DSettingFadeDistance();
	public Text2DSettingFadeSpeed			fadeSpeed				= new Text2DSettingFadeSpeed();
	
	public Text2DSettingFontSize			fontSize				= new Text2DSettingFontSize();
	public Text2DSettingFontStyle			fontStyle				= new Text2DSettingFontStyle();
	
	public Text2DSettingFixed				@fixed					= new Text2DSettingFixed();
	public Text2DSettingFixedAlignTo		fixedAlignTo			= new Text2DSettingFixedAlignTo();
	public Text2DSettingFixedHorzAlign		fixedHorzAlign			= new Text2DSettingFixedHorzAlign();
	public Text2DSettingFixedVertAlign		fixedVertAlign			= new Text2DSettingFixedVertAlign();
	public Text2DSettingFixedOffset			fixedOffset				= new Text2DSettingFixedOffset();
	
	public Text2DSettingHideOnEdges			hideOnEdges				= new Text2DSettingHideOnEdges();
	
	public Text2DSettingCustomHint			customHint				= new Text2DSettingCustomHint();
	public Text2DSettingHint				hint					= new Text2DSettingHint();
	public Text2DSettingHintMaxWidth		hintMaxWidth			= new Text2DSettingHintMaxWidth();
	public Text2DSettingHintShowWhenAnimated hintShowWhenAnimated	= new Text2DSettingHintShowWhenAnimated();
	public Text2DSettingHintUptime			hintUptime				= new Text2DSettingHintUptime();

	public Text2DSettingIgnoreRightToLeft	ignoreRightToLeft		= new Text2DSettingIgnoreRightToLeft();

	public Text2DSettingJsonDataGroupId		jsonDataGroupId			= new Text2DSettingJsonDataGroupId();
	public Text2DSettingJsonDataId			jsonDataId				= new Text2DSettingJsonDataId();
	public Text2DSettingJsonDataIndex		jsonDataIndex			= new Text2DSettingJsonDataIndex();
	
	public Text2DSettingLineSpacing			lineSpacing				= new Text2DSettingLineSpacing();
	
	public Text2DSettingLoadFromDataFile	loadFromDataFile		= new Text2DSettingLoadFromDataFile();
	
	public Text2DSettingPadding				padding					= new Text2DSettingPadding();
	
	public Text2DSettingStuck				stuck					= new Text2DSettingStuck();
	public Text2DSettingStuckFadeout		stuckFadeout			= new Text2DSettingStuckFadeout();
	public Text2DSettingStuckMargins		stuckMargins			= new Text2DSettingStuckMargins();
	
	/// <summary>
	/// This field shares its name with the loop variable in Awake, which is why Awake reaches it
	/// through this.text.
	/// </summary>
	public Text2DSettingText					text				= new Text2DSettingText();
	
	public Text2DSettingTextColor				textColor			= new Text2DSettingTextColor();
	
	public Text2DSettingTranslatable			translatable		= new Text2DSettingTranslatable();
	
	public Text2DSettingVisibilityObject		visibilityObject	= new Text2DSettingVisibilityObject();
	public Text2DSettingVisibilityPoint			visibilityPoint		= new Text2DSettingVisibilityPoint();
	public Text2DSettingVisibilityOffset		visibilityOffset	= new Text2DSettingVisibilityOffset();
	/// <summary>
	/// Applied in Awake outside the ignoreGlobalSettings test, unlike the other fields.
	/// </summary>
	public Text2DSettingVisible					visible				= new Text2DSettingVisible();
	
	public Text2DXMLParentIndex			xmlParentIndex			= new Text2DXMLParentIndex();
	public Text2DXMLChildIndex			xmlChildIndex			= new Text2DXMLChildIndex();
	
	
	
	/// <summary>
	/// Runs once, when Unity wakes this component. Unity does not order Awake across different
	/// components by default, so a kText2D that reads these members in its own Awake may do so
	/// before or after this copy.
	/// </summary>
	public override void Awake()
	{
		// Passing true for includeInactive also collects kText2D components on inactive children,
		// and the search includes this GameObject itself. The Component[] result is held as
		// Object[], and the foreach casts each element to kText2D.
		UnityEngine.Object[] texts = gameObject.GetComponentsInChildren(typeof(kText2D), true);

		foreach(kText2D text in texts)
		{
			// Unity's bool conversion of a UnityEngine.Object is false for a destroyed component.
			// ignoreGlobalSettings lets a single text opt out of every override below.
			if(text && !text.ignoreGlobalSettings)
			{
				// Each line writes a different member, so their order does not matter. For
				// example, with alignment overridden to Left and fontSize not overridden, a text
				// becomes left-aligned but keeps its own fontSize.
				if(alignment.overrideProperty)			text.alignment = alignment.alignment;
				if(background.overrideProperty)			text.background = background.background;
				if(backgroundTexture.overrideProperty)	text.backgroundTexture = backgroundTexture.backgroundTexture;
				if(backgroundSelectedNormal.overrideProperty) text.backgroundSelectedNormal = backgroundSelectedNormal.backgroundSelectedNormal;
				if(backgroundSelectedWrong.overrideProperty) text.backgroundSelectedWrong = backgroundSelectedWrong.backgroundSelectedWrong;
				if(backgroundColor.overrideProperty)	text.backgroundColor = backgroundColor.backgroundColor;
				if(backgroundBorder.overrideProperty)	text.backgroundBorder = backgroundBorder.backgroundBorder;
				if(backgroundSelectedBorder.overrideProperty)	text.backgroundSelectedBorder = backgroundSelectedBorder.backgroundSelectedBorder;

				if(dataType.overrideProperty)			text.dataType = dataType.dataType;
				if(excludedFrom.overrideProperty)		text.excludedFrom = excludedFrom.excludedFrom;
				
				// Whether fadeDistance is shared or copied between texts depends on whether
				// FadeDistanceStruct is a class or a struct.
				if(fadeDistance.overrideProperty)		text.fadeDistance = fadeDistance.fadeDistance;
				if(fadeSpeed.overrideProperty)			text.fadeSpeed = fadeSpeed.fadeSpeed;
				
				if(fontSize.overrideProperty)			text.fontSize = fontSize.fontSize;
				if(fontStyle.overrideProperty)			text.fontStyle = fontStyle.fontStyle;
				
				if(@fixed.overrideProperty)				text.@fixed = @fixed.@fixed;
				if(fixedAlignTo.overrideProperty)		text.fixedAlignTo = fixedAlignTo.fixedAlignTo;
				if(fixedHorzAlign.overrideProperty)		text.fixedHorzAlign = fixedHorzAlign.fixedHorzAlign;
				if(fixedVertAlign.overrideProperty)		text.fixedVertAlign = fixedVertAlign.fixedVertAlign;
				if(fixedOffset.overrideProperty)		text.fixedOffset = fixedOffset.fixedOffset;
				
				if(hideOnEdges.overrideProperty)		text.hideOnEdges = hideOnEdges.hideOnEdges;
				
				if(customHint.overrideProperty)			text.customHint = customHint.customHint;
				if(hint.overrideProperty)				text.hint = hint.hint;
				if(hintMaxWidth.overrideProperty)		text.hintMaxWidth = hintMaxWidth.hintMaxWidth;
				if(hintShowWhenAnimated.overrideProperty) text.hintShowWhenAnimated = hintShowWhenAnimated.hintShowWhenAnimated;
				if(hintUptime.overrideProperty)			text.hintUptime = hintUptime.hintUptime;

				if(ignoreRightToLeft.overrideProperty)	text.ignoreRightToLeft = ignoreRightToLeft.ignoreRightToLeft;

				if(jsonDataGroupId.overrideProperty)	text.jsonDataGroupId = jsonDataGroupId.jsonDataGroupId;
				if(jsonDataId.overrideProperty)			text.jsonDataId = jsonDataId.jsonDataId;
				if(jsonDataIndex.overrideProperty)		text.jsonDataIndex = jsonDataIndex.jsonDataIndex;
				
				if(lineSpacing.overrideProperty)		text.lineSpacing = lineSpacing.lineSpacing;
				
				if(loadFromDataFile.overrideProperty)	text.loadFromDataFile = loadFromDataFile.loadFromDataFile;
				
				// Whether these offsets are shared or copied between texts depends on whether
				// RectSideOffset is a class or a struct.
				if(padding.overrideProperty)			text.padding = padding.padding;
				
				if(stuck.overrideProperty)				text.stuck = stuck.stuck;
				if(stuckFadeout.overrideProperty)		text.stuckFadeout = stuckFadeout.stuckFadeout;
				if(stuckMargins.overrideProperty)		text.stuckMargins = stuckMargins.stuckMargins;
				
				// Inside the loop, text is the kText2D being updated, while this.text is the
				// Text2DSettingText wrapper on this component.
				if(this.text.overrideProperty)			text.text = this.text.text;
				
				if(textColor.overrideProperty)			text.textColor = textColor.textColor;
				
				if(translatable.overrideProperty)		text.translatable = translatable.translatable;
				
				if(visibilityObject.overrideProperty)	text.visibilityObject = visibilityObject.visibilityObject;
				if(visibilityPoint.overrideProperty)	text.visibilityPoint = visibilityPoint.visibilityPoint;
				if(visibilityOffset.overrideProperty)	text.visibilityOffset = visibilityOffset.visibilityOffset;

				// The XML indices are copied as given, with no range check here, so one overridden
				// index applies to every affected text.
				if(xmlParentIndex.overrideProperty)		text.xmlParentIndex = xmlParentIndex.xmlParentIndex;
				if(xmlChildIndex.overrideProperty)		text.xmlChildIndex = xmlChildIndex.xmlChildIndex;
			}
			
			// Sits outside the ignoreGlobalSettings block, so even texts that opt out of global
			// settings get this value. With the default flag of true, each found text ends up with
			// visible = true.
			if(visible.overrideProperty)				text.visible = visible.visible;
		}
	}
	
	/// <summary>
	/// Main has an empty body; everything this component does happens in Awake.
	/// </summary>
	public override void Main()
	{
	}
}
