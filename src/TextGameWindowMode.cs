using System;


	/// <summary>Enumerates the <see cref="TextGameWindow">TextGameWindow</see> modes.</summary>
[Serializable]

public enum TextGameWindowMode {
	/// <summary>
	/// TextGameWindowMode defaults to Compact.
	/// </summary>
	Compact,
	Full
}
