using System;


	/// <summary>A vízszintes igazítási lehetőségek enumerálása.</summary>
[Serializable]

public enum WindowHorizontalAlign {
	/// <summary>
	/// WindowHorizontalAlign defaults to Left.
	/// </summary>
	Left,
	Center,
	Right
}
