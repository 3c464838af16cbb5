/*
 * Draws a menu window whose items are labelled from a language XML, turns item clicks into active
 * flags, and fires each item's events once its flag has settled. Update compares every item's
 * active with lastActive and calls StartEvent after activeChangeDelay. Submenu items open child
 * EventGUIPanel windows, one per nesting depth. Awake sizes that panel list, Start loads labels,
 * seeds lastActive and registers the panels with kWindowManager. Outside play mode, Update builds
 * the menu structure from an XML file that the LoadEditorXML coroutine reads.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
[ExecuteInEditMode]
public class EventGUI : kWindow 
{

	/// <summary>
	/// Each entry is one menu. Submenu items point to other entries by their array index
	/// (subMenuSettings.index).
	/// </summary>
	public EventGUIMenuData[] menu = new EventGUIMenuData[1];
	/// <summary>
	/// The menu that Content draws. Changes are noticed in Update through lastMenuIndex, which then
	/// runs OnGUIMenuChange.
	/// </summary>
	public int menuIndex = 0;
	/// <summary>
	/// Index of the child of the language XML root that holds this window's menus. Each menu then
	/// picks its own child by its own xmlChildNum.
	/// </summary>
	public int xmlChildNum = 0;
	[HideInInspector]
	public EventGUIMenuSettingsData initMenuSettings = new EventGUIMenuSettingsData();
	[HideInInspector]
	public EventGUIMenuItemSettingsData initMenuItemSettings = new EventGUIMenuItemSettingsData();
	[HideInInspector]
	public XMLNode editorXMLNode = null;
	[HideInInspector]
	public float activeChangeDelay = 0f;
	[NonSerialized]
	static public string version = "1.0.12";
	/// <summary>
	/// Empty means not loaded yet, "loading" while the coroutine runs, and anything else is the
	/// file text.
	/// </summary>
	private string editorXMLString = "";
	private int lastMenuIndex = 0;
	/// <summary>
	/// Item index to re-activate when a linked dialog closes; -1 means none is remembered.
	/// </summary>
	private int lastActiveIndex = -1;
	private kXML editorXML = null;
	/// <summary>
	/// Submenu panels indexed by depth: panel d shows the submenu opened from a depth-d item.
	/// </summary>
	private EventGUIPanel[] eventGUIPanels = new EventGUIPanel[0];
	private XMLNode rootNode = null;
	private VerticalAlign originalVerticalAlign = VerticalAlign.None;
	private HorizontalAlign originalHorizontalAlign = HorizontalAlign.None;
	/// <summary>
	/// Label kept by items that no XML node matches.
	/// </summary>
	private string NO_NAME = "?";
	private bool enabledFirst = false;
	private bool buttonsLocked = false;
	private Texture2D linkTexture = null;
	/// <summary>
	/// Unscaled icon size. DrawMenuContent overwrites both values from each icon's aspect ratio, so
	/// the width pass reuses the last icon drawn.
	/// </summary>
	private float iconHeight = 25;
	private float iconWidth = 25;
	/// <summary>
	/// Screen x results of ShowPanel for the left and right placements and the chosen one.
	/// </summary>
	private int usedPosXLeft = 0;
	private int usedPosXRight = 0;
	private int usedPosX = 0;
	private bool haveSpaceOnRight = true;
	private bool haveSpaceOnLeft = true;
	/// <summary>
	/// Compact mode makes DrawMenuContent skip every item. The header button toggles it.
	/// </summary>
	private TextGameWindowMode collapseMode = TextGameWindowMode.Full;
	/// <summary>
	/// Lowest content height passed to ResizeToContentSize.
	/// </summary>
	private float minContentHeight = 21;
	private bool collapseModeVisible = false;

	public override void Reset ()
	{
		// Only in play mode are the current menu's reset rules applied again.
		closable = false;
		titleAlign = WindowTitleAlign.Center;
		iconType = WindowIconType.Eye;
		if ( Application.isPlaying )
			OnGUIMenuChange();
	}

	public override void Awake()
	{
		base.Awake();
		// In play mode, one panel is created per submenu level. The starting alignment is saved so
		// that OnGUIMenuChange can restore it for menus without their own alignment.
		if ( Application.isPlaying )
		{
			InitPanels( GetSubMenuDepth() );
			originalVerticalAlign = verticalAlign;
			originalHorizontalAlign = horizontalAlign;
		}
		else
			UpdateDeprecated();
	}

	// Converts the old structure to the new in inspector
	public override void UpdateDeprecated()
	{
		// Moves any events in onDisbale into onDisable and empties onDisbale, so a second run
		// changes nothing. Null menus are skipped.
		int i = 0, k = 0;
		for ( i = 0; i < menu.Length; i++ )
		{
			if ( menu[i] != null )
				for ( k = 0; k < menu[i].menuItems.Length; k++ )
					if ( menu[i].menuItems[k].onDisbale.Length > 0 )
					{
						menu[i].menuItems[k].onDisable = menu[i].menuItems[k].onDisbale;
						menu[i].menuItems[k].onDisbale = new TemplateEvent[0];
					}
		}
	}

	/// <summary>
	/// Walks the menus level by level: level 0 checks every menu, and each later level checks only
	/// the menus that the previous level's submenu items open. Each such item is stamped with its
	/// level. Example: menu 0 opens 1 and menu 1 opens 2. Pass 0 checks 0,1,2, pass 1 checks 1,2
	/// and sets menu 1's item to depth 1, pass 2 finds nothing, so the result is 2.
	/// </summary>
	public override int GetSubMenuDepth()
	{
		int depth = 0;
		// Caps the walk at ten levels when submenus point back into a cycle.
		int check = 10; // failsafe
		int i = 0, k = 0, d = 0;
		int[] checkIndexes = new int[0];
		for ( i = 0; i < menu.Length; i++ )
			checkIndexes = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(int), checkIndexes, new int[]{i} );
		for ( d = 0; d < check; d++ )
		{
			bool found = false;
			int[] nextCheckIndexes = new int[0];
			for ( k = 0; k < checkIndexes.Length; k++ )
			{
				i = checkIndexes[k];
				for ( int j = 0; j < menu[i].menuItems.Length; j++ )
					if ( menu[i].menuItems[j].settings.subMenuSettings.enabled )
					{
						menu[i].menuItems[j].settings.subMenuSettings.depth = depth;
						// Appends by building a new array with the submenu's target index added.
						nextCheckIndexes = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(int), nextCheckIndexes, new int[]{menu[i].menuItems[j].settings.subMenuSettings.index} );
						found = true;
					}
			}
			if ( found )
			{
				depth += 1;
				checkIndexes = nextCheckIndexes;
			}
			else
				break;
		}
		return depth;
	}

	public override void Start ()
	{
		if ( Application.isPlaying )
		{
			// Labels must load first, then active/lastActive are seeded, then the panels that
			// Awake created are registered.
			LoadkXMLData();
			OnGUIStart();
			PreparePanels();
		}
	}

	public override void InitPanels( int panelCount )
	{
		int i = 0;
		for ( i = 0; i < panelCount; i++ )
		{
			// Each panel is a disabled child object sharing this window's width. It stays hidden
			// until ShowPanel calls Show.
			GameObject panelContent = new GameObject( "eventGUIPanel" + i );
			panelContent.transform.parent = transform;
			panelContent.transform.position = Vector3.zero;
			panelContent.AddComponent( typeof(EventGUIPanel) );
			EventGUIPanel panel = (EventGUIPanel)panelContent.GetComponent( typeof(EventGUIPanel) );
			panel.enabled = false;
			panel.closable = false;
			panel.draggable = true;
			panel.width = width;
			panel.Initialize();
			eventGUIPanels = (EventGUIPanel[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(EventGUIPanel), eventGUIPanels, new EventGUIPanel[]{panel} );
		}
	}

	public override void PreparePanels()
	{
		int i = 0;
		for ( i = 0; i < eventGUIPanels.Length; i++ )
		{
			kCustomWindow window = eventGUIPanels[i];
			window.id = eventGUIPanels[i].GetClassName();
			// The internal id is the panel's position in the window manager's list before it is
			// appended.
			window.internalId = kWindowManager.windows.Length;
			kWindowManager.windows = (kCustomWindow[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(kCustomWindow), kWindowManager.windows, new kCustomWindow[]{window} );
			// Gives the panel this window as its owner so that it can draw submenus through this
			// class.
			eventGUIPanels[i].InitPanel( this );
		}
	}

	/// <summary>
	/// Opens the depth-level panel on the submenu of the given item, beside parentRect and height
	/// pixels below its top.
	/// </summary>
	public override void ShowPanel( Rect parentRect, int height, int menuIndex, int menuItemIndex, int _depth )
	{
		int i = 0, k = 0;
		int borderSize = -3;
		int callMenuIndex = menu[menuIndex].menuItems[menuItemIndex].settings.subMenuSettings.index;
		// Nothing happens if no panel exists for this depth. The second test relies on Unity's
		// object-to-bool conversion.
		if ( eventGUIPanels.Length > _depth && eventGUIPanels[_depth] )
		{
			// Only when the panel is closed or showing another menu are expanded flags cleared on
			// this depth and below, and deeper panels hidden.
			if ( !eventGUIPanels[_depth].enabled || eventGUIPanels[_depth].menuIndex != callMenuIndex )
			{
				// Hides unwanted panels
				for ( i = _depth; i < eventGUIPanels.Length; i++ )
					if ( eventGUIPanels[i].enabled )
					{
						for ( k = 0; k < menu[eventGUIPanels[i].menuIndex].menuItems.Length; k++ )
							menu[eventGUIPanels[i].menuIndex].menuItems[k].settings.subMenuSettings.expanded = false;
						if ( i > _depth )
							eventGUIPanels[i].Hide();
					}
			}
			// A border of -3 makes panels overlap the parent by 3 pixels. Example: parent x 100,
			// width 200, panel width 150 gives right x 297 and left x -47.
			usedPosXLeft = (int)( parentRect.x - eventGUIPanels[_depth].width - borderSize );
			usedPosXRight = (int)( parentRect.x + parentRect.width + borderSize );
			haveSpaceOnRight = true;
			// With a screen from 0 to 400, 297+150 exceeds 400 and -47 is left of 0, so neither
			// side fits and openPanelLeft keeps its previous value.
			if ( kScreen.rect.right < ( usedPosXRight + eventGUIPanels[_depth].width ) )
				haveSpaceOnRight = false;
			haveSpaceOnLeft = true;
			if ( kScreen.rect.left > usedPosXLeft )
				haveSpaceOnLeft = false;
			if ( haveSpaceOnRight )
			{
				// The side is set on every panel up to this depth, so the whole chain opens in one
				// direction.
				for ( i = 0; i <= _depth; i++ )
					eventGUIPanels[i].openPanelLeft = false;
			}
			else if ( haveSpaceOnLeft )
			{
				for ( i = 0; i <= _depth; i++ )
					eventGUIPanels[i].openPanelLeft = true;
			}
			if ( eventGUIPanels[_depth].openPanelLeft )
				usedPosX = usedPosXLeft;
			else
				usedPosX = usedPosXRight;
			eventGUIPanels[_depth].SetPosition( usedPosX, (int)( parentRect.y + height ) );
			// Recorded so that a later call for the same menu skips the collapse step.
			eventGUIPanels[_depth].menuIndex = callMenuIndex;
			if ( !eventGUIPanels[_depth].enabled )
				eventGUIPanels[_depth].Show();
		}
	}

	/// <summary>
	/// Hides the panel at this depth and all deeper ones, but only when no item of the given menu
	/// is still expanded.
	/// </summary>
	public override void HidePanel( int menuIndex, int depth )
	{
		int i = 0;
		if ( eventGUIPanels[depth].enabled )
		{
			bool wasCalled = true;
			for ( i = 0; i < menu[menuIndex].menuItems.Length; i++ )
				if ( menu[menuIndex].menuItems[i].settings.subMenuSettings.expanded )
				{
					wasCalled = false;
					break;
				}
			if ( wasCalled )
			{
				for ( i = depth; i < eventGUIPanels.Length; i++ )
					eventGUIPanels[i].Hide();
			}
		}
	}

	public override void OnDisable()
	{
		// Play-mode panels are separate objects, so they are hidden here as well.
		for ( int i = 0; i < eventGUIPanels.Length; i++ )
			eventGUIPanels[i].Hide();
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void Show()
	{
		base.Show();
	}

	/// <summary>
	/// params[0] must be an int menu index. The switch takes effect in the next Update.
	/// </summary>
	public override void SetMenuIndex( object[] _params )
	{
		menuIndex = (int)_params[0];
	}

	/// <summary>
	/// params[0] is the menu index and the remaining entries are item ids. All items are unhidden
	/// first, so only ids in this call stay hidden, and ids that match nothing are ignored.
	/// </summary>
	public override void HideMenuItem( object[] _params )
	{
		int _menuIndex = (int)_params[0];
		int i = 0, j = 0;
		for ( i = 0; i < menu[_menuIndex].menuItems.Length; i++ )
			menu[_menuIndex].menuItems[i].settings.hidden = false;
		for ( i = 1; i < _params.Length; i++ )
		{
			for ( j = 0; j < menu[_menuIndex].menuItems.Length; j++ )
				if ( object.Equals( menu[_menuIndex].menuItems[j].id, _params[i] ) )
					menu[_menuIndex].menuItems[j].settings.hidden = true;
		}
	}

	public override void SetActiveChangeDelay( float _activeChangeDelay )
	{
		activeChangeDelay = _activeChangeDelay;
	}

	public override float GetActiveChangeDelay()
	{
		return activeChangeDelay;
	}

	/// <summary>
	/// Seeds lastActive so that Update fires events only where wanted at start.
	/// </summary>
	public override void OnGUIStart()
	{
		int i = menuIndex, j = 0;
		for ( i = 0; i < menu.Length; i++ )
		{
			if ( i == menuIndex )
			{
				for ( j = 0; j < menu[i].menuItems.Length; j++ )
				{
					// resetAtStart puts the current menu's items back to activeByDefault.
					if ( menu[i].settings.resetAtStart )
					{
						if ( menu[i].menuItems[j].settings.activeByDefault )
							menu[i].menuItems[j].active = true;
						else
							menu[i].menuItems[j].active = false;
					}
					// Setting lastActive to the opposite of active makes Update see a change on
					// every item and fire its event once the delay has passed.
					if ( menu[i].settings.actionAtStart )
						menu[i].menuItems[j].lastActive = !menu[i].menuItems[j].active;
					else
						menu[i].menuItems[j].lastActive = menu[i].menuItems[j].active;
				}
			}
			else
			{
				// Other menus are brought in sync so that they fire nothing.
				for ( j = 0; j < menu[i].menuItems.Length; j++ )
					menu[i].menuItems[j].lastActive = menu[i].menuItems[j].active;
			}
		}
	}

	/// <summary>
	/// Runs when the current menu becomes active: applies reset and start-action rules, sets up
	/// submenu items, hides panels and applies the menu's alignment.
	/// </summary>
	public override void OnGUIMenuChange()
	{
		int i = menuIndex, n = 0;
		for ( n = 0; n < menu[i].menuItems.Length; n++ )
		{
			// Items are reset on every change with resetAtMenuChange, or on the menu's first
			// appearance with resetAtStart. The started flag is set at the end.
			if ( menu[i].settings.resetAtMenuChange || ( !menu[i].started && menu[i].settings.resetAtStart ) )
			{
				if ( menu[i].menuItems[n].settings.activeByDefault )
					menu[i].menuItems[n].active = true;
				else
					menu[i].menuItems[n].active = false;
			}
			if ( menu[i].settings.actionAtMenuChange )
				menu[i].menuItems[n].lastActive = !menu[i].menuItems[n].active;
			else
				menu[i].menuItems[n].lastActive = menu[i].menuItems[n].active;
		}
		n = 0;
		int j = 0;
		for ( n = 0; n < menu[i].menuItems.Length; n++ )
		{
			// Every item of a submenu's target menu takes the opening item's activeByDefault
			// value, the submenu starts collapsed, and lastActive follows the actionAtMenuChange
			// rule.
			if ( menu[i].menuItems[n].settings.subMenuSettings.enabled )
			{
				j = menu[i].menuItems[n].settings.subMenuSettings.index;
				for ( int l = 0; l < menu[j].menuItems.Length; l++ )
				{
					if ( menu[i].menuItems[n].settings.activeByDefault )
						menu[j].menuItems[l].active = true;
					else
						menu[j].menuItems[l].active = false;
				}
				menu[i].menuItems[n].settings.subMenuSettings.expanded = false;
				if ( menu[i].settings.actionAtMenuChange )
				{
					for ( int l = 0; l < menu[j].menuItems.Length; l++ )
						menu[j].menuItems[l].lastActive = !menu[j].menuItems[l].active;
				}
				else
				{
					for ( int l = 0; l < menu[j].menuItems.Length; l++ )
						menu[j].menuItems[l].lastActive = menu[j].menuItems[l].active;
				}
			}
		}
		// Submenu panels from the previous menu are closed.
		for ( n = 0; n < eventGUIPanels.Length; n++ )
			eventGUIPanels[n].Hide();
		HorizontalAlign oldAlign = horizontalAlign;
		if ( menu[menuIndex].settings.horizontalAlign != HorizontalAlign.None )
		{
			horizontalAlign = menu[menuIndex].settings.horizontalAlign;
			// With RTL mirroring, Left and Right swap while Center is kept.
			if ( menu[menuIndex].settings.horizontalAlignRTLMirror && k.data.IsRightToLeft() )
			{
				if ( horizontalAlign == HorizontalAlign.Left )
					horizontalAlign = HorizontalAlign.Right;
				else if ( horizontalAlign == HorizontalAlign.Right )
					horizontalAlign = HorizontalAlign.Left;
			}
		}
		else
		{
			// A menu without its own alignment gets back the alignment saved in Awake.
			verticalAlign = originalVerticalAlign;
			horizontalAlign = originalHorizontalAlign;
		}
		// The window is realigned only when the horizontal alignment actually changed.
		if ( horizontalAlign != oldAlign )
			AlignToScreen();
		menu[i].started = true;
	}

	public override string GetXMLText( XMLNode node, string attributeName )
	{
		// For right-to-left languages the text goes through kConverter.TextToRTL, with the class
		// name plus the raw text as its second argument.
		if ( k.data.IsRightToLeft() )
			return kConverter.TextToRTL( node.attributes[attributeName], GetType().Name + node.attributes[attributeName] );
		else
			return node.attributes[attributeName];
	}

	public override string GetRawXMLText( XMLNode node, string attributeName )
	{
		return node.attributes[attributeName];
	}

	/// <summary>
	/// Writes in place when the index is in range and returns the same array. Otherwise it returns
	/// a new array of length index+1 with the gap filled by 0. Example: [5,7] with index 4 and
	/// value 9 gives [5,7,0,0,9].
	/// </summary>
	public override int[] SetArrayValue( int[] array, int index, int value )
	{
		if ( index < array.Length )
		{
			array[index] = value;
			return array;
		}
		else
		{
			int[] returnArray = new int[index + 1];
			int i = 0;
			for ( i = 0; i <= index; i++ )
			{
				if ( i < array.Length && i != index )
					returnArray[i] = array[i];
				if ( i == index )
					returnArray[i] = value;
			}
			return returnArray;
		}
	}

	/// <summary>
	/// Fills menu titles, item labels and menuItemsOrder from the current language data. Nothing
	/// changes when that data or the indexed child is absent.
	/// </summary>
	public override void LoadkXMLData()
	{
		if ( kData.language.dataXML != null )
		{
			rootNode = kData.language.dataXML;
			if ( rootNode != null && rootNode.children.Length > xmlChildNum )
			{
				XMLNode node = rootNode.children[xmlChildNum];
				if ( node != null )
				{
					int i = 0, j = 0, n = 0;
					for ( i = 0; i < menu.Length; i++ )
					{
						// Each menu uses its own xmlChildNum, which must exist under the chosen
						// node.
						XMLNode menuNode = node.children[menu[i].xmlChildNum];
						if ( menuNode.HasAttribute("title") )
						{
							if ( k.data.IsRightToLeft() )
								menu[i].name = kConverter.TextToRTL( menuNode.attributes["title"], GetType().Name + menuNode.attributes["title"] );
							else
								menu[i].name = menuNode.attributes["title"];
							menu[i].rawName = menuNode.attributes["title"];
						}
						menu[i].menuItemsOrder = new int[0];
						// True when every XML child has a nolang_id, including when there are no
						// children.
						bool noLangID = true;
						for ( n = 0; n < menuNode.children.Length; n++ )
							if ( !menuNode.children[n].HasAttribute("nolang_id") )
							{
								noLangID = false;
								break;
							}
						for ( j = 0; j < menu[i].menuItems.Length; j++ )
						{
							menu[i].menuItems[j].name = NO_NAME;
							if ( noLangID )
							{
								// Items are matched by id. The XML position n sets where item j is
								// drawn, and an item that matches no child keeps NO_NAME and gets
								// no slot.
								for ( n = 0; n < menuNode.children.Length; n++ )
									if ( menu[i].menuItems[j].id == menuNode.children[n].attributes["nolang_id"] )
									{
										menu[i].menuItemsOrder = SetArrayValue( menu[i].menuItemsOrder, n, j );
										menu[i].menuItems[j].rawName = GetRawXMLText( menuNode.children[n], "button" );
										menu[i].menuItems[j].name = GetXMLText( menuNode.children[n], "button" );
										if ( menuNode.children[n].HasAttribute("nolang_link_id") )
											menu[i].menuItems[j].SetLinkId( menuNode.children[n].attributes["nolang_link_id"] );
										break;
									}
							}
							else
							{
								// Without ids, item j is paired with XML child j, so the node
								// needs at least as many children as the menu has items.
								menu[i].menuItemsOrder = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(int), menu[i].menuItemsOrder, new int[]{j} );
								menu[i].menuItems[j].rawName = GetRawXMLText( menuNode.children[j], "button" );
								menu[i].menuItems[j].name = GetXMLText( menuNode.children[j], "button" );
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Fires item i of menu m for its current active state.
	/// </summary>
	public override void StartEvent( int m, int i )
	{
		int j = 0;
		// A handler object receives [menu, item, active, null] instead of the item's own events.
		if ( menu[m].settings.menuHandlerObject )
		{
			object[] param = new object[]{m, i, menu[m].menuItems[i].active, null};
			k.events.SendMsg(
				menu[m].settings.menuHandlerObject,
				menu[m].settings.menuHandlerFunction,
				param
			);
		}
		else
		{
			if ( menu[m].menuItems[i].active )
			{
				for ( j = 0; j < menu[m].menuItems[i].onEnable.Length; j++ )
					if ( menu[m].menuItems[i].onEnable[j] )
						menu[m].menuItems[i].onEnable[j].StartEvent( null );
				// Opening the link comes after the enable events.
				if ( !kUtils.StringEmpty( menu[m].menuItems[i].GetLinkId() ) )
					k.links.OpenLink( menu[m].menuItems[i].GetLinkId() );
			}
			else
			{
				for ( j = 0; j < menu[m].menuItems[i].onDisable.Length; j++ )
					if ( menu[m].menuItems[i].onDisable[j] )
						menu[m].menuItems[i].onDisable[j].StartEvent( null );
			}
		}
		// closeOnAction collapses every expanded item in all menus, not just in menu m.
		if ( menu[m].settings.subMenuSettings.closeOnAction )
		{
			int n = 0, nL = 0;
			for ( n = 0; n < menu.Length; n++ )
			{
				for ( nL = 0; nL < menu[n].menuItems.Length; nL++ )
					menu[n].menuItems[nL].settings.subMenuSettings.expanded = false;
			}
		}
	}

	public override void Update()
	{
		base.Update();
		if ( Application.isPlaying )
		{
			// Until the language data has loaded, labels are retried every frame and no events
			// fire.
			if ( rootNode != null )
			{
				int i = 0, j = 0, k = 0;
				for ( i = 0; i < menu.Length; i++ )
					for ( j = 0; j < menu[i].menuItems.Length; j++ )
						if ( menu[i].menuItems[j].lastActive != menu[i].menuItems[j].active )
						{
							// The submenu's items follow the parent's state at once, each frame
							// while the change is pending. A submenu that points at its own menu
							// is skipped.
							if ( menu[i].menuItems[j].settings.subMenuSettings.enabled && menu[i].menuItems[j].settings.subMenuSettings.index != i )
							{
								for ( k = 0; k < menu[menu[i].menuItems[j].settings.subMenuSettings.index].menuItems.Length; k++ )
									menu[menu[i].menuItems[j].settings.subMenuSettings.index].menuItems[k].active = menu[i].menuItems[j].active;
							}
							// Example: with a delay of 0.5 and a click at activeChanged 10, the
							// event fires in the first frame after 10.5.
							if ( menu[i].menuItems[j].activeChanged + activeChangeDelay < Time.time  )
							{
								StartEvent( i, j );
								// Syncing lastActive ends the pending change. activeChanged 0
								// means that a later change without a timestamp fires as soon as
								// Time.time exceeds the delay.
								menu[i].menuItems[j].lastActive = menu[i].menuItems[j].active;
								menu[i].menuItems[j].activeChanged = 0;
							}
						}
				if ( lastMenuIndex != menuIndex )
				{
					OnGUIMenuChange();
					lastMenuIndex = menuIndex;
				}
			}
			else
				LoadkXMLData();
		}
		else
		{
			if ( editorXMLNode != null && editorXMLNode.children.Length > 0 )
			{
				// Outside play mode, the menu structure is built only when the menu array is empty
				// and the XML has the indexed child.
				if ( menu.Length == 0 && editorXMLNode.children.Length > xmlChildNum )
				{ // auto-generates menu structure
					XMLNode node = editorXMLNode.children[xmlChildNum];
					if ( node != null )
					{
						while ( menu.Length < node.children.Length )
						{ // add menu if not exists
							int lastI = menu.Length;
							EventGUIMenuData menuField = new EventGUIMenuData();
							menuField.xmlChildNum = lastI;
							// New menus and items take the hidden template settings.
							menuField.settings = initMenuSettings;
							while ( menuField.menuItems.Length < node.children[lastI].children.Length )
							{ // add menu item if not exists
								int lastK = menuField.menuItems.Length;
								EventGUIMenuItemData menuItemField = new EventGUIMenuItemData();
								if ( node.children[lastI].children[lastK].HasAttribute("nolang_id") )
									menuItemField.id = node.children[lastI].children[lastK].attributes["nolang_id"];
								menuItemField.settings = initMenuItemSettings;
								menuField.menuItems = (EventGUIMenuItemData[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(EventGUIMenuItemData), menuField.menuItems, new EventGUIMenuItemData[]{menuItemField} );
							}
							menu = (EventGUIMenuData[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof(EventGUIMenuData), menu, new EventGUIMenuData[]{menuField} );
						}
						int i = 0, k = 0;
						// Names are matched by nolang_id. Items without a match show "?".
						for ( i = 0; i < menu.Length && i < node.children.Length; i++ )
						{
							XMLNode menuNode = node.children[i];
							if ( menuNode.HasAttribute("title") )
								menu[i].name = menuNode.attributes["title"];
							for ( k = 0; k < menu[i].menuItems.Length && k < menuNode.children.Length; k++ )
							{
								menu[i].menuItems[k].name = "?";
								for ( int j = 0; j < menuNode.children.Length; j++ )
									if ( menuNode.children[j].HasAttribute("nolang_id") && menu[i].menuItems[k].id == menuNode.children[j].attributes["nolang_id"] )
										menu[i].menuItems[k].name = menuNode.children[j].attributes["button"];
							}
						}
					}
				}
			}
			else if ( editorXMLString == string.Empty )
				StartCoroutine( LoadEditorXML() );
			else if ( editorXMLString != "loading" && editorXML )
				editorXMLNode = kXML.Parse( editorXMLString );
		}
	}

	/// <summary>
	/// Adds the file protocol unless the url already begins with the file or http protocol. IndexOf
	/// equal to 0 means the url starts with it.
	/// </summary>
	public override string PrepareFileUrl( string url )
	{
		if ( url.IndexOf(kConstants.PROTOCOL_FILE) != 0 && url.IndexOf(kConstants.PROTOCOL_HTTP) != 0 )
			return kConstants.PROTOCOL_FILE + url;
		return url;
	}

	public override IEnumerator LoadEditorXML()
	{
		// The marker stops Update from starting a second load.
		editorXMLString = "loading";
		string url = null;
		WWW www = null;
		url = Application.dataPath + "/External Data/languages/hu/data/data.xml";
		url = PrepareFileUrl(url);
		www = new WWW(url);
		yield return www;
		if ( string.IsNullOrEmpty(www.error) )
			editorXMLString = www.text;
		else
		{
			// Clearing the string makes the next editor Update retry the load.
			editorXMLString = string.Empty;
			Debug.Log( www.error + " " + url );
		}
	}

	/// <summary>
	/// In play mode, labels are reloaded on each enable, and the menu-change rules run only on the
	/// first one.
	/// </summary>
	public override void OnEnable()
	{
		if( Application.isPlaying )
		{
			LoadkXMLData();
			if ( !enabledFirst )
			{
				OnGUIMenuChange();
				enabledFirst = true;
			}
		}
		else
		{
			editorXML = (kXML)GameObject.FindObjectOfType( typeof(kXML) );
			// An empty placeholder node has no children, so Update goes on to load the XML file.
			if ( menu.Length == 0 )
				editorXMLNode = new XMLNode();
		}
	}

	/// <summary>
	/// params[0] must be a bool. While it is true, DrawMenuContent ignores item and arrow clicks.
	/// </summary>
	public override void LockButtons( object[] _params )
	{
		bool _locked = (bool)_params[0];
		buttonsLocked = _locked;
	}

	/// <summary>
	/// Changes the given style in place and returns it. Left and Right swap for right-to-left text,
	/// and an expanded submenu item is always bold.
	/// </summary>
	public override GUIStyle GetMenuItemButtonStyle( GUIStyle buttonStyle, EventGUIMenuItemSettingsData settings )
	{
		if ( settings.horizontalAlign == HorizontalAlign.Left )
		{
			if ( k.data.IsRightToLeft() )
				buttonStyle.alignment = TextAnchor.UpperRight;
			else
				buttonStyle.alignment = TextAnchor.UpperLeft;
		}
		else if ( settings.horizontalAlign == HorizontalAlign.Center )
			buttonStyle.alignment = TextAnchor.UpperCenter;
		else if ( settings.horizontalAlign == HorizontalAlign.Right )
		{
			if ( k.data.IsRightToLeft() )
				buttonStyle.alignment = TextAnchor.UpperLeft;
			else
				buttonStyle.alignment = TextAnchor.UpperRight;
		}
		if ( settings.buttonStyle == "Normal" )
			buttonStyle.fontStyle = FontStyle.Normal;
		else if ( settings.buttonStyle == "Bold" )
			buttonStyle.fontStyle = FontStyle.Bold;
		else if ( settings.buttonStyle == "Italic" )
			buttonStyle.fontStyle = FontStyle.Italic;
		else if ( settings.buttonStyle == "BoldAndItalic" )
			buttonStyle.fontStyle = FontStyle.BoldAndItalic;
		if ( settings.subMenuSettings.expanded )
			buttonStyle.fontStyle = FontStyle.Bold;
		return buttonStyle;
	}

	/// <summary>
	/// Lays out menu m in two passes, measuring widths and then drawing and handling clicks. It
	/// returns the width used and the total height in posY.
	/// </summary>
	public override Vector2 DrawMenuContent( int m, Rect rect, Rect callWindowRect )
	{
		float menuWidth = contentRect.width;
		// With minimizeWidth the width grows only from the title, the minimums and the items.
		if ( menu[m].settings.minimizeWidth )
			menuWidth = 0;
		float buttonsWidth = contentRect.width;
		GUIStyle buttonStyle = null;
		GUIStyle subButtonStyle = null;
		GUIStyle separatorStyle = new GUIStyle("Panel Window Separator");
		GUIStyle submenuIcon = new GUIStyle("Panel Window Submenu Icon");
		GUIStyle titleLabelStyle = GUI.skin.GetStyle("Window Title Label");
		Rect buttonRect = new Rect();
		Rect submenuIconRect = new Rect();
		int i = 0, j = 0, l = 0;
		float posY = menu[m].settings.buttonGap;
		string title = null;
		Vector2 subsize;
		// The submenu arrow sits at the right edge, or the left one for RTL. Its click area adds
		// two margins on the left. Example: skin size 1 and a 20-wide arrow give a 36-wide area.
		submenuIconRect = new Rect(
			(float)( k.data.IsRightToLeft() ? 0 : ( rect.width - submenuIcon.fixedWidth ) ),
			(float)0,
			submenuIcon.fixedWidth,
			submenuIcon.fixedHeight
		);
		buttonRect = submenuIconRect;
		int buttonMargin = (int)( 8 * kGlobals.skinSize );
		buttonRect.x -= buttonMargin * 2;
		buttonRect.width += buttonMargin * 2;
		float buttonRectWidth = buttonRect.width;
		EventGUIMenuItemData item = null;
		subsize = titleLabelStyle.CalcSize( new GUIContent(this.title) );
		// Room kept beside the title: 10, or 30/55 with a close button, plus the header icon width
		// and 8.
		int titleLabelWidth = 10;
		if ( closable )
			titleLabelWidth = ( titleAlign != WindowTitleAlign.Center ) ? 30 : 55;
		if ( iconType != WindowIconType.None )
		{
			GUIStyle iconStyle = GetCurrentIconStyle( k.data.IsRightToLeft() );
			Vector2 iconBounds = iconStyle.CalcSize( new GUIContent(string.Empty) );
			titleLabelWidth += (int)iconBounds.x + 8;
		}
		menuWidth = Mathf.Max( menuWidth, subsize.x + titleLabelWidth );
		menuWidth = Mathf.Max( menuWidth, menu[m].settings.minimumWidth );
		// Keeps the content wide enough for the window's minimum header width after removing the
		// window frame.
		menuWidth = Mathf.Max( menuWidth, minimumHeaderWidth - (width - rect.width) );
		for ( l = 0; l < menu[m].menuItemsOrder.Length; l++ )
		{
			i = menu[m].menuItemsOrder[l];
			title = menu[m].menuItems[i].name;
			if ( !menu[m].menuItems[i].settings.hidden )
			{
				subButtonStyle = new GUIStyle("EventGUI Button");
				if ( menu[m].menuItems[i].settings.subMenuSettings.enabled )
					subButtonStyle.fontStyle = FontStyle.Bold;
				item = menu[m].menuItems[i];
				if ( title != string.Empty )
					subsize = subButtonStyle.CalcSize( new GUIContent(title) );
				if ( item.settings.subMenuSettings.enabled )
				{
					// A submenu with a single item shows that item's name. Otherwise it shows the
					// target menu's name.
					if ( menu[item.settings.subMenuSettings.index].menuItems.Length == 1 )
						title = item.name;
					else
						title = menu[item.settings.subMenuSettings.index].name;
					if ( title != string.Empty )
						subsize = subButtonStyle.CalcSize( new GUIContent(title) );
				}
				float iconWidth = 0;
				if ( item.settings.icon )
				{
					float iconSize = 2;
					// Centred items reserve twice the icon width.
					if ( item.settings.horizontalAlign != HorizontalAlign.Center )
						iconSize = 1;
					iconWidth = this.iconWidth * kGlobals.skinSize * iconSize;
				}
				menuWidth = Mathf.Max( menuWidth, subsize.x + buttonRectWidth + iconWidth );
				buttonsWidth = Mathf.Max( buttonsWidth, subsize.x + iconWidth );
			}
		}
		for ( l = 0; l < menu[m].menuItemsOrder.Length; l++ )
		{
			i = menu[m].menuItemsOrder[l];
			string buttonRawName = menu[m].menuItems[i].rawName;
			title = menu[m].menuItems[i].name;
			buttonRect.y = posY;
			buttonStyle = GetMenuItemButtonStyle( new GUIStyle("EventGUI Button"), menu[m].menuItems[i].settings );
			// In Compact mode no item is drawn, so the returned height is just the first button
			// gap.
			if ( !menu[m].menuItems[i].settings.hidden && collapseMode != TextGameWindowMode.Compact )
			{
				item = menu[m].menuItems[i];
				bool isSubMenu = ( item.settings.subMenuSettings.enabled );
				// A submenu item that points at its own menu is drawn as a plain item.
				if ( isSubMenu )
					isSubMenu = ( item.settings.subMenuSettings.index != m );
				if ( item.settings.subMenuSettings.enabled )
				{
					// A one-item submenu acts as that item: clicks toggle the target item directly
					// and no panel opens.
					if ( menu[item.settings.subMenuSettings.index].menuItems.Length == 1 )
					{
						isSubMenu = false;
						item = menu[item.settings.subMenuSettings.index].menuItems[0];
						title = item.name;
						buttonRawName = item.rawName;
					}
					else
					{
						title = menu[item.settings.subMenuSettings.index].name;
						buttonRawName = menu[item.settings.subMenuSettings.index].rawName;
					}
				}
				subButtonStyle = new GUIStyle("EventGUI Button");
				if ( menu[m].menuItems[i].settings.subMenuSettings.enabled )
					subButtonStyle.fontStyle = FontStyle.Bold;
				if ( title != string.Empty )
				{
					subsize.x = buttonsWidth;
					subsize.y = subButtonStyle.CalcHeight( new GUIContent(title), buttonsWidth );
				}
				buttonRect.height = subsize.y;
				Rect subRect = new Rect( rect.x, rect.y + posY, menuWidth, subsize.y );
				Rect subTextRect;
				// An icon reserves room on the left, or on the right for RTL.
				if ( item.settings.icon )
				{
					float defIconWidthSize = iconWidth * kGlobals.skinSize * 2;
					if ( k.data.IsRightToLeft() )
						subTextRect = new Rect( rect.x + buttonRectWidth, rect.y + posY, menuWidth - buttonRectWidth - defIconWidthSize, subsize.y );
					else
						subTextRect = new Rect( rect.x + defIconWidthSize, rect.y + posY, menuWidth - buttonRectWidth - defIconWidthSize, subsize.y );
				}
				else
				{
					subTextRect = new Rect(
						rect.x + 5,
						rect.y + posY,
						menuWidth - 5 - ( isSubMenu ? buttonRect.width : 5 ),
						subsize.y
					);
				}
				bool callSubMenu = false;
				if ( isSubMenu )
				{
					submenuIconRect.y = posY + subsize.y * 0.5f - submenuIcon.fixedHeight / 2;
					GUI.Box(
						submenuIconRect,
						string.Empty,
						submenuIcon
					);
					// The arrow area is drawn before the text button, and a click on it only
					// toggles the submenu.
					callSubMenu = GUI.Button( buttonRect, string.Empty, buttonStyle ) && !buttonsLocked;
				}
				Color color;
				// Active items draw at full text alpha and inactive ones at half.
				if ( item.active )
				{
					color = buttonStyle.normal.textColor;
					color.a = 1f;
					buttonStyle.normal.textColor = color;
					color = buttonStyle.hover.textColor;
					color.a = 1f;
					buttonStyle.hover.textColor = color;
				}
				else
				{
					color = buttonStyle.normal.textColor;
					color.a = 0.5f;
					buttonStyle.normal.textColor = color;
					color = buttonStyle.hover.textColor;
					color.a = 0.5f;
					buttonStyle.hover.textColor = color;
				}
				bool isIconHover = false;
				Rect iconRect = new Rect();
				float iconAlpha;
				// Link items show the skin's link texture, which OnSkinChanged must have loaded.
				// Example: with a subRect at 0 of width 200 and a 16-wide texture, x is 8, or 176
				// for RTL.
				if ( !kUtils.StringEmpty( menu[m].menuItems[i].GetLinkId() ) )
				{
					iconRect = new Rect(
						subRect.x + linkTexture.width * 0.5f,
						subRect.y + ( subRect.height - linkTexture.height ) * 0.5f,
						linkTexture.width,
						linkTexture.height
					);
					if ( k.data.IsRightToLeft() )
						iconRect.x = subRect.x + subRect.width - ( iconRect.x - subRect.x ) - linkTexture.width;
					iconAlpha = GUI.color.a;
					GUI.color = new Color(	GUI.color.r, GUI.color.g,	GUI.color.b,	1 * currentAlpha );
					GUI.DrawTexture( iconRect, linkTexture );
					GUI.color = new Color(	GUI.color.r, GUI.color.g,	GUI.color.b,	iconAlpha );
				}
				else if ( item.settings.icon )
				{
					// Height is capped at 22 and width follows the texture's aspect. Example: a
					// 64x32 icon becomes 44x22.
					iconHeight = Mathf.Min( 22, item.settings.icon.height );
					iconWidth = iconHeight * ( (float)item.settings.icon.width + 0 ) / item.settings.icon.height;
					iconRect = new Rect(
						subRect.x + iconWidth * kGlobals.skinSize * 0.5f,
						subRect.y + ( subRect.height - iconHeight * kGlobals.skinSize ) * 0.5f,
						iconWidth * kGlobals.skinSize,
						iconHeight * kGlobals.skinSize
					);
					if ( k.data.IsRightToLeft() )
						iconRect.x = subRect.x + subRect.width - ( iconRect.x - subRect.x ) - iconWidth * kGlobals.skinSize;
					iconAlpha = GUI.color.a;
					if ( item.active )
						GUI.color = new Color(	GUI.color.r, GUI.color.g,	GUI.color.b,	1 * currentAlpha );
					else
						GUI.color = new Color(	GUI.color.r, GUI.color.g,	GUI.color.b,	0.5f * currentAlpha );
					GUI.DrawTexture( iconRect, item.settings.icon, ScaleMode.ScaleToFit );
					GUI.color = new Color(	GUI.color.r, GUI.color.g,	GUI.color.b,	iconAlpha );
					// A mouse-down on the icon counts as pressing the item.
					if ( Event.current.type == EventType.MouseDown )
					{
						if ( iconRect.Contains( Event.current.mousePosition ) )
							isIconHover = true;
					}
				}

				// buttonClick lets other code press the item. The flag is cleared after handling.
				bool buttonPressed = GUI.Button(
					subTextRect,
					title,
					buttonStyle
				) || menu[m].menuItems[i].buttonClick || isIconHover;
				if ( buttonPressed && !buttonsLocked )
				{
					k.textToSpeech.GetSpeechByType( buttonRawName, "EventGUIButton" );
					// Deselectable menus toggle the item. Otherwise the item is set active, and
					// without preserved states lastActive is cleared so that Update fires again
					// even on a repeated click.
					if ( menu[m].settings.deselectableStates )
					{
						item.active = !item.active;
						if ( menu[m].settings.preservedStates )
							lastActiveIndex = -1;
					}
					else
					{
						item.active = true;
						if ( !menu[m].settings.preservedStates )
							item.lastActive = false;
						if ( isSubMenu )
							callSubMenu = true;
					}
					if ( menu[m].settings.subMenuSettings.preservedStates )
					{
						for ( j = 0; j < menu[m].menuItems.Length; j++ )
							if ( i != j )
								menu[m].menuItems[j].settings.subMenuSettings.expanded = false;
					}
					item.activeChanged = Time.time;
					// Preserved states make selection exclusive. lastActiveIndex records an item
					// whose lastActive is still set, since Update has not yet synced it.
					if ( menu[m].settings.preservedStates && item.active )
					{
						for ( j = 0; j < menu[m].menuItems.Length; j++ )
						{
							if ( i != j )
								menu[m].menuItems[j].active = false;
							if ( menu[m].menuItems[j].lastActive )
								lastActiveIndex = j;
						}
					}
					menu[m].menuItems[i].buttonClick = false;
					if ( !item.active )
						lastActiveIndex = i;
				}
				if ( callSubMenu )
				{
					if ( menu[m].settings.subMenuSettings.deselectableStates )
						menu[m].menuItems[i].settings.subMenuSettings.SetExpanded( !menu[m].menuItems[i].settings.subMenuSettings.expanded );
					else
						menu[m].menuItems[i].settings.subMenuSettings.SetExpanded( true );
					// With preserved submenu states, expanding one submenu collapses the others in
					// this menu.
					if ( menu[m].menuItems[i].settings.subMenuSettings.expanded && menu[m].settings.subMenuSettings.preservedStates )
					{
						for ( j = 0; j < menu[m].menuItems.Length; j++ )
							if ( i != j )
								menu[m].menuItems[j].settings.subMenuSettings.SetExpanded( false );
					}
				}
				// Example: height 20, separator 2, gap 3 and separators on give 27, plus 3 more
				// before a following item.
				posY += subsize.y + separatorStyle.fixedHeight + menu[m].settings.buttonGap;
				if ( menu[m].settings.useSeparator )
					posY += separatorStyle.fixedHeight;
				if ( l < menu[m].menuItemsOrder.Length - 1 )
				{
					if ( menu[m].settings.useSeparator )
						GUI.Box(
							new Rect( 0, posY, rect.width, separatorStyle.fixedHeight ),
							string.Empty,
							separatorStyle
						);
					posY += menu[m].settings.buttonGap;
				}
				if ( isSubMenu )
				{
					// Disabling the panel makes ShowPanel treat it as closed, so it runs its
					// collapse and Show steps again.
					if ( item.settings.subMenuSettings.IsExpandedSet() )
						eventGUIPanels[item.settings.subMenuSettings.depth].enabled = false;
					if ( item.settings.subMenuSettings.expanded )
						ShowPanel( callWindowRect, (int)posY, m, i, item.settings.subMenuSettings.depth );
					else
						HidePanel( m, item.settings.subMenuSettings.depth );
				}
			}
		}
		return new Vector2( menuWidth, posY );
	}

	/// <summary>
	/// Picks the content style for the window type. It falls back to GUIStyle.none without a skin
	/// or for other types.
	/// </summary>
	protected override GUIStyle GetCurrentContentStyle()
	{
		GUIStyle style = GUIStyle.none;
		GUISkin skin = k.skinManager.GetCurrentGUISkin();
		if ( skin )
		{
			WindowType currentType = windowType;
			switch ( currentType )
			{
			case WindowType.Header:
				style = new GUIStyle("Window Content");
				style.padding.top = style.padding.top - (int)Mathf.Floor(4 * kGlobals.skinSize);
				style.padding.bottom = style.padding.bottom - (int)Mathf.Floor(2 * kGlobals.skinSize);
				GUIStyle s = new GUIStyle("EventGUI Button");
				// Without separators, the button margins are added to the padding so the outer
				// buttons keep their spacing.
				if ( !menu[menuIndex].settings.useSeparator && s != null )
				{
					style.padding.top = style.padding.top + s.margin.bottom;
					style.padding.bottom = style.padding.bottom + s.margin.top;
				}
				break;
			case WindowType.HeaderAndFooter:
				style = skin.GetStyle("Window Content With Footer");
				break;
			case WindowType.Quiz:
				style = skin.GetStyle("Window Content Quiz");
				break;
			}
      	}
		return style;
	}

	/// <summary>
	/// params[0] must be a bool.
	/// </summary>
	public override void SetCollapseModeVisible( object[] _params )
	{
		collapseModeVisible = (bool)_params[0];
	}

	public override void SetCollapseModeVisible( bool _modeVisible )
	{
		collapseModeVisible = _modeVisible;
	}

	public override void SetCollapseMode( TextGameWindowMode _mode )
	{
		collapseMode = _mode;
	}

	protected override void Header( Rect rect, bool isRTL, Event _event )
	{
		base.Header( rect, isRTL, _event );
		// The button's style name reflects the current mode.
		string buttonName = "Text Game Window Button " + ( collapseMode != TextGameWindowMode.Compact ? "Full" : "Compact" );
		GUIStyle collapseButtonStyle = GUI.skin.GetStyle( buttonName );
		// The button sits beside the close button: on the right, or on the left for RTL.
		Rect contentRect = new Rect(
			isRTL ? collapseButtonStyle.margin.left + closeRect.width + collapseButtonStyle.margin.right : rect.width - collapseButtonStyle.fixedWidth - collapseButtonStyle.margin.right - closeRect.width - collapseButtonStyle.margin.right,
			collapseButtonStyle.margin.top,
			collapseButtonStyle.fixedWidth,
			collapseButtonStyle.fixedHeight
		);
		if ( collapseModeVisible && GUI.Button( contentRect, string.Empty, collapseButtonStyle ) )
			SetCollapseMode( ( collapseMode != TextGameWindowMode.Compact ? TextGameWindowMode.Compact : TextGameWindowMode.Full ) );
	}

	/// <summary>
	/// Draws only the current menu and resizes the window to its measured size. Example: a returned
	/// height of 12 becomes 21.
	/// </summary>
	protected override void Content( Rect rect, bool isRTL, Event _event )
	{
		GUI.BeginGroup( rect );
		int i = 0;
		int usedHeight = 0;
		for ( i = 0; i < menu.Length; i++ )
			if ( i == menuIndex )
			{
				title = menu[i].name;
				rawTitle = menu[i].rawName;
				Vector2 menuSize = DrawMenuContent( i, rect, windowRect );
				usedHeight += (int)menuSize.y;
				usedHeight = (int)Mathf.Max( minContentHeight, (float)usedHeight );
				ResizeToContentSize( (int)menuSize.x, usedHeight );
			}
		GUI.EndGroup();
	}

	/// <summary>
	/// When a linked dialog closes, the remembered selection comes back and every item with that
	/// link id is deactivated.
	/// </summary>
	public override void DeactivateMenuItemByLinkId( string _linkId )
	{
		if ( !kUtils.StringEmpty( _linkId ) )
		{
			// j ends as the last item with this link id.
			int i = 0, j = -1;
			for ( i = 0; i < menu[menuIndex].menuItems.Length; i++ )
				if ( kUtils.StringsEqual( menu[menuIndex].menuItems[i].GetLinkId(), _linkId ) )
					j = i;
			// Re-activation comes first, so if the remembered item is the link item itself, the
			// next loop leaves it inactive.
			if ( j > -1 && lastActiveIndex > -1 && menu[menuIndex].settings.preservedStates )
				if ( !menu[menuIndex].settings.deselectableStates || ( menu[menuIndex].settings.deselectableStates && j != lastActiveIndex ) )
					menu[menuIndex].menuItems[lastActiveIndex].active = true;
			for ( i = 0; i < menu[menuIndex].menuItems.Length; i++ )
				if ( kUtils.StringsEqual( menu[menuIndex].menuItems[i].GetLinkId(), _linkId ) )
					menu[menuIndex].menuItems[i].active = false;
		}
	}

	public override void OnLanguageChanged( object[] _params )
	{
		// Labels and titles are reloaded in the new language.
		LoadkXMLData();
	}

	public override void OnSkinChanged( object[] _params )
	{
		// DrawMenuContent draws this texture for items that have a link id.
		linkTexture = k.skinManager.LoadTextureFromSkin( kConstants.HELP_IMAGE_PREFIX + " ToolButton " + kConstants.TB_ID_RELATED );
	}

	public override void OnOpenRelatedDialogClosed( object[] _params )
	{
		// params[0] is a scene id, which is turned into its link id.
		string linkId = _params[0] as string;
		DeactivateMenuItemByLinkId( k.links.GetLinkIdBySceneId( linkId ) );
	}
}
