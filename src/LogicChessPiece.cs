/*
 * Represents one chess piece as a Unity component that sits on a board made of linked position
 * objects. In edit mode, Update snaps the piece to the nearest position. When that position
 * changes, or the updatePositions flag is set, Update asks the position and piece managers to
 * rebuild board state; in play mode it drives the state object instead. SetPosition moves the
 * piece, records pawn double steps and recomputes step, hit and castling targets through
 * GetStepPositions. GetStepPositions reads the neighbour links of the current position and the
 * position manager's directional queries. The managers are looked up in Awake, so methods that use
 * them depend on Awake having run first.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class LogicChessPiece : MonoBehaviour {


	/// <summary>
	/// Holds the selected and hit flags and the per-frame play behaviour. Update calls it without a
	/// null check.
	/// </summary>
	public LogicChessPieceState state;

	//Config
	//Shared
	public LogicChessPieceColor color;
	public LogicChessPieceType type;
	public LogicChessPosition position;

	/// <summary>
	/// These arrays start empty so the transform getters and SetSelected can loop over them before
	/// GetStepPositions has run.
	/// </summary>
	public LogicChessPosition[] stepPositions = new LogicChessPosition[0];
	public LogicChessPosition[] hitPositions = new LogicChessPosition[0];
	/// <summary>
	/// Grown only by AddDangerPositions; GetStepPositions does not reset it, unlike the other three
	/// arrays.
	/// </summary>
	public LogicChessPosition[] dangerPositions = new LogicChessPosition[0];
	public LogicChessPosition[] castlingPositions = new LogicChessPosition[0];
	/// <summary>
	/// Kept parallel to castlingPositions: CheckCastling always appends a target and its rook
	/// together, so index i of each array belongs to the same castling option.
	/// </summary>
	public LogicChessPiece[] castlingPieces = new LogicChessPiece[0];

	/// <summary>
	/// One-shot flag, read only in edit mode, where it forces a full board refresh in Update and is
	/// then cleared. SetSelected(true) also sets it.
	/// </summary>
	public bool updatePositions = false;

	/// <summary>
	/// One-shot inspector commands: on the next Update, in either mode, the transform moves to the
	/// matching stored vector and the flag resets to false.
	/// </summary>
	public bool setHomePosition = false;
	public bool setBasePosition = false;
	public bool setKnockOutPosition = false;
	
	bool getHomePosition = false;
	bool getStandardPositions = false;
	
	/// <summary>
	/// Last values Update and UpdateEditorPositions compared against, so work happens only when
	/// something moved.
	/// </summary>
	LogicChessPosition lastPosition;
	Vector3 lastTransformPosition;


	//Position Data
	//Trasforms
	[HideInInspector]
	public Vector3 homePosition;
	[HideInInspector]
	public Vector3 basePosition;
	public Transform baseTransform;
	[HideInInspector]
	public Vector3 knockOutPosition;
	public Transform knockOutTransform;

	private LogicChessPositionManager positionManager;
	private LogicChessPieceManager pieceManager;

	/// <summary>
	/// Target square of this pawn's last two-square advance. It is cleared when the pawn makes any
	/// other move or is captured.
	/// </summary>
	private LogicChessPosition pawnDoubleStepPosition;

	private Renderer[] renderers = new Renderer[0];

	//constructor
	public LogicChessPiece(){
		state = new LogicChessPieceState();
	}

	/// <summary>
	/// Returns a new array holding array followed by items; the input is not changed. Example:
	/// Add([a], b, c) gives [a, b, c]. Each call copies everything, so building an array in a loop
	/// costs more as it grows.
	/// </summary>
	private static T[] Add<T>(T[] array, params T[] items){
		T[] result = new T[array.Length + items.Length];
		array.CopyTo(result, 0);
		items.CopyTo(result, array.Length);
		return result;
	}

	/// <summary>
	/// Assigned managers are kept; they are searched for in the scene only if unset.
	/// GetComponentsInChildren includes this object's own renderer, so Hide and Show affect the
	/// root as well.
	/// </summary>
	public virtual void Awake () {
		if (!positionManager) positionManager = (LogicChessPositionManager) FindObjectOfType(typeof (LogicChessPositionManager));
		if (!pieceManager) pieceManager = (LogicChessPieceManager) FindObjectOfType(typeof (LogicChessPieceManager));

		renderers = new Renderer[0];
		foreach (Renderer r in gameObject.GetComponentsInChildren(typeof(Renderer))){
			renderers = Add(renderers, r);
		}

		UpdatePositionTransforms ();
	}

	/// <summary>
	/// Syncs in two directions. If a helper transform is missing, one is created, placed as a
	/// sibling of the piece at the stored vector. If it exists, the stored vector is read back from
	/// it, so moving the helper in the scene updates the stored point.
	/// </summary>
	public virtual void UpdatePositionTransforms(){
		if (!knockOutTransform){
			knockOutTransform = new GameObject("ko_" + gameObject.name).transform;
			knockOutTransform.parent = transform.parent;
			knockOutTransform.position = knockOutPosition;
		}else{
			knockOutPosition = knockOutTransform.position;
		}
		if (!baseTransform){
			baseTransform = new GameObject("base_" + gameObject.name).transform;
			baseTransform.parent = transform.parent;
			baseTransform.position = basePosition;
		}else{
			basePosition = baseTransform.position;
		}
	}
	
	/// <summary>
	/// The state is set up only in play mode, and only when this object itself carries a Renderer
	/// and a piece manager was found.
	/// </summary>
	public virtual void Start () {
		if (Application.isPlaying) {
			if (state != null && pieceManager && GetComponent<Renderer> ()){
				state.Setup (pieceManager, this);
			}
		}
	}
	
	public virtual void Update () {


		if (Application.isPlaying) {
			state.Update();
		} else {
			UpdateEditorPositions();

			// Refresh order matters: the manager's current colour is set to this piece's and
			// directions are recomputed first, then both managers reset before piece positions are
			// recomputed.
			if (lastPosition != position || updatePositions){
				positionManager.currentColor = color;
				positionManager.UpdateDirections ();
				positionManager.ResetPieces ();
				pieceManager.ResetPieces ();
				pieceManager.UpdatePositions ();
				lastPosition = position;
				updatePositions = false;
			}
		}


		if (setHomePosition){
			SetHomePosition();
			setHomePosition = false;
		}

		if (setBasePosition){
			SetBasePosition();
			setBasePosition = false;
		}

		if (setKnockOutPosition){
			SetKnockOutPosition();
			setKnockOutPosition = false;
		}

		if (getStandardPositions){
			GetStandardPositions();
			getStandardPositions = false;
		}

		
		if (getHomePosition){
			GetHomePosition();
			getHomePosition = false;
		}


		// Every frame this re-links the square to this piece and clears the hit flag. SetHit(true)
		// nulls position, which keeps this branch from undoing a capture.
		if (position) {
			position.piece = this;
			state.hit = false;
		}
	}
	
	/// <summary>
	/// Reads this piece's world position with the piece manager turned to yaw 0 and then yaw 90,
	/// storing them as the knock-out and base points. The manager is left at yaw 0 whatever its yaw
	/// was before. The two values differ only if this transform moves with the manager.
	/// </summary>
	public virtual void GetStandardPositions(){
		if (pieceManager){
			Vector3 angles;

			//p1
			angles = pieceManager.transform.localEulerAngles;
			angles.y = 0;
			pieceManager.transform.localEulerAngles = angles;
			knockOutPosition = transform.position;

			//p2
			angles = pieceManager.transform.localEulerAngles;
			angles.y = 90;
			pieceManager.transform.localEulerAngles = angles;
			basePosition = transform.position;

			//reset
			angles = pieceManager.transform.localEulerAngles;
			angles.y = 0;
			pieceManager.transform.localEulerAngles = angles;
						
		}

	}

	public virtual void GetHomePosition(){
		if (pieceManager){
			homePosition = transform.position;
		}
	}

	/// <summary>
	/// Vector3.zero is treated as "not set", so a point stored exactly at the origin is never
	/// applied. The same holds for the two setters below.
	/// </summary>
	public virtual void SetKnockOutPosition(){
		if (knockOutPosition != Vector3.zero) transform.position = knockOutPosition;
	}

	public virtual void SetHomePosition(){
		if (homePosition != Vector3.zero) transform.position = homePosition;
	}

	public virtual void SetBasePosition(){
		if (basePosition != Vector3.zero) transform.position = basePosition;
	}
	
	public virtual void SetPosition(){
		SetPosition (position);
	}

	/// <summary>
	/// The double-step test must compare against the old position before it is overwritten.
	/// Example: if newPosition equals position.forward.forward, the target is remembered for en
	/// passant.
	/// </summary>
	public virtual void SetPosition(LogicChessPosition newPosition){

		if (type == LogicChessPieceType.Pawn){
			if (position && position.forward && position.forward.forward && newPosition == position.forward.forward){
				pawnDoubleStepPosition = newPosition;
			}else{
				pawnDoubleStepPosition = null;
			}
		}

		// Every move clears the opposing colour's double-step records, so an en passant chance
		// lasts only until this side moves.
		pieceManager.ClearPawnDoubleStepPosition (color == LogicChessPieceColor.White ? LogicChessPieceColor.Black : LogicChessPieceColor.White);

		position = newPosition;
		if (position) {
			transform.position = position.transform.position;
			position.piece = this;
		}

		// Targets are recomputed from the new square so highlights and later checks match the move
		// just made.
		GetStepPositions ();

	}

	//DrawGizmos
	public virtual void OnDrawGizmosSelected(){ 

		//Transforms
		if (knockOutPosition != Vector3.zero) DrawPosition (knockOutPosition, pieceManager.knockOutColor);
		if (basePosition != Vector3.zero) DrawPosition (basePosition, pieceManager.baseColor);

		if (position) {
			DrawPosition ();
			position.DrawPosition ();
			position.DrawStepPositions ();
			position.DrawHitPositions ();
			position.DrawDangerPositions();
			position.DrawCastlingPositions();
		}

	}

	public virtual void DrawPosition(){
		if (position) DrawPosition (position.transform.position, pieceManager.positionColor);
	}

	/// <summary>
	/// Runs only when the transform was dragged and the piece already has a square. It snaps the
	/// piece to the closest position and stores the snapped point as the new reference.
	/// </summary>
	public virtual void UpdateEditorPositions(){
		if (lastTransformPosition != transform.position) {
			if (position){
				position = positionManager.GetClosestPosition(this);
				transform.position = position.transform.position;
				lastTransformPosition = transform.position;
			}
		}
	}
	
	/// <summary>
	/// Step, hit and castling arrays are rebuilt from scratch each call; danger positions carry
	/// over.
	/// </summary>
	public virtual LogicChessPosition[] GetStepPositions(){
		stepPositions = new LogicChessPosition[0];
		hitPositions = new LogicChessPosition[0];
		castlingPositions = new LogicChessPosition[0];
		castlingPieces = new LogicChessPiece[0];
	
		if (position) {
			switch (type) {
			case LogicChessPieceType.Pawn:
				if (position.forward && !position.forward.piece){
					stepPositions = Add(stepPositions, position.forward);
					// The double step is allowed only where position.back exists but has no back
					// of its own, that is on the second row from the piece's rear edge.
					if (position.back && !position.back.back){
						if (position.forward.forward){
							if (!position.forward.forward.piece) stepPositions = Add(stepPositions, position.forward.forward);
						} 
					}
				} 
				// Diagonal squares are added when empty or held by an enemy. Empty ones stay so en
				// passant can be offered; SetSelected filters them when highlighting.
				if (position.forwardLeft){
					if (!position.forwardLeft.piece || position.forwardLeft.piece.color != color) {
						hitPositions = Add(hitPositions, position.forwardLeft);
					}
				}
				if (position.forwardRight){
					if (!position.forwardRight.piece || position.forwardRight.piece.color != color) {
						hitPositions = Add(hitPositions, position.forwardRight);
					}
				}
				break;
			case LogicChessPieceType.King:
				stepPositions = Add(stepPositions, positionManager.GetForward(position,this,1));
				stepPositions = Add(stepPositions, positionManager.GetBack(position,this,1));
				stepPositions = Add(stepPositions, positionManager.GetRight(position,this,1));
				stepPositions = Add(stepPositions, positionManager.GetLeft(position,this,1));
				// The diagonal queries receive the piece type. The knight case below reuses them
				// with range 1, so their result depends on that argument.
				stepPositions = Add(stepPositions, positionManager.GetForwardLeft(position,this,1,type));
				stepPositions = Add(stepPositions, positionManager.GetForwardRight(position,this,1,type));
				stepPositions = Add(stepPositions, positionManager.GetBackLeft(position,this,1,type));
				stepPositions = Add(stepPositions, positionManager.GetBackRight(position,this,1,type));
				
				hitPositions = CloneHitPositions(stepPositions);

				// Runs after the arrays were cleared above, so castling targets are appended to an
				// empty list.
				CheckCastling();

				break;
			case LogicChessPieceType.Queen:
				// A range of 8 covers a full board line in each direction.
				stepPositions = Add(stepPositions, positionManager.GetForward(position,this,8));
				stepPositions = Add(stepPositions, positionManager.GetBack(position,this,8));
				stepPositions = Add(stepPositions, positionManager.GetRight(position,this,8));
				stepPositions = Add(stepPositions, positionManager.GetLeft(position,this,8));
				stepPositions = Add(stepPositions, positionManager.GetForwardLeft(position,this,8,type));
				stepPositions = Add(stepPositions, positionManager.GetForwardRight(position,this,8,type));
				stepPositions = Add(stepPositions, positionManager.GetBackLeft(position,this,8,type));
				stepPositions = Add(stepPositions, positionManager.GetBackRight(position,this,8,type));

				hitPositions = CloneHitPositions(stepPositions);

				break;
			case LogicChessPieceType.Rook:
				stepPositions = Add(stepPositions, positionManager.GetForward(position,this,8));
				stepPositions = Add(stepPositions, positionManager.GetBack(position,this,8));
				stepPositions = Add(stepPositions, positionManager.GetRight(position,this,8));
				stepPositions = Add(stepPositions, positionManager.GetLeft(position,this,8));
				
				hitPositions = CloneHitPositions(stepPositions);
				break;
			case LogicChessPieceType.Bishop:
				stepPositions = Add(stepPositions, positionManager.GetForwardLeft(position,this,8,type));
				stepPositions = Add(stepPositions, positionManager.GetForwardRight(position,this,8,type));
				stepPositions = Add(stepPositions, positionManager.GetBackLeft(position,this,8,type));
				stepPositions = Add(stepPositions, positionManager.GetBackRight(position,this,8,type));
				
				hitPositions = CloneHitPositions(stepPositions);
				break;
			case LogicChessPieceType.Knight:
				stepPositions = Add(stepPositions, positionManager.GetForwardLeft(position,this,1,type));
				stepPositions = Add(stepPositions, positionManager.GetForwardRight(position,this,1,type));
				stepPositions = Add(stepPositions, positionManager.GetBackLeft(position,this,1,type));
				stepPositions = Add(stepPositions, positionManager.GetBackRight(position,this,1,type));
				
				hitPositions = CloneHitPositions(stepPositions);
				break;
			}
		} 

		return stepPositions;
		
	}

	/// <summary>
	/// Keeps only non-null squares holding an enemy piece. Example: [empty, enemy, own] gives
	/// [enemy].
	/// </summary>
	public virtual LogicChessPosition[] CloneHitPositions(LogicChessPosition[] stepPositions){
		LogicChessPosition[] positions = new LogicChessPosition[0];

		foreach (LogicChessPosition p in stepPositions){
			if (p && p.piece && p.piece.color != color) positions = Add(positions, p);
		}
		return positions;
	}

	/// <summary>
	/// These getters map a target array to its transforms in the same order.
	/// </summary>
	public virtual Transform[] GetHitPositionTransforms(){
		Transform[] transforms = new Transform[0];

		foreach (LogicChessPosition p in hitPositions){
			transforms = Add(transforms, p.transform);
		}
		return transforms;
	}


	public virtual Transform[] GetDangerPositionTransforms(){
		Transform[] transforms = new Transform[0];
		
		foreach (LogicChessPosition p in dangerPositions){
			transforms = Add(transforms, p.transform);
		}
		return transforms;
	}

	public virtual Transform[] GetCastlingPositionTransforms(){
		Transform[] transforms = new Transform[0];
		
		foreach (LogicChessPosition p in castlingPositions){
			transforms = Add(transforms, p.transform);
		}
		return transforms;
	}


	/// <summary>
	/// Null entries are skipped here, so any gaps in stepPositions are dropped.
	/// </summary>
	public virtual Transform[] GetStepPositionTransforms(){

		Transform[] transforms = new Transform[0];
		
		foreach (LogicChessPosition p in stepPositions){
			if (p)transforms = Add(transforms, p.transform);
		}
		return transforms;
	}

	/// <summary>
	/// Returns a lowercase letter for black and uppercase for white, e.g. a white knight gives "N".
	/// An unlisted type gives an empty string.
	/// </summary>
	public virtual string GetFENCode(){
		string c = string.Empty;

		switch (type){
		case LogicChessPieceType.Pawn:
			c = "p";
			break;
		case LogicChessPieceType.King:
			c = "k";
			break;
		case LogicChessPieceType.Queen:
			c = "q";
			break;
		case LogicChessPieceType.Rook:
			c = "r";
			break;
		case LogicChessPieceType.Bishop:
			c = "b";
			break;
		case LogicChessPieceType.Knight:
			c = "n";
			break;
		}

		if (color == LogicChessPieceColor.White) c = c.ToUpper ();

		return c;
	}

	/// <summary>
	/// Draws a horizontal cross centred on the point, each arm pieceSize long. For example,
	/// pieceSize 0.5 gives two lines of length 1.
	/// </summary>
	public virtual void DrawPosition(Vector3 position, Color color){
		Gizmos.color = color;

		float s = pieceManager.pieceSize;

		Vector3[] vertices = new Vector3[]{
			position - Vector3.right * s,
			position + Vector3.right * s,
			position - Vector3.forward * s,
			position + Vector3.forward * s,
		};

		Gizmos.DrawLine (vertices [0], vertices [1]);
		Gizmos.DrawLine (vertices [2], vertices [3]);
	}

	public virtual void SetSelected(bool _selected){
		SetSelected (_selected, 0);
	}

	/// <summary>
	/// Highlight levels add up: above 0 shows empty step and castling squares, above 1 adds hit
	/// squares, above 2 adds danger squares. Deselecting does not reset any colours here.
	/// </summary>
	public virtual void SetSelected(bool _selected, int highLight){

		if (_selected) updatePositions = true;

		state.selected = _selected;

		if (_selected) {
		
			LogicChessPosition position = null;
			if (highLight > 0) {
				foreach (object p in stepPositions) { position = ((LogicChessPosition)p); if (position && !position.piece) position.SetColor (positionManager.positionStepColor);}
				foreach (object p in castlingPositions) { position = ((LogicChessPosition)p); if (!position.piece) position.SetColor (positionManager.positionCastlingColor);}
			}
			if (highLight > 1) {
				// Hit squares light up only when occupied, or when en passant applies and this
				// piece is a pawn.
				foreach (object p in hitPositions) { position = ((LogicChessPosition)p); if (position.piece || (position.GetEnPassant() && type == LogicChessPieceType.Pawn))position.SetColor (positionManager.positionHitColor);}

				
			}
			if (highLight > 2) {
				foreach (object p in dangerPositions) { position = ((LogicChessPosition)p); position.SetColor (positionManager.positionDangerColor);}

			}
		}
	}
	
	/// <summary>
	/// The hit flag is set before deselecting, so the manager sees the captured state. Clearing
	/// position and the double-step record removes the piece from the board logic.
	/// </summary>
	public virtual void SetHit(bool _hit){

		state.hit = _hit;
		if (pieceManager.GetSelectedPiece() == this) pieceManager.SetPieceSelected(this, false);

		if (_hit) {
			position = null;
			pawnDoubleStepPosition = null;
		}
	}

	public virtual void ResetPawnDoubleStepPosition(){
		pawnDoubleStepPosition = null;
	}

	public virtual void SetPawnDoubleStepPosition(LogicChessPosition newPosition){
		pawnDoubleStepPosition = newPosition;
	}
	public virtual LogicChessPosition GetPawnDoubleStepPosition(){
		return pawnDoubleStepPosition;
	}

	/// <summary>
	/// Acts only on renderers cached in Awake and on the collider on this object itself.
	/// </summary>
	public virtual void Hide(){
		foreach (Renderer r in this.renderers) if (r) r.enabled = false ;
		if (GetComponent<Collider>()) GetComponent<Collider>().enabled = false;
	}

	public virtual void Show(){
		foreach (Renderer r in this.renderers) if (r) r.enabled = true;
		if (GetComponent<Collider>()) GetComponent<Collider>().enabled = true;
	}

	public virtual void ResetState(){
		state.selected = false;
		state.hit = false;
	}

	/// <summary>
	/// Duplicates are ignored, so repeated danger scans do not grow the array.
	/// </summary>
	public virtual void AddDangerPositions(LogicChessPosition position){
		if (position && !positionManager.IsPositionInArray (position, dangerPositions)) dangerPositions = Add(dangerPositions, position); 
	}

	/// <summary>
	/// Only a king applies, and only when its own square is not in its danger list. Same-colour
	/// rooks on home squares are collected first. Each candidate rook's castling arrays are cleared
	/// before it is tested.
	/// </summary>
	public virtual void CheckCastling(){
		LogicChessPiece piece;
		LogicChessPosition position;
		LogicChessPiece rook = null;
		LogicChessPiece[] homePositionRooks = new LogicChessPiece[0];

		if (type == LogicChessPieceType.King){
			if (!positionManager.IsPositionInArray(this.position, dangerPositions)) {
				homePositionRooks = new LogicChessPiece[0];
				foreach (object p in pieceManager.pieces){				
					piece = ((LogicChessPiece) p);
					if (piece.type == LogicChessPieceType.Rook && piece.color == color && piece.position && piece.position.IsHomePosition()){
						homePositionRooks = Add(homePositionRooks, piece);
					}
				}

				if (this.position && this.position.IsHomePosition() && homePositionRooks.Length > 0){
					foreach (object rk in homePositionRooks){
						rook = ((LogicChessPiece) rk);
						rook.castlingPositions = new LogicChessPosition[0];
						rook.castlingPieces = new LogicChessPiece[0];
						// A rook with a left neighbour but no right one walks left over empty
						// squares. It stops on the square next to the king; any other piece or the
						// board edge cancels the walk. Example: rook on h, king on e: the walk
						// stops at f, requires f and g to be absent from the rook's danger list,
						// and offers g.
						if (rook.position.left && !rook.position.right) {
							position = rook.position.left.piece ? null : rook.position.left;
							while (position){
								if (position.left){
									if (position.left.piece){
										if (position.left.piece.type == LogicChessPieceType.King){
											break;
										}else{
											position = null;
											break;
										}
									}
									position = position.left;
								}else{
									position = null;
									break;
								}
							}

							if (position && position && position.right 
							    && !positionManager.IsPositionInArray(position, rook.dangerPositions)
							    && !positionManager.IsPositionInArray(position.right, rook.dangerPositions)){
								if (rook.color == LogicChessPieceColor.White){
									castlingPositions = Add(castlingPositions, position.right);
									castlingPieces = Add(castlingPieces, rook);
								}else{
									// For black on this side, the square beyond, the rook's own
									// square, must also be free of danger.
									if (!positionManager.IsPositionInArray(position.right.right, rook.dangerPositions)){
										castlingPositions = Add(castlingPositions, position.right);
										castlingPieces = Add(castlingPieces, rook);
									}
								}
							}
						}else if (!rook.position.left && rook.position.right) {
							position = rook.position.right.piece ? null : rook.position.right;
							while (position){
								if (position.right){
									if (position.right.piece){
										if (position.right.piece.type == LogicChessPieceType.King){
											break;
										}else{
											position = null;
											break;
										}
										
									}
									position = position.right;
								}else{
									position = null;
									break;
								}
							}
							
							if (position && position && position.left 
							    && !positionManager.IsPositionInArray(position, rook.dangerPositions)
							    && !positionManager.IsPositionInArray(position.left, rook.dangerPositions)){
								if (rook.color == LogicChessPieceColor.White){
									// For white on this side, the square beyond the target must
									// also be outside the rook's danger list.
									if (!positionManager.IsPositionInArray(position.left.left, rook.dangerPositions)){
										castlingPositions = Add(castlingPositions, position.left);
										castlingPieces = Add(castlingPieces, rook);
									}
								}else{
									castlingPositions = Add(castlingPositions, position.left);
									castlingPieces = Add(castlingPieces, rook);
								}

							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true for no piece, a rook or a king.
	/// </summary>
	public virtual bool CanPieceInCastling(LogicChessPiece piece){
		return (!piece || piece.type == LogicChessPieceType.Rook || piece.type == LogicChessPieceType.King);
	}

}
