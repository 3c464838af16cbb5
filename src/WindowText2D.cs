/*
 * Draws a window holding an optional background image and a set of text labels, each shown as a
 * tinted box behind centered text, and passes mouse-down clicks on a label to DoText2DClick. The
 * GUI styles are built lazily on the first Content call and cached. Skin and language changes null
 * them so they are rebuilt on the next draw. SelectLabel sets each label's selected flag from the
 * GameObjects it is given, and the window title is read from the language XML on Start, OnEnable
 * and language change.
 */
using System;
using System.Linq;

using LitJson;

using Boo.Lang;
using Boo.Lang.Runtime;

using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WindowText2D : kWindow {

	/// <summary>
	/// Index into the children of the language data XML; that node's "cim" attribute supplies the
	/// title.
	/// </summary>
	public int xmlChildIndex;
	public Texture2D background;
	public WindowText2DLabelData[] labels = new WindowText2DLabelData[0];
	/// <summary>
	/// Scales the background texture's pixel size together with kGlobals.skinSize, e.g. a 512x256
	/// texture with both factors 1 gives a 512x256 box, and the window is resized to match.
	/// </summary>
	public float imageSize = 1;
	/// <summary>
	/// Multiplies the default label font size, truncated to int, e.g. 12 * 1.25 = 15.
	/// </summary>
	public float labelSize = 1.25f;
	public float backgroundSize = 1.25f;
	/// <summary>
	/// Alpha of unselected label boxes is this times currentAlpha, e.g. 0.75 * 1 = 0.75.
	/// </summary>
	public float backgroundOpacity = 0.75f;
	public Color selectionColor = Color.red;

	/// <summary>
	/// A null style means it is rebuilt on the next Content call.
	/// </summary>
	private GUIStyle backgroundStyle;

	private GUIStyle labelStyle;
	private GUIStyle labelBackgroundStyle;

	public override void Awake () {
		base.Awake ();
	}

	public override void Start () {
		LoadTexts ();
	}

	public override void Update () {
		base.Update ();
	}

	protected override void Content (Rect rect, bool isRTL, Event _event) {

		if (backgroundStyle == null && background) {
			backgroundStyle = new GUIStyle ();
			backgroundStyle.normal.background = background;
			backgroundStyle.fixedWidth = background.width * kGlobals.skinSize * imageSize;
			backgroundStyle.fixedHeight = background.height * kGlobals.skinSize * imageSize;
		}

		if (labelStyle == null) {
			labelStyle = new GUIStyle ("label");
			labelStyle.fontSize = (int)(labelStyle.fontSize * labelSize);
			labelStyle.alignment = TextAnchor.MiddleCenter;

		}

		GUITexture labelBackgroundTexture;

		if (labelBackgroundStyle == null) {
			labelBackgroundStyle = new GUIStyle ();
			if (labels.Length > 0) {
				// The box texture and borders come from the first label's text component, so every
				// label shares them; with no labels the style stays empty.
				labelBackgroundTexture = labels [0].text.GetGUIBackgroundComponent ();
				labelBackgroundStyle.normal.background = (labelBackgroundTexture.texture as Texture2D);
				labelBackgroundStyle.border.top = labelBackgroundTexture.border.top;
				labelBackgroundStyle.border.bottom = labelBackgroundTexture.border.bottom;
				labelBackgroundStyle.border.left = labelBackgroundTexture.border.left;
				labelBackgroundStyle.border.right = labelBackgroundTexture.border.right;
			}
		}

		if (backgroundStyle != null) {
			GUI.Box (new Rect (0, 0, backgroundStyle.fixedWidth, backgroundStyle.fixedHeight), "", backgroundStyle);
			ResizeToContentSize ((int)backgroundStyle.fixedWidth, (int)backgroundStyle.fixedHeight);
		}

		foreach (WindowText2DLabelData label in labels) {

			// Label and background rects are recomputed every draw from the current window size.
			label.UpdateRect (labelStyle, (int)rect.width, (int)rect.height, backgroundSize);

			Color restoreColor;
			restoreColor = GUI.color;

			Color textColor;
			textColor = labelStyle.normal.textColor;
			// Only RGB is copied, so the style keeps its own alpha.
			textColor.r = label.text.textColor.r;
			textColor.g = label.text.textColor.g;
			textColor.b = label.text.textColor.b;
			labelStyle.normal.textColor = textColor;

			Color guiColor;
			guiColor = GUI.color;
			// Selected boxes keep the current GUI alpha; unselected ones use backgroundOpacity *
			// currentAlpha.
			if (label.selected) {
				guiColor.r = selectionColor.r;
				guiColor.g = selectionColor.g;
				guiColor.b = selectionColor.b;
			} else {
				guiColor.r = label.text.backgroundColor.r;
				guiColor.g = label.text.backgroundColor.g;
				guiColor.b = label.text.backgroundColor.b;
				guiColor.a = backgroundOpacity * currentAlpha;
			}
			GUI.color = guiColor;

			GUI.Box (label.backgroundRect, "", labelBackgroundStyle);

			// GUI.color is restored before drawing the text so the text is not tinted.
			GUI.color = restoreColor;

			GUI.Label (label.rect, label.text.GetText (), labelStyle);

			if (Event.current.type == EventType.MouseDown) {
				// The click test uses the text rect, not the larger background rect.
				if (label.rect.Contains (Event.current.mousePosition)) {
					k.events.DoText2DClick (label.text, TextRegion.Text);
				}
			}
		}
	}

	public override void OnDisable () {
		base.OnDisable ();
	}

	public override void OnLanguageChanged (params object[] _params) {
		backgroundStyle = null;
		labelStyle = null;
		labelBackgroundStyle = null;
		LoadTexts ();
	}

	public override void SelectLabel (params object[] _params) {

		int i;
		int ii;

		GameObject[] gameObjects = new GameObject[0];
		for (i = 0; i < _params.Length; i++) {
			// Only parameters that RuntimeServices.ToBool treats as true are collected.
			if (RuntimeServices.ToBool (_params [i]) == true)
				gameObjects = (GameObject[])RuntimeServices.AddArrays (typeof(GameObject), gameObjects, new GameObject[] { _params[i] as GameObject });
		}
		int[] selectedLabels = new int[0];
		for (i = 0; i < labels.Length; i++) {
			for (ii = 0; ii < gameObjects.Length; ii++) {
				if (labels [i].text) {
					if (labels [i].text.gameObject == gameObjects [ii]) {
						// The break stops a label being added twice when several matching objects
						// are passed.
						selectedLabels = (int[])RuntimeServices.AddArrays (typeof(int), selectedLabels, new int[]{ i });
						break;
					}
				}
			}
		}

		// Every flag is reassigned, so labels absent from this call are deselected, and an empty
		// call clears all.
		for (i = 0; i < labels.Length; i++) {
			labels [i].selected = IsIntInArray (i, selectedLabels);
		}
	}

	public override bool IsIntInArray (int i, int[] array) {
		foreach (int a in array) {
			if (i == a)
				return true;
		}
		return false;
	}

	public override void OnSkinChanged (params object[] _params) {
		backgroundStyle = null;
		labelStyle = null;
		labelBackgroundStyle = null;
	}

	protected override void LoadTexts () {
		XMLNode node;
		node = kData.language.dataXML.children [xmlChildIndex];

		if (node != null) {
			if (node.HasAttribute ("cim") == true) {
				title = node.attributes ["cim"];
				// Right-to-left languages get the title converted before it is shown.
				if (k.data.IsRightToLeft ())
					title = kConverter.TextToRTL (title);
			}
		}

	}

	public override void OnEnable () {
		LoadTexts ();
	}
}
