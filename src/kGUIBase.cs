/*
 * GUI base component that always reports the mouse and touches as not over it.
 */
using System;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/GUIBase")]
public class kGUIBase : kModifiedInput {

	public override bool IsMouseOver() { return false; }
	public override bool IsTouchOver() { return false; }

	public override void Main() {}

}
