/*
 * Turns left-clicks on scene colliders into button clicks on the sibling EventGUI's current menu.
 * In the editor, OnEnable builds a table that mirrors EventGUI's menu names and item ids when the
 * table is empty, so that each item can be given a collider. At play time, Update casts a ray from
 * the current camera on each click and picks the nearest hit. It maps that hit's collider to an
 * item index in the menu chosen by eventGUI.menuIndex, then sets that item's buttonClick flag. The
 * table must stay aligned by index with EventGUI's menus.
 */
using UnityEngine;


[System.Serializable]
public class EventGUIClickHandlerMenuItemData
{
	public string id;
	public Collider collider;
	
	public EventGUIClickHandlerMenuItemData()
	{
		id = string.Empty;
	}
}


[System.Serializable]
public class EventGUIClickHandlerMenuData
{
	public string name;
	public EventGUIClickHandlerMenuItemData[] menuItems;
	
	public EventGUIClickHandlerMenuData()
	{
		name = string.Empty;
		//The list of all clickable objects
		menuItems = new EventGUIClickHandlerMenuItemData[0];
	}
}


[System.Serializable]
[ExecuteInEditMode()]
public class EventGUIClickHandler : MonoBehaviour
{
	/// <summary>
	/// Parallel to eventGUI.menu: menu[m].menuItems[j] holds the collider for
	/// eventGUI.menu[m].menuItems[j].
	/// </summary>
	public EventGUIClickHandlerMenuData[] menu;
		
		
	private EventGUI eventGUI;
	private CommonClickHandler commonClickHandler;
	private RaycastHit[] hits;
	private float minDistance;
	private int minIndex;
	
	public EventGUIClickHandler()
	{
		menu = new EventGUIClickHandlerMenuData[0];
	}

	public virtual void OnEnable()
	{
		// Seeding happens only outside play mode, and a table that already holds menus is kept as
		// it is, so later changes to EventGUI's menus are not mirrored here.
		if(Application.isPlaying) return;
		
		if(menu.Length == 0) Initialize();
	}

	public virtual void Awake()
	{
		commonClickHandler = new CommonClickHandler(10, 0.025f);
		eventGUI = (EventGUI)GetComponent(typeof(EventGUI));
	}
	
	public virtual void Start()
	{
	}

	/// <summary>
	/// Rebuilds the table from scratch, copying names and ids and leaving every collider null; it
	/// does nothing when no EventGUI component was found.
	/// </summary>
	public virtual void Initialize()
	{
		int i;
		int j;
		if(eventGUI)
		{
			menu = new EventGUIClickHandlerMenuData[eventGUI.menu.Length];
			for(i=0; i<menu.Length; i++)
			{
				menu[i] = new EventGUIClickHandlerMenuData();
				menu[i].name = eventGUI.menu[i].name;
				//The list of all clickable objects
				menu[i].menuItems = new EventGUIClickHandlerMenuItemData[eventGUI.menu[i].menuItems.Length];
				for(j=0; j<menu[i].menuItems.Length; j++)
				{
					menu[i].menuItems[j] = new EventGUIClickHandlerMenuItemData();
					menu[i].menuItems[j].id = eventGUI.menu[i].menuItems[j].id;
				}
			}
		}
	}


	public virtual void Update()
	{
		int i;
		if(Application.isPlaying)
		{
			if(commonClickHandler != null)
			{
				commonClickHandler.Update();
				
				kCameraControl camera = k.cameraManager.GetCurrentCamera();
				if(commonClickHandler.leftButton.click)
				{
					hits = Physics.RaycastAll(
						camera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), 
						Mathf.Infinity, camera.GetComponent<Camera>().cullingMask);

					// Keeps the closest hit that has a collider; for hits at distances 5 and 2,
					// the one at 2 wins, and minIndex stays -1 when nothing was hit.
					minDistance = Mathf.Infinity;
					minIndex = -1;
					for(i=0; i<hits.Length; i++)
					{
						if(hits[i].collider  &&  hits[i].distance < minDistance)
						{
							minDistance = hits[i].distance;
							minIndex = i;
						}
					}
					
					if(minIndex > -1  &&  hits[minIndex].collider)
					{
						// The index counts into this table's current menu and is used unchanged on
						// eventGUI's menu, so both arrays must line up.
						int index = GetIndexByCollider(hits[minIndex].collider);
						if(index > -1  &&  eventGUI.enabled)
							eventGUI.menu[eventGUI.menuIndex].menuItems[index].buttonClick = true;
					}
				}
				commonClickHandler.Reset();       
			}
		}	
	}
	
	/// <summary>
	/// Returns the first item in the current menu whose collider matches. It returns -1 when
	/// EventGUI is missing, menuIndex is outside the table, or no item matches.
	/// </summary>
	public virtual int GetIndexByCollider(Collider collider)
	{
		int i;
		if (eventGUI && 
			eventGUI.menuIndex>-1 && eventGUI.menuIndex<menu.Length )
		{
			EventGUIClickHandlerMenuData data = menu[eventGUI.menuIndex];
			for(i=0; i<data.menuItems.Length; i++)
			{
				if(data.menuItems[i].collider == collider) return i;
			}
		}
		return -1;
	}

	public virtual void Main(){}
}
