/*
 * Serializable text directions: LeftToRight at 0 is the default, and RightToLeft is 1.
 */
using System;


[Serializable]

public enum TextDirection {
	LeftToRight,
	RightToLeft
}
