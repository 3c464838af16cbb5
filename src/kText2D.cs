/*
 * Draws a text label for a scene object, using a set of separate GUIText and GUITexture overlay
 * objects that are spawned from prefabs and move with it. Start copies the inspector values into
 * original* fields, creates the text, background, flag, hint and link overlays, and applies the
 * first textures, borders and colors; it then deactivates everything right away. Each LateUpdate
 * picks a camera and calls DoPositionAndFadeDistance to place every overlay in viewport space and
 * work out one alpha. That alpha combines distance fades, edge fades, the stuck state and the fade
 * factor. LateUpdate then re-applies any public field that changed since it was last applied and
 * refreshes which overlays are enabled. SetActive starts FadeIn or FadeOut, and the per-frame
 * UpdateFade then moves alphaFadeFactor, which DoPositionAndFadeDistance multiplies into every
 * alpha on the next frame.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text2D/Text2D")]
public class kText2D : kAsset {
	/// <summary>
	/// LateUpdate compares this with lastAlignment and calls SetAlignment only when it differs, so
	/// a direct edit still reaches the GUIText.
	/// </summary>
	public TextAlignment alignment;
	/// <summary>
	/// SetText overrides this: empty text forces it false, a label selected in
	/// k.windowExerciseExport forces it true, and any other text restores originalBackground.
	/// </summary>
	public bool background;
	/// <summary>
	/// When set, this texture is used as is, with backgroundBorder and padding around the text.
	/// When null, Start picks the colored or grey texture from textManager, and the borders and
	/// growth scale with kGlobals.skinSize.
	/// </summary>
	public Texture2D backgroundTexture;
	public Texture2D backgroundSelectedNormal;
	public Texture2D backgroundSelectedWrong;
	public Color backgroundColor;
	/// <summary>
	/// Read only when backgroundTexture is set; otherwise the border comes from the
	/// TEXT2D_BG_BORDER constants.
	/// </summary>
	public RectSideOffset backgroundBorder;
	/// <summary>
	/// Border of the selection overlay, used only when backgroundTexture is set.
	/// </summary>
	public RectSideOffset backgroundSelectedBorder;
	public DataType dataType;
	public TextModeExclusion excludedFrom;
	/// <summary>
	/// Camera-distance limits, where a value of zero turns that side off. Outside inner..outer the
	/// alpha is zero. Alpha ramps up over 20% of inner just beyond inner, and ramps down over 40%
	/// of outer just inside outer.
	/// </summary>
	public FadeDistanceStruct fadeDistance;
	/// <summary>
	/// Multiplies the slope of the visibility-point fade, so a larger value gives a shorter,
	/// sharper fade.
	/// </summary>
	public float fadeSpeed;
	public int fontSize;
	public FontStyle fontStyle;
	/// <summary>
	/// When true, the label is placed on screen from fixedAlignTo, the align fields and fixedOffset
	/// instead of projecting its world position, and it skips the distance fades, edge fades and
	/// stuck clamping.
	/// </summary>
	public bool @fixed;
	/// <summary>
	/// PhysicalScreen measures against Screen.width/height; any other value uses the kScreen.rect
	/// helpers.
	/// </summary>
	public FixedAlignTo fixedAlignTo;
	public HorizontalAlign fixedHorzAlign;
	public VerticalAlign fixedVertAlign;
	/// <summary>
	/// Pixel distance from the chosen edge. SkinSizeMultiply rescales it from originalOffsetX/Y.
	/// </summary>
	public Vector2 fixedOffset;
	/// <summary>
	/// When set, alpha drops towards zero as the projected position comes closer than
	/// TEXT2D_EDGE_DISTANCE_THRESHOLD to any screen edge.
	/// </summary>
	public bool hideOnEdges;
	public kHint customHint;
	public string hint;
	public float hintMaxWidth;
	/// <summary>
	/// When false, the hint icon is disabled while the current camera has CameraFlag.Animated.
	/// </summary>
	public bool hintShowWhenAnimated;
	public float hintUptime;
	/// <summary>
	/// When true, SetText stores the text without right-to-left conversion even in a right-to-left
	/// language.
	/// </summary>
	public bool ignoreRightToLeft;
	public string jsonDataGroupId;
	public string jsonDataId;
	public int jsonDataIndex;
	public float lineSpacing;
	public bool loadFromDataFile;
	/// <summary>
	/// Leader lines tied to this label. Visibility and alpha are pushed to each line, their average
	/// position steers the stuck clamping, and lines[0] also supplies the stuck over-run alpha.
	/// </summary>
	public kLine[] lines;
	/// <summary>
	/// Added around the text only when a custom backgroundTexture is shown.
	/// </summary>
	public RectSideOffset padding;
	/// <summary>
	/// When true for a non-fixed label with at least one line, the label is clamped inside
	/// stuckMargins instead of leaving the screen.
	/// </summary>
	public bool stuck;
	public float stuckFadeout;
	public RectSideOffset stuckMargins;
	public string text;
	public Color textColor;
	public bool translatable;
	/// <summary>
	/// The visibility vector is visibilityObject's offset from this transform when the object is
	/// set, otherwise visibilityPoint as a local offset. The text fades out as the camera gets
	/// farther than that point.
	/// </summary>
	public Transform visibilityObject;
	public Vector3 visibilityPoint;
	/// <summary>
	/// Added to the camera-to-visibility-point distance, which pushes the fade-out point farther
	/// away.
	/// </summary>
	public float visibilityOffset;
	public bool visible;
	public int xmlParentIndex;
	public int xmlChildIndex;
	public bool ignoreGlobalSettings;
	/// <summary>
	/// Reassigned at the start of every LateUpdate and UpdateFade; during a camera transition it
	/// may be the outgoing or the incoming camera.
	/// </summary>
	private kCameraControl currentCamera;
	private GUIText guiTextComponent;
	private GUITexture guiBackgroundComponent;
	private GUITexture guiSelectionComponent;
	private GUITexture guiFlagComponent;
	private GUITexture guiHintComponent;
	private GUITexture guiLinkComponent;
	/// <summary>
	/// Set when the final text alpha is at most 0.001. UpdateGUIEnabledState then disables every
	/// overlay, so fully transparent labels cost no draw.
	/// </summary>
	private bool isFaded;
	private TextLanguageMode languageMode;
	/// <summary>
	/// The last* fields hold the values last pushed to the GUIText. LateUpdate compares them with
	/// the public fields to detect edits.
	/// </summary>
	private TextAlignment lastAlignment;
	private int lastFontSize;
	private FontStyle lastFontStyle;
	private float lastLineSpacing;
	private bool lastVisible;
	/// <summary>
	/// Only Visible and Hidden are acted on by SetHiddenState.
	/// </summary>
	private TextHiddenState hidden;
	private TextSelectedState selected;
	private TextMode mode;
	private int originalFontSize;
	private float originalOffsetX;
	private float originalOffsetY;
	private float originalHintMaxWidth;
	private RectSideOffset originalPadding;
	/// <summary>
	/// Text as passed to SetText, before right-to-left conversion. GetRawText returns it when
	/// loadFromDataFile is set.
	/// </summary>
	private string rawText;
	private Color originalBackgroundColor;
	private Color originalTextColor;
	/// <summary>
	/// Updated by Start and StoreVisible only, so it can hold a visibility to restore later.
	/// </summary>
	private bool originalVisible;
	private bool originalBackground;
	/// <summary>
	/// Records whether Start chose the colored or the grey built-in texture, so
	/// ResetBackgroundTexture can restore the same one.
	/// </summary>
	private bool originalBackgroundTextureColored;
	private Texture originalBackgroundTexture;
	private Vector3 stuckPosition;
	private bool isStuck;
	private float alphaMultiplierByOverlap;
	private int overlapOrderPosition;
	private float overlapFadeStart;
	private Text2DFadeState fadeState;
	private float fadeProgress;
	private float fadeAlphaFrom;
	private float fadeAlphaTo;
	/// <summary>
	/// Fade multiplier from 0 to 1 written by UpdateFade. It is 1 whenever no fade is running.
	/// </summary>
	private float alphaFadeFactor;
	private string translationId;
	private bool hasLink;
	private kText2D[] order;
	private Color currentTextColor;
	/// <summary>
	/// When true, DoPositionAndFadeDistance skips its own clamping. If isStuck is set, it then uses
	/// the screen position given to SetStuckPosition.
	/// </summary>
	private bool externalStuckHandling;
	private Vector3 stuckScreenPosition;
	private Vector3 screenPosition = new Vector3();
	/// <summary>
	/// Scratch values for read-modify-write of struct properties such as color and localPosition.
	/// Changing a field of the returned copy alone would not change the component.
	/// </summary>
	private Color tempColor;
	private Vector3 tempVec3;
	/// <summary>
	/// When true, LateUpdate keeps the background alpha at the original ratio to the text alpha.
	/// </summary>
	private bool useBackgroundAlphaModifier = true;
	private HorizontalAlign overriddenFixedHorzAlign;
	private VerticalAlign overriddenFixedVertAlign;
	/// <summary>
	/// Once OverrideFixedPositioning sets this, it stays true: the override forces left and bottom
	/// anchoring on the physical screen.
	/// </summary>
	private bool overrideFixedPositioning;
	/// <summary>
	/// Defaults for a freshly added component.
	/// </summary>
	public kText2D() {
											this.alignment = TextAlignment.Center;
this.background = true;
this.backgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
this.backgroundBorder = new RectSideOffset(0, 0, 0, 0);
this.backgroundSelectedBorder = new RectSideOffset(20, 20, 20, 20);
this.dataType = DataType.XML;
this.excludedFrom = TextModeExclusion.None;
this.fadeDistance = new FadeDistanceStruct();
this.fadeSpeed = 4f;
this.fontSize = 20;
this.fontStyle = FontStyle.Normal;
this.fixedAlignTo = FixedAlignTo.VirtualScreen;
this.fixedHorzAlign = HorizontalAlign.Left;
this.fixedVertAlign = VerticalAlign.Top;
this.fixedOffset = Vector2.zero;
this.hint = string.Empty;
this.hintMaxWidth = 350f;
this.hintShowWhenAnimated = true;
this.jsonDataGroupId = string.Empty;
this.jsonDataId = string.Empty;
this.lineSpacing = 0.95f;
this.loadFromDataFile = true;
this.lines = new kLine[0];
this.padding = new RectSideOffset(8, 8, 8, 9);
this.stuckFadeout = 0.1f;
this.stuckMargins = new RectSideOffset(20, 20, 10, 10);
this.text = string.Empty;
this.textColor = new Color(1f, 1f, 1f, 1f);
this.translatable = true;
this.visible = true;
this.languageMode = TextLanguageMode.Primary;
this.lastAlignment = TextAlignment.Center;
this.lastFontStyle = FontStyle.Normal;
this.hidden = TextHiddenState.Visible;
this.selected = TextSelectedState.None;
this.mode = TextMode.Common;
this.originalPadding = new RectSideOffset(0, 0, 0, 0);
this.rawText = string.Empty;
this.stuckPosition = Vector3.zero;
this.alphaMultiplierByOverlap = 1f;
this.overlapFadeStart = 0.75f;
this.fadeState = Text2DFadeState.None;
this.alphaFadeFactor = 1f;
this.translationId = string.Empty;
				}
/// <summary>
/// Captures the original* and last* values before anything else changes them, because every later
/// rescale and reset reads those copies. It then creates the overlays, so the setters below find
/// their targets.
/// </summary>
public override void Start() {
originalFontSize = fontSize;
originalBackgroundColor = backgroundColor;
originalTextColor = textColor;
originalVisible = visible;
originalBackground = background;
originalOffsetX = fixedOffset.x;
originalOffsetY = fixedOffset.y;
originalPadding = padding;
originalHintMaxWidth = hintMaxWidth;
lastAlignment = alignment;
lastFontSize = fontSize;
lastFontStyle = fontStyle;
lastLineSpacing = lineSpacing;
lastVisible = visible;
CreateGUIText();
CreateGUIBackground();
CreateGUIFlag();
CreateGUIHint();
CreateGUILink();
// A custom texture is remembered for ResetBackgroundTexture, and its inspector border is applied
// unscaled.
if (backgroundTexture != null) {
originalBackgroundTexture = backgroundTexture;
SetBackgroundTexture(backgroundTexture);
SetBorder(guiBackgroundComponent, backgroundBorder);
}
 else {
// With no custom texture, the built-in texture depends on whether textManager considers
// backgroundColor colored.
if (kService.textManager.IsBackgroundColored(backgroundColor)) 	{
originalBackgroundTextureColored = true;
SetBackgroundTexture(kService.textManager.text2DResources.backgroundColored);
}
 else 	{
originalBackgroundTextureColored = false;
SetBackgroundTexture(kService.textManager.text2DResources.backgroundGrey);
}
// Built-in border is each constant times skinSize, floored; for example 10 × 1.25 gives 12.
// SetBorder may shrink it further for small fonts.
SetBorder(guiBackgroundComponent, new RectSideOffset(Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_LEFT * kGlobals.skinSize), Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_RIGHT * kGlobals.skinSize), Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_TOP * kGlobals.skinSize), Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_BOTTOM * kGlobals.skinSize)));
}
SetTextColor(textColor);
SetHintColor(new Color(0.92156863f, 0.92156863f, 0.92156863f, 1f));
SetLinkColor(new Color(0.92156863f, 0.92156863f, 0.92156863f, 1f));
SetBackgroundColor(backgroundColor);
SetAlignment(alignment);
SetLineSpacing(lineSpacing);
// SetVisible comes before SetActive so lines and enabled flags match visible. SetActive(false,
// true) then deactivates the host and all overlays at once with no fade, and resets the mode
// state.
SetVisible(visible);
SetActive(false, true);
				}
/// <summary>
/// Runs once per frame and is also called directly by AttachSelectionComponent and by
/// SetActive(true), so the overlays are placed before they show.
/// </summary>
public override void LateUpdate() {
currentCamera = k.cameraManager.GetCurrentCamera();
// During a camera fade, a label whose layer is culled by exactly one of the two transition cameras
// follows that camera. If both or neither cull it, the current camera is kept.
if (k.cameraManager.IsFading()) 	{
TransitionStruct transition = k.cameraManager.GetCurrentTransition();
if (transition != null) 	{
bool isFromLayer = k.cameraManager.IsLayerOnLayerMask(gameObject.layer, transition.fromCamera.GetComponent<Camera>().cullingMask);
bool isToLayer = k.cameraManager.IsLayerOnLayerMask(gameObject.layer, transition.toCamera.GetComponent<Camera>().cullingMask);
if (isFromLayer != isToLayer) {
if (isFromLayer) {
currentCamera = transition.fromCamera;
} else if (isToLayer) {
currentCamera = transition.toCamera;
}
}
}
}
// Uses the alphaFadeFactor that UpdateFade left on the previous call, because UpdateFade runs at
// the end of this method.
DoPositionAndFadeDistance();
// Re-applies only the settings whose public field differs from its last* mirror.
if (lastAlignment != alignment) 	SetAlignment(alignment);
if (lastFontSize != fontSize) 	SetFontSize(fontSize);
if (lastFontStyle != fontStyle) 	SetFontStyle(fontStyle);
if (lastLineSpacing != lineSpacing) 	SetLineSpacing(lineSpacing);
if (lastVisible != visible) 	SetVisible(visible);
if (useBackgroundAlphaModifier) {
float odaRatio = 1;
// Keeps the background-to-text alpha ratio from Start. For example, originals 0.5 and 1 give a
// ratio of 0.5, so textColor.a of 0.6 sets the background alpha to 0.3. With an original text
// alpha of 0, the ratio is the original background alpha.
if (originalTextColor.a > 0) odaRatio = originalBackgroundColor.a*1/(originalTextColor.a*1); else odaRatio = originalBackgroundColor.a;
backgroundColor.a = textColor.a*odaRatio;
}
UpdateGUIEnabledState();
UpdateFade();
				}
public override void SetBackgroundAlphaModifier(bool _state) {
								useBackgroundAlphaModifier = _state;
				}
/// <summary>
/// Takes a GUITexture from textManager, matches its layer, texture, inset and border to this label,
/// then runs LateUpdate so it is placed and faded this frame rather than showing where it was last
/// left.
/// </summary>
public override void AttachSelectionComponent(Texture2D texture) {
guiSelectionComponent = kService.textManager.GetGUISelectionComponent();
if (guiSelectionComponent != null) 	{
guiSelectionComponent.gameObject.layer = gameObject.layer;
guiSelectionComponent.texture = texture;
SetPixelInset(guiSelectionComponent, texture);
if (backgroundTexture != null) 	{
SetBorder(guiSelectionComponent, new RectSideOffset(backgroundSelectedBorder.left, backgroundSelectedBorder.right, backgroundSelectedBorder.top, backgroundSelectedBorder.bottom));
}
 else 	{
SetBorder(guiSelectionComponent, new RectSideOffset(Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_LEFT * kGlobals.skinSize), Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_RIGHT * kGlobals.skinSize), Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_TOP * kGlobals.skinSize), Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_BOTTOM * kGlobals.skinSize)));
}
LateUpdate();
// The borrowed object is active only while this label's host is active in the hierarchy.
guiSelectionComponent.gameObject.SetActive(gameObject.activeInHierarchy);
UpdateGUIEnabledState();
}
				}
/// <summary>
/// Blanks the borrowed overlay (moved to viewport -1,-1, zero alpha, no texture, disabled,
/// inactive) before dropping the reference, so whoever uses it next finds nothing left from this
/// label.
/// </summary>
public override void DetachSelectionComponent() {
								if (guiSelectionComponent != null) 	{
guiSelectionComponent.transform.position = new Vector3(-1f, -1f, 0f);
tempColor = guiSelectionComponent.color;
tempColor.a = 0f;
guiSelectionComponent.color = tempColor;
guiSelectionComponent.texture = null;
guiSelectionComponent.enabled = false;

guiSelectionComponent.gameObject.SetActive(false);
guiSelectionComponent = null;
}
				}
public override void SetText(string _text) {
								SetText(_text, true);
				}
/// <summary>
/// Stores the unconverted text, sets background from the text and selection rules, and converts to
/// right-to-left when the language needs it and ignoreRightToLeft is off. The cached conversion is
/// keyed by this gameObject.
/// </summary>
public override void SetText(string _text, bool _useRTLCache) {
								rawText = _text;
if (kUtils.StringEmpty(_text)) background = false;
 else if (k.windowExerciseExport.IsText2DSelected(this)) background = true;
 else background = originalBackground;
// The else binds to the inner if: text is converted only in right-to-left mode, and _useRTLCache
// chooses between the cached and the uncached converter.
if (k.data.IsRightToLeft(languageMode) && !ignoreRightToLeft) if (_useRTLCache) _text = kConverter.TextToRTL(_text, gameObject); else _text = kConverter.TextToRTL(_text);
if (guiTextComponent != null) guiTextComponent.text = _text;
text = _text;
// Re-runs SetVisible so lines hide when the new text is empty and show when it is not.
SetVisible(visible);
				}
public override string GetText() {
								return text;
				}
public override string GetRawText() {
								// Returns the displayed text when the label is not loaded from the
								// data file, otherwise the pre-conversion text.
								if (!loadFromDataFile) return text;
								return rawText;
				}
public override void SetHint(string _hint) {
								hint = _hint;
				}
public override string GetHint() {
								return hint;
				}
public override bool HasText() {
								return !kUtils.StringEmpty(text);
				}
public override bool HasHint() {
								return !kUtils.StringEmpty(hint);
				}
/// <summary>
/// Every mode change returns to the primary language and clears the selection. Common and
/// ExtraVisible keep the text shown, and every other mode hides it until SetMode is called again.
/// </summary>
public override void SetMode(TextMode _mode) {
								SetLanguageMode(TextLanguageMode.Primary);
SetSelectedState(TextSelectedState.None);
if (_mode == TextMode.Common || _mode == TextMode.ExtraVisible) SetHiddenState(TextHiddenState.Visible);
 else SetHiddenState(TextHiddenState.Hidden);
mode = _mode;
				}
public override TextMode GetMode() {
								return mode;
				}
/// <summary>
/// Swaps the flag icon to the primary or secondary language's small flag; any other value keeps the
/// current flag.
/// </summary>
public override void SetLanguageMode(TextLanguageMode _languageMode) {
TextLanguageMode modeValue = _languageMode;
if (modeValue == TextLanguageMode.Primary) {
SetFlagTexture(kData.language.flags.small);
}
 else if (modeValue == TextLanguageMode.Secondary) {
SetFlagTexture(kData.secondaryLanguage.flags.small);
}

languageMode = _languageMode;
				}
public override TextLanguageMode GetLanguageMode() {
								return languageMode;
				}
public override Color GetCurrentTextColor() {
								return currentTextColor;
				}
/// <summary>
/// None returns the selection overlay. Normal and Wrong take a new overlay with the matching
/// texture from textManager resources. UpdateTextures calls this with the current state to refresh
/// the texture after a skin change.
/// </summary>
public override void SetSelectedState(TextSelectedState state) {
								TextSelectedState stateValue = state;
if (stateValue == TextSelectedState.None) {
DetachSelectionComponent();
selected = state;
}
 else if (stateValue == TextSelectedState.Normal) {
AttachSelectionComponent(kService.textManager.text2DResources.backgroundSelectedNormal);
selected = state;
}
 else if (stateValue == TextSelectedState.Wrong) {
AttachSelectionComponent(kService.textManager.text2DResources.backgroundSelectedWrong);
selected = state;
}
selected = state;
				}
public override TextSelectedState GetSelectedState() {
								return selected;
				}
/// <summary>
/// Visible re-enables the text only if visible is set; Hidden disables it. Other values change
/// nothing.
/// </summary>
public override void SetHiddenState(TextHiddenState state) {
								TextHiddenState stateValue = state;
if (stateValue == TextHiddenState.Visible) {
if (guiTextComponent != null) guiTextComponent.enabled = visible;
hidden = state;
}
 else if (stateValue == TextHiddenState.Hidden) {
if (guiTextComponent != null) guiTextComponent.enabled = false;
hidden = state;
}
				}
public override TextHiddenState GetHiddenState() {
								return hidden;
				}
public override void SetActive(bool _active) {
								SetActive(_active, false);
				}
/// <summary>
/// Activating runs LateUpdate first so positions and alpha are current. With setImmediately, the
/// fade state is cleared and every object is toggled at once; otherwise a fade starts. Deactivating
/// also re-runs SetMode, which clears the selection and the language.
/// </summary>
public override void SetActive(bool _active, bool setImmediately) {
if (_active) LateUpdate();
if (setImmediately) {
SetComponentsLayer(gameObject.layer);
fadeProgress = 0f;
alphaFadeFactor = 1f;
fadeState = Text2DFadeState.None;
if (_active) SetActiveComponents(true); else SetActiveComponents(false);
}
 else {
if (_active) FadeIn(); else FadeOut();
}
if (!_active) SetMode(mode);
UpdateGUIEnabledState();
				}
/// <summary>
/// Lines are shown only when this label is visible and has text.
/// </summary>
public override void SetVisible(bool _visible, bool withLines) {
visible = _visible;
lastVisible = _visible;
if (withLines) {
for (int i = 0; i < lines.Length; i++) if (lines[i] != null) {
lines[i].SetVisible((!kUtils.StringEmpty(text)) && (_visible));
}
}
UpdateGUIEnabledState();
				}
public override void SetVisible(bool _visible) {
								SetVisible(_visible, true);
				}
public override GUIText GetGUITextComponent() {
								return guiTextComponent;
				}
public override GUITexture GetGUIBackgroundComponent() {
								return guiBackgroundComponent;
				}
public override GUITexture GetGUISelectionComponent() {
								return guiSelectionComponent;
				}
public override GUITexture GetGUIFlagComponent() {
								return guiFlagComponent;
				}
public override GUITexture GetGUIHintComponent() {
								return guiHintComponent;
				}
public override GUITexture GetGUILinkComponent() {
								return guiLinkComponent;
				}
public override void SetFontSize(int _fontSize) {
								if (guiTextComponent != null) guiTextComponent.fontSize = _fontSize;
fontSize = _fontSize;
lastFontSize = _fontSize;
				}
public override void SetFontStyle(FontStyle _fontStyle) {
								if (guiTextComponent != null) guiTextComponent.fontStyle = _fontStyle;
fontStyle = _fontStyle;
lastFontStyle = _fontStyle;
				}
/// <summary>
/// Scales from the original size, not the current one. For example 20 × 0.01 × 150 × skinSize 1
/// rounds to 30, and repeated calls do not compound.
/// </summary>
public override void SetRelativeFontSize(int relativeFontSize) {
								SetFontSize(Mathf.RoundToInt(originalFontSize * 0.01f * relativeFontSize * kGlobals.skinSize));
				}
public override int GetOriginalFontSize() {
								return originalFontSize;
				}
public override Color GetOriginalBackgroundColor() {
								return originalBackgroundColor;
				}
public override Color GetOriginalTextColor() {
								return originalTextColor;
				}
public override bool GetStoredVisible() {
								return originalVisible;
				}
public override void StoreVisible() {
								originalVisible = visible;
				}
public override bool GetOriginalBackground() {
								return originalBackground;
				}
public override Rect GetScreenRect() {
								// Uses the background rect while the background is visible and
								// exists, otherwise the text rect, and a zero rect when neither
								// object exists. The checks use UnityEngine.Object's bool
								// conversion, so destroyed components count as missing.
								return !IsBackgroundVisible() || !guiBackgroundComponent ? guiTextComponent ? guiTextComponent.GetScreenRect() : new Rect(0f, 0f, 0f, 0f) : guiBackgroundComponent.GetScreenRect();
				}
public override Vector3 GetScreenPosition() {
								return screenPosition;
				}
/// <summary>
/// Rebuilds the built-in background (grey while selected in the export window, even for a colored
/// background color), then re-applies the selection, hint and link textures from the current
/// resources.
/// </summary>
public override void UpdateTextures() {
if (backgroundTexture == null) 	{
Texture2D backgroundMap;
backgroundMap = null;
if (k.textManager.IsBackgroundColored(backgroundColor) && !k.windowExerciseExport.IsText2DSelected(this)) 	backgroundMap = k.textManager.text2DResources.backgroundColored;
 else backgroundMap = k.textManager.text2DResources.backgroundGrey;
if (backgroundMap != null) SetBackgroundTexture(backgroundMap);
}
SetSelectedState(selected);
Texture2D hintMap;
hintMap = k.textManager.text2DResources.hintTexture;
if (hintMap != null && guiHintComponent != null) {
guiHintComponent.texture = hintMap;
SetPixelInset(guiHintComponent, hintMap);
}
Texture2D linkMap;
linkMap = k.textManager.text2DResources.GetLinkTexture();
if (linkMap != null && guiLinkComponent != null) {
guiLinkComponent.texture = linkMap;
SetPixelInset(guiLinkComponent, linkMap);
}
				}
public override void UpdateFont() {
SetFont(kSkinManager.skin.fontRegular);
				}
public override bool IsBackgroundVisible() {
								// The background shows whenever the label is visible and either
								// background is on, the mode is not Common, or the label is
								// selected.
								return visible && (background || mode != TextMode.Common || selected != TextSelectedState.None);
				}
public override bool IsTranslatable() {
								// The flag shows only for data-file text marked translatable, when
								// two different languages are set and the mode is not Game.
								return translatable && loadFromDataFile && kService.data.languageId != kService.data.secondaryLanguageId && mode != TextMode.Game;
				}
public override bool IsStuck() {
								return isStuck;
				}
public override void SetExternalStuckHandling(bool _externalStuckHandling) {
								externalStuckHandling = _externalStuckHandling;

				}
/// <summary>
/// Takes a screen position, not a world point; DoPositionAndFadeDistance converts it to
/// stuckPosition while external handling is on.
/// </summary>
public override void SetStuckPosition(Vector3 _stuckPosition, bool _isStruck) {
								stuckScreenPosition = _stuckPosition;
isStuck = _isStruck;
				}
public override Vector3 GetStuckPosition() {
								return stuckPosition;
				}
/// <summary>
/// Rebuilds size-dependent values from the originals. For example, font 20 × 0.01 ×
/// kGlobals.fontSize 100 × skinSize 1.5 gives 30. Padding and the built-in border are rescaled only
/// when there is no custom background texture.
/// </summary>
public override void SkinSizeMultiply() {
SetFontSize(Mathf.RoundToInt(originalFontSize * 0.01f * kGlobals.fontSize * kGlobals.skinSize));
hintMaxWidth = originalHintMaxWidth * kGlobals.skinSize;
fixedOffset.x = originalOffsetX * kGlobals.skinSize;
fixedOffset.y = originalOffsetY * kGlobals.skinSize;
if (backgroundTexture == null) 	{
padding.left = (int)(originalPadding.left * kGlobals.skinSize);
padding.right = (int)(originalPadding.right * kGlobals.skinSize);
padding.top = (int)(originalPadding.top * kGlobals.skinSize);
padding.bottom = (int)(originalPadding.bottom * kGlobals.skinSize);
SetBorder(guiBackgroundComponent, new RectSideOffset(Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_LEFT * kGlobals.skinSize), Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_RIGHT * kGlobals.skinSize), Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_TOP * kGlobals.skinSize), Mathf.FloorToInt(kConstants.TEXT2D_BG_BORDER_BOTTOM * kGlobals.skinSize)));
}
				}
public override string GetTranslationId() {
								return translationId;
				}
public override void SetTranslationId(string _text) {
								translationId = _text;
				}
public override void CheckLinks() {
								hasLink = k.links.HasLink(translationId);
				}
/// <summary>
/// After this, physical-screen placement anchors left by fixedOffset.x and bottom by fixedOffset.y,
/// whatever the align fields say.
/// </summary>
public override void OverrideFixedPositioning(HorizontalAlign _fixedHorzAlign, VerticalAlign _fixedVertAlign) {
								overriddenFixedHorzAlign = _fixedHorzAlign;
overriddenFixedVertAlign = _fixedVertAlign;
overrideFixedPositioning = true;
				}
/// <summary>
/// Computes the overlay rect, the anchor point in viewport space and the stuck clamping, places and
/// depth-sorts every overlay, and then works out the final alpha that it pushes to all overlays and
/// lines.
/// </summary>
void DoPositionAndFadeDistance() {
Rect r;
// Only the width and height of this rect are kept; x and y are rewritten below so the rect is
// centered on the anchor.
r = guiTextComponent.GetScreenRect();
if (currentCamera == null) currentCamera = k.cameraManager.GetCurrentCamera();
if (guiTextComponent != null && guiBackgroundComponent != null && currentCamera != null) 	{
bool isRightToLeft = k.data.IsRightToLeft(languageMode);
Vector3 visibilityVector = visibilityObject == null ? visibilityPoint			: visibilityObject.position - transform.position;
Vector3 viewportPos;
viewportPos = new Vector3();
// The first else pairs with the backgroundTexture test and the second with IsBackgroundVisible.
// For example, a 100×20 text with padding 8,8,8,9 becomes 129×42, with x −63.5 and y −22.5.
if (IsBackgroundVisible()) if (backgroundTexture != null) 	{
r.width = r.width + (13 + padding.left + padding.right);
r.height = r.height + (5 + padding.top + padding.bottom);
r.x = 0 - r.width * 0.5f + 1 - padding.left + padding.right;
r.y = 0 - r.height * 0.5f - 0.5f + padding.top - padding.bottom;
}
 else 	{
// The built-in background grows by a fixed amount per side pair, scaled with skinSize.
r.width = r.width + 30 * kGlobals.skinSize;
r.height = r.height + 23 * kGlobals.skinSize;
r.x = 0 - r.width * 0.5f + 1;
r.y = 0 - r.height * 0.5f - 1;
}
 else 	{
r.x = 0 - r.width * 0.5f;
r.y = 0 - r.height * 0.5f;
}
// A hidden label gets a fixed-size placeholder rect instead of its text size.
if (hidden != TextHiddenState.Visible) 	{
r.width = kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize;
r.height = kConstants.TEXTGAME_HIDDEN_TEXT_HEIGHT * kGlobals.skinSize;
r.x = 0 - r.width * 0.5f + 1;
r.y = 0 - r.height * 0.5f - 1;
}
Vector2 fixedPos;
HorizontalAlign fha;
VerticalAlign fva;
float w;
float w2;
if (@fixed) 	{
fixedPos = Vector2.zero;
if (fixedAlignTo == FixedAlignTo.PhysicalScreen) 	{
fha = overrideFixedPositioning ? overriddenFixedHorzAlign : fixedHorzAlign;
fva = overrideFixedPositioning ? overriddenFixedVertAlign : fixedVertAlign;
// && binds tighter than ||, so an override or Left uses the offset from the left edge. None
// follows the data language: left for left-to-right, right for right-to-left.
if (overrideFixedPositioning || fha == HorizontalAlign.Left || fha == HorizontalAlign.None && !k.data.IsRightToLeft()) fixedPos.x = fixedOffset.x; else if (fha == HorizontalAlign.Center) fixedPos.x = Screen.width * 0.5f - r.width * 0.5f; else if (fha == HorizontalAlign.Right || fha == HorizontalAlign.None && k.data.IsRightToLeft()) fixedPos.x = Screen.width - (r.width + fixedOffset.x);
// fixedPos.y is measured down from the top; for example, height 1080, rect 42 and offset 10 give
// 1028.
if (overrideFixedPositioning) fixedPos.y = Screen.height - (r.height + fixedOffset.y);
 else if (fva == VerticalAlign.Top || fva == VerticalAlign.None) fixedPos.y = fixedOffset.y; else if (fva == VerticalAlign.Center) fixedPos.y = Screen.height * 0.5f - r.height * 0.5f; else if (fva == VerticalAlign.Bottom) fixedPos.y = Screen.height - (r.height + fixedOffset.y);
}
 else 	{
// Virtual-screen placement asks the kScreen.rect helpers for edge coordinates in the same top-down
// sense.
if (fixedHorzAlign == HorizontalAlign.Left || fixedHorzAlign == HorizontalAlign.None && !k.data.IsRightToLeft()) fixedPos.x = kScreen.rect.Left(Mathf.FloorToInt(fixedOffset.x)); else if (fixedHorzAlign == HorizontalAlign.Center) fixedPos.x = kScreen.rect.HorzCenter(Mathf.FloorToInt(r.width)); else if (fixedHorzAlign == HorizontalAlign.Right || fixedHorzAlign == HorizontalAlign.None && k.data.IsRightToLeft()) fixedPos.x = kScreen.rect.Right(Mathf.FloorToInt(r.width + fixedOffset.x));
if (fixedVertAlign == VerticalAlign.Top || fixedVertAlign == VerticalAlign.None) fixedPos.y = kScreen.rect.Top(Mathf.FloorToInt(fixedOffset.y)); else if (fixedVertAlign == VerticalAlign.Center) fixedPos.y = kScreen.rect.VertCenter(Mathf.FloorToInt(r.height * 0.5f)); else if (fixedVertAlign == VerticalAlign.Bottom) fixedPos.y = kScreen.rect.Bottom(Mathf.FloorToInt(r.height + fixedOffset.y));
}
w = 0;
w2 = 0;
// w moves the label sideways to make room for the flag (flag width + 15) on its side, or in the
// other direction for the hint. w2 stays 0.
if (isRightToLeft) 	{
if (IsTranslatable() && (fixedHorzAlign == HorizontalAlign.Right || fixedHorzAlign == HorizontalAlign.None)) w = guiFlagComponent.pixelInset.width + 15f;
 else if (HasHint() && fixedHorzAlign == HorizontalAlign.Left) w = -(guiHintComponent.pixelInset.width + 15f);
// Subtracting r.x, which is negative, moves from the rect's top-left corner to its center;
// Screen.height minus y turns the top-down value into bottom-up screen coordinates. For example,
// fixedPos.x 10 with r.x −63.5 gives a center at x 73.5.
viewportPos = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector3(fixedPos.x - r.x - w, Screen.height - (fixedPos.y - r.y + w2), 0f));
}
 else 	{
if (IsTranslatable() && (fixedHorzAlign == HorizontalAlign.Left || fixedHorzAlign == HorizontalAlign.None)) w = guiFlagComponent.pixelInset.width + 15f;
 else if (HasHint() && fixedHorzAlign == HorizontalAlign.Right) w = -(guiHintComponent.pixelInset.width + 15f);
viewportPos = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(new Vector3(fixedPos.x - r.x + w, Screen.height - (fixedPos.y - r.y + w2), 0f));
}
}
 else viewportPos = currentCamera.GetComponent<Camera>().WorldToViewportPoint(transform.position);
screenPosition = currentCamera.GetComponent<Camera>().ViewportToScreenPoint(viewportPos);
Vector2 stuckNormalized;
Vector3 oldScreenPos;
Vector3 averagedLinesViewport;
Vector3 averagePos;
float left;
float right;
float top;
float bottom;
if (stuck && lines.Length > 0 && lines[0] != null && !@fixed) 	{
if (!externalStuckHandling) 	{
stuckNormalized = new Vector2(0f, 0f);
oldScreenPos = screenPosition;
// Both values come from the lines' average position; the first is its screen point and is what the
// clamping steers towards.
averagedLinesViewport = currentCamera.GetComponent<Camera>().WorldToScreenPoint(kUtils.AveragePosition(lines));
averagePos = kUtils.AveragePosition(lines);
// Horizontal limits keep the whole rect inside the skin-scaled margins.
left = kScreen.rect.left + stuckMargins.left * kGlobals.skinSize + r.width / 2;
right = kScreen.rect.right - stuckMargins.right * kGlobals.skinSize - r.width / 2;
isStuck = false;
if (!((screenPosition.x >= left))) 	{
screenPosition.x = left;
// The fraction of the way the clamp moved towards the lines' point also slides y that far. For
// example, old x −100, limit 50 and lines at 400 give t = 0.3.
stuckNormalized.x = (-oldScreenPos.x + left) / (-oldScreenPos.x + averagedLinesViewport.x);
screenPosition.y = Mathf.Lerp(screenPosition.y, averagedLinesViewport.y, stuckNormalized.x);
oldScreenPos = screenPosition;
isStuck = true;
}
 else if (!((screenPosition.x <= right))) 	{
screenPosition.x = right;
stuckNormalized.x = (oldScreenPos.x - right) / (oldScreenPos.x - averagedLinesViewport.x);
screenPosition.y = Mathf.Lerp(screenPosition.y, averagedLinesViewport.y, stuckNormalized.x);
oldScreenPos = screenPosition;
isStuck = true;
}
// The vertical limits are flipped with ReverseY so they compare in the same bottom-up space as
// screenPosition. The y clamp uses the x already clamped above.
top = kUtils.ReverseY(kScreen.rect.top + stuckMargins.top + r.height / 2);
bottom = kUtils.ReverseY(kScreen.rect.bottom - stuckMargins.bottom - r.height / 2);
if (!((screenPosition.y <= top))) 	{
screenPosition.y = top;
stuckNormalized.y = (-oldScreenPos.y + top) / (-oldScreenPos.y + averagedLinesViewport.y);
screenPosition.x = Mathf.Lerp(screenPosition.x, averagedLinesViewport.x, stuckNormalized.y);
isStuck = true;
}
 else if (!((screenPosition.y >= bottom))) 	{
screenPosition.y = bottom;
stuckNormalized.y = (oldScreenPos.y - bottom) / (oldScreenPos.y - averagedLinesViewport.y);
screenPosition.x = Mathf.Lerp(screenPosition.x, averagedLinesViewport.x, stuckNormalized.y);
isStuck = true;
}
// stuckPosition is the clamped point turned back into world space, read through GetStuckPosition.
if (isStuck) 	{
viewportPos = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(screenPosition);
stuckPosition = currentCamera.GetComponent<Camera>().ViewportToWorldPoint(viewportPos);
}
}
if (externalStuckHandling && isStuck) 	{
screenPosition = stuckScreenPosition;
viewportPos = currentCamera.GetComponent<Camera>().ScreenToViewportPoint(stuckScreenPosition);
stuckPosition = currentCamera.GetComponent<Camera>().ViewportToWorldPoint(viewportPos);
}
}
// All overlays share one anchor. pixelInset r spreads the background and selection around it.
guiTextComponent.transform.position = viewportPos;
guiBackgroundComponent.transform.position = viewportPos;
guiBackgroundComponent.pixelInset = r;
if (guiSelectionComponent != null) 	{
guiSelectionComponent.transform.position = viewportPos;
guiSelectionComponent.pixelInset = r;
}
guiHintComponent.transform.position = viewportPos;
// In right-to-left mode the flag sits to the right (moved out past the link icon when hasLink is
// set), the hint to the left and the link to the right; left-to-right mirrors this.
if (isRightToLeft) 	{
guiFlagComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint((Vector3)new Vector2(screenPosition.x + (r.width * 0.5f + (!hasLink ? 0 : guiLinkComponent.pixelInset.width * 1.2f) + guiFlagComponent.pixelInset.width * 0.5f), screenPosition.y - 2 * kGlobals.skinSize));
guiHintComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint((Vector3)new Vector2(screenPosition.x - ((hidden != TextHiddenState.Hidden ? r.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5f + (guiHintComponent.pixelInset.width * 0.5f + 4 * kGlobals.skinSize)), screenPosition.y - 2 * kGlobals.skinSize));
guiLinkComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint((Vector3)new Vector2(screenPosition.x + ((hidden != TextHiddenState.Hidden ? r.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5f + guiLinkComponent.pixelInset.width * (!(background || selected != TextSelectedState.None) ? 0.75f : 0.5f)), screenPosition.y - 2 * kGlobals.skinSize));
}
 else 	{
guiFlagComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint((Vector3)new Vector2(screenPosition.x - (r.width * 0.5f + (!hasLink ? 0 : guiLinkComponent.pixelInset.width * 1.2f) + guiFlagComponent.pixelInset.width * 0.5f), screenPosition.y - 2 * kGlobals.skinSize));
guiHintComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint((Vector3)new Vector2(screenPosition.x + ((hidden != TextHiddenState.Hidden ? r.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5f + (guiHintComponent.pixelInset.width - 4 * kGlobals.skinSize)), screenPosition.y - 2 * kGlobals.skinSize));
guiLinkComponent.transform.position = currentCamera.GetComponent<Camera>().ScreenToViewportPoint((Vector3)new Vector2(screenPosition.x - ((hidden != TextHiddenState.Hidden ? r.width : kConstants.TEXTGAME_HIDDEN_TEXT_WIDTH * kGlobals.skinSize) * 0.5f + guiLinkComponent.pixelInset.width * (!(background || selected != TextSelectedState.None) ? 0.75f : 0.5f)), screenPosition.y - 2 * kGlobals.skinSize));
}
float dc;
// Camera distance sets the depth of every overlay. A fixed label uses a tiny distance so it sorts
// as nearest. The ±0.001 and 0.0001 offsets order the background, text, selection and icons within
// one label.
dc = !@fixed ? Vector3.Distance(gameObject.transform.position, currentCamera.gameObject.transform.position) : 0.0001f;
float dv;
// dv is the camera-to-visibility-point distance plus visibilityOffset, and dvc is the length of
// the visibility vector.
dv = Vector3.Distance(gameObject.transform.position + visibilityVector, currentCamera.transform.position);
float dvc;
dvc = Vector3.Distance(gameObject.transform.position, gameObject.transform.position + visibilityVector);
dv = dv + visibilityOffset;
tempVec3 = guiTextComponent.transform.localPosition;
tempVec3.z = -dc;
guiTextComponent.transform.localPosition = tempVec3;
tempVec3 = guiBackgroundComponent.transform.localPosition;
tempVec3.z = -dc - 0.001f;
guiBackgroundComponent.transform.localPosition = tempVec3;
if (guiSelectionComponent != null) 	{
tempVec3 = guiSelectionComponent.transform.localPosition;
tempVec3.z = -dc + 0.001f;
guiSelectionComponent.transform.localPosition = tempVec3;
}
tempVec3 = guiFlagComponent.transform.localPosition;
tempVec3.z = -dc + 0.0001f;
guiFlagComponent.transform.localPosition = tempVec3;
tempVec3 = guiHintComponent.transform.localPosition;
tempVec3.z = -dc + 0.0001f;
guiHintComponent.transform.localPosition = tempVec3;
tempVec3 = guiLinkComponent.transform.localPosition;
tempVec3.z = -dc + 0.0001f;
guiLinkComponent.transform.localPosition = tempVec3;
currentTextColor = textColor;
Color currentBgColor;
currentBgColor = backgroundColor;
float overlapFactor = 1;
float vd;
float fd;
float[] edgeDistances;
// Fixed labels keep their full alpha. Non-fixed labels behind the camera are fully transparent.
if (@fixed) 	{
currentTextColor.a = textColor.a;
currentBgColor.a = backgroundColor.a;
}
 else if (!((viewportPos.z > 0))) 	{
currentTextColor.a = 0;
currentBgColor.a = 0;
}
 else 	{
// Full alpha up to dv − dvc and zero from dv onwards, with a ramp in between. For example, dvc 2,
// dv 10 and fadeSpeed 4 give dc 9.9 → 0.2 × alpha. When dvc is 0 the ramp branch is never reached,
// so no division by it happens.
if (dc <= dv - dvc) 	{
currentTextColor.a = textColor.a;
currentBgColor.a = backgroundColor.a;
}
 else if (dc >= dv) 	{
currentTextColor.a = 0;
currentBgColor.a = 0;
}
 else 	{
currentTextColor.a = Mathf.Clamp(textColor.a / dvc * (dv - dc) * fadeSpeed, 0f, textColor.a);
currentBgColor.a = Mathf.Clamp(backgroundColor.a / dvc * (dv - dc) * fadeSpeed, 0f, backgroundColor.a);
}
// For example, inner 10 gives zero alpha below 10 and half alpha at 11; outer 50 gives half alpha
// at 40 and zero alpha beyond 50.
if (fadeDistance.inner > 0 || fadeDistance.outer > 0) 	{
vd = fadeDistance.inner * 0.2f;
fd = fadeDistance.outer * 0.4f;
if (fadeDistance.outer > 0 && dc > fadeDistance.outer || fadeDistance.inner > 0 && dc < fadeDistance.inner) 	{
currentTextColor.a = 0;
currentBgColor.a = 0;
}
 else if (dc > fadeDistance.inner && dc < fadeDistance.inner + vd && fadeDistance.inner > 0) 	{
currentTextColor.a = currentTextColor.a / vd * (dc - fadeDistance.inner);
currentBgColor.a = currentBgColor.a / vd * (dc - fadeDistance.inner);
}
 else if (dc < fadeDistance.outer && dc > fadeDistance.outer - fd && fadeDistance.outer > 0) 	{
currentTextColor.a = currentTextColor.a / fd * (fadeDistance.outer - dc);
currentBgColor.a = currentBgColor.a / fd * (fadeDistance.outer - dc);
}
}
// Collects the distances to the left, right, top and bottom edges. If the smallest is under the
// threshold, it is normalized over 0..threshold as the overlap factor.
if (hideOnEdges) 	{
edgeDistances = new float[0];
edgeDistances = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), edgeDistances, new float[] {screenPosition.x});
edgeDistances = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), edgeDistances, new float[] {Screen.width - screenPosition.x});
edgeDistances = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), edgeDistances, new float[] {Screen.height - screenPosition.y});
edgeDistances = (float[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), edgeDistances, new float[] {screenPosition.y});
float newMinimum;
newMinimum = kUtils.GetMinimumValue(edgeDistances);
if (!((newMinimum >= kConstants.TEXT2D_EDGE_DISTANCE_THRESHOLD))) 	{
overlapFactor = kUtils.NormalizeMinMax(newMinimum, 0, kConstants.TEXT2D_EDGE_DISTANCE_THRESHOLD);
}
}
}
// Multipliers are applied in this order: edge factor, then the stuck over-run alpha of lines[0],
// then the fade factor.
currentTextColor.a = currentTextColor.a * overlapFactor;
currentBgColor.a = currentBgColor.a * overlapFactor;
if (stuck && lines.Length > 0 && lines[0] != null && !@fixed) 	{
currentTextColor.a = currentTextColor.a * lines[0].GetStuckOverRunAlpha();
currentBgColor.a = currentBgColor.a * lines[0].GetStuckOverRunAlpha();
}
currentTextColor.a = currentTextColor.a * alphaFadeFactor;
currentBgColor.a = currentBgColor.a * alphaFadeFactor;
SetTextColor(currentTextColor);
SetBackgroundColor(currentBgColor);
SetLinesAlpha(currentTextColor.a);
// Selection, flag, hint and link follow the text at half its alpha.
SetSelectionAlpha(currentTextColor.a * 0.5f);
SetFlagAlpha(currentTextColor.a * 0.5f);
SetHintAlpha(currentTextColor.a * 0.5f);
SetLinkAlpha(currentTextColor.a * 0.5f);
isFaded = !(currentTextColor.a > 0.001f);
}
				}
/// <summary>
/// Each Create method loads its prefab from Resources, names it after the host, matches the host
/// layer and hands it to the temporary holder. It starts disabled until UpdateGUIEnabledState
/// decides.
/// </summary>
void CreateGUIText() {
								GameObject o;
o = UnityEngine.Object.Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_TEXT, typeof(GameObject)));
if (o != null) 	{
o.name = kConstants.TEXT2D_OBJECT_TEXT + " (" + gameObject.name + ")";
o.layer = gameObject.layer;
kService.temporary.Attach(o, gameObject.name);
guiTextComponent = (GUIText)o.GetComponent(typeof(GUIText));
// Copies the current text settings so the new GUIText matches before the first LateUpdate.
guiTextComponent.text = text;
guiTextComponent.alignment = alignment;
guiTextComponent.fontSize = fontSize;
guiTextComponent.fontStyle = fontStyle;
guiTextComponent.lineSpacing = lineSpacing;
guiTextComponent.enabled = false;
}
if ((o == null) || (guiTextComponent == null)) RenderSharp.Debug.LogError(kLogMessages.ERR_TEXT2D_TEXT_CREATE_FAILED, this);
				}
void CreateGUIBackground() {
								GameObject o;
o = null;
string prefabPath;
prefabPath = string.Empty;
o = UnityEngine.Object.Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_BACKGROUND, typeof(GameObject)));
// prefabPath holds the object name constant, not the prefab path.
prefabPath = kConstants.TEXT2D_OBJECT_BACKGROUND;
if (o != null) 	{
o.name = prefabPath + " (" + gameObject.name + ")";
o.layer = gameObject.layer;
kService.temporary.Attach(o, gameObject.name);
guiBackgroundComponent = (GUITexture)o.GetComponent(typeof(GUITexture));
guiBackgroundComponent.enabled = false;
}
if ((o == null) || (guiBackgroundComponent == null)) RenderSharp.Debug.LogError(kLogMessages.ERR_TEXT2D_BACKGROUND_CREATE_FAILED, this);
				}
void CreateGUIFlag() {
								GameObject o;
o = UnityEngine.Object.Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_FLAG, typeof(GameObject)));
if (o != null) 	{
o.name = kConstants.TEXT2D_OBJECT_FLAG + " (" + gameObject.name + ")";
o.layer = gameObject.layer;
kService.temporary.Attach(o, gameObject.name);
guiFlagComponent = (GUITexture)o.GetComponent(typeof(GUITexture));
guiFlagComponent.enabled = false;
}
if ((o == null) || (guiFlagComponent == null)) RenderSharp.Debug.LogError(kLogMessages.ERR_TEXT2D_FLAG_CREATE_FAILED, this);
				}
void CreateGUIHint() {
								GameObject o;
o = UnityEngine.Object.Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_HINT, typeof(GameObject)));
if (o != null) 	{
o.name = kConstants.TEXT2D_OBJECT_HINT + " (" + gameObject.name + ")";
o.layer = gameObject.layer;
kService.temporary.Attach(o, gameObject.name);
guiHintComponent = (GUITexture)o.GetComponent(typeof(GUITexture));
guiHintComponent.enabled = false;
}
if ((o == null) || (guiHintComponent == null)) RenderSharp.Debug.LogError(kLogMessages.ERR_TEXT2D_HINT_CREATE_FAILED, this);
				}
void CreateGUILink() {
								GameObject o;
o = UnityEngine.Object.Instantiate((GameObject)Resources.Load(kConstants.TEXT2D_PREFAB_LINK, typeof(GameObject)));
if (o != null) 	{
o.name = kConstants.TEXT2D_OBJECT_LINK + " (" + gameObject.name + ")";
o.layer = gameObject.layer;
k.temporary.Attach(o, gameObject.name);
guiLinkComponent = (GUITexture)o.GetComponent(typeof(GUITexture));
guiLinkComponent.enabled = false;
}
				}
/// <summary>
/// Every overlay also needs its own object active in the hierarchy and the label not faded. The
/// link also needs k.links.GetVisible and kGlobals.relatedVisible.
/// </summary>
void UpdateGUIEnabledState() {
if (guiTextComponent != null) 	guiTextComponent.enabled = visible && guiTextComponent.gameObject.activeInHierarchy && hidden == TextHiddenState.Visible && !isFaded;
if (guiBackgroundComponent != null) 	guiBackgroundComponent.enabled = IsBackgroundVisible() && guiBackgroundComponent.gameObject.activeInHierarchy && !isFaded;
if (guiSelectionComponent != null) 	guiSelectionComponent.enabled = IsBackgroundVisible() && guiSelectionComponent.gameObject.activeInHierarchy && !isFaded;
if (guiFlagComponent != null) 	guiFlagComponent.enabled = visible && IsTranslatable() && guiFlagComponent.gameObject.activeInHierarchy && !isFaded;
if (guiHintComponent != null) 	guiHintComponent.enabled = visible && HasHint() && guiHintComponent.gameObject.activeInHierarchy && !isFaded && IsHintShowingAtCurrentCamera();
if (guiLinkComponent != null) 	guiLinkComponent.enabled = visible && hasLink && k.links.GetVisible() && guiLinkComponent.gameObject.activeInHierarchy && !isFaded && kGlobals.relatedVisible;
				}
/// <summary>
/// Because UpdateGUIEnabledState checks activeInHierarchy, icons turned off here stay disabled
/// whatever their other conditions.
/// </summary>
public override void SetNonTextComponentsVisible(bool _state) {
								if (guiFlagComponent != null) guiFlagComponent.gameObject.SetActive(_state);
if (guiHintComponent != null) guiHintComponent.gameObject.SetActive(_state);
if (guiLinkComponent != null) guiLinkComponent.gameObject.SetActive(_state);
				}
public override void SetBackgroundTexture(Texture2D texture) {
if (guiBackgroundComponent != null) 	{
guiBackgroundComponent.texture = texture;
if (texture != null) SetPixelInset(guiBackgroundComponent, texture);
}
				}
/// <summary>
/// Restores the texture Start chose, without looking at the current background color again.
/// </summary>
public override void ResetBackgroundTexture() {
Texture currentMap;
currentMap = originalBackgroundTexture;
if (currentMap == null) if (originalBackgroundTextureColored) currentMap = k.textManager.text2DResources.backgroundColored; else currentMap = k.textManager.text2DResources.backgroundGrey;
if (guiBackgroundComponent != null) 	{
guiBackgroundComponent.texture = currentMap;
if (currentMap != null) SetPixelInset(guiBackgroundComponent, (Texture2D)currentMap);
}
				}
public override void SetTextColor(Color color) {
								// Sets the material color, so SetFont must also switch the
								// material for the color to apply to the new font.
								if (guiTextComponent != null) guiTextComponent.material.color = color;
				}
public override void SetBackgroundColor(Color color) {
								if (guiBackgroundComponent != null) guiBackgroundComponent.color = color;
				}
void SetHintColor(Color color) {
								// Dividing the Color halves RGB and alpha. The alpha is
								// overwritten every frame by SetHintAlpha, so only the halved RGB
								// lasts; the same holds for the link.
								if (guiHintComponent != null) guiHintComponent.color = color / 2f;
				}
void SetLinkColor(Color color) {
								if (guiLinkComponent != null) guiLinkComponent.color = color * 0.5f;
				}
void SetLinesAlpha(float alpha) {
								for (int i = 0; i < lines.Length; i++) if (lines[i] != null) {
lines[i].SetLineAlpha(alpha);
lines[i].SetSymbolsAlpha(alpha);
}
				}
void SetSelectionAlpha(float alpha) {
								if (guiSelectionComponent != null) 	{
tempColor = guiSelectionComponent.color;
tempColor.a = alpha;
guiSelectionComponent.color = tempColor;
}
				}
void SetFlagAlpha(float alpha) {
								if (guiFlagComponent != null) 	{
tempColor = guiFlagComponent.color;
tempColor.a = alpha;
guiFlagComponent.color = tempColor;
}
				}
void SetHintAlpha(float alpha) {
								if (guiHintComponent != null) 	{
tempColor = guiHintComponent.color;
tempColor.a = alpha;
guiHintComponent.color = tempColor;
}
				}
void SetLinkAlpha(float alpha) {
								if (guiLinkComponent != null) 	{
tempColor = guiLinkComponent.color;
tempColor.a = alpha;
guiLinkComponent.color = tempColor;
}
				}
void SetAlignment(TextAlignment _alignment) {
								if (guiTextComponent != null) guiTextComponent.alignment = _alignment;
alignment = _alignment;
lastAlignment = _alignment;
				}
void SetLineSpacing(float _lineSpacing) {
								if (guiTextComponent != null) guiTextComponent.lineSpacing = _lineSpacing;
lineSpacing = _lineSpacing;
lastLineSpacing = _lineSpacing;
				}
void SetFlagTexture(Texture2D texture) {
if (guiFlagComponent != null && texture != null) 	{
guiFlagComponent.texture = texture;
SetPixelInset(guiFlagComponent, texture);
}
				}
/// <summary>
/// Centers the inset on the anchor. Integer division means an odd width of 33 gives x −16, one
/// pixel right of center.
/// </summary>
void SetPixelInset(GUITexture _guiTexture, Texture2D texture) {
								if (_guiTexture != null && texture != null) _guiTexture.pixelInset = new Rect((float)(-(texture.width / 2)), (float)(-(texture.height / 2)), (float)texture.width, (float)texture.height);
				}
/// <summary>
/// Shrinks a uniform built-in border for fonts smaller than 15 × skinSize. For example, border 10
/// with font 12 and skinSize 1 gives a ratio of 0.8 and a border of 8. Unequal sides or a custom
/// texture are never scaled.
/// </summary>
void SetBorder(GUITexture _guiTexture, RectSideOffset border) {
								float fontSizeRatio;
fontSizeRatio = 1f;
if (backgroundTexture == null && border.left == border.right && border.left == border.top && border.left == border.bottom && !(fontSize >= 15f * kGlobals.skinSize)) fontSizeRatio = fontSize * 1f / (15f * kGlobals.skinSize);
if (_guiTexture != null) _guiTexture.border = new RectOffset(Mathf.FloorToInt(border.left * fontSizeRatio), Mathf.FloorToInt(border.right * fontSizeRatio), Mathf.FloorToInt(border.top * fontSizeRatio), Mathf.FloorToInt(border.bottom * fontSizeRatio));
				}
void SetFont(Font _font) {
								if (guiTextComponent != null && _font != null) 	{
guiTextComponent.font = _font;
guiTextComponent.material = _font.material;
}
				}
/// <summary>
/// The local currentCamera hides the field of the same name, so the field is left unchanged.
/// </summary>
bool IsHintShowingAtCurrentCamera() {
								bool r;
r = true;
kCameraControl currentCamera;
currentCamera = kService.cameraManager.GetCurrentCamera();
if (currentCamera != null && currentCamera.HasFlag(CameraFlag.Animated) && !hintShowWhenAnimated) r = false;
return r;
				}
/// <summary>
/// Starts from the current text material alpha. A repeated call while already fading out is
/// ignored, so the fade does not restart.
/// </summary>
void FadeOut() {
if (fadeState != Text2DFadeState.FadingOut) 	{
fadeProgress = 0f;
if (guiTextComponent != null) fadeAlphaFrom = guiTextComponent.material.color.a;
fadeAlphaTo = 0f;
fadeState = Text2DFadeState.FadingOut;
alphaFadeFactor = 1f;
DoPositionAndFadeDistance();
}
				}
void FadeIn() {
if (fadeState != Text2DFadeState.FadingIn) 	{
fadeProgress = 0f;
fadeAlphaFrom = 0;
fadeAlphaTo = 1f;
fadeState = Text2DFadeState.FadingIn;
// The factor starts at 0 and positioning runs before the objects activate, so the first drawn
// frame is fully transparent rather than flashing at full alpha.
alphaFadeFactor = 0;
DoPositionAndFadeDistance();
SetActiveComponents(true);
}
				}
void SetActiveComponents(bool _active) {
								gameObject.SetActive(_active);
if (guiTextComponent != null) guiTextComponent.gameObject.SetActive(_active);
if (guiBackgroundComponent != null) guiBackgroundComponent.gameObject.SetActive(_active);
if (guiSelectionComponent != null) guiSelectionComponent.gameObject.SetActive(_active);
if (guiFlagComponent != null) guiFlagComponent.gameObject.SetActive(_active);
if (guiHintComponent != null) guiHintComponent.gameObject.SetActive(_active);
if (guiLinkComponent != null) guiLinkComponent.gameObject.SetActive(_active);
				}
void SetComponentsLayer(int _layer) {
								if (guiTextComponent != null) guiTextComponent.gameObject.layer = _layer;
if (guiBackgroundComponent != null) guiBackgroundComponent.gameObject.layer = _layer;
if (guiSelectionComponent != null) guiSelectionComponent.gameObject.layer = _layer;
if (guiFlagComponent != null) guiFlagComponent.gameObject.layer = _layer;
if (guiHintComponent != null) guiHintComponent.gameObject.layer = _layer;
if (guiLinkComponent != null) guiLinkComponent.gameObject.layer = _layer;
				}
/// <summary>
/// Progress moves by deltaTime × textManager.fadeSpeed, so a speed of 2 finishes in half a second.
/// Mathf.Lerp clamps the factor to the from..to range.
/// </summary>
void UpdateFade() {
currentCamera = k.cameraManager.GetCurrentCamera();
if (fadeState == Text2DFadeState.FadingIn || fadeState == Text2DFadeState.FadingOut) 	{
fadeProgress = fadeProgress + Time.deltaTime * k.textManager.fadeSpeed;
alphaFadeFactor = Mathf.Lerp(fadeAlphaFrom, fadeAlphaTo, fadeProgress);
if (currentCamera != null) 	{
int currentLayer;
currentLayer = 0;
// During a fade, the overlays move to the lowest layer in the current camera's culling mask (layer
// 0 if the mask is empty), so that camera draws them while the host may be elsewhere.
for (int i = 0; i < 32; i++) if (kUtils.IsLayerInLayerMask(i, currentCamera.GetComponent<Camera>().cullingMask)) 	{
currentLayer = i;
break;
}
SetComponentsLayer(currentLayer);
}
// At the end, a fade-out deactivates everything; both fades reset the factor to 1 and return the
// overlays to the host layer.
if (!((fadeProgress < 1f))) 	{
if (fadeState == Text2DFadeState.FadingOut) 	SetActiveComponents(false);
fadeState = Text2DFadeState.None;
fadeProgress = 0f;
alphaFadeFactor = 1f;
SetComponentsLayer(gameObject.layer);
}
}
 else 	{
alphaFadeFactor = 1f;
}
				}
public override void OnDrawGizmos() {
								Gizmos.DrawIcon(transform.position, "Gizmo Text Object");
				}
/// <summary>
/// Draws the visibility vector and a line to each kLine only when the visibility vector is
/// non-zero.
/// </summary>
public override void OnDrawGizmosSelected() {
								Vector3 visibilityVector;
visibilityVector = visibilityObject == null ? visibilityPoint : visibilityObject.position - transform.position;
if (visibilityVector != Vector3.zero) 	{
Gizmos.color = new Color(0.6039216f, 0.3019608f, 0.85882354f);
Gizmos.DrawLine(transform.position, transform.position + visibilityVector);
Gizmos.DrawIcon(transform.position + visibilityVector, "Gizmo Visibility Point");
Gizmos.color = new Color(0f, 0f, 0f);
for (int i = 0; i < lines.Length; i++) Gizmos.DrawLine(transform.position, lines[i].transform.position);
}
				}
public override void Main() {
								}

}
