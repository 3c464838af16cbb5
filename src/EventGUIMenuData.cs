using UnityEngine;
using System;

/// <summary>
/// One menu of an EventGUI: its title from the language XML (child xmlChildNum of the EventGUI's
/// node), its items, and the order the XML lists them in (menuItemsOrder[xmlPosition] = item
/// index), which is the order they are drawn.
/// </summary>
[Serializable]
public class EventGUIMenuData
{
	public string name = string.Empty;
	[HideInInspector]
	public string rawName = string.Empty;
	public int xmlChildNum = 0;
	/// <summary>
	/// Set once the menu has been shown, so resetAtStart applies only the first time.
	/// </summary>
	[HideInInspector]
	public bool started = false;
	public EventGUIMenuItemData[] menuItems = new EventGUIMenuItemData[0];
	[HideInInspector]
	public int[] menuItemsOrder = new int[0];
	public EventGUIMenuSettingsData settings = new EventGUIMenuSettingsData();
}
