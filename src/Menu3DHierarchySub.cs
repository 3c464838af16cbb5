/*
 * Holds the scene elements of one sub-category, one level below Menu3DHierarchyMain. UpdateData
 * rebuilds the scene list from the editor-assigned data by resolving each project through the
 * manager. SetManager hands the manager to every scene. AddScene registers a scene both locally
 * and in the manager's global list, then reparents it under this object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
[ExecuteInEditMode()]
public class Menu3DHierarchySub : Menu3DElement
{
	public Menu3DScene[] scenes;
	public RenderPlayerMenuSubCategoryData subCategoryData; // assign in editor

	public Menu3DHierarchySub ()
	{
		scenes = new Menu3DScene[0];
	}

	public override void Awake ()
	{
		base.Awake ();

		if (Application.isPlaying){
		}
	}

	public override void Start ()
	{
		base.Start ();

		if (Application.isPlaying){
		}
	}

	public override void Update ()
	{
		base.Update ();
		
		if (Application.isPlaying){
		}
	}

	public override void UpdateData ()
	{
		if (subCategoryData){
			id = subCategoryData.id;

			int i;
			Menu3DScene tempScene = null;

			// The list is rebuilt from empty each time. Projects that are null or not found by the
			// manager are skipped, and scenes added by hand but absent from the data are lost.
			scenes = new Menu3DScene[0];

			for (i=0; i < subCategoryData.projects.Length; i++){
				if (subCategoryData.projects[i]){
					tempScene = manager.FindScene(subCategoryData.projects[i]);

					if (tempScene)
						scenes = AddItemToArray(scenes, tempScene);
				}
			}
		}
		else
			Debug.Log ("!subCategoryData - "+gameObject.name);
	}

	public override void SetManager (Menu3DManager _manager)
	{
		manager = _manager;

		foreach (Menu3DScene element in scenes){
			if (element)
				element.SetManager(_manager);
		}
	}

	public override void AddScene (Menu3DScene scene){
		// Without a manager nothing happens, not even the reparenting.
		if (manager){
			if (!manager.IsSceneInArray(scene, scenes))
				scenes = AddItemToArray(scenes, scene);

			// The manager's array is also kept free of duplicates, so the same scene can be added
			// from several sub-categories and still appear there once.
			if (!manager.IsSceneInArray(scene, manager.scenes))
				manager.scenes = AddItemToArray(manager.scenes, scene);

			scene.transform.parent = transform;
		}
	}

	public override void ClearMissingReferences ()
	{
		int i;
		Menu3DScene[] tempScenes = new Menu3DScene[0];
		bool foundNullReferences = false;
		
		for (i=0; i < scenes.Length; i++){
			if (scenes[i])
				tempScenes = AddItemToArray(tempScenes, scenes[i]);
			else
				foundNullReferences = true;
		}

		// The array is replaced only when something was removed; otherwise the existing array
		// stays as it is.
		if (foundNullReferences)
			scenes = tempScenes;
	}

	public override void Main ()
	{
	}

	private static T[] AddItemToArray<T> (T[] array, T item)
	{
		T[] result = new T[array.Length + 1];
		array.CopyTo(result, 0);
		result[array.Length] = item;
		return result;
	}
}
