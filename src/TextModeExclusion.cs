using System;


	/// <summary>Text exclusion from game and common modes.</summary>
[Serializable]

public enum TextModeExclusion {
	/// <summary>
	/// TextModeExclusion has None as its default.
	/// </summary>
	None,
	GameOnly,
	AllModes
}
