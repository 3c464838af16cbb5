using System;


	/// <summary>Text hit region identifier.</summary>
[Serializable]

public enum TextRegion {
	/// <summary>
	/// TextRegion has None as 0, meaning no hit.
	/// </summary>
	None,
	Text,
	Flag,
	Hint,
	Link
}
