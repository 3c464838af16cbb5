using System;


	/// <summary>
	/// Enumerates the visual states of a <see cref="TextGame"/> button, when the player
	/// have a mistake or so.
	/// </summary>
[Serializable]

public enum TextGameButtonState {
	/// <summary>
	/// TextGameButtonState has None as its default.
	/// </summary>
	None,
	Selected,
	Wrong
}
