/*
 * Serializable time modes None, Normalized and Seconds, numbered 0 to 2; None is the default.
 */
using System;


[Serializable]

public enum RandomAnimationTime {
	None,
	Normalized,
	Seconds
}
