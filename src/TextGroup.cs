using System;


	/// <summary>Plan names for text render.</summary>
[Serializable]

public enum TextGroup {
	/// <summary>
	/// TextGroup has None as its default.
	/// </summary>
	None,
	H1,
	H2,
	Giant,
	Big,
	Normal,
	Small,
	ExtraSmall,
	SpecialDetailsFunctions
}
