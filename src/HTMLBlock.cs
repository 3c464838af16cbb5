using UnityEngine;

/// <summary>
/// <para>Base class for a structured block produced by the HTML parser.</para>
/// </summary>
[System.Serializable]
public class HTMLBlock {

	/// <summary>
	/// The base block has no text; image blocks keep this empty GetText.
	/// </summary>
	public HTMLBlock() {
	}

	public virtual string GetText() {
		return string.Empty;
	}

}

/// <summary>
/// <para>Class for representing an HTML heading block.</para>
/// </summary>
[System.Serializable]
public class HTMLHeading : HTMLBlock {

	public string text = string.Empty;
	/// <summary>
	/// The parser sets this from the digit in the opening tag, so it is 1 to 4, or 0 if that digit
	/// cannot be parsed.
	/// </summary>
	public int level;

	public override string GetText() {
		return text;
	}

}

/// <summary>
/// <para>Class for representing an HTML text (paragraph) block.</para>
/// </summary>
[System.Serializable]
public class HTMLText : HTMLBlock {

	public string text = string.Empty;
	public HTMLTextType type = HTMLTextType.Paragraph;

	public override string GetText() {
		return text;
	}

}

/// <summary>
/// <para>Class for representing an HTML image block.</para>
/// </summary>
[System.Serializable]
public class HTMLImage : HTMLBlock {

	/// <summary>
	/// The parser fills only src, width and height; the texture is left for the caller to load.
	/// </summary>
	public Texture2D image;
	public string src = string.Empty;
	/// <summary>
	/// Width and height stay 0 when the attribute is missing or not a number.
	/// </summary>
	public int width;
	public int height;

}

/// <summary>
/// <para>Class for representing an HTML image caption block.</para>
/// </summary>
[System.Serializable]
public class HTMLImageCaption : HTMLBlock {

	public string text = string.Empty;

	public override string GetText() {
		return text;
	}

}
