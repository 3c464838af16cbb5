using System;


	/// <summary>A bábu típusok enumerációja.</summary>
[Serializable]

public enum LogicChessPieceType {
	/// <summary>
	/// LogicChessPieceType has Pawn as 0, so an unset piece reads as a pawn.
	/// </summary>
	Pawn,
	King,
	Queen,
	Rook,
	Bishop,
	Knight,
}
