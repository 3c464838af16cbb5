using System;


	/// <summary>Screen fading states.</summary>
[Serializable]

public enum ScreenFadingType {
	/// <summary>
	/// ScreenFadingType has None as its default.
	/// </summary>
	None,
	FadeIn,
	FadeOut
}
