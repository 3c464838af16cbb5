using UnityEngine;
using System;

/// <summary>
/// One item (button) of an EventGUI menu. id matches the nolang_id of its XML child. When
/// active differs from lastActive, EventGUI fires onEnable or onDisable once activeChangeDelay
/// has passed since activeChanged (the Time.time of the click). buttonClick asks for a click
/// without mouse input.
/// </summary>
[Serializable]
public class EventGUIMenuItemData
{
	public string id = string.Empty;
	[HideInInspector]
	public string name = string.Empty;
	[HideInInspector]
	public string rawName = string.Empty;
	public bool active = false;
	[HideInInspector]
	public bool lastActive = false;
	[HideInInspector]
	public float activeChanged = 0f;
	[HideInInspector]
	public bool buttonClick = false;
	public TemplateEvent[] onEnable = new TemplateEvent[0];
	public TemplateEvent[] onDisable = new TemplateEvent[0];
	/// <summary>
	/// The misspelled field of older scenes; UpdateDeprecated moves it into onDisable.
	/// </summary>
	[HideInInspector]
	public TemplateEvent[] onDisbale = new TemplateEvent[0];
	public EventGUIMenuItemSettingsData settings = new EventGUIMenuItemSettingsData();
	/// <summary>
	/// The link (nolang_link_id) opened when the item becomes active.
	/// </summary>
	private string linkId = string.Empty;

	public virtual void SetLinkId(string _linkId)
	{
		linkId = _linkId;
	}

	public virtual string GetLinkId()
	{
		return linkId;
	}
}
