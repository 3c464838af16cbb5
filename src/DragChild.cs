/*
 * Turns mouse input over this object's collider into drag calls on dragParent, but only while
 * ExportManager reports drag and drop as active and either available or force-enabled. Hover
 * events highlight the parent when no DragComponent is highlighted yet. Update tracks the button
 * through idle, busy and drag states. It forwards MouseDrag while a drag lasts and, on release,
 * calls MouseExit and then MouseUp.
 */
using System;
using UnityEngine;

[Serializable]
public class DragChild : MonoBehaviour
{
	public DragChild()
	{
		mouseState = MouseState.idle;
	}

	private MouseState			mouseState;
	private bool				validDrag;
	public DragComponent		dragParent;
	
	
	public virtual  void Update()
	{
		if(ExportManager.isDragDropActive)
		if(ExportManager.isDragDropAvailable || ExportManager.forceEnabled)
		{
			kCameraControl cam = k.cameraManager.GetCurrentCamera();
			
			Ray ray = cam.camera.ScreenPointToRay(Input.mousePosition);			
			RaycastHit hit = new RaycastHit();
			// Raycasts only against this object's own collider, up to 10000 units.
			bool hitted = (bool)collider.Raycast(ray, out hit, 10000.0f);
			bool pressed = Input.GetButton("Fire1");
			
			// A press that starts off the collider marks the state busy, so sliding onto the
			// object with the button held cannot start a drag. Releasing the button returns the
			// state to idle.
			if(pressed && !hitted && mouseState != MouseState.drag)
				mouseState = MouseState.busy;
			
			if(!pressed && mouseState == MouseState.busy)
				mouseState = MouseState.idle;
				
			
			if(validDrag && mouseState != MouseState.busy)
			{
				if(pressed)
				if(hitted || mouseState == MouseState.drag)
				{
					mouseState = MouseState.drag;
					dragParent.MouseDrag();
				}
			}
			
			if(!pressed && mouseState == MouseState.drag)
			{
				dragParent.MouseExit();
				dragParent.MouseUp();
				mouseState = MouseState.idle;
			}
		}
	}
	
	public virtual  void OnMouseEnter()
	{
		if(ExportManager.isDragDropActive)
		if(ExportManager.isDragDropAvailable || ExportManager.forceEnabled)
		if(mouseState == MouseState.idle && ClearDrag())
		{
			dragParent.Highlight();
			validDrag = true;
		}	
	}
	
	public virtual  void OnMouseExit()
	{
		if(ExportManager.isDragDropActive)
		if(ExportManager.isDragDropAvailable || ExportManager.forceEnabled)
		if(mouseState != MouseState.drag)
		{
			dragParent.MouseExit();
			validDrag = false;
		}	
	}
	
	public virtual  void OnMouseOver()
	{
		if(ExportManager.isDragDropActive)
		if(ExportManager.isDragDropAvailable || ExportManager.forceEnabled)
		if(mouseState == MouseState.idle && ClearDrag())
		{
			dragParent.Highlight();
			validDrag = true;
		}	
	}

	
	public virtual  bool ClearDrag()
	{
		// Returns true only when no DragComponent in the scene is highlighted, so hovering does
		// not highlight a second object while another one is highlighted.
		DragComponent[] dragComponents = (DragComponent[]) FindObjectsOfType(typeof(DragComponent));
		bool clear = true;
		
		foreach(DragComponent d in dragComponents)
			if(d.highlighted)
			clear = false;
		
		return clear;
	}

	public virtual  void Main()
	{
	}
}
