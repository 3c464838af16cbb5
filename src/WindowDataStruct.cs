/*
 * Holds two data strings with raw copies, per-string RTL flags and optional custom colors, and
 * classifies the layout from which strings are non-empty according to kUtils.StringEmpty.
 */
using UnityHelpers = UnityScript.Lang.UnityBuiltins;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class WindowDataStruct  {
	public string data1 = String.Empty;
	public string data2 = String.Empty;
	public string rawData1 = String.Empty;
	public string rawData2 = String.Empty;
	public bool rtl1 = true;
	public bool rtl2 = true;
	
	public Color color1;
	public Color color2;
	public bool hasCustomColor1 = false;
	public bool hasCustomColor2 = false;
	
	/// <summary>
	/// Example: data1 "A" and data2 "" give OneColumn true and TwoColumns false. Any non-empty
	/// data2 gives TwoColumns true, even when data1 is empty.
	/// </summary>
	public virtual bool OneColumn() {
		return (kUtils.StringEmpty(data1) == false && kUtils.StringEmpty(data2) == true);
	}
	
	public virtual bool TwoColumns() {
		return (kUtils.StringEmpty(data2) == false);
	}

	public virtual bool HasData() {
		return (kUtils.StringEmpty(data1) == false || kUtils.StringEmpty(data2) == false);
	}
}
