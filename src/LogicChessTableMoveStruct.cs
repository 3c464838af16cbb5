/*
 * One step of a scripted sequence: piece moves applied together, with a delay used by timed
 * playback. IsMoveApply is true only when every piece sits on its target, and also when the step
 * is empty.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LogicChessTableMoveStruct
{
	[HideInInspector]
	public string name;
	public float delay;
	public LogicChessTablePieceMoveStruct[] pieceMoves = new LogicChessTablePieceMoveStruct[0];

	public virtual void Update ()
	{
		name = string.Empty;

		foreach(LogicChessTablePieceMoveStruct pieceMove in pieceMoves){
			pieceMove.Update();
			name += pieceMove.name + " | ";
		}
	}
	
	public virtual void Move ()
	{
		Move(Color.clear);
	}

	public virtual void Move(Color stepColor)
	{
		foreach(LogicChessTablePieceMoveStruct pieceMove in pieceMoves)
			pieceMove.Move(stepColor);
	}

	public virtual bool IsMoveApply()
	{
		foreach(LogicChessTablePieceMoveStruct pieceMove in pieceMoves)
			if(!pieceMove.IsMoveApply())
				return false;

		return true;
	}
}
