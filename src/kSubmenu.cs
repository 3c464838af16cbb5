/*
 * Shows a scrollable, animated list of submenu items beside the kService.popupMenu item that
 * opened it, and reports shows, hides and item clicks through kService.events. Show records the
 * parent item, sizes and places the menu with UpdateRects and starts a fade-in. Update advances
 * the fade, ends a fade-out by calling HideImmediate, and turns mouse drags into a damped scroll
 * offset. OnGUI draws the visible items inside a scroll view and hit-tests them for hover and
 * clicks. Asking for a different parent while shown fades out first, then reopens with the new
 * parent when the fade ends. OnDisable clears the per-show state, including parent, which gates
 * most of the work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[Serializable()]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Submenu")]
public class kSubmenu : kGUIBase
{	
	/// <summary>
	/// Screen margins that KeepOnScreen keeps the menu inside; only the left, right and bottom
	/// sides are read.
	/// </summary>
	public RectSideOffset alignOffset = new RectSideOffset(0, 0, 0, 0);
	/// <summary>
	/// Cap on rows shown before scrolling; with maxItemCountFitsToScreen on, 0 means no cap beyond
	/// what fits on screen.
	/// </summary>
	public int maxItemCount = 10;
	public bool maxItemCountFitsToScreen = true;
	/// <summary>
	/// Scale the menu starts from when fading in and shrinks back to when fading out.
	/// </summary>
	public float popupScale = 0.8f;
	/// <summary>
	/// Lerp rate for alpha and scale; at 20 and 60 fps each frame closes about a third of the
	/// remaining gap.
	/// </summary>
	public float popupSpeed = 20;
	/// <summary>
	/// While a drag has not settled to within this many pixels of its target, items ignore hover
	/// and clicks.
	/// </summary>
	public float scrollThreshold = 5;
	/// <summary>
	/// Lerp rate for the scroll offset; 0 or less jumps straight to the target.
	/// </summary>
	public float scrollDamping = 5;
	public float scrollSpeed = 1;
	
	/// <summary>
	/// Popup menu item whose submenu is shown; non-null only while shown, and Update, OnGUI and
	/// UpdateRects do nothing without it.
	/// </summary>
	private PopupMenuItemStruct parent;
	private float currentAlpha = 1;
	private float currentScale = 1;
	private int currentItemCount = 0;
	private GUIFadingState fadingState = GUIFadingState.None;
	/// <summary>
	/// Set when a press starts over the menu; only then do drags move the list.
	/// </summary>
	private bool canScroll = false;
	/// <summary>
	/// True while a drag is still moving the list, which suspends item hover and clicks in
	/// GUIDrawItem.
	/// </summary>
	private bool isScrolling = false;
	private bool scrollable = false;
	/// <summary>
	/// Content height minus viewport height, never below 0; the upper bound for desiredY.
	/// </summary>
	private float scrollSize = 0;
	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// currentY is the smoothed scroll offset that is drawn and desiredY is the drag target it
	/// eases toward.
	/// </summary>
	private float currentY = 0;
	private float desiredY = 0;
	/// <summary>
	/// menuRect is the menu's area in GUI coordinates, scrollRect the viewport inside its padding,
	/// and itemsRect the full height of all visible items.
	/// </summary>
	private Rect menuRect = kConstants.NULLRECT;
	private Rect scrollRect = kConstants.NULLRECT;
	private Rect itemsRect = kConstants.NULLRECT;
	private Vector2 position = Vector2.zero;
	/// <summary>
	/// Pending switch to another parent, kept until the fade-out ends in Update.
	/// </summary>
	private bool isSwitching = false;
	private PopupMenuItemStruct switchToParent = null;
	/// <summary>
	/// Last seen maxItemCount, so Update can re-layout when the value changes at runtime.
	/// </summary>
	private int lastMaxItemCount = 5;
	/// <summary>
	/// Item under the left-button press; a click fires only when the release lands on the same
	/// item.
	/// </summary>
	private SubmenuItemStruct clickedItem = null;
	private SubmenuItemStruct itemUnder = null;
	/// <summary>
	/// Which side of the menu faces the popup menu; OnGUI scales around the edge that touches it.
	/// </summary>
	private SubmenuPivotAlign pivotAlign = SubmenuPivotAlign.Left;

	public override void Awake ()
	{
		// Starts equal so Update does not re-layout on the first frame.
		lastMaxItemCount = maxItemCount;
		
		// The submenu starts hidden until Show is called.
		SetEnabled(false);
	}

	public override void Update ()
	{
		if(parent != null) {
			StoreOldAxes();
			
			if(maxItemCount != lastMaxItemCount) {
				lastMaxItemCount = maxItemCount;
				
				UpdateRects();
			}

			// Mathf.Lerp clamps its factor to 1, so a long frame or a large popupSpeed reaches the
			// target in one step.
			if(fadingState != GUIFadingState.None) {
				switch(fadingState) {
					case GUIFadingState.FadingIn:
						currentAlpha = Mathf.Lerp(currentAlpha, 1, Time.deltaTime * popupSpeed);
						currentScale = Mathf.Lerp(currentScale, 1, Time.deltaTime * popupSpeed);
						
						// Lerping only approaches the target, so values within 0.02 snap to the
						// final ones and end the fade.
						if(currentAlpha > 0.98f && Mathf.Abs(1f - currentScale) < 0.02f) {
							fadingState = GUIFadingState.None;
							currentAlpha = 1;
							currentScale = 1;
						}
					break;
					
					case GUIFadingState.FadingOut:
						currentAlpha = Mathf.Lerp(currentAlpha, 0, Time.deltaTime * popupSpeed);
						currentScale = Mathf.Lerp(currentScale, popupScale, Time.deltaTime * popupSpeed);
						
						if(currentAlpha < 0.02f && Mathf.Abs(popupScale - currentScale) < 0.02f) {
							// Copied first because OnDisable, when it runs, clears isSwitching and
							// switchToParent.
							bool switching = isSwitching;
							PopupMenuItemStruct switchToParentTmp = switchToParent;
							// The fade-out only finishes here; Hide just starts it.
							HideImmediate();
							if(switching) Show(switchToParentTmp);
						}
					break;
				}
			}
			
			if(!scrollable) {
				desiredY = 0;
				currentY = 0;
			}
		
			// A drag is armed only by a fresh press over the menu while the scroll wheel is idle.
			if(!canScroll && Input.GetAxis("Mouse ScrollWheel") == 0 && Input.GetButtonDown("Fire1") && IsPositionOverMenu(Input.mousePosition)) {
				canScroll = true;
			}

			if(canScroll) {
				// Each frame the button is held over a scrollable menu, the vertical input
				// movement times scrollSpeed moves the target, and the popup menu's uptime timer
				// restarts.
				if(Input.GetButton("Fire1") && scrollable && IsPositionOverMenu(Input.mousePosition)) {
					desiredY += GetInputAxisY() * scrollSpeed;
					isScrolling = true;
					kService.popupMenu.ResetUptimeTimer();
				}
				
				// Within 1 pixel the offset snaps to the target rounded up; otherwise the target
				// is clamped to 0..scrollSize and the offset eases toward it.
				if(Mathf.Abs(currentY - desiredY) < 1)
					currentY = Mathf.Ceil(desiredY);
				else {
					desiredY = Mathf.Clamp(desiredY, 0, scrollSize);
					currentY = (scrollDamping <= 0) ? desiredY : Mathf.Lerp(currentY, desiredY, Time.deltaTime * scrollDamping);
				}

				scrollPosition.y = currentY;
				// Once the offset is within scrollThreshold of the target the drag counts as
				// settled, and items take hover and clicks again.
				if(isScrolling && Mathf.Abs(currentY - desiredY) < scrollThreshold) isScrolling = false;
			}
			
			StoreNewAxes();
		}
	}

	public override void Show (PopupMenuItemStruct _parent)
	{
		// While shown, a different parent fades this menu out and Update reopens it with the new
		// parent; the same parent does nothing.
		if(enabled) {
			if(_parent != parent) {
				switchToParent = _parent;
				isSwitching = true;
				Hide();
			}
		}
		else {
			parent = _parent;
			position = Vector2.zero;
			// A fresh show starts transparent at popupScale and fades in.
			currentAlpha = 0;
			currentScale = popupScale;
			fadingState = GUIFadingState.FadingIn;
			kService.popupMenu.ResetUptimeTimer();
	
			// Sizes are computed before enabling so that OnEnable, which reads itemsRect and
			// menuRect to preset the scroll offset, sees this parent's layout.
			UpdateRects();
			
			SetEnabled(true);
			
			kService.events.DoSubmenuShow(parent);
		}
	}

	public override void Hide ()
	{
		// Starts the fade-out; Update calls HideImmediate when it ends, and calling this while
		// hidden does nothing.
		if(enabled)
			fadingState = GUIFadingState.FadingOut;
	}

	public override void HideImmediate ()
	{
		// Raised before disabling because OnDisable nulls parent.
		kService.events.DoSubmenuHide(parent);
		
		SetEnabled(false);
	}

	/// <summary>
	/// Finds the parent through kService.popupMenu, then returns the first submenu item whose id
	/// matches per kUtils.StringsEqual, or null when either is missing.
	/// </summary>
	public override SubmenuItemStruct GetItem (string parentId, string id)
	{
		SubmenuItemStruct result = null;
		PopupMenuItemStruct _parent = kService.popupMenu.GetItem(parentId);
		
		if(_parent != null) {
			foreach(SubmenuItemStruct item in _parent.submenu) {
				if(kUtils.StringsEqual(id, item.id, true)) {
					result = item;
					break;
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Same lookup on JSON data: the parent's "submenu" entry is walked as key/value pairs and the
	/// first matching key's value is returned; no parent, no "submenu" key or any exception during
	/// the walk yields null.
	/// </summary>
	public override JsonData GetItemData (JsonData jsonData, string parentId, string id)
	{
		JsonData result = null;
		JsonData _parent = kService.popupMenu.GetItemData(jsonData, parentId);
		
		if(_parent != null && kJson.JsonContainsKey(_parent, "submenu")) {
			try {
				JsonData submenus = _parent["submenu"];
				foreach(KeyValuePair<string, JsonData> kvp in submenus) {
					JsonData submenu = kvp.Value;
					string key = kvp.Key;
					
					if(kUtils.StringsEqual(id, key, true)) {
						result = submenu;
						break;
					}
				}
			}
			catch(Exception) {}
		}
		
		return result;
	}

	public override void SetItemText (string parentId, string id, string text)
	{
		SubmenuItemStruct item = GetItem(parentId, id);
		if(item != null) item.SetText(text);
	}

	/// <summary>
	/// The getters below return an empty string or false when the item is not found.
	/// </summary>
	public override string GetItemText (string parentId, string id)
	{
		string result = string.Empty;
		SubmenuItemStruct item = GetItem(parentId, id);
		
		if(item != null)
			result = item.text;
			
		return result;
	}

	public override void SetItemAltText (string parentId, string id, string altText)
	{
		SubmenuItemStruct item = GetItem(parentId, id);
		if(item != null) item.SetAltText(altText);
	}

	public override string GetItemAltText (string parentId, string id)
	{
		string result = string.Empty;
		SubmenuItemStruct item = GetItem(parentId, id);
		
		if(item != null)
			result = item.altText;
			
		return result;
	}

	public override void SetItemVisible (string parentId, string id, bool visible)
	{
		SubmenuItemStruct item = GetItem(parentId, id);
		
		if(item != null) {
			item.SetVisible(visible);
			// A visibility change alters the visible row count, so the menu height and the scroll
			// range are recomputed.
			UpdateRects();
		}
	}
	
	public override bool GetItemVisible (string parentId, string id)
	{
		bool result = false;
		SubmenuItemStruct item = GetItem(parentId, id);
		
		if(item != null)
			result = item.visible;
			
		return result;
	}

	public override void SetItemState (string parentId, string id, bool state)
	{
		SubmenuItemStruct item = GetItem(parentId, id);
		if(item != null) item.SetState(state);
	}

	public override bool GetItemState (string parentId, string id)
	{
		bool result = false;
		SubmenuItemStruct item = GetItem(parentId, id);
		
		if(item != null)
			result = item.state;
			
		return result;
	}

	/// <summary>
	/// These resets touch only parents that report hasSubmenu, and do nothing for unknown ids.
	/// </summary>
	public override void ResetItemStates (string parentId)
	{
		PopupMenuItemStruct _parent = kService.popupMenu.GetItem(parentId);
		
		if(_parent != null && _parent.hasSubmenu) {
			foreach(SubmenuItemStruct item in _parent.submenu) {
				item.SetState(false);
			}
		}
	}

	public override void ResetIconLeftStates (string parentId)
	{
		PopupMenuItemStruct _parent = kService.popupMenu.GetItem(parentId);
		
		if(_parent != null && _parent.hasSubmenu) {
			foreach(SubmenuItemStruct item in _parent.submenu) {
				item.SetIconLeftState(false);
			}
		}
	}

	public override void ResetIconRightStates (string parentId)
	{
		PopupMenuItemStruct _parent = kService.popupMenu.GetItem(parentId);
		
		if(_parent != null && _parent.hasSubmenu) {
			foreach(SubmenuItemStruct item in _parent.submenu) {
				item.SetIconRightState(false);
			}
		}
	}
	
	public override PopupMenuItemStruct GetParent ()
	{
		return parent;
	}
	
	public override Vector2 GetPosition ()
	{
		return position;
	}

	public override Vector2 GetScrollPosition ()
	{
		return scrollPosition;
	}

	public override Rect GetRect ()
	{
		return menuRect;
	}

	public virtual SubmenuItemStruct GetItemUnder ()
	{
		return itemUnder;
	}

	/// <summary>
	/// Input.mousePosition is flipped with kUtils.ReverseY into the GUI coordinates menuRect uses;
	/// a hidden menu always reports false.
	/// </summary>
	public override bool IsMouseOverMenu ()
	{
		bool result = enabled;
		
		if(result) {
			result = menuRect.Contains(kUtils.ReverseY(Input.mousePosition));
		}
			
		return result;
	}

	public override bool IsTouchOverMenu ()
	{
		bool result = enabled;
		
		if(result) result = Input.touchCount > 0;
		// Only the last active touch is tested.
		if(result) result = menuRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
		
		return result;
	}

	public override void UpdateRects ()
	{
		if(parent != null) {
			// Order matters: the row cap feeds the menu size, and KeepOnScreen needs the final
			// width and height to place the menu.
			currentItemCount = CalcMaxItemCount();
			
			UpdateMenuRects();
			UpdateItemsRects();
			KeepOnScreen();
		}
	}

	/// <summary>
	/// Sorts the array from kData.languages in place by order, then returns the 1-based index of
	/// the current language, or 0 when it is absent; with duplicate ids the last match wins.
	/// </summary>
	public override int GetCurrentLanguagePositionInLanguages ()
	{
		int result = 0;
		int i;
		
		LanguageStruct[] languages = kData.languages;
		if(languages.Length > 0) kUtils.QuickSort(languages, 0, languages.Length - 1, LanguageItemCompareOrder);
		
		for(i = 0; i < languages.Length; i++)
			if(languages[i].id == k.data.languageId) result = i + 1;
		
		return result;
	}
	
	/// <summary>
	/// Returns -1, 0 or 1 by comparing the order fields.
	/// </summary>
	public static int LanguageItemCompareOrder(LanguageStruct i1, LanguageStruct i2)
	{
		int result = 0;
		
		if(i1.order < i2.order) result--;
		else if (i1.order > i2.order) result++;
		
		return result;
	}

	private int GetVisibleItemsCount ()
	{
		int result = 0;
		
		if(parent != null) {
			foreach(SubmenuItemStruct item in parent.submenu) {
				if(item.visible) result++;
			}
		}
		
		return result;
	}

	/// <summary>
	/// Puts the menu beside the popup menu's rect: to the right unless that overflows the right
	/// edge, to the left if the right side overflows or the left side fits and the layout is
	/// right-to-left; vertically it lines up with the parent item and is pushed up if it passes the
	/// bottom.
	/// </summary>
	private void KeepOnScreen ()
	{
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();
		
		if(parent != null && skin) {
			bool rtl = kService.data.IsRightToLeft();
			GUIStyle menuBoxStyle = skin.GetStyle("Popup Menu");
			Rect rect = kService.popupMenu.GetRect();
			// The popup menu's scroll offset, which shadows the field of the same name.
			Vector2 scrollPosition = kService.popupMenu.GetScrollPosition();
			
			float menuTotalWidth = rect.width + menuRect.width + menuBoxStyle.margin.left + menuBoxStyle.margin.right;
			
			// Example: popup at x 800, width 200, submenu width 180, margins 4 and 4 give 1188,
			// past a 1024-wide screen, so x becomes 800 - 180 + 4 = 624 and the menu opens to the
			// left.
			if((rect.x + menuTotalWidth) > (kScreen.rect.right - alignOffset.right)) {
				menuRect.x = rect.x - menuRect.width + menuBoxStyle.margin.left;
				pivotAlign = SubmenuPivotAlign.Left;
			}
			else if((rect.x - menuRect.width) < (kScreen.rect.left + alignOffset.left)) {
				menuRect.x = rect.x + rect.width + menuBoxStyle.margin.right;
				pivotAlign = SubmenuPivotAlign.Right;
			}
			else if(rtl) {
				menuRect.x = rect.x - menuRect.width + menuBoxStyle.margin.left;
				pivotAlign = SubmenuPivotAlign.Left;
			}
			else {
				menuRect.x = rect.x + rect.width + menuBoxStyle.margin.right;
				pivotAlign = SubmenuPivotAlign.Right;
			}
			
			float submenuY = 0;
			// Top of the parent item as it appears on screen, after subtracting the popup menu's
			// own scroll; before that item has a rect, the y already in menuRect is kept.
			if(parent != null && parent.rect != kConstants.NULLRECT) submenuY = rect.y + (parent.rect.y - scrollPosition.y);
			else submenuY = menuRect.y;

			// Only the bottom edge is clamped; the menu moves up until it ends alignOffset.bottom
			// above the screen bottom.
			if((submenuY + menuRect.height) > (kScreen.rect.bottom - alignOffset.bottom))
				menuRect.y = kScreen.rect.bottom - menuRect.height - alignOffset.bottom;
			else
				menuRect.y = submenuY;
			
			position = new Vector2(menuRect.x, menuRect.y);
		}
	}

	private void UpdateMenuRects ()
	{
		if(parent != null) {
			GUISkin skin = kService.skinManager.GetCurrentGUISkin();
			if(skin) {
				GUIStyle submenuStyle = skin.GetStyle("Submenu");
				
				GUIStyle itemStyle = skin.GetStyle("Submenu Item");
				GUIStyle separatorStyle = skin.GetStyle("Submenu Separator");
				
				int paddingHoriz = submenuStyle.padding.left + submenuStyle.padding.right;
				int paddingVert = submenuStyle.padding.top + submenuStyle.padding.bottom;
				
				int visibleItemsCount = GetVisibleItemsCount();
				// Rows shown are the smaller of the visible item count and the cap from
				// CalcMaxItemCount.
				int numItems = visibleItemsCount >= currentItemCount ? currentItemCount : visibleItemsCount;

				// Height counts separators only between rows; with 40-pixel items, 2-pixel
				// separators, 5 rows and 8+8 padding it is 200 + 8 + 16 = 224.
				menuRect = new Rect(position.x, position.y, itemStyle.fixedWidth + paddingHoriz, (itemStyle.fixedHeight * numItems) + (separatorStyle.fixedHeight * (numItems - 1)) + paddingVert);
				scrollRect = new Rect(submenuStyle.padding.left, submenuStyle.padding.top, menuRect.width - paddingHoriz, menuRect.height - paddingVert);
				// The content covers every visible item, so its excess over scrollRect is the
				// scroll range.
				itemsRect = new Rect(0, 0, itemStyle.fixedWidth, (itemStyle.fixedHeight * visibleItemsCount) + (separatorStyle.fixedHeight * (visibleItemsCount - 1)));
			}
		}
	}

	private void UpdateItemsRects ()
	{
		if(parent != null) {
			foreach(SubmenuItemStruct submenuItemStruct in parent.submenu) {
				// GUIDrawItem stores an item's rect only while it equals kConstants.NULLRECT, so
				// after this reset it records rects from the next layout.
				submenuItemStruct.ResetRect();
			}
		}
	}
	
	private int CalcMaxItemCount ()
	{
		int result = maxItemCount;

		if(maxItemCountFitsToScreen) {
			GUISkin skin = kService.skinManager.GetCurrentGUISkin();
			if(skin) {
				GUIStyle submenuStyle =  skin.GetStyle("Submenu");
				
				GUIStyle itemStyle = skin.GetStyle("Submenu Item");
				GUIStyle separatorStyle = skin.GetStyle("Submenu Separator");
				
				// Example: a 768-pixel screen with 16 pixels of padding leaves 752; with 40-pixel
				// items and 2-pixel separators, 752 / 42 floors to 17 rows.
				int availableHeight = (int)(kScreen.rect.height - (submenuStyle.padding.top + submenuStyle.padding.bottom));
				int itemHeight = (int)(itemStyle.fixedHeight + separatorStyle.fixedHeight);
				result = (int)Mathf.Floor(availableHeight / itemHeight);
				// With a positive maxItemCount the screen-based count is capped by it.
				if(maxItemCount > 0 && result > maxItemCount) result = maxItemCount;
				// With no cap and too many items, position.y is set to the screen bottom; when the
				// parent item has no rect yet, KeepOnScreen starts from this y and pins the menu's
				// bottom to the screen's.
				if(maxItemCount == 0 && result < GetVisibleItemsCount()) position.y = kScreen.rect.bottom;
			}
		}
		
		return result;
	}

	private bool IsPositionOverMenu (Vector2 position)
	{
		bool result = (parent != null);
		
		if(result) {
			result = menuRect.Contains(kUtils.ReverseY(position)); //Rect and GUI Position fixing: http://forum.unity3d.com/threads/mouse-position-inverted.163104/
		}
		
		return result;
	}

	public override void OnGUI ()
	{
		if(parent != null) {
			bool isRTL = kService.data.IsRightToLeft();
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_SUBMENU;
			
			Color color = GUI.color;
			color.a = currentAlpha;
			GUI.color = color;
			
			// Scaling pivots on the edge that faces the popup menu: the left edge when the menu
			// opens to the right, the right edge when it opens to the left.
			if(pivotAlign == SubmenuPivotAlign.Right)
				GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, new Vector2(menuRect.x, menuRect.y));
			else
				GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, new Vector2(menuRect.x + menuRect.width, menuRect.y));
			
			GUI.BeginGroup(menuRect, string.Empty, "Submenu");
				GUIDrawItems(isRTL, Event.current);
			GUI.EndGroup();
			
			// The shadows are drawn outside the group, in the same coordinates as menuRect.
			if(scrollable) GUIDrawScrollShadows(isRTL, Event.current);
			
			// Input events over the menu are consumed so GUI drawn after it does not also react to
			// them.
			if(Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && menuRect.Contains(Event.current.mousePosition)) Event.current.Use();
			
			color = GUI.color;
			color.a = 1;
			GUI.color = color;
		}
	}

	private void GUIDrawItems (bool isRTL, Event _event)
	{
		GUIStyle itemStyle = GUI.skin.GetStyle("Submenu Item");
		GUIStyle separatorStyle = GUI.skin.GetStyle("Submenu Separator");
		
		// Both scrollbar styles are GUIStyle.none; the offset comes from drags in Update, and the
		// returned value is written back.
		scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, itemsRect, GUIStyle.none, GUIStyle.none);
			int visibleItemsCount = 0;
			
			for(int i = 0; i < parent.submenu.Length; i++)
				if(parent.submenu[i].visible) {
					// Hidden items take no space; each visible row is item height plus separator
					// below, so with 40 and 2 the third visible row starts at 84.
					Rect itemRect = new Rect(0, (itemStyle.fixedHeight + separatorStyle.fixedHeight) * visibleItemsCount, itemStyle.fixedWidth, itemStyle.fixedHeight);
					
					GUIDrawItem(parent.submenu[i], itemRect, isRTL, _event);
					GUI.Box(new Rect(0, itemRect.y + itemRect.height, itemRect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
										
					visibleItemsCount++;
				}
		GUI.EndScrollView();

		scrollable = itemsRect.height > scrollRect.height;
		scrollSize = itemsRect.height - scrollRect.height;
		if(scrollSize < 0) scrollSize = 0;
		
		// A consumed event ends the drag, and also restarts the popup menu's uptime timer.
		if(canScroll) canScroll = scrollable && _event.type != EventType.Used;
		if(_event.type == EventType.Used) kService.popupMenu.ResetUptimeTimer();
		
		// When not dragging, both offsets follow the scroll view so the next drag starts from
		// where the list is.
		if(!canScroll) {
			desiredY = scrollPosition.y;
			currentY = scrollPosition.y;
		}
	}

	private void GUIDrawItem(SubmenuItemStruct item, Rect rect, bool isRTL, Event _event)
	{
		GUIStyle iconStyle = GUI.skin.GetStyle("Submenu Item Icon");
		int iconSizeDouble = (int)(iconStyle.fixedWidth * 2);
		int iconsWidth = 0;

		// Icon layout depends on the item type: two separate icons, one icon drawn at twice the
		// width, or a single icon; in right-to-left layout icons sit at the right end of the row.
		if(item.type == SubmenuItemType.DoubleIcon) {
			iconsWidth = iconSizeDouble + iconStyle.margin.left + iconStyle.margin.right;
			
			Rect iconLeftRect = new Rect(isRTL ? rect.width - iconStyle.margin.right - iconStyle.fixedWidth : iconStyle.margin.left, rect.y + ((rect.height - 2) / (iconStyle.fixedHeight / 2)) + (iconStyle.margin.top - iconStyle.margin.bottom), iconStyle.fixedWidth, iconStyle.fixedHeight);
			Rect iconRightRect = new Rect(isRTL ? rect.width - iconStyle.margin.right - iconSizeDouble : iconLeftRect.x + iconLeftRect.width, rect.y + ((rect.height - 2) / (iconStyle.fixedHeight / 2)) + (iconStyle.margin.top - iconStyle.margin.bottom), iconStyle.fixedWidth, iconStyle.fixedHeight);
			
			// The pair is drawn only when all four textures are set, each icon picking its texture
			// from its own state flag.
			if(item.iconLeftEnabled && item.iconLeftDisabled && item.iconRightEnabled && item.iconRightDisabled) {
				GUI.Box(iconLeftRect, item.iconLeftState ? item.iconLeftEnabled : item.iconLeftDisabled, iconStyle);
				GUI.Box(iconRightRect, item.iconRightState ? item.iconRightEnabled : item.iconRightDisabled, iconStyle);
			}
		}
		else if(item.type == SubmenuItemType.DoubleSizedIcon) {
			iconsWidth = iconSizeDouble + iconStyle.margin.left + iconStyle.margin.right;
			
			Rect iconLeftRect = new Rect(isRTL ? rect.width - iconStyle.margin.right - iconSizeDouble : iconStyle.margin.left, rect.y + ((rect.height - 2) / (iconStyle.fixedHeight / 2)) + (iconStyle.margin.top - iconStyle.margin.bottom), iconStyle.fixedWidth, iconStyle.fixedHeight);

			if(item.iconLeftEnabled && item.iconLeftDisabled) {
				int iconWidth = (int)iconStyle.fixedWidth;
				// GUIStyle objects belong to the shared skin, so the doubled width is put back
				// right after drawing, or every later icon would be drawn double width.
				iconStyle.fixedWidth = iconStyle.fixedWidth * 2;
				
				GUI.Box(iconLeftRect, item.state ? item.iconLeftEnabled : item.iconLeftDisabled, iconStyle);
				
				iconStyle.fixedWidth = iconWidth;
			}
		}
		else {
			iconsWidth = (int)(iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right);
			
			Rect iconLeftRect = new Rect(isRTL ? rect.width - iconStyle.margin.right - iconStyle.fixedWidth : iconStyle.margin.left, rect.y + ((rect.height - 2) / (iconStyle.fixedHeight / 2)) + (iconStyle.margin.top - iconStyle.margin.bottom), iconStyle.fixedWidth, iconStyle.fixedHeight);

			if(item.iconLeftEnabled && item.iconLeftDisabled)
				GUI.Box(iconLeftRect, item.state ? item.iconLeftEnabled : item.iconLeftDisabled, iconStyle);
		}
		
		// The rect is captured once after each reset; it is in the scroll view's content
		// coordinates, the same space as _event.mousePosition here.
		if(item.rect == kConstants.NULLRECT) item.SetRect(rect);

		GUIStyle labelStyle = GUI.skin.GetStyle("Submenu Item Label");
		int labelStartX = isRTL ? 0 : iconsWidth;
		Rect labelRect = new Rect(labelStartX, rect.y, rect.width - iconsWidth, rect.height);
		
		Color oldColor = labelStyle.normal.textColor;
		// An active item draws its label in the style's active color; both color and font size are
		// restored after the label because the style is shared.
		if(item.state) labelStyle.normal.textColor = labelStyle.active.textColor;
		
		int oldFontSize = labelStyle.fontSize;
		// Labels of Japanese, Chinese and Korean language items are enlarged by
		// kConstants.PM_FONT_PERCENT_JAPAN.
		if(item.data != null && item.data.GetType() == typeof(LanguageStruct)) {
			if((item.data as LanguageStruct).id == kConstants.LANGUAGE_JA || (item.data as LanguageStruct).id == kConstants.LANGUAGE_ZH || (item.data as LanguageStruct).id == kConstants.LANGUAGE_KO) 
				labelStyle.fontSize = (int)Mathf.Round(kUtils.IncreaseByPercent(labelStyle.fontSize, kConstants.PM_FONT_PERCENT_JAPAN));
		}

		GUI.Label(labelRect, item.text, labelStyle);

		labelStyle.normal.textColor = oldColor;
		labelStyle.fontSize = oldFontSize;

		if(item.rect != kConstants.NULLRECT && !isScrolling) {
			if(item.rect.Contains(_event.mousePosition)) {
				itemUnder = item;
				
				// A press is only recorded once kGlobals.sceneStarted is set; the click fires on
				// release over the same item.
				if(_event.type == EventType.MouseDown && _event.button == 0 && kGlobals.sceneStarted) {
					clickedItem = item;
				}
				else if(_event.type == EventType.MouseUp && _event.button == 0 && clickedItem == item) {
					DoMenuItemClick(item, _event.mousePosition);
					clickedItem = null;
				}
			}
		}
		else clickedItem = null;
	}

	private void GUIDrawScrollShadows (bool isRTL, Event _event)
	{
		GUIStyle bottom = GUI.skin.GetStyle("Popup Menu Shadow Bottom");
		GUIStyle top = GUI.skin.GetStyle("Popup Menu Shadow Top");
		GUIStyle item = GUI.skin.GetStyle("Submenu Item");
		
		float alpha = GUI.color.a;
		
		Color color = GUI.color;
		// The top shadow's alpha is currentAlpha scaled by kUtils.NormalizeMinMax of the scroll
		// offset over the first item height; the bottom one uses the inverse over the last item
		// height of the range.
		color.a = currentAlpha * kUtils.NormalizeMinMax(scrollPosition.y, 0, item.fixedHeight);
		GUI.color = color;
		GUI.Box(new Rect(menuRect.x, menuRect.y, menuRect.width, top.fixedHeight), string.Empty, top);
		
		color = GUI.color;
		color.a = currentAlpha * (1f - kUtils.NormalizeMinMax(scrollPosition.y, itemsRect.height - menuRect.height - item.fixedHeight, itemsRect.height - menuRect.height));
		GUI.color = color;
		GUI.Box(new Rect(menuRect.x, menuRect.y + menuRect.height - bottom.fixedHeight, menuRect.width, bottom.fixedHeight), string.Empty, bottom);
		
		color = GUI.color;
		color.a = alpha;
		GUI.color = color;
	}
	
	/// <summary>
	/// Works out which part of the row was clicked and raises DoSubmenuItemClick with it; a click
	/// that hits no part raises nothing.
	/// </summary>
	private void DoMenuItemClick (SubmenuItemStruct item, Vector2 position)
	{
		kService.popupMenu.ResetUptimeTimer();
		
		SubmenuItemRegion region = SubmenuItemRegion.None;
		bool isRTL = kService.data.IsRightToLeft();
		
		GUIStyle itemStyle = GUI.skin.GetStyle("Submenu Item");
		GUIStyle iconStyle = GUI.skin.GetStyle("Submenu Item Icon");
		
		int iconSizeDouble = (int)(iconStyle.fixedWidth * 2);
		int labelStartX = 0;

		if(item.type == SubmenuItemType.DoubleIcon) {
			labelStartX = iconSizeDouble + iconStyle.margin.left + iconStyle.margin.right;
			// Icon hit areas span the full row height and are widened by a margin toward the
			// label; in right-to-left layout the left icon sits at the right edge with the right
			// icon beside it, as GUIDrawItem draws them.
			Rect iconLeftRect = new Rect(isRTL ? item.rect.width - iconStyle.margin.right - iconStyle.fixedWidth : iconStyle.margin.left, item.rect.y, iconStyle.fixedWidth + (isRTL ? iconStyle.margin.left : 0), item.rect.height);
			Rect iconRightRect = new Rect(isRTL ? item.rect.width - iconStyle.margin.right - iconSizeDouble : iconLeftRect.x + iconLeftRect.width, item.rect.y, iconStyle.fixedWidth + (isRTL ? 0 : iconStyle.margin.right), item.rect.height);

			if(iconLeftRect.Contains(position)) region = SubmenuItemRegion.IconLeft; else if(iconRightRect.Contains(position)) region = SubmenuItemRegion.IconRight;
		}
		else if(item.type == SubmenuItemType.DoubleSizedIcon) {
			labelStartX = iconSizeDouble + iconStyle.margin.left + iconStyle.margin.right;
			Rect iconsRect = new Rect(isRTL ? item.rect.width - iconStyle.margin.right - iconSizeDouble : iconStyle.margin.left, item.rect.y, iconSizeDouble + (isRTL ? iconStyle.margin.left : iconStyle.margin.right), item.rect.height);
											
			if(iconsRect.Contains(position)) region = SubmenuItemRegion.Icon;
		}
		else {
			labelStartX = (int)(iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right);
			Rect iconLeftRect = new Rect(isRTL ? item.rect.width - iconStyle.margin.right - iconStyle.fixedWidth : iconStyle.margin.left, item.rect.y, iconStyle.fixedWidth + (isRTL ? iconStyle.margin.left : iconStyle.margin.right), item.rect.height);
						
			if(iconLeftRect.Contains(position)) region = SubmenuItemRegion.Icon;
		}
				
		if(region == SubmenuItemRegion.None) {
			// Whatever lies past the icon area is the label, mirrored to start at 0 in
			// right-to-left layout.
			Rect labelRect = new Rect(isRTL ? 0 : labelStartX, item.rect.y, item.rect.width - labelStartX, item.rect.height);
			
			if(labelRect.Contains(position)) region = SubmenuItemRegion.Label;
		}
		
		if(region != SubmenuItemRegion.None) kService.events.DoSubmenuItemClick(parent, item, region);
	}

	public override void OnEnable ()
	{
		GUIStyle itemStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Submenu Item");
		// Scrolls so the current language lands near the middle; example: language 4 of 10,
		// 418-pixel content, 224-pixel menu and 40-pixel items give 0.4 * 418 - 112 - 20 = 35.2.
		scrollPosition.y = GetCurrentLanguagePositionInLanguages() *1f / (kData.languages.Length *1f) * (itemsRect.height) - menuRect.height * 0.5f - itemStyle.fixedHeight * 0.5f;
	}

	public override void OnDisable ()
	{
		// Clears all per-show state; parent becoming null stops Update and OnGUI until the next
		// Show.
		canScroll = false;
		isScrolling = false;
		scrollable = false;
		desiredY = 0;
		currentY = 0;
		currentAlpha = 1;
		currentScale = 1;
		
		position = Vector2.zero;
		currentItemCount = 0;
		menuRect = kConstants.NULLRECT;
		scrollRect = kConstants.NULLRECT;
		itemsRect = kConstants.NULLRECT;
		fadingState = GUIFadingState.None;
		isSwitching = false;
		parent = null;
		switchToParent = null;
		clickedItem = null;
		itemUnder = null;
	}

	public override void Main() {}
}
