/*
 * Snapshots of the active flags of an EventGUI menu's items, kept in serializable records.
 * ApplyState writes the flags back onto a live menu, matching items by array index. The
 * constructor that takes a live menu builds one item record per source item, copying its id,
 * active flag and activeByDefault setting. It names the menu after the source with one character
 * per item, "*" for active and "_" for inactive, so items active, inactive, active give the suffix
 * "*_*".
 */
using UnityEngine;
using System;
using System.Runtime.Remoting;
using Boo.Lang;
using LitJson;

[System.Serializable]
public class EventGUIStateMenuData
{
		public String name;
		public EventGUIStateMenuItemData[] menuItems;
		private bool _initialized;

		public EventGUIStateMenuData()
		{
				if (_initialized)
						return;
				menuItems = new EventGUIStateMenuItemData[0];
				_initialized = true;
		}
		
		public EventGUIStateMenuData(EventGUIMenuData menu)
		{
				if (!_initialized)
				{
						menuItems = new EventGUIStateMenuItemData[0];
						_initialized = true;
				}
				
				menuItems = new EventGUIStateMenuItemData[menu.menuItems.Length];
				String states = String.Empty;
				for (var i = 0; i < menuItems.Length; i++)
				{
						menuItems [i] = new EventGUIStateMenuItemData(menu.menuItems [i]);
						if (menuItems [i].active)
								states += "*";
						else
								states += "_";
				}
				name = menu.name + " " + states;
		}
		
		public virtual void ApplyState(EventGUIMenuData menu)
		{
				// The loop runs over the snapshot's length and indexes the live menu at the same
				// positions, so the live menu must have at least as many items as were captured.
				for (var i = 0; i < menuItems.Length; i++)
				{
						menuItems [i].ApplyState(menu.menuItems [i]);
				}
				
				
		}
}

[System.Serializable]
public class EventGUIStateMenuItemData
{
		public String name;
		public String id;
		public bool active;
		public bool activeByDefault;
		private bool _initialized;

		public EventGUIStateMenuItemData()
		{
				if (_initialized)
						return;
				_initialized = true;
		}
		
		public EventGUIStateMenuItemData(EventGUIMenuItemData menuItem)
		{
				if (!_initialized)
						_initialized = true;
				
				active = menuItem.active;
				activeByDefault = menuItem.settings.activeByDefault;
				name = menuItem.id + " " + ((!active) ? "_" : "*");
				id = menuItem.id;
								
		}
		
		public virtual void ApplyState(EventGUIMenuItemData menuItem)
		{
				menuItem.active = active;
		}
}
