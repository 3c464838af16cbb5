/*
 * Serializable fade states: None is 0, FadingIn is 1 and FadingOut is 2.
 */
using System;


[Serializable]

public enum MainMenuAminosavakFadingState {
	None,
	FadingIn,
	FadingOut
}
