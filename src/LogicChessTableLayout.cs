/*
 * Keeps a list of piece-to-square assignments for the board, moves the pieces to match it, and
 * converts between that list (or the live board) and a FEN-like piece placement string. In the
 * editor, inspector flags are checked in Update, and each one runs its builder once and is then
 * cleared. Strings are handled in an expanded form with one '_' per empty square.
 * GetHorizontalPositionIndex maps each character's index to an index in positionManager.positions.
 * The Dinamically variants also record, for each captured layout, the names of the exact pieces on
 * each square, so a layout can be restored later with the same objects.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class LogicChessTableLayout : MonoBehaviour
{
	/// <summary>
	/// Inspector triggers: for each flag that is set, Update runs the matching builder and clears
	/// the flag, so ticking a box acts a single time.
	/// </summary>
	public bool initBaseLayout;
	public bool initQuizBaseLayout;
	public bool setupPieces;

	/// <summary>
	/// Current layout. Each entry pairs a piece with a square, or with a base or knock-out
	/// placement when it has no square. SetupPieces applies it to the scene, and the FEN methods
	/// rebuild or read it.
	/// </summary>
	public LogicChessPiecePositionStruct[] piecePositions = new LogicChessPiecePositionStruct[0];
	public LogicChessTableLayoutHistory[] history = new LogicChessTableLayoutHistory[0];
	public int historyIndex;
	public LogicChessTableMove move;

	/// <summary>
	/// Looked up in Awake and, outside play mode, looked up again in Update whenever still unset.
	/// </summary>
	private LogicChessPositionManager positionManager;
	private LogicChessPieceManager pieceManager;
	
	private int lastHistoryIndex;

	private bool printFENCode;
	private bool useFENCode;
	private bool initFENPieceArray;

	/// <summary>
	/// Placement string applied when the useFENCode flag is set.
	/// </summary>
	private string inputFENCode = "1nbq1b1n/3ppp2/1rp3pr/pp2k2p/PP2K2P/1RP3PR/3PPP2/1NBQ1B1N";
	/// <summary>
	/// Working copy of pieceManager.pieces. GetPieceByFENCode nulls out each piece it hands out, so
	/// no piece is placed twice in one parse.
	/// </summary>
	private LogicChessPiece[] fenPieceArray;
	/// <summary>
	/// One entry per captured layout. Each entry is a space-separated list of piece names in FEN
	/// square order, with '_' for empty squares. GetFENCodeDinamically writes it and
	/// FindMultiplyCopiedPieces reads it.
	/// </summary>
	private string[] currentLayoutPieceNames;

	public virtual void ClearCurrentLayoutPieceNames()
	{
		// Must run before the first GetFENCodeDinamically call with a non-negative index, because
		// RearrangeCurrentLayoutPieceNames reads entries of this array.
		currentLayoutPieceNames = new string[0];
	}

	public virtual void Awake ()
	{
		if(!positionManager)
			positionManager = (LogicChessPositionManager)FindObjectOfType(typeof(LogicChessPositionManager));
		
		if(!pieceManager)
			pieceManager = (LogicChessPieceManager)FindObjectOfType(typeof(LogicChessPieceManager));
	}
	
	public virtual void Update ()
	{
		if(Application.isPlaying){
		}
		
		else{
			// Managers are looked up again only in edit mode; in play mode the lookup from Awake
			// is relied on.
			if(!positionManager)
				positionManager = (LogicChessPositionManager)FindObjectOfType(typeof(LogicChessPositionManager));
			
			if(!pieceManager)
				pieceManager = (LogicChessPieceManager)FindObjectOfType(typeof(LogicChessPieceManager));
		}
		
		if(initBaseLayout){
			InitBaseLayout();
			initBaseLayout = false;
		}

		if(initQuizBaseLayout){
			InitQuizBaseLayout();
			initQuizBaseLayout = false;
		}

		if(setupPieces){
			SetupPieces(true);
			setupPieces = false;
		}

		if(printFENCode){
			PrintFENCode();
			printFENCode = false;
		}

		if(initFENPieceArray){
			InitFENPieceArray();
			initFENPieceArray = false;
		}

		if(useFENCode){
			UseFENCode(inputFENCode);
			useFENCode = false;
		}
	}

	/// <summary>
	/// Replaces piecePositions with the placement in fenCode. Digits are expanded to '_' runs and
	/// '/' is removed, leaving one character per square, so character i maps to square
	/// GetHorizontalPositionIndex(i). Each letter takes the first still-unused piece with that FEN
	/// code. A letter with no unused match (an unknown letter, or more of a kind than pieces exist)
	/// leaves its square empty. The scene is unchanged until SetupPieces runs.
	/// </summary>
	public virtual void UseFENCode(string fenCode)
	{
		// Refills the pool so every piece is available again for this parse.
		InitFENPieceArray();
		piecePositions = new LogicChessPiecePositionStruct[0];

		int i; int j;

		fenCode = GetFENCodeWithSpaces(fenCode);
		fenCode = fenCode.Replace("/", string.Empty);

		for(i=0; i<fenCode.Length; i++){
			bool found = false;
			int index = GetHorizontalPositionIndex(i);

			for(j=0; j<piecePositions.Length; j++)
				if(piecePositions[j].position == positionManager.positions[index]){
					LogicChessPiece foundPiece = GetPieceByFENCode(fenCode.Substring(i, 1));

					if(foundPiece != null)
						piecePositions[j].piece = foundPiece;
					found = true;

					break;
				}

			// '_' marks an empty square and is not looked up.
			LogicChessPiece newPiece = (!found && fenCode.Substring(i, 1) != "_") ? GetPieceByFENCode(fenCode.Substring(i, 1)) : null;

			if(newPiece != null)
				piecePositions = (LogicChessPiecePositionStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessPiecePositionStruct), piecePositions, new LogicChessPiecePositionStruct[]{new LogicChessPiecePositionStruct(newPiece, positionManager.positions[index])});
		}
	}

	/// <summary>
	/// Like UseFENCode, but each occupied square gets the named piece recorded for layout index in
	/// currentLayoutPieceNames, rather than any piece with a matching code, so the same objects
	/// return to the same squares. Here the letters only tell empty squares from occupied ones.
	/// </summary>
	public virtual void UseFENCodeDinamically(string fenCode, int index)
	{
		InitFENPieceArray();
		piecePositions = new LogicChessPiecePositionStruct[0];

		fenCode = GetFENCodeWithSpaces(fenCode);
		fenCode = fenCode.Replace("/", string.Empty);
		
		for(int i=0; i<fenCode.Length; i++)
			if(fenCode.Substring(i, 1) != "_"){
				int horizontalIndex = GetHorizontalPositionIndex(i);
				
				// i is the square's place in expanded FEN order, which is also its token position
				// in the recorded name list.
				piecePositions = (LogicChessPiecePositionStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessPiecePositionStruct), piecePositions, new LogicChessPiecePositionStruct[]{new LogicChessPiecePositionStruct(FindMultiplyCopiedPieces(index, i), positionManager.positions[horizontalIndex])});
			}
	}

	/// <summary>
	/// Copies pieceManager.pieces into a fresh array, so GetPieceByFENCode can consume the pool
	/// without changing the manager's array.
	/// </summary>
	public virtual void InitFENPieceArray ()
	{
		fenPieceArray = new LogicChessPiece[0];

		int i;

		for(i=0; i<pieceManager.pieces.Length; i++)
			fenPieceArray = (LogicChessPiece[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessPiece), fenPieceArray, new LogicChessPiece[]{pieceManager.pieces[i]});
	}

	/// <summary>
	/// Returns the piece whose name equals token fenCodeIndex of recorded layout layoutIndex, and
	/// activates its GameObject. Returns null if no piece has that name. Names are split on single
	/// spaces.
	/// </summary>
	public virtual LogicChessPiece FindMultiplyCopiedPieces(int layoutIndex, int fenCodeIndex)
	{
		string[] findNames = currentLayoutPieceNames[layoutIndex].Split(" "[0]);

		for(int i=0; i<pieceManager.pieces.Length; i++)
			if(pieceManager.pieces[i].name == findNames[fenCodeIndex]){
				pieceManager.pieces[i].gameObject.SetActive(true);

				return pieceManager.pieces[i];
			}

		return null;
	}

	/// <summary>
	/// Finds the first pool entry whose FEN code equals fenCode and removes it from the pool.
	/// Asking twice for "P" therefore yields two different pawns, and null once none are left.
	/// </summary>
	public virtual LogicChessPiece GetPieceByFENCode(string fenCode)
	{
		int i;

		LogicChessPiece piece = null;

		for(i=0; i<fenPieceArray.Length; i++)
			if(fenPieceArray[i] != null && fenPieceArray[i].GetFENCode() == fenCode){
				piece = fenPieceArray[i];
				fenPieceArray[i] = null;

				break;
			}

		return piece;
	}

	public virtual void PrintFENCode()
	{
		Debug.Log(GetFENCode());
	}

	/// <summary>
	/// Builds the placement string from piecePositions. It walks squares in FEN order, writes each
	/// square's piece code or '_', adds '/' after every 8 squares, then compresses '_' runs into
	/// digits. Entries without a square never appear, because squares come from positionManager.
	/// </summary>
	public virtual string GetFENCode()
	{
		string fenCode = string.Empty;

		int i; int j;

		int count = 0;

		for(i=0; i<positionManager.positions.Length; i++){
			bool positionHasPiece = false;
			int index = GetHorizontalPositionIndex(i);

			for(j=0; j<piecePositions.Length; j++)
				if(piecePositions[j].position == positionManager.positions[index]){
					fenCode += piecePositions[j].piece.GetFENCode();
					positionHasPiece = true;

					break;
				}

			if(!positionHasPiece)
				fenCode += "_";

			count++;

			// The second check keeps a '/' from being added after the final square.
			if(count == 8 && i < positionManager.positions.Length - 1){
				count = 0;
				fenCode += "/";
			}
		}

		fenCode = GetFENCodeWithNumbers(fenCode);

		return fenCode;
	}

	/// <summary>
	/// Reads the live board rather than piecePositions, and records the names of the pieces found.
	/// It first truncates the name list to entries 0..index and then appends the new list, so the
	/// new layout lands at index+1. For example, with 3 stored lists and index 0, list 0 is kept
	/// and the new one becomes list 1.
	/// </summary>
	public virtual string GetFENCodeDinamically(int index)
	{
		string currentLayoutPieceString = string.Empty;
		string fenCode = string.Empty;

		int i; int j;

		int count = 0;

		RearrangeCurrentLayoutPieceNames(index);

		for(i=0; i<positionManager.positions.Length; i++){
			bool positionHasPiece = false;
			int index2 = GetHorizontalPositionIndex(i);

			if(positionManager.positions[index2].piece)
				if(positionManager.positions[index2] == positionManager.positions[index2].piece.position){
					fenCode += positionManager.positions[index2].piece.GetFENCode();
					// Each token ends with a space, so a later Split returns names in square
					// order.
					currentLayoutPieceString += positionManager.positions[index2].piece.name + " ";
					positionHasPiece = true;
				}

			if(!positionHasPiece){
				fenCode += "_";
				currentLayoutPieceString += "_ ";
			}

			count++;

			if(count == 8 && i < positionManager.positions.Length - 1){
				count = 0;
				fenCode += "/";
			}
		}

		currentLayoutPieceNames = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), currentLayoutPieceNames, new string[]{currentLayoutPieceString});

		fenCode = GetFENCodeWithNumbers(fenCode);

		return fenCode;
	}

	/// <summary>
	/// Keeps entries 0..index inclusive and drops later ones. Index -1 empties the array.
	/// </summary>
	public virtual void RearrangeCurrentLayoutPieceNames(int index)
	{
		int i;

		string[] newArr = new string[0];

		for(i=0; i<=index; i++)
			newArr = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), newArr, new string[]{currentLayoutPieceNames[i]});

		currentLayoutPieceNames = new string[0];

		for(i=0; i<newArr.Length; i++)
			currentLayoutPieceNames = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), currentLayoutPieceNames, new string[]{newArr[i]});
	}

	/// <summary>
	/// Expands each run-length digit into that many '_' characters, so every square is one
	/// character; '3' becomes three underscores.
	/// </summary>
	public virtual string GetFENCodeWithSpaces(string fenCode)
	{
		fenCode = fenCode.Replace("8", "________");
		fenCode = fenCode.Replace("7", "_______");
		fenCode = fenCode.Replace("6", "______");
		fenCode = fenCode.Replace("5", "_____");
		fenCode = fenCode.Replace("4", "____");
		fenCode = fenCode.Replace("3", "___");
		fenCode = fenCode.Replace("2", "__");
		fenCode = fenCode.Replace("1", "_");

		return fenCode;
	}

	/// <summary>
	/// Compresses '_' runs back into digits, longest first. Replacing shorter runs first would
	/// split them, turning eight underscores into "2222" or "11111111". Rows are already divided by
	/// '/', so no run exceeds 8. For example, "__p_____" becomes "2p5".
	/// </summary>
	public virtual string GetFENCodeWithNumbers(string fenCode)
	{
		fenCode = fenCode.Replace("________", "8");
		fenCode = fenCode.Replace("_______", "7");
		fenCode = fenCode.Replace("______", "6");
		fenCode = fenCode.Replace("_____", "5");
		fenCode = fenCode.Replace("____", "4");
		fenCode = fenCode.Replace("___", "3");
		fenCode = fenCode.Replace("__", "2");
		fenCode = fenCode.Replace("_", "1");

		return fenCode;
	}

	/// <summary>
	/// Maps index i in FEN reading order to an index into positionManager.positions. It multiplies
	/// by 8, subtracts the array length while counting wraps, then adds 7 minus the wrap count.
	/// With 64 positions, i=0 gives 7, i=1 gives 15, i=8 gives 0+7-1=6 and i=63 gives 56.
	/// </summary>
	public virtual int GetHorizontalPositionIndex(int index)
	{
		int hindex = index * 8;

		int cyc = 0;

		for(; hindex >= positionManager.positions.Length;){
			hindex = hindex - positionManager.positions.Length;
			cyc++;
		}

		hindex = hindex + 7 - cyc;

		return hindex;
	}
	
	/// <summary>
	/// Appends a new default entry to history.
	/// </summary>
	public virtual void UpdateHistory()
	{
		LogicChessTableLayoutHistory tempHistory = new LogicChessTableLayoutHistory();
		history = (LogicChessTableLayoutHistory[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessTableLayoutHistory), history, new LogicChessTableLayoutHistory[]{tempHistory});
	}

	/// <summary>
	/// Applies piecePositions to the scene. It clears all piece and square links, then puts each
	/// piece on its square or, for entries without a square, at its base or knock-out spot. With
	/// setup true, all pieces are hidden first and only entries not marked hidden are shown again;
	/// with false, visibility is left as it is.
	/// </summary>
	public virtual void SetupPieces(bool setup)
	{
		if(setup)
			pieceManager.HidePieces();
		
		pieceManager.ResetPositions();
		positionManager.ResetPieces();

		foreach(LogicChessPiecePositionStruct piecePos in piecePositions){
			if(piecePos.position)
				piecePos.piece.SetPosition(piecePos.position);

			else{
				// Cleared before the base or knock-out call so the piece holds no square
				// reference.
				piecePos.piece.position = null;
				
				if(piecePos.noPositionType == LogicChessPieceNoPositionType.Base)
					piecePos.piece.SetBasePosition();

				else
					piecePos.piece.SetKnockOutPosition();
			}

			if(!piecePos.hidden){
				if(setup)
					piecePos.piece.Show();
			}
		}
	}

	/// <summary>
	/// Rebuilds piecePositions as the standard starting position, 16 pieces per side. Square names
	/// are matched against position names.
	/// </summary>
	public virtual void InitBaseLayout()
	{
		piecePositions = new LogicChessPiecePositionStruct[0];
		pieceManager.ResetPositions();
		
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "a2");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "b2");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "c2");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "d2");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "e2");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "f2");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "g2");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "h2");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Rook, "a1");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Rook, "h1");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Knight, "b1");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Knight, "g1");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Bishop, "c1");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Bishop, "f1");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.King, "e1");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Queen, "d1");

		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "a7");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "b7");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "c7");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "d7");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "e7");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "f7");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "g7");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "h7");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Rook, "a8");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Rook, "h8");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Knight, "b8");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Knight, "g8");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Bishop, "c8");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Bishop, "f8");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.King, "e8");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Queen, "d8");
	}

	/// <summary>
	/// Puts 32 entries into piecePositions with no square, so SetupPieces parks each piece at its
	/// base spot.
	/// </summary>
	public virtual void InitQuizBaseLayout() {
		piecePositions = new LogicChessPiecePositionStruct[0];
		pieceManager.ResetPositions();

		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Rook, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Rook, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Knight, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Knight, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Bishop, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Bishop, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.King, "BASE");
		AddPiece(LogicChessPieceColor.White, LogicChessPieceType.Queen, "BASE");

		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Pawn, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Rook, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Rook, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Knight, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Knight, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Bishop, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Bishop, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.King, "BASE");
		AddPiece(LogicChessPieceColor.Black, LogicChessPieceType.Queen, "BASE");
	
	}

	/// <summary>
	/// "BASE" and "KNOCKOUT" select an off-board entry. Any other string must equal a position's
	/// name; otherwise no entry is added.
	/// </summary>
	public virtual void AddPiece(LogicChessPieceColor color, LogicChessPieceType type, string positionName)
	{
		if(positionName == "BASE")
			AddPiece(color, type, LogicChessPieceNoPositionType.Base);
		
		else if(positionName == "KNOCKOUT")
			AddPiece(color, type, LogicChessPieceNoPositionType.KnockOut);
		
		else
			foreach(LogicChessPosition position in positionManager.positions)
				if(position.name == positionName){
					AddPiece(color, type, position);
					break;
				}
	}

	/// <summary>
	/// Picks the first piece in pieceManager.pieces that no piecePositions entry holds yet; color
	/// and type play no part in the choice. If every piece is taken, an entry with a null piece is
	/// still added.
	/// </summary>
	public virtual void AddPiece(LogicChessPieceColor color, LogicChessPieceType type, LogicChessPieceNoPositionType noPositionType)
	{
		if(pieceManager){
			LogicChessPiece findPiece = null;

			int i; int o;

			for(i=0; i<pieceManager.pieces.Length; i++){
				bool found = false;

				for(o=0; o<piecePositions.Length; o++)
					if(pieceManager.pieces[i] == piecePositions[o].piece){
						found = true;

						break;
					}

				if(!found){
					findPiece = pieceManager.pieces[i];
					
					break;
				}
			}
			
			piecePositions = (LogicChessPiecePositionStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessPiecePositionStruct), piecePositions, new LogicChessPiecePositionStruct[]{new LogicChessPiecePositionStruct(findPiece, noPositionType)});
		}
	}

	/// <summary>
	/// pieceManager.GetPiece picks the piece from color, type and square. Nothing is added while
	/// pieceManager is unset.
	/// </summary>
	public virtual void AddPiece(LogicChessPieceColor color, LogicChessPieceType type, LogicChessPosition position)
	{
		if(pieceManager)
			piecePositions = (LogicChessPiecePositionStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessPiecePositionStruct), piecePositions, new LogicChessPiecePositionStruct[]{new LogicChessPiecePositionStruct(pieceManager.GetPiece(color, type, position), position)});
	}

	public virtual void Main()
	{
	}
}
