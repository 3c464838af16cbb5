using System;


	/// <summary>Függőleges igazítási lehetőségeket valósítja meg.</summary>
[Serializable]

public enum JoystickVerticalAlign {
	/// <summary>
	/// JoystickVerticalAlign has no None member, so its default value is Top.
	/// </summary>
	Top,
	Center,
	Bottom
}
