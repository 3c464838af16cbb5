/*
 * Serializable two-value rating: Right is 0 and the default, and Wrong is 1.
 */
using System;


	/// <summary>Állapotok leírása.</summary>
[Serializable]

public enum RatingUrgevar {
	Right,
	Wrong
}
