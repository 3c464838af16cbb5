/*
 * Turns the running scene into a quit screen. DoQuitScreen hides every root object and then shows
 * this object, its camera and its direct children. It destroys the other roots after 0.1 s and
 * starts a countdown that Update runs down. Either a tapped child or the countdown reaching zero
 * calls DoQuitScreenAction: a tapped child passes its name through OnGuiTextureEvent, and the
 * countdown passes "timeOut". DoQuitScreenAction may open a URL and always ends in
 * Application.Quit.
 */
using System;
using LitJson;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class QuitScreenCleaner : MonoBehaviour
{
	bool countdown = false;
	
	public string androidRateappPath = string.Empty;
	public string androidMoreappsPath = string.Empty;
	
	public string iosRateappPath = string.Empty;
	public string iosMoreappsPath = string.Empty;
	
	public string visitusPath = string.Empty;
	
	public float timeout = 5f;
	
	public virtual void DoQuitScreen ()
	{
		Transform[] ts = FindObjectsOfType(typeof(Transform)) as Transform[];
		GameObject[] toDestroy = new GameObject[0];
		
		foreach (Transform t in ts)
		{
			// Only root objects are collected, since destroying a root also removes its children.
			// This object is reactivated below even if it was one of the hidden roots.
			if (!t.parent)
			{
				toDestroy = AppendToArray <GameObject> (toDestroy, t.gameObject);
				t.gameObject.SetActive(false);
			}
		}
		
		gameObject.SetActive(true);
		camera.enabled = true;
		
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}
		
		for (int i=0; i<toDestroy.Length; i++)
		{
			if (toDestroy[i].gameObject != gameObject)
				Destroy(toDestroy[i], 0.1f);
		}
	
		countdown = true;
	}
	
	public virtual void Update ()
	{
		if (countdown)
		{
			timeout -= Time.deltaTime;	
			if (timeout <= 0)
			{
				countdown = false;	
				DoQuitScreenAction("timeOut");
			}
		}

	}
	
	public virtual void OnGuiTextureEvent (object[] @params)
	{
		if (@params.Length >= 2)
		{				
			var type = (GuiTextureEvent)@params[0];
			var go = @params[1] as GameObject;
			switch(type)
			{
				case GuiTextureEvent.OnMouseUpAsButton:
					if (go)
						DoQuitScreenAction(go.name);
				break;
			}
		}	
	}
	
	public virtual void DoQuitScreenAction (string action)
	{
		switch(action)
		{
			case "rate_app" :
				// Splits the data path on '/' and opens the rate URL once for each segment
				// starting with "com.". For example, a segment com.example.app opens
				// androidRateappPath + "com.example.app".
				string[] ss = Application.persistentDataPath.Split("/"[0]);
				for (int i=0; i<ss.Length; i++)
				{
					if (ss[i].StartsWith("com."))
						Application.OpenURL(androidRateappPath + ss[i]);	
				}
				break;
			case "see_more" : 
				Application.OpenURL(androidMoreappsPath); 	
				break;
			case "visit_us" :
				Application.OpenURL(visitusPath); 	
				break;
			default : 
				Application.Quit();
				break;
		}
		
		Application.Quit();
	}
	
	private static T[] AppendToArray<T> (T[] array, T item)
	{
		T[] result = new T[array.Length + 1];
		Array.Copy(array, result, array.Length);
		result[array.Length] = item;
		return result;
	}
}
