using UnityEngine;
using System;

/// <summary>
/// Makes a menu item open the menu at index in a side panel. depth is the panel level, worked
/// out by EventGUI.GetSubMenuDepth; expanded tells whether the submenu is open.
/// </summary>
[Serializable]
public class EventGUIMenuItemSubMenuSettingsData
{
	public bool enabled = false;
	public int index = 0;
	[HideInInspector]
	public int depth = 0;
	[HideInInspector]
	public bool expanded = false;
	/// <summary>
	/// Set by SetExpanded and cleared by IsExpandedSet, so a click is reported once.
	/// </summary>
	private bool expandedSet = false;

	/// <summary>
	/// Opens or closes the submenu by a click, which EventGUI answers by placing its panel again.
	/// </summary>
	public virtual void SetExpanded(bool _expanded)
	{
		expanded = _expanded;
		expandedSet = true;
	}

	/// <summary>
	/// Whether SetExpanded was called since the last call of this method.
	/// </summary>
	public virtual bool IsExpandedSet()
	{
		bool result = expandedSet;
		expandedSet = false;
		return result;
	}
}
