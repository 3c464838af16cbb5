/*
 * Records and restores the state of an EventGUI window: its menu index, whether it is shown, and
 * each menu item's active flag. SetState takes the first enabled EventGUI among the window
 * manager's windows and snapshots it. ApplyState shows or hides the saved window and sets its menu
 * index, then waits in Update before copying the item flags back, first for the current menu and
 * then for the rest. The state is written as a JSON array with one object per menu, mapping item
 * ids to their active flags, and SetJson rebuilds the menus from that array.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class SceneStateEventGUI : SceneStateBase
{
	public bool getJson = false;
	
	public EventGUIStateMenuData[] menu = new EventGUIStateMenuData[0];
	
	public int menuIndex = 0;
	public bool menuEnabled = true;
	
	
	public EventGUI setState = null;
	public EventGUI applyState = null;
	
	public EventGUI savedEventGUI = null;
	
	public EventGUI[] eventGUIs = new EventGUI[0];
	
	private EventGUI appliedEventGUI = null;
	/// <summary>
	/// -1 means no apply is pending. ApplyState sets it to 2; Update calls that find 2 or 1 only
	/// count down, and the call that finds 0 copies the flags and leaves it at -1.
	/// </summary>
	private int applyStateCounter = -1;
	
	public override void Reset ()
	{
		menu = new EventGUIStateMenuData[0];	
	}
	
	public override void Start ()
	{
		base.Start();
	}
	
	public override void Update ()
	{
		base.Update ();
		if (setState)
		{
			SetState(setState);
			savedEventGUI = setState;
			setState = null;
		}
		
		if (applyState)
		{
			ApplyState(applyState);
			applyState = null;
		}
		
		if (applyStateCounter >= 0)
		{
			if (applyStateCounter == 0)
			{
				// The current menu's flags go on first and the window updates once; then the other
				// menus are filled in and marked started before a second update.
				menu[menuIndex].ApplyState(appliedEventGUI.menu[menuIndex]);	
				appliedEventGUI.Update();
				for (int i=0; i<menu.Length; i++)
				{
					if (i != menuIndex)
					{
						menu[i].ApplyState(appliedEventGUI.menu[i]);
						appliedEventGUI.menu[i].started = true;
					}	
				}
				appliedEventGUI.Update();	
			}
			applyStateCounter --;	
		}
		
		if (getJson)
		{
			Debug.Log(GetJson());
			getJson = false;
		}
	}
	
	public override void SetState ()
	{
		base.SetState();
		
		if (eventGUIs.Length == 0)
			GetEventGUIs();
		
		setState = GetActiveEventGUI();
		
		// Calling Update directly takes the snapshot now instead of on the next frame; if no
		// EventGUI is enabled, setState is null and nothing is captured.
		Update();
	}
	
	public virtual void SetState (EventGUI eventGui)
	{
		menuIndex = eventGui.menuIndex;
		menu = new EventGUIStateMenuData[eventGui.menu.Length];
			
		for (int i=0; i<menu.Length; i++)
		{
			menu[i] = new EventGUIStateMenuData(eventGui.menu[i]);
		}
		
		menuEnabled = eventGui.enabled;
	}
	 
	public virtual EventGUI GetActiveEventGUI ()
	{
		for (int i=0; i<eventGUIs.Length; i++)
		{
			if (eventGUIs[i] != null && eventGUIs[i].enabled) 
				return eventGUIs[i];
		}
		
		return null;
	}
	
	public virtual void GetEventGUIs ()
	{
		eventGUIs = new EventGUI[0];
		for (int i=0; i<kWindowManager.windows.Length; i++)
		{
			// Windows are matched by exact runtime type name, so an instance of a type derived
			// from EventGUI is not collected.
			if (kWindowManager.windows[i].GetType().ToString() == "EventGUI")
				eventGUIs = AppendToArray <EventGUI> (eventGUIs, kWindowManager.windows[i] as EventGUI);
		}	
	}
	
	public override void ApplyState ()
	{
		base.ApplyState();
		if (savedEventGUI != null)
			ApplyState(savedEventGUI);	
	}
	
	public virtual void ApplyState (EventGUI eventGui)
	{
		// Nothing is applied when menuIndex is past the saved menus, for example after Reset
		// empties them.
		if (menuIndex < menu.Length)
		{
			if (menuEnabled)
				eventGui.Show();
			else
				eventGui.Hide();
			
			eventGui.menuIndex = menuIndex;
			eventGui.OnGUIMenuChange();
			
			applyStateCounter = 2;
			appliedEventGUI = eventGui;
		}
	}
	
	public override void SetJson (string json)
	{
		base.SetJson(json);	
	}
	
	public override string GetJson ()
	{
		return GetJson(2);
	}
	
	public virtual string GetJson (int depth)
	{
		string line = base.GetJson();
		
		string jsonTab = string.Empty;
		for (int i=0; i<depth; i++)
			jsonTab += "\t";
		
		// Items are written keyed by id with only their active flag, so menuIndex and menuEnabled
		// do not appear in the output.
		line += jsonTab + "\"eventGUIState\" : [" + "\n";
		
		
		line += GetJsonMenu(depth + 1);
		
		line += jsonTab + "]" + "\n";
		
		return line;
	}
	
	public virtual string GetJsonMenu (int depth)
	{
		string line = string.Empty;
		
		string jsonTab = string.Empty;
		for (int i=0; i<depth; i++)
			jsonTab += "\t";
		
		for (int i=0; i<menu.Length; i++)
		{
			line += jsonTab + "{" + "\n";
			
			
			line += GetJsonMenuItems(menu[i], depth + 1);
			
			line += jsonTab + "}";
			if (i<menu.Length -1 )
				line += ",";
			line += "\n";
		}
		
		return line;
	}
	
	public virtual string GetJsonMenuItems (EventGUIStateMenuData menu, int depth)
	{
		string line = string.Empty;
		
		string jsonTab = string.Empty;
		for (int i=0; i<depth; i++)
			jsonTab += "\t";
		
		for (int i=0; i<menu.menuItems.Length; i++)
		{
			
			line += jsonTab + "\"" + menu.menuItems[i].id + "\" : {" + "\n";
			line += jsonTab + "\t" + "\"active\": " + (menu.menuItems[i].active ? "true" :  "false") + string.Empty + "\n"; 
			line += jsonTab + "}";
			if (i<menu.menuItems.Length -1 )
				line += ",";
			line += "\n";
		}
		
		return line;
	}
	
	public override void SetJson (JsonData _jsonData)
	{
		base.SetJson(_jsonData);
		
		menu = new EventGUIStateMenuData[0];
		
		// The loop reads the jsonData field rather than the _jsonData parameter; each element of
		// it becomes one menu, in order.
		for (int i=0; i<jsonData.Count; i++)
			AddMenu(jsonData[i]);
	}
	
	public virtual void AddMenu (JsonData _jsonData)
	{
		var menu = new EventGUIStateMenuData();
		// A menu is named by its position, a space, and one "*" or "_" per item; a third menu with
		// an active item followed by an inactive one is named "2 *_". activeByDefault stays false
		// because the JSON does not carry it.
		menu.name = this.menu.Length + " ";
		
		foreach (KeyValuePair<string, JsonData> kv in _jsonData)
		{
			EventGUIStateMenuItemData menuItem = new EventGUIStateMenuItemData();
			
			menuItem.id = kv.Key;
			menuItem.active = kJson.JsonToBoolean(_jsonData[kv.Key]["active"]);
			menuItem.name = menuItem.id + " " + (menuItem.active ? "*" : "_");
			menu.name += (menuItem.active ? "*" : "_");
			
			menu.menuItems = AppendToArray <EventGUIStateMenuItemData> (menu.menuItems, menuItem);
		}
		
		this.menu = AppendToArray <EventGUIStateMenuData> (this.menu, menu);
	}
	
	/// <summary>
	/// Returns a new array one element longer with item at the end, leaving the input unchanged, so
	/// each append copies the whole array.
	/// </summary>
	private static T[] AppendToArray<T> (T[] array, T item)
	{
		T[] result = new T[array.Length + 1];
		Array.Copy(array, result, array.Length);
		result[array.Length] = item;
		return result;
	}
}
