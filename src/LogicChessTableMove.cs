/*
 * Stores a scripted sequence of moves and replays it on the board. In play mode, inspector flags
 * reset it or step forward or back, and a timer can advance through the moves. In edit mode, a
 * ';'-separated list of square names is turned into single-piece moves. Every frame refreshes each
 * move's display name.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class LogicChessTableMove : MonoBehaviour
{
	public Color stepColor = Color.clear;
	public LogicChessTableMoveStruct[] moves = new LogicChessTableMoveStruct[0];
	public float stepTime = 0.5f;
	public bool play;
	public bool loop;
	public bool updateMovement;
	public bool reset;
	public bool next;
	public bool prev;

	public LogicChessTableMoveStructEdit edit = new LogicChessTableMoveStructEdit();

	private int previousStep;
	private int currentStep;
	private float nextStepTime;

	private LogicChessPositionManager positionManager;

	public virtual void Awake ()
	{
		positionManager = (LogicChessPositionManager)FindObjectOfType(typeof(LogicChessPositionManager));
	}

	public virtual void Update ()
	{
		int i, o;

		if(Application.isPlaying){
			if(reset){
				Reset();
				reset = false;
			}

			if(next){
				Next();
				next = false;
			}

			if(prev){
				Prev();
				prev = false;
			}

			if(updateMovement)
				UpdateMovement();
		}

		else{
			// Rebuilds moves from scratch. Each name that matches a square becomes a separate
			// one-step move of edit.piece, and names with no matching square are skipped.
			if(edit.create){
				moves = new LogicChessTableMoveStruct[0];
				string[] positionNames = edit.moveString.Split(";"[0]);

				if(positionManager){
					for(i=0; i<positionNames.Length; i++)
						for(o=0; o<positionManager.positions.Length; o++)
							if(positionManager.positions[o].name == positionNames[i]){
								LogicChessTableMoveStruct move = new LogicChessTableMoveStruct();

								LogicChessTablePieceMoveStruct pieceMove = new LogicChessTablePieceMoveStruct();
								pieceMove.piece = edit.piece;
								pieceMove.step = positionManager.positions[o];

								move.pieceMoves = (LogicChessTablePieceMoveStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessTablePieceMoveStruct), move.pieceMoves, new LogicChessTablePieceMoveStruct[]{pieceMove});
								moves = (LogicChessTableMoveStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LogicChessTableMoveStruct), moves, new LogicChessTableMoveStruct[]{move});

								break;
							}
				}

				edit.create = false;
			}
		}

		UpdateMoves();
	}

	/// <summary>
	/// Fires when play is on and the scheduled time has passed. The next step waits stepTime plus
	/// that step's delay, for example 0.5 + 1 = 1.5 seconds. Past the last move, playback wraps to
	/// 0 when loop is set and stops otherwise.
	/// </summary>
	public virtual void UpdateMovement ()
	{
		if(play)
			if(Time.time > nextStepTime){
				Move(currentStep);
				nextStepTime = Time.time + stepTime;
				previousStep = currentStep;
				currentStep++;

				if(currentStep >= moves.Length)
					if(loop)
						currentStep = 0;

					else
						play = false;

				if(currentStep < moves.Length)
					nextStepTime += moves[currentStep].delay;
			}
	}

	public virtual void UpdateMoves()
	{
		foreach(LogicChessTableMoveStruct move in moves)
			move.Update();
	}

	public virtual void Reset ()
	{
		previousStep = -1;
		currentStep = 0;
		
		positionManager.ResetPositions();
		Move(currentStep);
	}
	
	public virtual void Next ()
	{
		previousStep = currentStep;
		currentStep++;
		Move(currentStep);
	}

	public virtual void Prev ()
	{
		previousStep = currentStep;
		currentStep--;
		Move(currentStep);
	}

	/// <summary>
	/// Indices outside moves are ignored, so Next and Prev can push currentStep out of range
	/// without error.
	/// </summary>
	public virtual void Move (int index)
	{
		if(index < moves.Length && index > -1)
			moves[index].Move(stepColor);
	}

	public virtual void Main ()
	{
	}
}
