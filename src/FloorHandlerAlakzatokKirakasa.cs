/*
 * Turns a short press and release on this object's collider into a FloorClick call on the
 * LogicAlakzatokKirakasa found in Awake. A press only counts when occlusion is on and both k.input
 * checks pass, and leaving the collider cancels it.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class FloorHandlerAlakzatokKirakasa : MonoBehaviour
{
    public float delay = 0.3f;
	public float distance = 10.0f;
	
	public bool occlusion = true;
	
	private bool clicked = false;
	private float clickTime = 0.0f;
	private Vector2 lastMousePosition = Vector2.zero;
	
	private LogicAlakzatokKirakasa logic;

    public new virtual void Awake()
    {
        logic = (LogicAlakzatokKirakasa)FindObjectOfType(typeof(LogicAlakzatokKirakasa));
	}

    public new virtual void DoClick()
	{
		if (logic) logic.FloorClick(gameObject);
	}
	
	public new virtual void OnMouseDown()
	{
		if (occlusion && k.input.IsMouseFree() && k.input.IsTouchFree()) {
			lastMousePosition = UnityEngine.Input.mousePosition;
			clicked = true;
			clickTime = Time.time;
		} else {
			clicked = false;
		}
	}
	
	public new virtual void OnMouseExit()
	{
		clicked = false;
	}
	
	public new virtual void OnMouseUp()
	{
		if (clicked)
		{
			float moved = Vector2.Distance(UnityEngine.Input.mousePosition, lastMousePosition);

			if (moved >= distance) {
				clicked = false;
			}

			// The release must come within distance pixels and delay seconds of the press.
			// Example: with distance 10 and delay 0.3, a release 4 pixels away after 0.2 s clicks,
			// while 12 pixels away cancels. Input axes are reset before the click is passed on.
			if (moved < distance && Time.time - clickTime <= delay)
			{
				clicked = false;
				UnityEngine.Input.ResetInputAxes();
				DoClick();
			}
		}
	}

    public new virtual void Main()
#line hidden
    {
    }
}
