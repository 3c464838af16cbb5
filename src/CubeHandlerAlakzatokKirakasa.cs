/*
 * Turns a press and release on this object's collider into a click reported to the scene's
 * LogicAlakzatokKirakasa. A press counts only while occlusion is set and k.input reports both
 * mouse and touch free. The release must land within distance pixels of the press point.
 */
using System;
using UnityEngine;

[Serializable]
public class CubeHandlerAlakzatokKirakasa : MonoBehaviour
{
	public float delay = 0.3f;
	public float distance = 10f;
	public bool occlusion = true;
	private bool clicked;
	private float clickTime;
	private Vector2 lastMousePosition = Vector2.zero;
	private LogicAlakzatokKirakasa logic;
	
	public virtual void Awake()
	{
		logic = (LogicAlakzatokKirakasa) FindObjectOfType(typeof(LogicAlakzatokKirakasa));
	}
	
	public virtual void DoClick()
	{
		if (logic)
			logic.CubeClick(gameObject);
	}
	
	public virtual void OnMouseDown()
	{
		if (occlusion && k.input.IsMouseFree() && k.input.IsTouchFree())
		{
			lastMousePosition = (Vector2) Input.mousePosition;
			clicked = true;
			clickTime = Time.time;
			return;
		}
		
		clicked = false;
	}
	
	/// <summary>
	/// Leaving the collider cancels the pending click.
	/// </summary>
	public virtual void OnMouseExit()
	{
		clicked = false;
	}
	
	public virtual void OnMouseUp()
	{
		if (clicked)
		{
			float distanceDrag = Vector2.Distance((Vector2) Input.mousePosition, lastMousePosition);
			
			// Example: with distance 10, a press at (100, 100) and release at (108, 106) are
			// exactly 10 pixels apart, so the press is treated as a drag and cancelled.
			if (!(distanceDrag < distance))
			{
				clicked = false;
				return;
			}
			
			// Only a press released within delay seconds fires; ResetInputAxes keeps the same
			// release from reaching other handlers.
			if (!(distanceDrag >= distance) && (Time.time - clickTime <= delay))
			{
				clicked = false;
				Input.ResetInputAxes();
				DoClick();
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
