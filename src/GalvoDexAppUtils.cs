/*
 * Static helpers for project queries, the app.manager hierarchy, screen size, URL queries and
 * RectTransform pivots. The screen helpers share physicalSize, which stays 0 until
 * CheckScreenPhysicalSize runs, so that call must come before IsDeviceTablet or
 * GetDividerByScreenSize.
 */
using UnityEngine;
using System;

using Object = UnityEngine.Object;

public abstract class GalvoDexAppUtils
{
	[NonSerialized]
	public static float physicalSize = 0;
	[NonSerialized]
	private static float REFERENCE_PHYSICAL_SIZE = 4.801842f;
	
	public static void CheckFavorites ()
	{
		var projects = (GalvoDexAppProject[]) Object.FindObjectsOfType(typeof(GalvoDexAppProject));
		
		foreach(GalvoDexAppProject project in projects)
		{
			project.SetFavorites();
		}
	}
	
	public static void CheckRecent ()
	{
		var projects = (GalvoDexAppProject[]) Object.FindObjectsOfType(typeof(GalvoDexAppProject));
		
		foreach(GalvoDexAppProject project in projects)
		{
			project.SetPlayed();
		}
	}
	
	public static void DestroyAllChildren (GameObject parent)
	{
		var childrenTransforms = GetChildTransforms(parent);
		
		for(int i = 0; i < childrenTransforms.Length; i++)
		{
			// Destroy is deferred to the end of the frame, so the children still exist for the
			// rest of this frame.
			Object.Destroy(childrenTransforms[i].gameObject);
		}
	}
	
	public static Transform[] GetChildTransforms (GameObject parent)
	{
		var result = new Transform[0];
		for(var i = 0; i < parent.transform.childCount; i++)
		{
			result = (Transform[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Transform), result, new Transform[] { parent.transform.GetChild(i) });
		}
		return result;
	}
	
	public static GameObject[] FindAllObjectOfType (string type)
	{
		var objects = GetAllTransforms(true);
		var result = new GameObject[0];
		
		foreach(Transform obj in objects)
		{
			if(obj.gameObject.GetComponent(type))
			{
				result = (GameObject[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), result, new GameObject[] { obj.gameObject });
			}
		}
		return result;
	}
	
	public static Transform[] GetAllTransforms (bool includeInactive)
	{
		// With no app.manager the result is empty, so FindAllObjectOfType then finds nothing.
		if(!app.manager)
			return new Transform[0];
		return app.manager.gameObject.GetComponentsInChildren<Transform>(includeInactive);
	}
	
	public static bool IsDeviceTablet()
	{		
		var result = (GetScreenPhysicalSize() >= kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE);
		
		if(app.views.devForceTablet)
		{
			result = true;
		}
		return result;
	}
	
	public static float GetScreenPhysicalSize()
	{
	    return physicalSize;
	}

	public static void CheckScreenPhysicalSize()
	{	
		float diagonalPixels = Mathf.Sqrt(Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2));
		// The diagonal in pixels divided by dots per inch gives inches, and a dpi of 0 or 1 falls
		// back to 96. At 1920x1080 and 440 dpi the diagonal is about 2202.9 px, which gives about
		// 5.01.
		physicalSize = diagonalPixels / ((Screen.dpi <= 1) ? 96 : Screen.dpi);
	}
	
	public static string EscapeURL(string baseURL, ParameterObject[] @params)
	{
		var result = baseURL;
		// Each pair is added as &key=value with only the value escaped, so a base without '?' and
		// one pair x=1 give base?&x=1.
		if(!baseURL.Contains("?"))
		{
			result += "?";
		}
		
		for(var i = 0; i < @params.Length; i++)
		{
			result += "&" + @params[i].key + "=" + WWW.EscapeURL(@params[i].value);
		}
		
		return result;
	}
	
	public static float GetDividerByScreenSize()
	{
		// A physicalSize of 5.0066 gives about 0.959; while physicalSize is 0, the float division
		// yields infinity.
		return (REFERENCE_PHYSICAL_SIZE / physicalSize);
	}
	
	public static void SetPivot(RectTransform target, Vector2 pivot)
    {
    	if(!target) return;
    	
        // The pivot change, scaled to the rect's size and turned into world space, moves the
        // position so the rect stays put. A 200x100 rect going from (0.5,0.5) to (0,0) moves by
        // (-100,-50) locally.
        var diff = pivot - target.pivot;
        diff.Scale(target.rect.size);
        var new_position = target.position + target.TransformVector(diff);
        target.pivot = pivot;
        target.position = new_position;
    }

    public static Vector2 GetUIElementSize(GameObject element)
    {
    	var element_transform = element.GetComponent<RectTransform>();
    	var element_pivot = element_transform.pivot;
    	
		// sizeDelta is read with the pivot at (0,0), and the pivot is then restored; SetPivot
		// keeps the element in place both times.
		SetPivot(element_transform, new Vector2(0, 0));
    	var result = new Vector2(element_transform.sizeDelta.x, element_transform.sizeDelta.y);
    	SetPivot(element_transform, element_pivot);
    	
    	return result;
    }

}
