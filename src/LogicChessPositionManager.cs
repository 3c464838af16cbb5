/*
 * Collects the board's square components from child transforms, links each square to its
 * neighbours by index arithmetic, and walks those links to list the squares a piece can reach.
 * GetPositions must run first, normally in edit mode through the getPositions toggle, because
 * every neighbour link comes from a square's index in the positions array. UpdateDirections
 * re-links all squares for one side so that forward points away from that side, and the direction
 * queries read those links together with each square's current piece. UpdateBoard sequences
 * re-linking, clearing square occupancy and the piece manager's step collection for both sides.
 */
using UnityEngine;
using System;
using Runtime = Boo.Lang.Runtime;

[Serializable]
[ExecuteInEditMode]
public class LogicChessPositionManager : MonoBehaviour
{
	/// <summary>
	/// Works as an inspector toggle: in edit mode, setting it runs GetPositions once on the next
	/// Update and then clears it.
	/// </summary>
	public bool getPositions;
	public LogicChessPieceColor currentColor;
	public float positionSize = 1f;
	public Color positionBaseColor = Color.white;
	public Color positionStepColor = Color.green;
	public Color positionHitColor = Color.red;
	public Color positionDangerColor = Color.yellow;
	public Color positionCastlingColor = Color.blue;
	public Color wrongStepColor = Color.red;
	public float flashSpeed = 1f;
	public LogicChessPosition[] positions = new LogicChessPosition[0];
	/// <summary>
	/// A child transform whose name contains one of these letters and one of these digits is
	/// treated as a square candidate.
	/// </summary>
	string[] letters = new string[]{ "a", "b", "c", "d", "e", "f", "g", "h" };
	string[] numbers = new string[]{ "1", "2", "3", "4", "5", "6", "7", "8" };
	/// <summary>
	/// Looked up in Awake when not already assigned; UpdateBoard calls it without a null check.
	/// </summary>
	LogicChessPieceManager pieceManager;
	public Vector3 whiteForward = Vector3.forward;
	
	public void Awake()
	{
		if (!pieceManager) pieceManager = (LogicChessPieceManager) FindObjectOfType (typeof(LogicChessPieceManager));
	}
	
	public void Update()
	{
		// Does nothing in play mode, so the array collected in the editor is used as it is at
		// runtime.
		if (Application.isPlaying) return;
		if (getPositions)
		{
			GetPositions();
			getPositions = false;
		}
	}
	
	public virtual void GetPositions()
	{
		// Rebuilds from scratch. The resulting order follows child traversal, and the index
		// arithmetic reads it as groups of eight consecutive squares running forward, with a step
		// of eight moving sideways.
		positions = new LogicChessPosition[0];
		foreach (Transform transform in GetComponentsInChildren(typeof(Transform)))
		{
			for(int i = 0; i < letters.Length; i++)
			{
				for(int n = 0; n < numbers.Length; n++)
				{
					// This is a substring match, so a transform whose name matches several
					// letter-digit pairs is appended once per pair.
					if (transform.name.Contains(letters[i]) && transform.name.Contains(numbers[n]))
					{
						LogicChessPosition position = (LogicChessPosition) transform.GetComponent(typeof(LogicChessPosition));
						// Appending builds a new array each time.
						if (position) positions = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), positions, new LogicChessPosition[]{position});
					}
				}
			}
		}
	}
	
	public virtual void UpdateDirections()
	{
		UpdateDirections(currentColor);
	}
	
	public virtual void UpdateDirections(LogicChessPieceColor _currentColor)
	{
		// Stores the side so the parameterless overloads of UpdateDirections and UpdateBoard reuse
		// it.
		currentColor = _currentColor;
		for (int i = 0; i < positions.Length; i++)
		{
			UpdateDirection(positions[i], currentColor);
		}
	}
	
	/// <summary>
	/// Linear search using Unity's object equality; returns -1 when the square is not in the array.
	/// </summary>
	public virtual int GetPositionIndex(LogicChessPosition position)
	{
		for (int i = 0; i < positions.Length; i++)
		{
			if (positions[i] == position)
			{
				return i;
			}
		}
		return -1;
	}
	
	public virtual void UpdateDirection(LogicChessPosition position, LogicChessPieceColor color)
	{
		int positionIndex = GetPositionIndex(position);
		// White uses +1 along the group and +8 across; black negates both, so every link is
		// mirrored for the other side.
		int back = 1;
		int left = 8;
		if (color == LogicChessPieceColor.White)
		{
			back = 1;
			left = 8;
		}
		else
		{
			back = -1;
			left = -8;
		}
		
		// For white at index 9 the assignments below give forward 10, back 8, left 1, right 17,
		// forwardLeft 2, forwardRight 18, backLeft 0 and backRight 16. For black at index 9 every
		// offset flips, so forward becomes 8.
		int forward = positionIndex + back;
		int right = positionIndex - back;
		int forwardLeft = positionIndex - left;
		int forwardRight = positionIndex + left;
		int forwardLeftLeft = positionIndex - left + back;
		int forwardLeftRight = positionIndex + left + back;
		int forwardRightLeft = positionIndex - left - back;
		int forwardRightRight = positionIndex + left - back;

		// Drops any candidate more than one column or row away in an 8-wide grid, which is how
		// stepping off an edge is caught. At index 7, forward 8 lands on column 0 of the next row
		// and is dropped. An index outside the array can still pass here; GetPositionByIndex then
		// turns it into null.
		if (!IsNear(positionIndex, forward)) forward = -1;
		if (!IsNear(positionIndex, right)) right = -1;
		if (!IsNear(positionIndex, forwardLeft)) forwardLeft = -1;
		if (!IsNear(positionIndex, forwardRight)) forwardRight = -1;
		if (!IsNear(positionIndex, forwardLeftLeft)) forwardLeftLeft = -1;
		if (!IsNear(positionIndex, forwardLeftRight)) forwardLeftRight = -1;
		if (!IsNear(positionIndex, forwardRightLeft)) forwardRightLeft = -1;
		if (!IsNear(positionIndex, forwardRightRight)) forwardRightRight = -1;
		
		position.forward = GetPositionByIndex(forward);
		position.back = GetPositionByIndex(right);
		position.left = GetPositionByIndex(forwardLeft);
		position.right = GetPositionByIndex(forwardRight);
		position.forwardLeft = GetPositionByIndex(forwardLeftLeft);
		position.forwardRight = GetPositionByIndex(forwardLeftRight);
		position.backLeft = GetPositionByIndex(forwardRightLeft);
		position.backRight = GetPositionByIndex(forwardRightRight);
	}
	
	public virtual void ResetPositions()
	{
		for (int i = 0; i < positions.Length; i++)
		{
			positions[i].Reset();
		}
	}
	
	public virtual void ResetPieces()
	{
		// Clears only the square-to-piece references; the piece objects are not touched here.
		for (int i = 0; i < positions.Length; i++)
		{
			positions[i].piece = null;
		}
	}
	
	public virtual bool IsNear(int index1, int index2)
	{	
		// Column is the index modulo 8 and row is the floored quotient. In C# a negative index
		// keeps a negative remainder, so -1 gives column -1 and row -1 and still counts as near
		// index 0.
		int x1 = index1 %8;
		int y1 = (int) Mathf.Floor(((float) index1) / 8);
		int x2 = index2 %8;
		int y2 = (int) Mathf.Floor(((float) index2) / 8);
		
		if (Mathf.Abs(x1 - x2) > 1) return false;
		if (Mathf.Abs(y1 - y2) > 1) return false;
		return true;
	}
	
	public virtual LogicChessPosition GetPositionByIndex(int i)
	{
		// Turns -1 and any other out-of-range index into null, so missing neighbours read as null
		// links.
		if (i < 0 || i >= positions.Length)
		{
			return null;
		}
		return positions[i];
	}
	
	public virtual LogicChessPosition[] GetForward (LogicChessPosition position, LogicChessPiece piece, int count)
	{
		return GetDirection(position, piece, count, GetForwardLink);
	}
	
	public virtual LogicChessPosition GetForwardLink(LogicChessPosition position)
	{
		return position.forward;
	}

	public virtual LogicChessPosition[] GetBack (LogicChessPosition position, LogicChessPiece piece, int count)
	{
		return GetDirection(position, piece, count, GetBackLink);
	}
	
	public virtual LogicChessPosition GetBackLink(LogicChessPosition position)
	{
		return position.back;
	}

	public virtual LogicChessPosition[] GetRight (LogicChessPosition position, LogicChessPiece piece, int count)
	{
		return GetDirection(position, piece, count, GetRightLink);
	}
	
	public virtual LogicChessPosition GetRightLink(LogicChessPosition position)
	{
		return position.right;
	}
	
	public virtual LogicChessPosition[] GetLeft (LogicChessPosition position, LogicChessPiece piece, int count)
	{
		return GetDirection(position, piece, count, GetLeftLink);
	}
	
	public virtual LogicChessPosition GetLeftLink(LogicChessPosition position)
	{
		return position.left;
	}
	
	public virtual LogicChessPosition[] GetForwardLeft (LogicChessPosition position, LogicChessPiece piece, int count, LogicChessPieceType type)
	{
		// For a knight the count is ignored. The two squares one orthogonal step beyond this
		// diagonal neighbour, its left and forward links, are the targets, each kept when empty or
		// holding an enemy. The four diagonal methods together give up to eight squares.
		if (type == LogicChessPieceType.Knight)
		{
			LogicChessPosition[] result = new LogicChessPosition[0];
			// Only the diagonal square has to exist; a piece standing on it does not block the
			// jump.
			if (position.forwardLeft)
			{
				if (StepPossible(position.forwardLeft.left, piece) || HitPossible(position.forwardLeft.left, piece)) result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{position.forwardLeft.left});
				if (StepPossible(position.forwardLeft.forward, piece) || HitPossible(position.forwardLeft.forward, piece)) result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{position.forwardLeft.forward});
			}
			return result;
		}
		return GetDirection(position, piece, count, GetForwardLeftLink);
	}
	
	public virtual LogicChessPosition GetForwardLeftLink(LogicChessPosition position)
	{
		return position.forwardLeft;
	}
	
	public virtual LogicChessPosition[] GetForwardRight (LogicChessPosition position, LogicChessPiece piece, int count, LogicChessPieceType type)
	{
		if (type == LogicChessPieceType.Knight)
		{
			LogicChessPosition[] result = new LogicChessPosition[0];
			if (position.forwardRight)
			{
				if (StepPossible(position.forwardRight.right, piece) || HitPossible(position.forwardRight.right, piece)) result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{position.forwardRight.right});
				if (StepPossible(position.forwardRight.forward, piece) || HitPossible(position.forwardRight.forward, piece)) result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{position.forwardRight.forward});
			}
			return result;
		}
		return GetDirection(position, piece, count, GetForwardRightLink);
	}
	
	public virtual LogicChessPosition GetForwardRightLink(LogicChessPosition position)
	{
		return position.forwardRight;
	}
	
	public virtual LogicChessPosition[] GetBackLeft (LogicChessPosition position, LogicChessPiece piece, int count, LogicChessPieceType type)
	{
		if (type == LogicChessPieceType.Knight)
		{
			LogicChessPosition[] result = new LogicChessPosition[0];
			if (position.backLeft)
			{
				if (StepPossible(position.backLeft.left, piece) || HitPossible(position.backLeft.left, piece)) result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{position.backLeft.left});
				if (StepPossible(position.backLeft.back, piece) || HitPossible(position.backLeft.back, piece)) result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{position.backLeft.back});
			}
			return result;
		}
		return GetDirection(position, piece, count, GetBackLeftLink);
	}
	
	public virtual LogicChessPosition GetBackLeftLink(LogicChessPosition position)
	{
		return position.backLeft;
	}
	
	public virtual LogicChessPosition[] GetBackRight (LogicChessPosition position, LogicChessPiece piece, int count, LogicChessPieceType type)
	{
		if (type == LogicChessPieceType.Knight)
		{
			LogicChessPosition[] result = new LogicChessPosition[0];
			if (position.backRight)
			{
				if (StepPossible(position.backRight.right, piece) || HitPossible(position.backRight.right, piece)) result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{position.backRight.right});
				if (StepPossible(position.backRight.back, piece) || HitPossible(position.backRight.back, piece)) result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{position.backRight.back});
			}
			return result;
		}
		return GetDirection(position, piece, count, GetBackRightLink);
	}
	
	public virtual LogicChessPosition GetBackRightLink(LogicChessPosition position)
	{
		return position.backRight;
	}
	
	/// <summary>
	/// Returns one neighbour link of a square; GetDirection applies it repeatedly to walk a
	/// straight line.
	/// </summary>
	public delegate LogicChessPosition LogicChessPositionLink(LogicChessPosition position);
	public virtual LogicChessPosition[] GetDirection (LogicChessPosition position, LogicChessPiece piece, int count, LogicChessPositionLink directionLink)
	{
		// Walks up to count links, not counting the start square. An empty square is added and the
		// walk continues; an enemy square is added and ends the walk; a friendly piece ends it
		// without being added. A rook with count 7 and an enemy two squares ahead gets both
		// squares.
		LogicChessPosition[] result = new LogicChessPosition[0];
		LogicChessPosition posibiltyPosition = (LogicChessPosition) directionLink(position);
		for (int i = 0; i < count; i++)
		{
			// Once a link is null, the remaining iterations do nothing, because the position is
			// never advanced.
			if (posibiltyPosition)
			{
				// An occupied square that StepPossible accepts, the double-step case, is added
				// here and then ends the walk at the occupancy check below.
				if (StepPossible(posibiltyPosition, piece)) result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{posibiltyPosition});
				else if (HitPossible(posibiltyPosition, piece))
				{
					result = (LogicChessPosition[]) Runtime.RuntimeServices.AddArrays (typeof(LogicChessPosition), result, new LogicChessPosition[]{posibiltyPosition});
					break;
				}
				if (posibiltyPosition.piece)
				{
					break;
				}
				posibiltyPosition = (LogicChessPosition) directionLink(posibiltyPosition);
			}
		}
		return result;
	}
	
	/// <summary>
	/// True for an empty square, or for a square whose occupant reports that same square as its
	/// pawn double-step position; the piece argument is not read.
	/// </summary>
	public virtual bool StepPossible(LogicChessPosition position, LogicChessPiece piece)
	{
		if (position)
		{
			if (!position.piece) return true;
			
			if (position.piece && position.piece.GetPawnDoubleStepPosition() == position) return true;
		}

		return false;
	}
	
	/// <summary>
	/// The piece argument must be non-null when the square is occupied, because its color is read.
	/// The double-step clause matches the one in StepPossible.
	/// </summary>
	public virtual bool HitPossible(LogicChessPosition position, LogicChessPiece piece)
	{
		if (position)
		{
			if (position.piece && position.piece.color != piece.color) return true;
			
			if (position.piece && position.piece.GetPawnDoubleStepPosition() == position) return true;
		}
		
		return false;
	}
	
	public virtual LogicChessPosition GetClosestPosition(LogicChessPiece piece)
	{
		// Picks the nearest square by world distance that is empty or already holds this piece. On
		// a tie the earlier square is kept, and null comes back when no square qualifies.
		float distance = float.PositiveInfinity;
		LogicChessPosition currentPosition = null;
		foreach (LogicChessPosition position in positions)
		{
			float pieceDistance = Vector3.Distance(piece.transform.position, position.transform.position);
			if (pieceDistance >= distance) continue;
			if (position.piece && position.piece != piece) continue;
			currentPosition = position;
			distance = pieceDistance;
		}
		return currentPosition;
	}
	
	public virtual void AlertWrongStep(LogicChessPosition position)
	{
		// Accepts null and then does nothing; otherwise the square flashes in wrongStepColor.
		if(position) position.Flash(wrongStepColor);
	}
	
	public virtual bool IsPositionInArray(LogicChessPosition position, LogicChessPosition[] array)
	{
		foreach (LogicChessPosition arrayPosition in array)
		{
			if (position == arrayPosition)
			{
				return true;
			}
		}
		return false;
	}
	
	public virtual void UpdateBoard()
	{
		UpdateBoard(currentColor);
	}
	public virtual void UpdateBoard(LogicChessPieceColor color)
	{
		// Handles the opponent first and the given side last, so the links and currentColor end up
		// oriented for color. Each pass re-links the squares, clears every square's piece
		// reference, then has the piece manager reset and collect step positions for that side.
		// UpdatePositions runs once, after both passes.
		LogicChessPieceColor anticolor;
		if (color == LogicChessPieceColor.White) anticolor = LogicChessPieceColor.Black; else anticolor = LogicChessPieceColor.White;
		UpdateDirections(anticolor);
		ResetPieces();
		pieceManager.ResetPieces(anticolor);
		pieceManager.GetStepPositions(anticolor);
		
		UpdateDirections(color);
		ResetPieces();
		pieceManager.ResetPieces(color);
		pieceManager.GetStepPositions(color);
		
		pieceManager.UpdatePositions();
	}
}
