using System;


	/// <summary>
	/// Text fading state.
	/// </summary>
[Serializable]

public enum Text3DFadeState {
	/// <summary>
	/// Text3DFadeState has None as its default.
	/// </summary>
	None,
	FadingIn,
	FadingOut
}
