using System;


	/// <summary>Page color themes.</summary>
[Serializable]

public enum PageStyle {
	/// <summary>
	/// PageStyle defaults to Light.
	/// </summary>
	Light,
	Dark
}
