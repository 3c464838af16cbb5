/*
 * Keeps the roster of chess pieces for a board and runs batch operations across it, either from
 * inspector checkboxes polled in Update or from direct calls. Overloads that take a colour build a
 * subset of that colour's pieces and pass it to a Do* worker. UpdatePositions gathers each piece's
 * hit squares and non-pawn step squares into per-colour arrays, then marks each piece's danger
 * squares against the opposing colour's arrays, so those arrays are state shared between the two
 * passes. Pieces are placed by clearing every piece's position with ResetPositions, claiming
 * pieces one at a time through GetPiece, then calling ResetPieces to link squares back to pieces
 * and rebuild en passant flags.
 */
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

	/// <summary>
	/// Every piece this manager acts on. The batch methods index it directly, so each entry must be
	/// non-null.
	/// </summary>
	public LogicChessPiece[] pieces = new LogicChessPiece[0];

	/// <summary>
	/// Inspector trigger flags: one that is set true runs its batch operation on the next Update,
	/// which then sets it back to false.
	/// </summary>
	public bool updatePositions;

	public bool setHomePosition;

	public bool setBasePosition;

	public bool setKnockOutPosition;

	/// <summary>
	/// Multipliers that GetSelectColor applies to the RGB channels of selectColor for each side;
	/// alpha is left unchanged.
	/// </summary>
	public float blackTint = 0.4f;

	public float whiteTint = 1f;

	/// <summary>
	/// Handled in Update like the public trigger flags, but these two are not shown in the
	/// inspector.
	/// </summary>
	private bool getHomePosition;

	private bool getStandardPositions;

	private LogicChessPiece selectedPiece;

	/// <summary>
	/// Board square registry. It is used for the duplicate checks, the en passant reset and
	/// selection resets, so it must be found before any of those run.
	/// </summary>
	private LogicChessPositionManager positionManager;

	/// <summary>
	/// Deduplicated squares collected from the hit and step lists of every piece of one colour.
	/// DoUpdatePositions fills them, and its danger pass reads them.
	/// </summary>
	public LogicChessPosition[] whiteHitPositions = new LogicChessPosition[0];

	public LogicChessPosition[] blackHitPositions = new LogicChessPosition[0];

	public LogicChessPosition[] whiteStepPositions = new LogicChessPosition[0];

	public LogicChessPosition[] blackStepPositions = new LogicChessPosition[0];

	public virtual void Awake()
	{
		// Searches the scene only when no manager was assigned in the inspector.
		if (!positionManager)
		{
			positionManager = (LogicChessPositionManager)FindObjectOfType(typeof(LogicChessPositionManager));
		}
	}

	public virtual void Update()
	{
		// Flags are checked in a fixed order within one frame. If several are set together, the
		// home, base and knock-out calls run before the standard and home reads, and position
		// aggregation runs last on whatever lists the pieces then hold.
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
		LogicChessPiece[] allPieces = pieces;
		for (int index = 0; index < allPieces.Length; index++)
		{
			allPieces[index].SetHomePosition();
		}
	}

	public virtual void SetBasePosition()
	{
		LogicChessPiece[] allPieces = pieces;
		for (int index = 0; index < allPieces.Length; index++)
		{
			allPieces[index].SetBasePosition();
		}
	}

	public virtual void SetKnockOutPosition()
	{
		LogicChessPiece[] allPieces = pieces;
		for (int index = 0; index < allPieces.Length; index++)
		{
			allPieces[index].SetKnockOutPosition();
		}
	}

	public virtual void GetStandardPositions()
	{
		LogicChessPiece[] allPieces = pieces;
		for (int index = 0; index < allPieces.Length; index++)
		{
			allPieces[index].GetStandardPositions();
		}
	}

	public virtual void GetHomePosition()
	{
		LogicChessPiece[] allPieces = pieces;
		for (int index = 0; index < allPieces.Length; index++)
		{
			allPieces[index].GetHomePosition();
		}
	}

	public virtual void GetStepPositions()
	{
		DoGetStepPositions(pieces);
	}

	/// <summary>
	/// Builds the subset of pieces of the given colour, growing the array by one element per match,
	/// then processes only those pieces.
	/// </summary>
	public virtual void GetStepPositions(LogicChessPieceColor color)
	{
		LogicChessPiece[] _pieces = new LogicChessPiece[0];
		LogicChessPiece[] allPieces = pieces;
		for (int index = 0; index < allPieces.Length; index++)
		{
			if (allPieces[index].color == color)
			{
				// AddArrays returns a new concatenated array, so each match copies the subset
				// collected so far.
				_pieces = (LogicChessPiece[])RuntimeServices.AddArrays(typeof(LogicChessPiece), _pieces, new LogicChessPiece[1] { allPieces[index] });
			}
		}
		DoGetStepPositions(_pieces);
	}

	public virtual void DoGetStepPositions(LogicChessPiece[] _pieces)
	{
		LogicChessPiece[] givenPieces = _pieces;
		for (int index = 0; index < givenPieces.Length; index++)
		{
			givenPieces[index].GetStepPositions();
		}
	}

	/// <summary>
	/// Full refresh: empties all four aggregate arrays before refilling them from every piece, so
	/// squares from earlier calls cannot linger.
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
	/// Only the chosen colour's aggregates are emptied and refilled. The other colour's arrays keep
	/// their previous contents, and the danger pass still reads them, so they must already match
	/// the board.
	/// </summary>
	public virtual void UpdatePositions(LogicChessPieceColor color)
	{
		LogicChessPiece[] _pieces = new LogicChessPiece[0];
		// Any colour value other than White clears the black arrays.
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
		LogicChessPiece[] allPieces = pieces;
		for (int index = 0; index < allPieces.Length; index++)
		{
			if (allPieces[index].color == color)
			{
				_pieces = (LogicChessPiece[])RuntimeServices.AddArrays(typeof(LogicChessPiece), _pieces, new LogicChessPiece[1] { allPieces[index] });
			}
		}
		DoUpdatePositions(_pieces);
	}

	/// <summary>
	/// Works in two passes. The first pass adds each given piece's hit squares, plus its step
	/// squares for non-pawns, to its colour's arrays, skipping squares already present according to
	/// IsPositionInArray. The second pass runs over the full pieces array, not only the given ones,
	/// and rebuilds each piece's dangerPositions from the opposing colour's arrays.
	/// </summary>
	public virtual void DoUpdatePositions(LogicChessPiece[] _pieces)
	{
		LogicChessPosition logicChessPosition = null;
		LogicChessPiece[] givenPieces = _pieces;
		for (int index = 0; index < givenPieces.Length; index++)
		{
			// White pieces feed the white arrays; every other colour falls through to the black
			// branch below.
			if (givenPieces[index].color == LogicChessPieceColor.White)
			{
				IEnumerator enumerator = givenPieces[index].hitPositions.GetEnumerator();
				while (enumerator.MoveNext())
				{
					object current = enumerator.Current;
					// Elements that are not already a LogicChessPosition are converted by the Boo
					// runtime before the cast.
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
				// Pawn step squares are kept out of the step aggregates, so a pawn contributes
				// only its hit squares.
				if (givenPieces[index].type == LogicChessPieceType.Pawn)
				{
					continue;
				}
				IEnumerator enumerator2 = givenPieces[index].stepPositions.GetEnumerator();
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
			IEnumerator enumerator3 = givenPieces[index].hitPositions.GetEnumerator();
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
			if (givenPieces[index].type == LogicChessPieceType.Pawn)
			{
				continue;
			}
			IEnumerator enumerator4 = givenPieces[index].stepPositions.GetEnumerator();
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
		// Danger pass. For a white piece, a square is added through AddDangerPositions when it is
		// one of the piece's step squares found in blackHitPositions, one of its castling squares
		// found in blackStepPositions, or its own square found in either black array.
		LogicChessPiece[] allPieces = pieces;
		for (int i = 0; i < allPieces.Length; i++)
		{
			// Cleared first so danger squares never carry over from a previous call.
			allPieces[i].dangerPositions = new LogicChessPosition[0];
			if (allPieces[i].color == LogicChessPieceColor.White)
			{
				IEnumerator enumerator5 = allPieces[i].stepPositions.GetEnumerator();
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
						allPieces[i].AddDangerPositions(logicChessPosition);
					}
				}
				IEnumerator enumerator6 = allPieces[i].castlingPositions.GetEnumerator();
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
						allPieces[i].AddDangerPositions(logicChessPosition);
					}
				}
				// The bool conversion skips pieces whose position is unset.
				if ((bool)allPieces[i].position && positionManager.IsPositionInArray(allPieces[i].position, blackHitPositions))
				{
					allPieces[i].AddDangerPositions(allPieces[i].position);
				}
				// Step squares are checked a second time, against the black step array. A square
				// present in both black arrays is therefore passed to AddDangerPositions twice.
				IEnumerator enumerator7 = allPieces[i].stepPositions.GetEnumerator();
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
						allPieces[i].AddDangerPositions(logicChessPosition);
					}
				}
				if ((bool)allPieces[i].position && positionManager.IsPositionInArray(allPieces[i].position, blackStepPositions))
				{
					allPieces[i].AddDangerPositions(allPieces[i].position);
				}
				continue;
			}
			// Black pieces mirror the white branch, checked against the white arrays.
			IEnumerator enumerator8 = allPieces[i].stepPositions.GetEnumerator();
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
					allPieces[i].AddDangerPositions(logicChessPosition);
				}
			}
			IEnumerator enumerator9 = allPieces[i].castlingPositions.GetEnumerator();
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
					allPieces[i].AddDangerPositions(logicChessPosition);
				}
			}
			if ((bool)allPieces[i].position && positionManager.IsPositionInArray(allPieces[i].position, whiteHitPositions))
			{
				allPieces[i].AddDangerPositions(allPieces[i].position);
			}
			IEnumerator enumerator10 = allPieces[i].stepPositions.GetEnumerator();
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
					allPieces[i].AddDangerPositions(logicChessPosition);
				}
			}
			if ((bool)allPieces[i].position && positionManager.IsPositionInArray(allPieces[i].position, whiteStepPositions))
			{
				allPieces[i].AddDangerPositions(allPieces[i].position);
			}
		}
	}

	/// <summary>
	/// Unlinks every piece from its square. GetPiece only hands out pieces whose position is null,
	/// so call this before assigning pieces again.
	/// </summary>
	public virtual void ResetPositions()
	{
		LogicChessPiece[] allPieces = pieces;
		for (int index = 0; index < allPieces.Length; index++)
		{
			allPieces[index].position = null;
		}
	}

	/// <summary>
	/// Claims the first unplaced piece with matching colour and type, stores the square on it and
	/// returns it, or returns null when all such pieces are placed. Example: with two white rooks
	/// unplaced, two calls return them in array order and a third returns null. Only piece.position
	/// is set here; DoResetPieces sets the reverse link.
	/// </summary>
	public virtual LogicChessPiece GetPiece(LogicChessPieceColor color, LogicChessPieceType type, LogicChessPosition position)
	{
		LogicChessPiece result = null;
		LogicChessPiece[] allPieces = pieces;
		for (int index = 0; index < allPieces.Length; index++)
		{
			if (allPieces[index].color == color && allPieces[index].type == type && allPieces[index].position == null)
			{
				allPieces[index].position = position;
				result = allPieces[index];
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
		LogicChessPiece[] colorPieces = new LogicChessPiece[0];
		LogicChessPiece[] allPieces = pieces;
		foreach (LogicChessPiece logicChessPiece in allPieces)
		{
			if (logicChessPiece.color == color)
			{
				colorPieces = (LogicChessPiece[])RuntimeServices.AddArrays(typeof(LogicChessPiece), colorPieces, new LogicChessPiece[1] { logicChessPiece });
			}
		}
		DoResetPieces(colorPieces);
	}

	/// <summary>
	/// Every loop here runs over the full pieces array and all board squares. It first points each
	/// occupied square back at its piece, then clears en passant on every square. Finally, for each
	/// piece with a pawn double-step record, it marks the square behind that record when the
	/// piece's colour equals positionManager.currentColor, and otherwise the square in front.
	/// </summary>
	public virtual void DoResetPieces(LogicChessPiece[] _pieces)
	{
		int i;
		for (i = 0; i < pieces.Length; i++)
		{
			if ((bool)pieces[i].position)
			{
				pieces[i].position.piece = pieces[i];
			}
		}
		for (i = 0; i < positionManager.positions.Length; i++)
		{
			positionManager.positions[i].SetEnPassant(false);
		}
		for (i = 0; i < pieces.Length; i++)
		{
			// The record is tested through Unity's object-to-bool conversion, so a missing or
			// destroyed square counts as absent.
			if (!pieces[i].GetPawnDoubleStepPosition())
			{
				continue;
			}
			if (positionManager.currentColor == pieces[i].color)
			{
				pieces[i].GetPawnDoubleStepPosition().back.SetEnPassant(true);
			}
			else
			{
				pieces[i].GetPawnDoubleStepPosition().forward.SetEnPassant(true);
			}
		}
	}

	/// <summary>
	/// Clears the cached selection along with each piece's own state.
	/// </summary>
	public virtual void ResetState()
	{
		selectedPiece = null;
		int i;
		for (i = 0; i < pieces.Length; i++)
		{
			pieces[i].ResetState();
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
	/// The shorter overloads default highLight to 0 and doResetPositions to true. With _selected
	/// true, only _piece is selected and every other piece is deselected; with false, all pieces
	/// are deselected. selectedPiece is then read back as the first piece in array order whose
	/// state reports selected, or null.
	/// </summary>
	public virtual void SetPieceSelected(LogicChessPiece _piece, bool _selected, int highLight, bool doResetPositions)
	{
		if (doResetPositions)
		{
			// Calls the position manager's ResetPositions first unless the caller opts out.
			positionManager.ResetPositions();
		}
		int i;
		for (i = 0; i < pieces.Length; i++)
		{
			if (_selected)
			{
				if (pieces[i] == _piece)
				{
					pieces[i].SetSelected(true, highLight);
				}
				else
				{
					pieces[i].SetSelected(false, highLight);
				}
			}
			else
			{
				pieces[i].SetSelected(false, highLight);
			}
		}
		selectedPiece = null;
		for (i = 0; i < pieces.Length; i++)
		{
			if (pieces[i].state.selected)
			{
				selectedPiece = pieces[i];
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
		int i;
		for (i = 0; i < pieces.Length; i++)
		{
			pieces[i].Hide();
		}
	}

	/// <summary>
	/// For each piece of the colour that holds a pawn double-step record, empties that square's
	/// piece link before discarding the record, because the record is the only way to reach that
	/// square.
	/// </summary>
	public virtual void ClearPawnDoubleStepPosition(LogicChessPieceColor color)
	{
		int i;
		for (i = 0; i < pieces.Length; i++)
		{
			if (pieces[i].GetPawnDoubleStepPosition() != null && pieces[i].color == color)
			{
				pieces[i].GetPawnDoubleStepPosition().piece = null;
				pieces[i].ResetPawnDoubleStepPosition();
			}
		}
	}

	/// <summary>
	/// Scales the RGB channels by the side's tint and keeps alpha. Example: selectColor (0, 1, 0,
	/// 1) with blackTint 0.4 gives (0, 0.4, 0, 1), and whiteTint 1 leaves it unchanged. Any other
	/// colour value returns default(Color), with every component zero.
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
