/*
 * Serializable stick positions None, Top and Bottom, numbered 0 to 2; None is the default.
 */
using System;


[Serializable]

public enum VerticalStick {
	None,
	Top,
	Bottom
}
