using System;


	/// <summary>
	/// Enumerátor a zoom módszerekhez.
	/// </summary>
[Serializable]

public enum ZoomMethod {
	/// <summary>
	/// ZoomMethod defaults to Position.
	/// </summary>
	Position,
	FieldOfView,
	Orthographic
}
