/*
 * Holds one menu entry's text, bundle flag, translation, picture and load and filter state, and
 * orders entries by their text so lists of them can be sorted.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class LoaderMenuItem : IComparable
{
	public string menuText;
	public bool isBundle;
	public string translation;
	public Texture2D picture;
	public bool isLoaded;
	public bool isFiltered;

	public LoaderMenuItem(string _menuText, bool _isBundle){
		menuText = string.Empty;
		translation = string.Empty;
		menuText = _menuText;
		isBundle = _isBundle;
	}

	/// <summary>
	/// Null sorts before any item; otherwise menuText is compared by character code, so "B" (66)
	/// comes before "a" (97); any other type throws.
	/// </summary>
	public virtual int CompareTo(object obj) {
		if(ReferenceEquals(obj, null)) return 1;

		LoaderMenuItem otherMenuItem = obj as LoaderMenuItem;

		if (!ReferenceEquals(otherMenuItem, null)) {
			return String.CompareOrdinal(this.menuText, otherMenuItem.menuText);
		} else {
			throw new ArgumentException("Object is not a LoaderMenuItem");
		}
	}
}
