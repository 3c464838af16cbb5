// Stand-in for the engine's IMGUI enums (TextAnchor, FontStyle, TextAlignment, ImagePosition, ScaleMode).
namespace UnityEngine
{
	/// <summary>Where text sits in its rect.</summary>
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	/// <summary>The style of a font.</summary>
	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}

	/// <summary>How lines of text are aligned.</summary>
	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}

	/// <summary>Where the image of a GUIContent sits beside its text.</summary>
	public enum ImagePosition
	{
		ImageLeft = 0,
		ImageAbove = 1,
		ImageOnly = 2,
		TextOnly = 3
	}

	/// <summary>How a texture is fitted into a rect.</summary>
	public enum ScaleMode
	{
		StretchToFill = 0,
		ScaleAndCrop = 1,
		ScaleToFit = 2
	}
}
