/*
 * Finds scene objects by name under a root and keeps a name-to-object cache that each lookup both
 * reads and fills. Each lookup first drops entries whose objects were destroyed, then either
 * answers from the cache or scans the whole subtree, including inactive objects, caching the names
 * it meets. Names are the only keys, so when several objects share a name the cache holds just one
 * of them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Debug = RenderSharp.Debug;

[System.Serializable]
public class GetObjectStruct
{
	public List<GameObject> objects = new List<GameObject>();
}

[System.Serializable]
public class GalvoDexAppObjectManager : MonoBehaviour
{
	public Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
	
	public virtual void Awake ()
	{
		Debug.Log ("Cache mérete: " + cache.Count);
	}
	
	public virtual GameObject GetObject (string name)
	{
		return GetObject(name, null);
	}
	
	public virtual GameObject GetObject (string name, GameObject parent)
	{
		ClearCache();
		var result = GetObjects(name, parent);
		return (result != null && result.objects.Count > 0) ? result.objects[0] : null;
	}
	
	public virtual GetObjectStruct GetObjects (string name)
	{
		return GetObjects(name, null);
	}
	
	public virtual GetObjectStruct GetObjects (string name, GameObject parent)
	{
		ClearCache();
		var result = new GetObjectStruct();

		// A cache hit applies only when no parent is given and yields at most one object. An
		// explicit parent always forces a scan, which still adds that subtree's names to the
		// shared cache.
		if(parent == null && IsInCache(name))
		{
			result = GetFromCache(name);
		}
		else
		{
			// Default root is app.manager, otherwise the scene's GalvoDexFreeViewManager.
			if(parent == null)
			{
				if(typeof(app) != null && app.manager)
				{
					parent = app.manager.gameObject;
				}
				else
				{
					parent = FindObjectOfType<GalvoDexFreeViewManager>().gameObject;
				}
			}
			var objects = parent.GetComponentsInChildren<Transform>(true);
			
			for(var i = 0; i < objects.Length; i++)
			{
				
				if(!IsInCache(objects[i].gameObject.name))
				{
					// Only the first object seen with a given name is cached, but every same-named
					// object still goes into the result.
					cache.Add(objects[i].gameObject.name, objects[i].gameObject);
				}
				if(objects[i].gameObject.name == name)
				{
					result.objects.Add(objects[i].gameObject);
				}
					
			}
		}

		return result;
	}
	
	public virtual bool IsInCache (string name)
	{
		return cache.ContainsKey(name);
	}
	
	public virtual bool IsInCache (GameObject obj)
	{
		return cache.ContainsValue(obj);
	}
	
	public virtual void AddToCache (GameObject obj)
	{
		// The object is rejected if either it or its name is already present, since a duplicate
		// key would make Dictionary.Add throw.
		if(!IsInCache(obj) && !IsInCache(obj.name))
		{
			cache.Add(obj.name, obj);
		}
		else
		{
			Debug.LogError("Már a cache-ben van: " + obj.name);
		}
	}
	
	public virtual GetObjectStruct GetFromCache (string name)
	{
		var result = new GetObjectStruct();
		if(IsInCache(name))
		{
			result.objects.Add(cache[name]);
		}
		else
		{
			Debug.LogError("Nincs a cacheben");
		}
		return result;
	}
	
	public virtual void SetupCache ()
	{
		cache.Clear();
		GameObject root = null;
		
		if(typeof(app) != null && app.manager)
		{
			root = app.manager.gameObject;
		}
		else
		{
			root = FindObjectOfType<GalvoDexFreeViewManager>().gameObject;
		}
		
		if(root != null)
		{
			var children = root.GetComponentsInChildren<Transform>(true);
			
			for(var i = 0; i < children.Length; i++)
			{
				// This check tests only the object, so a second object whose name is already
				// cached still reaches AddToCache and is logged as an error there.
				if(!IsInCache(children[i].gameObject))
				{
					AddToCache(children[i].gameObject);
				}
			}
		}
		else
		{
			Debug.LogError ("Nincs meg a root");
		}
		Debug.Log ("Cache setup finished, size of cache is " + cache.Count);
	}
	
	public virtual void LogKeysInCache ()
	{
		foreach(string key in cache.Keys)
		{
			Debug.Log (key);
		}
		Debug.Log ("----------END-----------");
		Debug.Log ("Size of cache is " + cache.Count);
	}
	
	public virtual void ClearKeysInCache ()
	{
		cache.Clear();
		Debug.Log ("----------Cache cleared-----------");
		Debug.Log ("Size of cache is " + cache.Count);
	}
	
	/// <summary>
	/// Destroyed Unity objects compare equal to null, so this drops stale entries. Keys are
	/// gathered first because a Dictionary cannot be modified while it is being enumerated.
	/// </summary>
	void ClearCache()
	{
		if(cache.Count > 0)
		{
			var clear = new string[0];
			
			foreach(var item in cache)
			{
				if(item.Value == null)
				{
					clear = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), clear, new string[] { item.Key });
				}
			}
			
			foreach(var item in clear)
			{
				cache.Remove(item);
			}
		}
	}
}
