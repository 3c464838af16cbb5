/*
 * Declares serializable data holders with no behaviour of their own: window placement and look
 * settings on a component, wheel and lever animation state with clickability flags, mouse click
 * tracking, and play, stop, reset and end flags, all read and set by other code or the inspector.
 */
using UnityEngine;

[System.Serializable]
public class CarGameEvaluate : MonoBehaviour
{
	/// <summary>
	/// ID starts at zero unless set in the inspector, as does xmlChildNum further down.
	/// </summary>
	public int ID;
	public int left = 10;
	public int top = 10;
	public int width = 200;
	public int height = 200;

	public HorzAlign		horzAlign 			= HorzAlign.Left;
	public VertAlign		vertAlign 			= VertAlign.Top;
	public int				horzOffset 			= 10;
	public int				vertOffset 			= 10;

	public bool				closeButtonVisible 	= true;
	public Texture2D		closeButtonTexture;

	public bool				draggable 			= true;
	public int				xmlChildNum;
	
	public Texture2D	imagePot			= null;
	
	public int xOffset = 102;
	public int yOffset = 75;
}

[System.Serializable]
public class WheelClass
{
	public WheelState				wheelState				= WheelState.Zero;
	/// <summary>
	/// animationFinished starts true, so a new wheel reports no animation running until something
	/// clears it.
	/// </summary>
	public bool						animationFinished		= true;
	
	public GameObject				wheel;
	public GameObject 				screw;
	
	public float					animationTime;
	
	public bool						wheel1IsClickable;
	public bool						wheel2IsClickable;
	public bool 					screwIsClickable;
}

[System.Serializable]
public class LeverClass
{
	public LeverState				leverState				= LeverState.Off;
	public bool						animationFinished		= true;
	public GameObject				lever;
	public float					animationTime;
	public bool						leverIsClickable;
}

[System.Serializable]
public class CarGameClickHandlerClass
{
	public float					delay					= 0.3f;
	public float					distance				= 10;
	
	public GameObject				clickedObject;			//reference to the last clicked object
	
	public bool						mouseOver;
	public bool 					clicked;
	public bool 					clickRelease;
	public bool					buttonDown;
	public bool 					lastButtonDown;
	public float					clickTime;
	
	/// <summary>
	/// Starts at Vector2.zero until a real mouse position is stored.
	/// </summary>
	public Vector2				lastMousePosition 		= Vector2.zero;
	
	public Collider				hitCollider;
}

[System.Serializable]
public class CarGameControlClass
{
	public bool						play;
	public bool						stop;
	public bool						reset;
	public bool						end;
}
