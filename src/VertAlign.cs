using System;


	/// <summary>A függőleges igazítási lehetőségeket adja meg.</summary>
[Serializable]

public enum VertAlign {
	/// <summary>
	/// VertAlign keeps None last, so Top is 0.
	/// </summary>
	Top,
	Center,
	Bottom,
	None
}
