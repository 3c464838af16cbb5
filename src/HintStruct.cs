/*
 * Serializable data holders for a text hint. One holds Vector2 pixel corrections for 2D and 3D
 * text and their backgrounds. The other holds a hint's parent component, position, raw, unwrapped
 * and wrapped text, and timing values. The parent checks ask kService.textManager whether the
 * parent is 2D or 3D text.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HintPixelCorrectionStruct : System.Object {

	public Vector2 text2D;
	public Vector2 bgText2D;

	public Vector2 text3D;
	public Vector2 bgText3D;

	public HintPixelCorrectionStruct() {
		text2D = new Vector2( 0f, 0f );
		bgText2D = new Vector2( 0f, 0f );

		text3D = new Vector2( 0f, 0f );
		bgText3D = new Vector2( 0f, 0f );
	}

}

[System.Serializable]
public class HintStruct : System.Object {

	public float maxWidth;

	public Component parent;

	public TextLanguageMode languageMode;

	public Vector2 position;

	public string rawText;
	public string textNowrap;
	public string textWrapped;

	public float wrappedMaxWidth;

	public float uptime;

	public HintStruct() {
		languageMode = TextLanguageMode.Primary;

		position = Vector2.zero;

		rawText = string.Empty;
		textNowrap = string.Empty;
		textWrapped = string.Empty;
	}

	/// <summary>
	/// Clears size, parent, position, texts and uptime for reuse; languageMode and wrappedMaxWidth
	/// keep their previous values.
	/// </summary>
	public virtual void ResetData() {
		maxWidth = 0;

		parent = null;

		position = Vector2.zero;

		rawText = string.Empty;
		textWrapped = string.Empty;
		textNowrap = string.Empty;

		uptime = 0f;
	}

	public virtual bool IsParentText2D() { return kService.textManager.IsText2D( parent ); }
	public virtual bool IsParentText3D() { return kService.textManager.IsText3D( parent ); }

	public virtual bool HasParent() { return parent != null; }

}
