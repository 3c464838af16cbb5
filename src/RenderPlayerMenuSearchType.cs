using System;


	/// <summary>Represents the current menu search state.</summary>
[Serializable]

public enum RenderPlayerMenuSearchType {
	/// <summary>
	/// RenderPlayerMenuSearchType defaults to Default.
	/// </summary>
	Default,
	Title,
	Keyword,
	Category
}
