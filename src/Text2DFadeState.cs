using System;


	/// <summary>
	/// Text fading state.
	/// </summary>
[Serializable]

public enum Text2DFadeState {
	/// <summary>
	/// Text2DFadeState matches Text3DFadeState member for member.
	/// </summary>
	None,
	FadingIn,
	FadingOut
}
