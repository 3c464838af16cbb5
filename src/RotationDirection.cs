using System;


	/// <summary>Rotation direction specifiers.</summary>
[Serializable]

public enum RotationDirection {
	/// <summary>
	/// RotationDirection defaults to Clockwise.
	/// </summary>
	Clockwise,
	AntiClockwise
}
