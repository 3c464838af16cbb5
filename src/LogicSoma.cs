/*
 * Runs a cube-piece puzzle: pieces are dragged on a whole-unit grid and turned in 90-degree steps
 * until every cube of each included piece sits on a cell of the selected game's solution layout.
 * StartGame restores the piece poses, builds the solution cell list and turns input on; Update
 * then raycasts the mouse each frame to select a piece, rotate it via arrow handles or drag it
 * along the click plane. After each move or turn, UpdateShapeCubeDatas recomputes rounded world
 * cube cells, CheckCubeCollisions undoes the change if the selected piece overlaps another, and
 * CheckCompletion compares against the solution cells. Completion stops input and shows the
 * evaluation window.
 */
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class LogicSoma : Logic
{
	/// <summary>
	/// Origin for moveLimits: dragged positions are clamped to this transform's position plus the
	/// per-axis limits.
	/// </summary>
	public Transform gameParent;
	public kCameraControl gameCamera;
	public WindowEvaluate windowEvaluate;
	
	/// <summary>
	/// When false, SetArrowsVisible never turns the click plane's renderer on.
	/// </summary>
	public bool clickPlaneVisible;
	
	/// <summary>
	/// Drag raycasts hit this collider; it is moved to the selected piece's position so hits land
	/// at that piece's depth.
	/// </summary>
	public Transform clickPlane;
	
	/// <summary>
	/// Each axis holds x as the lower and y as the upper offset from gameParent, as used by the
	/// clamp in Update.
	/// </summary>
	public SomaPieceMoveLimits moveLimits;
	
	/// <summary>
	/// Selected piece; null means nothing is selected, and CheckCubeCollisions then reports no
	/// collision.
	/// </summary>
	protected Transform currentPiece;
	/// <summary>
	/// Last piece picked by a click; Update makes it current again when an arrow is hit.
	/// </summary>
	protected Transform lastPiece;
	
	/// <summary>
	/// The layer of pieces[0] is used as the raycast mask for picking, so Update needs at least one
	/// entry.
	/// </summary>
	public SomaPieceStruct[] pieces;
	
	public SomaGameStruct[] games;
	
	/// <summary>
	/// Index into games; must be valid before ResetPieces, IsPieceExcluded or
	/// UpdateSolutionCubeDatas run.
	/// </summary>
	public int currentGameIndex;
	
	public SomaArrowsStruct arrows;
	
	public SomaDebugStruct debug;
	
	/// <summary>
	/// Multiplied by Time.deltaTime as the Slerp factor; at 60 frames per second, 8 gives about
	/// 0.13 of the remaining turn per frame.
	/// </summary>
	public float rotationSpeed;
	
	/// <summary>
	/// Holds the piece's rotation from before the latest turn, while desiredTransform holds its
	/// target; while they differ, Update slerps the visible rotation toward the target.
	/// </summary>
	protected Transform currentTransform;
	protected Transform desiredTransform;
	
	/// <summary>
	/// Rounded world cells of the current solution, rebuilt by UpdateSolutionCubeDatas and read by
	/// CheckCompletion.
	/// </summary>
	protected Vector3[] currentSolutionCubeAbsolutePositions;
	
	protected LayerMask layerMask;
	
	protected bool gameActive;
	protected bool showControls;
	/// <summary>
	/// Set when a turn succeeds during a press; blocks dragging and the click-away check until the
	/// button is released.
	/// </summary>
	protected bool pieceRotated;
	protected bool isPieceDragged;
	/// <summary>
	/// Previous frame's button state, so Update reacts to a press only on the frame it begins.
	/// </summary>
	protected bool lastButtonDown;
	protected bool updateShapeCubeDatas;
	
	/// <summary>
	/// Offset between the drag hit point and the piece position, taken on the first drag frame;
	/// zero means not taken yet.
	/// </summary>
	protected Vector3 clickOffset;
	
	protected CommonClickHandler commonClickHandler;
	
	/// <summary>
	/// Empty arrays let the loops run zero times before real data is assigned.
	/// </summary>
	public LogicSoma ()
	{
		clickPlaneVisible = true;
		pieces = new SomaPieceStruct[0];
		games = new SomaGameStruct[0];
		rotationSpeed = 8f;
		currentSolutionCubeAbsolutePositions = new Vector3[0];
		updateShapeCubeDatas = true;
	}
	
	public override void Awake ()
	{
		// Saves each piece's starting pose, which ResetPieces and ResetShapes restore.
		for (int j = 0; j < pieces.Length; j++)
		{
			pieces[j].origPosition = pieces[j].transform.position;
			pieces[j].origRotation = pieces[j].transform.rotation;
		}
		
		commonClickHandler = new CommonClickHandler();
		
		clickPlane.GetComponent<Renderer>().enabled = clickPlaneVisible;
		
		// Helper transforms are created only if not already set; their rotations carry the turn
		// state, and clickPlane must be assigned.
		if (currentTransform == null)
		{
			currentTransform = new GameObject("currentTransform").transform;
			currentTransform.parent = clickPlane.parent;
		}

		if (desiredTransform == null)
		{
			desiredTransform = new GameObject("desiredTransform").transform;
			desiredTransform.parent = clickPlane.parent;
		}
	}
	
	public override void ResetPieces ()
	{
		for (int j = 0; j < pieces.Length; j++)
		{
			pieces[j].transform.position = pieces[j].origPosition;
			pieces[j].transform.rotation = pieces[j].origRotation;
			// Pieces listed as excluded for the current game are deactivated, so currentGameIndex
			// must be set first.
			pieces[j].transform.gameObject.SetActive(!IsPieceExcluded(pieces[j].transform));
		}
	}
	
	public override void SetSolutionVisibility (int _index)
	{
		// Only the solution at _index is left active; an out-of-range index hides them all.
		for (int i = 0; i < games.Length; i++)
		{
			if (i == _index)
				games[i].solution.gameObject.SetActive(true);
			else
				games[i].solution.gameObject.SetActive(false);
		}
	}
	
	public override void DoExitLogic (bool needReset)
	{
		base.DoExitLogic(needReset);
		
		gameActive = false;
		windowEvaluate.Hide();
	}
	
	public override void StartGame (params object[] _params)
	{
		// _params[0] must hold a boxed int game index.
		int _index = RuntimeServices.UnboxInt32(_params[0]);
		
		// Set before ResetPieces and UpdateSolutionCubeDatas, since both read
		// games[currentGameIndex].
		currentGameIndex = _index;
		
		currentPiece = null;
		
		ResetPieces();
		
		UpdateSolutionCubeDatas();
		
		SetSolutionVisibility(currentGameIndex);
		
		SetArrowsVisible(false);
		
		DoEnterLogic(false);
		
		// Turned on last, so the SetArrowsVisible call above hides the arrows whatever gameActive
		// was.
		gameActive = true;
	}
	
	public override void SetGameIndex (params object[] _params)
	{
		// Only the index changes; solution cells and piece visibility stay as they were until
		// StartGame runs.
		int _index = RuntimeServices.UnboxInt32(_params[0]);
		
		currentGameIndex = _index;
	}
	
	public override void SetGameIndex (int _index)
	{
		currentGameIndex = _index;
	}
	
	public override void OnDrawGizmos ()
	{
		if (debug.enabled)
		{
			int i = default(int);
			int j = default(int);
			
			Gizmos.color = debug.debugColor1;
			
			for (j = 0; j < pieces.Length; j++)
			{
				for (i = 0; i < pieces[j].cubeAbsolutePositions.Length; i++)
					Gizmos.DrawWireCube(pieces[j].cubeAbsolutePositions[i],new Vector3(1,1,1));
			}
			
			Gizmos.color = debug.debugColor2;
			
			if (currentPiece != null)
				Gizmos.DrawWireCube(currentPiece.GetComponent<Collider>().bounds.center,currentPiece.GetComponent<Collider>().bounds.size);
			
			Gizmos.color = Color.green;
			
			// The box is centred on gameParent plus the midpoint of each limit pair; for x limits
			// (-2, 2) the centre's x offset is 0.
			Gizmos.DrawWireCube(new Vector3(gameParent.position.x + ((moveLimits.x.x + moveLimits.x.y) * 0.5f),gameParent.position.y + ((moveLimits.y.x + moveLimits.y.y) * 0.5f),gameParent.position.z + ((moveLimits.z.x + moveLimits.z.y) * 0.5f)),new Vector3(moveLimits.x.x - moveLimits.x.y,moveLimits.y.x - moveLimits.y.y,moveLimits.z.x - moveLimits.z.y));
		}
	}
	
	public override bool IsInArray (Transform _object, SomaPieceStruct[] _array)
	{
		bool result = false;
		
		for (int i = 0; i < _array.Length; i++)
		{
			// Matches by transform reference, not by name.
			if (_array[i].transform == _object)
			{
				result = true;
				break;
			}
		}
		
		return result;
	}
	
	public override bool IsPieceExcluded (Transform _object)
	{
		bool result = false;
		
		// Linear scan of the current game's excluded list by reference.
		for (int i = 0; i < games[currentGameIndex].excludedShapes.Length; i++)
		{
			if (games[currentGameIndex].excludedShapes[i] == _object)
			{
				result = true;
				break;
			}
		}
		
		return result;
	}
	
	public override void UpdateSolutionCubeDatas ()
	{
		int i = default(int);
		int j = default(int);
		
		// Rebuilt from empty on each call, so cells from a previous game never remain.
		currentSolutionCubeAbsolutePositions = new Vector3[0];
		
		Transform child = default(Transform);
		Vector3 childPosition = default(Vector3);
		
		// Each direct child of the solution is matched by name to a piece; only the first matching
		// piece is used, and unmatched children add no cells.
		foreach(Transform child_ in games[currentGameIndex].solution)
		{
			child = child_;
			
			for (j = 0; j < pieces.Length; j++)
			{
				if (kUtils.StringsEqual(child.name, pieces[j].transform.name))
				{
					for (i = 0; i < pieces[j].cubeSolutionRelativePositions.Length; i++)
					{
						childPosition = default(Vector3);
						// Each local cube offset is rotated by the child's rotation, added to its
						// world position and rounded per axis; a child at (3,0,1) turned 90
						// degrees about Y maps offset (1,0,0) to (0,0,-1), giving cell (3,0,0).
						// Rounding absorbs float error such as 0.9999.
						childPosition.x = (Mathf.Round((child.position + (Quaternion.Euler(child.rotation.eulerAngles) * pieces[j].cubeSolutionRelativePositions[i])).x));
						childPosition.y = (Mathf.Round((child.position + (Quaternion.Euler(child.rotation.eulerAngles) * pieces[j].cubeSolutionRelativePositions[i])).y));
						childPosition.z = (Mathf.Round((child.position + (Quaternion.Euler(child.rotation.eulerAngles) * pieces[j].cubeSolutionRelativePositions[i])).z));
						currentSolutionCubeAbsolutePositions = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), (System.Array)currentSolutionCubeAbsolutePositions, (System.Array)(new Vector3[]{childPosition}));
					}
					break;
				}
			}
		}
	}
	
	public override void UpdateShapeCubeDatas ()
	{
		int i = default(int);
		int j = default(int);
		
		for (j = 0; j < pieces.Length; j++)
		{
			// Same rounding scheme as the solution cells, using each piece's current pose, so
			// equal cells compare exactly with ==.
			pieces[j].cubeAbsolutePositions = new Vector3[pieces[j].cubeRelativePositions.Length];
			
			for (i = 0; i < pieces[j].cubeRelativePositions.Length; i++)
			{
				pieces[j].cubeAbsolutePositions[i].x = (Mathf.Round((pieces[j].transform.position + (Quaternion.Euler(pieces[j].transform.rotation.eulerAngles) * pieces[j].cubeRelativePositions[i])).x));
				pieces[j].cubeAbsolutePositions[i].y = (Mathf.Round((pieces[j].transform.position + (Quaternion.Euler(pieces[j].transform.rotation.eulerAngles) * pieces[j].cubeRelativePositions[i])).y));
				pieces[j].cubeAbsolutePositions[i].z = (Mathf.Round((pieces[j].transform.position + (Quaternion.Euler(pieces[j].transform.rotation.eulerAngles) * pieces[j].cubeRelativePositions[i])).z));
			}
		}
	}
	
	public override void CheckCompletion ()
	{
		int i = default(int);
		int j = default(int);
		int k = default(int);
		
		// Returns as soon as one cube of an included piece lies on no solution cell; if every
		// piece is excluded, the game completes at once.
		for (j = 0; j < pieces.Length; j++)
		{
			if (!IsPieceExcluded(pieces[j].transform))
			{
				for (k = 0; k < pieces[j].cubeAbsolutePositions.Length; k++)
				{
					bool found = false;
					
					for (i = 0; i < currentSolutionCubeAbsolutePositions.Length; i++)
					{
						if (pieces[j].cubeAbsolutePositions[k] == currentSolutionCubeAbsolutePositions[i])
							found = true;
					}
					
					if (!found)
						return;
				}
			}
		}

		DoGameCompleted();			
	}
	
	public override void DoGameCompleted ()
	{
		if (currentPiece != null)
		{
			// Ends a turn that is still slerping, so the piece is not left at an in-between angle.
			if (currentTransform.rotation != desiredTransform.rotation)
				currentPiece.rotation = desiredTransform.rotation;
		}
		
		currentPiece = null;
		
		gameCamera.freezed = false;
		
		// Stops Update from handling input; SetArrowsVisible also hides the arrows while this is
		// false.
		gameActive = false;
		showControls = false;
		
		SetArrowsVisible(false);

		windowEvaluate.Show();
	}
	
	public override void RestartGame ()
	{
		// Unlike ResetPieces, this leaves each piece's active state unchanged and refreshes the
		// cube cells; the game index and solution cells are kept.
		ResetShapes();
		
		windowEvaluate.Hide();
		
	    showControls = false;
	    SetArrowsVisible(false);

	    gameActive = true;
	}
	
	public override void ResetShapes ()
	{
		for (int j = 0; j < pieces.Length; j++)
		{
			pieces[j].transform.position = pieces[j].origPosition;
			pieces[j].transform.rotation = pieces[j].origRotation;
		}
		
		UpdateShapeCubeDatas();
	}
	
	public override bool CheckCubeCollisions ()
	{
		bool result = true;
		
		int i = default(int);
		int j = default(int);
		int k = default(int);
		int l = default(int);
		
		// Finds the selected piece's entry and tests each of its cells against every other piece's
		// cells; any shared cell makes the result false.
		for (i = 0; i < pieces.Length; i++)
		{
			if (pieces[i].transform == currentPiece)
			{
				for (j = 0; j < pieces.Length; j++)
				{
					if (pieces[j].transform != currentPiece)
					{
						for (k = 0; k < pieces[i].cubeAbsolutePositions.Length; k++)
						{
							for (l = 0; l < pieces[j].cubeAbsolutePositions.Length; l++)
							{
								if (pieces[i].cubeAbsolutePositions[k] == pieces[j].cubeAbsolutePositions[l])
								{
									result = false;
									break;
								}
							}
							
							if (!result)
							{
								break;
							}
						}
					}
				}			
				
				break;
			}
		}
		
		return result;
	}
	
	public override void UpdateClickPlaneRotation ()
	{
		// A camera pitch strictly between 35 and 90 degrees sets the plane to zero rotation;
		// otherwise the yaw picks one of four angles.
		if(!(gameCamera.transform.eulerAngles.x <= 35 || gameCamera.transform.eulerAngles.x >= 90))
		{
			clickPlane.transform.eulerAngles = new Vector3(0,0,0);
            return;
		}
		
        // Yaw 315 up to 45 degrees.
        if (gameCamera.transform.eulerAngles.y < 45 || gameCamera.transform.eulerAngles.y >= 315)
        {
       		clickPlane.transform.eulerAngles = new Vector3(-90,0,0);
            return;
        }
               
        // Yaw 45 up to 135, e.g. 100 lands here.
        if (!(gameCamera.transform.eulerAngles.y < 45 || gameCamera.transform.eulerAngles.y >= 135))
        {
       		clickPlane.transform.eulerAngles = new Vector3(-90,90,0);
            return;
        }
               
        // Yaw 135 up to 225; anything left (225 up to 315) falls through to the last angle.
        if (!(gameCamera.transform.eulerAngles.y < 135 || gameCamera.transform.eulerAngles.y >= 225))
        {
       		clickPlane.transform.eulerAngles = new Vector3(90,0,0);
            return;
        }
               
   		clickPlane.transform.eulerAngles = new Vector3(-90,-90,0);
	}
	
	public override void Update ()
	{
		if (gameActive)
		{
			int i = default(int);
			
			// Advances the visible rotation toward the target each frame; the cube cells already
			// reflect the target.
			if (currentPiece != null)
			{
				if (currentTransform.rotation != desiredTransform.rotation)
					currentPiece.rotation = Quaternion.Slerp(currentPiece.rotation,desiredTransform.rotation,Time.deltaTime * rotationSpeed);
			}
			
			updateShapeCubeDatas = false;
			
			commonClickHandler.Update();
			
			UpdateClickPlaneRotation();
			
			RaycastHit hit = default(RaycastHit);
			Ray myRay = ((Component) gameCamera).GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			
			// Everything in this block runs only on the frame the button goes down.
			if (commonClickHandler.leftButton.buttonDown == true && lastButtonDown == false)
			{
				layerMask = 1 << (pieces[0].transform.gameObject.layer & 31);
				
				if (Physics.Raycast(myRay,out hit,50f,layerMask))
				{
					// An arrow hit with nothing selected turns arrow colliders off, so the next
					// ray can reach what lies behind; they are turned back on further down.
					if (hit.collider.transform == arrows.arrowXMin || hit.collider.transform == arrows.arrowXMax || hit.collider.transform == arrows.arrowY || hit.collider.transform == arrows.arrowZMin || hit.collider.transform == arrows.arrowZMax)
					{
						if (currentPiece == null)
						{
							SetArrowsColliders(false);
						}
					}
				}

				if (Physics.Raycast(myRay,out hit,50f,layerMask))
				{
					// Picking a piece first snaps any unfinished turn of the previous piece, then
					// syncs the helpers and plane to the new piece.
					if (IsInArray(hit.collider.transform,pieces))
					{
						if (currentPiece != null)
						{
							if (currentTransform.rotation != desiredTransform.rotation)
								currentPiece.rotation = desiredTransform.rotation;
						}
						
						lastPiece = hit.collider.transform;

						currentPiece = hit.collider.transform;
						
						clickPlane.position = currentPiece.position;
						
						desiredTransform.position = currentPiece.position;
						desiredTransform.rotation = currentPiece.rotation;
						currentTransform.position = currentPiece.position;
						currentTransform.rotation = currentPiece.rotation;
						
						showControls = true;
					}
				}
				else
				{
					// Nothing on the piece layer was hit; if the ray reaches the click plane, the
					// selection is dropped after snapping its rotation.
					layerMask = 1 << (clickPlane.gameObject.layer & 31) | 1 << (pieces[0].transform.gameObject.layer & 31);
					
					if (Physics.Raycast(myRay,out hit,50f,layerMask))
					{
						if (hit.collider.transform == clickPlane)
						{
							if (currentPiece != null)
								currentPiece.rotation = desiredTransform.rotation;
							currentPiece = null;
						}
					}
				}
				
				SetArrowsColliders(true);

				layerMask = 1 << (pieces[0].transform.gameObject.layer & 31);
				
				// Hitting an arrow makes the last picked piece current again.
				if (Physics.Raycast(myRay,out hit,50f,layerMask))
				{
					if (hit.collider.transform == arrows.arrowXMin || hit.collider.transform == arrows.arrowXMax || hit.collider.transform == arrows.arrowY || hit.collider.transform == arrows.arrowZMin || hit.collider.transform == arrows.arrowZMax)
					{
						if (lastPiece != null)
						{
							currentPiece = lastPiece;
						}
					}				
				}
				
				// Arrow-driven turn; both X arrows turn +90 degrees about world X and both Z
				// arrows about world Z, because the turn is multiplied on the left.
				layerMask = 1 << (arrows.arrowY.gameObject.layer & 31);
				
				if (Physics.Raycast(myRay,out hit,50f,layerMask))
				{
					if (currentPiece != null)
					{
						if (desiredTransform.rotation != currentTransform.rotation)
							currentPiece.rotation = desiredTransform.rotation;
						
						Quaternion tmpRotation = currentPiece.rotation;
						
						if (hit.collider.transform == arrows.arrowXMin || hit.collider.transform == arrows.arrowXMax)
						{
						    // The turn is applied at once to test its cells; on collision the
						    // target is reverted; on success the visible rotation is put back so
						    // Update animates it.
						    currentTransform.rotation = currentPiece.rotation; 
							desiredTransform.rotation = Quaternion.Euler(90,0,0) * desiredTransform.rotation;
							currentPiece.rotation = desiredTransform.rotation;
							
							UpdateShapeCubeDatas();
							
							if (!CheckCubeCollisions())
							{
								currentPiece.rotation = currentTransform.rotation;
								desiredTransform.rotation = currentTransform.rotation;
								UpdateShapeCubeDatas();
							}
							else
							{
								currentPiece.rotation = currentTransform.rotation;
								pieceRotated = true;
							}
							
							// Runs in both cases, because the cube cells now match whichever
							// rotation was kept.
							CheckCompletion();
							
						} 
						
						if (hit.collider.transform == arrows.arrowY)
						{
						    currentTransform.rotation = currentPiece.rotation; 
							desiredTransform.rotation = Quaternion.Euler(0,90,0) * desiredTransform.rotation;
							currentPiece.rotation = desiredTransform.rotation;
							
							UpdateShapeCubeDatas();
							
							if (!CheckCubeCollisions())
							{
								currentPiece.rotation = currentTransform.rotation;
								desiredTransform.rotation = currentTransform.rotation;
								UpdateShapeCubeDatas();
							}
							else
							{
								currentPiece.rotation = currentTransform.rotation;
								pieceRotated = true;
							}
							
							CheckCompletion();
							
						} 
						
						if (hit.collider.transform == arrows.arrowZMin || hit.collider.transform == arrows.arrowZMax)
						{
						    currentTransform.rotation = currentPiece.rotation; 
							desiredTransform.rotation = Quaternion.Euler(0,0,90) * desiredTransform.rotation;
							currentPiece.rotation = desiredTransform.rotation;
							
							UpdateShapeCubeDatas();
							
							if (!CheckCubeCollisions())
							{
								currentPiece.rotation = currentTransform.rotation;
								desiredTransform.rotation = currentTransform.rotation;
								UpdateShapeCubeDatas();
							}
							else
							{
								currentPiece.rotation = currentTransform.rotation;
								pieceRotated = true;
							}
							
							CheckCompletion();
							
						} 
					}
				}
			}
			
			// A click with no turn during it that passes through the click plane but misses the
			// selected piece hides the controls; the selection itself is kept.
			if (commonClickHandler.leftButton.click == true && !pieceRotated)
			{
				layerMask = 1 << (clickPlane.gameObject.layer & 31) | 1 << (pieces[0].transform.gameObject.layer & 31);
				
				bool currentPieceFound = false;
				bool clickPlaneFound = false;
				
				RaycastHit[] hits = null;
				hits = Physics.RaycastAll(myRay,50f,layerMask);
				
				for (i = 0; i < hits.Length; i++)
				{
					if (hits[i].collider.transform == currentPiece)
					{
						currentPieceFound = true;
					}
					
					if (hits[i].collider.transform == clickPlane)
					{
						clickPlaneFound = true;
					}
				}
				
				if (!currentPieceFound)
				{
					if (clickPlaneFound == true)
					{
						showControls = false;
					}
				}
			}
			
			// On release the offset and flags are cleared and the camera is unfrozen; after a drag
			// the camera resyncs its stored state.
			if (commonClickHandler.leftButton.buttonDown == false)
			{
				clickOffset = Vector3.zero;
				gameCamera.freezed = false;
				
				if (isPieceDragged)
					gameCamera.UpdateDesiredVariables();
				
				isPieceDragged = false;
				pieceRotated = false;
			}
			
			if (currentPiece != null)
			{
				if (commonClickHandler.leftButton.buttonDown == true)
				{
					if (!pieceRotated)
					{
						layerMask = 1 << (clickPlane.gameObject.layer & 31);
						
						// The camera is frozen while the button is held on a selected piece, so
						// dragging does not also move the view.
						gameCamera.freezed = true;
						
						if (Physics.Raycast(myRay,out hit,50f,layerMask))
						{
							isPieceDragged = true;
							
							if(clickOffset == Vector3.zero)
								clickOffset = hit.point - currentPiece.position;
							
							Vector3 oldpos = currentPiece.position;
							// Positions snap to whole units, then are clamped into gameParent plus
							// the limits; hit x 3.6 with offset 0.2 rounds to 3, which x limits
							// (-2, 2) with gameParent at 0 clamp to 2.
							currentPiece.position  = new Vector3(Mathf.Clamp(Mathf.Round(hit.point.x - clickOffset.x),gameParent.position.x + moveLimits.x.x,gameParent.position.x + moveLimits.x.y),Mathf.Clamp(Mathf.Round(hit.point.y - clickOffset.y),gameParent.position.y + moveLimits.y.x,gameParent.position.y + moveLimits.y.y),Mathf.Clamp(Mathf.Round(hit.point.z - clickOffset.z),gameParent.position.z + moveLimits.z.x,gameParent.position.z + moveLimits.z.y));
							
							UpdateShapeCubeDatas();
							
							// Moves that overlap another piece are undone, and the cells are
							// recomputed for the old position.
							if (!CheckCubeCollisions())
							{
								currentPiece.position = oldpos;
								UpdateShapeCubeDatas();
							}
							
							// CheckCompletion may end the game and clear currentPiece, hence the
							// null check below.
							if (oldpos != currentPiece.position)
								CheckCompletion();
							
							if(currentPiece != null)
								clickPlane.position = currentPiece.position;
						}
					}
				}
			}
			
			if (currentPiece != null)
			{
				// Arrows sit 0.05 beyond the collider bounds on each side in X and Z, and only
				// above the piece in Y.
				arrows.arrowXMin.position = new Vector3(currentPiece.GetComponent<Collider>().bounds.min.x - 0.05f,currentPiece.position.y,currentPiece.position.z);
				arrows.arrowXMax.position = new Vector3(currentPiece.GetComponent<Collider>().bounds.max.x + 0.05f,currentPiece.position.y,currentPiece.position.z);
				arrows.arrowY.position = new Vector3(currentPiece.position.x,currentPiece.GetComponent<Collider>().bounds.max.y + 0.05f,currentPiece.position.z);
				arrows.arrowZMin.position = new Vector3(currentPiece.position.x,currentPiece.position.y,currentPiece.GetComponent<Collider>().bounds.min.z - 0.05f);
				arrows.arrowZMax.position = new Vector3(currentPiece.position.x,currentPiece.position.y,currentPiece.GetComponent<Collider>().bounds.max.z + 0.05f);
			}
		
			SetArrowsVisible(showControls);

			// Stored after all reads for this frame; the click handler is reset last.
			lastButtonDown = commonClickHandler.leftButton.buttonDown;
			
			commonClickHandler.Reset();
		}
	}
	
	public override void SetArrowsVisible (bool _visible)
	{
		// Arrows and the plane are shown only while a game is active.
		_visible = _visible && gameActive ? true : false;
		
		arrows.arrowXMin.gameObject.SetActive(_visible);
		arrows.arrowXMax.gameObject.SetActive(_visible);
		arrows.arrowY.gameObject.SetActive(_visible);
		arrows.arrowZMin.gameObject.SetActive(_visible);
		arrows.arrowZMax.gameObject.SetActive(_visible);
		
		if (clickPlaneVisible)
			clickPlane.GetComponent<Renderer>().enabled = _visible;
	}
	
	public override void SetArrowsColliders (bool _enable)
	{
		// Only the colliders change; the arrows stay drawn.
		arrows.arrowXMin.GetComponent<Collider>().enabled = _enable;
		arrows.arrowXMax.GetComponent<Collider>().enabled = _enable;
		arrows.arrowY.GetComponent<Collider>().enabled = _enable;
		arrows.arrowZMin.GetComponent<Collider>().enabled = _enable;
		arrows.arrowZMax.GetComponent<Collider>().enabled = _enable;
	}
	
	public override void OnCameraChanged (params object[] _params)
	{
		// _params[0] is the new camera and _params[1] the old; other types become null through the
		// as-casts.
		kCameraControl var_newCamera = _params[0] as kCameraControl;
		kCameraControl var_oldCamera = _params[1] as kCameraControl;
		
		if(var_newCamera == gameCamera && var_oldCamera != gameCamera)
		{
			// Switching to this game's camera from another restores the shapes, then exits;
			// because DoExitLogic runs second, gameActive ends false.
			RestartGame();
			DoExitLogic(true);
		}
	}
}
