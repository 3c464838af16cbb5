/*
 * Runs a drag-and-drop placement quiz. The player picks items from a random subset of click
 * objects, drags them across a hit plane, and is scored when an item settles near its original
 * spot. Each Update defers round start and exit until camera transitions allow them. It then
 * raycasts under the cursor to find the nearest item and the nearest hit-plane point, and turns
 * CommonClickHandler's click and drag states into select, deselect and move calls.
 * UpdateSelectedItem checks the selected item against its projected original position and, once it
 * is accepted, marks it correct and calls DoRight. Quiz text and scores go to the WindowQuiz.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class LogicDragAndDrop : Logic {
	public LogicDragAndDropSettings settings;
	public WindowQuiz windowQuiz;
	
	
	/// <summary>
	/// Changed only through SetSelectionState; a drag grabs an item only while this is None, and
	/// any frame without a click or drag resets it.
	/// </summary>
	protected LogicDragAndDropSelectionState selectionState;
	 
	/// <summary>
	/// The item being worked on; SelectItem keeps at most one item selected.
	/// </summary>
	protected DragAndDropClick selectedItem;
	protected DragAndDropClick[] items;
	/// <summary>
	/// Subset of items used this round, drawn in InitRandomItems without duplicates.
	/// </summary>
	protected DragAndDropClick[] randomItems;
	
	protected DragAndDropHierarchy dragAndDropHierarchy;
	protected CommonClickHandler commonClickHandler;
	
	/// <summary>
	/// Hit-plane point, item hit point and holder position captured at button press; zero means not
	/// captured, which ResetClickPoints restores.
	/// </summary>
	protected Vector3 hitPlaneClickPoint;
	protected Vector3 draggedItemClickPoint;
	protected Vector3 draggedItemBasePoint;
	
	protected kCameraControl activeCamera;
	protected RaycastHit[] hits;
	protected DragAndDropClick pointedItem;
	protected DragAndDropClick draggedItem;
	
	/// <summary>
	/// Per-frame nearest hit distances and indices into hits; an index of -1 means nothing of that
	/// kind is under the cursor.
	/// </summary>
	protected float minDistance;
	protected float hitPlaneMinDistance;
	protected int minIndex;
	protected int hitPlaneIndex;
	
	protected Vector2 lastMousePosition;
	/// <summary>
	/// Found by a path built from the active camera's name; cleared on camera change so Update
	/// looks it up again.
	/// </summary>
	protected GameObject temporaryTarget;
	protected Vector3 activeCameraPosition;
	protected bool cameraFreezed;
	protected kCameraOrbit mainCameraOrbit;
	
	protected Collider hitPlaneCollider;
	
	
	/// <summary>
	/// Receives a StartDragAndDrop message each time a round starts.
	/// </summary>
	private GameObject startDragAndDropCallbackObject;
	/// <summary>
	/// Set when enter or exit arrives during a camera transition; Update runs the deferred step
	/// once the transition allows it.
	/// </summary>
	private bool doStartDragAndDrop = false;
	private bool doExitDragAndDrop = false;
	
	private TransitionStruct currentTransition;
	
	/// <summary>
	/// Main camera as set before startup; when null, Update follows the camera manager's current
	/// camera instead.
	/// </summary>
	private kCameraControl originalMainCamera;
	private DragAndDropInventoryCameraManager dragAndDropInventoryCameraManager;
	
	/// <summary>
	/// Whether the selected item met every acceptance test this frame and last frame; a rising edge
	/// starts the accept timer.
	/// </summary>
	private bool itemNearEnough;
	private bool lastItemNearEnough;
	
	
	/// <summary>
	/// Time at which a near-enough item is accepted, or 0 while nothing is pending.
	/// </summary>
	private float itemAcceptTime;
	private float itemAcceptDelay = 0.5f;
	
	private Vector3 selectedItemScreenPosition;
	private Vector3 selectedItemDesiredScreenPosition;
	private Vector3 selectedItemOriginalScreenPosition;
	private float targetPixelDistance;
	private float desiredTargetPixelDistance;
	
	/// <summary>
	/// Button and drag state recorded at the end of the previous frame's check, so a release shows
	/// up as down then up.
	/// </summary>
	private bool buttonRelease;
	private bool lastButtonDown;
	private bool selectedItemWasDragged;
	
	
	/// <summary>
	/// Empty arrays keep the loops working before SetDragAndDropHierarchy or CreateReferences fill
	/// them.
	/// </summary>
	public LogicDragAndDrop () {
		settings = new LogicDragAndDropSettings();
		
		selectionState = LogicDragAndDropSelectionState.None;
		
		items = new DragAndDropClick[0];
		randomItems = new DragAndDropClick[0];
	}
	
	
	public override void DoEnterLogic (bool needReset) {
		base.DoEnterLogic(needReset);
		
		// Starting the round is put off while a camera transition runs; Update retries each frame.
		currentTransition = k.cameraManager.GetCurrentTransition();
		if (currentTransition == null) DoStartDragAndDrop();
		else doStartDragAndDrop = true;
	}
	
	public override void DoExitLogic (bool needReset) {
		base.DoExitLogic(needReset);
		
		// Only an exit that needs a reset clears the quiz buttons.
		if (needReset && windowQuiz) windowQuiz.SetButtonState(QuizButtonState.None);
		
		currentTransition = k.cameraManager.GetCurrentTransition();
		if (currentTransition == null) DoExitDragAndDrop();
		else doExitDragAndDrop = true;
	}
	
	public override void DoExitDragAndDrop () {
		ResetCamera();
		ResetClicks();
	}
	
	public override void DoContinueLogic () {
		base.DoContinueLogic();
		DoContinueDragAndDrop();
	}
	
	// LogicDragAndDrop's functions:
	
	public override void SetDragAndDropHierarchy (DragAndDropHierarchy _dragAndDropHierarchy) {
		// Rebuilds items from scratch, replacing any list from CreateReferences, and wires every
		// click object back to this logic and the hierarchy.
		items = new DragAndDropClick[0];
		
		dragAndDropHierarchy = _dragAndDropHierarchy;
		if (dragAndDropHierarchy != null) {
			for (int i=0; i<dragAndDropHierarchy.clickObjects.Length; i++) {
				dragAndDropHierarchy.clickObjects[i].SetLogicDragAndDrop(this);
				dragAndDropHierarchy.clickObjects[i].SetDragAndDropHierarchy(dragAndDropHierarchy);
				items = items.Concat(new DragAndDropClick[] { dragAndDropHierarchy.clickObjects[i] }).ToArray();
			}
		}
	}
	
	public override void Awake () {
		base.Awake();
		
		commonClickHandler = new CommonClickHandler(10, 0.025f);
		// Fills items from the parent's children only when the list is still empty, so a hierarchy
		// set earlier keeps its list.
		CreateReferences();
		
		// Guarantees an inventory camera manager: the component on this object if present,
		// otherwise a new child GameObject carrying one.
		if (dragAndDropInventoryCameraManager == null) {
			dragAndDropInventoryCameraManager = (DragAndDropInventoryCameraManager)this.GetComponent(typeof(DragAndDropInventoryCameraManager));
			if (dragAndDropInventoryCameraManager == null) {
				dragAndDropInventoryCameraManager = (DragAndDropInventoryCameraManager)new GameObject("dragAndDropInventoryCameraManager").AddComponent(typeof(DragAndDropInventoryCameraManager));
				dragAndDropInventoryCameraManager.transform.parent = this.transform;
			}
		}
		
		// Captured once; a null here switches Update to tracking the current camera.
		originalMainCamera = mainCamera;
	}
	
	public override void Start () {
		base.Start();
		
		lastMousePosition = Input.mousePosition;
		if (mainCamera != null) mainCameraOrbit = (kCameraOrbit)mainCamera.gameObject.GetComponent(typeof(kCameraOrbit));
	}
	
	public override void ResetCamera () {
		if (activeCamera) {
			activeCamera.freezed = false;
			activeCamera.UpdateDesiredVariables();
			
			cameraFreezed = false;
			
			if (temporaryTarget && activeCamera.target) temporaryTarget.transform.position = activeCamera.target.transform.position;
		}
	}
	
	public override void FreezeCamera () {
		if (activeCamera) {
			activeCamera.freezed = true;
			cameraFreezed = true;
		}
	}
	
	public override bool IsCameraFreezed () {
		return cameraFreezed;
	}
	
	public override void Update () {
		base.Update();
		
		#region DragAndDropInventory stuff

		// With no fixed main camera, the logic adopts whichever camera is current and re-places
		// the inventory camera whenever it changes.
		if (originalMainCamera == null && isActive) {
			mainCamera = k.cameraManager.GetCurrentCamera();
			if (dragAndDropInventoryCameraManager.dragAndDropCamera != mainCamera) {
				dragAndDropInventoryCameraManager.dragAndDropCamera = mainCamera;
				dragAndDropInventoryCameraManager.PlaceInventoryCamera();
			}
		}
		
		if (dragAndDropInventoryCameraManager != null && dragAndDropHierarchy != null) {
			if (dragAndDropInventoryCameraManager.dragAndDropHierarchy == null) dragAndDropInventoryCameraManager.dragAndDropHierarchy = dragAndDropHierarchy;
			if (dragAndDropInventoryCameraManager.dragAndDropCamera == null) dragAndDropInventoryCameraManager.dragAndDropCamera = mainCamera;
			
			// The camera manager updates every click object each frame, separately from the
			// inventory manager's own pass.
			for (int i=0; i<dragAndDropHierarchy.clickObjects.Length; i++) dragAndDropInventoryCameraManager.UpdateClickObject(dragAndDropHierarchy.clickObjects[i]);
		}
		
		// A deferred step runs as soon as no transition is active, or right away during a switch
		// transition that fades through a solid colour over at least 0.5 s.
		if (doExitDragAndDrop) {
			currentTransition = k.cameraManager.GetCurrentTransition();
			if (currentTransition == null) {
				DoExitDragAndDrop();
				doExitDragAndDrop = false;
			} else if (
				currentTransition.transitionType == TransitionType.Switch
				&&
				currentTransition.fadingStruct.method == FadingMethod.SolidColor
				&&
				currentTransition.smoothTime >= 0.5f
			) {
				DoExitDragAndDrop();
				doExitDragAndDrop = false;
			}
		}
		
		if (doStartDragAndDrop) {
			currentTransition = k.cameraManager.GetCurrentTransition();
			if (currentTransition == null) {
				DoStartDragAndDrop();
				doStartDragAndDrop = false;
			} else if (
				currentTransition.transitionType == TransitionType.Switch
				&&
				currentTransition.fadingStruct.method == FadingMethod.SolidColor
				&&
				currentTransition.smoothTime >= 0.5f
			) {
				DoStartDragAndDrop();
				doStartDragAndDrop = false;
			}
		}
		
		#endregion
		
		// The hit plane's collider is found once and then enabled only while this logic is active,
		// so it takes part in raycasts only then.
		if (settings.hitPlane != null) {
			if (hitPlaneCollider == null) hitPlaneCollider = (Collider) settings.hitPlane.GetComponentInChildren(typeof(Collider));
			else if (isActive != hitPlaneCollider.enabled) hitPlaneCollider.enabled = isActive;
		}
		
		if (isActive) {
			activeCamera = k.cameraManager.GetCurrentCamera();
			
			// The hit-plane rotations of all items are refreshed only when the camera has moved.
			if (activeCamera.transform.position != activeCameraPosition) {
				UpdateHitPlaneRotation();
				activeCameraPosition = activeCamera.transform.position;
			}
			
			// Interaction is limited to the main camera; any other current camera skips the rest
			// of the frame.
			if (mainCamera && activeCamera != mainCamera) activeCamera = null;
			
			if (activeCamera) {
				if (!temporaryTarget || temporaryTarget.transform.parent.name != activeCamera.name) GetTemporaryTarget();
				
				commonClickHandler.Update();
				
				// All hits under the cursor on the camera's culling layers. Hits on the hit
				// plane's layer and all other hits are tracked separately, each keeping its
				// nearest.
				hits = Physics.RaycastAll(
					activeCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition),
					Mathf.Infinity,
					activeCamera.GetComponent<Camera>().cullingMask
				);
				
				minDistance = Mathf.Infinity;
				hitPlaneMinDistance = Mathf.Infinity;
				minIndex = -1;
				hitPlaneIndex = -1;
				
				for (int i=0; i<hits.Length ; i++) {
					if (hits[i].collider) {
						if (settings.hitPlane && hits[i].collider.gameObject.layer == settings.hitPlane.layer) {
							if (hits[i].distance < hitPlaneMinDistance) {
								hitPlaneMinDistance = hits[i].distance;
								hitPlaneIndex = i;
							}
							
						} else if (hits[i].distance < minDistance) {
							minDistance = hits[i].distance;
							minIndex = i;
						}
					}
				}
				
				
				Color debugColor = Color.white;
				
				// draw hitplane cursor (i.e.: hitPlane)
				if (hitPlaneIndex > -1) DebugDrawCross(hits[hitPlaneIndex].point, hits[hitPlaneIndex].normal, settings.debug.cursorScale, debugColor);
				
				if (minIndex > -1 || hitPlaneIndex > -1) {
					debugColor = Color.white;
					if (commonClickHandler.leftButton.buttonDown) {
						debugColor = Color.yellow;
						if (commonClickHandler.leftButton.drag) debugColor = Color.green;
						if (commonClickHandler.leftButton.click) debugColor = Color.red;
					}
					
					if (minIndex > -1) {
						DebugDrawCross(hits[minIndex].point, hits[minIndex].normal, settings.debug.cursorScale, debugColor);
						pointedItem = (DragAndDropClick) hits[minIndex].collider.gameObject.GetComponent(typeof(DragAndDropClick));
						
						// An item is taken on press frames before the cursor starts moving and
						// while nothing is held. Its click point is recorded only while still
						// zero, and the plane reference points only when the hit plane is also
						// under the cursor.
						if (commonClickHandler.leftButton.buttonDown && !draggedItem && !commonClickHandler.IsCursorInMovement()) {
							draggedItem = (DragAndDropClick) hits[minIndex].collider.gameObject.GetComponent(typeof(DragAndDropClick));
							
							if (draggedItem && draggedItem.GetOcclusion() && draggedItem.GetClickPoint() == Vector3.zero) {
								draggedItem.SetClickPoint(hits[minIndex].point);
								
								if (hitPlaneIndex > -1) {
									hitPlaneClickPoint = hits[hitPlaneIndex].point;
									draggedItemClickPoint = hits[minIndex].point;
									draggedItemBasePoint = draggedItem.transform.parent.position;
								}
							}
						}
					}
					
					// A click toggles selection: an unselected item becomes selected and the
					// selected one is deselected. Occlusion is true only for items drawn this
					// round and not yet accepted, so other items ignore input.
					if (commonClickHandler.leftButton.click) {
						if (draggedItem && draggedItem.GetOcclusion()) {
							UpdateHitplane(draggedItem);
							
							if (draggedItem != selectedItem) {
								SelectItem(draggedItem, false);
								SetSelectionState(LogicDragAndDropSelectionState.Select);
							} else {
								DeselectItem(draggedItem, false);
								SetSelectionState(LogicDragAndDropSelectionState.Deselect);
							}
						}
					} else if (commonClickHandler.leftButton.drag) {
						// A drag grabs the item only on a frame when the state is None, freezing
						// the camera and selecting it. On later moving frames the state becomes
						// ButtonDown, which stops a second grab. MoveDraggedItem runs on every
						// drag frame.
						if (draggedItem && draggedItem.GetOcclusion() && selectionState == LogicDragAndDropSelectionState.None && commonClickHandler.IsCursorInMovement()) {
							UpdateHitplane(draggedItem);
							
							FreezeCamera();
							
							SetSelectionState(LogicDragAndDropSelectionState.Drag);
							
							SelectItem(draggedItem, false);
						} else if (commonClickHandler.IsCursorInMovement()) SetSelectionState(LogicDragAndDropSelectionState.ButtonDown);
						
						MoveDraggedItem();
					} else {
						// On release, the camera is unfrozen only if the held item is the selected
						// one or nothing is selected, and the captured points are cleared for the
						// next press.
						if (activeCamera && draggedItem && (draggedItem == selectedItem || selectedItem == null)) ResetCamera();
						
						SetSelectionState(LogicDragAndDropSelectionState.None);
						if (draggedItem) {
							draggedItem = null;
							ResetClickPoints();
						}
						
						// With the button up, the hit plane follows the item under the cursor, so
						// the next press lands on a plane through that item.
						if (pointedItem) UpdateHitplane(pointedItem);
					}
				}
				
				// Runs every frame, even with nothing under the cursor, so acceptance can complete
				// after release.
				UpdateSelectedItem();
				
				// move camera
				if (settings.moveCamera && commonClickHandler.leftButton.buttonDown && draggedItem && draggedItem == selectedItem) UpdateCameraTarget();
				
				// Click states are cleared after use so each click counts once; the mouse position
				// is kept for MouseMovingTowardEdges.
				commonClickHandler.Reset();
				lastMousePosition = Input.mousePosition;
			}
		}
	}	
	
	public override void UpdateHitPlaneRotation () {
		for (int i=0; i<items.Length; i++) items[i].UpdateHitPlaneRotation();
	}
	
	
	public override DragAndDropInventoryCameraManager GetDragAndDropInventoryCameraManager () {
		return dragAndDropInventoryCameraManager;
	}
	
	
	protected override void GetTemporaryTarget () {
		// Expects the target under a path containing the active camera's name; the result is null
		// when that object is absent.
		temporaryTarget = GameObject.Find("Main Service/Temporary/" + activeCamera.name + "/Temporary Target");
	}
	
	protected override void UpdateHitplane () {
		UpdateHitplane(selectedItem);
	}
	
	protected override void UpdateHitplane (DragAndDropClick referenceItem) {
		// Needs some collider other than the hit plane under the cursor this frame. The plane is
		// placed at the item's desired position, or at its holder's position when that is zero,
		// and turned to the item's hit-plane rotation.
		if (settings.hitPlane && minIndex > -1 && referenceItem && activeCamera && IsMouseOnScreen()) {
			Vector3 referencePosition = referenceItem.GetDesiredPosition();
			if (referencePosition == Vector3.zero) referencePosition = referenceItem.transform.parent.position;
			
			settings.hitPlane.transform.position = referencePosition;
			settings.hitPlane.transform.rotation = referenceItem.GetHitPlaneRotation();
			referenceItem.SetHitplaneTransform(settings.hitPlane.transform);
		}
	}
	
	protected override void MoveDraggedItem () {
		// Only the selected item moves, and only while the cursor is on screen and over the hit
		// plane.
		if (draggedItem && draggedItem == selectedItem && IsMouseOnScreen() && hitPlaneIndex > -1) {
			// The item moves to the cursor's point on the hit plane, which lies through the
			// item's place, so releasing over the place drops it exactly there. For example,
			// pressing at (1,0,0) and moving to (3,0,0) moves it to (3,0,0).
			Vector3 movedPointDifference = hits[hitPlaneIndex].point - hitPlaneClickPoint;
			
			Vector3 desiredPoint = draggedItemClickPoint + movedPointDifference;
			
			Vector3 movedPoint = new Vector3();
			movedPoint = hitPlaneClickPoint + movedPointDifference;
			draggedItem.Move(movedPoint, hits[hitPlaneIndex].point, hits[hitPlaneIndex].normal);
			
			if (minIndex > -1) Debug.DrawLine(hitPlaneClickPoint, draggedItemClickPoint, Color.red);
			Debug.DrawLine(hitPlaneClickPoint, hits[hitPlaneIndex].point, Color.white);
			Debug.DrawLine(draggedItem.GetClickPoint(), desiredPoint, Color.yellow);
		}
	}
	
	protected override void UpdateSelectedItem () {
		if (selectedItem && activeCamera) {
			// The original position is projected onto the hit plane along the camera ray, so the
			// comparison happens where the dragged item moves; without a hit it stays unprojected.
			Vector3 projectedOriginalPosition = selectedItem.GetOriginalPosition();
			RaycastHit hitInformation = new RaycastHit();
			bool hitFound = Physics.Raycast(
				activeCamera.GetComponent<Camera>().transform.position,
				projectedOriginalPosition - activeCamera.GetComponent<Camera>().transform.position,
				out hitInformation, Mathf.Infinity,
				1 << (settings.hitPlane.layer & 31)
			);
			if (hitFound) projectedOriginalPosition = hitInformation.point;
			selectedItem.SetProjectedOriginalPosition(projectedOriginalPosition);
			
			Debug.DrawLine(projectedOriginalPosition, selectedItem.GetOriginalPosition(), Color.red);
			
			Vector3 positionDifference = selectedItem.transform.parent.position - projectedOriginalPosition;
			Vector3 desiredDifference = selectedItem.GetDesiredPosition() - projectedOriginalPosition;
			
			selectedItemScreenPosition = activeCamera.GetComponent<Camera>().WorldToScreenPoint(selectedItem.transform.parent.position);
			selectedItemScreenPosition.z = 0;
			
			selectedItemDesiredScreenPosition = activeCamera.GetComponent<Camera>().WorldToScreenPoint(
				selectedItem.GetDesiredPosition()
			);
			selectedItemDesiredScreenPosition.z = 0;
			
			selectedItemOriginalScreenPosition = activeCamera.GetComponent<Camera>().WorldToScreenPoint(projectedOriginalPosition);
			selectedItemOriginalScreenPosition.z = 0;
			
			// All three points are compared in screen pixels with depth zeroed. With
			// itemCorrectPixelDistance 10, both the item's current and desired screen positions
			// must lie under 10 pixels from the original's.
			desiredTargetPixelDistance = Vector3.Distance(selectedItemDesiredScreenPosition, selectedItemOriginalScreenPosition);
			targetPixelDistance = Vector3.Distance(selectedItemScreenPosition, selectedItemOriginalScreenPosition);
			bool targetPosition = desiredTargetPixelDistance < settings.itemCorrectPixelDistance;
			bool itemPosition = targetPixelDistance < settings.itemCorrectPixelDistance;
			
			// Acceptance also needs the button held last frame, the item dragged last frame, and
			// the item still in the Wrong state.
			if (lastButtonDown && selectedItemWasDragged && targetPosition && itemPosition && selectedItem.GetPositionState() == DragAndDropClickPositionState.Wrong) itemNearEnough = true;
			else itemNearEnough = false;
			
			if (itemNearEnough != lastItemNearEnough) {
				// The timer starts only on the rising edge. At Time.time 12.0 with a delay of 0.5,
				// the item is accepted at 12.5 or on release, whichever comes first; falling off
				// the target cancels it.
				if (itemNearEnough) itemAcceptTime = Time.time + itemAcceptDelay;
				else itemAcceptTime = 0;
			}
			
			buttonRelease = lastButtonDown && !commonClickHandler.leftButton.buttonDown;
			
			
			if (itemNearEnough && itemAcceptTime > 0 && (itemAcceptTime < Time.time || buttonRelease)) {
				// An accepted item is locked in: it is deselected, taken out of play, snapped to
				// its place and scored right.
				selectedItem.HideXRayObject();
				selectedItem.SetPositionState(DragAndDropClickPositionState.Correct);
				selectedItem.SetSelection(false);
				selectedItem.SetOcclusion(false);
				selectedItem.Highlight();
				selectedItem.ResetPosition();
				selectedItem.ResetRotation();
				selectedItem = null;
				
				DoRight();
			}
			
			
			
			// After acceptance, the stored previous-frame values are left as they were and carry
			// over to the next selected item.
			if (selectedItem != null) {
				lastItemNearEnough = itemNearEnough;
				lastButtonDown = commonClickHandler.leftButton.buttonDown;
				selectedItemWasDragged = selectedItem.IsDragged();
				
				// A Correct item whose holder has moved more than itemCorrectDistance world units
				// from its projected original goes back to Wrong, with its X-ray object shown.
				if (
					positionDifference.magnitude > settings.itemCorrectDistance
					&&
					selectedItem.GetPositionState() == DragAndDropClickPositionState.Correct
				) {
					selectedItem.ShowXRayObject();
					selectedItem.SetPositionState(DragAndDropClickPositionState.Wrong);
				}
			}
		}
	}
	
	protected override void UpdateCameraTarget () {
		if (
			IsMouseOnScreen()
			&&
			activeCamera && activeCamera.target
			&&
			k.screen && mainCameraOrbit != null
			&&
			(mainCameraOrbit.panAxes.x || mainCameraOrbit.panAxes.y || mainCameraOrbit.panAxes.z)
		) {
		
			float damping = 0;
			
			int horizontal = 0;
			int vertical = 0;
			
			Vector3 currentPanDirection = Vector3.zero;
			
			// Each edge band moveCameraBorderSize pixels wide sets a direction and a damping that
			// runs from 0 at the band's inner edge to 1 at the screen edge; the vertical bands are
			// offset by kScreen.rect. With a border of 100 and a rect top of 0, y = 25 gives
			// vertical -1 and damping 0.75. Later checks overwrite damping, so in a corner the
			// horizontal value is used.
			if (Input.mousePosition.y < settings.moveCameraBorderSize + kScreen.rect.top) {
				vertical = -1;
				damping = (settings.moveCameraBorderSize + kScreen.rect.top - Input.mousePosition.y) / (settings.moveCameraBorderSize + kScreen.rect.top);
			}
			
			if (Input.mousePosition.y > Screen.height - settings.moveCameraBorderSize - (Screen.height - kScreen.rect.height - kScreen.rect.top)) {
				vertical = 1;
				damping = (Input.mousePosition.y - (Screen.height - settings.moveCameraBorderSize - (Screen.height - kScreen.rect.height - kScreen.rect.top))) / settings.moveCameraBorderSize;
			}
			
			if (Input.mousePosition.x < settings.moveCameraBorderSize) {
				horizontal = -1;
				damping = (settings.moveCameraBorderSize - Input.mousePosition.x) / settings.moveCameraBorderSize;
			}
			
			if (Input.mousePosition.x > Screen.width - settings.moveCameraBorderSize) {
				horizontal = 1;
				damping = (Input.mousePosition.x - (Screen.width - settings.moveCameraBorderSize)) / settings.moveCameraBorderSize;
			}
			
			currentPanDirection += activeCamera.transform.right * horizontal;
			currentPanDirection += activeCamera.transform.up * vertical;
			
			Color debugColor;
			// The target and the camera pan by the same step, so the view shifts without changing
			// the orbit. This happens only while the cursor is not moving back toward the middle.
			if (MouseMovingTowardEdges()) {
				debugColor = Color.red;
				
				Vector3 predictedDirection = Vector3.zero;
				predictedDirection += activeCamera.transform.right * horizontal * settings.moveCameraSpeed;
				predictedDirection += activeCamera.transform.up * vertical * settings.moveCameraSpeed;
				
				kCameraOrbit cameraOrbit = (kCameraOrbit) activeCamera.GetComponent(typeof(kCameraOrbit));
				if (cameraOrbit) {
					activeCamera.target.transform.position = Vector3.Lerp(
						activeCamera.target.transform.position,
						activeCamera.target.transform.position + predictedDirection,
						Time.deltaTime * settings.moveCameraDamping * damping
					);
					
					activeCamera.transform.position = Vector3.Lerp(
						activeCamera.transform.position,
						activeCamera.transform.position + predictedDirection,
						Time.deltaTime * settings.moveCameraDamping * damping
					);
				}
			} else debugColor = Color.white;
			
			Debug.DrawLine(activeCamera.target.transform.position, activeCamera.target.transform.position + currentPanDirection, debugColor);
		}
	}
	
	protected override bool MouseMovingTowardEdges () {
		Vector2 lastTargetPosition = new Vector2(Screen.width*0.5f, Screen.height*0.5f);
		if (k.screen) lastTargetPosition.y = kScreen.rect.top + (kScreen.rect.height*0.5f);
		float distance = Vector2.Distance(lastTargetPosition, Input.mousePosition);
		float lastDistance = Vector2.Distance(lastTargetPosition, lastMousePosition);
		
		// Equal distances count as moving toward the edges.
		return (distance < lastDistance ? false : true);
	}
	
	
	public override void UpdateItemCorrectDistance () {
		if (activeCamera && activeCamera.target) {
			float distance = Vector3.Distance(activeCamera.transform.position, activeCamera.target.transform.position);
			
			// Converts itemCorrectPixelDistance into world units at the target's depth by
			// unprojecting two points that many pixels apart at screen centre, then scales by
			// skinSize.
			Vector3 firstPoint = activeCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width*0.5f, Screen.height*0.5f, distance));
			Vector3 secondPoint = activeCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width*0.5f, Screen.height*0.5f + settings.itemCorrectPixelDistance, distance));
			settings.itemCorrectDistance = Vector3.Distance(firstPoint, secondPoint) * kGlobals.skinSize;
		}
	}
	
	
	protected override bool IsMouseOnScreen () {
		return (
			Input.mousePosition.x > 0
			&&
			Input.mousePosition.y > 0
			&&
			Input.mousePosition.x < Screen.width
			&&
			Input.mousePosition.y < Screen.height
		);
	}
	
	protected override void SetSelectionState (LogicDragAndDropSelectionState state) {
		// Only changes are applied, so the debug log shows each transition once.
		if (selectionState != state) {
			if (settings.debug.log) Debug.Log(" -> " + state);
			selectionState = state;
		}
	}
	
	// if items are not serialized, take any DragAndDropClick under this object's parent
	public override void CreateReferences () {
		// Used when no hierarchy supplied items: it collects every DragAndDropClick under the
		// parent GameObject and falls back to any DragAndDropHierarchy in the scene.
		if (items.Length == 0) {
			Component[] foundItems = null;
			
			foundItems = transform.parent.gameObject.GetComponentsInChildren(typeof(DragAndDropClick));
			for (int i=0; i<foundItems.Length; i++) items = items.Concat(new DragAndDropClick[] {(DragAndDropClick)foundItems[i]}).ToArray();
		}
		
		if (dragAndDropHierarchy == null) dragAndDropHierarchy = (DragAndDropHierarchy) FindObjectOfType(typeof(DragAndDropHierarchy));
	}
	
	
	public override void ResetClickPoints () {
		// Zero is the not-captured value that the press handling in Update checks before recording
		// new points.
		for (int i=0; i<items.Length; i++) items[i].SetClickPoint(Vector3.zero);
		hitPlaneClickPoint		= Vector3.zero;
		draggedItemClickPoint	= Vector3.zero;
		draggedItemBasePoint	= Vector3.zero;
	}
	
	
	public override void SelectItem (DragAndDropClick item, bool checkSelectionTime) {
		// With checkSelectionTime, an item selected at 10.0 with a selectionTimeGap of 0.5 can be
		// selected again only after 10.5. Selection is exclusive: every other item is deselected.
		if (!checkSelectionTime || item.GetSelectionTime() < Time.time-settings.selectionTimeGap) {
			if (settings.debug.log) Debug.Log("select - " + item.name);
			for (int i=0; i<items.Length; i++) {
				if (items[i] == item) {
					items[i].SetSelection(true);
					selectedItem = items[i];
				} else items[i].SetSelection(false);
			}
			
			// Selecting ends running feedback and forces any pending auto continue now, then
			// refreshes the question for the new item.
			if (feedback && feedback.IsActive()) feedback.EndFeedback();
			if (logicControl.IsAutoContinueInbound()) logicControl.ImmediateAutoContinue();
			
			DoShowQuestion();
		}
	}
	
	public override void DeselectItem (DragAndDropClick item, bool checkSelectionTime) {
		if (!checkSelectionTime || item.GetSelectionTime() < Time.time-settings.selectionTimeGap) {
			if (settings.debug.log) Debug.Log("deselect - " + item.name);
			item.SetSelection(false);
			selectedItem = null;
			
			DoShowQuestion();
		}
	}
	
	
	public override void DebugDrawCross (Vector3 point, Vector3 normal, float size, Color color) {
		// Draws a plus sign lying in the surface with the given normal, each arm size long.
		Quaternion debugLineRotation = Quaternion.LookRotation(normal);
		
		Debug.DrawLine(point, point + debugLineRotation * Vector3.up * size, color);
		Debug.DrawLine(point, point + debugLineRotation * Vector3.right * size, color);
		Debug.DrawLine(point, point - debugLineRotation * Vector3.up * size, color);
		Debug.DrawLine(point, point - debugLineRotation * Vector3.right * size, color);
	}
	
	
	public override void DoStartDragAndDrop () {
		// Help, items and the new draw are all reset before the callback object is told, so
		// StartDragAndDrop stacks the fresh round.
		if (windowQuiz) (windowQuiz as WindowDragAndDrop).ResetHelp();
		
		ResetClicks();
		InitRandomItems();
		
		if (startDragAndDropCallbackObject) startDragAndDropCallbackObject.SendMessage("StartDragAndDrop");
	}
	
	public override void SetStartDragAndDropCallbackObject (GameObject _startDragAndDropCallbackObject) {
		startDragAndDropCallbackObject = _startDragAndDropCallbackObject;
	}
	
	public override void DoContinueDragAndDrop () {
		
	}
	
	
	public override void InitRandomItems () {
		randomItems = new DragAndDropClick[0];
		
		int safety = 0;
		
		// The item count follows the logic control's question limit when there is one.
		if (logicControl) settings.itemCount = logicControl.scores.maxQuestion;
		
		for (int i=0; i<items.Length; i++) items[i].SetOcclusion(false);
		
		int round;
		// Draws random indices until itemCount distinct items are picked, but gives up after 100
		// draws. A round can therefore have fewer items than requested, and never more than items
		// holds.
		if (items.Length > 0) while (randomItems.Length < settings.itemCount && safety < 100) {
			round = Random.Range(0, items.Length);
			if (!IsClickInArray(items[round], randomItems)) randomItems = randomItems.Concat(new DragAndDropClick[] { items[round] }).ToArray();
			safety += 1;
		}
		
		
		float[] bioVolumes = new float[0];
		float totalBioVolumes = 0;
		
		int[] thisBoundItemCounts = new int[0];
		
		DragAndDropClick[] thisBoundItems = new DragAndDropClick[0];
		
		for (int i=0; i<settings.bounds.Length; i++) {	
			// Each bound's share is its localScale volume over the total. With volumes 1 and 3 and
			// 8 items, the counts round to 2 and 6.
			float thisBioVolume = settings.bounds[i].transform.localScale.x * settings.bounds[i].transform.localScale.y * settings.bounds[i].transform.localScale.z;
			bioVolumes = bioVolumes.Concat(new float[] { thisBioVolume }).ToArray();
			totalBioVolumes += thisBioVolume;
		}
		for (int i=0; i<settings.bounds.Length; i++) {
			int thisBoundCount = (int)Mathf.Round(bioVolumes[i] / totalBioVolumes * (randomItems.Length+0));
			thisBoundItemCounts = thisBoundItemCounts.Concat(new int[] { thisBoundCount }).ToArray();
		}
		
		int currentRound = 0;
		thisBoundItems = new DragAndDropClick[0];
		int currentCount = 0;
		
		for (int i=0; i<randomItems.Length; i++) {
			thisBoundItems = thisBoundItems.Concat(new DragAndDropClick[] { randomItems[i] }).ToArray();
			
			Debug.Log("thisBoundItems += [" +  randomItems[i].name + "];");
			
			currentCount += 1;
			// Items fill the bounds in order. A bound is handed its batch as soon as its count is
			// reached, so a bound with a count of 0 still takes one item. The last bound takes
			// whatever remains, and the last batch is always handed over.
			if (currentRound < thisBoundItemCounts.Length && ((currentRound < thisBoundItemCounts.Length - 1 && currentCount >= thisBoundItemCounts[currentRound]) || i == randomItems.Length - 1)) {
				settings.bounds[currentRound].AddItems(thisBoundItems);
				thisBoundItems = new DragAndDropClick[0];
				currentRound += 1;
				currentCount = 0;
			}
		}
		
		
		// Only drawn items are put in play and shown as X-ray targets; the rest stay out of play
		// from the reset above.
		for (int i=0; i<randomItems.Length; i++) {
			randomItems[i].SetOcclusion(true);
			randomItems[i].ShowXRayObject();
			randomItems[i].ResetHitPlaneRotation();
		}
		
		for (int i=0; i<settings.bounds.Length; i++) {
			settings.bounds[i].RotateItems();
			settings.bounds[i].ArrangeItems();
		}
		
		// With a positive interval, the drawn items start hidden and appear one by one, interval
		// seconds apart, through ItemsPopupOnStart.
		if (settings.itemsPopupOnStartInterval > 0) {
			for (int i=0; i<randomItems.Length; i++) {
				randomItems[i].SetMeshColor(Color.white);
				randomItems[i].SetMeshVisible(false);
			}
			
			ItemsPopupOnStart(settings.itemsPopupOnStartInterval);
		}
	}
	
	public override IEnumerator ItemsPopupOnStart (float delay, Color color) {
		for (int i=0; i<randomItems.Length; i++) {
			randomItems[i].Highlight(color);
			randomItems[i].SetMeshVisible(true);
			yield return new WaitForSeconds(delay);
		}
	}
	
	public override void ItemsPopupOnStart (float delay) {
		StartCoroutine(ItemsPopupOnStart(delay, Color.white));
	}
	
	
	public override bool IsClickInArray (DragAndDropClick click, DragAndDropClick[] array) {
		for (int i=0; i<array.Length; i++) if (array[i] == click) return true;
		return false;
	}
	
	
	public override void ResetClicks () {
		for (int i=0; i<items.Length; i++) items[i].Reset();
	}
	
	
	public override void ResetLogic () {
		base.ResetLogic();
	}
	
	public override void ResetData () {
		base.ResetData();
	}

	
	public override void ResetWindows () {
		base.ResetWindows();
		
		ResetWindowQuiz();
	}
	
	public override void ResetWindowQuiz () {
		if (windowQuiz) {
			windowQuiz.SetQuestion(string.Empty);
			windowQuiz.SetScores(0, 0, 0, 0);
			
			windowQuiz.Hide();
			
			windowQuiz.Reset();
		}
	}
	
	
	public override void DoGetCurrentQuestion () {
		base.DoGetCurrentQuestion();
	}
	
	
	public override void DoStartCurrentQuestion () {
		base.DoStartCurrentQuestion();
		
		if (allNodes != null && currentNode != null) DoShowQuestion();
	}
	
	public override void DoShowQuestion () {
		// do we have a windowQuiz
		if (windowQuiz && gotNodes) {
			string question = string.Empty;
			string itemName = string.Empty;
			
			// setup general question text
			if (allNodes.HasAttribute(settings.xml.attributeQuestion)) question += allNodes.attributes[settings.xml.attributeQuestion];
			
			// do we have a selected item
			XMLNode selectedNode = null;
			if (selectedItem) {
				// look for the right item question
				for (int i=0; i<allNodes.children.Length; i++) {
					if (allNodes.children[i].HasAttribute(settings.xml.attributeItemId)) {		// use attributeItemId as questionId
						string questionId = allNodes.children[i].attributes[settings.xml.attributeItemId];
						// An item matches when its name equals the node's id followed by the
						// hierarchy's clickObjectPostfix.
						if (questionId + dragAndDropHierarchy.clickObjectPostfix == selectedItem.name) {
							selectedNode = allNodes.children[i];
							break;
						}
					}
				}
				
				if (selectedNode != null) {
					// The item's own question is appended to the general one and its name goes to
					// the window. With no selection, only the general text and an empty name are
					// shown.
					if (selectedNode.HasAttribute(settings.xml.attributeQuestion)) question += selectedNode.attributes[settings.xml.attributeQuestion];
					if (selectedNode.HasAttribute(settings.xml.attributeItemName)) itemName = selectedNode.attributes[settings.xml.attributeItemName];
				}
			}
			
			(windowQuiz as WindowDragAndDrop).SetItemName(itemName);
			windowQuiz.SetQuestion(question);
			DoShowScore();
			
			// update and show window
			if (!windowQuiz.enabled || windowQuiz.GetFadingState() == GUIFadingState.FadingOut) windowQuiz.Show();
		}
		
		// Feedback is prepared even without a quiz window.
		if (feedback) feedback.PrepareFeedback();
	}
	
	public override void DoRight () {
		base.DoRight();
		if (isActive) DoShowScore();
	}
	
	public override void DoWrong () {
		base.DoWrong();
		if (isActive) DoShowScore();
	}
	
	public override void DoShowScore () {
		if (windowQuiz) windowQuiz.SetScores((int)logicControl.scores.scoreRight, (int)logicControl.scores.scoreWrong, logicControl.scores.current, logicControl.scores.maxQuestion);
	}
	
	
	public override void OnCameraChanged (object[] @params) {
		// Clearing the target makes Update look it up again under the new camera; the accept
		// distance is recomputed only when a pixel distance is configured.
		temporaryTarget = null;
		
		ResetCamera();
		
		if (settings.itemCorrectPixelDistance > 0) {
			activeCamera = k.cameraManager.GetCurrentCamera();
			UpdateItemCorrectDistance();
		}
	}
	
	public override void OnLanguageChanged () {
		base.OnLanguageChanged();
		
		// Rebuilds the question text in the new language only while the window is showing.
		if (isActive && windowQuiz && windowQuiz.enabled) DoShowQuestion();
	}
}
