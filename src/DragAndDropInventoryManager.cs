/*
 * Keeps the drag-and-drop click objects in a scrolling tray on a world-space canvas that rides on
 * the current camera's target, and moves items between the tray and the scene hierarchy. Awake
 * pushes its settings into each click object and registers the hierarchy and this GameObject with
 * LogicDragAndDrop. When a round starts, that logic sends StartDragAndDrop back here, which zeroes
 * every tray position. Each Update then counts items in place, stacks any item whose tray position
 * is zero, sizes the content, tray and canvas from the camera frustum at the target distance, and
 * reparents items by selection state. OnDrag and the pointer handlers set flags that the next
 * Update reads.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// \cond
/// <summary>
/// Drag and drop inventory manager class
/// </summary>
[Serializable]
public class DragAndDropInventoryManager : MonoBehaviour, IDragHandler, IScrollHandler, IPointerEnterHandler, IPointerExitHandler {

	/// <value>GUI alignment</value>
	public DragAndDropInventoryAlignment alignment = DragAndDropInventoryAlignment.Right;

	/// <value>Main camera</value>
	public kCameraControl dragAndDropCamera;
	
	/// <value>GUI camera</value>
	public Camera inventoryCamera;
	/// <value>GUI objects layer</value>
	public int inventoryLayer;
	
	/// <value>GUI item rotation in euler angles</value>
	public Vector3 inventoryItemRotation = Vector3.zero;
	
	/// <value>GUI depth offset</value>
	public float inventoryDepthOffset;

	/// <value>GUI item offset</value>
	public Vector3 meshObjectPositionOffset = Vector3.zero;

	/// <value>Rotate hit plane to camera direction</value>
	public bool rotateHitplane;
	
	/// <value>Rotate items by hit normal</value>
	public bool rotateItemsByNormal;

	/// <value>Rotating item euler angles</value>
	public Vector3 rotateByNormalEulerAngles = Vector3.zero;


	/// <summary>
	/// The canvas is reparented onto the active camera's target in Update, and its world camera is
	/// set to the current camera every frame.
	/// </summary>
	public Canvas inventoryCanvas;
	public RectTransform ownRectTransform;
	public RectTransform inventoryCanvasRectTransform;
	public ScrollRect inventoryScrollRect;
	/// <summary>
	/// Parent of every item that is out of place and not being pulled out by a drag; its height
	/// grows to fit the stack.
	/// </summary>
	public RectTransform inventoryContent;

	public DragAndDropHierarchy dragAndDropHierarchy;
	public LogicDragAndDrop logicDragAndDrop;

	/// <value>Inventory tray width value</value>
	public float trayWidth = 0.7f;

	/// <value>Minimum width of inventory area</value>
	public float minimumWidth = 1.12f;

	/// <value> Minimum screen boundary width of the inventory</value>
	public float minimumZoom = 0.3f;

	/// <value> Update inventory height</value>
	public bool updateInventoryDepth;

	/// <value> Reset inventory position</value>
	public bool resetInventoryPosition;

	/// <summary>
	/// Both are reassigned at the start of every UpdateClickObject call: selectedParent to the
	/// hierarchy transform, unselectedParent to inventoryContent.
	/// </summary>
	private Transform selectedParent;
	private Transform unselectedParent;

	/// <summary>
	/// Running depth of the stack built during one Update; it is reset to the top margin every
	/// frame, so it grows past that margin only on frames where an item is placed.
	/// </summary>
	private float cumulativeInventoryDepth;
	/// <summary>
	/// Last full stack depth, kept across frames where nothing is placed so the content height
	/// stays valid.
	/// </summary>
	private float currentCumulativeInventoryDepth;

	private bool scrollRectEnabled;

	/// <summary>
	/// Index of the item last handled by the stacking loop; it persists across frames and is read
	/// when adding the previous item's size.
	/// </summary>
	private int lastObjectIndex;

	/// <summary>
	/// Set by OnDrag and cleared after Update has applied it to the camera's freeze flag, so it
	/// holds only for frames with drag events.
	/// </summary>
	private bool dragging;

	private kCameraControl activeCamera;

	private kCameraOrbit cameraOrbit;
	
	private bool cameraShouldBeFrozen;
	private bool cameraActuallyFrozen;
	
	/// <summary>
	/// Number of items reporting InPlace this frame; a change from lastInPlaceCount triggers a full
	/// restack.
	/// </summary>
	private int inPlaceCount;
	private int lastInPlaceCount;

	/// <summary>
	/// World-space height and width of the view at targetDistance, computed in the camera part of
	/// Update; the tray sizing earlier in the same method therefore uses the previous frame's
	/// values.
	/// </summary>
	private float middleClippingPlaneHeight;
	private float middleClippingPlaneWidth;

	/// <summary>
	/// Distance from the camera to its target plus inventoryDepthOffset; also the depth at which
	/// target screen positions are projected back into the world.
	/// </summary>
	private float targetDistance;

	private float inventoryHeightOffset;

	/// <summary>
	/// Sideways pan of the orbit target to the left of its original position, or 0; it is
	/// subtracted from the tray width.
	/// </summary>
	private float targetPositionOffset;

	private Vector3 originalTargetScreenPosition;
	private Vector3 projectedOriginalTargetPosition;
	private Vector3 targetScreenPosition;
	private Vector3 projectedTargetPosition;

	private float projectedTargetPositionDelta;

	private RectTransform rectTransform;
	private DragAndDropInventoryAlignment lastAlignment;

	#region CANVAS
	/// <summary>
	/// Pointer positions from the last OnDrag; only their difference is used, to decide allowMove.
	/// </summary>
	private Vector2 pressPosition = Vector2.zero;
	private Vector2 dragPosition = Vector2.zero;
	private Vector2 dragDelta = Vector2.zero;

	// Defines if the drag delta is valid for moving the inventory
	private bool allowMove;

	// Indicates if the pointer is over the inventory
	private bool pointerOver;
	#endregion

	/// \cond
	public virtual void Awake() {

		// Passes this manager and the offset, hit-plane and normal-rotation settings to every
		// click object, only here at startup.
		if(dragAndDropHierarchy != null) {
			for(int i = 0; i < dragAndDropHierarchy.clickObjects.Length; i++) {
				dragAndDropHierarchy.clickObjects[i].SetDragAndDropInventoryManager(this);
				dragAndDropHierarchy.clickObjects[i].SetMeshObjectPositionOffset(meshObjectPositionOffset);
				dragAndDropHierarchy.clickObjects[i].SetRotateHitplane(rotateHitplane);
				dragAndDropHierarchy.clickObjects[i].SetRotateByNormal(rotateItemsByNormal, rotateByNormalEulerAngles);
			}
		}
		
		// LogicDragAndDrop rebuilds its item list from this hierarchy and later sends
		// StartDragAndDrop to this GameObject from DoStartDragAndDrop.
		if(logicDragAndDrop && dragAndDropHierarchy) {
			logicDragAndDrop.SetDragAndDropHierarchy (dragAndDropHierarchy);
			logicDragAndDrop.SetStartDragAndDropCallbackObject (this.gameObject);
		}

		if(rectTransform == null)
			rectTransform = (RectTransform) GetComponent (typeof(RectTransform));

		// rectTransform must be set before this call, since UpdateAlignment writes its anchors and
		// pivot.
		UpdateAlignment ();

	}
	/// \endcond

	/// \cond
	public virtual void StartDragAndDrop() {
		// Invoked by name through SendMessage when LogicDragAndDrop starts a round; zeroing the
		// tray positions makes the next Update restack every item.
		ResetInventoryPosition();
	}
	/// \endcond

	/// \cond
	public virtual void UpdateAlignment() {
		
		// Left pins the x of the anchors and pivot to 0 and shows the zoom's right bar; Right pins
		// them to 1 and shows the left bar, so the tray and the active zoom bar sit on opposite
		// sides. Any other value changes nothing but is still recorded.
		DragAndDropInventoryAlignment _alignment = alignment;

		if(_alignment == DragAndDropInventoryAlignment.Left) {
			k.zoom.SetLeftBarActive(false);
			k.zoom.SetRightBarActive(true);

			rectTransform.anchorMin = rectTransform.anchorMin.SetX(0);
			rectTransform.anchorMax = rectTransform.anchorMax.SetX(0);

			rectTransform.pivot = rectTransform.pivot.SetX(0);
		}
		else if(_alignment == DragAndDropInventoryAlignment.Right) {
			k.zoom.SetLeftBarActive(true);
			k.zoom.SetRightBarActive(false);

			rectTransform.anchorMin = rectTransform.anchorMin.SetX(1);
			rectTransform.anchorMax = rectTransform.anchorMax.SetX(1);

			rectTransform.pivot = rectTransform.pivot.SetX(1);
		}

		// Recorded so that Update calls this again only when alignment changes at run time.
		lastAlignment = alignment;

	}
	/// \endcond

	/// \cond
	public virtual void OnSelectionChange(DragAndDropClick clickObject, bool selected) {

	}
	/// \endcond

	/// \cond
	public virtual void ResetInventoryPosition() {

		// A zero inventory position is the marker the stacking loop in Update uses for items still
		// to be placed; the mesh also goes back to the hierarchy's layer.
		for(int i = 0; i < dragAndDropHierarchy.clickObjects.Length; i++) {
			dragAndDropHierarchy.clickObjects[i].CreateMeshBounds();
			dragAndDropHierarchy.clickObjects[i].SetInventoryPosition(Vector3.zero);
			dragAndDropHierarchy.clickObjects[i].meshObject.gameObject.layer = dragAndDropHierarchy.gameObject.layer;
		}

	}
	/// \endcond

	/// \cond
	public virtual void Update() {
		
		if(alignment != lastAlignment)
			UpdateAlignment();

		if(inventoryCanvasRectTransform == null)
			inventoryCanvasRectTransform = (RectTransform) inventoryCanvas.gameObject.GetComponent(typeof(RectTransform));
		
		if(ownRectTransform == null)
			ownRectTransform = (RectTransform) gameObject.GetComponent(typeof(RectTransform));

		// In-place items get an offset scale of 0, so meshObjectPositionOffset applies only to
		// items still in the tray or being moved.
		inPlaceCount = 0;

		for(int i = 0; i < dragAndDropHierarchy.clickObjects.Length; i++) {
			if(dragAndDropHierarchy.clickObjects[i].InPlace()) {
				inPlaceCount++;

				dragAndDropHierarchy.clickObjects[i].SetMeshObjectPositionOffsetScale(0);
			}
			else
				dragAndDropHierarchy.clickObjects[i].SetMeshObjectPositionOffsetScale(1);
		}

		// Any item arriving at or leaving its place changes the count and forces every item to be
		// restacked, closing the gap it left.
		if(inPlaceCount != lastInPlaceCount) {
			resetInventoryPosition = true;
			lastInPlaceCount = inPlaceCount;
		}
		
		if (resetInventoryPosition) {
			ResetInventoryPosition ();
			resetInventoryPosition = false;
		}

		if(dragAndDropHierarchy != null) {

			cumulativeInventoryDepth = 0;

			// Converts 44 screen pixels into world units at the target distance, scaled by
			// skinSize, as the top margin. For example, a view height of 2 on a 1000-pixel screen
			// with skinSize 1 gives 0.088.
			inventoryHeightOffset = (middleClippingPlaneHeight / (float)Screen.height + 0) * 44f * kGlobals.skinSize;

			cumulativeInventoryDepth += inventoryHeightOffset;

			// The scroll rect works only while the pointer is over the tray.
			scrollRectEnabled = pointerOver;

			for(int i = 0; i < dragAndDropHierarchy.clickObjects.Length; i++) {
	
				UpdateClickObject(dragAndDropHierarchy.clickObjects[i]);

				// Only items carrying the zero marker and not in place are positioned; items
				// already placed keep their slot.
				if(dragAndDropHierarchy.clickObjects[i].GetInventoryPosition() == Vector3.zero && !dragAndDropHierarchy.clickObjects[i].InPlace()) {
					
				    // Items whose bounds have zero extents get no slot and stay at the origin.
				    if(dragAndDropHierarchy.clickObjects[i].GetMeshBounds().extents != Vector3.zero) {
					
						// Each placed item moves down by the previous item's size plus its own, so
						// slots are spaced by size sums. With a margin of 0.088 and sizes of 0.1,
						// index 0 lands at -0.188 and index 1 at -0.388. The guard tests the array
						// index, so index 0 never adds a previous size.
						if(i > 0)
							cumulativeInventoryDepth += dragAndDropHierarchy.clickObjects[lastObjectIndex].GetInventorySize();
						
						cumulativeInventoryDepth += dragAndDropHierarchy.clickObjects[i].GetInventorySize();
					
						Debug.Log (dragAndDropHierarchy.clickObjects[i].name + " " + dragAndDropHierarchy.clickObjects[i].GetInventorySize () + " -> " + cumulativeInventoryDepth);
					
						dragAndDropHierarchy.clickObjects[i].SetInventoryPosition(Vector3.up * -1 * cumulativeInventoryDepth);
						
					}
					
					// The holder, the click object's parent, is what sits in the tray, so its
					// local position is set rather than the click object's.
					dragAndDropHierarchy.clickObjects[i].transform.parent.localPosition = dragAndDropHierarchy.clickObjects[i].GetInventoryPosition();
					
					lastObjectIndex = i;
				}
				
			}

			// fix offset of last element
			if (!(cumulativeInventoryDepth - inventoryHeightOffset <= 0)) {
				// Adds the last placed item's size once more so the stored depth covers it;
				// skipped when nothing was placed this frame.
				cumulativeInventoryDepth += dragAndDropHierarchy.clickObjects [lastObjectIndex].GetInventorySize ();
				currentCumulativeInventoryDepth = cumulativeInventoryDepth;
			}

			if(cumulativeInventoryDepth - inventoryHeightOffset > 0 || updateInventoryDepth) {
				// Content height is the stack depth plus a margin at top and bottom, but never
				// less than the tray's own height. It is written only on frames that placed
				// something or when updateInventoryDepth is set.
				inventoryContent.sizeDelta = inventoryContent.sizeDelta.SetY(Mathf.Max(rectTransform.sizeDelta.y, currentCumulativeInventoryDepth + inventoryHeightOffset * 2));

				Debug.Log (gameObject.name + " - inventoryContent.sizeDelta.y = cumulativeInventoryDepth; " + currentCumulativeInventoryDepth);
			}
			
			// A height sizeDelta of minus two margins shrinks the tray by one margin at each end
			// relative to its anchors.
			ownRectTransform.sizeDelta = ownRectTransform.sizeDelta.SetY(inventoryHeightOffset * -2);

			if(cameraOrbit != null) {

				// Both the original and the current target are projected onto the plane at
				// targetDistance and flattened to y = 0, so the delta measures the horizontal pan
				// of the orbit target.
				originalTargetScreenPosition = cameraOrbit.GetComponent<Camera>().WorldToScreenPoint(cameraOrbit.GetOriginals().targetTransform.position);
				projectedOriginalTargetPosition = cameraOrbit.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(originalTargetScreenPosition.x, originalTargetScreenPosition.y, targetDistance));
			
				targetScreenPosition = cameraOrbit.GetComponent<Camera>().WorldToScreenPoint(cameraOrbit.target.position);
				projectedTargetPosition = cameraOrbit.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(targetScreenPosition.x, targetScreenPosition.y, targetDistance));
		
				projectedOriginalTargetPosition.y = 0;
				projectedTargetPosition.y = 0;
		
				projectedTargetPositionDelta = Vector3.Distance(projectedOriginalTargetPosition, projectedTargetPosition);
				
				Debug.DrawLine(projectedOriginalTargetPosition, projectedTargetPosition, Color.red);
				
				// If nudging the current target 0.001 along camera right increases its distance to
				// the original, it sits to the right, so no width is taken. Otherwise the full pan
				// distance is subtracted.
				if(Vector3.Distance(projectedTargetPosition + cameraOrbit.transform.right * 0.001f, projectedOriginalTargetPosition)
					> Vector3.Distance(projectedTargetPosition - cameraOrbit.transform.right * 0.001f, projectedOriginalTargetPosition))
					targetPositionOffset = 0;
				else
					targetPositionOffset = projectedTargetPositionDelta;
		
				// Tray width is the smaller of trayWidth and half the view width left after
				// minimumWidth, less the leftward pan. A view width of 3 with minimumWidth 1.12
				// gives 0.94, so the width is 0.7; a pan of 0.5 lowers it to 0.44. cameraOrbit
				// here is the one fetched at the end of the previous Update.
				ownRectTransform.sizeDelta = ownRectTransform.sizeDelta.SetX(Mathf.Min(
					trayWidth, 														// Default value
					(middleClippingPlaneWidth - minimumWidth) * 0.5f - targetPositionOffset	// Gui middle clipping plane
						));
			
			}

			inventoryScrollRect.enabled = scrollRectEnabled;
			
		}

		if(logicDragAndDrop && inventoryCanvas) {
		
			if(activeCamera != k.cameraManager.GetCurrentCamera())
				activeCamera = k.cameraManager.GetCurrentCamera();
			
			// Check if the logic drag and drop has a inventory camera manager
			if(logicDragAndDrop.GetDragAndDropInventoryCameraManager() == null) {
				
				// Setup inventory camera if dragAndDropCamera (split screen camera) is assigned
				if(dragAndDropCamera != null) {
					
					// Create inventory camera if there is not one and setup camera component
					if(inventoryCamera == null) {
						// Fallback when the logic has no inventory camera manager: a child camera
						// of dragAndDropCamera at its origin that renders only inventoryLayer.
						GameObject invCam = new GameObject("inventoryCamera");
				
						inventoryCamera = (Camera)invCam.AddComponent(typeof(Camera));
						inventoryCamera.transform.parent = dragAndDropCamera.transform;
						inventoryCamera.transform.localPosition = Vector3.zero;
						inventoryCamera.transform.localRotation = Quaternion.identity;

						// Masking the layer to 0–31 keeps the shift within Unity's 32 layers.
						inventoryCamera.cullingMask = 1 << (inventoryLayer & 31);

						// Draws over the main camera's image, clearing only depth, so tray items
						// appear on top of the scene.
						inventoryCamera.clearFlags = CameraClearFlags.Depth;
					}
				
					// Update inventory camera
					if(inventoryCamera != null) {
						// Follows the split-screen camera's enabled state and copies the active
						// camera's field of view each frame, so tray items line up with the scene.
						inventoryCamera.enabled = dragAndDropCamera.GetComponent<Camera>().enabled;
						inventoryCamera.fieldOfView = activeCamera.GetComponent<Camera>().fieldOfView;
					}
				}
				
			}
			
			// The canvas renders with the current camera even when the block below is skipped.
			inventoryCanvas.worldCamera = activeCamera.GetComponent<Camera>();

			// The tray follows the camera target only when the current camera is the logic's main
			// camera.
			if(activeCamera != null && activeCamera.target != null && activeCamera == logicDragAndDrop.mainCamera) {
				
				// Target transform
				if(inventoryCanvas.transform.parent.gameObject != activeCamera.target.gameObject) {
					// Reparented only when the target changes; the canvas then travels with the
					// target and faces along the camera rotation set below.
					inventoryCanvas.transform.SetParent(activeCamera.target);
					inventoryCanvas.transform.localPosition = Vector3.zero;
				}
				
				// Target rotation
				inventoryCanvas.transform.rotation = activeCamera.GetCurrentRotation();
				
				// Target distance
				targetDistance = Vector3.Distance(activeCamera.GetCurrentPosition(), activeCamera.target.position);
				
				// Target depth
				if(inventoryDepthOffset != 0) {
					// Pushes the canvas along its facing direction by the offset and adds the same
					// amount to targetDistance, so the frustum size matches the canvas plane.
					inventoryCanvas.transform.localPosition = inventoryCanvas.transform.rotation * Vector3.forward * inventoryDepthOffset;
					
					targetDistance += inventoryDepthOffset;
				}
					
				// The view height at targetDistance is 2·tan(fov/2)·distance. For fov 60 and
				// distance 5 that is about 5.77; on a 1920×1080 screen the width is about 10.26.
				// The canvas is sized to cover the view exactly at that depth.
				middleClippingPlaneHeight = 2.0f * Mathf.Tan(activeCamera.GetComponent<Camera>().fieldOfView * 0.5f * Mathf.Deg2Rad) * targetDistance;
				middleClippingPlaneWidth = middleClippingPlaneHeight * (((float)Screen.width + 0) / (float)Screen.height);
				
				inventoryCanvasRectTransform.sizeDelta = inventoryCanvasRectTransform.sizeDelta.SetX(middleClippingPlaneWidth);
				inventoryCanvasRectTransform.sizeDelta = inventoryCanvasRectTransform.sizeDelta.SetY(middleClippingPlaneHeight);
				
				// Calculate the shouldBeFrozen camera variable
				if(dragging) {
					cameraShouldBeFrozen = true;
				}
				else {
					cameraShouldBeFrozen = false;
				}
				
				// Use the cameraShouldBeFrozen variable as a temp var for the next calculation
				cameraActuallyFrozen = cameraShouldBeFrozen;
        
				if(logicDragAndDrop.IsCameraFreezed ()) {
           
					// If the camera is forced to be freezed by some other components sets the cameraActuallyFrozen variable to true
					// So the freezed parameter of the camera component will never be false !
					if(!cameraShouldBeFrozen) {
						cameraActuallyFrozen = true;
					}
				}
				
				activeCamera.freezed = cameraActuallyFrozen;
				
				// Cleared here so the freeze lapses on the first frame without an OnDrag.
				dragging = false;
				
			}

		}

		if(activeCamera != null) {
			if(cameraOrbit != null) {

				// Green lines show minimumWidth centred on the original target along camera right.
				Debug.DrawLine(cameraOrbit.GetOriginals().targetTransform.position, cameraOrbit.GetOriginals().targetTransform.position + cameraOrbit.transform.right * minimumWidth * 0.5f, 
					new Color(0.0f, 1.0f, 0.0f, 0.25f));
				
				Debug.DrawLine(cameraOrbit.GetOriginals().targetTransform.position, cameraOrbit.GetOriginals().targetTransform.position + cameraOrbit.transform.right * minimumWidth * -0.5f, 
					new Color(0.0f, 1.0f, 0.0f, 0.25f));

			}

			// Fetched after its use above, so the sizing code always works with the orbit of the
			// camera that was active in the previous frame.
			cameraOrbit = (kCameraOrbit)activeCamera.gameObject.GetComponent(typeof(kCameraOrbit));
			
		}

	}
	/// \endcond

	/// \cond
	public virtual float GetZoom(kCameraOrbit cameraOrbit) {

		// Returns the orbit's normalized distance, field of view or orthographic size, depending
		// on its zoom method. It returns 0 when there is no orbit or the method is none of these.
		float zoom = 0;

		if(cameraOrbit != null) {

			ZoomMethod zoomMethod = cameraOrbit.zoomMethod;

			if(zoomMethod == ZoomMethod.Position) {

				zoom = cameraOrbit.GetTargetDistanceNormalized(false);

			}
			else if(zoomMethod == ZoomMethod.FieldOfView) {

				zoom = cameraOrbit.GetFieldOfViewNormalized(false);

			}
			else if(zoomMethod == ZoomMethod.Orthographic) {

				zoom = cameraOrbit.GetOrthographicSizeNormalized(false);

			}
		}

		return zoom;

	}
	/// \endcond

	/// \cond
	// Resets the current selected click objects in the hierarchy so they can be selected again
	public virtual void ResetSelection() {
		
		// Starts true and becomes false when any click object reports IsDragged, so selections are
		// cleared only when no item is being dragged.
		bool hasDragged = true;
		
		for(int i = 0; i < dragAndDropHierarchy.clickObjects.Length; i++) {
			if(dragAndDropHierarchy.clickObjects[i].IsDragged()) {
				hasDragged = false;
			}
		}
		
		if(hasDragged) {
			// Reset all click objects if none of them has been dragged
			for(int i = 0; i < dragAndDropHierarchy.clickObjects.Length; i++) {
				dragAndDropHierarchy.clickObjects[i].SetSelection(false);
			}
		}
		
	}
	/// \endcond

	// Scroll is disabled on user scrolls, cause scrollmanagement should only be done by calculating zoom-values
	/// \cond
	public virtual void OnScroll(PointerEventData eventData) {
		// Update sets the scroll rect's enabled state from pointerOver on every pass, so this
		// lasts until the next Update.
		inventoryScrollRect.enabled = false;
	}
	/// \endcond

	/// \cond
	public virtual void OnDrag(PointerEventData eventData) {

		// A drag lets items leave the tray once its total offset from the press point exceeds half
		// the tray's rect width and is mostly horizontal, or once the pointer has left the tray.
		// With a width of 200, a delta of (150, 40) allows it, while (30, 150) allows it only
		// outside the tray.
		pressPosition = eventData.pressPosition;
		dragPosition = eventData.position;

		dragDelta = dragPosition - pressPosition;

		allowMove = false;

		if(dragDelta.magnitude > rectTransform.rect.width * 0.5f) {
			if(Mathf.Abs(dragDelta.x) > Mathf.Abs(dragDelta.y) || !pointerOver) {
				allowMove = true;
			}
		}

		// Dragging clears selections unless an item is being dragged, then marks the frame so
		// Update freezes the camera.
		ResetSelection();

		dragging = true;
	}
	/// \endcond

	/// \cond
	public virtual void OnPointerEnter(PointerEventData eventData) {
		pointerOver = true;
	}
	/// \endcond

	/// \cond
	public virtual void OnPointerExit(PointerEventData eventData) {
		pointerOver = false;
	}
	/// \endcond

	/// \cond
	public virtual void UpdateClickObject(DragAndDropClick clickObject) {

		// The hierarchy takes items that are in place or being pulled out; the tray content takes
		// the rest.
		selectedParent = dragAndDropHierarchy.transform;
		unselectedParent = inventoryContent;

		// The latest allowMove from OnDrag is passed to every item each frame.
		clickObject.SetAllowMove(allowMove);

		// Without an inventory camera manager, the mesh sits on inventoryLayer while selected or
		// out of place, and back on the hierarchy's layer once in place and unselected.
		if(logicDragAndDrop.GetDragAndDropInventoryCameraManager() == null) {
			if(clickObject.selected || !clickObject.InPlace())
				clickObject.SetMeshLayer(inventoryLayer);
			else
				clickObject.SetMeshLayer(dragAndDropHierarchy.gameObject.layer);
		}

		if(!clickObject.InPlace()) {
			// The tray rotation is applied only while the holder is still under the tray content.
			if(clickObject.transform.parent.parent.gameObject == inventoryContent.gameObject)
				clickObject.transform.parent.localEulerAngles = inventoryItemRotation;
			
			// A selected item leaves the tray only when the drag allowed moving; otherwise it
			// drops back into its slot.
			if(clickObject.selected && allowMove) {
				if(selectedParent != null) {
					if(clickObject.transform.parent.parent != selectedParent) {
						clickObject.transform.parent.SetParent(selectedParent);
					}
				}
			}
			else {
				if(unselectedParent != null) {
					if(clickObject.transform.parent.parent != unselectedParent) {
						clickObject.transform.parent.SetParent(unselectedParent);

						// On return to the tray it snaps to its stored slot and, with
						// rotateItemsByNormal, turns its forward axis to face back toward the
						// camera.
						clickObject.transform.parent.localPosition = clickObject.GetInventoryPosition();

						if(rotateItemsByNormal && activeCamera != null) {
							clickObject.transform.parent.rotation = Quaternion.LookRotation(activeCamera.transform.forward * -1);
						}
					}
				}
			}
		}
		else {
			// Items in place always stay under the hierarchy.
			if(clickObject.transform.parent.parent != selectedParent) {
				clickObject.transform.parent.SetParent(selectedParent);
			}
		}

	}
	/// \endcond

}
/// \endcond
