using System;


	/// <summary>Text selected state types.</summary>
[Serializable]

public enum TextSelectedState {
	/// <summary>
	/// TextSelectedState has None as its default.
	/// </summary>
	None,
	Normal,
	Wrong
}
