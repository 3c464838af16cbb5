/*
 * Moves one piece to one square, tinting the square when the color's alpha is above zero, and
 * keeps a "piece-square" label with '?' for unset parts.
 */
using UnityEngine;

[System.Serializable]
public class LogicChessTablePieceMoveStruct
{
	[HideInInspector]
	public string name;
	public LogicChessPiece piece;
	public LogicChessPosition step;

	public virtual void Move ()
	{
		Move(Color.clear);
	}

	public virtual void Move(Color stepColor)
	{
		if(piece && step){
			piece.SetPosition(step);

			if(stepColor.a > 0)
				step.SetColor(stepColor);
		}
	}

	public virtual void Update ()
	{
		name = string.Empty;

		if(piece)
			name += piece.name + "-";

		else
			name += "?" + "-";

		if(step)
			name += step.name;

		else
			name += "?";
	}

	public virtual bool IsMoveApply()
	{
		return piece.position == step;
	}
}
