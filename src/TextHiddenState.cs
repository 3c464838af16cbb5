using System;


	/// <summary>Text visibility states.</summary>
[Serializable]

public enum TextHiddenState {
	/// <summary>
	/// TextHiddenState defaults to Visible.
	/// </summary>
	Visible,
	Hidden
}
