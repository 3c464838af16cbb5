using UnityEngine;

[System.Serializable()]
public class LogicChessDinamicPieceLoader : MonoBehaviour{
	
	public LogicChess logicChess;
	public LogicChessTableLayout layout_basic;
	
	public EventGUI eventGUI;
	
	public bool tradeToQueen = false;
	public bool tradeToBishop = false;
	public bool tradeToKnight = false;
	public bool tradeToRook = false;

	bool tradeInProgress = false;
	LogicChessPosition targetPosition;
	int cloneCounter = 0;
	GameObject[] pieceCopies = new GameObject[0];
	
	LogicChessPieceManager pieceManager;
	LogicChessLayoutSaver logicChessLayoutSaver;
	LogicChessPiece cloneLogicChessPiece;
	
	/********************************************* GETTER - SETTER METHODS *********************************************/
	
	public virtual bool GetTradeInProgress(){ return tradeInProgress; }
	
	public virtual void SetTradeInProgress(bool newValue){ tradeInProgress = newValue; }
	
	/// <summary>
	/// Reports only whether a target square has been set, not the square itself.
	/// </summary>
	public virtual bool GetTargetPosition(){ return ((targetPosition) != null); }

	public virtual void SetTargetPosition(LogicChessPosition newValue){ targetPosition = newValue; }

	/********************************************* END OF GETTER - SETTER METHODS *********************************************/

	public virtual void DoTradeToQueen(){
		// Clears the trade flag before the swap so Update does not reopen the dialog on the next
		// frame.
		tradeInProgress = false;
		DoTrade(FindSelectedPiece(logicChess.currentPlayerColor, LogicChessPieceType.Queen));
		// The position is recorded on the layout saver's next Update, after the player colour has
		// already been switched by DoTrade.
		logicChessLayoutSaver.saveLayout = true;
	}
	
	public virtual void DoTradeToBishop(){
		tradeInProgress = false;
		DoTrade(FindSelectedPiece(logicChess.currentPlayerColor, LogicChessPieceType.Bishop));
		logicChessLayoutSaver.saveLayout = true;
	}
	
	public virtual void DoTradeToKnight(){
		tradeInProgress = false;
		DoTrade(FindSelectedPiece(logicChess.currentPlayerColor, LogicChessPieceType.Knight));
		logicChessLayoutSaver.saveLayout = true;
	}
	
	public virtual void DoTradeToRook(){
		tradeInProgress = false;
		DoTrade(FindSelectedPiece(logicChess.currentPlayerColor, LogicChessPieceType.Rook));
		logicChessLayoutSaver.saveLayout = true;
	}
	
	public virtual void Awake () {
		if(!pieceManager)
			pieceManager = (LogicChessPieceManager)FindObjectOfType(typeof(LogicChessPieceManager));
			
		if(!logicChessLayoutSaver)
	        logicChessLayoutSaver = (LogicChessLayoutSaver)FindObjectOfType(typeof(LogicChessLayoutSaver));
			
	}
	
	public virtual void Update () {
        // Each choice flag is cleared as soon as it is handled, so a trade runs once per click; if
        // several flags are set in one frame, only the first one found runs while tradeInProgress
        // is true.
        if (tradeInProgress){
            if (!eventGUI.GetVisible())
	            eventGUI.Show();
				
            if (tradeToQueen){
                tradeToQueen = false;
                tradeInProgress = false;
                DoTrade(FindSelectedPiece(logicChess.currentPlayerColor, LogicChessPieceType.Queen));
                logicChessLayoutSaver.saveLayout = true;
                eventGUI.Hide();
            }
            if (tradeToBishop){
                tradeToBishop = false;
                tradeInProgress = false;
                DoTrade(FindSelectedPiece(logicChess.currentPlayerColor, LogicChessPieceType.Bishop));
                logicChessLayoutSaver.saveLayout = true;
                eventGUI.Hide();
            }
            if (tradeToKnight){
                tradeToKnight = false;
                tradeInProgress = false;
                DoTrade(FindSelectedPiece(logicChess.currentPlayerColor, LogicChessPieceType.Knight));
                logicChessLayoutSaver.saveLayout = true;
                eventGUI.Hide();
            }
            if (tradeToRook){
                tradeToRook = false;
                tradeInProgress = false;
                DoTrade(FindSelectedPiece(logicChess.currentPlayerColor, LogicChessPieceType.Rook));
                logicChessLayoutSaver.saveLayout = true;
                eventGUI.Hide();
            }
        }
	}
	
	/// <summary>
	/// Returns the first piece of that colour and type in the manager, used as the template for the
	/// clone; null when none is left, which the clone step then dereferences.
	/// </summary>
	public virtual LogicChessPiece FindSelectedPiece(LogicChessPieceColor color, LogicChessPieceType type){
		for(int i = 0; i < pieceManager.pieces.Length; i++)
			if(pieceManager.pieces[i].color == color && pieceManager.pieces[i].type == type)//Selected piece exists on table layout
				return pieceManager.pieces[i];

		return null;
	}
	
	/// <summary>
	/// Order matters: the pawn is replaced before the turn passes, so the board update and the
	/// check-mate test see the new piece.
	/// </summary>
	public virtual void DoTrade(LogicChessPiece selectedPiece){
		TradeInPawn(selectedPiece);
		logicChess.SwitchPlayerColor();
		logicChess.UpdateBoard();
		logicChessLayoutSaver.SetExamineChechMate(true);
	}
	
	/// <summary>
	/// The clone must exist before the layout entry and the step use it, since both read
	/// cloneLogicChessPiece.
	/// </summary>
	public virtual void TradeInPawn(LogicChessPiece selectedPiece){
		cloneLogicChessPiece = CreatePieceClone(selectedPiece);
		ChangeLayoutEntry();
		ChangePawnToSelectedPiece();
	}
	
	public virtual LogicChessPiece CreatePieceClone(LogicChessPiece selectedPiece){
		if(selectedPiece.color == LogicChessPieceColor.White){
			pieceCopies = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), pieceCopies, new GameObject[] {CreateCloneGameObject(selectedPiece.gameObject, "feher_clone")});
		}else{
			pieceCopies = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), pieceCopies, new GameObject[] {CreateCloneGameObject(selectedPiece.gameObject, "fekete_clone")});
		}
		// The clone just added is always the last element of pieceCopies.
		return (LogicChessPiece)(pieceCopies[((pieceCopies).Length - 1)].GetComponent(typeof(LogicChessPiece)));
	}
	
	public virtual GameObject CreateCloneGameObject(GameObject pieceGameObject, string parentName){
		// The counter makes clone names unique, e.g. the third clone of "queen" becomes
		// "queen_clone3"; DisableClonePieces relies on this suffix.
		cloneCounter++;
		GameObject createdObject = Instantiate(pieceGameObject);
		createdObject.name = pieceGameObject.name + "_clone" + cloneCounter;
		// The parent path depends on this object's own name, so renaming it in the scene breaks
		// the lookup.
		GameObject parent = GameObject.Find("jelenet/pieces/"+gameObject.name+"/"+parentName);
        createdObject.transform.SetParent(parent.transform, false);
        return createdObject;
	}
	
	public virtual void ChangeLayoutEntry(){
		for(int i = 0; i < layout_basic.piecePositions.Length; i++)
			if(layout_basic.piecePositions[i].position == targetPosition){
				layout_basic.piecePositions[i].piece = cloneLogicChessPiece;
				break;
			}
	}
	
	public virtual void ChangePawnToSelectedPiece(){
		// The pawn is marked hit first so it moves to the knocked-out spot before the clone steps
		// onto its square.
		targetPosition.piece.SetHit(true);
		logicChess.DoStep(cloneLogicChessPiece, targetPosition);
		pieceManager.SetPieceSelected(targetPosition.piece, false, logicChess.highLight);
		pieceManager.SetPieceSelected(cloneLogicChessPiece, false, logicChess.highLight);
		// The clone is appended so later searches and selection see it as a regular piece.
		pieceManager.pieces = (LogicChessPiece[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessPiece), pieceManager.pieces, new LogicChessPiece[] {cloneLogicChessPiece});
	}
	
	//The original PieceManager's pieces array stores every piece, so if it contains
	//original pawns that changed, but they exist in the scene there will be bugs
	//So this method deletes these unnecessary and wrong elements from array
	public virtual void ResetPieceManagerPiecesList(){
		int i;
		LogicChessPiece[] tempPieceManagerPieces = new LogicChessPiece[0];
		//Query those which we change, but they are not destoryed and set to null
		for(i = 0; i < pieceManager.pieces.Length; i++)
			if(pieceManager.pieces[i].name.Contains("_clone"))
				pieceManager.pieces[i] = null;
		//Put the non-null elements in a temp array
		for(i = 0; i < pieceManager.pieces.Length; i++)
			if(pieceManager.pieces[i] != null)
				tempPieceManagerPieces = (LogicChessPiece[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessPiece), tempPieceManagerPieces, new LogicChessPiece[] {pieceManager.pieces[i]});
		//Put back the temp elements into the original piecemanager's array
		if(tempPieceManagerPieces.Length != 0)
			pieceManager.pieces = tempPieceManagerPieces;
	}

	public virtual void DeleteClonePieces(){
		for(int i = 0; i < pieceCopies.Length; i++)
			Destroy(pieceCopies[i]);
		// Resetting the counter lets later clone names restart from 1.
		pieceCopies = new GameObject[0];
		cloneCounter = 0;
	}
	
	/************** Method overloading not supported in Unity javascript... **************/
	
	//After a knight trade the knight leaves the knight's starting position;
	//when the white pawn next to that starting position is tapped,
	//the knight on the other lane of the chess table must not be selected.
	//This method deactivates only the hit pieces' clones
	//(The other clones remain acitve)
	public virtual void DisableClonePieces(LogicChessPosition position){
		string[] piecesNames = null;
		// Tries every suffix 1..cloneCounter, because the clone's number is not stored anywhere
		// else.
		for(int i = 1; i <= cloneCounter; i++){
			piecesNames = new string[2];
			piecesNames[0] = SplitPieceNames(position.piece.name);
			for(int j = 0; j < pieceManager.pieces.Length; j++){
				if(position.piece.name.Contains("_clone")){
					if(pieceManager.pieces[j].name.Contains("_clone"))
						piecesNames[1] = SplitPieceNames(pieceManager.pieces[j].name);
					if(position.piece.name == (pieceManager.pieces[j].name + "_clone" + i) && pieceManager.pieces[j].state.hit){
						position.piece.gameObject.SetActive(false);
						break;
					}else if(piecesNames[0] == piecesNames[1] && pieceManager.pieces[j].state.hit){
						position.piece.gameObject.SetActive(false);
						break;
					}
				}else if(pieceManager.pieces[j].name == (position.piece.name + "_clone" + i) && pieceManager.pieces[j].state.hit){
					pieceManager.pieces[j].gameObject.SetActive(false);
					break;
				}
			}
		}
	}
	
	//If the clone piece is tapped, can't tell which one so the pieces' names are splitted
	//by word "_clone" so the origial parent could be determined
	public virtual string SplitPieceNames(string name){
		string newName = string.Empty;
		string[] pieceName = new string[0];
		// "a_clone3" becomes "a$3" and splits to "a", the name of the piece the clone was made
		// from.
		newName = name.Replace("_clone", "$");
		pieceName = newName.Split('$');
		return pieceName[0];
	}

	/************** END OF Method overloading not supported in Unity javascript... **************/
}
