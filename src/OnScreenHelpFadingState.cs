using System;


	/// <summary>
	/// Képernyőfutó help állapotai.
	/// </summary>
[Serializable]

public enum OnScreenHelpFadingState {
	/// <summary>
	/// OnScreenHelpFadingState separates the transient states (FadingIn, FadingOut) from the steady
	/// ones (Visible, Hidden).
	/// </summary>
	None,
	FadingIn,
	FadingOut,
	Visible,
	Hidden
}
