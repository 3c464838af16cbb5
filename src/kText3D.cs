/*
 * Runs a Unity 3D text label built on a TextMesh. It stores text, converting it for right-to-left
 * languages when needed, keeps a box collider sized to the rendered text, and, while the
 * background is visible, draws a tessellated background mesh behind it every frame. Flag, hint and
 * link child objects are created from prefabs in Start and are repositioned around the text's
 * edges whenever the text, size, state or bend changes. Update chooses the camera and handles
 * screen-constant sizing and facing. LateUpdate applies distance and fade alpha, pushes inspector
 * edits through the matching setters, draws the background and advances the fade-in or fade-out.
 * SetActive either toggles the object at once or starts a fade, and hidden-state requests made
 * during a fade are queued until it ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = RenderSharp.Debug;
using Boo.Lang.Runtime;

[Serializable]
[RequireComponent(typeof(TextMesh))]
[AddComponentMenu("Teltatix Assets NG/Text Elements/Text3D/Text3D")]
[RequireComponent(typeof(MeshRenderer))]
public class kText3D : kAsset
{
	/// <summary>
	/// Whether a background is requested. SetText turns it off for empty text and restores the
	/// value captured in Start otherwise.
	/// </summary>
	public bool background;
	public Color backgroundColor;
	/// <summary>
	/// Grow, offset, Z offset and tesselation settings read by CreateBackgroundMesh and
	/// DoDrawBackground.
	/// </summary>
	public Text3DBackroundStruct backgroundSettings;
	/// <summary>
	/// Curvature sent to the text and background shaders as "_value". It also curves the placement
	/// of the flag, hint and link objects, and any nonzero value turns off Has2DBehavior.
	/// </summary>
	public float bendValue;
	public DataType dataType;
	public TextModeExclusion excludedFrom;
	public bool facing;
	public bool facingParented;
	public bool facingYAxisOnly;
	/// <summary>
	/// Selects whether DoFacing runs from Update or from LateUpdate.
	/// </summary>
	public UpdateIn facingUpdateIn;
	/// <summary>
	/// Inner and outer camera distances used by DoFadeDistance. A value of zero or less disables
	/// fading on that side.
	/// </summary>
	public FadeDistanceStruct fadeDistance;
	public kHint customHint;
	public string hint;
	public float hintMaxWidth;
	public bool hintShowWhenAnimated;
	public float hintUptime;
	public bool ignoreRightToLeft;
	public bool isTrigger;
	public string jsonDataGroupId;
	public string jsonDataId;
	public int jsonDataIndex;
	public bool loadFromDataFile;
	/// <summary>
	/// Line objects whose visibility (SetVisible with withLines) and alpha (SetLinesAlpha) follow
	/// this text. Null entries are skipped.
	/// </summary>
	public kLine[] lines;
	public Color textColor;
	public bool shadow;
	public Color shadowColor;
	public Vector3 shadowOffset;
	public bool translatable;
	public bool visible;
	public int xmlParentIndex;
	public int xmlChildIndex;
	public bool ignoreGlobalSettings;

	/// <summary>
	/// Per-instance copy of the background material made in Awake, so border, fill, colour and bend
	/// changes stay local to this text.
	/// </summary>
	private Material backgroundMaterial;
	/// <summary>
	/// Mesh built in AddCollider from the collider size and destroyed together with the collider in
	/// RemoveCollider, so it always matches the current collider.
	/// </summary>
	private Mesh backgroundMesh;
	/// <summary>
	/// Camera used for distance fading, facing and screen-constant sizing. Update sets it when no
	/// camera transition is running, and LateUpdate overrides it during transitions in 2D
	/// behaviour.
	/// </summary>
	private kCameraControl currentCamera;
	private GameObject flagObject;
	private GameObject hintObject;
	private GameObject linkObject;
	/// <summary>
	/// Set by DoFadeDistance when the final text alpha is at most 0.001. While true, every
	/// collider, and with it the flag, hint and link objects, is disabled.
	/// </summary>
	private bool isFaded;
	private TextLanguageMode languageMode;
	/// <summary>
	/// The last* fields mirror public fields. LateUpdate compares each pair and calls the matching
	/// setter when an inspector edit makes them differ, and each setter resynchronises its pair.
	/// </summary>
	private float lastBendValue;
	private bool lastIsTrigger;
	private bool lastShadow;
	private Vector3 lastShadowOffset;
	private bool lastVisible;
	private TextHiddenState hidden;
	private TextSelectedState selected;
	private TextMode mode;
	/// <summary>
	/// The original* values are captured in Start and act as baselines. They feed relative and
	/// screen-constant font sizes, the background restored by SetText, and the alpha ratio in
	/// LateUpdate.
	/// </summary>
	private int originalFontSize;
	private bool originalBackground;
	private Color originalBackgroundColor;
	private Color originalTextColor;
	private bool originalVisible;
	private float originalHintMaxWidth;
	private TextMesh textMesh;
	/// <summary>
	/// Text exactly as passed to SetText, before any right-to-left conversion.
	/// </summary>
	private string rawText;
	private Text3DFadeState fadeState;
	/// <summary>
	/// Fade progress runs from 0 to 1. UpdateFade advances it and maps it through
	/// fadeAlphaFrom..fadeAlphaTo into alphaFadeFactor, which DoFadeDistance multiplies into every
	/// alpha.
	/// </summary>
	private float fadeProgress;
	private float fadeAlphaFrom;
	private float fadeAlphaTo;
	private float alphaFadeFactor;
	/// <summary>
	/// Text actually shown by the TextMesh, after any right-to-left conversion. Line counts and
	/// background tesselation read this value.
	/// </summary>
	private string textMeshText;
	private string translationId;
	private bool hasLink;
	/// <summary>
	/// Holds a hidden state requested during a fade, so Update can apply it once fadeState returns
	/// to None.
	/// </summary>
	private bool delayHiddenStateSetByFade;
	private TextHiddenState delayHiddenStateSetState;
	/// <summary>
	/// Child scales are recorded by the Create*Object methods, but only when this object has a
	/// parent transform.
	/// </summary>
	private Vector3 originalHintScale;
	private Vector3 originalLinkScale;
	private Vector3 originalFlagScale;
	/// <summary>
	/// Values derived by ResizeTextMesh from the camera's visible world height at the text's
	/// distance.
	/// </summary>
	private float viewRectCompensation;
	private float worldScreenHeight;

	/// <summary>
	/// Sets field defaults. Unity serialization applies scene and inspector values over them before
	/// Awake runs.
	/// </summary>
	public kText3D ()
	{
		backgroundColor = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		backgroundSettings = new Text3DBackroundStruct ();
		dataType = DataType.XML;
		excludedFrom = TextModeExclusion.None;
		facingUpdateIn = UpdateIn.Update;
		fadeDistance = new FadeDistanceStruct ();
		hint = string.Empty;
		hintMaxWidth = 350f;
		hintShowWhenAnimated = true;
		jsonDataGroupId = string.Empty;
		jsonDataId = string.Empty;
		loadFromDataFile = true;
		lines = new kLine[0];
		textColor = Color.white;
		shadowColor = Color.black;
		// Shadow offset in font-relative units. SetShadowOffset scales it by characterSize *
		// fontSize / 100 before passing it to the shader.
		shadowOffset = new Vector3 (0.4f, 0.4f, 0);
		translatable = true;
		visible = true;
		languageMode = TextLanguageMode.Primary;
		lastShadowOffset = Vector3.zero;
		hidden = TextHiddenState.Visible;
		selected = TextSelectedState.None;
		mode = TextMode.Common;
		rawText = string.Empty;
		fadeState = Text3DFadeState.None;
		alphaFadeFactor = 1f;
		textMeshText = string.Empty;
		translationId = string.Empty;
		viewRectCompensation = 1f;
		worldScreenHeight = 1f;
	}

	/// <summary>
	/// Caches the TextMesh and makes a private copy of the background material. Start's setters
	/// depend on both, so Awake must run first.
	/// </summary>
	public override void Awake ()
	{
		textMesh = (TextMesh)GetComponent (typeof(TextMesh));
		backgroundMaterial = (Material)Instantiate ((Material)Resources.Load (kConstants.TEXT3D_MATERIAL_BACKGROUND, typeof(Material)));
	}

	public override void Start ()
	{
		// Snapshots original and last* values before any setter runs, so the first LateUpdate
		// finds no pending inspector edits.
		if (textMesh) originalFontSize = textMesh.fontSize;
		originalVisible = visible;
		originalBackground = background;
		originalBackgroundColor = backgroundColor;
		originalTextColor = textColor;
		originalHintMaxWidth = hintMaxWidth;
		lastBendValue = bendValue;
		lastIsTrigger = isTrigger;
		lastShadow = shadow;
		lastShadowOffset = shadowOffset;
		lastVisible = visible;
		// The child objects must exist before the setters below, because SetShaderType,
		// SetShadowOffset and SetShadowColor write to the hint object's material.
		CreateFlagObject ();
		CreateHintObject ();
		CreateLinkObject ();
		// Chooses the coloured or grey fill texture depending on how the text manager classifies
		// the background colour.
		if (k.textManager.IsBackgroundColored (backgroundColor))
			SetBackgroundTexture (k.textManager.text3DResources.backgroundColored);
		else
			SetBackgroundTexture (k.textManager.text3DResources.backgroundGrey);
		SetShadow (shadow);
		SetShadowColor (shadowColor);
		SetTextColor (textColor);
		// The hint and link base colour is a light grey. SetHintColor and SetLinkColor halve its
		// RGB channels.
		SetHintColor (new Color (0.92156863f, 0.92156863f, 0.92156863f, 1));
		SetLinkColor (new Color (0.92156863f, 0.92156863f, 0.92156863f, 1));
		SetBackgroundColor (backgroundColor);
		SetBendValue (bendValue);
		SetVisible (visible);
		// Deactivates through the non-immediate path. This starts a fade-out from the current text
		// alpha, and UpdateFade deactivates the object when the fade completes.
		SetActive (false);
	}

	/// <summary>
	/// Order matters here: camera choice, alpha, facing, child placement, inspector edits,
	/// background drawing, and finally fade advance. DoFadeDistance therefore uses the previous
	/// frame's alphaFadeFactor.
	/// </summary>
	public override void LateUpdate ()
	{
		// Camera transitions are followed only in 2D behaviour (facing with zero bend). While
		// flying, the interpolated camera is used.
		if (Has2DBehavior ()) {
			if (k.cameraManager.IsFlying () && k.cameraManager.GetCurrentTransition ().flyingStruct.interpolatedCamera != null)
				currentCamera = k.cameraManager.GetCurrentTransition ().flyingStruct.interpolatedCamera;
			// While fading, the target camera is used once faded out, if it exists. Otherwise the
			// source camera is used when it is not null, because the else belongs to the inner if.
			if (k.cameraManager.IsFading ())
				if (k.cameraManager.GetCurrentTransition ().fadedOut && k.cameraManager.GetCurrentTransition ().fadingStruct.toCamera != null)
					currentCamera = k.cameraManager.GetCurrentTransition ().fadingStruct.toCamera;
				else if (k.cameraManager.GetCurrentTransition ().fadingStruct.fromCamera != null)
					currentCamera = k.cameraManager.GetCurrentTransition ().fadingStruct.fromCamera;
		}
		DoFadeDistance ();
		if (facing && facingUpdateIn == UpdateIn.LateUpdate)
			DoFacing ();
		UpdateHintPosition ();
		// Each comparison applies a public field that was changed from outside, such as in the
		// inspector, through its setter.
		if (lastBendValue != bendValue)
			SetBendValue (bendValue);
		if (lastIsTrigger != isTrigger)
			SetIsTrigger (isTrigger);
		if (lastShadow != shadow)
			SetShadow (shadow);
		if (lastShadowOffset != shadowOffset)
			SetShadowOffset (shadowOffset);
		if (lastVisible != visible)
			SetVisible (visible);
		if (IsBackgroundVisible ())
			DoDrawBackground ();
		// Keeps the background alpha in the Start-time ratio to the text alpha. For example, an
		// original text alpha of 1, an original background alpha of 0.5 and a current text alpha
		// of 0.8 give 0.8 * 0.5 = 0.4.
		backgroundColor.a = textColor.a * (originalBackgroundColor.a * 1f / (originalTextColor.a * 1f));
		UpdateColliderEnabledState ();
		// Runs last so the new fade factor takes effect in the next frame's DoFadeDistance.
		UpdateFade ();
	}

	public override void Update ()
	{
		// When no camera transition is running, the current camera is taken from the camera
		// manager. During a transition, LateUpdate chooses the camera instead.
		if (RuntimeServices.EqualityOperator (k.cameraManager.GetCurrentTransition (), null))
			currentCamera = k.cameraManager.GetCurrentCamera ();
		// Resizes before facing so both use this frame's camera.
		ResizeTextMesh ();
		if (facing && facingUpdateIn == UpdateIn.Update)
			DoFacing ();
		// Applies a hidden state that SetHiddenState deferred because a fade was running, then
		// clears the request.
		if (fadeState == Text3DFadeState.None && delayHiddenStateSetByFade) {
			SetHiddenState (delayHiddenStateSetState);
			delayHiddenStateSetByFade = false;
		}
	}

	/// <summary>
	/// Does nothing when there is no TextMesh. After the text changes, the collider is rebuilt to
	/// the new bounds and the flag, link and hint objects are moved to the new edges.
	/// </summary>
	public override void SetText (string _text)
	{
		if (textMesh) {
			rawText = _text;
			// Empty text suppresses the background. Non-empty text restores the background flag
			// captured in Start.
			if (kUtils.StringEmpty (_text))
				background = false;
			else
				background = originalBackground;
			// Right-to-left conversion happens only for the active language mode and only when
			// ignoreRightToLeft is false. rawText keeps the unconverted input.
			if (k.data.IsRightToLeft (languageMode) && !ignoreRightToLeft)
				_text = kConverter.TextToRTL (_text, new object[] {gameObject, _text});
			textMeshText = _text;
			textMesh.text = _text;
			UpdateCollider ();
			UpdateFlagPosition ();
			UpdateLinkPosition ();
			UpdateHintPosition ();
		}
	}

	public override string GetText ()
	{
		return textMeshText;
	}

	public override string GetRawText ()
	{
		return rawText;
	}

	/// <summary>
	/// True only when a TextMesh exists and the displayed, converted text is not empty.
	/// </summary>
	public override bool HasText ()
	{
		return (bool)textMesh && !kUtils.StringEmpty (textMeshText);
	}

	/// <summary>
	/// Only stores the hint. The hint object's visibility is updated later by
	/// UpdateColliderEnabledState and its placement by UpdateHintPosition.
	/// </summary>
	public override void SetHint (string _hint)
	{
		hint = _hint;
	}

	public override string GetHint ()
	{
		return hint;
	}

	public override bool HasHint ()
	{
		return !kUtils.StringEmpty (hint);
	}

	public override TextMesh GetTextMesh ()
	{
		return textMesh;
	}

	/// <summary>
	/// Resets the language to Primary and clears selection. Only Common and ExtraVisible keep the
	/// text visible, and every other mode hides it. The mode is stored last, so the repositioning
	/// inside these calls still sees the previous mode in IsBackgroundVisible.
	/// </summary>
	public override void SetMode (TextMode _mode)
	{
		SetLanguageMode (TextLanguageMode.Primary);
		SetSelectedState (TextSelectedState.None);
		if (_mode.Equals ((TextMode.Common)) || _mode.Equals ((TextMode.ExtraVisible)))
			SetHiddenState (TextHiddenState.Visible);
		else
			SetHiddenState (TextHiddenState.Hidden);
		mode = _mode;
	}

	public override TextMode GetMode ()
	{
		return mode;
	}

	/// <summary>
	/// Primary and Secondary each swap the flag to that language's large flag texture. Any other
	/// value only stores the mode. The stored mode decides right-to-left handling in SetText and in
	/// child placement.
	/// </summary>
	public override void SetLanguageMode (TextLanguageMode _languageMode)
	{
		if (_languageMode.Equals ((TextLanguageMode.Primary)))
			SetFlagTexture (kData.language.flags.large);
		else if (_languageMode.Equals ((TextLanguageMode.Secondary)))
			SetFlagTexture (kData.secondaryLanguage.flags.large);
		languageMode = _languageMode;
	}

	public override TextLanguageMode GetLanguageMode ()
	{
		return languageMode;
	}

	/// <summary>
	/// The border texture on the background material shows the selection. The state is stored only
	/// when the material exists and the value is one of the three handled states. Children are then
	/// repositioned, because IsBackgroundVisible depends on the selection and changes their
	/// spacing.
	/// </summary>
	public override void SetSelectedState (TextSelectedState state)
	{
		if (backgroundMaterial)
			if (state.Equals ((TextSelectedState.None))) {
				backgroundMaterial.SetTexture ("_Border", (Texture)null);
				selected = state;
			} else if (state.Equals ((TextSelectedState.Normal))) {
				backgroundMaterial.SetTexture ("_Border", kService.textManager.text3DResources.backgroundSelectedNormal);
				selected = state;
			} else if (state.Equals ((TextSelectedState.Wrong))) {
				backgroundMaterial.SetTexture ("_Border", kService.textManager.text3DResources.backgroundSelectedWrong);
				selected = state;
			}
		UpdateFlagPosition ();
		UpdateLinkPosition ();
		UpdateHintPosition ();
	}

	public override TextSelectedState GetSelectedState ()
	{
		return selected;
	}

	/// <summary>
	/// While a fade is running, the request is queued for Update instead of being applied. When
	/// shown, the renderer is enabled only if visible is also true. UpdateCollider follows because
	/// CalcColliderSize uses a fixed box while hidden.
	/// </summary>
	public override void SetHiddenState (TextHiddenState state)
	{
		if (fadeState == Text3DFadeState.None) {
			if (state.Equals ((TextHiddenState.Visible))) {
				if (GetComponent<Renderer> ())
					GetComponent<Renderer> ().enabled = true && visible;
				hidden = state;
			} else if (state.Equals ((TextHiddenState.Hidden))) {
				if (GetComponent<Renderer> ())
					GetComponent<Renderer> ().enabled = false;
				hidden = state;
			}
			UpdateFlagPosition ();
			UpdateLinkPosition ();
			UpdateHintPosition ();
			UpdateCollider ();
		} else {
			delayHiddenStateSetByFade = true;
			delayHiddenStateSetState = state;
		}
	}

	public override TextHiddenState GetHiddenState ()
	{
		return hidden;
	}

	public override bool GetStoredVisible ()
	{
		return originalVisible;
	}

	/// <summary>
	/// Refreshes the snapshot of visible that GetStoredVisible returns. It is otherwise set only in
	/// Start.
	/// </summary>
	public override void StoreVisible ()
	{
		originalVisible = visible;
	}

	/// <summary>
	/// Fades from the TextMesh's current alpha to 0. For example, a current alpha of 0.6 makes
	/// alphaFadeFactor go from 0.6 to 0. The factor is reset to 1 first, so this DoFadeDistance
	/// call still shows the unfaded colours.
	/// </summary>
	private void FadeOut ()
	{
		fadeProgress = 0;
		fadeAlphaFrom = textMesh.color.a;
		fadeAlphaTo = 0;
		fadeState = Text3DFadeState.FadingOut;
		alphaFadeFactor = 1f;
		DoFadeDistance ();
	}

	/// <summary>
	/// Sets the factor to 0 and applies the colours before activating, so the object becomes active
	/// already transparent and then lerps up to full alpha.
	/// </summary>
	private void FadeIn ()
	{
		fadeProgress = 0;
		fadeAlphaFrom = 0;
		fadeAlphaTo = 1f;
		fadeState = Text3DFadeState.FadingIn;
		alphaFadeFactor = 0;
		DoFadeDistance ();
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Progress grows by deltaTime * fadeSpeed, so a fade lasts 1 / fadeSpeed seconds. With
	/// fadeSpeed 2, a fade-in at 0.25 s has progress 0.5 and factor 0.5. Mathf.Lerp clamps its
	/// parameter, so overshoot past 1 stays at the target.
	/// </summary>
	private void UpdateFade ()
	{
		if (fadeState == Text3DFadeState.FadingIn || fadeState == Text3DFadeState.FadingOut) {
			fadeProgress += Time.deltaTime * k.textManager.fadeSpeed;
			alphaFadeFactor = Mathf.Lerp (fadeAlphaFrom, fadeAlphaTo, fadeProgress);
			// At the end, a fade-out deactivates the object, and both directions reset the factor
			// to 1 for the next fade.
			if (!(fadeProgress < 1f)) {
				if (fadeState == Text3DFadeState.FadingOut)
					gameObject.SetActive (false);
				fadeState = Text3DFadeState.None;
				fadeProgress = 0;
				alphaFadeFactor = 1f;
			}
		} else
			alphaFadeFactor = 1f;
	}

	public override void SetActive (bool _active)
	{
		SetActive (_active, false);
	}

	/// <summary>
	/// Activation first runs Update and LateUpdate once, so camera, size, facing and colours are
	/// current before anything is shown. setImmediately toggles the object and cancels any running
	/// fade. Otherwise a fade starts.
	/// </summary>
	public override void SetActive (bool _active, bool setImmediately)
	{
		if (_active) {
			Update ();
			LateUpdate ();
		}
		if (setImmediately) {
			gameObject.SetActive (_active);
			fadeProgress = 0;
			alphaFadeFactor = 1f;
			fadeState = Text3DFadeState.None;
		} else if (_active) FadeIn ();
		else FadeOut ();
		// Deactivating reapplies the current mode, which resets language, selection and hidden
		// state.
		if (!_active) SetMode (mode);
		// The collider and children are refreshed only when activating, because UpdateCollider
		// does nothing while the object is inactive in the hierarchy.
		if (_active) {
			UpdateCollider ();
			UpdateFlagPosition ();
			UpdateLinkPosition ();
			UpdateHintPosition ();
		}
		UpdateColliderEnabledState ();
	}

	/// <summary>
	/// The renderer is shown only when _visible is true and the hidden state is Visible.
	/// lastVisible is synced so LateUpdate does not reapply the change.
	/// </summary>
	public override void SetVisible (bool _visible, bool withLines)
	{
		if (GetComponent<Renderer> ())
			GetComponent<Renderer> ().enabled = _visible && hidden.Equals (TextHiddenState.Visible);
		visible = _visible;
		lastVisible = _visible;
		if (withLines) {
			for (int i = 0; i < lines.Length; i++)
				if (lines [i])
					lines [i].SetVisible (_visible);
		}
		UpdateColliderEnabledState ();
	}

	public override void SetVisible (bool _visible)
	{
		SetVisible (_visible, false);
	}

	/// <summary>
	/// relativeFontSize is a percentage of the Start font size. For example, an original size of 40
	/// at 150 gives round(40 * 0.01 * 150) = 60. In 2D behaviour, ResizeTextMesh overwrites
	/// fontSize every Update.
	/// </summary>
	public override void SetRelativeFontSize (int relativeFontSize)
	{
		if (textMesh) {
			textMesh.fontSize = (int)Mathf.Round ((originalFontSize * 0.01f * relativeFontSize));
			UpdateCollider ();
			UpdateFlagPosition ();
			UpdateLinkPosition ();
			UpdateHintPosition ();
		}
	}

	/// <summary>
	/// Rebuilds rather than resizes: a newly added BoxCollider fits itself to the renderer bounds
	/// of the current text. Inactive objects keep their old collider.
	/// </summary>
	public override void UpdateCollider ()
	{
		if (gameObject.activeInHierarchy) {
			RemoveCollider ();
			AddCollider ();
		}
	}

	public override GameObject GetFlagObject ()
	{
		return flagObject;
	}

	public override GameObject GetHintObject ()
	{
		return hintObject;
	}

	public override GameObject GetLinkObject ()
	{
		return linkObject;
	}

	/// <summary>
	/// Uses the camera manager's current camera, not the currentCamera field. Returns a zero rect
	/// when there is no camera or collider.
	/// </summary>
	public override Rect GetScreenRect ()
	{
		Rect output = new Rect (0, 0, 0, 0);
		kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera ();
		if (currentCamera && GetComponent<Collider> ()) {
			Vector3 size = CalcColliderSize ();
			Vector3 center = transform.position;
			Quaternion rotation = transform.rotation;
			float right = size.x / 2;
			float up = size.y / 2;
			// Projects the four corners of the collider-sized rectangle, scaled by the parents'
			// scale and rotated with the transform, into screen space.
			Vector3 leftTop = currentCamera.GetComponent<Camera> ().WorldToScreenPoint (center + rotation * Vector3.Scale (new Vector3 (-right, up, 0), kUtils.GetObjectParentsScale (transform)));
			Vector3 leftBottom = currentCamera.GetComponent<Camera> ().WorldToScreenPoint (center + rotation * Vector3.Scale (new Vector3 (-right, -up, 0), kUtils.GetObjectParentsScale (transform)));
			Vector3 rightTop = currentCamera.GetComponent<Camera> ().WorldToScreenPoint (center + rotation * Vector3.Scale (new Vector3 (right, up, 0), kUtils.GetObjectParentsScale (transform)));
			Vector3 rightBottom = currentCamera.GetComponent<Camera> ().WorldToScreenPoint (center + rotation * Vector3.Scale (new Vector3 (right, -up, 0), kUtils.GetObjectParentsScale (transform)));
			float[] arrX = new float[0];
			arrX = new float[] { leftTop.x, leftBottom.x, rightTop.x, rightBottom.x };
			float[] arrY = new float[0];
			arrY = new float[] { leftTop.y, leftBottom.y, rightTop.y, rightBottom.y };
			// The result is the screen bounding box, with y at its top edge. For example, corner x
			// values 100..300 and y values 50..80 give x 100, y 80, width 200 and height 30.
			output.x = kUtils.GetMinimumValue (arrX);
			output.y = kUtils.GetMaximumValue (arrY);
			output.width = kUtils.GetMaximumValue (arrX) - output.x;
			output.height = output.y - kUtils.GetMinimumValue (arrY);
		}
		return output;
	}

	/// <summary>
	/// Reapplies the fill, border, hint and link textures from the text manager's current
	/// resources. The border is reapplied by passing the current selection back to
	/// SetSelectedState.
	/// </summary>
	public override void UpdateTextures ()
	{
		Texture2D bgTexture = null;
		if (kService.textManager.IsBackgroundColored (backgroundColor))
			bgTexture = kService.textManager.text3DResources.backgroundColored;
		else
			bgTexture = kService.textManager.text3DResources.backgroundGrey;
		if (bgTexture)
			SetBackgroundTexture (bgTexture);
		SetSelectedState (selected);
		Texture2D hintTexture = k.textManager.text3DResources.hintTexture;
		if (hintTexture)
			SetHintTexture (hintTexture);
		Texture2D linkTexture = k.textManager.text3DResources.GetLinkTexture ();
		if (linkTexture)
			SetLinkTexture (linkTexture);
	}

	/// <summary>
	/// SetFont replaces the renderer material with the font's material, so it ends by reapplying
	/// shader type, colours, bend and visibility.
	/// </summary>
	public override void UpdateFont ()
	{
		SetFont (kSkinManager.skin.fontRegular);
	}

	/// <summary>
	/// False whenever the text is invisible. Otherwise true when the background flag is set, the
	/// mode is not Common, or anything is selected. For example, background off in ExtraVisible
	/// mode still shows it.
	/// </summary>
	public override bool IsBackgroundVisible ()
	{
		bool output = visible;
		if (output) {
			output = background;
			if (!output)
				output = !mode.Equals ((TextMode.Common));
			if (!output)
				output = !selected.Equals ((TextSelectedState.None));
		}
		return output;
	}

	/// <summary>
	/// Translatable only if all four hold: the translatable flag, loading from the data file,
	/// distinct primary and secondary language ids, and a mode other than Game. This gates the flag
	/// collider and the link offset in ResizeTextMesh.
	/// </summary>
	public override bool IsTranslatable ()
	{
		bool output = translatable;
		if (output)
			output = loadFromDataFile;
		if (output)
			output = kService.data.languageId != kService.data.secondaryLanguageId;
		if (output)
			output = !mode.Equals ((TextMode.Game));
		return output;
	}

	/// <summary>
	/// Always scales from the Start value, so repeated calls do not compound. For example, 350 at
	/// skin size 1.5 gives 525.
	/// </summary>
	public override void SkinSizeMultiply ()
	{
		hintMaxWidth = originalHintMaxWidth * kGlobals.skinSize;
	}

	public override string GetTranslationId ()
	{
		return translationId;
	}

	public override void SetTranslationId (string _text)
	{
		translationId = _text;
	}

	/// <summary>
	/// Caches whether the link service has a link for translationId. Call it after
	/// SetTranslationId. The cached value gates the link object and widens the flag offset.
	/// </summary>
	public override void CheckLinks ()
	{
		hasLink = k.links.HasLink (translationId);
	}

	/// <summary>
	/// The flag is parented to this text with zeroed position and rotation. Its scale is made
	/// proportional to characterSize * fontSize over a modifier constant.
	/// </summary>
	private void CreateFlagObject ()
	{
		flagObject = (GameObject)Instantiate ((GameObject)Resources.Load (kConstants.TEXT3D_PREFAB_FLAG, typeof(GameObject)));
		if (flagObject && textMesh) {
			flagObject.name = kConstants.TEXT3D_OBJECT_FLAG;
			flagObject.layer = gameObject.layer;
			flagObject.transform.parent = gameObject.transform;
			flagObject.transform.position = Vector3.zero;
			flagObject.transform.rotation = Quaternion.identity;
			flagObject.transform.localPosition = Vector3.zero;
			flagObject.transform.localRotation = Quaternion.identity;
			flagObject.transform.localScale = flagObject.transform.localScale * (textMesh.characterSize * textMesh.fontSize / kConstants.TEXT3D_FLAG_SCALE_MODIFIER);
			// Under a parent, the scale is multiplied by the value kUtils.GetObjectParentsScale
			// returns for the parent, then divided per axis by this object's local scale (zero
			// axes are skipped), then multiplied by the local Y scale. For example, (1,1,1) with a
			// local scale of (2,4,1) becomes (0.5,0.25,1) and then (2,1,4).
			if (transform.parent) {
				flagObject.transform.localScale = Vector3.Scale (flagObject.transform.localScale, kUtils.GetObjectParentsScale (transform.parent));
				if (transform.localScale.x != 0) {
					Vector3 scale = flagObject.transform.localScale;
					scale.x = flagObject.transform.localScale.x / transform.localScale.x;
					flagObject.transform.localScale = scale;
				}
				if (transform.localScale.y != 0) {
					Vector3 scale = flagObject.transform.localScale;
					scale.y = flagObject.transform.localScale.y / transform.localScale.y;
					flagObject.transform.localScale = scale;
				}
				if (transform.localScale.z != 0) {
					Vector3 scale = flagObject.transform.localScale;
					scale.z = flagObject.transform.localScale.z / transform.localScale.z;
					flagObject.transform.localScale = scale;
				}
				flagObject.transform.localScale = flagObject.transform.localScale * transform.localScale.y;
				originalFlagScale = flagObject.transform.localScale;
			}
			// Starts inactive with its collider disabled. UpdateColliderEnabledState enables both
			// when translation applies.
			flagObject.SetActive (false);
			flagObject.GetComponent<Collider> ().enabled = false;
		}
		// Logs an error when the prefab could not be instantiated, leaving flagObject unset.
		if (!(bool)flagObject)
			Debug.LogError (kLogMessages.ERR_TEXT3D_FLAG_CREATE_FAILED, this);
	}

	/// <summary>
	/// Same parenting and per-axis compensation as the flag, except that the font-size factor
	/// (characterSize * fontSize / 6) is applied only when there is a parent.
	/// </summary>
	private void CreateHintObject ()
	{
		hintObject = (GameObject)Instantiate ((GameObject)Resources.Load (kConstants.TEXT3D_PREFAB_HINT, typeof(GameObject)));
		if (hintObject) {
			hintObject.name = kConstants.TEXT3D_OBJECT_HINT;
			hintObject.layer = gameObject.layer;
			hintObject.transform.parent = gameObject.transform;
			hintObject.transform.position = Vector3.zero;
			hintObject.transform.rotation = Quaternion.identity;
			hintObject.transform.localPosition = Vector3.zero;
			hintObject.transform.localRotation = Quaternion.identity;
			if (transform.parent) {
				hintObject.transform.localScale = Vector3.Scale (hintObject.transform.localScale, kUtils.GetObjectParentsScale (transform.parent));
				if (transform.localScale.x != 0) {
					Vector3 scale = hintObject.transform.localScale;
					scale.x = hintObject.transform.localScale.x / transform.localScale.x;
					hintObject.transform.localScale = scale;
				}
				if (transform.localScale.y != 0) {
					Vector3 scale = hintObject.transform.localScale;
					scale.y = hintObject.transform.localScale.y / transform.localScale.y;
					hintObject.transform.localScale = scale;
				}
				if (transform.localScale.z != 0) {
					Vector3 scale = hintObject.transform.localScale;
					scale.z = hintObject.transform.localScale.z / transform.localScale.z;
					hintObject.transform.localScale = scale;
				}
				hintObject.transform.localScale = hintObject.transform.localScale * transform.localScale.y;
				hintObject.transform.localScale = hintObject.transform.localScale * (textMesh.characterSize * textMesh.fontSize * 1f / 6f);
				originalHintScale = hintObject.transform.localScale;
			}
			hintObject.SetActive (false);
			hintObject.GetComponent<Collider> ().enabled = false;
		}
		if (!(bool)hintObject)
			Debug.LogError (kLogMessages.ERR_TEXT3D_HINT_CREATE_FAILED, this);
	}

	/// <summary>
	/// Same construction as the hint, with a font-size factor of characterSize * fontSize / 8.
	/// </summary>
	private void CreateLinkObject ()
	{
		linkObject = (GameObject)Instantiate ((GameObject)Resources.Load (kConstants.TEXT3D_PREFAB_LINK, typeof(GameObject)));
		if (linkObject) {
			linkObject.name = kConstants.TEXT3D_OBJECT_LINK;
			linkObject.layer = gameObject.layer;
			linkObject.transform.parent = gameObject.transform;
			linkObject.transform.position = Vector3.zero;
			linkObject.transform.rotation = Quaternion.identity;
			linkObject.transform.localPosition = Vector3.zero;
			linkObject.transform.localRotation = Quaternion.identity;
			if (transform.parent) {
				linkObject.transform.localScale = Vector3.Scale (linkObject.transform.localScale, kUtils.GetObjectParentsScale (transform.parent));
				if (transform.localScale.x != 0) {
					Vector3 scale = linkObject.transform.localScale;
					scale.x = linkObject.transform.localScale.x / transform.localScale.x;
					linkObject.transform.localScale = scale;
				}
				if (transform.localScale.y != 0) {
					Vector3 scale = linkObject.transform.localScale;
					scale.y = linkObject.transform.localScale.y / transform.localScale.y;
					linkObject.transform.localScale = scale;
				}
				if (transform.localScale.z != 0) {
					Vector3 scale = linkObject.transform.localScale;
					scale.z = linkObject.transform.localScale.z / transform.localScale.z;
					linkObject.transform.localScale = scale;
				}
				linkObject.transform.localScale = linkObject.transform.localScale * transform.localScale.y;
				linkObject.transform.localScale = linkObject.transform.localScale * (textMesh.characterSize * textMesh.fontSize * 1f / 8f);
				originalLinkScale = linkObject.transform.localScale;
			}
			linkObject.SetActive (false);
			linkObject.GetComponent<Collider> ().enabled = false;
		}
		if (!(bool)linkObject)
			Debug.LogError (kLogMessages.ERR_TEXT3D_HINT_CREATE_FAILED, this);
	}

	/// <summary>
	/// The locals shadow the fields, so faded colours reach only the materials and the stored
	/// colours stay unfaded for the next frame.
	/// </summary>
	private void DoFadeDistance ()
	{
		var textColor = this.textColor;
		var shadowColor = this.shadowColor;
		var backgroundColor = this.backgroundColor;
		// Fading needs a camera and at least one positive distance. Without them only
		// alphaFadeFactor is applied.
		if (currentCamera)
			if (fadeDistance.inner > 0 || fadeDistance.outer > 0) {
				// The inner ramp spans 20% of the inner distance beyond it, and the outer ramp
				// spans 40% of the outer distance inside it. For example, inner 10 and outer 50
				// give alpha 0 below 10 or above 50, ramps over 10..12 and 30..50, and full alpha
				// from 12 to 30.
				float innerFadeRegion = (fadeDistance.inner * 0.2f);
				float outerFadeRegion = (fadeDistance.outer * 0.4f);
				float distanceFromCamera = Vector3.Distance (transform.position, currentCamera.transform.position);
				if (fadeDistance.outer > 0 && distanceFromCamera > fadeDistance.outer || fadeDistance.inner > 0 && distanceFromCamera < fadeDistance.inner) {
					textColor.a = 0;
					shadowColor.a = 0;
					backgroundColor.a = 0;
				} else if (distanceFromCamera > fadeDistance.inner && distanceFromCamera < fadeDistance.inner + innerFadeRegion && fadeDistance.inner > 0) {
					float fadeInnerDelta = distanceFromCamera - fadeDistance.inner;
					textColor.a = textColor.a / innerFadeRegion * fadeInnerDelta;
					shadowColor.a = shadowColor.a / innerFadeRegion * fadeInnerDelta;
					backgroundColor.a = backgroundColor.a / innerFadeRegion * fadeInnerDelta;
				} else if (distanceFromCamera < fadeDistance.outer && distanceFromCamera > fadeDistance.outer - outerFadeRegion && fadeDistance.outer > 0) {
					float fadeOuterDelta = fadeDistance.outer - distanceFromCamera;
					textColor.a = textColor.a / outerFadeRegion * fadeOuterDelta;
					shadowColor.a = shadowColor.a / outerFadeRegion * fadeOuterDelta;
					backgroundColor.a = backgroundColor.a / outerFadeRegion * fadeOuterDelta;
				}
			}
		// The fade factor multiplies the distance result, so both effects combine. Lines, flag,
		// hint and link then take the final text alpha.
		textColor.a = textColor.a * alphaFadeFactor;
		shadowColor.a = shadowColor.a * alphaFadeFactor;
		backgroundColor.a = backgroundColor.a * alphaFadeFactor;
		this.SetTextColor (textColor);
		this.SetShadowColor (shadowColor);
		this.SetBackgroundColor (backgroundColor);
		this.SetLinesAlpha (textColor.a);
		this.SetFlagAlpha (textColor.a);
		this.SetHintAlpha (textColor.a);
		this.SetLinkAlpha (textColor.a);
		isFaded = !(textColor.a > 0.001f);
	}

	/// <summary>
	/// Does nothing without a camera.
	/// </summary>
	private void DoFacing ()
	{
		if (currentCamera) {
			if (facingParented) {
				// In parented mode, the text keeps its current distance from the parent but is
				// moved to the side of the parent that faces the camera.
				Vector3 direction = currentCamera.transform.position - transform.parent.position;
				transform.localPosition = direction.normalized * Vector3.Distance (transform.position, transform.parent.position);
			}
			// The rotation's forward axis points from the camera towards the parent, with the
			// camera's up as up.
			if (facingParented)
				transform.rotation = Quaternion.LookRotation (transform.parent.position - currentCamera.transform.position, currentCamera.transform.rotation * Vector3.up);
			else {
				// Otherwise the text faces along the camera's forward direction rather than
				// towards the camera's position, so every label stays parallel to the view plane.
				Vector3 face = transform.position + currentCamera.transform.rotation * Vector3.forward;
				// Flattening the look point to the text's height limits the rotation to the Y
				// axis.
				if (facingYAxisOnly)
					face.y = transform.position.y;
				transform.LookAt (face, currentCamera.transform.rotation * Vector3.up);
			}
		}
	}

	/// <summary>
	/// Graphics.DrawMesh draws for a single frame, which is why LateUpdate calls this every frame
	/// while the background is visible. It needs a collider, a mesh and a material.
	/// </summary>
	private void DoDrawBackground ()
	{
		if (textMesh && GetComponent<Collider> () && backgroundMesh && backgroundMaterial) {
			float lines = kUtils.GetLineCount (textMeshText) * 1f;
			Vector3 bgSize = Vector3.Scale (CalcColliderSize ((int)lines), kUtils.GetObjectParentsScale (transform));
			// The offset is either absolute or scaled by the height of one text line. For example,
			// bgSize.y 3 over 3 lines with offsetXY (0.5,0) gives (0.5,0).
			Vector2 bgOffsetXY = !backgroundSettings.offsetXYRelativeToTextSize ? backgroundSettings.offsetXY : Vector2.Scale (backgroundSettings.offsetXY, new Vector2 (bgSize.y / lines, bgSize.y / lines));
			backgroundMaterial.SetFloat ("_ShaderOffsetZ", backgroundSettings.shaderOffsetZ);
			// The offset is applied along the text's own right, up and forward axes, so it follows
			// rotation and facing.
			Graphics.DrawMesh (backgroundMesh, transform.position + bgOffsetXY.x * transform.right + bgOffsetXY.y * transform.up + backgroundSettings.offsetZ * transform.forward, transform.rotation, backgroundMaterial, gameObject.layer);
		}
	}

	private void SetBackgroundTexture (Texture2D texture2D)
	{
		if (backgroundMaterial)
			backgroundMaterial.SetTexture ("_Fill", texture2D);
	}

	/// <summary>
	/// The background receives the bend divided by the parents' X scale, with 0 treated as 1. For
	/// example, a parents' X scale of 2 and a bend of 0.4 give 0.2. Nothing is stored without a
	/// renderer material, so LateUpdate keeps retrying.
	/// </summary>
	private void SetBendValue (float _bendValue)
	{
		if (GetComponent<Renderer> () && GetComponent<Renderer> ().material) {
			GetComponent<Renderer> ().material.SetFloat ("_value", _bendValue);
			var parentsScale = kUtils.GetObjectParentsScale (transform);
			if (parentsScale.x == 0) {
				parentsScale.x = 1f;
			}
			if (backgroundMaterial)
				backgroundMaterial.SetFloat ("_value", 1f / parentsScale.x * _bendValue);
			UpdateFlagPosition ();
			UpdateLinkPosition ();
			UpdateHintPosition ();
			bendValue = _bendValue;
			lastBendValue = _bendValue;
		}
	}

	/// <summary>
	/// Swaps the text and hint shaders together between the normal and shadowed variants named in
	/// kConstants.
	/// </summary>
	private void SetShaderType (Text3DShaderType shaderType)
	{
		if (textMesh && GetComponent<Renderer> () && GetComponent<Renderer> ().material)
			if (shaderType.Equals ((Text3DShaderType.Normal))) {
				GetComponent<Renderer> ().material.shader = Shader.Find (kConstants.SHADER_TEXT3D_NORMAL);
				hintObject.GetComponent<Renderer> ().material.shader = Shader.Find (kConstants.SHADER_HINT3D_NORMAL);
			} else if (shaderType.Equals ((Text3DShaderType.Shadowed))) {
				GetComponent<Renderer> ().material.shader = Shader.Find (kConstants.SHADER_TEXT3D_SHADOWED);
				hintObject.GetComponent<Renderer> ().material.shader = Shader.Find (kConstants.SHADER_HINT3D_SHADOWED);
			}
	}

	private void SetShadow (bool _shadow)
	{
		SetShaderType ((!_shadow) ? (Text3DShaderType.Normal) : (Text3DShaderType.Shadowed));
		SetShadowOffset (shadowOffset);
		lastShadow = _shadow;
		shadow = _shadow;
	}

	/// <summary>
	/// Maps the offset into the shader vector as (-x, -z, y, 0), scaled by characterSize * fontSize
	/// / 100. For example, (0.4,0.4,0) at size 1 and font 50 gives (-0.2,0,0.2,0). The hint shadow
	/// receives the same vector.
	/// </summary>
	private void SetShadowOffset (Vector3 _shadowOffset)
	{
		if (shadow && textMesh) {
			Vector4 offset = new Vector4 (-_shadowOffset.x * textMesh.characterSize * textMesh.fontSize / 100,
				-_shadowOffset.z * textMesh.characterSize * textMesh.fontSize / 100,
				_shadowOffset.y * textMesh.characterSize * textMesh.fontSize / 100,
				0);
			GetComponent<Renderer> ().material.SetVector ("_Offset", offset);
			hintObject.GetComponent<Renderer> ().material.SetVector ("_ShadowOffset", offset);
		}
		lastShadowOffset = _shadowOffset;
		shadowOffset = _shadowOffset;
	}

	/// <summary>
	/// The border alpha follows the text alpha only while something is selected. Otherwise it is 0,
	/// which hides the border.
	/// </summary>
	private void SetTextColor (Color _color)
	{
		if (GetComponent<Renderer> () && GetComponent<Renderer> ().material)
			GetComponent<Renderer> ().material.color = _color;
		if (backgroundMaterial) {
			Color border = backgroundMaterial.GetColor ("_BColor");
			border.a = selected.Equals ((TextSelectedState.None)) ? 0 : _color.a;
			backgroundMaterial.SetColor ("_BColor", border);
		}
	}

	private void SetShadowColor (Color color)
	{
		if (GetComponent<Renderer> () && GetComponent<Renderer> ().material)
			GetComponent<Renderer> ().material.SetColor ("_Shadow", color);
		hintObject.GetComponent<Renderer> ().material.SetColor ("_Shadow", color);
	}

	private void SetBackgroundColor (Color color)
	{
		if (backgroundMaterial)
			backgroundMaterial.SetColor ("_FColor", color);
	}

	/// <summary>
	/// Halves RGB and keeps alpha. For example, 0.92156863 becomes about 0.46.
	/// </summary>
	private void SetHintColor (Color color)
	{
		if (hintObject && hintObject.GetComponent<Renderer> () && hintObject.GetComponent<Renderer> ().material)
			hintObject.GetComponent<Renderer> ().material.color = new Color (color.r * 0.5f, color.g * 0.5f, color.b * 0.5f, color.a);
	}

	private void SetLinkColor (Color color)
	{
		if (linkObject && linkObject.GetComponent<Renderer> () && linkObject.GetComponent<Renderer> ().material)
			linkObject.GetComponent<Renderer> ().material.color = new Color (color.r * 0.5f, color.g * 0.5f, color.b * 0.5f, color.a);
	}

	private void SetLinesAlpha (float alpha)
	{
		for (int i = 0; i < lines.Length; i++)
			if (lines [i]) {
				lines [i].SetLineAlpha (alpha);
				lines [i].SetSymbolsAlpha (alpha);
			}
	}

	/// <summary>
	/// The flag, hint and link alpha setters change only alpha and keep each material's RGB.
	/// </summary>
	private void SetFlagAlpha (float alpha)
	{
		if (flagObject && flagObject.GetComponent<Renderer> () && flagObject.GetComponent<Renderer> ().material) {
			Color color = flagObject.GetComponent<Renderer> ().material.color;
			color.a = alpha;
			flagObject.GetComponent<Renderer> ().material.color = color;
		}
	}

	private void SetHintAlpha (float alpha)
	{
		if (hintObject && hintObject.GetComponent<Renderer> () && hintObject.GetComponent<Renderer> ().material) {
			Color color = hintObject.GetComponent<Renderer> ().material.color;
			color.a = alpha;
			hintObject.GetComponent<Renderer> ().material.color = color;
		}
	}

	private void SetLinkAlpha (float alpha)
	{
		if (linkObject && linkObject.GetComponent<Renderer> () && linkObject.GetComponent<Renderer> ().material) {
			Color color = linkObject.GetComponent<Renderer> ().material.color;
			color.a = alpha;
			linkObject.GetComponent<Renderer> ().material.color = color;
		}
	}

	private void SetFlagTexture (Texture2D texture2D)
	{
		if (flagObject && flagObject.GetComponent<Renderer> () && flagObject.GetComponent<Renderer> ().material)
			flagObject.GetComponent<Renderer> ().material.mainTexture = texture2D;
	}

	private void SetHintTexture (Texture2D texture2D)
	{
		if (hintObject && hintObject.GetComponent<Renderer> () && hintObject.GetComponent<Renderer> ().material)
			hintObject.GetComponent<Renderer> ().material.mainTexture = texture2D;
	}

	/// <summary>
	/// Also tints the link with half of textColor's RGB while keeping the material's current alpha.
	/// </summary>
	private void SetLinkTexture (Texture2D texture2D)
	{
		if (linkObject && linkObject.GetComponent<Renderer> () && linkObject.GetComponent<Renderer> ().material) {
			linkObject.GetComponent<Renderer> ().material.mainTexture = texture2D;
			linkObject.GetComponent<Renderer> ().material.color = new Color (textColor.r * 0.5f, textColor.g * 0.5f, textColor.b * 0.5f, linkObject.GetComponent<Renderer> ().material.color.a);
		}
	}

	private void SetIsTrigger (bool _isTrigger)
	{
		if (GetComponent<Collider> ())
			GetComponent<Collider> ().isTrigger = _isTrigger;
		lastIsTrigger = _isTrigger;
		isTrigger = _isTrigger;
	}

	/// <summary>
	/// Assigning the font material discards the previous shader and properties, so RefreshShader
	/// reapplies them.
	/// </summary>
	private void SetFont (Font _font)
	{
		if (textMesh && _font) {
			textMesh.font = _font;
			textMesh.GetComponent<Renderer> ().material = _font.material;
			RefreshShader ();
		}
	}

	private void RefreshShader ()
	{
		SetShadow (shadow);
		SetShadowColor (shadowColor);
		SetTextColor (textColor);
		SetBackgroundColor (backgroundColor);
		SetBendValue (bendValue);
		SetVisible (visible);
	}

	/// <summary>
	/// Acts only when no collider exists. The new BoxCollider fits the renderer bounds, its centre
	/// Y is halved, and the background mesh is rebuilt from the collider size scaled by the
	/// parents' scale.
	/// </summary>
	private void AddCollider ()
	{
		if (!GetComponent<Collider> ()) {
			gameObject.AddComponent<BoxCollider> ();
			GetComponent<Collider> ().isTrigger = isTrigger;
			BoxCollider boxCollider = GetComponent<Collider> () as BoxCollider;
			Vector3 center = boxCollider.center;
			center.y = boxCollider.center.y * 0.5f;
			boxCollider.center = center;
			Vector3 bgSize = Vector3.Scale (CalcColliderSize (), kUtils.GetObjectParentsScale (transform));
			backgroundMesh = CreateBackgroundMesh (bgSize);
		}
	}

	/// <summary>
	/// DestroyImmediate removes the collider at once, so an AddCollider in the same call finds
	/// none; a deferred Destroy would leave it in place until the end of the frame. The background
	/// mesh is destroyed together with the collider.
	/// </summary>
	private void RemoveCollider ()
	{
		if (GetComponent<Collider> ()) {
			DestroyImmediate (GetComponent<Collider> ());
			DestroyImmediate (backgroundMesh);
			backgroundMesh = null;
		}
	}

	/// <summary>
	/// Each collider is enabled only if every condition in its chain holds, and each child object
	/// is activated to match its collider. Shared conditions are visible, active in the hierarchy
	/// and not faded.
	/// </summary>
	private void UpdateColliderEnabledState ()
	{
		if (GetComponent<Collider> ()) {
			Collider collider = GetComponent<Collider> ();
			bool colliderEnabled = visible;
			if (colliderEnabled)
				colliderEnabled = gameObject.activeInHierarchy;
			if (colliderEnabled)
				colliderEnabled = !isFaded;
			// The main collider is also off when the text is excluded from all modes.
			if (colliderEnabled)
				colliderEnabled = !excludedFrom.Equals ((TextModeExclusion.AllModes));
			collider.enabled = colliderEnabled;
		}
		if (flagObject && flagObject.GetComponent<Collider> ()) {
			Collider flagCollider = flagObject.GetComponent<Collider> ();
			bool flagEnabled = visible;
			if (flagEnabled)
				flagEnabled = IsTranslatable ();
			if (flagEnabled)
				flagEnabled = gameObject.activeInHierarchy;
			if (flagEnabled)
				flagEnabled = !isFaded;
			flagCollider.enabled = flagEnabled;
			flagObject.SetActive (flagObject.GetComponent<Collider> ().enabled);
		}
		if (hintObject && hintObject.GetComponent<Collider> ()) {
			Collider hintCollider = hintObject.GetComponent<Collider> ();
			bool hintEnabled = visible;
			if (hintEnabled)
				hintEnabled = HasHint ();
			if (hintEnabled)
				hintEnabled = gameObject.activeInHierarchy;
			if (hintEnabled)
				hintEnabled = !isFaded;
			// The hint also needs hint text and must be allowed by the camera's Animated flag.
			if (hintEnabled)
				hintEnabled = IsHintShowingAtCurrentCamera ();
			hintCollider.enabled = hintEnabled;
			hintObject.SetActive (hintObject.GetComponent<Collider> ().enabled);
		}
		if (linkObject && linkObject.GetComponent<Collider> ()) {
			Collider linkCollider = linkObject.GetComponent<Collider> ();
			bool linkEnabled = visible;
			if (linkEnabled)
				linkEnabled = this.hasLink;
			// The link also needs a cached link and the link service's global visibility.
			if (linkEnabled)
				linkEnabled = k.links.GetVisible ();
			if (linkEnabled)
				linkEnabled = gameObject.activeInHierarchy;
			if (linkEnabled)
				linkEnabled = !isFaded;
			linkCollider.enabled = linkEnabled;
			linkObject.SetActive (linkObject.GetComponent<Collider> ().enabled);
		}
	}

	/// <summary>
	/// While not visible, returns a fixed box two line heights wide and one high, derived from the
	/// font. Otherwise returns the collider size with a third of one line removed from its height.
	/// For example, height 3 over 3 lines gives 3 - 1 * 0.333 = 2.667. With no collider or zero
	/// lines it returns zero.
	/// </summary>
	public override Vector3 CalcColliderSize (int lineCount)
	{
		Vector3 size = Vector3.zero;
		if (!hidden.Equals ((TextHiddenState.Visible))) {
			float height = textMesh.characterSize * textMesh.fontSize / kConstants.TEXT3D_COLLIDER_Y_MODIFIER;
			size = new Vector3 (2 * height, height, 0);
		} else if (textMesh && GetComponent<Collider> () && lineCount > 0) {
			size = (GetComponent<Collider> () as BoxCollider).size;
			size.y = size.y - size.y * 1f / (lineCount * 1f) * 0.333f;
		}
		return size;
	}

	public override Vector3 CalcColliderSize ()
	{
		return CalcColliderSize (kUtils.GetLineCount (textMeshText));
	}

	private void UpdateFlagPosition ()
	{
		if (GetComponent<Collider> () && flagObject && flagObject.GetComponent<Collider> ()) {
			BoxCollider flagCollider = flagObject.GetComponent<Collider> () as BoxCollider;
			BoxCollider linkCollider = linkObject.GetComponent<Collider> () as BoxCollider;
			Vector2 flagCoordinates = Vector2.zero;
			Vector2 flagAnglesCoordinates = Vector2.zero;
			bool isRTL = k.data.IsRightToLeft (languageMode);
			// The flag sits left of the text, at half the text width plus half the link width when
			// a link exists, plus the flag width. Widths are multiplied by 1.6 when the background
			// shows. Right-to-left mirrors this to the right side.
			flagCoordinates.x = -(
				CalcColliderSize ().x / 2 +
				(hasLink ? linkCollider.size.x * 0.5f * linkObject.transform.localScale.x * (!IsBackgroundVisible () ? 1f : 1.6f) : 0) +
				flagCollider.size.x * flagObject.transform.localScale.x * (!IsBackgroundVisible () ? 1f : 1.6f)
			);
			if (isRTL)
				flagCoordinates.x = flagCoordinates.x * -1;
			// A second point at 90% of x goes through the same bend, so the angle of the segment
			// between the two points gives the tangent of the curve.
			flagAnglesCoordinates.x = flagCoordinates.x * 0.9f;
			// Bend pushes the point in depth by x² * bend / 20 and pulls it towards the centre by
			// x² * |bend / 30|. For example, x -2 at bend 0.3 gives depth 0.06 and x -1.96.
			flagCoordinates.y = flagCoordinates.y + Mathf.Pow (flagCoordinates.x, 2) * bendValue / 20;
			flagCoordinates.x = flagCoordinates.x - flagCoordinates.x / Mathf.Abs (flagCoordinates.x) * Mathf.Pow (flagCoordinates.x, 2) * Mathf.Abs (bendValue / 30f);
			flagAnglesCoordinates.y = flagAnglesCoordinates.y + Mathf.Pow (flagAnglesCoordinates.x, 2) * bendValue / 20;
			flagAnglesCoordinates.x = flagAnglesCoordinates.x - flagAnglesCoordinates.x / Mathf.Abs (flagAnglesCoordinates.x) * Mathf.Pow (flagAnglesCoordinates.x, 2) * Mathf.Abs (bendValue / 30f);
			// 57.29578 converts radians to degrees. With zero bend, the two points differ only in
			// x, asin(1) is 90° and the angle is 0. With bend 0.3 and x -2, the angle is about
			// 3.4°. Negative bend and right-to-left each flip the sign.
			if (!(bendValue < 0)) {
				Vector3 angles = flagObject.transform.localEulerAngles;
				angles.y = 90 - 57.29578f * Mathf.Asin (Mathf.Abs (flagCoordinates.x - flagAnglesCoordinates.x) / Vector2.Distance (flagCoordinates, flagAnglesCoordinates));
				flagObject.transform.localEulerAngles = angles;
				if (isRTL) {
					angles = flagObject.transform.localEulerAngles;
					angles.y = angles.y * -1f;
					flagObject.transform.localEulerAngles = angles;
				}
			} else {
				Vector3 angles = flagObject.transform.localEulerAngles;
				angles.y = -(90 - 57.29578f * Mathf.Asin (Mathf.Abs (flagCoordinates.x - flagAnglesCoordinates.x) / Vector2.Distance (flagCoordinates, flagAnglesCoordinates)));
				flagObject.transform.localEulerAngles = angles;
				if (isRTL) {
					angles = flagObject.transform.localEulerAngles;
					angles.y = angles.y * -1f;
					flagObject.transform.localEulerAngles = angles;
				}
			}
			// The curve's second coordinate is written to local Z, so the bend moves the object in
			// depth.
			Vector3 position = flagObject.transform.localPosition;
			position.x = flagCoordinates.x;
			flagObject.transform.localPosition = position;
			position = flagObject.transform.localPosition;
			position.z = flagCoordinates.y;
			flagObject.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Mirrors the flag layout at half the text width plus the link width, multiplied by 0.5
	/// without a background and 1 with one. The bend and angle steps are the same.
	/// </summary>
	private void UpdateLinkPosition ()
	{
		if (GetComponent<Collider> () && linkObject && linkObject.GetComponent<Collider> ()) {
			BoxCollider linkCollider = linkObject.GetComponent<Collider> () as BoxCollider;
			Vector2 linkCoordinates = Vector2.zero;
			Vector2 linkAnglesCoordinates = Vector2.zero;
			bool isRTL = kService.data.IsRightToLeft (languageMode);
			linkCoordinates.x = -(
				CalcColliderSize ().x / 2 +
				linkCollider.size.x * (!IsBackgroundVisible () ? 0.5f : 1f) * linkObject.transform.localScale.x
			);
			if (isRTL)
				linkCoordinates.x = linkCoordinates.x * -1;
			linkAnglesCoordinates.x = linkCoordinates.x * 0.9f;
			linkCoordinates.y = linkCoordinates.y + Mathf.Pow (linkCoordinates.x, 2) * bendValue / 20;
			linkCoordinates.x = linkCoordinates.x - linkCoordinates.x / Mathf.Abs (linkCoordinates.x) * Mathf.Pow (linkCoordinates.x, 2) * Mathf.Abs (bendValue / 30f);
			linkAnglesCoordinates.y = linkAnglesCoordinates.y + Mathf.Pow (linkAnglesCoordinates.x, 2) * bendValue / 20;
			linkAnglesCoordinates.x = linkAnglesCoordinates.x - linkAnglesCoordinates.x / Mathf.Abs (linkAnglesCoordinates.x) * Mathf.Pow (linkAnglesCoordinates.x, 2) * Mathf.Abs (bendValue / 30f);
			if (!(bendValue < 0)) {
				Vector3 angles = linkObject.transform.localEulerAngles;
				angles.y = 90 - 57.29578f * Mathf.Asin (Mathf.Abs (linkCoordinates.x - linkAnglesCoordinates.x) / Vector2.Distance (linkCoordinates, linkAnglesCoordinates));
				linkObject.transform.localEulerAngles = angles;
				if (isRTL) {
					angles = linkObject.transform.localEulerAngles;
					angles.y = angles.y * -1f;
					linkObject.transform.localEulerAngles = angles;
				}
			} else {
				Vector3 angles = linkObject.transform.localEulerAngles;
				angles.y = -(90 - 57.29578f * Mathf.Asin (Mathf.Abs (linkCoordinates.x - linkAnglesCoordinates.x) / Vector2.Distance (linkCoordinates, linkAnglesCoordinates)));
				linkObject.transform.localEulerAngles = angles;
				if (isRTL) {
					angles = linkObject.transform.localEulerAngles;
					angles.y = angles.y * -1f;
					linkObject.transform.localEulerAngles = angles;
				}
			}
			Vector3 position = linkObject.transform.localPosition;
			position.x = linkCoordinates.x;
			linkObject.transform.localPosition = position;
			position = linkObject.transform.localPosition;
			position.z = linkCoordinates.y;
			linkObject.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Runs only for a non-empty hint. The hint sits on the right side, so its angle signs are the
	/// reverse of the flag's and the link's.
	/// </summary>
	private void UpdateHintPosition ()
	{
		if (hint != string.Empty && GetComponent<Collider> () && hintObject && hintObject.GetComponent<Collider> ()) {
			BoxCollider hintCollider = hintObject.GetComponent<Collider> () as BoxCollider;
			Vector2 hintCoordinates = Vector2.zero;
			Vector2 hintAnglesCoordinates = Vector2.zero;
			bool isRTL = kService.data.IsRightToLeft (languageMode);
			// The spacing factor depends on background and direction: 0.7 left-to-right and 0.3
			// right-to-left without a background, 0.9 and 0.5 with one.
			hintCoordinates.x = CalcColliderSize ().x / 2 + hintCollider.size.x * hintObject.transform.localScale.x * (!IsBackgroundVisible () ? !isRTL ? 0.7f : 0.3f : !isRTL ? 0.9f : 0.5f);
			if (isRTL)
				hintCoordinates.x = hintCoordinates.x * -1;
			hintAnglesCoordinates.x = hintCoordinates.x * 0.9f;
			hintCoordinates.y = hintCoordinates.y + Mathf.Pow (hintCoordinates.x, 2) * bendValue / 20;
			hintCoordinates.x = hintCoordinates.x - hintCoordinates.x / Mathf.Abs (hintCoordinates.x) * Mathf.Pow (hintCoordinates.x, 2) * Mathf.Abs (bendValue / 30f);
			hintAnglesCoordinates.y = hintAnglesCoordinates.y + Mathf.Pow (hintAnglesCoordinates.x, 2) * bendValue / 20;
			hintAnglesCoordinates.x = hintAnglesCoordinates.x - hintAnglesCoordinates.x / Mathf.Abs (hintAnglesCoordinates.x) * Mathf.Pow (hintAnglesCoordinates.x, 2) * Mathf.Abs (bendValue / 30f);
			if (!(bendValue < 0)) {
				Vector3 angles = hintObject.transform.localEulerAngles;
				angles.y = -(90 - 57.29578f * Mathf.Asin (Mathf.Abs (hintCoordinates.x - hintAnglesCoordinates.x) / Vector2.Distance (hintCoordinates, hintAnglesCoordinates)));
				hintObject.transform.localEulerAngles = angles;
				if (isRTL) {
					angles = hintObject.transform.localEulerAngles;
					angles.y = angles.y * -1f;
					hintObject.transform.localEulerAngles = angles;
				}
			} else {
				Vector3 angles = hintObject.transform.localEulerAngles;
				angles.y = 90 - 57.29578f * Mathf.Asin (Mathf.Abs (hintCoordinates.x - hintAnglesCoordinates.x) / Vector2.Distance (hintCoordinates, hintAnglesCoordinates));
				hintObject.transform.localEulerAngles = angles;
				if (isRTL) {
					angles = hintObject.transform.localEulerAngles;
					angles.y = angles.y * -1f;
					hintObject.transform.localEulerAngles = angles;
				}
			}
			Vector3 position = hintObject.transform.localPosition;
			position.x = hintCoordinates.x;
			hintObject.transform.localPosition = position;
			position = hintObject.transform.localPosition;
			position.z = hintCoordinates.y;
			hintObject.transform.localPosition = position;
		}
	}

	/// <summary>
	/// False only when the manager's current camera has the Animated flag and hintShowWhenAnimated
	/// is off.
	/// </summary>
	private bool IsHintShowingAtCurrentCamera ()
	{
		bool output = true;
		kCameraControl currentCamera = kService.cameraManager.GetCurrentCamera ();
		if (currentCamera && currentCamera.HasFlag (CameraFlag.Animated) && !hintShowWhenAnimated)
			output = false;
		return output;
	}

	private Mesh CreateBackgroundMesh (Vector3 size)
	{
		// The manual tesselation is clamped to 0..100 and written back. Auto mode instead uses the
		// longest line's length clamped to 0..40.
		backgroundSettings.tesselation = Mathf.Clamp (backgroundSettings.tesselation, 0, 100);
		int tesselation = !backgroundSettings.autoTesselation ? backgroundSettings.tesselation : Mathf.Clamp (kUtils.GetLongestLineLength (textMeshText), 0, 40);
		Mesh output = new Mesh ();
		// The vertices form four rows (top border, top of fill, bottom of fill, bottom border)
		// across tesselation + 4 columns: the left border, the left fill edge, tesselation + 1
		// inner columns ending at the right fill edge, and the right border. That makes 16 + 4t
		// vertices.
		Vector3[] vertices = new Vector3[16 + tesselation * 4];
		Vector2[] uvs = new Vector2[16 + tesselation * 4];
		int[] tris = new int[(18 + tesselation * 6) * 3];
		Vector2 growBackground = new Vector2 ();
		Vector2 growBorder = new Vector2 ();
		int i = 0;
		// Relative growth is scaled by the height of one line. For example, a height of 2 over 2
		// lines with growBackground (0.5,0.2) gives (0.5,0.2).
		if (backgroundSettings.growRelativeToTextSize) {
			float lines = kUtils.GetLineCount (textMeshText) * 1f;
			growBackground = Vector2.Scale (backgroundSettings.growBackground, new Vector2 (size.y / lines, size.y / lines));
			growBorder = Vector2.Scale (backgroundSettings.growBorder, new Vector2 (size.y / lines, size.y / lines));
		} else {
			growBackground = backgroundSettings.growBackground;
			growBorder = backgroundSettings.growBorder;
		}
		// Splits the fill width evenly into tesselation + 1 strips. For example, width 4, grow 0.5
		// and tesselation 4 give 5 / 5 = 1.
		float stripWidth = (size.x + growBackground.x * 2) / (tesselation + 1);
		// vertices
		vertices [0] = new Vector3 (-size.x / 2 - growBackground.x - growBorder.x, size.y / 2 + growBackground.y + growBorder.y, 0);
		vertices [1] = new Vector3 (-size.x / 2 - growBackground.x - growBorder.x, size.y / 2 + growBackground.y, 0);
		vertices [2] = new Vector3 (-size.x / 2 - growBackground.x - growBorder.x, -size.y / 2 - growBackground.y, 0);
		vertices [3] = new Vector3 (-size.x / 2 - growBackground.x - growBorder.x, -size.y / 2 - growBackground.y - growBorder.y, 0);
		vertices [4] = new Vector3 (-size.x / 2 - growBackground.x, size.y / 2 + growBackground.y + growBorder.y, 0);
		vertices [5] = new Vector3 (-size.x / 2 - growBackground.x, size.y / 2 + growBackground.y, 0);
		vertices [6] = new Vector3 (-size.x / 2 - growBackground.x, -size.y / 2 - growBackground.y, 0);
		vertices [7] = new Vector3 (-size.x / 2 - growBackground.x, -size.y / 2 - growBackground.y - growBorder.y, 0);
		// Column i + 2 lies at the left fill edge plus (i + 1) strips, so the last pass lands on
		// the right fill edge. Those are the same indices that the following Length - 8..-5 writes
		// fill with the same positions.
		for (i = 0; (i < tesselation + 1); i++) {
			vertices [(i + 1) * 4 + 4] = new Vector3 (-size.x / 2 - growBackground.x + stripWidth * (i + 1), size.y / 2 + growBackground.y + growBorder.y, 0);
			vertices [(i + 1) * 4 + 5] = new Vector3 (-size.x / 2 - growBackground.x + stripWidth * (i + 1), size.y / 2 + growBackground.y, 0);
			vertices [(i + 1) * 4 + 6] = new Vector3 (-size.x / 2 - growBackground.x + stripWidth * (i + 1), -size.y / 2 - growBackground.y, 0);
			vertices [(i + 1) * 4 + 7] = new Vector3 (-size.x / 2 - growBackground.x + stripWidth * (i + 1), -size.y / 2 - growBackground.y - growBorder.y, 0);
		}
		vertices [vertices.Length - 8] = new Vector3 (size.x / 2 + growBackground.x, size.y / 2 + growBackground.y + growBorder.y, 0);
		vertices [vertices.Length - 7] = new Vector3 (size.x / 2 + growBackground.x, size.y / 2 + growBackground.y, 0);
		vertices [vertices.Length - 6] = new Vector3 (size.x / 2 + growBackground.x, -size.y / 2 - growBackground.y, 0);
		vertices [vertices.Length - 5] = new Vector3 (size.x / 2 + growBackground.x, -size.y / 2 - growBackground.y - growBorder.y, 0);
		vertices [vertices.Length - 4] = new Vector3 (size.x / 2 + growBackground.x + growBorder.x, size.y / 2 + growBackground.y + growBorder.y, 0);
		vertices [vertices.Length - 3] = new Vector3 (size.x / 2 + growBackground.x + growBorder.x, size.y / 2 + growBackground.y, 0);
		vertices [vertices.Length - 2] = new Vector3 (size.x / 2 + growBackground.x + growBorder.x, -size.y / 2 - growBackground.y, 0);
		vertices [vertices.Length - 1] = new Vector3 (size.x / 2 + growBackground.x + growBorder.x, -size.y / 2 - growBackground.y - growBorder.y, 0);
		// uv
		uvs [0] = new Vector2 (0, 1);
		// Only the border columns use u = 0 and u = 1, and every interior column uses 0.5. Both
		// fill rows use v = 0.5, so the fill stretches the texture's centre while the borders keep
		// its edges.
		uvs [1] = new Vector2 (0, 0.5f);
		uvs [2] = new Vector2 (0, 0.5f);
		uvs [3] = new Vector2 (0, 0);
		uvs [4] = new Vector2 (0.5f, 1);
		uvs [5] = new Vector2 (0.5f, 0.5f);
		uvs [6] = new Vector2 (0.5f, 0.5f);
		uvs [7] = new Vector2 (0.5f, 0);
		for (i = 0; (i < tesselation + 1); i++) {
			uvs [(i + 1) * 4 + 4] = new Vector2 (0.5f, 1);
			uvs [(i + 1) * 4 + 5] = new Vector2 (0.5f, 0.5f);
			uvs [(i + 1) * 4 + 6] = new Vector2 (0.5f, 0.5f);
			uvs [(i + 1) * 4 + 7] = new Vector2 (0.5f, 0);
		}
		uvs [uvs.Length - 8] = new Vector2 (0.5f, 1);
		uvs [uvs.Length - 7] = new Vector2 (0.5f, 0.5f);
		uvs [uvs.Length - 6] = new Vector2 (0.5f, 0.5f);
		uvs [uvs.Length - 5] = new Vector2 (0.5f, 0);
		uvs [uvs.Length - 4] = new Vector2 (1, 1);
		uvs [uvs.Length - 3] = new Vector2 (1, 0.5f);
		uvs [uvs.Length - 2] = new Vector2 (1, 0.5f);
		uvs [uvs.Length - 1] = new Vector2 (1, 0);
		// triangles
		int j = 0;
		// There are three quads per column gap, one for each row band. The first loop builds the
		// left border column, and the second continues with base vertex i + floor(i / 3), which is
		// 4 * column + row. That makes 3t + 9 quads. With tesselation 0 this gives 16 vertices and
		// 54 indices.
		for (i = 0; i < 3; i++) {
			j = i * 6;
			tris [j] = i;
			tris [j + 1] = i + 4;
			tris [j + 2] = i + 1;
			tris [j + 3] = i + 4;
			tris [j + 4] = i + 5;
			tris [j + 5] = i + 1;
		}
		j = 0;
		for (i = 3; i < (tesselation + 1) * 3 + 6; i++) {
			j = i * 6;
			tris [j] = (int)(i + Mathf.Floor (i / 3));
			tris [j + 1] = (int)(i + 4 + Mathf.Floor (i / 3));
			tris [j + 2] = (int)(i + 1 + Mathf.Floor (i / 3));
			tris [j + 3] = (int)(i + 4 + Mathf.Floor (i / 3));
			tris [j + 4] = (int)(i + 5 + Mathf.Floor (i / 3));
			tris [j + 5] = (int)(i + 1 + Mathf.Floor (i / 3));
		}
		// finalize
		output.Clear ();
		output.vertices = vertices;
		output.uv = uvs;
		output.triangles = tris;
		// Normals are recalculated from the flat geometry, and Optimize reorders the mesh data for
		// rendering.
		output.RecalculateNormals ();
		output.Optimize ();
		return output;
	}

	/// <summary>
	/// 2D behaviour means the text is facing the camera and has zero bend.
	/// </summary>
	public override bool Has2DBehavior ()
	{
		bool output = facing;
		if (output)
			output = bendValue == 0;
		return output;
	}

	private void ResizeTextMesh ()
	{
		if (textMesh && Has2DBehavior () && currentCamera != null && currentCamera.target != null) {
			// Measures the world height visible between the bottom and top of the screen at the
			// text's distance from the camera.
			worldScreenHeight = Vector3.Distance (
				currentCamera.GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (
					0, 0,
					Vector3.Distance (currentCamera.transform.position, transform.position)
				)),
				currentCamera.GetComponent<Camera> ().ScreenToWorldPoint (new Vector3 (
					0, currentCamera.GetComponent<Camera> ().pixelHeight,
					Vector3.Distance (currentCamera.transform.position, transform.position)
				))
			);
			// The font size is scaled by skin size and then 1.4. For example, original 20 at skin
			// size 1 gives 28.
			textMesh.fontSize = (int)(originalFontSize * kGlobals.skinSize * 1.4f);
			viewRectCompensation = worldScreenHeight * textMesh.fontSize / Screen.height;
			// characterSize scales with the world height per screen pixel, which keeps the text
			// the same on-screen size at any distance. For example, world height 10, screen height
			// 1000 and font 28 give compensation 0.28 and characterSize about 0.0714.
			textMesh.characterSize = viewRectCompensation / (textMesh.fontSize / 10f) * 0.7142857f;
			float hintScale = 0;
			if (!RuntimeServices.EqualityOperator (originalHintScale, null)) {
				// Child scale is fontSize * characterSize * 0.15. In the example above it is 28 *
				// 0.0714 * 0.15, about 0.3.
				hintScale = textMesh.fontSize * textMesh.characterSize * 0.15f;
				hintObject.transform.localScale = new Vector3 (hintScale, hintScale, hintScale);
			}
			if (!RuntimeServices.EqualityOperator (originalFlagScale, null)) {
				flagObject.transform.localScale = new Vector3 (hintScale, hintScale, hintScale);
				if (GetComponent<Collider> () != null) {
					// The flag is placed left of the collider by half its width plus 0.75 of the
					// child scale.
					float center = (GetComponent<Collider> () as BoxCollider).size.x * -0.5f - hintScale * 0.75f;
					Vector3 position = flagObject.transform.localPosition;
					position.x = center;
					flagObject.transform.localPosition = position;
				}
			}
			if (!RuntimeServices.EqualityOperator (originalLinkScale, null)) {
				hintScale = textMesh.fontSize * textMesh.characterSize * 0.15f;
				linkObject.transform.localScale = new Vector3 (hintScale, hintScale, hintScale);
				if (GetComponent<Collider> () != null) {
					// The link is moved further left by the flag's X scale when the text is
					// translatable, so it clears the flag.
					float center = (GetComponent<Collider> () as BoxCollider).size.x * -0.5f - hintScale * 0.75f - (!IsTranslatable () ? 0 : flagObject.transform.localScale.x);
					Vector3 position = linkObject.transform.localPosition;
					position.x = center;
					linkObject.transform.localPosition = position;
				}
			}
			// Rebuilds the collider every frame on this path so it tracks the new character size.
			UpdateCollider ();
		}
	}

	public override void Main ()
	{
	}

}
