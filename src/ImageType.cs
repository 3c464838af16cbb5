using System;


	/// <summary>Image types of multimedia files of a category.</summary>
[Serializable]

public enum ImageType {
	/// <summary>
	/// The ImageType value names are lower case, so any text matched against them must use the same
	/// case.
	/// </summary>
	icon,
	small,
	full
}
