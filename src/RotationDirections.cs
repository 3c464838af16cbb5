using System;


	/// <summary>
	/// Rotation directions for `VirtualCameraRotationByGyro`.
	/// </summary>
[Serializable]

public enum RotationDirections {
	/// <summary>
	/// RotationDirections matches RotationDirection member for member.
	/// </summary>
	Clockwise,
	AntiClockwise
}
