/*
 * Serializable fade states; None is 0, so it is the default value.
 */
using System;


	[Serializable]

public enum IconHandlerFadingState {
	None,
	FadingIn,
	FadingOut
}
