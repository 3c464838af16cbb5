using UnityEngine;
using System;

/// <summary>
/// How an EventGUI menu item looks: its font style ("Normal", "Bold", "Italic" or
/// "BoldAndItalic"), its text alignment (None keeps the style's), an optional icon, whether it
/// is hidden and whether it starts active; subMenuSettings makes it open another menu.
/// </summary>
[Serializable]
public class EventGUIMenuItemSettingsData
{
	public string buttonStyle = "Normal";
	public HorizontalAlign horizontalAlign = HorizontalAlign.None;
	public bool hidden = false;
	public bool activeByDefault = false;
	public Texture icon = null;
	public EventGUIMenuItemSubMenuSettingsData subMenuSettings = new EventGUIMenuItemSubMenuSettingsData();
}
