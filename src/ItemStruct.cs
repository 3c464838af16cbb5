/*
 * Serializable layout settings for an item row: two columns, each with a text color, an optional
 * custom-color flag, a horizontal alignment and a width limit, plus a full-width column without a
 * width limit. ItemStruct creates column1 right-aligned and column2 and the full-width column
 * left-aligned. Both column types default to black text.
 */
using UnityHelpers = UnityScript.Lang.UnityBuiltins;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class ColumnsSettings {
	
	public bool customTextColor;
	public Color textColor;
	public WindowHorizontalAlign align;
	public int maxWidth;
	
	public ColumnsSettings(WindowHorizontalAlign _align) {
		textColor = Color.black;
		align = WindowHorizontalAlign.Left;
		// New ColumnsSettings instances start with a maxWidth of 250.
		maxWidth = 250;
		// The passed alignment replaces the Left default assigned above.
		align = _align;
	}	
	public ColumnsSettings() {
		textColor = Color.black;
		align = WindowHorizontalAlign.Left;
		maxWidth = 250;
		align = WindowHorizontalAlign.Left;
	}	
}
[System.Serializable]
public class ColumnSettings {
	
	public bool customTextColor;
	public Color textColor;
	public WindowHorizontalAlign align;
	
	public ColumnSettings() {
		textColor = Color.black;
		align = WindowHorizontalAlign.Left;
	}	
}		
[System.Serializable]
public class ItemStruct {
	
	public ColumnsSettings column1;
	public ColumnsSettings column2;
	public ColumnSettings fullWidthColumn;
	public ItemStruct() {
		// column1 is the only column that defaults to Right alignment.
		column1 = new ColumnsSettings(WindowHorizontalAlign.Right);
		column2 = new ColumnsSettings();
		fullWidthColumn = new ColumnSettings();
	}
}
