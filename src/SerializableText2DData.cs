/*
 * Snapshot of a kText2D component's settings, layered on top of a transform snapshot, so that text
 * layout, background, hint, data-source and visibility options can be captured from one object and
 * written back later. Setup copies from the component into these fields, and Apply copies them
 * back. Each of them first hands off to the base class, which handles the transform. The
 * GameObject overloads look for a kText2D and fall back to the transform-only base behaviour when
 * none is attached. The field initializers supply the values used when nothing has been captured
 * yet.
 */
using UnityEngine;
using System;

[Serializable()]
public class SerializableText2DData: SerializableTransformData {

	/// <summary>
	/// These defaults hold only until Setup runs, because Setup overwrites every field declared
	/// here and Apply writes every one of them back.
	/// </summary>
	public TextAlignment alignment = TextAlignment.Center;
	public bool background = true;
	public Texture2D backgroundTexture;
	public Texture2D backgroundSelectedNormal;
	public Texture2D backgroundSelectedWrong;
	/// <summary>
	/// Mid-grey at half opacity, with RGBA components in the 0 to 1 range.
	/// </summary>
	public Color backgroundColor = new Color(0.5f,0.5f,0.5f,0.5f);
	public RectSideOffset backgroundBorder = new RectSideOffset(0, 0, 0, 0);
	public RectSideOffset backgroundSelectedBorder = new RectSideOffset(20, 20, 20, 20);
	public DataType dataType = DataType.XML;
	public TextModeExclusion excludedFrom = TextModeExclusion.None;
	public FadeDistanceStruct fadeDistance = new FadeDistanceStruct();
	public float fadeSpeed = 4f;
	public int fontSize = 20;
	public FontStyle fontStyle = FontStyle.Normal;
	/// <summary>
	/// The @ prefix lets the C# keyword fixed serve as a field name, and it matches the component
	/// member written the same way.
	/// </summary>
	public bool @fixed = false;
	public FixedAlignTo fixedAlignTo = FixedAlignTo.PhysicalScreen;
	public HorizontalAlign fixedHorzAlign = HorizontalAlign.Left;
	public VerticalAlign fixedVertAlign = VerticalAlign.Top;
	public Vector2 fixedOffset = Vector2.zero;
	public bool hideOnEdges;
	public kHint customHint = null;
	public string hint = string.Empty;
	public float hintMaxWidth = 350;
	public bool hintShowWhenAnimated = true;
	public float hintUptime;
	public bool ignoreRightToLeft;
	public string jsonDataGroupId = string.Empty;
	public string jsonDataId = string.Empty;
	public int jsonDataIndex;
	public float lineSpacing = 0.95f;
	public bool loadFromDataFile = true;
	/// <summary>
	/// Starts as an empty array rather than null, so its Length can be read before Setup runs.
	/// </summary>
	public kLine[] lines = new kLine[0];
	public RectSideOffset padding = new RectSideOffset(8, 8, 8, 9);
	public bool stuck;
	public float stuckFadeout = 0.1f;
	public RectSideOffset stuckMargins = new RectSideOffset(20, 20, 10, 10);
	public string text = string.Empty;
	public Color textColor = new Color(1f, 1f, 1f, 1f);
	public bool translatable = true;
	public Transform visibilityObject;
	public Vector3 visibilityPoint;
	public float visibilityOffset;
	public bool visible = true;
	public int xmlParentIndex = 0;
	public int xmlChildIndex = 0;
	public bool ignoreGlobalSettings;

	/// <summary>
	/// Unity's implicit bool conversion on the returned component is false when none is attached,
	/// so an object without a kText2D gets only its transform captured. The object itself must not
	/// be null, or the GetComponent call throws.
	/// </summary>
	override public void Setup(GameObject @object) {
		if (@object.GetComponent(typeof(kText2D))) {
			Setup(@object.GetComponent(typeof(kText2D)) as kText2D);
		} else {
			base.Setup(@object);
		}
	}

	/// <summary>
	/// Uses the same dispatch as Setup, so when no kText2D is attached only the transform values
	/// are written.
	/// </summary>
	override public void Apply(GameObject @object) {
		if (@object.GetComponent(typeof(kText2D))) {
			Apply(@object.GetComponent(typeof(kText2D)) as kText2D);
		} else {
			base.Apply(@object);
		}
	}

	/// <summary>
	/// The base call runs first, so the transform fields are filled before the text fields.
	/// Reference-typed values such as the lines array, the textures and visibilityObject are copied
	/// as references, which means the snapshot and the component share the same lines array
	/// afterwards.
	/// </summary>
	virtual public void Setup(kText2D text2D) {
		base.Setup(text2D.gameObject);
		alignment = text2D.alignment;
		background = text2D.background;
		backgroundTexture = text2D.backgroundTexture;
		backgroundSelectedNormal = text2D.backgroundSelectedNormal;
		backgroundSelectedWrong = text2D.backgroundSelectedWrong;
		backgroundColor = text2D.backgroundColor;
		backgroundBorder = text2D.backgroundBorder;
		backgroundSelectedBorder = text2D.backgroundSelectedBorder;
		dataType = text2D.dataType;
		excludedFrom = text2D.excludedFrom;
		fadeDistance = text2D.fadeDistance;
		fadeSpeed = text2D.fadeSpeed;
		fontSize = text2D.fontSize;
		fontStyle = text2D.fontStyle;
		@fixed = text2D.@fixed;
		fixedAlignTo = text2D.fixedAlignTo;
		fixedHorzAlign = text2D.fixedHorzAlign;
		fixedVertAlign = text2D.fixedVertAlign;
		fixedOffset = text2D.fixedOffset;
		hideOnEdges = text2D.hideOnEdges;
		customHint = text2D.customHint;
		hint = text2D.hint;
		hintMaxWidth = text2D.hintMaxWidth;
		hintShowWhenAnimated = text2D.hintShowWhenAnimated;
		hintUptime = text2D.hintUptime;
		ignoreRightToLeft = text2D.ignoreRightToLeft;
		jsonDataGroupId = text2D.jsonDataGroupId;
		jsonDataId = text2D.jsonDataId;
		jsonDataIndex = text2D.jsonDataIndex;
		lineSpacing = text2D.lineSpacing;
		loadFromDataFile = text2D.loadFromDataFile;
		lines = text2D.lines;
		padding = text2D.padding;
		stuck = text2D.stuck;
		stuckFadeout = text2D.stuckFadeout;
		stuckMargins = text2D.stuckMargins;
		text = text2D.text;
		textColor = text2D.textColor;
		translatable = text2D.translatable;
		visibilityObject = text2D.visibilityObject;
		visibilityPoint = text2D.visibilityPoint;
		visibilityOffset = text2D.visibilityOffset;
		visible = text2D.visible;
		xmlParentIndex = text2D.xmlParentIndex;
		xmlChildIndex = text2D.xmlChildIndex;
		ignoreGlobalSettings = text2D.ignoreGlobalSettings;
	}

	/// <summary>
	/// Mirrors Setup field for field. A field added to one method must also be added to the other,
	/// or it is lost in a round trip. Because lines is assigned by reference, editing the array
	/// after Apply also changes the snapshot.
	/// </summary>
	virtual public void Apply(kText2D text2D) {
		base.Apply(text2D.gameObject);
		text2D.alignment = alignment;
		text2D.background = background;
		text2D.backgroundTexture = backgroundTexture;
		text2D.backgroundSelectedNormal = backgroundSelectedNormal;
		text2D.backgroundSelectedWrong = backgroundSelectedWrong;
		text2D.backgroundColor = backgroundColor;
		text2D.backgroundBorder = backgroundBorder;
		text2D.backgroundSelectedBorder = backgroundSelectedBorder;
		text2D.dataType = dataType;
		text2D.excludedFrom = excludedFrom;
		text2D.fadeDistance = fadeDistance;
		text2D.fadeSpeed = fadeSpeed;
		text2D.fontSize = fontSize;
		text2D.fontStyle = fontStyle;
		text2D.@fixed = @fixed;
		text2D.fixedAlignTo = fixedAlignTo;
		text2D.fixedHorzAlign = fixedHorzAlign;
		text2D.fixedVertAlign = fixedVertAlign;
		text2D.fixedOffset = fixedOffset;
		text2D.hideOnEdges = hideOnEdges;
		text2D.customHint = customHint;
		text2D.hint = hint;
		text2D.hintMaxWidth = hintMaxWidth;
		text2D.hintShowWhenAnimated = hintShowWhenAnimated;
		text2D.hintUptime = hintUptime;
		text2D.ignoreRightToLeft = ignoreRightToLeft;
		text2D.jsonDataGroupId = jsonDataGroupId;
		text2D.jsonDataId = jsonDataId;
		text2D.jsonDataIndex = jsonDataIndex;
		text2D.lineSpacing = lineSpacing;
		text2D.loadFromDataFile = loadFromDataFile;
		text2D.lines = lines;
		text2D.padding = padding;
		text2D.stuck = stuck;
		text2D.stuckFadeout = stuckFadeout;
		text2D.stuckMargins = stuckMargins;
		text2D.text = text;
		text2D.textColor = textColor;
		text2D.translatable = translatable;
		text2D.visibilityObject = visibilityObject;
		text2D.visibilityPoint = visibilityPoint;
		text2D.visibilityOffset = visibilityOffset;
		text2D.visible = visible;
		text2D.xmlParentIndex = xmlParentIndex;
		text2D.xmlChildIndex = xmlChildIndex;
		text2D.ignoreGlobalSettings = ignoreGlobalSettings;
	}	
	
}
