/*
 * Keeps a main menu category's list of sub-category elements in step with its editor-assigned
 * category data. UpdateData rebuilds that list from scratch by asking the manager to resolve each
 * data sub-category, so the manager must be set before it runs. SetManager passes the manager down
 * to every non-null sub-category, and ClearMissingReferences compacts out null entries before
 * recursing into the ones that remain. AddSubCategory appends an element only when it is not
 * already present.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
[ExecuteInEditMode()]
public class Menu3DHierarchyMain : Menu3DElement
{
	public Menu3DHierarchySub[] subHierarchyCategories;
	public RenderPlayerMenuMainCategoryData mainCategoryData; // assign in editor

	public Menu3DHierarchyMain ()
	{
		subHierarchyCategories = new Menu3DHierarchySub[0];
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
		if (mainCategoryData){
			// The element takes its id from the data, so an id change shows up on the next
			// UpdateData.
			id = mainCategoryData.id;

			int i;
			Menu3DHierarchySub tempSubCategory = null;

			// The list is reset before the loop, so sub-categories added through AddSubCategory
			// but not listed in the data are dropped. Data entries that are null or that the
			// manager cannot resolve are skipped rather than stored as nulls.
			subHierarchyCategories = new Menu3DHierarchySub[0];

			for (i=0; i < mainCategoryData.subCategories.Length; i++){
				if (mainCategoryData.subCategories[i]){
					tempSubCategory = manager.FindSubCategory(mainCategoryData.subCategories[i]);

					if (tempSubCategory)
						subHierarchyCategories = AddItemToArray(subHierarchyCategories, tempSubCategory);
				}
			}
		}
		else
			Debug.Log ("!mainCategoryData - "+gameObject.name);
	}

	public override void AddSubCategory (Menu3DHierarchySub subCategory)
	{
		// Nulls are removed first, so the duplicate check below only compares live entries.
		ClearMissingReferences();

		int i;
		bool present = false;
		
		for (i=0; i < subHierarchyCategories.Length; i++){
			// This is a reference comparison, so adding A to [A, B] leaves [A, B] unchanged.
			if (subHierarchyCategories[i] == subCategory){
				present = true;
				break;
			}
		}
		
		if (!present)
			subHierarchyCategories = AddItemToArray(subHierarchyCategories, subCategory);
	}

	public override void SetManager (Menu3DManager _manager)
	{
		manager = _manager;

		foreach (Menu3DHierarchySub element in subHierarchyCategories){
			if (element)
				element.SetManager(_manager);
		}
	}

	public override void ClearMissingReferences ()
	{
		int i;
		Menu3DHierarchySub[] tempSubHierarchyCategories = new Menu3DHierarchySub[0];
		
		for (i=0; i < subHierarchyCategories.Length; i++){
			// Unity's overloaded != drops destroyed objects as well as true nulls, so the
			// recursion below only visits the entries that remain.
			if (subHierarchyCategories[i] != null)
				tempSubHierarchyCategories = AddItemToArray(tempSubHierarchyCategories, subHierarchyCategories[i]);
		}
		subHierarchyCategories = tempSubHierarchyCategories;

		foreach (Menu3DHierarchySub element in subHierarchyCategories){
			element.ClearMissingReferences();
		}
	}

	public override void Main ()
	{
	}

	/// <summary>
	/// Copies into a new array one slot longer, so every append costs a full copy. Insertion order
	/// is kept.
	/// </summary>
	private static T[] AddItemToArray<T> (T[] array, T item)
	{
		T[] result = new T[array.Length + 1];
		array.CopyTo(result, 0);
		result[array.Length] = item;
		return result;
	}
}
