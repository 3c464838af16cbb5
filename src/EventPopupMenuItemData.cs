using UnityEngine;


/*
Menu items have:
a name
an ID
an associated state (boolean)
a list of of actions to take when state goes on
a list of actions to take when state goes off

*/



[System.Serializable]
public class EventPopupMenuItemData
{
	public string id;
	[HideInInspector]
	public string name;
	[HideInInspector]
	public string rawName;
	
	// Current state of the item
	public bool state;
	public TemplateEvent[] onEnable;
	public TemplateEvent[] onDisable;

	[HideInInspector]
	public Rect rect;
	
	[HideInInspector]
	public ControlButtonStruct controlButton;
	
	private bool isTitle;

		
	public EventPopupMenuItemData()
	{
		id = string.Empty;
		name = string.Empty;
		rawName = string.Empty;
		onEnable = new TemplateEvent[0];
		onDisable = new TemplateEvent[0];
	}

	/// <summary>
	/// Title items are set at runtime only, since this field is private and not serialized.
	/// </summary>
	public virtual bool IsTitle() { return isTitle; }
	public virtual void SetTitle(bool _isTitle) { isTitle = _isTitle; }
}


[System.Serializable]
public class	EventPopupMenuItem
{
	public EventPopupMenuItemData[] menuItems;
	
	public EventPopupMenuItem ()
	{
		menuItems = new EventPopupMenuItemData[0];
	}

}
