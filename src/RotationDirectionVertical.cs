using System;


	/// <summary>
	/// Függőleges irány enumerátor.
	/// </summary>
[Serializable]

public enum RotationDirectionVertical {
	/// <summary>
	/// RotationDirectionVertical has None as its default.
	/// </summary>
	None,
	Up,
	Down
}
