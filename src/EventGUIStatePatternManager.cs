/*
 * Starts actions when the on/off states of an EventGUI menu's items match a configured pattern.
 * Each entry of menu mirrors one EventGUI menu by index and lists patterns (required item states
 * plus an action id) and actions (id, events, enabled flag). At play time, Update checks the
 * current menu's patterns in order; the first matching pattern whose action exists ends the scan.
 * If that action is not yet enabled, StartAction enables it, disables the others and fires its
 * events. In the editor, Update only rebuilds display names, and OnGUIMenuChange restores each
 * action's enabled flag to its Awake value.
 */
using UnityEngine;



[System.Serializable]
public class EventGUIStatePatternManagerData
{
	public string name;
	public EventGUIMenuItemStatePatternData[] menuItemStatePatterns;
	public EventGUIActionData[] actions;

	public EventGUIStatePatternManagerData()
	{
		name = string.Empty;
		menuItemStatePatterns = new EventGUIMenuItemStatePatternData[0];
		actions = new EventGUIActionData[0];
	}
}

[System.Serializable]
public class EventGUIActionData
{
	public string id;
	public TemplateEvent[] events;
	public bool enabled;
	[HideInInspector]
	public bool defaultState;	// captured on Awake

	public EventGUIActionData ()
	{
		events = new TemplateEvent[0];
	}  
	  
	public virtual void StartEvents()
	{
		int i;

		for(i=0; i<events.Length; i++)
		{
			events[i].StartEvent(null);
		}
	}
}

[System.Serializable]
public class EventGUIMenuItemStatePatternData
{
	[HideInInspector]
	public string name;
	public EventGUIMenuItemStateData[] menuItemStates;
	public string actionId;

	public EventGUIMenuItemStatePatternData()
	{
		menuItemStates = new EventGUIMenuItemStateData[0];
	}
}

[System.Serializable]
public class EventGUIMenuItemStateData
{
	[HideInInspector]
	public string name;
	public string menuItemId;
	public bool menuItemState;
}




[System.Serializable]
[ExecuteInEditMode()]
public class	EventGUIStatePatternManager : MonoBehaviour
{
	public EventGUIStatePatternManagerData[] menu;
	// Common reference
	private EventGUI eventGUI;
	
	// Intermediate variable
	private bool patternMatch;

    public EventGUIStatePatternManager ()
	{
		menu = new EventGUIStatePatternManagerData[0];
	}
	
	public virtual void OnEnable()
	{
		if(Application.isPlaying) return;
		
		if(menu.Length == 0) Initialize();
	}
	
	public virtual void Awake()
	{
		// Captures each action's enabled flag as its default, which OnGUIMenuChange later
		// restores.
		if(!eventGUI) eventGUI = (EventGUI)GetComponent(typeof(EventGUI));

		foreach (EventGUIStatePatternManagerData m in menu)
		{
			foreach (EventGUIActionData a in m.actions)
			{
				a.defaultState = a.enabled;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the table with one empty entry per EventGUI menu, copying only the names; any
	/// patterns or actions set up earlier are discarded.
	/// </summary>
	public virtual void Initialize()
	{
		int i;
		
		if(eventGUI)
		{
			menu = new EventGUIStatePatternManagerData[eventGUI.menu.Length];
			for(i=0; i<menu.Length; i++)
			{
				menu[i] = new EventGUIStatePatternManagerData();
				menu[i].name = eventGUI.menu[i].name;
			}
		}
	}

	/// <summary>
	/// Returns the first action in the current menu with this id. It returns null when EventGUI is
	/// missing or disabled, or when no id matches; menuIndex is used unchecked, so it must be
	/// within menu's range.
	/// </summary>
	public virtual EventGUIActionData GetActionById(string id)
	{
		int j;

		if(eventGUI  &&  eventGUI.enabled)
		{
			for(j=0; j<menu[eventGUI.menuIndex].actions.Length; j++)
			{
				if( menu[eventGUI.menuIndex].actions[j].id == id )
					return menu[eventGUI.menuIndex].actions[j];
			}	
		}
		
		return null;
	}

	/// <summary>
	/// Matches by id rather than by reference, so every action sharing the id is enabled and
	/// started, while all others in the current menu are disabled.
	/// </summary>
	public virtual void StartAction(EventGUIActionData action)
	{
		int j;

		if(eventGUI && eventGUI.enabled)
		{
			for(j=0; j<menu[eventGUI.menuIndex].actions.Length; j++)
			{
				if( menu[eventGUI.menuIndex].actions[j].id == action.id )
				{
					menu[eventGUI.menuIndex].actions[j].enabled = true;
					menu[eventGUI.menuIndex].actions[j].StartEvents();
				}
				else{
					menu[eventGUI.menuIndex].actions[j].enabled = false;
				}
			}
		}
	}
	
	public virtual void OnGUIMenuChange(){
		foreach (EventGUIStatePatternManagerData m in menu)
		{
			foreach (EventGUIActionData a in m.actions)
			{
				// reset state on any menu change
				a.enabled = a.defaultState;
			}
		}
	}
	
	public virtual void Update()
	{
	
		int i;
		int j;
		int k;
		int l;
		
		if(Application.isPlaying)
		{
			if(eventGUI && eventGUI.enabled)
			{
				i = eventGUI.menuIndex;

				if ( i>=0 && i<menu.Length )
				{
					// For each pattern
					for(k=0; k<menu[i].menuItemStatePatterns.Length; k++)
					{	
						// A pattern with no states matches at once, and a state whose menuItemId
						// matches no item places no constraint. Example: pattern {A On, B Off}
						// with A and B both active fails at B.
						patternMatch = true;
						
						// For each menuItemState
						for(l=0; l<menu[i].menuItemStatePatterns[k].menuItemStates.Length; l++)
						{
							string menuItemId = menu[i].menuItemStatePatterns[k].menuItemStates[l].menuItemId;
							bool menuItemState =  menu[i].menuItemStatePatterns[k].menuItemStates[l].menuItemState;

							for(j=0; j<eventGUI.menu[i].menuItems.Length; j++)
							{
								if( eventGUI.menu[i].menuItems[j].id == menuItemId )
								{
									if( eventGUI.menu[i].menuItems[j].active != menuItemState )
									{
										patternMatch = false;
									}
									// Only the first item with a matching id is checked.
									break;
								}
							}
							if(!patternMatch)
							{
								break;
							}
						}
						
						string actionId = null;
						EventGUIActionData action = null;
						
						actionId = menu[i].menuItemStatePatterns[k].actionId;
						action = GetActionById(actionId);
						// A matching pattern stops the scan even when its action is already
						// enabled, so later patterns are not tried. A missing action logs a
						// warning on every frame and the scan goes on, even if the pattern
						// matched.
						if(action != null)
						{
							if( patternMatch )
							{
								if(!action.enabled)
								{
									StartAction(action);
								}
								break;
							}
						}
						else
						{
							Debug.LogWarning("action not found : "+actionId);
						}
					}
				}
			}
		}else{
		
			for(j=0; j<menu.Length; j++)
			{
				for(k=0; k<menu[j].menuItemStatePatterns.Length; k++)
				{
					// Concatenating onto null yields an empty start: states A on and B off with
					// action X give "A - On & B - Off -> X", and a pattern with no states gives "
					// -> X".
					string buffer = null;
					
					for(l=0; l<menu[j].menuItemStatePatterns[k].menuItemStates.Length; l++)
					{
						menu[j].menuItemStatePatterns[k].menuItemStates[l].name = 
							menu[j].menuItemStatePatterns[k].menuItemStates[l].menuItemId +
								((!menu[j].menuItemStatePatterns[k].menuItemStates[l].menuItemState) ? " - Off" : " - On");
						
						buffer += menu[j].menuItemStatePatterns[k].menuItemStates[l].name;
						
						if(l<menu[j].menuItemStatePatterns[k].menuItemStates.Length-1 )
						buffer += " & ";
					}
					
					menu[j].menuItemStatePatterns[k].name = buffer + " -> " + menu[j].menuItemStatePatterns[k].actionId;
				}
			}
		}
	}
	public virtual void Main(){}
}
