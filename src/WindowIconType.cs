/*
 * Serializable window icon kinds from None to Eye, numbered 0 to 5; None is the default.
 */
using System;


    [Serializable]

public enum WindowIconType {
	None,
	Custom,
	Quiz,
	OtherGame,
	TextGame,
	Eye
}
