using System;


	/// <summary>Screen fading methods.</summary>
[Serializable]

public enum ScreenFadingMethod {
	/// <summary>
	/// ScreenFadingMethod defaults to Animated.
	/// </summary>
	Animated,
	Scriptable
}
