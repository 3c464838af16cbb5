using System;


	/// <summary>Függőleges igazítási lehetőségek.</summary>
[Serializable]

public enum VerticalAlign {
	/// <summary>
	/// VerticalAlign matches VertAlign member for member.
	/// </summary>
	Top,
	Center,
	Bottom,
	None
}
