/*
 * Serializable results: None is 0, then Flawless, Lucky, Good and Wrong are 1 to 4.
 */
using System;


[Serializable]

public enum LogicScaleGameResult {
	None,
	Flawless,
	Lucky,
	Good,
	Wrong
}
