using System;


	/// <summary>Text language modes.</summary>
[Serializable]

public enum TextLanguageMode {
	/// <summary>
	/// TextLanguageMode ends with a trailing comma.
	/// </summary>
	Primary,
	Secondary,
}
