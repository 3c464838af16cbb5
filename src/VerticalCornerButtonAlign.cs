using System;


	/// <summary>Függőleges igazítási lehetőségek.</summary>
[Serializable]

public enum VerticalCornerButtonAlign {
	/// <summary>
	/// VerticalCornerButtonAlign defaults to Top.
	/// </summary>
	Top,
	Center,
	Bottom
}
