using UnityEngine;
using System;

/// <summary>
/// How an EventGUI menu looks and behaves. preservedStates makes the menu exclusive (one item
/// active at a time); deselectableStates lets a click switch an active item off. The reset and
/// action flags choose whether items return to activeByDefault, and whether their events fire,
/// when the menu starts or is switched to. With menuHandlerObject set, item changes are sent to
/// menuHandlerFunction on it instead of firing the items' events.
/// </summary>
[Serializable]
public class EventGUIMenuSettingsData
{
	public float buttonGap = 0f;
	public bool useSeparator = false;
	/// <summary>
	/// None keeps the window's own alignment.
	/// </summary>
	public HorizontalAlign horizontalAlign = HorizontalAlign.None;
	public bool horizontalAlignRTLMirror = false;
	public float minimumWidth = 0f;
	public bool minimizeWidth = false;
	public bool preservedStates = false;
	public bool deselectableStates = false;
	public bool resetAtStart = false;
	public bool actionAtStart = false;
	public bool resetAtMenuChange = false;
	public bool actionAtMenuChange = false;
	public GameObject menuHandlerObject = null;
	public string menuHandlerFunction = string.Empty;
	public EventGUIMenuSubMenuSettingsData subMenuSettings = new EventGUIMenuSubMenuSettingsData();
}
