using System;


	/// <summary>A két bábu szín lehetőség enumerációja.</summary>
[Serializable]

public enum LogicChessPieceColor {
	/// <summary>
	/// LogicChessPieceColor has only two values, so the default is White.
	/// </summary>
	White,
	Black
}
