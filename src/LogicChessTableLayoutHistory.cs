/*
 * Wraps an array of piece-position pairs, created empty so it starts non-null.
 */
using UnityEngine;
using System;

[Serializable]
public class LogicChessTableLayoutHistory
{
	public LogicChessPiecePositionStruct[] piecePositions;
	
	public LogicChessTableLayoutHistory()
	{
		piecePositions = new LogicChessPiecePositionStruct[0];
	}
}
