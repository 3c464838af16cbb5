using System;


	/// <summary>Text mode enumerator.</summary>
[Serializable]

public enum TextMode {
	/// <summary>
	/// TextMode defaults to Common.
	/// </summary>
	Common,
	ExtraVisible,
	ExtraHidden,
	Game
}
