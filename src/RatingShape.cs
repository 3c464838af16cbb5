/*
 * Serializable rating outcomes: Right is 0 and the default, Wrong is 1, NoAnswer is 2.
 */
using System;


[Serializable]

public enum RatingShape {
	Right,
	Wrong,
	NoAnswer
}
