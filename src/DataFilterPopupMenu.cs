/*
 * Shows a fading, scrollable popup menu of data-filter toggles: a language entry followed by the
 * entries found under the "dataFilterPopupMenu" key of kData.dbinit, sorted by their order values.
 * Update consumes the initialize, show and hide trigger flags, runs the fade-in and fade-out
 * animations, the uptime auto-hide timer and the smoothed scroll, while OnGUI draws the items
 * inside a scroll view and turns a mouse-down and mouse-up on the same item into a state toggle
 * passed to filterManager.ApplyDataFilter. Initialize has to succeed, which needs the settings
 * page to be initialized, before any item exists. UpdateRects recomputes the layout whenever the
 * item count, item visibility, screen or skin changes, and the pointer, click and camera handlers
 * hide the menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The public initialize, show and hide flags act as one-shot triggers that Update reads once per
/// frame, so the same actions can be started without a direct call.
/// </summary>
[System.Serializable]
public class DataFilterPopupMenu : kGUIBase {
	
	//
	// VARIABLES
	//
	
	public PopupMenuItemStruct[] items = new PopupMenuItemStruct[0];
	
	/// <summary>
	/// Stays set until Initialize succeeds, so Update retries every frame while the settings page
	/// is not yet initialized.
	/// </summary>
	public bool initialize; // initialize the element
	/// <summary>
	/// Update shows the menu at the mouse position and clears the flag in the same frame.
	/// </summary>
	public bool show; // show the element
	public bool hide; // hide the element
	
	/// <summary>
	/// Started by Hide, even when the menu is already disabled, and again by HideImmediate.
	/// </summary>
	public TemplateEvent hideEvent;
	
	public Menu3DFilterManager filterManager;
	
	/// <summary>
	/// Update compares this with lastPopupMenuEnabled; switching it off hides the menu at once, and
	/// Show does nothing while it is false.
	/// </summary>
	public bool popupMenuEnabled = true;
	private bool lastPopupMenuEnabled = true;
	public RectSideOffset alignOffset = new RectSideOffset(0, 0, 0, 0); // extra space, needed to place the menu above the others
	/// <summary>
	/// With maxItemCountFitsToScreen on, 0 means the count is limited only by the screen height; a
	/// change is detected in Update and triggers UpdateRects.
	/// </summary>
	public int maxItemCount = 10; // the maximum number of items
	private int lastMaxItemCount = 5;
	public bool maxItemCountFitsToScreen = true; // pqssibly lower the maxItemCount, in case the screen can't fit all the menu items
	public float popupScale = 0.8f; // element scale, in case of fadin in/out
	public float popupSpeed = 20; // element animation speed, in case of fading in/out
	public float scrollThreshold = 5; // completion rate, after which the scroll animation is being stopped
	public float scrollDamping = 5; // element scroll speed
	public float scrollSpeed = 1; // how fast the element is being scrolled by the scrol wheel, if the fprmer's value is 0, the element jumps instead of scrolling smoothly
	/// <summary>
	/// Counted only while no fade runs; a value of 0 or less turns the auto-hide off.
	/// </summary>
	public float uptime = 5; // time before element is automatically hidden

	private float currentAlpha = 1; // current alpha, needed by animation
	private float currentScale = 1; // current scale, needed by animation
	private int currentItemCount; // the number of item shown

	private GUIFadingState fadingState = GUIFadingState.None; // current element fading state
	private bool canScroll; // scroll is possible only in one frame after mouse has been moved
	
	private bool isScrolling; // the scroll animation is in progress
	private bool scrollable; // scrolling is available
	private float scrollSize; // vertical size of the scrollable area
	private Vector2 scrollPosition = Vector2.zero; // scroll position
	private float currentY; // current scroll position, needed by animation
	private float desiredY; // desired scroll position, needed by animation
	
	/// <summary>
	/// menuRect is in GUI screen coordinates; scrollRect is relative to menuRect because it is used
	/// inside the group, and itemsRect holds all visible items, so it can be taller than
	/// scrollRect.
	/// </summary>
	private Rect menuRect = kConstants.NULLRECT; // size of the background box
	private Rect scrollRect = kConstants.NULLRECT; // size of the scrollable region
	private Rect itemsRect = kConstants.NULLRECT; // the size of the scrollable region's content
	
	/// <summary>
	/// Top-left corner of the menu; KeepOnScreen writes the clamped corner back here so later
	/// layout passes start from the visible spot.
	/// </summary>
	private Vector2 position = Vector2.zero; // item's position
	
	/// <summary>
	/// Only currentTime grows; ResetUptimeTimer zeroes both, so the elapsed time equals
	/// currentTime.
	/// </summary>
	private float currentTime;
	private float startTime;
	
	/// <summary>
	/// Set when Show is called while the menu is visible: the menu fades out and Update reopens it
	/// at switchToPosition once the fade ends.
	/// </summary>
	private bool isSwitching; // another menu in the same parent will be shown after current menu has been hidden
	private Vector2 switchToPosition = Vector2.zero; // position of the menu to be shown after current menu has been hidden
	
	// orders for sorting
	System.Comparison<object> CompareItemOrders = delegate(System.Object item1, System.Object item2) {
		return ((item1 as PopupMenuItemStruct).order >= (item2 as PopupMenuItemStruct).order ? ((item1 as PopupMenuItemStruct).order <= (item2 as PopupMenuItemStruct).order ? 0 : 1): -1);
	};
	System.Comparison<object> CompareSubmenuItemOrders = delegate(System.Object item1, System.Object item2) {
		return ((item1 as SubmenuItemStruct).order >= (item2 as SubmenuItemStruct).order ? ((item1 as SubmenuItemStruct).order <= (item2 as SubmenuItemStruct).order ? 0 : 1): -1);
	};
	
	/// <summary>
	/// A click only counts when the mouse-up lands on the same item that got the mouse-down;
	/// leaving the item rect or scrolling clears it.
	/// </summary>
	private PopupMenuItemStruct clickedItem; // the item that has been mouse-down'ed
	private PopupMenuItemStruct itemUnder; // the item beneath the mouse
	
	/// <summary>
	/// Reset at the start of every OnGUI, so at most one slider change is reported per OnGUI call.
	/// </summary>
	private bool guiChangeHandled = false; // SettingsMenu's bug, it triggers OnGUI with Change event for each label item

	private Texture2D toggleIconDisabled;
	private Texture2D toggleIconEnabled;
	
	private GUIStyle itemStyle;
	/// <summary>
	/// Widest visible label plus both icons, computed in UpdateTexts; the menu width is the larger
	/// of this and itemStyle.fixedWidth.
	/// </summary>
	private float maxItemWidth;

	/// <summary>
	/// Created as the first entry by CreateItemsArray and refreshed every frame from
	/// languageSettings by UpdateLanguageItem.
	/// </summary>
	public PopupMenuItemStruct languageItem;
	public SettingStruct languageSettings;
	
	//
	// METHODS
	//
	
	public override void Awake() {
		// Copying the inspector values here keeps the first Update from treating them as changes.
		lastMaxItemCount = maxItemCount;
		lastPopupMenuEnabled = popupMenuEnabled;
		
		SetEnabled(false);
	}
	
	public override void Update() {
		if (initialize) Initialize();
		
		// Runs before the initialized check, so the language entry follows its setting even before
		// the items are built.
		UpdateLanguageItem();
		
		if (show) {
			Show();
			show = false;
		} 
		
		if (hide) {
			Hide();
			hide = false;
		}
		
		if (initialized) {
			StoreOldAxes();
			
			// Changing maxItemCount at runtime resizes the menu on the next frame.
			if (maxItemCount != lastMaxItemCount) {
				lastMaxItemCount = maxItemCount;
				
				UpdateRects();
			}
			
			if (popupMenuEnabled != lastPopupMenuEnabled) {
				lastPopupMenuEnabled = popupMenuEnabled;
				
				kService.control.SetPopupMenuVisible(popupMenuEnabled, SenderType.Value);
				if (!popupMenuEnabled) HideImmediate();
			}
			
			// With uptime 5 and a 0.02 s frame time, the menu starts hiding after 250 frames of no
			// fading and no timer reset.
			if (uptime > 0 && fadingState == GUIFadingState.None) {
				currentTime += Time.deltaTime;
				if (currentTime - startTime >= uptime) Hide();
			}
			
			switch (fadingState) {
				case GUIFadingState.FadingIn: 
					// The lerp factor is deltaTime * popupSpeed; at 60 fps and speed 20 that is
					// about 0.33, so alpha goes 0, 0.33, 0.56 and passes 0.98 after about 10
					// frames, and the snap to exactly 1 ends the endless approach.
					currentAlpha = Mathf.Lerp(currentAlpha, 1, Time.deltaTime * popupSpeed);
					currentScale = Mathf.Lerp(currentScale, 1, Time.deltaTime * popupSpeed);
					if (currentAlpha > 0.98f && Mathf.Abs(1 - currentScale) < 0.02f) {
						fadingState = GUIFadingState.None;
						currentAlpha = currentScale = 1;
					}
				break;
				
				case GUIFadingState.FadingOut: 
					currentAlpha = Mathf.Lerp(currentAlpha, 0, Time.deltaTime * popupSpeed);
					currentScale = Mathf.Lerp(currentScale, popupScale, Time.deltaTime * popupSpeed);
					// The fade ends once alpha is nearly 0 and the scale is within 0.02 of
					// popupScale; only then is the menu actually disabled.
					if (currentAlpha < 0.02f && Mathf.Abs(popupScale - currentScale) < 0.02f) {
						// Copied before HideImmediate so they survive if disabling the menu runs
						// OnDisable, which clears both fields.
						bool isSwitchingBackup = isSwitching;
						Vector2 switchToPositionBackup = switchToPosition;
						HideImmediate();
						if (isSwitchingBackup) Show(switchToPositionBackup);
					}
				break;
			}
			
			if (!scrollable) {
				// A menu that cannot scroll is held at the top.
				desiredY = 0;
				currentY = 0;
			}
			
			if (canScroll) {
				// Within one pixel of the target the position snaps to it, using Ceil; otherwise
				// the target is clamped to 0..scrollSize and approached by damping.
				if (Mathf.Abs(currentY - desiredY) < 1) currentY = Mathf.Ceil(desiredY);
				else {
					desiredY = Mathf.Clamp(desiredY, 0, scrollSize);
					currentY = scrollDamping <= 0 ? desiredY : Mathf.Lerp(currentY, desiredY, Time.deltaTime * scrollDamping);
				}
				
				scrollPosition.y = currentY;
				// Hover and click handling in GUIDrawItem stay off until the scroll animation
				// comes within scrollThreshold pixels of its target.
				if (isScrolling && Mathf.Abs(currentY - desiredY) < scrollThreshold) isScrolling = false;
			}
			
			StoreNewAxes();
		}
	}
	
	public override void Initialize() {
		// base.Initialize runs every time, but the items are built only once and only after the
		// settings page is ready, because UpdateLanguageSettings reads its groups.
		base.Initialize();
		if (!initialized && k.settingsPage.IsInitialized()) {
			CreateItemsArray();
			
			initialized = true;
			initialize = false;
		}
	}
	
	public override void OnReady() {
		if (!initialized) Initialize();
		else initialize = false;
	}
	
	/// <summary>
	/// Input.mousePosition has its origin at the bottom left and GUI coordinates at the top left,
	/// so y is flipped: on a 1080-pixel screen a mouse y of 100 becomes 980.
	/// </summary>
	public override void Show() {
		Vector2 position = (Vector2)Input.mousePosition;
		position.y = Screen.height - position.y;
		Show(position);
	}
	
	/// <summary>
	/// When the menu is already visible this call turns into a switch: fade out, then reopen at the
	/// new position. Otherwise a fade-in starts from alpha 0 and popupScale, the timer resets and
	/// the layout is rebuilt before enabling.
	/// </summary>
	public override void Show(Vector2 _position) {
		if (!initialized) Initialize();
		
		if (popupMenuEnabled) {
			if (enabled) {
				switchToPosition = _position;
				isSwitching = true;
				Hide();
			} else {
				position = _position;
				
				currentAlpha = 0;
				currentScale = popupScale;
				fadingState = GUIFadingState.FadingIn;
				
				ResetUptimeTimer();
				
				UpdateRects();
				SetEnabled(true);
				
				// The custom event gets an argument array holding a single null element.
				kService.events.DoCustomEvent("OnDataFilterPopupMenuShow", new System.Object[1]);
			}
		}
	}
	
	/// <summary>
	/// Only starts the fade-out; Update disables the menu when the fade completes. The open submenu
	/// is hidden straight away.
	/// </summary>
	public override void Hide() {
		if (enabled) {
			fadingState = GUIFadingState.FadingOut;
			
			if (kService.submenu.enabled) kService.submenu.Hide();
		}

		if (hideEvent) hideEvent.StartEvent();
	}
	
	public override void HideImmediate() {
		// Disables the menu without a fade; used at the end of a fade-out, when popupMenuEnabled
		// is turned off and before a camera change.
		kService.submenu.HideImmediate();
		
		SetEnabled(false);
		
		kService.events.DoCustomEvent("OnDataFilterPopupMenuHide", new System.Object[1]);
		
		if (hideEvent) hideEvent.StartEvent();
	}
	
	/// <summary>
	/// Returns the first item whose id matches by kUtils.StringsEqual, or null; the id-based
	/// getters and setters below therefore return defaults or do nothing for unknown ids.
	/// </summary>
	public override PopupMenuItemStruct GetItem(string id) {
		PopupMenuItemStruct result = null;
		
		foreach(PopupMenuItemStruct item in items) {
			if (kUtils.StringsEqual(id, item.id, true)) {
				result = item;
				break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Looks up the entry under the given key inside the "dataFilterPopupMenu" object of the passed
	/// JSON; a missing key gives null, and any exception during the lookup is swallowed, also
	/// giving null.
	/// </summary>
	public override JsonData GetItemData(JsonData jsonData, string id) {
		JsonData result = null;
		
		if (kJson.JsonContainsKey(jsonData, "dataFilterPopupMenu")) {
			try {
				JsonData filterPopupMenu = jsonData["dataFilterPopupMenu"];
				
				foreach (KeyValuePair<string, JsonData> pair in filterPopupMenu) {
					JsonData itemJsonData = pair.Value;
					string itemId = pair.Key;
					
					if (kUtils.StringsEqual(id, itemId, true)) {
						result = itemJsonData;
						break;
					}
				}
			} catch (Exception) { }
		}
		
		return result;
	}
	
	public override void SetItemText(string id, string text) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) item.SetText(text);
	}
	
	public override string GetItemText(string id) {
		string result = String.Empty;
		
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) result = item.text;
		
		return result;
	}
	
	public override void SetItemAltText(string id, string altText) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) item.SetAltText(altText);
	}
	
	public override string GetItemAltText(string id) {
		string result = String.Empty;
		
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) result = item.altText;
		
		return result;
	}
	
	/// <summary>
	/// Visibility changes the number of rows, and with it the menu height, so the rects are
	/// rebuilt.
	/// </summary>
	public override void SetItemVisible(string id, bool visible) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) {
			item.SetVisible(visible);
			UpdateRects();
		}
	}
	
	public override bool GetItemVisible(string id) {
		bool result = false;
		
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) result = item.visible;
		
		return result;
	}
	
	public override void SetItemState(string id, bool state) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) item.SetState(state);
	}
	
	public override bool GetItemState(string id) {
		bool result = false;
		
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) result = item.state;
		
		return result;
	}
	
	/// <summary>
	/// Non-slider items ignore this setter and read as 0 in the getter.
	/// </summary>
	public override void SetItemSliderValue(string id, float value) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null && item.type == PopupMenuItemType.Slider) item.SetSliderValue(value);
	}
	
	public override float GetItemSliderValue(string id) {
		float result = 0;
		
		PopupMenuItemStruct item = GetItem(id);
		if (item != null && item.type == PopupMenuItemType.Slider) result = item.sliderValue;
		
		return result;
	}
	
	public override void SetItemIcon(string id, Texture2D texture, bool _state) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) item.SetIcon(texture, _state);
	}
	
	public override Texture2D GetItemIcon(string id, bool _state) {
		Texture2D result = null;
		
		PopupMenuItemStruct item = GetItem(id);
		// A true _state selects the enabled icon, a false one the disabled icon.
		if (item != null) result = !_state ? item.iconDisabled : item.iconEnabled;
		
		return result;
	}
	
	public override int GetVisibleItemsCount() {
		int result = 0;
		foreach (PopupMenuItemStruct item in items) if (item.visible) result++;
		return result;
	}
	
	public override Vector2 GetPosition() {
		return position;
	}
	
	public override Vector2 GetScrollPosition() {
		return scrollPosition;
	}
	
	public override Rect GetRect() {
		return menuRect;
	}
	
	public override PopupMenuItemStruct GetItemUnder() {
		return itemUnder;
	}
	
	public override bool IsMouseOverMenu() {
		// Returns false whenever the menu is disabled, whatever the rect holds.
		return enabled && menuRect.Contains(kUtils.ReverseY(Input.mousePosition));
	}
	
	public override bool IsTouchOverMenu() {
		// Only the most recent touch, index touchCount - 1, is tested.
		return enabled && Input.touchCount > 0 && menuRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
	}

	public override void ResetUptimeTimer() {
		startTime = 0;currentTime = 0; 
	}

	/// <summary>
	/// Recomputes maxItemWidth and reloads every text from kData.language.dbinit. Each width is
	/// label width plus two icon widths, for the toggle and the filter icon, plus icon margins and
	/// the submenu arrow: label 120, icons 24, margins 4 and 4, arrow 16 gives 192.
	/// </summary>
	public override void UpdateTexts() {
		maxItemWidth = 0;
		
		GUIStyle itemLabelStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Popup Menu Item Label");
		GUIStyle itemIconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Popup Menu Item Icon");
		GUIStyle itemSubmenuIconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Popup Menu Item Submenu Icon");
		
		foreach (PopupMenuItemStruct item in items) {
			JsonData itemJsonData = GetItemData(kData.language.dbinit, item.id);
			
			if (itemLabelStyle != null && item.visible && itemJsonData != null) maxItemWidth = Mathf.Max(maxItemWidth, 
																										itemLabelStyle.CalcSize(new GUIContent(kJson.JsonToString(itemJsonData["text"]))).x 
																										+ itemIconStyle.fixedWidth * 2 + itemIconStyle.margin.right + itemIconStyle.margin.left
																										+ (item.hasSubmenu ? itemSubmenuIconStyle.fixedWidth : 0));
			else Debug.Log("¿ dickbutt ?");
			
			// Items without language data show STRING_TRIPLE_DOTS for both text and alternate
			// text.
			if (itemJsonData != null) {
				item.SetText(kJson.JsonToString(itemJsonData["text"]));
				item.SetAltText(kJson.JsonToString(itemJsonData["altText"]));
			} else {
				item.SetText(kConstants.STRING_TRIPLE_DOTS);
				item.SetAltText(kConstants.STRING_TRIPLE_DOTS);
			}
			
			// The languages and texts submenus are skipped here; all other submenu entries get
			// their texts from kService.submenu.GetItemData.
			if (item.hasSubmenu &&
				!kUtils.StringsEqual(item.id, kConstants.SMI_ID_LANGUAGES, true) &&
				!kUtils.StringsEqual(item.id, kConstants.SMI_ID_TEXTS, true)
			   ) {
				foreach (SubmenuItemStruct submenuItem in item.submenu) {
					JsonData submenuItemJsonData = kService.submenu.GetItemData(kData.language.dbinit, item.id, submenuItem.id);
					
					if (submenuItemJsonData != null) {
						submenuItem.SetText(kJson.JsonToString(submenuItemJsonData["text"]));
						submenuItem.SetAltText(kJson.JsonToString(submenuItemJsonData["altText"]));
					} else {
						submenuItem.SetText(kConstants.STRING_TRIPLE_DOTS);
						submenuItem.SetAltText(kConstants.STRING_TRIPLE_DOTS);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// itemStyle is fetched and widened by 25 * skinSize on first use only; OnSkinChanged clears it
	/// so it is fetched again. The item count is computed first because UpdateMenuRects sizes the
	/// menu from it, and KeepOnScreen runs last on the finished rect.
	/// </summary>
	public override void UpdateRects() {
		if (itemStyle == null) {
			itemStyle = GUI.skin.GetStyle("Popup Menu Item");
			itemStyle.fixedWidth += 25.0f * kGlobals.skinSize;
		}
		
		currentItemCount = CalcMaxItemCount();

		UpdateMenuRects();
		UpdateItemsRects();
		KeepOnScreen();
	}
	
	/// <summary>
	/// The texts submenu gets default icons, the languages submenu uses each language's flag on
	/// both sides, and every other submenu reloads its own icons.
	/// </summary>
	public override void UpdateIcons() {
		foreach (PopupMenuItemStruct item in items) {
			item.ReloadIcons();
			
			if (item.hasSubmenu) {
				foreach (SubmenuItemStruct submenuItem in item.submenu) {
					if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_TEXTS, true)) submenuItem.SetDefaultIcons();
					else if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_LANGUAGES, true)) {
						LanguageStruct language = submenuItem.data as LanguageStruct;
						submenuItem.SetDefaultIcons();
						submenuItem.SetIconLeft(language.flags.icon, true);
						submenuItem.SetIconRight(language.flags.icon, true);
					} else submenuItem.ReloadIcons();
				}
			}
		}
	}
	
	void UpdateLanguageItem() {
		if (languageItem != null && languageSettings != null) {
			// The language entry is visible exactly while the menu is enabled.
			languageItem.visible = enabled;
			
			languageItem.text = languageSettings.text;
			languageItem.rawText = languageSettings.text;
			languageItem.iconEnabled = languageSettings.iconAdditional;
			languageItem.iconDisabled = languageSettings.iconAdditional;
		}
	}
	
	/// <summary>
	/// Scans the settings groups for "LanguagesGroup" and takes its entry whose id is "Languages_"
	/// followed by kGlobals.languageId; if none matches, languageSettings keeps its earlier value.
	/// </summary>
	void UpdateLanguageSettings() {
		// settings
		k.settingsPage.UpdateIcons();
		for (int i = 0; i < kSettingsPage.groups.Length; i++) {
			if (kSettingsPage.groups[i].id == "LanguagesGroup") {
				for (int j = 0; j < kSettingsPage.groups[i].settings.Length; j++) {
					if (kSettingsPage.groups[i].settings[j].id == "Languages_" + kGlobals.languageId) {
						// we found the language selection element
						languageSettings = kSettingsPage.groups[i].settings[j];
						break;
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Starts from an empty array, adds the language entry, then appends one item per JSON entry
	/// and builds its submenu. Sorting, icon loading and UpdateTexts happen only when the
	/// "dataFilterPopupMenu" key exists.
	/// </summary>
	void CreateItemsArray() {
		items = new PopupMenuItemStruct[0];
		
		// language
		languageItem = new PopupMenuItemStruct();
		languageItem.id = "Language";
		languageItem.type = PopupMenuItemType.Common;
		languageItem.visible = true;
		UpdateLanguageSettings();
		// AddArrays builds a new array holding both inputs, so the array is replaced on every
		// append.
		items = (PopupMenuItemStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(PopupMenuItemStruct), items, new PopupMenuItemStruct[] { languageItem });
		
		if (kJson.JsonContainsKey(kData.dbinit, "dataFilterPopupMenu")) {
			PopupMenuItemStruct item = null;
			JsonData popupMenu = kData.dbinit["dataFilterPopupMenu"];
			if (popupMenu != null) {
				foreach (KeyValuePair<string, JsonData> pair in popupMenu) {
					item = new PopupMenuItemStruct();
					item.JsonToObject(pair.Key, pair.Value);
					
					items = (PopupMenuItemStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(PopupMenuItemStruct), items, new PopupMenuItemStruct[] { item });
					
					CreateSubmenuArray(item, pair.Value);
				}
			}

			// The language entry is sorted together with the JSON items, so its place depends on
			// its order value.
			if (items.Length > 0) kUtils.SelectionSort(items, CompareItemOrders);
			
			for (int i = 0; i < items.Length; i++) {
				Texture2D filterIconEnabled = GetFilterIconById(items[i].id, true);
				Texture2D filterIconDisabled = GetFilterIconById(items[i].id, false);
				items[i].SetIcon(filterIconEnabled, true);
				items[i].SetIcon(filterIconDisabled, false);
			}
			
			UpdateTexts();
		}
	}
	
	/// <summary>
	/// Tries an asset named skin prefix + CB_IMAGE_PREFIX + " " + id + " Enabled" or " Disabled",
	/// then the same name with TB_IMAGE_PREFIX; returns null when neither loads.
	/// </summary>
	public override Texture2D GetFilterIconById(string id, bool _enabled) {
		Texture2D result = null;
		SkinStruct currentSkin = kSkinManager.skin;
		string path = currentSkin.prefix + kConstants.CB_IMAGE_PREFIX + " " + id + (_enabled ? " Enabled" : " Disabled");
		
		if (currentSkin != null) {
			result = k.skinManager.LoadAsset(path, typeof(Texture2D)) as Texture2D;
			if (result) return result;
			
			path = currentSkin.prefix + kConstants.TB_IMAGE_PREFIX + " " + id + (_enabled ? " Enabled" : " Disabled");
			result = k.skinManager.LoadAsset(path, typeof(Texture2D)) as Texture2D;
			return result;
		} else return result;
	}
	
	/// <summary>
	/// Slider items never get submenu entries; hasSubmenu is set only when at least one entry was
	/// read, and the entries are then sorted by order.
	/// </summary>
	void CreateSubmenuArray(PopupMenuItemStruct item, JsonData itemJsonData) {
		item.submenu = new SubmenuItemStruct[0];
		
		if (kJson.JsonContainsKey(itemJsonData, "submenu") && item.type != PopupMenuItemType.Slider) {
			JsonData submenu = itemJsonData["submenu"];
			if (submenu != null) {
				foreach (KeyValuePair<string, JsonData> pair in submenu) {
					SubmenuItemStruct submenuItem = new SubmenuItemStruct();
					submenuItem.JsonToObject(pair.Key, pair.Value);
					// Each submenu entry keeps a reference to its parent item.
					submenuItem.parent = item;
					
					item.submenu = (SubmenuItemStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SubmenuItemStruct), item.submenu, new SubmenuItemStruct[] { submenuItem });
				}
			}
		}
		
		if (item.submenu.Length > 0) {
			item.hasSubmenu = true;
			kUtils.SelectionSort(item.submenu, CompareSubmenuItemOrders);
		}
	}
	
	/// <summary>
	/// Clamps the menu inside the screen minus alignOffset, horizontally and vertically. With a
	/// right edge of 1920, no offset, x 1800 and width 200, x becomes 1720. The left and top checks
	/// come first, so a menu wider or taller than the space is aligned to the left or top.
	/// </summary>
	void KeepOnScreen() {
		if (menuRect.x < kScreen.rect.left + alignOffset.left) menuRect.x = kScreen.rect.left + alignOffset.left;
		else if (menuRect.x + menuRect.width > kScreen.rect.right - alignOffset.right) menuRect.x = kScreen.rect.right - alignOffset.right - menuRect.width;
		if (menuRect.y < kScreen.rect.top + alignOffset.top) menuRect.y = kScreen.rect.top + alignOffset.top;
		else if (menuRect.y + menuRect.height > kScreen.rect.bottom - alignOffset.bottom) menuRect.y = kScreen.rect.bottom - alignOffset.bottom - menuRect.height;
	
		position = new Vector2(menuRect.x, menuRect.y);
	}

	void UpdateMenuRects() {
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if(currentSkin) {
			GUIStyle menuStyle = currentSkin.GetStyle("Popup Menu");
			GUIStyle separatorStyle = currentSkin.GetStyle("Popup Menu Separator");
			
			int horizontalOffset = menuStyle.padding.left + menuStyle.padding.right;
			int verticalOffset = menuStyle.padding.top + menuStyle.padding.bottom;
			
			int visibleItemsCount = GetVisibleItemsCount();
			
			// The menu shows at most currentItemCount rows; the rest are reached by scrolling.
			int size = visibleItemsCount >= currentItemCount ? currentItemCount : visibleItemsCount;
			
			// Height is rows × item height, plus separators between rows, plus padding: 10 rows of
			// 30 with 2-pixel separators and 8+8 padding give 300 + 18 + 16 = 334.
			menuRect = new Rect(position.x, position.y, Mathf.Max(itemStyle.fixedWidth, maxItemWidth) + horizontalOffset, itemStyle.fixedHeight * size + separatorStyle.fixedHeight * (size - 1) + verticalOffset);
			scrollRect = new Rect(menuStyle.padding.left, menuStyle.padding.top, menuRect.width - horizontalOffset, menuRect.height - verticalOffset);
			// Content covers every visible item, so 12 items of the example give 360 + 22 = 382;
			// against the 318-pixel scrollRect that leaves a scrollSize of 64.
			itemsRect = new Rect(0, 0, Mathf.Max(itemStyle.fixedWidth, maxItemWidth), itemStyle.fixedHeight * visibleItemsCount + separatorStyle.fixedHeight * (visibleItemsCount - 1));
		}
	}
	
	void UpdateItemsRects() {
		foreach (PopupMenuItemStruct item in items) item.ResetRect();
	}
	
	/// <summary>
	/// Fits as many rows as the screen height minus padding and alignOffset allows: 1080 - 16 =
	/// 1064, divided by 30 + 2 per row, gives 33, then capped by a positive maxItemCount. Without a
	/// current skin, or with maxItemCountFitsToScreen off, maxItemCount is returned as is.
	/// </summary>
	int CalcMaxItemCount() {
		int result = maxItemCount;
		
		if (maxItemCountFitsToScreen) {
			GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
			if (currentSkin) {
				GUIStyle popupStyle = currentSkin.GetStyle("Popup Menu");
				GUIStyle separatorStyle = currentSkin.GetStyle("Popup Menu Separator");
				
				int screenHeight = kScreen.rect.height - (popupStyle.padding.top + popupStyle.padding.bottom) - (alignOffset.top + alignOffset.bottom);
				int itemFullHeight = (int)(itemStyle.fixedHeight + separatorStyle.fixedHeight);
				result = (int)Mathf.Floor(screenHeight / itemFullHeight);
				if (maxItemCount > 0 && result > maxItemCount) result = maxItemCount;
				// When the count is uncapped and the visible items still don't fit, y is moved to
				// the screen bottom so KeepOnScreen pulls the menu up against the lower edge.
				if (maxItemCount == 0 && result < GetVisibleItemsCount()) position.y = kScreen.rect.bottom;
			}
		}
		
		return result;
	}
	
	bool IsPositionOverMenu(Vector2 _position) {
		return menuRect.Contains(kUtils.ReverseY(_position));
	}
	
	//
	// GUI METHODS
	//
	
	public override void OnGUI() {
		if (initialized) {
			// Reset every OnGUI call so the slider change check in GUIDrawItem fires once per
			// call.
			guiChangeHandled = false; // if not, SettingsMenu IGUIEventBehaviour 's Change event will be thriggered for each label visible in settings page (SettingsMenu's bug)

			bool isRTL = kService.data.IsRightToLeft();
			
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_POPUPMENU;
			
			float backupAlpha = currentAlpha;
			Color tempColor = GUI.color;
			// The fade alpha is applied through GUI.color, keeping the current tint.
			GUI.color = tempColor = new Color(tempColor.r, tempColor.g, tempColor.b, currentAlpha = backupAlpha);
			
			// The fade scale is applied around the menu's centre.
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, new Vector2(menuRect.x + menuRect.width / 2, menuRect.y + menuRect.height / 2));
			
			GUI.BeginGroup(menuRect, String.Empty, @"Submenu");
			GUIDrawItems(isRTL, Event.current);
			GUI.EndGroup();
			
			if (scrollable) {
				GUIDrawScrollShadows(isRTL, Event.current);
			}

			// Input events other than layout and repaint that fall on the menu are consumed so
			// controls drawn later don't also react to them.
			if(Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
				if(menuRect.Contains(Event.current.mousePosition)) Event.current.Use();
			}

			// GUI.color alpha goes back to 1 so later GUI code is not faded.
			float backupInitialAlpha = 1;
			Color tempInitialColor = GUI.color;
			GUI.color = tempInitialColor = new Color(tempInitialColor.r, tempInitialColor.g, tempInitialColor.b, backupInitialAlpha);
		}
	}
	
	/// <summary>
	/// The top shadow's alpha is scaled by kUtils.NormalizeMinMax of the scroll position over the
	/// first item height, and the bottom shadow's by its complement over the last item height
	/// before the end; both also follow the fade alpha.
	/// </summary>
	void GUIDrawScrollShadows(bool isRTL, Event @event) {
		GUIStyle bottomStyle = GUI.skin.GetStyle("Popup Menu Shadow Bottom");
		GUIStyle topStyle = GUI.skin.GetStyle("Popup Menu Shadow Top");
		
		float backupAlpha = GUI.color.a;
		
		float alpha = currentAlpha * kUtils.NormalizeMinMax(scrollPosition.y, 0, itemStyle.fixedHeight);
		Color tempColor = GUI.color;
		GUI.color = tempColor = new Color(tempColor.r, tempColor.g, tempColor.b, alpha);
		GUI.Box(new Rect(menuRect.x, menuRect.y, menuRect.width, topStyle.fixedHeight), String.Empty, topStyle);
		
		alpha = currentAlpha * (1 - kUtils.NormalizeMinMax(scrollPosition.y, itemsRect.height - menuRect.height - itemStyle.fixedHeight, itemsRect.height - menuRect.height));
		tempColor = GUI.color;
		GUI.color = tempColor = new Color(tempColor.r, tempColor.g, tempColor.b, alpha);
		GUI.Box(new Rect(menuRect.x, menuRect.y + menuRect.height - bottomStyle.fixedHeight, menuRect.width, bottomStyle.fixedHeight), String.Empty, bottomStyle);
		
		tempColor = GUI.color;
		GUI.color = tempColor = new Color(tempColor.r, tempColor.g, tempColor.b, backupAlpha);
	}
	
	/// <summary>
	/// Visible items are stacked at (item height + separator height) × their visible index: with 30
	/// and 2, the third visible item starts at y 64. Hidden items take no space.
	/// </summary>
	void GUIDrawItems(bool isRTL, Event @event) {
		GUIStyle separatorStyle = GUI.skin.GetStyle("Popup Menu Separator");
		
		scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, itemsRect, GUIStyle.none, GUIStyle.none);
		int visibleItemsCount = 0;
		
		for (int i = 0; i < items.Length; i++) if (items[i].visible) {
			Rect itemRect = new Rect(0, (itemStyle.fixedHeight + separatorStyle.fixedHeight) * visibleItemsCount, Mathf.Max(itemStyle.fixedWidth, maxItemWidth), itemStyle.fixedHeight);
			GUIDrawItem(items[i], itemRect, isRTL, @event);
			GUI.Box(new Rect(0, itemRect.y + itemRect.height, itemRect.width, separatorStyle.fixedHeight), String.Empty, separatorStyle);
			
			visibleItemsCount++;
		}
		
		GUI.EndScrollView();

		// scrollable and scrollSize are refreshed after every draw; scrollSize never goes below 0.
		scrollable = itemsRect.height > scrollRect.height;
		scrollSize = itemsRect.height - scrollRect.height;
		if (scrollSize < 0) scrollSize = 0;

		if (canScroll) canScroll = scrollable && @event.type != EventType.ScrollWheel;
		
		// Scrolling with the wheel closes an open submenu, since its anchor item moves.
		if (scrollable && @event.type == EventType.ScrollWheel)
		{
			if (kService.submenu.enabled) kService.submenu.Hide();
			ResetUptimeTimer();
		}

		if (@event.type == EventType.ScrollWheel) ResetUptimeTimer();
		// While no smooth scroll runs, the animation targets follow the scroll view's own position
		// so Update doesn't pull it back.
		if (!canScroll) {
			desiredY = scrollPosition.y;
			currentY = scrollPosition.y;
		}
	}
	
	/// <summary>
	/// Draws one row and handles its hover and click. Inside the scroll view, rect and the event's
	/// mouse position are both in content coordinates, so item.rect can be tested against the mouse
	/// directly.
	/// </summary>
	void GUIDrawItem(PopupMenuItemStruct item, Rect rect, bool isRTL, Event @event) {
		GUIStyle toggleStyle = GUI.skin.GetStyle("Settings Toggle Icon");
		
		GUIStyle iconStyle = GUI.skin.GetStyle("Popup Menu Item Icon");
		GUIStyle submenuIconStyle = GUI.skin.GetStyle("Popup Menu Item Submenu Icon");
		
		Rect iconRectToggle = new Rect(isRTL ? rect.width - iconStyle.margin.right - iconStyle.fixedWidth : iconStyle.margin.left,  
									   rect.y + (rect.height - 2) / (iconStyle.fixedHeight / 2) + (iconStyle.margin.top - iconStyle.margin.bottom),
									   iconStyle.fixedWidth,
									   iconStyle.fixedHeight);
		
		Rect iconRect = new Rect(isRTL ? rect.width - iconStyle.margin.right - iconStyle.fixedWidth - iconRectToggle.width : iconStyle.margin.left + iconRectToggle.width,  
								 rect.y + (rect.height - 2) / (iconStyle.fixedHeight / 2) + (iconStyle.margin.top - iconStyle.margin.bottom),
								 iconStyle.fixedWidth,
								 iconStyle.fixedHeight);
		
		int iconMaxSize = (int)(iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right + iconRectToggle.width);
		
		// Icons are drawn only when both states of a pair exist; the filter icon always uses its
		// disabled image, while the toggle icon shows the state.
		if ((item.iconEnabled && item.iconDisabled) || (item.iconEnabledRTL && item.iconDisabledRTL)) {
			Texture2D iconDisabled = isRTL && item.iconDisabledRTL != null ? item.iconDisabledRTL : item.iconDisabled;

			GUI.Box(iconRect, iconDisabled, iconStyle);
			GUI.Box(iconRectToggle, !item.state ? toggleIconDisabled : toggleIconEnabled, toggleStyle);
		}
			
		// The rect is stored on first draw; UpdateItemsRects clears it through ResetRect so it is
		// taken again after a layout change.
		if (item.rect == kConstants.NULLRECT) item.SetRect(rect);
		
		switch(item.type) {
			case PopupMenuItemType.Common: 
				GUIStyle itemStyle = GUI.skin.GetStyle("Popup Menu Item Label");
				Rect itemRect = new Rect(isRTL ? 0 : iconMaxSize, rect.y, rect.width - iconMaxSize, rect.height);
				if (item.hasSubmenu) itemRect.width -= submenuIconStyle.fixedWidth;
				
				// The label style is shared skin data, so its text colour and font size are
				// restored after drawing; an active item uses the active text colour.
				Color backupTextColor = itemStyle.normal.textColor;
				if (item.state) itemStyle.normal.textColor = itemStyle.active.textColor;
				int backupFontSize = itemStyle.fontSize;
				
				GUI.Label(itemRect, item.text, itemStyle);
				
				itemStyle.normal.textColor = backupTextColor;
				itemStyle.fontSize = backupFontSize;
				
				if (item.hasSubmenu) {
					int submenuIconY = (int)(rect.y + rect.height / 2 - submenuIconStyle.fixedHeight / 2);
					Rect submenuIconRect = new Rect(isRTL ? 0 : rect.width - submenuIconStyle.fixedWidth, submenuIconY, submenuIconStyle.fixedWidth, submenuIconStyle.fixedHeight);
					GUI.Box(submenuIconRect, String.Empty, submenuIconStyle);
				}
			break;
			
			case PopupMenuItemType.Slider: 
				GUIStyle itemStyleSlider = GUI.skin.GetStyle("Popup Menu Item Slider");
				GUIStyle itemStyleSliderThumb = GUI.skin.GetStyle("Popup Menu Item Slider Thumb");

				Rect sliderRect = new Rect(isRTL ?  0 + itemStyleSlider.margin.left : iconMaxSize + itemStyleSlider.margin.left, 
										   rect.y + (rect.height / 2 - itemStyleSlider.fixedHeight / 2), 
										   rect.width - iconMaxSize - (itemStyleSlider.margin.left + itemStyleSlider.margin.right), 
										   itemStyleSlider.fixedHeight
										   );
				item.sliderValue = GUI.HorizontalSlider(sliderRect, item.sliderValue, item.sliderMin, item.sliderMax, itemStyleSlider, itemStyleSliderThumb);
				// GUI.changed flags the slider edit; the value is reported through
				// DoMenuItemChange.
				if (!guiChangeHandled && GUI.changed) {
					DoMenuItemChange(item, item.sliderValue);
					guiChangeHandled = true;
				}
			break;
		}
		
		if (item.rect != kConstants.NULLRECT && !isScrolling) {
			if (item.rect.Contains(@event.mousePosition)) {
				itemUnder = item;
				// Mouse-down with the left button is recorded only once kGlobals.sceneStarted is
				// true; the matching mouse-up on the same item fires the click.
				if (@event.type == EventType.MouseDown && @event.button == 0 && kGlobals.sceneStarted) clickedItem = item;
				else if (@event.type == EventType.MouseUp && @event.button == 0 && clickedItem == item) {
					DoMenuItemClick(item, @event.mousePosition);
					clickedItem = null;
				}
			}
		} else clickedItem = null;
	}
	
	/// <summary>
	/// Splits the item rect into icon, submenu arrow and label regions, mirrored for right-to-left.
	/// A hit in any region flips the item state and passes the new state to
	/// filterManager.ApplyDataFilter. For sliders only the icon region counts, and without a
	/// filterManager nothing changes.
	/// </summary>
	void DoMenuItemClick(PopupMenuItemStruct item, Vector2 _position) {
		if (kService.submenu.enabled && kService.submenu.GetParent() != item) kService.submenu.Hide();
		
		ResetUptimeTimer();

		PopupMenuItemRegion region = PopupMenuItemRegion.None;
		bool isRTL = kService.data.IsRightToLeft();
		GUIStyle itemIconStyle = GUI.skin.GetStyle("Popup Menu Item Icon");
		int iconMaxWigth = (int)(itemIconStyle.fixedWidth + itemIconStyle.margin.left + itemIconStyle.margin.right);
		
		Rect icon = new Rect(isRTL ? item.rect.width - itemIconStyle.margin.right - itemIconStyle.fixedHeight : itemIconStyle.margin.left, item.rect.y, 
							 itemIconStyle.fixedWidth + (isRTL ? itemIconStyle.margin.left : itemIconStyle.margin.right), 
							 item.rect.height
							 );
		
		Rect text = new Rect(!isRTL ? iconMaxWigth : 0, item.rect.y, 
							 item.rect.width - iconMaxWigth + (isRTL ? itemIconStyle.margin.left : 0),
							 item.rect.height
							 );
		
		
		Rect submenuIcon = new Rect(!isRTL ? item.rect.width - kConstants.PM_SUBMENU_CLICK_WIDTH : 0, item.rect.y, 
									kConstants.PM_SUBMENU_CLICK_WIDTH, 
									item.rect.height
									);
		
		// The icon region is tested first, so a click where regions overlap counts as an icon
		// click.
		if (icon.Contains(_position)) region = PopupMenuItemRegion.Icon;
		else if (item.hasSubmenu && item.type == PopupMenuItemType.Common && submenuIcon.Contains(_position)) region = PopupMenuItemRegion.SubmenuIcon;
		else if (item.type == PopupMenuItemType.Common && text.Contains(_position)) region = PopupMenuItemRegion.Label;
		
		if (region != PopupMenuItemRegion.None && filterManager) {
			SetItemState(item.id, !item.state);
			filterManager.ApplyDataFilter(item.id, item.state);
		}
	}
	
	void DoMenuItemChange(PopupMenuItemStruct item, float value) {
		if (kService.submenu.enabled && kService.submenu.GetParent() != item) kService.submenu.Hide();
		
		ResetUptimeTimer();
		
		// Only slider items raise the change event, carrying the item and its new value.
		if (item.type == PopupMenuItemType.Slider) kService.events.DoCustomEvent("OnDataFilterPopupMenuItemChange", new System.Object[] { item, value });
	}

	/// <summary>
	/// Clears all transient display, scroll and click state so the next Show starts from a fresh
	/// layout.
	/// </summary>
	public override void OnDisable() {
		ResetUptimeTimer();
		
		canScroll = false;
		isScrolling = false;
		scrollable = false;
		desiredY = 0;
		currentY = 0;
		
		scrollPosition = Vector2.zero;
		currentAlpha = currentScale = 1;
		position = Vector2.zero;
		currentItemCount = 0;
		
		menuRect = scrollRect = itemsRect = kConstants.NULLRECT;
		
		fadingState = GUIFadingState.None;
		isSwitching = false;
		switchToPosition = Vector2.zero;
		clickedItem = null;
		itemUnder = null;
	}
	
	/// <summary>
	/// The submenu's rects are rebuilt together with this menu's, but only while this menu is
	/// visible.
	/// </summary>
	public override void OnScreenResize(System.Object[] @params) {
		if (initialized && enabled) {
			UpdateRects();
			kService.submenu.UpdateRects();
		}
	}

	public override void OnScreenOrientationChanged(System.Object[] @params) {
		if (initialized && enabled) {
			UpdateRects();
			kService.submenu.UpdateRects();
		}
	}
	
	/// <summary>
	/// Refreshes texts and widths, then looks up the settings entry for the new language id.
	/// </summary>
	public override void OnLanguageChanged(System.Object[] @params) {
		UpdateTexts();
		UpdateLanguageSettings();
	}
	
	/// <summary>
	/// Reloads filter and toggle icons from the new skin, and drops the cached itemStyle so
	/// UpdateRects fetches it again.
	/// </summary>
	public override void OnSkinChanged(System.Object[] @params) {
		for (int i = 0; i < items.Length; i++) {
			Texture2D filterIconEnabled = GetFilterIconById(items[i].id, true);
			Texture2D filterIconDisabled = GetFilterIconById(items[i].id, false);
			items[i].SetIcon(filterIconEnabled, true);
			items[i].SetIcon(filterIconDisabled, false);
		}
		
		string path = kSkinManager.skin.prefix + kConstants.SETTING_TOGGLE_IMAGE_PREFIX;
		toggleIconDisabled = k.skinManager.LoadAsset(path + " " + kConstants.DISABLED, typeof(Texture2D)) as Texture2D;
		toggleIconEnabled = k.skinManager.LoadAsset(path + " " + kConstants.ENABLED, typeof(Texture2D)) as Texture2D;
		
		itemStyle = null;
	}
	
	public override void OnBeforeCameraChange(System.Object[] @params) {
		if (initialized && enabled) HideImmediate();
	}
	
	public override void OnLongClicked(System.Object[] @params) {
		Hide();
	}

	public override void OnRightClicked (System.Object[] @params) {
		Hide();
	}

	/// <summary>
	/// Ignored while fading. A click elsewhere hides the menu, except a right click, one over this
	/// menu or the submenu, or one inside the DataFilter control icon's rect.
	/// </summary>
	public override void OnClickedAnywhere(System.Object[] @params) {
		if (initialized && enabled && fadingState == GUIFadingState.None) {
			ClickedButton clickedButton = (ClickedButton)@params[1];
			
			Rect rect = k.controlIcons.GetIcon("DataFilter").rect;
			bool isSelf = rect != null && Input.mousePosition.x >= rect.x && Input.mousePosition.x <= rect.x + rect.width && Input.mousePosition.y >= rect.y && Input.mousePosition.y <= rect.y + rect.height;
			
			if (!IsMouseOverMenu() && !k.submenu.IsMouseOverMenu() && clickedButton != ClickedButton.Right && !isSelf) Hide();
		}
	}
	
	/// <summary>
	/// Moving the pointer off both this menu and the submenu hides it, but only outside of fades.
	/// </summary>
	public override void OnPointerMoved(System.Object[] @params) {
		if (initialized && enabled && fadingState == GUIFadingState.None) {
			if (!IsMouseOverMenu() && !k.submenu.IsMouseOverMenu()) Hide();
		}
	}
}
