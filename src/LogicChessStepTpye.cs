using System;


	/// <summary>
	/// A 'Lépj!' játékmódban előforduló lépések típusait
	/// írják le a feladvány megválasztásához.
	/// </summary>
[Serializable]

public enum LogicChessStepTpye {
	/// <summary>
	/// LogicChessStepTpye lists the piece types in the same order as LogicChessPieceType, then adds
	/// Sanc and None after them.
	/// </summary>
	Pawn,
	King,
	Queen,
	Rook,
	Bishop,
	Knight,
	Sanc,
	None
}
