/*
 * A popup menu that lets the user pick one of the control buttons listed in menu[menuIndex].
 * Picking an item makes it the current control button and shows only that button; the item's
 * onEnable events run, and every other item's onDisable events run. Start registers with the event
 * and input services. Update lazily loads labels and binds items once control buttons are ready,
 * advances the fade and scale, and places the menu above the active button at the screen bottom.
 * OnGUI draws the items and measures their size for the next placement; Show and Hide run as
 * coroutines, and a click outside the menu hides it.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class EventPopupMenu : kGUIBase 
{
	// Inspector variables.
	public EventPopupMenuItem[] menu = new EventPopupMenuItem[0];
	/// <summary>
	/// Selects which entry of menu is used; every method indexes it without a range check, so it
	/// must be valid.
	/// </summary>
	public int menuIndex = 0;
	/// <summary>
	/// Measured in OnGUI on repaint and used by Update to place the menu on the next frame.
	/// </summary>
	[HideInInspector]public int menuHeight = 150;
	[HideInInspector]public int menuWidth = 150;
	/// <summary>
	/// Reset at the start of each GUIDrawItems pass and grown by GUIDrawItem.
	/// </summary>
	[HideInInspector]public int longestLabelWidth;
	[HideInInspector]public Rect menuRect;
	[HideInInspector]public ControlButtonStruct activeButton;
	[HideInInspector]public Texture2D iconEnabled;
	[HideInInspector]public Texture2D iconDisabled;
	public int minimumWidth = 150;
	
	// Internal variables
	protected XMLNode rootNode;
	protected GUIStyle itemStyle;
	protected GUIStyle shadowStyle;
	protected bool dataLoaded;
	protected bool languageChanged;
	protected bool visible = false;
	protected GUIFadingState fadingState = GUIFadingState.None;
	protected float currentAlpha;
	/// <summary>
	/// Scale runs from popupScale (0.8) up to 1 while fading in and back down while fading out,
	/// giving the pop effect.
	/// </summary>
	protected float currentScale = 0.8F;
	protected float popupScale = 0.8F;
	protected float popupSpeed = 20.0F;
	
	//===============================================
	//	Core Functions
	//===============================================
	public override void Start()
	{		
		if (Application.isPlaying)
		{
			if (k.events)
			{
				k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);
			}
						
			if (k.input)
			{
				k.input.AddCustomGUIElement(this);
			}
		}
	}
    
	public override void Update()  
	{
		if (Application.isPlaying)
		{
			//====================================================
			//	Lazy initialization since control buttons need
			//	to be initialized first
			//====================================================
			if (!initialized && k.controlButtons.initialized && k.controlButtons.GetCurrentButton() != null)
			{
				LoadDatas();
				// Binds each item to the control button with the same id, so Show, Hide and clicks
				// can reach it. The item matching the current button becomes active, and its
				// visibility update hides the others.
				for(int i=0;i<menu[menuIndex].menuItems.Length;i++) 
				{ 		
					menu[menuIndex].menuItems[i].controlButton = k.controlButtons.GetButton(menu[menuIndex].menuItems[i].id);

					if (kUtils.StringsEqual(menu[menuIndex].menuItems[i].id, k.controlButtons.GetCurrentButton().id)) 
					{		
						activeButton = menu[menuIndex].menuItems[i].controlButton;						
						UpdateButtonVisibilities(activeButton.id);
					}
				}
								
				// The flag makes this binding run only once.
				initialized = true;
			}
		}
		
		//===============================================
		//	Update fader, stop after it's done.
		//===============================================
		if (fadingState != GUIFadingState.None)
		{
			switch (fadingState)
			{
				case GUIFadingState.FadingIn:
					// Lerp with t = deltaTime * 20. At 60 fps, t is about 0.33, so alpha goes 0,
					// 0.33, 0.56 and so on, passing 0.98 after about 10 frames. When t reaches 1,
					// Lerp clamps it and jumps straight to the target.
					currentAlpha = Mathf.Lerp(currentAlpha, 1.0F, Time.deltaTime * popupSpeed);
					currentScale = Mathf.Lerp(currentScale, 1.0F, Time.deltaTime * popupSpeed);
					if (currentAlpha > 0.98F && Mathf.Abs(1.0F - currentScale) < 0.02F)
					{
						fadingState = GUIFadingState.None;
						currentAlpha = 1.0F;
						currentScale = 1.0F;
					}
					break;
				
				case GUIFadingState.FadingOut:
					currentAlpha = Mathf.Lerp(currentAlpha, 0, Time.deltaTime * popupSpeed);
					currentScale = Mathf.Lerp(currentScale, popupScale, Time.deltaTime * popupSpeed);
					if (currentAlpha < 0.02F && Mathf.Abs(popupScale - currentScale) < 0.02F)
					{
						fadingState = GUIFadingState.None;
						currentAlpha = 0;
							
						// visible is cleared only once fade-out finishes, so the menu keeps
						// drawing while it fades.
						visible = false;
					}
					break;
			}	
		}
		
		if (activeButton != null) 
		{
			// Lazy position initialization.
			if (activeButton.rect != kConstants.NULLRECT) 
			{
				// When the control bar scrolls, its scroll-space width is subtracted so the menu
				// stays above the button.
				int scrollSpace = 0;
				// When the control bar scrolls, the menu shifts left by the scroll area's width.
				// shadowStyle is loaded here when no click has assigned it yet.
				if (k.controlBar.IsScrollable() && shadowStyle == null && k.skinManager != null && k.skinManager.GetCurrentGUISkin() != null)
					shadowStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Scroll Space Left");
				if (k.controlBar.IsScrollable() && shadowStyle != null)
					scrollSpace = Mathf.FloorToInt(shadowStyle.fixedWidth);
				
				if (k.data.IsRightToLeft()) 
				{
					// In right-to-left mode, the icons area width is added to the button's x; in
					// both modes the menu's bottom edge sits on the screen bottom.
					menuRect = new Rect(k.controlBar.GetIconsRect().width + activeButton.rect.x - scrollSpace, kScreen.rect.bottom - menuHeight, menuWidth, menuHeight);
				}
				else 
				{
					menuRect = new Rect(activeButton.rect.x - scrollSpace, kScreen.rect.bottom - menuHeight, menuWidth, menuHeight);
				}
			}
		}
		else
			menuRect = new Rect(Screen.width * .5F, Screen.height * .5F, menuWidth, menuHeight);
		
		KeepOnScreen();
	}
				
	/// <summary>
	/// Finds, for each control button, the items with the same id and sets their labels from the
	/// button's "text" JSON for the current language, converted for right-to-left when needed.
	/// Missing text falls back to the triple-dot constant. Items whose button is a separator become
	/// titles, which are drawn at half height and are not clickable. Items without a matching
	/// button keep their labels.
	/// </summary>
	public override void LoadDatas() 
	{
		foreach(ControlButtonStruct button in kControlButtons.buttons)
		{
			JsonData json = k.controlButtons.GetButtonData(kData.language.dbinit, button.id);
			
			for (int i = 0; i < menu[menuIndex].menuItems.Length; i++)
			{
				if (menu[menuIndex].menuItems[i].id == button.id)
				{
					
					if (json != null && kJson.JsonContainsKey(json, "text"))
					{
						menu[menuIndex].menuItems[i].rawName = kJson.JsonToString(json["text"]);
						
						if (k.data.IsRightToLeft())
							menu[menuIndex].menuItems[i].name = kConverter.TextToRTL(menu[menuIndex].menuItems[i].rawName);
						else 
							menu[menuIndex].menuItems[i].name = menu[menuIndex].menuItems[i].rawName;
					}
					else
					{
						menu[menuIndex].menuItems[i].rawName = kConstants.STRING_TRIPLE_DOTS;
						menu[menuIndex].menuItems[i].name = menu[menuIndex].menuItems[i].rawName;
					}
					
					menu[menuIndex].menuItems[i].SetTitle(button.type == ControlButtonType.Separator);
				}
			}
		}
	}
	
	public override void UpdateIcons() 
	{
		string smiPath = string.Empty;
		// Any exception while loading icons is swallowed, leaving the icons as they were when it
		// was thrown.
		try 
		{
			if (k.skinManager.developmentSkin)
			{
				smiPath = kConstants.SKIN_GUI_SUBMENU_ICONS + "/" + k.skinManager.developmentSkinPrefix + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
				iconDisabled = Resources.Load(smiPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				iconEnabled = Resources.Load(smiPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
			}
			else 
			{			
				smiPath = kSkinManager.skin.prefix + kConstants.SMI_IMAGE_PREFIX + " " + kConstants.SMI_DEFAULT_ICON_ID;
				iconDisabled = k.skinManager.LoadAsset(smiPath + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
				iconEnabled = k.skinManager.LoadAsset(smiPath + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
			}
		}
		catch (Exception) {}
	}
	
	public override string GetXMLText(XMLNode node, string attributeName)
	{
		if (k.data.IsRightToLeft())
			return kConverter.TextToRTL(node.attributes[attributeName], GetType().Name + node.attributes[attributeName]);
		else
			return node.attributes[attributeName];
	}
	
	public override string GetRawXMLText(XMLNode node, string attributeName)
	{
		return node.attributes[attributeName];
	}
	
	public virtual IEnumerator Show()
	{	
		// Waiting for the end of the frame delays the change until this frame's GUI has run. Items
		// must already be bound to control buttons by Update's lazy setup.
		yield return new WaitForEndOfFrame();
		
		fadingState = GUIFadingState.FadingIn;
		visible = true;
				
		for(int i=0;i<menu[menuIndex].menuItems.Length;i++) 
		{ 
			menu[menuIndex].menuItems[i].controlButton.expanded = true;
		}
	}
	
	public virtual IEnumerator Hide()
	{
		yield return new WaitForEndOfFrame();
		
		// Only starts the fade; Update clears visible once alpha and scale reach their end values.
		fadingState = GUIFadingState.FadingOut;
		
		for(int i=0;i<menu[menuIndex].menuItems.Length;i++) 
			menu[menuIndex].menuItems[i].controlButton.expanded = false;
	}
	
	/// <summary>
	/// visible stays true during fade-out, so toggling then starts another Hide rather than a Show.
	/// </summary>
	public override void ToggleVisible()
	{
		if (visible)
			StartCoroutine(Hide());
		else 
			StartCoroutine(Show());
	}
	
	/// <summary>
	/// Clamps the menu into kScreen.rect. Example: right edge 800, x 700 and width 150 give x =
	/// 650; the left-edge check takes priority.
	/// </summary>
	protected override void KeepOnScreen()
	{
		if (menuRect.x < kScreen.rect.left)
			menuRect.x = kScreen.rect.left;
		else if (menuRect.x + menuRect.width > kScreen.rect.right)
			menuRect.x = kScreen.rect.right - menuRect.width;
		
		if (menuRect.y < kScreen.rect.top)
			menuRect.y = kScreen.rect.top;
		else if (menuRect.y + menuRect.height > kScreen.rect.bottom)
			menuRect.y = kScreen.rect.bottom - menuRect.height;
	}
	
	/// <summary>
	/// Finds the given item by equality among the current items and starts each of its onEnable
	/// events with a null argument.
	/// </summary>
	public override void StartOnEnableEvents(EventPopupMenuItemData _item)
	{
		for(int i=0;i<menu[menuIndex].menuItems.Length;i++) 
		{ 
			if (RuntimeServices.EqualityOperator(menu[menuIndex].menuItems[i], _item)) 
			{
				for(int j=0;j<menu[menuIndex].menuItems[i].onEnable.Length;j++)
				{
					menu[menuIndex].menuItems[i].onEnable[j].StartEvent(null);
				}
			}
		}
	}
	
	public override void StartOnDisableEvents(EventPopupMenuItemData _item)
	{
		for(int i=0;i<menu[menuIndex].menuItems.Length;i++) 
		{ 
			if (RuntimeServices.EqualityOperator(menu[menuIndex].menuItems[i], _item)) 
			{
				for(int j=0;j<menu[menuIndex].menuItems[i].onDisable.Length;j++)
				{
					menu[menuIndex].menuItems[i].onDisable[j].StartEvent(null);
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the same selection as a click in GUIDrawItems. Each item whose id matches becomes
	/// selected, visible and the current button. Every other item is switched off, its button is
	/// hidden, and its onDisable events run.
	/// </summary>
	public override void UpdateButtonVisibilities(string _id) 
	{		
		for(int i=0;i<menu[menuIndex].menuItems.Length;i++) 
		{ 
			if (kUtils.StringsEqual(menu[menuIndex].menuItems[i].id, _id)) {
				
				menu[menuIndex].menuItems[i].state = true;
				
				activeButton = menu[menuIndex].menuItems[i].controlButton;
				
				k.controlButtons.GetButton(menu[menuIndex].menuItems[i].id).SetVisible(true);
				k.controlButtons.SetCurrentButton(menu[menuIndex].menuItems[i].controlButton);
				
				StartOnEnableEvents(menu[menuIndex].menuItems[i]);
				for(int j=0;j<menu[menuIndex].menuItems.Length;j++) 
				{
					if (!RuntimeServices.EqualityOperator(menu[menuIndex].menuItems[j], menu[menuIndex].menuItems[i]))
					{
						menu[menuIndex].menuItems[j].state = false;
						k.controlButtons.GetButton(menu[menuIndex].menuItems[j].id).SetVisible(false);
						StartOnDisableEvents(menu[menuIndex].menuItems[j]);
					}
				}
			}
		}
	}
	
	public override void OnGUI() 
	{
		// Draws nothing until the lazy setup in Update has run and a skin is available.
		if (visible && initialized && k.skinManager != null && k.skinManager.GetCurrentGUISkin() != null)
		{
			GUI.skin = k.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_POPUPMENU;
			
			Color newColor = GUI.color;
			newColor.a = currentAlpha;
			GUI.color = newColor;
			
			// Scales around the menu's center so the pop animation grows and shrinks in place.
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, new Vector2(menuRect.x + menuWidth * .5F, menuRect.y + menuHeight * .5F));
			
			bool isRTL = k.data.IsRightToLeft();
			
			GUIStyle menuStyle = new GUIStyle(GUI.skin.GetStyle("Submenu"));

			GUILayout.BeginArea(menuRect);
			
			GUILayout.BeginVertical(menuStyle, GUILayout.MinWidth(menuWidth));
			
			GUIDrawItems(isRTL, Event.current);
			
			GUILayout.EndVertical();
			
            if (Event.current.type == EventType.Repaint)
			{
				// Width is the larger of the scaled minimum and label plus icon plus padding.
				// Example: minimum 150 at skin size 1, a 120 label, a 32 icon and 20 padding give
				// 172. iconEnabled must be loaded by this point.
				menuWidth = Mathf.FloorToInt(Mathf.Max(minimumWidth * kGlobals.skinSize, longestLabelWidth + iconEnabled.width + menuStyle.padding.horizontal));
				menuHeight = Mathf.FloorToInt(GUILayoutUtility.GetLastRect().height);
			}
			
			GUILayout.EndArea();
			
			// Non-repaint events over the menu are consumed so that controls beneath it don't
			// react to them.
			if (Event.current.type != EventType.Used && Event.current.type != EventType.Repaint 
			    && menuRect.Contains(Event.current.mousePosition))
				Event.current.Use();
			
			// Restores full alpha so that GUI drawn after the menu is not faded.
			newColor.a = 1.0F;
			GUI.color = newColor;
		}
	}
	
	protected override void GUIDrawItems(bool isRTL, Event @event)
	{
		int i = 0;
		int j = 0;
		GUIStyle separatorStyle = new GUIStyle(GUI.skin.GetStyle("Popup Menu Separator"));
		separatorStyle.stretchWidth = true;
		
		longestLabelWidth = 0;
		
		for(i = 0; i < menu[menuIndex].menuItems.Length; i++) 
		{				
			GUILayout.BeginHorizontal(GUIStyle.none);
			
			GUIDrawItem(menu[menuIndex].menuItems[i], isRTL, @event);
			
			GUILayout.EndHorizontal();
			
            // Item rects are captured only on repaint; later input events use the rect from the
            // last repaint for the invisible button below.
            if (Event.current.type == EventType.Repaint)
				menu[menuIndex].menuItems[i].rect = GUILayoutUtility.GetLastRect();
					   
		    // An invisible button covers each non-title row; a click selects that item exactly as
		    // UpdateButtonVisibilities does.
		    if (!menu[menuIndex].menuItems[i].IsTitle() && GUI.Button(menu[menuIndex].menuItems[i].rect, string.Empty, GUIStyle.none)) 
			{
				menu[menuIndex].menuItems[i].state = true;
				
				activeButton = menu[menuIndex].menuItems[i].controlButton;
				
				k.controlButtons.GetButton(menu[menuIndex].menuItems[i].id).SetVisible(true);
				k.controlButtons.SetCurrentButton(menu[menuIndex].menuItems[i].controlButton);
				
				StartOnEnableEvents(menu[menuIndex].menuItems[i]);
				for(j=0;j<menu[menuIndex].menuItems.Length;j++) 
				{
					if (!RuntimeServices.EqualityOperator(menu[menuIndex].menuItems[j], menu[menuIndex].menuItems[i]))
					{
						menu[menuIndex].menuItems[j].state = false;
						k.controlButtons.GetButton(menu[menuIndex].menuItems[j].id).SetVisible(false);
						StartOnDisableEvents(menu[menuIndex].menuItems[j]);
					}			
				}
			}
			
			// Separators go only between items, never after the last one.
			if (i < menu[menuIndex].menuItems.Length - 1)
				GUILayout.Box(string.Empty, separatorStyle, GUILayout.Height(separatorStyle.fixedHeight));
		}
	}
	
	protected override void GUIDrawItem(EventPopupMenuItemData item, bool isRTL, Event @event)
	{
		// These styles come straight from the shared skin, so the selected item's text color
		// change is undone at the end.
		GUIStyle itemStyle = GUI.skin.GetStyle("Popup Menu Item");
		GUIStyle labelStyle = null;
		
		labelStyle = GUI.skin.GetStyle("Popup Menu Item Label");

		float itemHeight = itemStyle.fixedHeight;

		if (item.IsTitle())
		{
			labelStyle = GUI.skin.GetStyle("Settings Group Title");
			// Titles use the group-title style at half the item height.
			itemHeight *= 0.5F;
		}
		
		Color temp = labelStyle.normal.textColor;
		
		if (item.state)
			labelStyle.normal.textColor = labelStyle.active.textColor;
			
		longestLabelWidth = Mathf.FloorToInt(Mathf.Max(longestLabelWidth, labelStyle.CalcSize(new GUIContent(item.name)).x));
		
		if (k.data.IsRightToLeft()) 
		{
			// In right-to-left mode, leading flexible space pushes the label and icon to the
			// right, with the icon after the label.
			GUILayout.FlexibleSpace();
			
			GUILayout.Label(item.name, labelStyle, GUILayout.Height(itemHeight));
			
			if (!item.IsTitle())
				GUILayout.Box(!item.state ? iconDisabled : iconEnabled, labelStyle, GUILayout.Height(itemHeight));
		}
		else 
		{
			if (!item.IsTitle())
				GUILayout.Box(!item.state ? iconDisabled : iconEnabled, labelStyle, GUILayout.Height(itemHeight));
			
			GUILayout.Label(item.name, labelStyle, GUILayout.Height(itemHeight));
			
			GUILayout.FlexibleSpace();
		}	
		
		labelStyle.normal.textColor = temp;
	}
		
	public override bool IsMouseOver()
	{
		if (visible) {
			// The mouse position goes through kUtils.ReverseY before it is tested against the
			// GUI-space menuRect.
			return menuRect.Contains(kUtils.ReverseY(Input.mousePosition));
		}
		return false;
	}
	
	public override bool IsTouchOver()
	{
		if (visible && Input.touchCount > 0) {
			// Only the most recent touch is tested.
			return menuRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
		}
		return false;
	}
	
	//=======================================================================================================
	// Event Listeners
	//=======================================================================================================
	public override void OnLanguageChanged(object[] @params)
	{
		LoadDatas();
	}
	
	public override void OnSkinChanged(object[] @params)
	{
		UpdateIcons();
	}
	
	public override void OnClickedAnywhere(object[] @params)
	{
		ClickPosition pos = @params[0] as ClickPosition;
		pos.y = kUtils.ReverseY(pos.y);

		// Hide the menu if the anywhere click doesn't overlap it.
		if (visible && k.input.IsMouseFree() && k.input.IsTouchFree())
		{		
			// The comparisons are strict, so a click exactly on the menu's edge counts as outside
			// and hides it.
			if (!(pos.x > menuRect.x 
			&& pos.x < menuRect.x + menuRect.width 
			&& pos.y > menuRect.y 
			&& pos.y < menuRect.y + menuRect.height))
				StartCoroutine(Hide());
		}
		
		// Refreshed on every click, even while the menu is hidden; Update uses it to compute the
		// scroll-space offset.
		shadowStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Control Bar Scroll Space Left");
	}
}
