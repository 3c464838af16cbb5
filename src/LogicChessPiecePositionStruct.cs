/*
 * Pairs a piece with either a board square or a no-position type, and builds a readable name from
 * whichever pair the constructor received.
 */
using UnityEngine;
using System;

[Serializable]
public class LogicChessPiecePositionStruct
{
	[HideInInspector]
	public string name;
	public LogicChessPiece piece;
	public LogicChessPosition position;
	public LogicChessPieceNoPositionType noPositionType;
	public bool hidden;
	public bool highlight;
	
	public LogicChessPiecePositionStruct(LogicChessPiece _piece, LogicChessPosition _position)
	{
		piece = _piece;
		position = _position;
		// A null piece or square shows as "?", so a name is always built, for example "? - "
		// followed by the square's name.
		name = (!piece ? "?" : piece.name) + " - " + (!position ? "?" : position.name);
	}
	
	public LogicChessPiecePositionStruct(LogicChessPiece _piece, LogicChessPieceNoPositionType _noPositionType)
	{
		piece = _piece;
		noPositionType = _noPositionType;
		name = (!piece ? "?" : piece.name) + " - " + noPositionType;
	}
}
