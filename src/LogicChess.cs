/*
 * Drives a chess board scene in four modes (free play, quiz, step playback and a plain step mode)
 * by reacting to mouse clicks, moving pieces between board squares and scoring quizzes in a popup
 * window. Entering the logic rebuilds the board through PrepareBoard. After that, each Update
 * turns a click into a selection, a capture, a step or castling through UpdateClick, and the move
 * is checked against the mover's king. After a legal move, PrepareNextRound asks the layout saver
 * to flag a checkmate examination. CheckMate then spreads its search over several frames, keeping
 * its place in the iPieceCounter, jPositionCounter and mPositionCounter fields. The knight-walk
 * and step-marking quizzes keep their own state in stepPositions and quizStepsPositions and report
 * through logicChessWindow.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// Chess board logic built on the shared Logic base. Most members override base methods, and the
/// scene managers it talks to are found in Awake if they were not assigned.
/// </summary>
[Serializable]
public class LogicChess : Logic
{
    /// <summary>
    /// Picks the main behaviour: FreePlay and Quiz react to clicks, Step plays the layout's move
    /// and highlights squares.
    /// </summary>
    public LogicChessGameType gameType;
    /// <summary>
    /// Sub-type of a Quiz; Base, Steps and the three knight types each take different branches in
    /// selection, step finding and window setup.
    /// </summary>
    public LogicChessQuizTpye quizType;
    public LogicChessStepTpye stepType;

    /// <summary>
    /// Side whose pieces may be selected; SetPlayerColor keeps positionManager.currentColor equal
    /// to it.
    /// </summary>
    public LogicChessPieceColor currentPlayerColor;
    public Color selectColor = Color.green;
    /// <summary>
    /// Layout whose pieces are placed by PrepareBoard and whose move, history and quiz data the
    /// logic reads.
    /// </summary>
    public LogicChessTableLayout currentLayout;
    /// <summary>
    /// Layout a quiz must reach: CheckQuizCompleted compares the board against it, and in Base
    /// quizzes it supplies the only allowed steps.
    /// </summary>
    public LogicChessTableLayout targetLayout;
	/// <summary>
	/// Inspector toggle read in Update; when set, the target layout is applied once and the flag is
	/// cleared.
	/// </summary>
	public bool setTargetLayout = false;
	
    /// <summary>
    /// When true, any piece can be selected, colors do not alternate after a move, and in FreePlay
    /// every empty square is a legal step.
    /// </summary>
    public bool ignoreRules;
    /// <summary>
    /// Highlight mode handed to pieceManager.SetPieceSelected on every selection change.
    /// </summary>
    public int highLight;
    public kCameraControl cameraWhite;
    public kCameraControl cameraBlack;
    /// <summary>
    /// Inspector toggle read in Update that forces one color switch and then clears itself.
    /// </summary>
    public bool switchPlayerColor;

    /// <summary>
    /// Squares that finish a knight quiz when the piece reaches one of them; they are also tinted
    /// when the logic is entered.
    /// </summary>
    public LogicChessPosition[] targetPositions = new LogicChessPosition[0];
    /// <summary>
    /// Best possible step count, shown in the window and used to split the score in EndStepQuiz.
    /// </summary>
    public int minimumStepCount;
    /// <summary>
    /// Piece moved in the knight quizzes; it is preselected on enter and walked back by StepBack.
    /// </summary>
    public LogicChessPiece stepPiece;
    /// <summary>
    /// Inspector or window toggle read in Update that undoes one knight step and then clears
    /// itself.
    /// </summary>
    public bool stepBack = false;
    public LogicChessWindow logicChessWindow;
    /// <summary>
    /// Squares that pieces have left, oldest first, appended by DoStep; its length is the step
    /// count shown in knight quizzes.
    /// </summary>
    public LogicChessPosition[] stepPositions = new LogicChessPosition[0];
    protected int stepCount = 0;

    protected LogicChessPositionManager positionManager;
    protected LogicChessPieceManager pieceManager;
    /// <summary>
    /// Set from outside through SetExamineChechMate, and set again by the search itself while it is
    /// unfinished, so Update calls CheckMate once per frame until the search ends.
    /// </summary>
    private bool examineChechMate = false;
    protected CommonClickHandler commonClickHandler;
    /// <summary>
    /// Latch so the completed-quiz window in Update is opened only once until PrepareBoard clears
    /// it.
    /// </summary>
    protected bool quizCompleted;
    /// <summary>
    /// Set when a click hit something with a collider; UpdateQuizStepsClick clears it so Steps quiz
    /// clicks never reach the move handling.
    /// </summary>
    protected bool gotAction;
    protected LogicChessDinamicPieceLoader dinamicPieceLoader;
    protected LogicChessLayoutSaver logicChessLayoutSaver;
    protected LogicChessTableLayout logicChessTableLayout;
    protected SakkEvaluate sakkEvaluate;

    /// <summary>
    /// Resume point of the checkmate search: index into pieceManager.pieces where the next call
    /// starts.
    /// </summary>
    private int iPieceCounter = 0;
    /// <summary>
    /// Resume index into the current piece's hit or step positions.
    /// </summary>
    private int jPositionCounter = 0;
    /// <summary>
    /// Resume index into the threatening piece's step positions, used only by
    /// StepOntoPossibleStepPositions.
    /// </summary>
    private int mPositionCounter = 0;
    /// <summary>
    /// True while the search is in its first phase (capturing the threatening piece); false during
    /// the second phase (blocking or moving the king).
    /// </summary>
    private bool findingMyEnemyCurrentPositionInProgress = true;

    /// <summary>
    /// Set by HitPiece and reset at the start of each click on a selected piece, so the step branch
    /// is skipped once a capture happened.
    /// </summary>
    private bool hitFound = false;
    private bool stepFound = false;

    /// <summary>
    /// Number of squares the Steps quiz expects, taken when the list is built and used as the total
    /// in EndQuizSteps.
    /// </summary>
    private int quizStepsCount = 0;
    private int quizStepsCorrect = 0;
    private int quizStepsWrong = 0;
    /// <summary>
    /// Squares still unmarked in the Steps quiz; correct clicks remove them and the quiz ends when
    /// it is empty.
    /// </summary>
    private LogicChessPosition[] quizStepsPositions = new LogicChessPosition[0];

    public override void SetExamineChechMate(bool newValue)
    {
        examineChechMate = newValue;
    }

    /// <summary>
    /// Resets the board to a fresh game and configures the quiz window before the base class runs
    /// its own enter handling.
    /// </summary>
    public override void DoEnterLogic(bool needReset)
    {
        // The layout saver history is dropped and the standard start position is loaded in FEN,
        // then a save is requested so this position is the first saved layout.
        logicChessTableLayout.ClearCurrentLayoutPieceNames();

        logicChessLayoutSaver.DeleteLayouts();
        logicChessTableLayout.UseFENCode("rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR");
        logicChessLayoutSaver.saveLayout = true;

        // Clears the knight step history so the step count starts at zero.
        stepPositions = new LogicChessPosition[0];

        if (gameType == LogicChessGameType.Quiz)
            positionManager.ResetPositions();

        // PrepareBoard comes after ResetMove, so the move is stopped before the pieces are placed
        // again.
        ResetMove();
        PrepareBoard();

        dinamicPieceLoader.ResetPieceManagerPiecesList();
        dinamicPieceLoader.DeleteClonePieces();

        // Knight quizzes start with the moving piece already selected and the goal squares tinted
        // with the step color.
        if (
            gameType == LogicChessGameType.Quiz &&
            IsStepQuiz() &&
            stepPiece
        )
        {
            pieceManager.SetPieceSelected(stepPiece, true, highLight);

            if (
                currentLayout &&
                currentLayout.move
            )
            {
                stepPiece.position.SetColor(currentLayout.move.stepColor);
            }

            for (int i = 0, n = targetPositions.Length; i < n; i++)
            {
                targetPositions[i].SetColor(positionManager.positionStepColor);
            }
        }

        // The window is linked back to this logic and given the knight or classic look; Base
        // quizzes keep it hidden here.
        if (logicChessWindow)
        {
            logicChessWindow.logic = this;

            if (IsStepQuiz())
            {
                logicChessWindow.type = LogicChessWindowType.KnightStep;
            }
            else
            {
                logicChessWindow.type = LogicChessWindowType.Classic;
            }

            if (quizType != LogicChessQuizTpye.Base)
            {
                logicChessWindow.SetButtonState(QuizButtonState.None);
                logicChessWindow.Show();
            }
        }

        base.DoEnterLogic(needReset);
    }

    /// <summary>
    /// In quizzes the layout move is stopped from playing before it is reset; in other modes only
    /// Reset is called.
    /// </summary>
    public override void ResetMove()
    {
        if (currentLayout && currentLayout.move)
        {
            if (gameType == LogicChessGameType.Quiz) currentLayout.move.play = false;
            currentLayout.move.Reset();
        }
    }

    /// <summary>
    /// Switches off the end-of-game evaluation and any pending pawn trade before the board is left.
    /// </summary>
    public override void DoExitLogic(bool needReset)
    {
        sakkEvaluate.enabled = false;
        dinamicPieceLoader.SetTradeInProgress(false);

        ResetMove();

        // Only a reset exit restores the layout pieces and disables square colliders, so squares
        // cannot be clicked afterwards.
        if (needReset)
        {
            if (currentLayout) currentLayout.SetupPieces(true);
            SetCollidersEnable(false);
        }

        if (logicChessWindow) logicChessWindow.Hide();

        positionManager.ResetPositions();

        if (logicChessWindow) logicChessWindow.Hide();

        base.DoExitLogic(needReset);
    }

    /// <summary>
    /// Continuing re-prepares the board with setup enabled, the same as PrepareBoard().
    /// </summary>
    public override void DoContinueLogic()
    {
        PrepareBoard();
        base.DoContinueLogic();
    }

    public override void PrepareBoard()
    {
        PrepareBoard(true);
    }

    /// <summary>
    /// Brings the board to a known state: White to move, no selection, plain squares, layout pieces
    /// placed, colliders on, window hidden and the quiz latch cleared.
    /// </summary>
    public override void PrepareBoard(bool setup)
    {
        // White always moves first after a preparation, whatever color was active before.
        SetPlayerColor(LogicChessPieceColor.White);

        pieceManager.selectColor = selectColor;
        pieceManager.ResetState();
        positionManager.ResetPositions();

        if (currentLayout) currentLayout.SetupPieces(setup);

        SetCollidersEnable(true);

        if (logicChessWindow) logicChessWindow.Hide();

        quizCompleted = false;
        // UpdateBoard runs before the Step highlighting so that the highlight reads fresh step,
        // hit and castling lists.
        UpdateBoard();

        if (gameType == LogicChessGameType.Step)
        {
            HighlightStepPositions(currentLayout);
        }
    }

    /// <summary>
    /// Colors the step, hit and castling squares of each layout entry whose piece is visible,
    /// placed on a square and flagged highlight; the parameter shadows the field of the same name.
    /// </summary>
    public override void HighlightStepPositions(LogicChessTableLayout currentLayout)
    {
        int i;
        int j;
        for (i = 0; i < currentLayout.piecePositions.Length; i++)
        {
            if (
                currentLayout.piecePositions[i].piece &&
                currentLayout.piecePositions[i].piece.GetComponent<Renderer>().enabled &&
                currentLayout.piecePositions[i].position)
            {

                for (j = 0; j < currentLayout.piecePositions[i].piece.stepPositions.Length; j++)
                {
                    if (currentLayout.piecePositions[i].highlight) currentLayout.piecePositions[i].piece.stepPositions[j].SetColor(positionManager.positionStepColor);
                }
                for (j = 0; j < currentLayout.piecePositions[i].piece.hitPositions.Length; j++)
                {
                    if (currentLayout.piecePositions[i].highlight) currentLayout.piecePositions[i].piece.hitPositions[j].SetColor(positionManager.positionHitColor);
                }
                for (j = 0; j < currentLayout.piecePositions[i].piece.castlingPositions.Length; j++)
                {
                    if (currentLayout.piecePositions[i].highlight) currentLayout.piecePositions[i].piece.castlingPositions[j].SetColor(positionManager.positionCastlingColor);
                }
            }
        }
    }


    // MonoBehaviour

    public override void Awake()
    {
        // Resolves the collaborators that were not set in the inspector by searching the scene,
        // once, on wake.
        base.Awake();

        commonClickHandler = new CommonClickHandler(10, 0.025f);

        if (!positionManager) positionManager = (LogicChessPositionManager)FindObjectOfType(typeof(LogicChessPositionManager));
        if (!pieceManager) pieceManager = (LogicChessPieceManager)FindObjectOfType(typeof(LogicChessPieceManager));
        // The window is looked up only for knight quizzes; other modes work without it when it is
        // not assigned.
        if (IsStepQuiz() && !logicChessWindow) logicChessWindow = (LogicChessWindow)FindObjectOfType(typeof(LogicChessWindow));
        if (!dinamicPieceLoader) dinamicPieceLoader = (LogicChessDinamicPieceLoader)FindObjectOfType(typeof(LogicChessDinamicPieceLoader));
        if (!logicChessLayoutSaver) logicChessLayoutSaver = (LogicChessLayoutSaver)FindObjectOfType(typeof(LogicChessLayoutSaver));

        if (!logicChessTableLayout)
        {
            // The basic layout is taken from a fixed object path in the scene hierarchy;
            // GameObject.Find returns null when that object is missing.
            GameObject go = GameObject.Find("jelenet/layouts/layout_basic") as GameObject;
            logicChessTableLayout = go.GetComponent(typeof(LogicChessTableLayout)) as LogicChessTableLayout;
        }

        if (!sakkEvaluate) sakkEvaluate = (SakkEvaluate)FindObjectOfType(typeof(SakkEvaluate));
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Per-frame driver, active only while the logic is active: inspector toggles first, then
    /// clicks and checkmate search, Step playback, quiz completion and step undo.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (isActive)
        {
            if (switchPlayerColor)
            {
                SwitchPlayerColor(true);
                switchPlayerColor = false;
            }

			if (setTargetLayout)
            {
                SetTargetLayout();
                setTargetLayout = false;
            }

            if ((gameType == LogicChessGameType.FreePlay) || (gameType == LogicChessGameType.Quiz))
            {
                UpdateClick();
                // The flag is cleared before CheckMate runs; CheckMate sets it again while its
                // search is unfinished, so each frame tests one candidate.
                if (examineChechMate)
                {
                    examineChechMate = false;
                    CheckMate();
                }
            }

            if (
                gameType == LogicChessGameType.Step &&
                currentLayout &&
                currentLayout.move
            )
            {
                currentLayout.move.UpdateMovement();
            }
            // Once every target square holds the expected piece, the evaluate window opens with
            // fixed scores, and quizCompleted stops this from repeating each frame.
            if (gameType == LogicChessGameType.Quiz && CheckQuizCompleted() && !quizCompleted && logicChessWindow)
            {
                logicChessWindow.SetButtonState(QuizButtonState.Evaluate);
                logicChessWindow.SetScores(5, 0, 5, 5, true);
                logicChessWindow.Show();
                quizCompleted = true;
            }
            if (gameType == LogicChessGameType.Quiz && IsStepQuiz() && stepBack)
            {
                StepBack();
                stepBack = false;
            }
        }
    }

    /// <summary>
    /// Undoes one knight step: the square the piece stands on is emptied and reset, then the piece
    /// returns to the last square it left. With stepPositions [a, b] and the piece on c, the piece
    /// goes back to b and stepPositions becomes [a].
    /// </summary>
    public override void StepBack()
    {
        // Nothing happens when there is no step to undo, because GetLastStepPosition returns null
        // on an empty history.
        if (stepPiece && GetLastStepPosition())
        {
            stepCount--;
            stepPiece.position.piece = null;
            stepPiece.position.Reset();
            stepPiece.SetPosition(PopLastStepPosition());
        }
    }

    /// <summary>
    /// Removes and returns the last entry by rebuilding the array without it; for [a, b, c] it
    /// returns c and leaves [a, b], and for an empty array it returns null.
    /// </summary>
    public override LogicChessPosition PopLastStepPosition()
    {
        LogicChessPosition[] newStepPositions = new LogicChessPosition[0];
        LogicChessPosition lastPosition = null;
        for (int i = 0; i < stepPositions.Length; i++)
        {
            lastPosition = stepPositions[i];
            if (i < stepPositions.Length - 1)
            {
                newStepPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), newStepPositions, new LogicChessPosition[] { stepPositions[i] });
            }
        }
        stepPositions = newStepPositions;

        return lastPosition;
    }

    /// <summary>
    /// Reads the newest history entry without removing it; null when nothing has been stepped.
    /// </summary>
    public override LogicChessPosition GetLastStepPosition()
    {
        return (stepPositions.Length > 0) ? stepPositions[stepPositions.Length - 1] : null;
    }

    /// <summary>
    /// True only when every target entry's square holds a piece of the same color and type; with no
    /// target layout it is false, and a target layout with no entries counts as completed.
    /// </summary>
    public override bool CheckQuizCompleted()
    {
        if (targetLayout)
        {
            for (int i = 0; i < targetLayout.piecePositions.Length; i++)
            {
                if (!targetLayout.piecePositions[i].position.piece) return false;
                if (targetLayout.piecePositions[i].position.piece.color != targetLayout.piecePositions[i].piece.color) return false;
                if (targetLayout.piecePositions[i].position.piece.type != targetLayout.piecePositions[i].piece.type) return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves each target piece directly onto its target square, with no rule or history checks.
    /// </summary>
    public override void SetTargetLayout()
    {
        if (targetLayout)
        {
            for (int i = 0; i < targetLayout.piecePositions.Length; i++)
            {
                targetLayout.piecePositions[i].piece.SetPosition(targetLayout.piecePositions[i].position);
            }
        }
    }


    /// <summary>
    /// Turns one left click into board actions: finds the nearest collider under the mouse,
    /// resolves it to a piece and a square, then tries a capture, a step or castling with the
    /// selected piece, or changes the selection.
    /// </summary>
    public override void UpdateClick()
    {
        LogicChessPiece piece = null;
        LogicChessPosition position = null;
        int i;

        // The click handler is updated before it is read and reset at the end of this method, so
        // each click is handled once.
        commonClickHandler.Update();

        if (commonClickHandler.leftButton.click)
        {
            kCameraControl cameraControl = k.cameraManager.GetCurrentCamera();
            // Every collider along the ray through the current camera is collected, limited to the
            // camera's culling mask.
            var hits = Physics.RaycastAll(cameraControl.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, cameraControl.GetComponent<Camera>().cullingMask);
            // Keeps the closest hit: czero holds the smallest distance seen and cone its index, or
            // -1 when nothing was hit.
            var czero = float.PositiveInfinity;
            var cone = -1;
            for (i = 0; i < hits.Length; i++)
            {
                var hit = hits[i];
                if (hit.collider && hit.distance < czero)
                {
                    czero = hit.distance;
                    cone = i;
                }
            }
            if (cone > -1)
            {
                if (hits[cone].collider)
                {
                    // A click on a piece gives its square; a click on a square gives the piece
                    // standing on it, if any.
                    piece = (LogicChessPiece)hits[cone].collider.gameObject.GetComponent(typeof(LogicChessPiece));
                    position = null;

                    if (!piece)
                    {
                        position = (LogicChessPosition)hits[cone].collider.gameObject.GetComponent(typeof(LogicChessPosition));

                        if (position && position.piece) piece = position.piece;
                    }
                    else position = piece.position;

                    gotAction = true;
                }
            }

            // Runs before the move handling so the Steps quiz can mark squares and clear
            // gotAction, which keeps that quiz from moving pieces.
            UpdateQuizStepsClick(piece, position);

            if (gotAction)
            {
                gotAction = false;

                LogicChessPiece selectedPiece = pieceManager.GetSelectedPiece();
                // With a piece already selected the click is a move attempt; without one it is
                // only a selection attempt.
                if (selectedPiece)
                {
                    hitFound = false;
                    stepFound = false;

                    bool stepPositionFound = false;

                    // The selected piece's lists are rebuilt first, so free play with ignored
                    // rules and Base quizzes use their own move sets below.
                    UpdatePiecePositions(selectedPiece);

                    for (i = 0; i < selectedPiece.hitPositions.Length; i++)
                    {
                        if (position)
                        {
                            // A capture is tried when the square is a hit square or the pawn's
                            // double-step square; HitPiece itself decides whether there is
                            // something to take.
                            if ((position == selectedPiece.hitPositions[i]) || (position == selectedPiece.GetPawnDoubleStepPosition()))
                            {
                                HitPiece(position, selectedPiece, false);
                            }
                        }
                    }
                    
                    if (!hitFound)
                    {
                        for (i = 0; i < selectedPiece.stepPositions.Length; i++)
                        {
                            // A plain step needs the clicked square in the step list and empty.
                            if (position != null && selectedPiece != null && position == selectedPiece.stepPositions[i] && position.piece == null)
                            {
                                bool isPositionAbleToStep = true;
                                // A king may not step onto a square listed in its dangerPositions.
                                if (selectedPiece.type == LogicChessPieceType.King)
                                {
                                    if (IsPositionInArray(position, selectedPiece.dangerPositions)) isPositionAbleToStep = false;
                                }
                                if (isPositionAbleToStep)
                                {
                                    UpdateHistory();
                                    DoStep(selectedPiece, position);
                                    // Outside non-Base quizzes the piece is deselected after
                                    // stepping; in those quizzes it stays selected so it can keep
                                    // moving, and its new square is tinted when the move color is
                                    // not fully transparent.
                                    if (gameType != LogicChessGameType.Quiz || quizType == LogicChessQuizTpye.Base)
                                    {
                                        pieceManager.SetPieceSelected(selectedPiece, false, highLight);
                                    }
                                    else
                                    {
                                        if (currentLayout && currentLayout.move && currentLayout.move.stepColor.a > 0)
                                        {
                                            position.SetColor(currentLayout.move.stepColor);
                                        }
                                    }

                                    stepFound = true;
                                }
                            }
                        }

                        if (selectedPiece.type == LogicChessPieceType.King)
                        {
                            // Castling is only tried while the king is not standing on a danger
                            // square.
                            if (ExamineKing(selectedPiece))
                            {
                                for (i = 0; i < selectedPiece.castlingPositions.Length; i++)
                                {
                                    if (position && position == selectedPiece.castlingPositions[i] && !position.piece)
                                    {
                                        // White castling needs an empty square to the left of the
                                        // target and, to its right, an empty square or a rook;
                                        // black uses the mirror image.
                                        if ( 
                                            (selectedPiece.color == LogicChessPieceColor.White && !position.left.piece) && 
                                            (!position.right.piece || position.right.piece.type == LogicChessPieceType.Rook) 
                                        )
                                        {
                                            CastlingPiece(position, selectedPiece, i);
                                        }
                                        else if ( 
                                            (selectedPiece.color == LogicChessPieceColor.Black && !position.right.piece) && 
                                            (!position.left.piece || position.left.piece.type == LogicChessPieceType.Rook) 
                                        )
                                        {
                                            CastlingPiece(position, selectedPiece, i);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // When the click made no move it becomes a selection change: a piece of the
                    // side to move, or any piece when rules are ignored, is toggled; in quizzes,
                    // any other click on a square is alerted as a wrong step.
                    if (!stepFound && !hitFound && !stepPositionFound)
                    {
                        if (
                            piece &&
                            (piece.color == currentPlayerColor || ignoreRules)
                        )
                        {
                            UpdateHistory();
                            SetPieceSelection(piece, !piece.state.selected);

                            if (piece.state.selected)
                            {
                                SetPlayerColor(piece.color);
                                UpdatePiecePositions(piece);
                            }
                        }
                        else
                        {
                            if (position && gameType == LogicChessGameType.Quiz)
                            {
                                positionManager.AlertWrongStep(position);
                            }
                        }
                    }

                    // After a move the mover's own king is checked; positionManager.currentColor
                    // still holds the mover here because the switch happens afterwards.
                    if (hitFound || stepFound)
                    {
                        if (CheckKingDangerPosition())
                        {
                            // A pawn that has no forward square is on the last rank, so the turn
                            // waits for the piece trade instead of switching color.
                            if (selectedPiece.position.forward == null && selectedPiece.type == LogicChessPieceType.Pawn)
                            {
                                dinamicPieceLoader.SetTargetPosition(selectedPiece.position);
                                dinamicPieceLoader.SetTradeInProgress(true);
                            }
                            else
                            {
                                SwitchPlayerColor();
                                PrepareNextRound();
                            }
                        }
                        else
                        {
                            // A move that leaves the mover's king in danger is taken back by
                            // asking the layout saver to load the previous layout.
                            PrepareNextRound();
                            logicChessLayoutSaver.SetLoadPreviousLayout();
                        }
                    }


                }
                else if (!dinamicPieceLoader.GetTradeInProgress() && SelectionCorrect(piece, currentPlayerColor))
                {
                    // Selection without a selected piece is blocked while a pawn trade is pending.
                    UpdateHistory();
                    SetPieceSelection(piece, !piece.state.selected);

                    if (piece.state.selected)
                    {
                        SetPlayerColor(piece.color);
                        UpdatePiecePositions(piece);
                    }
                }
            }
        }

        commonClickHandler.Reset();
    }

    /// <summary>
    /// Handles the three capture cases: a normal capture of an enemy on the square, en passant
    /// where the enemy stands on the square behind, and a forced move used by the checkmate search
    /// regardless of what is on the square.
    /// </summary>
    public override void HitPiece(LogicChessPosition position, LogicChessPiece selectedPiece, bool mateExamination)
    {
        if (position.piece && position.piece.color != selectedPiece.color)
        {
            UpdateHistory();
            dinamicPieceLoader.DisableClonePieces(position);
            position.piece.SetHit(true);

            StepToHitPlace(position, selectedPiece);
            hitFound = true;
        }
        else if (position.GetEnPassant() && position.back.piece && position.back.piece.color != selectedPiece.color)
        {
            // History is recorded before any piece changes so the move can be undone.
            UpdateHistory();
            dinamicPieceLoader.DisableClonePieces(position.back);
            position.back.piece.SetHit(true);

            StepToHitPlace(position, selectedPiece);
            hitFound = true;
        }
        else if (mateExamination)
        {
            UpdateHistory();
            StepToHitPlace(position, selectedPiece);
            hitFound = true;
        }
    }

    /// <summary>
    /// Moves the piece and then deselects both the piece now listed on the square and the moving
    /// piece.
    /// </summary>
    public override void StepToHitPlace(LogicChessPosition position, LogicChessPiece selectedPiece)
    {
        DoStep(selectedPiece, position);
        pieceManager.SetPieceSelected(position.piece, false, highLight);
        pieceManager.SetPieceSelected(selectedPiece, false, highLight);
    }

    /// <summary>
    /// Castling index i pairs castlingPositions[i] with castlingPieces[i]; if the king's target is
    /// two squares to its right the rook goes to the square right of the king, if two to its left
    /// it goes to the square left of it, then the king moves.
    /// </summary>
    public override void CastlingPiece(LogicChessPosition position, LogicChessPiece selectedPiece, int i)
    {
        UpdateHistory();

        // Without a rook at index i nothing moves and stepFound stays false.
        if (i < selectedPiece.castlingPieces.Length && selectedPiece.castlingPieces[i])
        {
            if (selectedPiece.position && selectedPiece.position.right && selectedPiece.position.right.right && selectedPiece.position.right.right == position)
            {
                selectedPiece.castlingPieces[i].SetPosition(selectedPiece.position.right);
            }
            else if (selectedPiece.position && selectedPiece.position.left && selectedPiece.position.left.left && selectedPiece.position.left.left == position)
            {
                selectedPiece.castlingPieces[i].SetPosition(selectedPiece.position.left);
            }
            DoStep(selectedPiece, position);
            pieceManager.SetPieceSelected(selectedPiece, false, highLight);

            stepFound = true;
        }
    }

    /// <summary>
    /// True when the square is not in the piece's dangerPositions, i.e. the piece may stand there.
    /// </summary>
    public override bool ExaminePosition(LogicChessPosition position, LogicChessPiece piece)
    {
        foreach (LogicChessPosition examinedPosition in piece.dangerPositions)
        {
            if (position == examinedPosition) return false;
        }
        return true;
    }

    /// <summary>
    /// Refreshes the board and reports whether the first king of the positionManager's current
    /// color is out of danger; with no such king it returns true.
    /// </summary>
    public override bool CheckKingDangerPosition()
    {
        UpdateBoard();

        for (int i = 0; i < pieceManager.pieces.Length; i++)
        {
            if (pieceManager.pieces[i].type == LogicChessPieceType.King && pieceManager.pieces[i].color == positionManager.currentColor)
            {
                return ExamineKing(pieceManager.pieces[i]);
            }
        }
        return true;
    }

    /// <summary>
    /// True when the king's own square is not among its dangerPositions.
    /// </summary>
    public override bool ExamineKing(LogicChessPiece examinedKing)
    {
        foreach (LogicChessPosition examinedPosition in examinedKing.dangerPositions)
        {
            if (examinedKing.position == examinedPosition) return false;
        }
        return true;
    }

    /// <summary>
    /// Refreshes the board and flags the layout saver to save this layout and to examine checkmate.
    /// </summary>
    public override void PrepareNextRound()
    {
        UpdateBoard();

        logicChessLayoutSaver.SetExamineChechMate(true);
        logicChessLayoutSaver.saveLayout = true;
    }

    /// <summary>
    /// One slice of the checkmate search for the side to move. It runs only while some opposing
    /// piece has the king's square among its step positions, first looking for a capture of that
    /// piece and then for a blocking square or a king move. When both phases run out of candidates,
    /// the game over message is logged and the evaluation component is enabled.
    /// </summary>
    public override void CheckMate()
    {
        LogicChessPiece myKing = FindMyKing();
        LogicChessPiece myEnemy = FindMyEnemy(myKing);

        if (myEnemy)
        {
            if (findingMyEnemyCurrentPositionInProgress)
            {
                // A capture that leaves the king safe ends the search without a checkmate.
                if (StepOntoMyEnemyCurrentPositions(myKing, myEnemy))
                {
                    ResetCounters();
                    examineChechMate = false;
                }
                // Phase one ended without a rescue, so the counters restart for phase two.
                if (iPieceCounter == pieceManager.pieces.Length)
                {
                    ResetCounters();

                    findingMyEnemyCurrentPositionInProgress = false;
                }
            }
            else
            {
                // A block or king move that leaves the king safe ends the search and resets it to
                // phase one.
                if (StepOntoPossibleStepPositions(myKing, myEnemy))
                {
                    ResetCounters();
                    examineChechMate = false;
                    findingMyEnemyCurrentPositionInProgress = true;
                }
            }

            // The counter only reaches the piece count here after phase two has tried every
            // candidate, since phase one resets it above.
            if (iPieceCounter == pieceManager.pieces.Length)
            {
                ResetCounters();

                examineChechMate = false;
                findingMyEnemyCurrentPositionInProgress = true;
                Debug.Log("Vége a játéknak!");

                sakkEvaluate.enabled = true;
            }
        }
    }

    /// <summary>
    /// First king of the side to move in the piece list, or null when there is none.
    /// </summary>
    public override LogicChessPiece FindMyKing()
    {
        for (int i = 0; i < pieceManager.pieces.Length; i++)
        {
            if (pieceManager.pieces[i].color == currentPlayerColor && pieceManager.pieces[i].type == LogicChessPieceType.King)
            {
                return pieceManager.pieces[i];
            }
        }
        return null;
    }

    /// <summary>
    /// First opposing piece whose step positions include the king's square, or null when the king
    /// is not threatened that way.
    /// </summary>
    public override LogicChessPiece FindMyEnemy(LogicChessPiece myKing)
    {
        for (int i = 0; i < pieceManager.pieces.Length; i++)
        {
            if (pieceManager.pieces[i].color != currentPlayerColor)
            {
                for (int j = 0; j < pieceManager.pieces[i].stepPositions.Length; j++)
                {
                    if (pieceManager.pieces[i].stepPositions[j] == myKing.position)
                    {
                        return pieceManager.pieces[i];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Phase one step: looks, from the stored counters on, for one piece of the side to move that
    /// can hit the threatening piece's square and tests it. Each test moves a piece and asks for
    /// the previous layout back, so at most one candidate is tested per call.
    /// </summary>
    public override bool StepOntoMyEnemyCurrentPositions(LogicChessPiece myKing, LogicChessPiece myEnemy)
    {
        bool positionFound = false;
        int i;
        int j = 0;

        for (i = iPieceCounter; i < pieceManager.pieces.Length; i++)
        {
            if (pieceManager.pieces[i].color == currentPlayerColor)
            {
                // jPositionCounter applies only to the piece the search stopped on; it is reset to
                // 0 before the next piece.
                for (j = jPositionCounter; j < pieceManager.pieces[i].hitPositions.Length; j++)
                {
                    if (pieceManager.pieces[i].hitPositions[j] == myEnemy.position)
                    {
                        if (ExamineAbilityToContinue(myEnemy.position, pieceManager.pieces[i], myKing))
                        {
                            Debug.Log("current position-jére tudunk lépni");
                            return true;
                        }

                        // For a failed candidate the resume point is stored one past it; e.g.
                        // piece 3, hit index 1 stores iPieceCounter 3 and jPositionCounter 2.
                        positionFound = true;
                        iPieceCounter = i;
                        jPositionCounter = ++j;
                        break;
                    }
                }
            }

            if (positionFound) break;

            jPositionCounter = 0;
        }

        // When the loop ran out, i equals the piece count, which tells CheckMate that this phase
        // is exhausted.
        if (!positionFound)
        {
            iPieceCounter = i;
            jPositionCounter = j;
        }

        // Requests another call on the next frame; a successful candidate returns before this
        // line.
        examineChechMate = true;
        return false;
    }

    /// <summary>
    /// Plays the candidate move as a forced capture, refreshes the board, and reports whether the
    /// king is then out of danger; in both outcomes the layout saver is told to save and to go back
    /// to the previous layout.
    /// </summary>
    public override bool ExamineAbilityToContinue(LogicChessPosition myEnemyPosition, LogicChessPiece steppingPiece, LogicChessPiece myKing)
    {
        HitPiece(myEnemyPosition, steppingPiece, true);
        UpdateBoard();
        if (ExamineKing(myKing))
        {
            logicChessLayoutSaver.saveLayout = true;
            logicChessLayoutSaver.SetLoadPreviousLayout();
            return true;
        }
        else
        {            
            logicChessLayoutSaver.saveLayout = true;
            logicChessLayoutSaver.SetLoadPreviousLayout();
            return false;
        }
    }

    /// <summary>
    /// Clears every resume index of the checkmate search.
    /// </summary>
    public override void ResetCounters()
    {
        iPieceCounter = 0;
        jPositionCounter = 0;
        mPositionCounter = 0;
    }

    /// <summary>
    /// Phase two step: for each piece of the side to move, tries its step squares against the
    /// threatening piece's step squares. A shared square is tested as a block; for a king, any of
    /// its step squares that differs from the compared square is tested as a king move. Like phase
    /// one, it tests at most one candidate per call and stores where to resume.
    /// </summary>
    public override bool StepOntoPossibleStepPositions(LogicChessPiece myKing, LogicChessPiece myEnemy)
    {
        bool positionFound = false;
        bool isAbleToContinue = false;
        int i;
        int j = 0;
        int k = 0;

        for (i = iPieceCounter; i < pieceManager.pieces.Length; i++)
        {
            if (pieceManager.pieces[i].color == currentPlayerColor)
            {
                for (j = jPositionCounter; j < pieceManager.pieces[i].stepPositions.Length; j++)
                {
                    for (k = mPositionCounter; k < myEnemy.stepPositions.Length; k++)
                    {
                        isAbleToContinue = false;
                        if (pieceManager.pieces[i].stepPositions[j] == myEnemy.stepPositions[k])
                        {
                            isAbleToContinue = ExamineAbilityToContinue(myEnemy.stepPositions[k], pieceManager.pieces[i], myKing);
                            positionFound = true;
                        }
                        else if (pieceManager.pieces[i].type == LogicChessPieceType.King && pieceManager.pieces[i].stepPositions[j] != myEnemy.stepPositions[k])
                        {
                            isAbleToContinue = ExamineAbilityToContinue(pieceManager.pieces[i].stepPositions[j], pieceManager.pieces[i], myKing);
                            positionFound = true;
                        }

                        if (isAbleToContinue)
                        {
                            Debug.Log("step position-re tudunk lépni");
                            return true;
                        }

                        if (positionFound)
                        {
                            iPieceCounter = i;
                            jPositionCounter = j;
                            // The resume point is one past the tested pair, so the next call
                            // continues with the next threatening-piece square for the same piece
                            // and step.
                            mPositionCounter = ++k;
                            break;
                        }
                    }

                    if (positionFound) break;
                    // The innermost index restarts at 0 for each new step square of the piece.
                    mPositionCounter = 0;
                }
            }

            if (positionFound) break;
            jPositionCounter = 0;
        }

        // Exhaustion leaves i at the piece count, which ends the game in CheckMate.
        if (!positionFound)
        {
            iPieceCounter = i;
            jPositionCounter = j;
            mPositionCounter = k;
        }

        examineChechMate = true;
        return false;
    }

    /// <summary>
    /// Builds the answer list for the Steps quiz: every step square of each non-hidden layout piece
    /// that has a square, leaving out squares that are also its hit squares. Scores restart at zero
    /// and the total is the list length, so a square listed for two pieces counts twice in the
    /// total.
    /// </summary>
    public override void GetQuizStepsPositions()
    {
        quizStepsPositions = new LogicChessPosition[0];

        if (currentLayout)
        {
            int i;
            int j;

            for (i = 0; i < currentLayout.piecePositions.Length; i++)
            {
                if (currentLayout.piecePositions[i].position != null)
                {
                    for (j = 0; j < currentLayout.piecePositions[i].piece.stepPositions.Length; j++)
                    {
                        if (
                            !IsPositionInArray(currentLayout.piecePositions[i].piece.stepPositions[j], currentLayout.piecePositions[i].piece.hitPositions) &&
                            !currentLayout.piecePositions[i].hidden
                        )
                        {
                            quizStepsPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), quizStepsPositions, new LogicChessPosition[] { currentLayout.piecePositions[i].piece.stepPositions[j] });
                        }
                    }
                }
            }
        }

        quizStepsCorrect = 0;
        quizStepsWrong = 0;
        quizStepsCount = quizStepsPositions.Length;
    }

    /// <summary>
    /// Returns a copy of the array without any entry equal to the square, and disables the square's
    /// collider so it cannot be clicked again.
    /// </summary>
    public override LogicChessPosition[] RemovePosition(LogicChessPosition position, LogicChessPosition[] positions)
    {
        if (position.GetComponent<Collider>()) position.GetComponent<Collider>().enabled = false;

        LogicChessPosition[] newPositions = new LogicChessPosition[0];
        for (var j = 0; j < positions.Length; j++)
        {
            if (positions[j] != position)
            {
                newPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), newPositions, new LogicChessPosition[] { positions[j] });
            }
        }

        return newPositions;
    }

    /// <summary>
    /// Steps quiz marking: only clicks on empty squares count; a listed square is tinted and
    /// removed as correct, any other square is alerted and counted wrong, and either way its
    /// collider is turned off so each square is answered once.
    /// </summary>
    public override void UpdateQuizStepsClick(LogicChessPiece piece, LogicChessPosition position)
    {
        if (quizType == LogicChessQuizTpye.Steps)
        {
            if (!piece && position)
            {
                if (quizStepsPositions.Length > 0)
                {
                    if (IsPositionInArray(position, quizStepsPositions))
                    {
                        position.SetColor(positionManager.positionStepColor);
                        quizStepsPositions = RemovePosition(position, quizStepsPositions);
                        quizStepsCorrect++;
                    }
                    else if (position.GetComponent<Collider>())
                    {
                        position.GetComponent<Collider>().enabled = false;
                        positionManager.AlertWrongStep(position);
                        quizStepsWrong++;
                    }

                    // Clearing the last listed square ends the quiz and opens the scores.
                    if (quizStepsPositions.Length == 0) EndQuizSteps();
                }
            }

            // Every click in a Steps quiz is consumed here, so the normal move handling never runs
            // for it.
            gotAction = false;
        }
    }

    /// <summary>
    /// Records the square the piece leaves, then moves it; in knight quizzes the window count is
    /// updated and reaching any target square ends the quiz.
    /// </summary>
    public override void DoStep(LogicChessPiece piece, LogicChessPosition position)
    {
        stepPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), stepPositions, new LogicChessPosition[] { piece.position });

        piece.SetPosition(position);

        if (IsStepQuiz())
        {
            if (logicChessWindow) logicChessWindow.stepCountString = stepPositions.Length + string.Empty;

            if (IsPositionInArray(position, targetPositions))
            {
                EndStepQuiz();
            }
        }
    }

    /// <summary>
    /// True only for Quiz games with one of the three knight quiz types.
    /// </summary>
    public override bool IsStepQuiz()
    {
        if (gameType == LogicChessGameType.Quiz)
        {
            if (
                quizType == LogicChessQuizTpye.KnightToOppositeCorner ||
                quizType == LogicChessQuizTpye.KnightWalk ||
                quizType == LogicChessQuizTpye.KnightToNextCorner
            )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Opens the evaluate window with the minimum step count, the steps taken beyond it and the
    /// steps taken; e.g. a minimum of 6 reached in 8 steps passes 6, 2, 8, 8.
    /// </summary>
    public override void EndStepQuiz()
    {
        if (logicChessWindow)
        {
            logicChessWindow.SetButtonState(QuizButtonState.Evaluate);
            logicChessWindow.SetScores(minimumStepCount, stepPositions.Length - minimumStepCount, stepPositions.Length, stepPositions.Length, true);
            logicChessWindow.Show();
        }
    }

    /// <summary>
    /// Opens the evaluate window with the correct and wrong click counts and the expected square
    /// total.
    /// </summary>
    public override void EndQuizSteps()
    {
        if (logicChessWindow)
        {
            logicChessWindow.SetButtonState(QuizButtonState.Evaluate);
            logicChessWindow.SetScores(quizStepsCorrect, quizStepsWrong, quizStepsCount, quizStepsCount, true);
            logicChessWindow.Show();
        }
    }
    
    public override void UpdateBoard()
    {
        positionManager.UpdateBoard();
    }

    /// <summary>
    /// Replaces the selected piece's move lists in two cases and leaves them as they are otherwise:
    /// free play with ignored rules, and Base quizzes.
    /// </summary>
    public override void UpdatePiecePositions(LogicChessPiece selectedPiece)
    {
        int i;

        // With rules ignored, every empty square is a step and every square holding a piece of the
        // other color is a hit.
        if (gameType == LogicChessGameType.FreePlay && ignoreRules)
        {
            selectedPiece.stepPositions = new LogicChessPosition[0];
            selectedPiece.hitPositions = new LogicChessPosition[0];

            for (i = 0; i < positionManager.positions.Length; i++)
            {
                if (!positionManager.positions[i].piece) selectedPiece.stepPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), selectedPiece.stepPositions, new LogicChessPosition[] { positionManager.positions[i] });
                if (positionManager.positions[i].piece && positionManager.positions[i].piece.color != selectedPiece.color) selectedPiece.hitPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), selectedPiece.hitPositions, new LogicChessPosition[] { positionManager.positions[i] });
            }
        }

        // In Base quizzes the piece may only step to target squares that expect its color and type
        // and are still empty; it gets no hit squares.
        if (gameType == LogicChessGameType.Quiz && quizType == LogicChessQuizTpye.Base)
        {
            selectedPiece.stepPositions = new LogicChessPosition[0];
            selectedPiece.hitPositions = new LogicChessPosition[0];

			if (targetLayout)
			{
				for (i = 0; i < targetLayout.piecePositions.Length; i++)
				{
	                if ((targetLayout.piecePositions[i].piece.color == selectedPiece.color) && (targetLayout.piecePositions[i].piece.type == selectedPiece.type) && !targetLayout.piecePositions[i].position.piece) selectedPiece.stepPositions = (LogicChessPosition[])RuntimeServices.AddArrays(typeof(LogicChessPosition), selectedPiece.stepPositions, new LogicChessPosition[] { targetLayout.piecePositions[i].position });
				}
			}
        }
    }

    /// <summary>
    /// First board square whose transform sits at the given point, or null; Unity's Vector3
    /// equality allows a small tolerance.
    /// </summary>
    public override LogicChessPosition GetPositionByVector3(Vector3 homePosition)
    {
        foreach (LogicChessPosition position in positionManager.positions)
        {
            if (position.transform.position == homePosition) return position;
        }
        return null;
    }

    /// <summary>
    /// A piece may be selected if it belongs to the side to move, if rules are ignored, or in a
    /// Base quiz; null is never selectable.
    /// </summary>
    public override bool SelectionCorrect(LogicChessPiece piece, LogicChessPieceColor currentPlayerColor)
    {
        if (piece)
        {
            if (piece.color == currentPlayerColor) return true;
            if (ignoreRules) return true;
            if (gameType == LogicChessGameType.Quiz && quizType == LogicChessQuizTpye.Base) return true;
        }
        return false;
    }

    public override void UpdateHistory()
    {
        currentLayout.UpdateHistory();
    }

    /// <summary>
    /// Steps quizzes always deselect and knight quizzes always select, whatever was asked; both
    /// also pass doIfNeeded as false to the piece manager.
    /// </summary>
    public override void SetPieceSelection(LogicChessPiece piece, bool selected)
    {
        bool doIfNeeded = true;
        
        if (gameType == LogicChessGameType.Quiz)
        {
            if (quizType == LogicChessQuizTpye.Steps)
            {
                selected = false;
                doIfNeeded = false;
            }

            if (IsStepQuiz())
            {
                selected = true;
                doIfNeeded = false;
            }
        }

        pieceManager.selectColor = selectColor;
        pieceManager.SetPieceSelected(piece, selected, highLight, doIfNeeded);
    }

    /// <summary>
    /// Colors only alternate in free play under rules; ignored rules, quizzes and Step mode keep
    /// the same color.
    /// </summary>
    public override void SwitchPlayerColor()
    {
        bool doIfNeeded = true;
        if (ignoreRules) doIfNeeded = false;

        if (gameType == LogicChessGameType.Quiz) doIfNeeded = false;
        if (gameType == LogicChessGameType.Step) doIfNeeded = false;

        SwitchPlayerColor(doIfNeeded);
    }

    /// <summary>
    /// Flips the side to move and switches to that side's camera when one is assigned.
    /// </summary>
    public override void SwitchPlayerColor(bool doSwitch)
    {
        if (doSwitch)
        {
            if (currentPlayerColor == LogicChessPieceColor.White)
            {
                if (cameraBlack) cameraLinkManager.SwitchCamera(cameraBlack.name);
                SetPlayerColor(LogicChessPieceColor.Black);
            }
            else
            {
                if (cameraWhite) cameraLinkManager.SwitchCamera(cameraWhite.name);
                SetPlayerColor(LogicChessPieceColor.White);
            }
        }
    }

    public override void SetPlayerColor(LogicChessPieceColor color)
    {
        currentPlayerColor = color;
        positionManager.currentColor = color;
    }

    /// <summary>
    /// Turns every square collider on or off, which decides whether squares can be clicked; does
    /// nothing without a position manager.
    /// </summary>
    public override void SetCollidersEnable(bool _enabled)
    {
        if (positionManager)
        {
            foreach (LogicChessPosition position in positionManager.positions)
            {
                if (position.GetComponent<Collider>()) position.GetComponent<Collider>().enabled = _enabled;
            }
        }
    }

    /// <summary>
    /// Checks the array for the same square object; an empty array gives false.
    /// </summary>
    public override bool IsPositionInArray(LogicChessPosition position, LogicChessPosition[] array)
    {
        foreach (LogicChessPosition colorPosition in array)
        {
            if (colorPosition == position) return true;
        }
        return false;
    }

    /// <summary>
    /// Loads the texts or the next question for a quiz. Knight quizzes fill the window labels from
    /// the question data, converted for right-to-left languages when needed. Other non-Base quizzes
    /// pick a question node, show it through DoShowQuestion and set up the layout.
    /// </summary>
    public override void DoGetCurrentQuestion()
    {
        answerRating = QuizRating.Pending;

        if (allNodes != null && gameType == LogicChessGameType.Quiz)
        {
            if (IsStepQuiz() && logicChessWindow)
            {
                string title_string = null;
                string stepCount_label_string = null;
                string stepCount_string = null;
                string minStepCount_label_string = null;
                string minStepCount_string = null;
                string buttonRestart_string = null;
                string buttonBackwards_string = null;
                string buttonSolution_string = null;

                title_string = allNodes.attributes["cim"];
                stepCount_label_string = allNodes.children[0].attributes["lepes1"];
                minStepCount_label_string = allNodes.children[0].attributes["lepes2"];
                buttonRestart_string = allNodes.children[1].attributes["gomb1"];
                buttonBackwards_string = allNodes.children[1].attributes["gomb2"];
                buttonSolution_string = allNodes.children[1].attributes["gomb3"];

                if (kService.data.IsRightToLeft())
                {
                    title_string = kConverter.TextToRTL(title_string);
                    stepCount_label_string = kConverter.TextToRTL(stepCount_label_string);
                    minStepCount_label_string = kConverter.TextToRTL(minStepCount_label_string);
                    buttonRestart_string = kConverter.TextToRTL(buttonRestart_string);
                    buttonBackwards_string = kConverter.TextToRTL(buttonBackwards_string);
                    buttonSolution_string = kConverter.TextToRTL(buttonSolution_string);
                }

                // The counts are numbers turned into text, not read from the question data.
                stepCount_string = stepPositions.Length + string.Empty;
                minStepCount_string = minimumStepCount + string.Empty;

                logicChessWindow.SetWindowTitle(title_string);
                logicChessWindow.stepCountLabelString = stepCount_label_string;
                logicChessWindow.stepCountString = stepCount_string;
                logicChessWindow.minStepCountLabelString = minStepCount_label_string;
                logicChessWindow.minStepCountString = minStepCount_string;
                logicChessWindow.buttonRestartString = buttonRestart_string;
                logicChessWindow.buttonBackString = buttonBackwards_string;
                logicChessWindow.buttonSolutionString = buttonSolution_string;
            }
            else if (quizType != LogicChessQuizTpye.Base)
            {
                currentNode = null;

                // Test mode takes questions in order, using the number of already given ids as the
                // next index.
                if (logicControl.testMode)
                {
                    if (allNodes.children.Length > hasGivenIds.Length)
                    {
                        currentNode = allNodes.children[hasGivenIds.Length];
                        SetObjectIdToGiven(hasGivenIds.Length + string.Empty);
                    }
                }
                else
                {
                    int id = 0;
                    string idString = string.Empty;
                    int maxTryCount = 0;

                    // Random picks retry while the id was already given, with at most child count
                    // plus two draws; e.g. with 3 children the 5th draw is kept even if given
                    // before.
                    while (true)
                    {
                        id = UnityEngine.Random.Range(0, allNodes.children.Length);
                        idString = id + string.Empty;
                        if (!HasObjectIdGiven(idString)) break;
                        if (maxTryCount > allNodes.children.Length) break;
                        maxTryCount++;
                    }

                    SetObjectIdToGiven(idString);

                    // With no children the drawn id is 0, so this guard leaves currentNode null
                    // and the warning below is logged.
                    if (allNodes.children.Length > id) currentNode = allNodes.children[id];
                }

                if (currentNode == null) Debug.LogWarning("(" + this.GetType() + ") No question node");

                // StartCoroutine runs the coroutine up to its first yield before returning, so
                // when a node was chosen, the layout it names is already selected before
                // SetupPieces below.
                StartCoroutine(DoShowQuestion());

                if (currentLayout)
                {
                    currentLayout.SetupPieces(true);
                    GetQuizStepsPositions();
                }
            }
        }
    }

    /// <summary>
    /// Waits until a question node exists, then writes its task text to the window, switches
    /// currentLayout to the layout named by the node, shows the window when it is hidden or fading
    /// out, and prepares feedback by name or by default.
    /// </summary>
    public virtual System.Collections.IEnumerator DoShowQuestion()
    {
        int i;
        string feedbackName = string.Empty;
        string currentLayoutName = string.Empty;

        // Polls every half second, so without a node this coroutine keeps waiting.
        while (currentNode == null)
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("!currentNode");
        }

        if (logicChessWindow && gotNodes && currentNode != null)
        {
            string question = string.Empty;
            // The task text is framed by newlines, with the shared task text first and the node's
            // own task text after it.
            question = question + "\n";

            if (allNodes.HasAttribute("feladat")) question = question + allNodes.attributes["feladat"];
            if (currentNode.HasAttribute("feladat")) question = question + currentNode.attributes["feladat"];

            question = question + "\n";

            logicChessWindow.SetQuestion(question);
            logicChessWindow.ClearAnswers();

            if (currentNode.HasAttribute("nolang_layout"))
            {
                currentLayoutName = currentNode.attributes["nolang_layout"];
                // The layout is matched by object name among all layouts in the scene; with no
                // match currentLayout stays unchanged.
                LogicChessTableLayout[] allLayouts = (LogicChessTableLayout[])FindObjectsOfType(typeof(LogicChessTableLayout));
                for (i = 0; i < allLayouts.Length; i++)
                {
                    if (allLayouts[i].name == currentLayoutName)
                    {
                        currentLayout = allLayouts[i];
                        break;
                    }
                }
            }

            if (!logicChessWindow.enabled || logicChessWindow.GetFadingState() == GUIFadingState.FadingOut) logicChessWindow.Show();
            if (currentNode.HasAttribute("nolang_feedback")) feedbackName = currentNode.attributes["nolang_feedback"];
        }

        // Feedback is prepared even when the window or the node was missing, with the default
        // feedback in that case.
        if (feedback)
        {
            if (kUtils.StringEmpty(feedbackName)) feedback.PrepareFeedback();
            else feedback.PrepareFeedback(feedbackName);
        }
    }

    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }

    public override void ResetLogic()
    {
        base.ResetLogic();
    }

    public override void ResetData()
    {
        base.ResetData();
    }

    public override void ResetWindows()
    {
        base.ResetWindows();
    }

}
