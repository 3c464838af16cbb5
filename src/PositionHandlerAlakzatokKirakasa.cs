/*
 * Turns a short, nearly stationary click on this object into a position click reported to the
 * scene's LogicAlakzatokKirakasa. A press is recorded only when occlusion is on and
 * k.input.IsMouseFree and IsTouchFree both return true. Leaving the object cancels the click.
 */
using System;
using UnityEngine;

[Serializable]
public class PositionHandlerAlakzatokKirakasa : MonoBehaviour
{
	public float delay = 0.3f;
	public float distance = 10.0f;
	public bool occlusion = true;

	private bool clicked = false;
	private float clickTime = 0;
	private Vector2 lastMousePosition = Vector2.zero;

	private LogicAlakzatokKirakasa logic;

	public virtual void Awake()
	{
		logic = (LogicAlakzatokKirakasa) FindObjectOfType(typeof(LogicAlakzatokKirakasa));
	}

	public virtual void DoClick()
	{
		if(logic) logic.PositionClick(gameObject);
	}

	public virtual void OnMouseDown()
	{
		if(occlusion && k.input.IsMouseFree() && k.input.IsTouchFree())
		{
			lastMousePosition = Input.mousePosition;
			clicked = true;
			clickTime = Time.time;
		}
		else clicked = false;
	}

	public virtual void OnMouseExit()
	{
		clicked = false;
	}

	public virtual void OnMouseUp()
	{
		if(clicked)
		{
			float d = Vector2.Distance(Input.mousePosition, lastMousePosition);
			
			// The release counts only if the pointer moved less than distance pixels and the press
			// lasted at most delay seconds; with the defaults, a 3 px move released after 0.2 s
			// fires. Input axes are reset before the click is reported.
			if(d >= distance) clicked = false;
			else
			{
				if(d < distance && Time.time - clickTime <= delay)
				{
					clicked = false;
					Input.ResetInputAxes();
					
					DoClick();
				}
			}
		}
	}
}
