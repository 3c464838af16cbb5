using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class LogicChessPieceManager : MonoBehaviour
{
	public float pieceSize = 1f;

	public Color selectColor = Color.green;

	public Color knockOutColor = Color.red;

	public Color baseColor = Color.blue;

	public Color positionColor = Color.gray;

	public LogicChessPiece[] pieces = new LogicChessPiece[0];

	public bool updatePositions;

	public bool setHomePosition;

	public bool setBasePosition;

	public bool setKnockOutPosition;

	public float blackTint = 0.4f;

	public float whiteTint = 1f;

	private bool getHomePosition;

	private bool getStandardPositions;

	private LogicChessPiece selectedPiece;

	private LogicChessPositionManager positionManager;

	public LogicChessPosition[] whiteHitPositions = new LogicChessPosition[0];

	public LogicChessPosition[] blackHitPositions = new LogicChessPosition[0];

	public LogicChessPosition[] whiteStepPositions = new LogicChessPosition[0];

	public LogicChessPosition[] blackStepPositions = new LogicChessPosition[0];

	public virtual void Awake()
	{
		if (!positionManager)
		{
			positionManager = (LogicChessPositionManager)FindObjectOfType(typeof(LogicChessPositionManager));
		}
	}

	/// <summary>
	/// Inspector checkboxes act as one-shot commands. Each runs once and clears itself, and the
	/// fixed order means setters run before getters and the position refresh runs last in the same
	/// frame.
	/// </summary>
	public virtual void Update()
	{
		if (setHomePosition)
		{
			SetHomePosition();
			setHomePosition = false;
		}
		if (setBasePosition)
		{
			SetBasePosition();
			setBasePosition = false;
		}
		if (setKnockOutPosition)
		{
			SetKnockOutPosition();
			setKnockOutPosition = false;
		}
		if (getStandardPositions)
		{
			GetStandardPositions();
			getStandardPositions = false;
		}
		if (getHomePosition)
		{
			GetHomePosition();
			getHomePosition = false;
		}
		if (updatePositions)
		{
			UpdatePositions();
			updatePositions = false;
		}
	}

	public virtual void SetHomePosition()
	{
		LogicChessPiece[] array = pieces;
		for (int index = 0; index < array.Length; index++)
		{
			array[index].SetHomePosition();
		}
	}

	public virtual void SetBasePosition()
	{
		LogicChessPiece[] array = pieces;
		for (int index = 0; index < array.Length; index++)
		{
			array[index].SetBasePosition();
		}
	}

	public virtual void SetKnockOutPosition()
	{
		LogicChessPiece[] array = pieces;
		for (int index = 0; index < array.Length; index++)
		{
			array[index].SetKnockOutPosition();
		}
	}

	public virtual void GetStandardPositions()
	{
		LogicChessPiece[] array = pieces;
		for (int index = 0; index < array.Length; index++)
		{
			array[index].GetStandardPositions();
		}
	}

	public virtual void GetHomePosition()
	{
		LogicChessPiece[] array = pieces;
		for (int index = 0; index < array.Length; index++)
		{
			array[index].GetHomePosition();
		}
	}

	public virtual void GetStepPositions()
	{
		DoGetStepPositions(pieces);
	}

	/// <summary>
	/// Builds a filtered copy of the pieces, one append at a time, so the cost grows with the
	/// square of the number of matching pieces.
	/// </summary>
	public virtual void GetStepPositions(LogicChessPieceColor color)
	{
		LogicChessPiece[] _pieces = new LogicChessPiece[0];
		LogicChessPiece[] array = pieces;
		for (int index = 0; index < array.Length; index++)
		{
			if (array[index].color == color)
			{
				_pieces = (LogicChessPiece[])RuntimeServices.AddArrays(typeof(LogicChessPiece), _pieces, new LogicChessPiece[1] { array[index] });
			}
		}
		DoGetStepPositions(_pieces);
	}

	public virtual void DoGetStepPositions(LogicChessPiece[] _pieces)
	{
		LogicChessPiece[] array = _pieces;
		for (int index = 0; index < array.Length; index++)
		{
			array[index].GetStepPositions();
		}
	}

	/// <summary>
	/// All four aggregate lists are cleared before rebuilding, because DoUpdatePositions only
	/// appends to them.
	/// </summary>
	public virtual void UpdatePositions()
	{
		whiteHitPositions = new LogicChessPosition[0];
		whiteStepPositions = new LogicChessPosition[0];
		blackHitPositions = new LogicChessPosition[0];
		blackStepPositions = new LogicChessPosition[0];
		DoUpdatePositions(pieces);
	}

	/// <summary>
	/// Only this colour's lists are cleared and rebuilt. The opposite side's lists keep their
	/// earlier contents, which are then used to mark danger.
	/// </summary>
	public virtual void UpdatePositions(LogicChessPieceColor color)
	{
		LogicChessPiece[] _pieces = new LogicChessPiece[0];
		if (color == LogicChessPieceColor.White)
		{
			whiteHitPositions = new LogicChessPosition[0];
			whiteStepPositions = new LogicChessPosition[0];
		}
		else
		{
			blackHitPositions = new LogicChessPosition[0];
			blackStepPositions = new LogicChessPosition[0];
		}
		LogicChessPiece[] array = pieces;
		for (int index = 0; index < array.Length; index++)
		{
			if (array[index].color == color)
			{
				_pieces = (LogicChessPiece[])RuntimeServices.AddArrays(typeof(LogicChessPiece), _pieces, new LogicChessPiece[1] { array[index] });
			}
		}
		DoUpdatePositions(_pieces);
	}

	public virtual void DoUpdatePositions(LogicChessPiece[] _pieces)
	{
		LogicChessPosition logicChessPosition = null;
		LogicChessPiece[] array = _pieces;
		for (int index = 0; index < array.Length; index++)
		{
			if (array[index].color == LogicChessPieceColor.White)
			{
				// Hit squares are gathered for every piece, pawns included, so a pawn's diagonal
				// attacks count toward the side's threatened squares.
				IEnumerator enumerator = array[index].hitPositions.GetEnumerator();
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					if (!(current is LogicChessPosition))
					{
						current = RuntimeServices.Coerce(current, typeof(LogicChessPosition));
					}
					logicChessPosition = (LogicChessPosition)current;
					if (!positionManager.IsPositionInArray(logicChessPosition, whiteHitPositions))
					{
						whiteHitPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), whiteHitPositions, new LogicChessPosition[1] { logicChessPosition });
					}
				}
				// Pawns skip the step list here, because a pawn's straight step cannot capture and
				// so never threatens the square it moves onto.
				if (array[index].type == LogicChessPieceType.Pawn)
				{
					continue;
				}
				IEnumerator enumerator2 = array[index].stepPositions.GetEnumerator();
				while (enumerator2.MoveNext())
				{
					object current2 = enumerator2.Current;
					if (!(current2 is LogicChessPosition))
					{
						current2 = RuntimeServices.Coerce(current2, typeof(LogicChessPosition));
					}
					logicChessPosition = (LogicChessPosition)current2;
					if (!positionManager.IsPositionInArray(logicChessPosition, whiteStepPositions))
					{
						whiteStepPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), whiteStepPositions, new LogicChessPosition[1] { logicChessPosition });
					}
				}
				continue;
			}
			IEnumerator enumerator3 = array[index].hitPositions.GetEnumerator();
			while (enumerator3.MoveNext())
			{
				object current3 = enumerator3.Current;
				if (!(current3 is LogicChessPosition))
				{
					current3 = RuntimeServices.Coerce(current3, typeof(LogicChessPosition));
				}
				logicChessPosition = (LogicChessPosition)current3;
				if (!positionManager.IsPositionInArray(logicChessPosition, blackHitPositions))
				{
					blackHitPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), blackHitPositions, new LogicChessPosition[1] { logicChessPosition });
				}
			}
			if (array[index].type == LogicChessPieceType.Pawn)
			{
				continue;
			}
			IEnumerator enumerator4 = array[index].stepPositions.GetEnumerator();
			while (enumerator4.MoveNext())
			{
				object current4 = enumerator4.Current;
				if (!(current4 is LogicChessPosition))
				{
					current4 = RuntimeServices.Coerce(current4, typeof(LogicChessPosition));
				}
				logicChessPosition = (LogicChessPosition)current4;
				if (!positionManager.IsPositionInArray(logicChessPosition, blackStepPositions))
				{
					blackStepPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), blackStepPositions, new LogicChessPosition[1] { logicChessPosition });
				}
			}
		}
		// This second pass runs over all pieces, not only the filtered ones, and reads whichever
		// side's lists already exist. After UpdatePositions(color), the other side's lists still
		// hold their earlier values.
		LogicChessPiece[] array2 = pieces;
		for (int i = 0; i < array2.Length; i++)
		{
			// The danger list is rebuilt from empty on every call, so a square that stops being
			// threatened drops out.
			array2[i].dangerPositions = new LogicChessPosition[0];
			if (array2[i].color == LogicChessPieceColor.White)
			{
				IEnumerator enumerator5 = array2[i].stepPositions.GetEnumerator();
				while (enumerator5.MoveNext())
				{
					object current5 = enumerator5.Current;
					if (!(current5 is LogicChessPosition))
					{
						current5 = RuntimeServices.Coerce(current5, typeof(LogicChessPosition));
					}
					logicChessPosition = (LogicChessPosition)current5;
					if (positionManager.IsPositionInArray(logicChessPosition, blackHitPositions))
					{
						array2[i].AddDangerPositions(logicChessPosition);
					}
				}
				// Castling squares are tested against the enemy's step squares rather than hit
				// squares, so pawns take no part in this test.
				IEnumerator enumerator6 = array2[i].castlingPositions.GetEnumerator();
				while (enumerator6.MoveNext())
				{
					object current6 = enumerator6.Current;
					if (!(current6 is LogicChessPosition))
					{
						current6 = RuntimeServices.Coerce(current6, typeof(LogicChessPosition));
					}
					logicChessPosition = (LogicChessPosition)current6;
					if (positionManager.IsPositionInArray(logicChessPosition, blackStepPositions))
					{
						array2[i].AddDangerPositions(logicChessPosition);
					}
				}
				if ((bool)array2[i].position && positionManager.IsPositionInArray(array2[i].position, blackHitPositions))
				{
					array2[i].AddDangerPositions(array2[i].position);
				}
				// This second walk over the step squares can add a square that the hit test above
				// has already added. Duplicates are left to AddDangerPositions.
				IEnumerator enumerator7 = array2[i].stepPositions.GetEnumerator();
				while (enumerator7.MoveNext())
				{
					object current7 = enumerator7.Current;
					if (!(current7 is LogicChessPosition))
					{
						current7 = RuntimeServices.Coerce(current7, typeof(LogicChessPosition));
					}
					logicChessPosition = (LogicChessPosition)current7;
					if (positionManager.IsPositionInArray(logicChessPosition, blackStepPositions))
					{
						array2[i].AddDangerPositions(logicChessPosition);
					}
				}
				if ((bool)array2[i].position && positionManager.IsPositionInArray(array2[i].position, blackStepPositions))
				{
					array2[i].AddDangerPositions(array2[i].position);
				}
				continue;
			}
			IEnumerator enumerator8 = array2[i].stepPositions.GetEnumerator();
			while (enumerator8.MoveNext())
			{
				object current8 = enumerator8.Current;
				if (!(current8 is LogicChessPosition))
				{
					current8 = RuntimeServices.Coerce(current8, typeof(LogicChessPosition));
				}
				logicChessPosition = (LogicChessPosition)current8;
				if (positionManager.IsPositionInArray(logicChessPosition, whiteHitPositions))
				{
					array2[i].AddDangerPositions(logicChessPosition);
				}
			}
			IEnumerator enumerator9 = array2[i].castlingPositions.GetEnumerator();
			while (enumerator9.MoveNext())
			{
				object current9 = enumerator9.Current;
				if (!(current9 is LogicChessPosition))
				{
					current9 = RuntimeServices.Coerce(current9, typeof(LogicChessPosition));
				}
				logicChessPosition = (LogicChessPosition)current9;
				if (positionManager.IsPositionInArray(logicChessPosition, whiteStepPositions))
				{
					array2[i].AddDangerPositions(logicChessPosition);
				}
			}
			if ((bool)array2[i].position && positionManager.IsPositionInArray(array2[i].position, whiteHitPositions))
			{
				array2[i].AddDangerPositions(array2[i].position);
			}
			IEnumerator enumerator10 = array2[i].stepPositions.GetEnumerator();
			while (enumerator10.MoveNext())
			{
				object current10 = enumerator10.Current;
				if (!(current10 is LogicChessPosition))
				{
					current10 = RuntimeServices.Coerce(current10, typeof(LogicChessPosition));
				}
				logicChessPosition = (LogicChessPosition)current10;
				if (positionManager.IsPositionInArray(logicChessPosition, whiteStepPositions))
				{
					array2[i].AddDangerPositions(logicChessPosition);
				}
			}
			if ((bool)array2[i].position && positionManager.IsPositionInArray(array2[i].position, whiteStepPositions))
			{
				array2[i].AddDangerPositions(array2[i].position);
			}
		}
	}

	public virtual void ResetPositions()
	{
		LogicChessPiece[] array = pieces;
		for (int index = 0; index < array.Length; index++)
		{
			array[index].position = null;
		}
	}

	/// <summary>
	/// Hands out the first matching piece that has no square yet and binds it to the given square.
	/// Calling ResetPositions first lets a board layout be assigned piece by piece. Returns null
	/// once every matching piece is already placed.
	/// </summary>
	public virtual LogicChessPiece GetPiece(LogicChessPieceColor color, LogicChessPieceType type, LogicChessPosition position)
	{
		LogicChessPiece result = null;
		LogicChessPiece[] array = pieces;
		for (int index = 0; index < array.Length; index++)
		{
			if (array[index].color == color && array[index].type == type && array[index].position == null)
			{
				array[index].position = position;
				result = array[index];
				break;
			}
		}
		return result;
	}

	public virtual void ResetPieces()
	{
		DoResetPieces(pieces);
	}

	public virtual void ResetPieces(LogicChessPieceColor color)
	{
		LogicChessPiece[] array = new LogicChessPiece[0];
		LogicChessPiece[] array2 = pieces;
		foreach (LogicChessPiece logicChessPiece in array2)
		{
			if (logicChessPiece.color == color)
			{
				array = (LogicChessPiece[])RuntimeServices.AddArrays(typeof(LogicChessPiece), array, new LogicChessPiece[1] { logicChessPiece });
			}
		}
		DoResetPieces(array);
	}

	/// <summary>
	/// The argument is not read. Every piece is relinked to its square, and en passant flags are
	/// recomputed for the whole board.
	/// </summary>
	public virtual void DoResetPieces(LogicChessPiece[] _pieces)
	{
		int result;
		for (result = 0; result < pieces.Length; result++)
		{
			if ((bool)pieces[result].position)
			{
				pieces[result].position.piece = pieces[result];
			}
		}
		// Every square's en passant flag is cleared before the flags are set again, so only the
		// current double-step pawns leave a mark.
		for (result = 0; result < positionManager.positions.Length; result++)
		{
			positionManager.positions[result].SetEnPassant(false);
		}
		for (result = 0; result < pieces.Length; result++)
		{
			if (!pieces[result].GetPawnDoubleStepPosition())
			{
				continue;
			}
			// The flag goes on the square behind or in front of the pawn's double-step square,
			// depending on whether that pawn's colour is the current colour.
			if (positionManager.currentColor == pieces[result].color)
			{
				pieces[result].GetPawnDoubleStepPosition().back.SetEnPassant(true);
			}
			else
			{
				pieces[result].GetPawnDoubleStepPosition().forward.SetEnPassant(true);
			}
		}
	}

	public virtual void ResetState()
	{
		selectedPiece = null;
		int result;
		for (result = 0; result < pieces.Length; result++)
		{
			pieces[result].ResetState();
		}
	}

	public virtual void SetPieceSelected(LogicChessPiece _piece, bool _selected)
	{
		SetPieceSelected(_piece, _selected, 0);
	}

	public virtual void SetPieceSelected(LogicChessPiece _piece, bool _selected, int highLight)
	{
		SetPieceSelected(_piece, _selected, highLight, true);
	}

	/// <summary>
	/// With _selected false, every piece is deselected. Afterwards selectedPiece is taken from each
	/// piece's own state, so it ends up as the first piece that reports itself as selected.
	/// </summary>
	public virtual void SetPieceSelected(LogicChessPiece _piece, bool _selected, int highLight, bool doResetPositions)
	{
		if (doResetPositions)
		{
			positionManager.ResetPositions();
		}
		int result;
		for (result = 0; result < pieces.Length; result++)
		{
			if (_selected)
			{
				if (pieces[result] == _piece)
				{
					pieces[result].SetSelected(true, highLight);
				}
				else
				{
					pieces[result].SetSelected(false, highLight);
				}
			}
			else
			{
				pieces[result].SetSelected(false, highLight);
			}
		}
		selectedPiece = null;
		for (result = 0; result < pieces.Length; result++)
		{
			if (pieces[result].state.selected)
			{
				selectedPiece = pieces[result];
				break;
			}
		}
	}

	public virtual LogicChessPiece GetSelectedPiece()
	{
		return selectedPiece;
	}

	public virtual void HidePieces()
	{
		int result;
		for (result = 0; result < pieces.Length; result++)
		{
			pieces[result].Hide();
		}
	}

	/// <summary>
	/// The square's piece link is cleared before the pawn forgets its double-step square, because
	/// the square can no longer be reached once that reference is reset.
	/// </summary>
	public virtual void ClearPawnDoubleStepPosition(LogicChessPieceColor color)
	{
		int result;
		for (result = 0; result < pieces.Length; result++)
		{
			if (pieces[result].GetPawnDoubleStepPosition() != null && pieces[result].color == color)
			{
				pieces[result].GetPawnDoubleStepPosition().piece = null;
				pieces[result].ResetPawnDoubleStepPosition();
			}
		}
	}

	/// <summary>
	/// The select colour's RGB is scaled by the side's tint while alpha is kept. For example, green
	/// (0,1,0) with blackTint 0.4 gives (0,0.4,0). Any colour that is neither White nor Black gets
	/// the default all-zero Color.
	/// </summary>
	public virtual Color GetSelectColor(LogicChessPieceColor color)
	{
		Color result = default(Color);
		if (color == LogicChessPieceColor.White)
		{
			result = new Color(selectColor.r * whiteTint, selectColor.g * whiteTint, selectColor.b * whiteTint, selectColor.a);
		}
		else if (color == LogicChessPieceColor.Black)
		{
			result = new Color(selectColor.r * blackTint, selectColor.g * blackTint, selectColor.b * blackTint, selectColor.a);
		}
		return result;
	}

	public virtual void Main()
	{
	}
}
