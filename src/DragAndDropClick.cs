/*
 * Drives one draggable item: it fades the mesh materials between their saved colors, a highlight
 * color and a selection color, and while selected eases its parent transform toward a target set
 * by Move. All placement acts on transform.parent rather than this transform, so the component
 * needs a parent; SetRotateByNormal also needs a grandparent. Awake collects renderers, saved
 * colors and the start transforms through GetReferences, and Start builds bounds from child
 * colliders. Each frame Update measures how far the parent has moved on screen from its start
 * position toward its targets, and turns it from the start rotation toward the saved rotation by
 * that amount.
 */
using UnityEngine;
using System;

[Serializable]
public class DragAndDropClick : MonoBehaviour
{	
	public GameObject meshObject;
	public GameObject xRayObject;
	public Material xRayMaterial;
	public bool occlusion = true;
	public bool selected;
	public bool highlight;
	Bounds meshBounds;
	/// <summary>
	/// One entry per renderer in meshRenderers, in the same order, each holding the colors and
	/// materials of that renderer by material index; the color loops stop at the shorter of the two
	/// arrays.
	/// </summary>
	DragAndDropClickOriginalColorData[] meshOriginalColors = new DragAndDropClickOriginalColorData[0];
	Renderer[] meshRenderers = new Renderer[0];
	Renderer[] xRayRenderers = new Renderer[0];
	LogicDragAndDrop logic;
    Color highlightColor;
	Transform parentObj;
	/// <summary>
	/// Vector3.zero means no drag is in progress, which is what IsDragged tests.
	/// </summary>
	Vector3 clickPoint;
	bool lastSelected;
	DragAndDropClickPositionState positionState;
	DragAndDropClickHighlightState highlightState;
	DragAndDropClickSelectionState selectionState;
	float colorLerpProgress;
	float selectionTime;
	/// <summary>
	/// Vector3.zero means no target, so Update leaves the parent where it is.
	/// </summary>
	Vector3 desiredPosition;
	Vector3 originalPosition;
	/// <summary>
	/// Positions the item counts as placed at; GetReferences writes the parent's start position
	/// into index 0.
	/// </summary>
	Vector3[] originalPositions = new Vector3[0];
	Quaternion originalRotation = Quaternion.identity;
	/// <summary>
	/// Start position and rotation of the item; they are progress 0 in Update's rotation blend.
	/// </summary>
	Vector3 randomPosition;
	Quaternion randomRotation = Quaternion.identity;
	float[] moveProgress = new float[0];
	Quaternion hitPlaneRotation = Quaternion.identity;
	/// <summary>
	/// When non-zero, this one point replaces every entry of originalPositions in the progress
	/// calculation.
	/// </summary>
	Vector3 projectedOriginalPosition;
	DragAndDropHierarchy dragAndDropHierarchy;
	bool rotateHitplane = true;
	int meshLayer;
	/// <summary>
	/// Base local position of meshObject; Update adds the scaled offset to it every frame.
	/// </summary>
	Vector3 meshObjectPosition = Vector3.zero;
	Vector3 meshObjectPositionOffset = Vector3.zero;
	float meshObjectPositionOffsetScale = 1;
	bool rotateByNormal = false;
	Vector3 inventoryPosition = new Vector3();
	DragAndDropInventoryManager dragAndDropInventoryManager;
	bool allowMove = true;

	public virtual void Awake ()
	{
		// Looks the scene up for a LogicDragAndDrop only if none has been assigned yet.
		if (!logic) logic = (LogicDragAndDrop) FindObjectOfType(typeof(LogicDragAndDrop));
		if (GetComponent<Renderer>()) GetComponent<Renderer>().enabled = false;
		GetReferences();
		// Read after GetReferences so that Update's offset is added to the mesh's local position
		// at startup.
		if (meshObject != null) meshObjectPosition = meshObject.transform.localPosition;
	}

	public virtual void SetLogicDragAndDrop(LogicDragAndDrop _logic)
	{
		logic = _logic;
	}

	public virtual void Start ()
	{
		meshBounds = CreateMeshBounds();
	}
    
    public virtual void Reset()
    {
		// Occlusion is set to false here, not back to its field default of true.
		occlusion = false;
		selected = false;
		selectionState = DragAndDropClickSelectionState.None;
		highlightState = DragAndDropClickHighlightState.None;
		ResetColors();
        HideXRayObject();
		ResetPosition();
		ResetRotation();
    }
	
	public virtual void ResetColors()
	{
		for (int i = 0; i < meshRenderers.Length && i < meshOriginalColors.Length; i++)
		{
			// Indexes the saved colors by material slot, so it expects each renderer to have the
			// same number of materials as when GetReferences ran.
			for (int j = 0; j < meshRenderers[i].materials.Length; j++) meshRenderers[i].materials[j].color = meshOriginalColors[i].colors[j];
		}
	}

	public virtual void SetDragAndDropInventoryManager(DragAndDropInventoryManager _dragAndDropInventoryManager)
	{
		dragAndDropInventoryManager = _dragAndDropInventoryManager;
	}

	public virtual float GetMeshObjectPositionOffsetScale()
	{
		return meshObjectPositionOffsetScale;
	}

	public virtual void SetMeshObjectPositionOffsetScale(float _meshObjectPositionOffsetScale)
	{
		meshObjectPositionOffsetScale = _meshObjectPositionOffsetScale;
	}

	public virtual Vector3 GetMeshObjectPositionOffset()
	{
		return meshObjectPositionOffset;
	}

	public virtual void SetMeshObjectPositionOffset(Vector3 _meshObjectPositionOffset)
	{
		meshObjectPositionOffset = _meshObjectPositionOffset;
	}

	public virtual bool GetRotateByNormal()
	{
		return rotateByNormal;
	}

	public virtual void SetRotateByNormal(bool _rotateByNormal)
	{
		this.SetRotateByNormal(_rotateByNormal, Vector3.zero);
	}

	/// <summary>
	/// Rebuilds the hierarchy so that the old parent and meshObject both sit under it and this
	/// transform is under it too, with the old parent turned by eulerAngles relative to this
	/// transform. Scales are reset to one first so reparenting does not carry them over. The start
	/// position, the target list and the start rotation are then taken again from the re-rotated
	/// parent, leaving one target.
	/// </summary>
	public virtual void SetRotateByNormal(bool _rotateByNormal, Vector3 eulerAngles)
	{
		rotateByNormal = _rotateByNormal;
		if (rotateByNormal)
		{
			Transform parent = transform.parent.parent;
			Transform rotateParent = transform.parent;
			transform.localScale = Vector3.one;
			meshObject.transform.localScale = Vector3.one;
			meshObject.transform.SetParent(transform);
			transform.SetParent(parent);
			rotateParent.SetParent(transform);
			rotateParent.localRotation = Quaternion.Euler(eulerAngles);
			rotateParent.SetParent(parent);
			transform.SetParent(rotateParent);
			meshObject.transform.SetParent(rotateParent);
			meshObjectPosition = meshObject.transform.localPosition;

			originalPosition = transform.parent.position;
			originalPositions = new Vector3[1] { transform.parent.position };
			originalRotation = transform.parent.rotation;
		}
	}

	public virtual float GetInventorySize()
	{
		Vector3 ext = this.GetMeshBounds().extents;
		// Largest half-extent of the cached bounds; extents (0.5, 2, 1) give 2.
		return Mathf.Max(ext.x, ext.y, ext.z);
	}

	public virtual Vector3 GetInventoryPosition()
	{
		return inventoryPosition;
	}

	public virtual void SetInventoryPosition(Vector3 _inventoryPosition)
	{
		inventoryPosition = _inventoryPosition;
	}
    
    public virtual bool IsDragged()
    {
		return clickPoint != Vector3.zero;
    }

	public virtual bool InPlace()
	{
		// Unity's Vector3 == allows only a tiny tolerance, so the parent has to sit almost exactly
		// on a target to count as in place.
		for (int i = 0; i < originalPositions.Length; i++) {
			if (this.transform.parent.position == originalPositions[i]) return true;
		}
		return false;
	}

	public virtual void SetAllowMove(bool _allowMove)
	{
		allowMove = _allowMove;
	}
    
    public virtual void Update ()
    {
		if (logic)
		{
			// selection change
			if (selected != lastSelected)
			{
				selectionState = DragAndDropClickSelectionState.Progress;
				colorLerpProgress = 0;
				lastSelected = selected;
				if (dragAndDropInventoryManager != null) dragAndDropInventoryManager.OnSelectionChange(this, selected);
			}
			if (highlight)
			{
				// The public highlight flag is a one-shot request: it starts a highlight and is
				// cleared at once.
				Highlight();
				highlight = false;
			}
			// highlighting
			if (highlightState != DragAndDropClickHighlightState.None)
			{
				// Each frame lerps from the current color toward the target with a growing t, so
				// the fade speeds up and ends once t passes 1; with highlightSpeed 2 at 60 fps t
				// rises by about 0.033 per frame, about 30 frames. A highlight runs Highlight then
				// Normal then None, fading in and back to the saved colors, and takes priority
				// over the selection fade below.
				colorLerpProgress += Time.deltaTime * logic.settings.highlightSpeed;
				// highlight
				if (highlightState == DragAndDropClickHighlightState.Highlight)
				{
					// do smooth color change
					for (int i = 0; i < meshRenderers.Length && i < meshOriginalColors.Length; i++)
					{
						for (int j = 0; j < meshRenderers[i].materials.Length; j++) meshRenderers[i].materials[j].color = Color.Lerp(meshRenderers[i].materials[j].color, highlightColor, colorLerpProgress);
					}
					// exit highlight if reached color
					if (colorLerpProgress > 1.0f)
					{
						colorLerpProgress = 0;
						highlightState = DragAndDropClickHighlightState.Normal;
					}
				}
				// normal
				if (highlightState == DragAndDropClickHighlightState.Normal)
				{

					for (int i = 0; i < meshRenderers.Length && i < meshOriginalColors.Length; i++)
					{
						for (int j = 0; j < meshRenderers[i].materials.Length; j++) meshRenderers[i].materials[j].color = Color.Lerp(meshRenderers[i].materials[j].color, meshOriginalColors[i].colors[j], colorLerpProgress);
					}
					// exit highlight if reached color
					if (colorLerpProgress > 1.0f)
					{
						colorLerpProgress = 0;
						highlightState = DragAndDropClickHighlightState.None;
					}
				}
			}
			// selecting state
			else if (selectionState == DragAndDropClickSelectionState.Progress)
			{
				colorLerpProgress += Time.deltaTime * logic.settings.selectionSpeed;
				// convert to select color
				if (selected)
				{
					// A clear selection color leaves the colors as they are, but the state still
					// runs until t passes 1.
					if (logic.settings.selectionColor != Color.clear)
					{
						for (int i = 0; i < meshRenderers.Length && i < meshOriginalColors.Length; i++)
						{
							for (int j = 0; j < meshRenderers[i].materials.Length; j++) meshRenderers[i].materials[j].color = Color.Lerp(meshRenderers[i].materials[j].color, logic.settings.selectionColor, colorLerpProgress);
						}
					}
				}
				// convert to original color
				else
				{
					for (int i = 0; i < meshRenderers.Length && i < meshOriginalColors.Length; i++)
					{
						for (int j = 0; j < meshRenderers[i].materials.Length; j++) meshRenderers[i].materials[j].color = Color.Lerp(meshRenderers[i].materials[j].color, meshOriginalColors[i].colors[j], colorLerpProgress);
					}
				}
				// exit selecting state if reached color
				if (colorLerpProgress > 1.0f)
				{
					colorLerpProgress = 0;
					selectionState = DragAndDropClickSelectionState.None;
				}
			}
            // check if object selected is in drag and drop position
            if (selected && allowMove)
			{
				// adjust object to be inside mouse
				if (desiredPosition != Vector3.zero)
				{
					// Closes a fixed fraction of the gap each frame; itemMoveSpeed 10 at 60 fps
					// closes about 17 percent per frame.
					transform.parent.position = Vector3.Lerp(transform.parent.position, desiredPosition, Time.deltaTime * logic.settings.itemMoveSpeed);
					Debug.DrawLine(transform.parent.position, desiredPosition, Color.red);
				}
				// draw blue lines to positions
				for (int i = 0; i < originalPositions.Length; i++)
				{
					// Scene-view debug lines only; the white segment ends itemCorrectDistance from
					// each target toward the item.
					Vector3 distance = (transform.parent.position - originalPositions[i]);
					Debug.DrawLine(transform.parent.position, originalPositions[i], Color.blue);
					Debug.DrawLine(originalPositions[i] + distance.normalized * logic.settings.itemCorrectDistance, originalPositions[i], Color.white);
				}
				float distanceToRandom = 0;
				float distanceToCurrent = 0;
				float moveProgressMinium = 0;
				// Rebuilt each frame so that moveProgress[i] lines up with originalPositions[i].
				moveProgress = new float[0];
				for (int i = 0; i < originalPositions.Length; i++)
				{
					Vector3 pos = originalPositions[i];
					if (projectedOriginalPosition != Vector3.zero) pos = projectedOriginalPosition;
					kCameraControl camera = logic.mainCamera;
					// Uses the logic's camera, falling back to the camera manager's current
					// camera.
					if (camera == null) camera = k.cameraManager.GetCurrentCamera();
					Vector3 posScreen = camera.GetComponent<Camera>().WorldToScreenPoint(pos);
					Vector3 randomPositionScreen = camera.GetComponent<Camera>().WorldToScreenPoint(randomPosition);
					Vector3 transformPosition = camera.GetComponent<Camera>().WorldToScreenPoint(transform.parent.position);
					distanceToRandom = Vector3.Distance(posScreen, randomPositionScreen);
					distanceToCurrent = Vector3.Distance(posScreen, transformPosition);
					// Progress is 1 minus screen distance to target over screen distance from the
					// start position to target, so 0 at the start and 1 on the target; if the
					// start sits on the target, progress is 1 on the target and negative infinity elsewhere.
					moveProgress = ((float[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(float), moveProgress, new float[] { distanceToCurrent > 0 ? 1 - (distanceToCurrent / distanceToRandom) : 1 }));
					// Keeps the largest progress over all targets, never below 0.
					if (!(moveProgress[i] <= moveProgressMinium)) moveProgressMinium = moveProgress[i];
				}
				// rotate object back to original position
				if (!rotateByNormal) transform.parent.rotation = Quaternion.Lerp(randomRotation, originalRotation, Mathf.Clamp(moveProgressMinium, 0, 1));
			}
		}
		// Runs every frame even without logic, so a new offset or scale shows on the next frame.
		if (meshObject != null) meshObject.transform.localPosition = meshObjectPosition + (meshObjectPositionOffset * meshObjectPositionOffsetScale);
    }

    public virtual void SetDragAndDropHierarchy(DragAndDropHierarchy _dragAndDropHierarchy)
    {
		dragAndDropHierarchy = _dragAndDropHierarchy;
    }

    public virtual Bounds CreateMeshBounds()
    {
        float s = 1;
        // Scale factor comes from the hierarchy if one is set, otherwise 1.
        if (dragAndDropHierarchy) s = dragAndDropHierarchy.meshBoundsSize;
        return CreateMeshBounds(s);
    }

    public virtual Bounds GetMeshBounds()
    {
		return meshBounds;
    }

    public virtual Bounds GetMeshBounds(float meshBoundsSize)
    {
        // Computes new bounds without updating the cached ones.
        return CreateMeshBounds(meshBoundsSize);
    }

    /// <summary>
    /// Joins the world-space bounds of every child collider, scales the extents and stores the
    /// center relative to the parent's position. Extents (1, 1, 1) with size 1.2 become (1.2, 1.2,
    /// 1.2). With no colliders the result is zero bounds.
    /// </summary>
    public virtual Bounds CreateMeshBounds(float meshBoundsSize)
    {
		Bounds meshBounds = new Bounds(Vector3.zero, Vector3.zero);
	    Component[] components = gameObject.GetComponentsInChildren(typeof(Collider));
	    foreach (Collider collider in components)
	    {
	    	// While the joined center is still at the world origin, the next collider's bounds
	    	// replace the box instead of being added to it.
	    	if (meshBounds.center == Vector3.zero) meshBounds = collider.bounds;
	    	else meshBounds.Encapsulate(collider.bounds);
	    }
        meshBounds.extents = meshBounds.extents * meshBoundsSize;
		meshBounds.center -= transform.parent.position;
		return meshBounds;
    }

    public virtual void SetProjectedOriginalPosition(Vector3 _projectedOriginalPosition)
    {
		projectedOriginalPosition = _projectedOriginalPosition;
    }

    public virtual void ResetHitPlaneRotation()
    {
    	hitPlaneRotation = Quaternion.identity;
    }
    
    public virtual void UpdateHitPlaneRotation()
    {
		// Points from the current target toward the first saved position, with up toward the
		// camera; if the two positions are equal the previous rotation is kept.
		Vector3 forwardVector = this.GetOriginalPosition()-this.GetDesiredPosition();
		if (forwardVector != Vector3.zero)
		{
			Vector3 upwardsVector = k.cameraManager.GetCurrentCamera().transform.position - this.GetDesiredPosition();
			hitPlaneRotation = Quaternion.LookRotation(forwardVector, upwardsVector);
		}
    }

	public virtual Quaternion GetHitPlaneRotation()
	{
		// Identity marks the rotation as not yet computed, so ResetHitPlaneRotation makes the next
		// get compute it again.
		if (hitPlaneRotation == Quaternion.identity) UpdateHitPlaneRotation();
		return hitPlaneRotation;
	}

    public virtual void ResetPosition()
    {
    	ResetPosition(0);
    }

    public virtual void ResetPosition(int index)
    {
    	// An index past the end is ignored.
    	if (index < originalPositions.Length) transform.parent.position = originalPositions[index];
    }

    public virtual void ResetRotation()
    {
    	transform.parent.rotation = originalRotation;
    }

    public virtual void SetOcclusion(bool _occlusion)
    {
		// Switches this object's own collider along with the flag.
		if (GetComponent<Collider>()) GetComponent<Collider>().enabled = _occlusion;
		occlusion = _occlusion;
    }

    public virtual bool GetOcclusion()
    {
    	return occlusion;
    }

    public virtual DragAndDropClickPositionState GetPositionState()
    {
		return positionState;
    }

    public virtual void SetPositionState(DragAndDropClickPositionState _positionState)
    {
		positionState = _positionState;
    }
    
    public virtual void ShowXRayObject()
    {
        for (int i = 0; i < xRayRenderers.Length; i++) xRayRenderers[i].enabled = true;
    }
    
    public virtual void HideXRayObject()
    {
        for (int i = 0; i < xRayRenderers.Length; i++) xRayRenderers[i].enabled = false;
    }
    
	public virtual void SetSelection(bool _selected)
	{
		// Clears the target so the item does not jump to an old one; Update notices the change on
		// its next frame by comparing with lastSelected.
		selected = _selected;
		selectionTime = Time.time;
		desiredPosition = Vector3.zero;
	}

	public virtual void SetMeshColor (Color color)
    {
	    for (int i = 0; i < meshRenderers.Length; i++)
	    {
            // Sets only each renderer's first material and leaves the saved colors as they are, so
            // a running fade in Update can overwrite it.
            meshRenderers[i].material.color = color;
	    }
	}
	
	public virtual void SetMeshVisible (bool visible)
    {
	    for (int i = 0; i < meshRenderers.Length; i++)
	    {
            meshRenderers[i].enabled = visible;
	    }
	}

	public virtual void Highlight ()
	{
        if (logic) Highlight(logic.settings.highlightColor);
	}
	
	/// <summary>
	/// Only starts the highlight; Update does the fade and cancels any selection fade.
	/// </summary>
	public virtual void Highlight (Color color)
	{
		highlightColor = color;
        colorLerpProgress = 0;
		highlightState = DragAndDropClickHighlightState.Highlight;
        selectionState = DragAndDropClickSelectionState.None;
	}
	
	public virtual void Hide ()
    {
        // With an x-ray material every mesh renderer gets that material; otherwise the mesh
        // renderers are hidden and the x-ray renderers shown.
        if (xRayMaterial)
        {
			for (int i = 0; i < meshRenderers.Length; i++)
            {
                meshRenderers[i].material = xRayMaterial;
            }
        }
	    else
	    {
			for (int i = 0; i < meshRenderers.Length; i++)
			{
				meshRenderers[i].enabled = false;
			}
			
			for (int i = 0; i < xRayRenderers.Length; i++)
			{
				xRayRenderers[i].enabled = true;
			}
        }
	}
    
    /// <summary>
    /// Only stores the target; Update moves the parent toward it, and only while selected and
    /// allowed to move. With rotate-by-normal the parent faces the hit normal at once.
    /// </summary>
    public virtual void Move (Vector3 to, Vector3 hitPoint, Vector3 hitNormal)
    {
        desiredPosition = to;
        if (rotateByNormal && hitNormal != Vector3.zero) transform.parent.rotation = Quaternion.LookRotation(hitNormal);
    }
    
    public virtual void Move(Vector3 to, Vector3 hitPoint)
    {
        this.Move(to, hitPoint, Vector3.zero);
    }
    
    public virtual void Move(Vector3 to)
    {
    	this.Move(to, Vector3.zero);
    }
	
	public virtual void Show()
    {
        if (xRayMaterial)
        {
			for (int i = 0; i < meshRenderers.Length; i++)
            {
                // Puts back the materials saved by GetReferences, matched to renderers by index.
                meshRenderers[i].materials = meshOriginalColors[i].meshOriginalMaterials;
            }
        }
        else
        {
			for (int i = 0; i < meshRenderers.Length; i++)
			{
				meshRenderers[i].enabled = true;
			}
			
			for (int i = 0; i < xRayRenderers.Length; i++)
			{
				xRayRenderers[i].enabled = false;
			}
        }
    }
    
    public virtual void SetMeshLayer(int _layer)
    {
		// meshLayer ends as the mesh object's layer if every renderer shares it, otherwise -1. All
		// on layer 8 with a request for 8 changes nothing; a mixed set becomes -1 and is moved to
		// the requested layer.
		meshLayer = meshObject.layer;
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            if (meshLayer != meshRenderers[i].gameObject.layer)
            {
                meshLayer = -1;
                break;
            }
        }
        if (meshLayer != _layer)
        {
            for (int i = 0; i < meshRenderers.Length; i++) meshRenderers[i].gameObject.layer = _layer;
            meshObject.layer = _layer;
        }
    }
    
    /// <summary>
    /// Collects renderers and saves their materials and colors, then stores the parent's transform
    /// as both the target at index 0 and the start transform. In play mode the renderer's own
    /// material instances are read, in edit mode the shared ones. Calling it again overwrites
    /// target 0 but keeps any added targets.
    /// </summary>
    public virtual void GetReferences()
    {
        Component[] components = null;
		if (meshObject)
		{
			components = meshObject.GetComponentsInChildren(typeof(Renderer));
			meshRenderers = new Renderer[0];
			meshOriginalColors = new DragAndDropClickOriginalColorData[0];
			foreach (Renderer renderer in components)
			{
				DragAndDropClickOriginalColorData originalColorData = new DragAndDropClickOriginalColorData();
				originalColorData.colors = new Color[0];
				originalColorData.meshOriginalMaterials = new Material[0];
				// Each mesh renderer is moved to this object's layer.
				renderer.gameObject.layer = gameObject.layer;
				meshRenderers = ((Renderer[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Renderer), meshRenderers, new Renderer[] { renderer }));
				Material[] materials = new Material[0];
				if (Application.isPlaying) materials = renderer.materials;
				else materials = renderer.sharedMaterials;
				if (materials != null)
				{
					originalColorData.meshOriginalMaterials = ((Material[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Material), originalColorData.meshOriginalMaterials, materials));
					for (int i = 0; i < materials.Length; i++) originalColorData.colors = ((Color[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Color), originalColorData.colors, new Color[] { materials[i].color }));
				}
				meshOriginalColors = ((DragAndDropClickOriginalColorData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(DragAndDropClickOriginalColorData), meshOriginalColors, new DragAndDropClickOriginalColorData[] { originalColorData }));
			}
		}
		
        if (xRayObject)
        {
			components = xRayObject.GetComponentsInChildren(typeof(Renderer));
			xRayRenderers = new Renderer[0];
			foreach (Renderer renderer in components)
			{
				xRayRenderers = ((Renderer[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Renderer), xRayRenderers, new Renderer[] { renderer }));
			}
        }
        
		SetOriginalPosition(transform.parent.position);
		originalRotation = transform.parent.rotation;
        
        randomPosition = transform.parent.position;
        randomRotation = transform.parent.rotation;

        // The x-ray object is moved up to the grandparent so it stays put while the item moves.
        if (xRayObject) xRayObject.transform.parent = transform.parent.parent;
    }
    
    public virtual void SetRandomTransform()
    {
        // Call after moving the item to its start spot so that the rotation blend in Update starts
        // from here.
        randomPosition = transform.parent.position;
        randomRotation = transform.parent.rotation;
    }
	
	public virtual Vector3 GetDesiredPosition ()
	{
		// Falls back to the parent's current position when no target is set.
		return desiredPosition != Vector3.zero ? desiredPosition : transform.parent.position;
	}
	
	public virtual void RemoveOriginalPosition(int index)
	{
		Vector3[] move = new Vector3[0];
		// Copies every entry except index; an index out of range leaves the list unchanged.
		for (int i = 0; i < GetOriginalPositionsLength(); i++) if (i != index) move = ((Vector3[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), move, new Vector3[] { originalPositions[i] }));
		originalPositions = new Vector3[0];
		for (int i = 0; i < move.Length; i++) originalPositions = ((Vector3[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), originalPositions, new Vector3[] { move[i] }));
	}
	
	public virtual void SetOriginalPosition(Vector3 vector)
	{
		SetOriginalPosition(vector, 0);
	}
	
	public virtual void SetRotateHitplane(bool _rotateHitplane)
	{
		rotateHitplane = _rotateHitplane;
	}
	
	public virtual void SetHitplaneTransform(Transform hitplaneTransform)
	{
        // One target puts the plane on it, facing the camera's up and tilted toward the camera;
        // two targets line its forward up from the first to the second. Any other count leaves the
        // plane as it is.
        if (rotateHitplane)
        {
			// hitplane on original position
			if (originalPositions.Length == 1)
			{
				hitplaneTransform.position = originalPositions[0];
				hitplaneTransform.rotation = Quaternion.LookRotation(k.cameraManager.GetCurrentCamera().transform.up, k.cameraManager.GetCurrentCamera().transform.forward * -1);
			}
	        // hitplane between original positions
	        if (originalPositions.Length == 2)
			{
				hitplaneTransform.position = originalPositions[0];
				hitplaneTransform.rotation = Quaternion.LookRotation(originalPositions[1]-originalPositions[0], k.cameraManager.GetCurrentCamera().transform.forward * -1);
	        }
        }
	}
	
	public virtual void SetOriginalPosition(Vector3 vector, int index)
	{
		// An index past the end appends instead; with one entry, index 5 adds the value at index
		// 1.
		if (index < originalPositions.Length) originalPositions[index] = vector;
		else AddOriginalPosition(vector);
	}
	
	public virtual void AddOriginalPosition(Vector3 vector)
	{
        originalPositions = ((Vector3[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Vector3), originalPositions, new Vector3[] { vector }));
	}

	public virtual Vector3 GetOriginalPosition()
	{
		return this.GetOriginalPosition(0);
	}

	public virtual Vector3 GetOriginalPosition(int index)
	{
		// Returns Vector3.zero when out of range, a value other code here treats as unset.
		return index < originalPositions.Length ? originalPositions[index] : Vector3.zero;
	}

	public virtual int GetOriginalPositionsLength()
	{
		return originalPositions.Length;
	}

	public virtual Quaternion GetOriginalRotation()
	{
		return originalRotation;
	}

    public virtual float GetSelectionTime()
    {
		return selectionTime;
    }

	public virtual void SetSelectionTime(float _selectionTime)
	{
		selectionTime = _selectionTime;
	}

	public virtual Vector3 GetClickPoint()
	{
		return clickPoint;
	}

	public virtual void SetClickPoint(Vector3 _clickPoint)
	{
		clickPoint = _clickPoint;
	}
	
	public virtual Bounds GetBounds ()
	{
		// Rebuilds the cached bounds on demand if their extents are still zero.
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(meshBounds, null) && meshBounds.extents == Vector3.zero) meshBounds = CreateMeshBounds();
		return meshBounds;
	}
	
	// basic debug tools
	
	public virtual void OnDrawGizmosSelected ()
	{
		Gizmos.DrawWireCube(transform.position + meshBounds.center, meshBounds.size);
	}
}
