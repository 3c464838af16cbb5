/*
 * Inspector inputs for building a move list from square names.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LogicChessTableMoveStructEdit
{
	public LogicChessPiece piece;
	public string moveString;
	public bool create;
}
