using System;


	/// <summary>Lehetséges <see cref="QuizController"/> értékelési állapotok, amelyek közül az egyik
	/// <see cref="QuizController.RatingState"/> változóban jelenik meg.</summary>
[Serializable]

public enum Rating {
	/// <summary>
	/// Rating has no pending state, so its default is Right.
	/// </summary>
	Right,
	Wrong
}
