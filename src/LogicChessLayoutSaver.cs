using UnityEngine;

[System.Serializable()]
public class LogicChessLayoutSaver : MonoBehaviour{
	public LogicChess logicChess;
	public LogicChessTableLayout logicChessTableLayout;
	
	public bool saveLayout = false;
	public bool loadPreviousLayout = false;
	public bool loadNextLayout = false;
	public string[] layouts = new string[0];
	
	LogicChessPieceManager pieceManager;
	LogicChessPositionManager positionManager;
	LogicChessDinamicPieceLoader dinamicPieceLoader;
	
	/// <summary>
	/// Both cursors start at -1, so the first save goes to index 0 and sets them to 0.
	/// </summary>
	int previousLayoutIndex = -1;
	int nextLayoutIndex = -1;
	int lastIndexOfLayoutList = -1;
	
	bool examineChechMate = false;
	
	/********************************************* GETTER - SETTER METHODS *********************************************/
	
	public virtual void SetExamineChechMate(bool newValue){ examineChechMate = newValue; }
			
	/********************************************* END OF GETTER - SETTER METHODS *********************************************/
	
	public virtual void Awake(){
		if(!pieceManager)
			pieceManager = (LogicChessPieceManager)FindObjectOfType(typeof(LogicChessPieceManager));
			
		if(!positionManager)
			positionManager = (LogicChessPositionManager)FindObjectOfType(typeof(LogicChessPositionManager));
			
		if(!dinamicPieceLoader)
			dinamicPieceLoader = (LogicChessDinamicPieceLoader)FindObjectOfType(typeof(LogicChessDinamicPieceLoader));
		// Any history kept in the scene is discarded on start.
		DeleteLayouts();
	}
	
	public virtual void SetLoadPreviousLayout(){ loadPreviousLayout = true; }
	
	public virtual void SetLoadNextLayout(){ loadNextLayout = true; }
	
	public virtual void DeleteLayouts () {
		layouts = new string[0];
		previousLayoutIndex = -1;
		nextLayoutIndex = -1;
		lastIndexOfLayoutList = -1;
	}

	public virtual void Update () {
		//Save layout by calling CreateFENCodeDinamically, which called by logicChessTableLayout's 
		//CreateFENCodeDinamically methods, it can work together with the dinamic pieces since it uses
		//the changed pawn's data, so wont't be a Null pointer exception possibility.
        if(saveLayout){
            saveLayout = false;
            SaveLayout(previousLayoutIndex);
		    // The new layout always becomes the end of the history; e.g. after stepping back to
		    // index 2, saving writes index 3 and drops everything that followed.
		    lastIndexOfLayoutList = (previousLayoutIndex+1);
            previousLayoutIndex = lastIndexOfLayoutList;
            nextLayoutIndex = lastIndexOfLayoutList;
			
			if(examineChechMate){
				examineChechMate = false;
				// The check-mate test is requested only after the layout has been written, so it
				// runs on the saved position.
				logicChess.SetExamineChechMate(true);	
			}
        }
		
		//Load Previous Layout
        if (loadPreviousLayout){
            loadPreviousLayout = false;
            // Index 0 is the first saved position, so stepping back stops there.
            if (previousLayoutIndex > 0){
                LoadLayout((previousLayoutIndex-=1));
	            nextLayoutIndex = previousLayoutIndex;
			}
        }
		
		//Load Next Layout
        if (loadNextLayout){
			loadNextLayout = false;
			if (nextLayoutIndex < lastIndexOfLayoutList){
				LoadLayout((nextLayoutIndex+=1));
	            previousLayoutIndex = nextLayoutIndex;
			}
		}
	}
	
	public virtual void SaveLayout(int index){
		string FEN = logicChessTableLayout.GetFENCodeDinamically(index);
		string enPassant = CheckEnPassant();
		// Keeps entries 0..index and drops any later ones, so the new layout is appended right
		// after the current one. Castling is always written as "KQkq".
		RearrangeLayouts(index);
		if(logicChess.currentPlayerColor == LogicChessPieceColor.White){
			if(!string.IsNullOrEmpty(enPassant)){
				layouts = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), layouts, new string[] { FEN + " w"+" KQkq" + " " + enPassant});
			}else{
				layouts = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), layouts, new string[] { FEN + " w"+" KQkq" + " -"});
			}
		}else{
			if(!string.IsNullOrEmpty(enPassant)){
				layouts = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), layouts, new string[] {FEN + " b"+" KQkq" + " " + enPassant});
			}else{
				layouts = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), layouts, new string[] {FEN + " b"+" KQkq" + " -"});
			}
		}
	}
	
	public virtual string CheckEnPassant(){
		for(int i = 0; i < positionManager.positions.Length; i++)
			if(positionManager.positions[i].GetEnPassant()){
				return ((positionManager.positions[i]).name);
			}
		
		return null;
	}
	
	//Purpose is that delete the alternative future layouts, if somebody steps back some steps.
	//Situation: W. pawn makes s2 -> s4, B. pawn makes h7 -> h6, W. knight makes b1-> c3, B. knight b8 -> c6.
	//Someone want to play the game from another direction, possible at this beginner algorithm stage, s. pawn, s4->s5, but it's bug
	//coming up, if the white knight will make a new step, so this is important to rearrange the layouts.
	public virtual void RearrangeLayouts(int index){
		string[] tempLayout = new string[0];
		// With index -1 nothing is copied and the history starts empty.
		for(int i = 0; i <= index; i++){
			tempLayout = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), tempLayout, new string[] {this.layouts[i]});
		}
		layouts = new string[0];
		for(int i = 0; i < tempLayout.Length; i++){
			layouts = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), layouts, new string[] {tempLayout[i]});
		}
	}
		
	public virtual void LoadLayout(int index){
		// Fields follow the order written by SaveLayout: board, side to move, castling, en-passant
		// square.
		string[] sFEN = layouts[index].Split(' ');
		string FEN = sFEN[0];
		string color = sFEN[1];
		string enPassantInLayout = sFEN[3];
		logicChessTableLayout.UseFENCodeDinamically(FEN, index);
		// Reset comes after the board is rebuilt and before en passant is restored, because
		// ResetPositions would otherwise clear the restored flag.
		ResetGameState();
		RestoreEnPassant(enPassantInLayout);
		RestoreColor(color);
	}
	
	public virtual void ResetGameState(){
		logicChess.stepPositions = new LogicChessPosition[0];
		logicChess.ResetMove();
		logicChess.SetCollidersEnable(false);
		positionManager.ResetPositions();
		logicChess.PrepareBoard(false);
	}
	
	public virtual void RestoreEnPassant(string enPassantInLayout){
		// "-" means no square is marked for en passant.
		if(enPassantInLayout != "-")
			for (int i = 0; i < ((positionManager.positions).Length); i++){
				if((positionManager.positions[i]).name == enPassantInLayout){
					(positionManager.positions[i]).SetEnPassant(true);
					break;
				}
			}
	}
	
	public virtual void RestoreColor(string color){
		// Any value other than "w" is taken as black.
		if(color == "w")
			logicChess.SetPlayerColor(LogicChessPieceColor.White);
		else
			logicChess.SetPlayerColor(LogicChessPieceColor.Black);
	}

}
