using System;


	/// <summary>Lehetséges <see cref="QuizController"/> értékelési állapotok, amelyek közül az egyik
	/// <see cref="QuizController.RatingState"/> változóban jelenik meg.</summary>
[Serializable]

public enum QuizRating {
	/// <summary>
	/// QuizRating defaults to Right, not Pending, since Pending is last.
	/// </summary>
	Right,
	Wrong,
	Pending
}
