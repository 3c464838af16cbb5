/*
 * Each grid cell spawns its own solid triangle, solid square and two ghost preview copies in play
 * mode, then stores its contents as a digit from 0 to 5 through which renderer is visible and the
 * triangle's y rotation. SetCombinationNumber writes that digit and GetCombinationNumber reads it
 * back, while SetGhostNumber and ResetGhostNumber drive the preview pieces with the same coding.
 * Awake creates the pieces that every other method touches.
 */
using System;
using UnityEngine;

[Serializable]

[ExecuteInEditMode]
 
public class TangramCellManager : MonoBehaviour
{
	/// <summary>
	/// Parent transform for the solid pieces.
	/// </summary>
	public Transform level;
	public TangramColliders colliders;
	public TangramPrimitives primitives;

	[HideInInspector]
	public GameObject ghostTriangle;

	[HideInInspector]
	public GameObject ghostRectangle;

	[HideInInspector]
	public GameObject triangle;
	
	[HideInInspector]
	public GameObject rectangle;
	
	[HideInInspector]
	public bool filled;
	
	/// <summary>
	/// Found by type in Awake when unset; its instancesParent, if any, becomes the parent of the
	/// ghost pieces.
	/// </summary>
	TangramStageEditor stageEditor;

	public TangramCellManager()
	{
	}
	
	public virtual void  Awake()
	{
		// All setup runs only in play mode so edit mode does not spawn copies each time.
		if (Application.isPlaying){if (!stageEditor)
			stageEditor = (TangramStageEditor) GameObject.FindObjectOfType(typeof(TangramStageEditor));
		// Each copy starts at the cell position with its prefab's rotation, so the x and z angles
		// come from the template.
		triangle = (GameObject) Instantiate(primitives.triangle, transform.position, primitives.triangle.transform.rotation);
		rectangle = (GameObject) Instantiate(primitives.rectangle, transform.position, primitives.rectangle.transform.rotation);
		ghostTriangle = (GameObject) Instantiate(primitives.ghostTriangle, transform.position, primitives.ghostTriangle.transform.rotation);
		ghostRectangle = (GameObject) Instantiate(primitives.ghostRectangle, transform.position, primitives.ghostRectangle.transform.rotation);
		// Solid pieces live under level; ghosts go under the editor's instances parent when
		// present.
		triangle.transform.parent = level;
		rectangle.transform.parent = level;
		if (stageEditor && stageEditor.instancesParent)
		{
			ghostTriangle.transform.parent = stageEditor.instancesParent.transform;
			ghostRectangle.transform.parent = stageEditor.instancesParent.transform;
		}
		// Appending "_" and the cell name tells the copies from different cells apart.
		triangle.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(triangle.name, Boo.Lang.Runtime.RuntimeServices.op_Addition((object) "_", gameObject.name));
		rectangle.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(rectangle.name, Boo.Lang.Runtime.RuntimeServices.op_Addition((object) "_", gameObject.name));
		// Every piece starts hidden; the cell reads as empty until SetCombinationNumber.
		triangle.GetComponent<Renderer>().enabled = false;
		rectangle.GetComponent<Renderer>().enabled = false;
		ghostTriangle.GetComponent<Renderer>().enabled = false;
		ghostRectangle.GetComponent<Renderer>().enabled = false;}
	}
	
	/// <summary>
	/// Renderer checks run square first, so a visible square reads as 5 even if the triangle is
	/// shown; rounding to quarter turns with % 4 makes 355 degrees read as 1, like 0.
	/// </summary>
	public virtual int GetCombinationNumber()
	{
		// Square is 5, empty is 0, a triangle is 1 to 4 from its y angle, for example 180 degrees
		// gives 3.
		return rectangle.GetComponent<Renderer>().enabled ? 5 : !triangle.GetComponent<Renderer>().enabled ? 0 : ((Mathf.RoundToInt(triangle.transform.eulerAngles.y / 90) % 4) + 1);
	}
	
	public virtual void  SetCombinationNumber(int number)
	{
		// Marked filled here and cleared only in the final branch, so zero or a negative number
		// empties the cell.
		filled = true;
		if (number == 5)
		{
			rectangle.GetComponent<Renderer>().enabled = true;
			triangle.GetComponent<Renderer>().enabled = false;
		}
		else
			if (number > 0)
		{
			rectangle.GetComponent<Renderer>().enabled = false;
			triangle.GetComponent<Renderer>().enabled = true;
			// Inverse of GetCombinationNumber: value 3 sets a 180 degree y angle.
			int trianglePosition = (number - 1) * 90;
			// Only y changes; the prefab's x and z angles are kept.
			Vector3 cachedAngles;
			cachedAngles = triangle.transform.eulerAngles;
			cachedAngles.y = trianglePosition;
			triangle.transform.eulerAngles = cachedAngles;
		}
		else
		{
			filled = false;
			rectangle.GetComponent<Renderer>().enabled = false;
			triangle.GetComponent<Renderer>().enabled = false;
		}
	}
	
	/// <summary>
	/// Hides only the preview; solid pieces and filled stay as they are.
	/// </summary>
	public virtual void  ResetGhostNumber()
	{
		ghostRectangle.GetComponent<Renderer>().enabled = false;
		ghostTriangle.GetComponent<Renderer>().enabled = false;
	}
	
	/// <summary>
	/// Same coding as SetCombinationNumber but for the preview piece, and it leaves filled
	/// untouched.
	/// </summary>
	public virtual void  SetGhostNumber(int number)
	{
		if (number == 5)
		{
			ghostRectangle.GetComponent<Renderer>().enabled = true;
			ghostTriangle.GetComponent<Renderer>().enabled = false;
		}
		else
			if (number > 0)
		{
			ghostRectangle.GetComponent<Renderer>().enabled = false;
			ghostTriangle.GetComponent<Renderer>().enabled = true;
			int trianglePosition = (number - 1) * 90;
			Vector3 cachedAngles;
			cachedAngles = ghostTriangle.transform.eulerAngles;
			cachedAngles.y = trianglePosition;
			ghostTriangle.transform.eulerAngles = cachedAngles;
		}
		else
		{
			ghostRectangle.GetComponent<Renderer>().enabled = false;
			ghostTriangle.GetComponent<Renderer>().enabled = false;
		}
	}
	
	/// <summary>
	/// Only the solid pieces change layer; the ghosts keep theirs.
	/// </summary>
	public virtual void  SetLayer(int layer)
	{
		rectangle.gameObject.layer = layer;
		triangle.gameObject.layer = layer;
	}
	
	public virtual void  Main()
	{
	}
}
