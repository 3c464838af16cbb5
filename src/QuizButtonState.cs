using System;


	/// <summary>
	/// Represents the <see cref="QuizDefaultHandler"/> and it's compatible quiz classes button states.
	/// </summary>
[Serializable]

public enum QuizButtonState {
	/// <summary>
	/// QuizButtonState has None as its default.
	/// </summary>
	None,
	Waiting,
	Correct,
	Wrong,
	Next,
	Evaluate
}
