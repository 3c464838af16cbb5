using System;


	/// <summary>Vízszintes igazítási lehetőségek.</summary>
[Serializable]

public enum JoystickHorizontalAlign {
	/// <summary>
	/// JoystickHorizontalAlign has explicit values 0 to 2, so serialized data keeps its meaning
	/// even if members are reordered.
	/// </summary>
	Left = 0,
	Center = 1,
	Right = 2
}
