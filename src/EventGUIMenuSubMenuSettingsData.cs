using System;

/// <summary>
/// How the submenus opened from a menu's items behave: preservedStates keeps at most one of them
/// expanded, deselectableStates lets a click collapse an expanded one, and closeOnAction collapses
/// every submenu when an item fires.
/// </summary>
[Serializable]
public class EventGUIMenuSubMenuSettingsData
{
	public bool preservedStates = false;
	public bool deselectableStates = false;
	public bool closeOnAction = false;
}
