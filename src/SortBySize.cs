using System;


	/// <summary>Represents the sort mode for <see cref="RenderPlayerLib.Textures.TexturePacker.Sort(SortBySize)"/> method.</summary>
[Serializable]

public enum SortBySize {
	/// <summary>
	/// SortBySize defaults to Ascending.
	/// </summary>
	Ascending,
	Descending
}
