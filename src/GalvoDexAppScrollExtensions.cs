/*
 * Records drag state from EventSystem callbacks so other code can poll IsDragging and
 * IsPotentialDragging.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class GalvoDexAppScrollExtensions : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler
{
	private bool dragging;
	private bool potentialDrag;
	
	public virtual bool IsDragging ()
	{
		return dragging;
	}
	
	public virtual bool IsPotentialDragging ()
	{
		return potentialDrag;
	}
	
	public virtual void OnInitializePotentialDrag (PointerEventData eventData)
	{
		potentialDrag = true;
	}
	
	public virtual void OnBeginDrag (PointerEventData eventData)
	{
		dragging = true;
	}
	
	public virtual void OnEndDrag (PointerEventData eventData)
	{
		dragging = false;
		// OnEndDrag follows only a drag that began, so a press that never becomes a drag leaves
		// potentialDrag true until a later drag ends.
		potentialDrag = false;
	}
}
