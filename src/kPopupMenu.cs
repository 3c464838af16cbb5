using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using Boo.Lang.Runtime;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/PopupMenu")]
public class kPopupMenu : kGUIBase {

	/// <summary>
	/// Whether the popup menu is enabled.
	/// </summary>
	public bool popupMenuEnabled = true;

	/// <summary>
	/// Whether the popup menu appears when right mouse button is clicked.
	/// </summary>
	public bool popupOnRightClick = true;

	/// <summary>
	/// Whether the popup menu appears when mouse left button is hold for a while.
	/// </summary>
	public bool popupOnLongClick = true;

	/// <summary>
	/// Additional menu offset to align the menu on screen.
	/// </summary>
	public RectSideOffset alignOffset = new RectSideOffset(0, 0, 0, 0);

	/// <summary>
	/// Maximum items shown at a time, after which the menu becomes scrollable.
	/// </summary>
	public int maxItemCount = 10;

	/// <summary>
	/// Whether the popup menu's maximum item count should be autoupdated, so it always fits to screen.
	/// </summary>
	public bool maxItemCountFitsToScreen = true;

	/// <summary>
	/// The popup menu's scale when fading in.
	/// </summary>
	public float popupScale = 0.8f;

	/// <summary>
	/// The popup menu's fading speed.
	/// </summary>
	public float popupSpeed = 20f;

	/// <summary>
	/// Minimum threshold that must be exceeded in order for the popup menu to start scrolling.
	/// </summary>
	public float scrollThreshold = 5f;

	/// <summary>
	/// Scrolling damping factor. (Set between 1-10 for a smooth scrolling, or set to 0 for instant scrolling.)
	/// </summary>
	public float scrollDamping = 5f;

	/// <summary>
	/// Scrolling speed when scrolling the menu with mouse wheel.
	/// </summary>
	public float scrollSpeed = 1f;

	/// <summary>
	/// The popup menu's uptime delay before it automatically hides when not under mouse.
	/// </summary>
	public float uptime = 25f;

	/// <summary>
	/// Current menu alpha value.
	/// </summary>
	private float currentAlpha = 1f;

	/// <summary>
	/// Current menu scale value.
	/// </summary>
	private float currentScale = 1f;

	/// <summary>
	/// Current items count that can be visible.
	/// </summary>
	private int currentItemCount = 0;

	/// <summary>
	/// Fading state.
	/// </summary>
	private GUIFadingState fadingState = GUIFadingState.None;

	/// <summary>
	/// Whether the popup menu can be scrolled.
	/// </summary>
	private bool canScroll = false;

	/// <summary>
	/// Whether the popup menu is currently scrolling.
	/// </summary>
	private bool isScrolling = false;

	/// <summary>
	/// Whether the popup menu is currently scrollable.
	/// </summary>
	private bool scrollable = false;

	/// <summary>
	/// Scroll size.
	/// </summary>
	private float scrollSize = 0f;

	/// <summary>
	/// Scroll position.
	/// </summary>
	private Vector2 scrollPosition = Vector2.zero;

	/// <summary>
	/// Current menu Y position.
	/// </summary>
	private float currentY = 0f;

	/// <summary>
	/// Desired menu Y position.
	/// </summary>
	private float desiredY = 0f;

	/// <summary>
	/// Menu rect.
	/// </summary>
	private Rect menuRect = kConstants.NULLRECT;

	/// <summary>
	/// Scroll rect.
	/// </summary>
	private Rect scrollRect = kConstants.NULLRECT;

	/// <summary>
	/// Items rect.
	/// </summary>
	private Rect itemsRect = kConstants.NULLRECT;

	/// <summary>
	/// Current menu position.
	/// </summary>
	private Vector2 position = Vector2.zero;

	/// <summary>
	/// Current time elapsed.
	/// </summary>
	private float currentTime = 0f;

	/// <summary>
	/// Time when started.
	/// </summary>
	private float startTime = 0f;

	/// <summary>
	/// Whether is in switching process (when position switches while it's still visible).
	/// </summary>
	private bool isSwitching = false;

	/// <summary>
	/// Switching position.
	/// </summary>
	private Vector2 switchToPosition = Vector2.zero;

	/// <summary>
	/// Last defined maximum popup menu item count.
	/// </summary>
	private int lastMaxItemCount = 5;

	/// <summary>
	/// Clicked menu item struct.
	/// </summary>
	private PopupMenuItemStruct clickedItem = null;

	/// <summary>
	/// Menu items.
	/// </summary>
	[System.NonSerialized]
	public static PopupMenuItemStruct[] items = new PopupMenuItemStruct[0];

	/// <summary>
	/// Menu item under the mouse pointer.
	/// </summary>
	private PopupMenuItemStruct itemUnder = null;

	/// <summary>
	/// Whether the GUI change is already handled.
	/// </summary>
	private bool guiChangeHandled = false;

	/// <summary>
	/// Last defined popup menu enabled value.
	/// </summary>
	private bool lastPopupMenuEnabled = true;

	/// <summary>
	/// Languages menu item.
	/// </summary>
	private PopupMenuItemStruct languagesMenu = null;

	/// <summary>
	/// Whether the menu items initialization is in progress.
	/// </summary>
	private bool menuItemsInitInProgress = false;

	/// <summary>
	/// JSON data keys for popup menu items.
	/// </summary>
	private string[] menuItemJsonDataKeys = null;

	/// <summary>
	/// Current JSON data key index for popup menu items.
	/// </summary>
	private int menuItemJsonDataKeyIndex = 0;

	/// <summary>
	/// Maximum width of the visible item labels.
	/// </summary>
	private int maxItemWidth = 0;

	/// <summary>
	/// Wake up this component.
	/// </summary>
	public override void Awake() {
		lastMaxItemCount = maxItemCount;
		lastPopupMenuEnabled = popupMenuEnabled;
	}

	/// <summary>
	/// Called every frame to update this component.
	/// </summary>
	public override void Update() {
		if (initialized) {
			StoreOldAxes();

			//update menu item count if set another value
			if (maxItemCount != lastMaxItemCount) {
				lastMaxItemCount = maxItemCount;
				UpdateRects();
			}

			//update menu enabled state if set another value
			if (popupMenuEnabled != lastPopupMenuEnabled) {
				lastPopupMenuEnabled = popupMenuEnabled;
				// The control side hears about an enabled change made by value. Turning the menu
				// off also hides it at once, without a fade.
				kService.control.SetPopupMenuVisible(popupMenuEnabled, SenderType.Value);
				if (!popupMenuEnabled) HideImmediate();
			}

			//increment time if uptime is > 0, and popup menu is not fading
			if (uptime > 0 && fadingState == GUIFadingState.None) {
				currentTime += Time.deltaTime;
				if (currentTime - startTime >= uptime) Hide();
			}

			//handle fading
			if (fadingState != GUIFadingState.None) {
				switch (fadingState) {
					case GUIFadingState.FadingIn:
						currentAlpha = Mathf.Lerp(currentAlpha, 1, Time.deltaTime * popupSpeed);
						currentScale = Mathf.Lerp(currentScale, 1, Time.deltaTime * popupSpeed);
						// Lerp only nears its target, so snap to exact values within 0.02 to end
						// the fade.
						if (currentAlpha > 0.98f && Mathf.Abs(1 - currentScale) < 0.02f) {
							fadingState = GUIFadingState.None;
							currentAlpha = 1;
							currentScale = 1;
						}
						break;
					case GUIFadingState.FadingOut:
						currentAlpha = Mathf.Lerp(currentAlpha, 0f, Time.deltaTime * popupSpeed);
						currentScale = Mathf.Lerp(currentScale, popupScale, Time.deltaTime * popupSpeed);
						// Both alpha and scale must settle before the hide. Otherwise the menu
						// disappears while still visibly shrinking.
						if (currentAlpha < 0.02f && Mathf.Abs(popupScale - currentScale) < 0.02f) {
							// Save the switching request before HideImmediate, because OnDisable
							// calls ResetPopupMenu, which clears isSwitching and switchToPosition.
							bool tmpIsSwitching = isSwitching;
							Vector2 tmpSwitchToPosition = switchToPosition;
							HideImmediate();
							// A position change while the menu is visible becomes a full fade-out,
							// then a fresh Show at the saved position.
							if (tmpIsSwitching) Show(tmpSwitchToPosition);
						}
						break;
				}
			}

			//scroll handling
			if (!scrollable) {
				desiredY = 0;
				currentY = 0;
			}

			// Drag-scrolling is armed only by a press that lands on the menu while the wheel is
			// idle. A wheel scroll meant for the scene never arms it.
			if (!canScroll && Input.GetAxis("Mouse ScrollWheel") == 0 && Input.GetButtonDown("Fire1")) {
				//enable canScroll, if mouse button is pressed inside the popup menu, and mouse is not scrolling the game
				if (IsPositionOverMenu(Input.mousePosition)) canScroll = true;
			}

			if (canScroll) {
				//calculate desired y
				float inputAxisY = 0;
				if (Input.GetButton("Fire1") && scrollable && IsPositionOverMenu(Input.mousePosition)) {
					inputAxisY = GetInputAxisY();
					desiredY += inputAxisY * scrollSpeed;
					// Real movement marks the menu as scrolling, which blocks item clicks and
					// closes an open submenu.
					if (inputAxisY != 0) {
						isScrolling = true;
						if (kService.submenu.enabled) kService.submenu.Hide();
					}
					ResetUptimeTimer(); //when scrolling, always reset uptime timer
				}
				// Within one pixel, snap to the target so the damped Lerp settles instead of
				// creeping forever.
				if (Mathf.Abs(currentY - desiredY) < 1) currentY = Mathf.Ceil(desiredY);
				else {
					// The target is clamped to 0..scrollSize only while still moving, because the
					// snap above handles the settled case.
					desiredY = Mathf.Clamp(desiredY, 0, scrollSize);
					//calculate current y
					currentY = scrollDamping > 0 ? Mathf.Lerp(currentY, desiredY, Time.deltaTime * scrollDamping) : desiredY;
				}
				//translate y
				scrollPosition.y = currentY;
				// Clicks come back once the remaining scroll distance falls under scrollThreshold.
				if (isScrolling && Mathf.Abs(currentY - desiredY) < scrollThreshold) isScrolling = false;
			}
			StoreNewAxes();
		} else UpdateMenuItemsArrayInit();
	}

	/// <summary>
	/// Initializes this component.
	/// Should be used rather than Start().
	/// </summary>
	public override void Initialize() {
		base.Initialize();
		if (!initialized) CreateItemsArray();
	}

	/// <summary>
	/// Shows a popup menu at a desired position.
	/// </summary>
	/// <param name="_position">Position.</param>
	public override void Show(Vector2 _position) {
		// The menu never appears during screenshots. Icons reload before the enabled check even
		// when the menu is turned off.
		if (kGlobals.screenshot) return; //do not show during screenshots
		UpdateIcons();
		if (popupMenuEnabled) {
			// If the menu is already visible, it fades out first and reopens at the new spot when
			// the fade ends.
			if (enabled)
				//it's already visible, so we wanna switch location
			{
				switchToPosition = _position;
				isSwitching = true;
				Hide();
			} else {
				position = _position;
				// A new show starts transparent and at popupScale, then fades toward full alpha
				// and scale 1.
				currentAlpha = 0;
				currentScale = popupScale;
				fadingState = GUIFadingState.FadingIn;
				ResetUptimeTimer();
				UpdateRects();
				SetEnabled(true);
				k.events.DoPopupMenuShow();
			}
		}
	}

	/// <summary>
	/// Hides a popup menu.
	/// </summary>
	public override void Hide() {
		if (enabled) {
			fadingState = GUIFadingState.FadingOut;
			if (k.submenu.enabled) k.submenu.Hide();
		}
	}

	/// <summary>
	/// Hides a popup menu immediately.
	/// </summary>
	public override void HideImmediate() {
		k.submenu.HideImmediate();
		SetEnabled(false);
		k.events.DoPopupMenuHide();
	}

	/// <summary>
	/// Gets a menu item reference.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="id">ID.</param>
	public override PopupMenuItemStruct GetItem(string id) {
		PopupMenuItemStruct result = null;
		foreach (PopupMenuItemStruct itm in items) {
			// The id match passes true to StringsEqual. The first match wins, and a missing id
			// gives null.
			if (kUtils.StringsEqual(id, itm.id, true)) {
				result = itm;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Gets an item JSON data from item.
	/// </summary>
	/// <returns>The item data.</returns>
	/// <param name="jsonData">JSON data.</param>
	/// <param name="id">ID.</param>
	public override JsonData GetItemData(JsonData jsonData, string id) {
		JsonData result = null;
		// A popupMenu entry that cannot be read gives null, just like an unknown id.
		if (kJson.JsonContainsKey(jsonData, "popupMenu"))
			try {
				JsonData data = jsonData["popupMenu"];
				foreach (KeyValuePair<string, JsonData> kvp in data) {
					var itemData = kvp.Value;
					var itemId = kvp.Key;
					if (kUtils.StringsEqual(id, itemId, true)) {
						result = itemData;
						break;
					}
				}
			} catch (Exception ex) {
			}
		return result;
	}

	/// <summary>
	/// Sets the text of an item.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="text">Text.</param>
	public override void SetItemText(string id, string text) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) item.SetText(text);
	}

	/// <summary>
	/// Gets the text of an item.
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="id">ID.</param>
	public override string GetItemText(string id) {
		string result = string.Empty;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) result = item.text;
		return result;
	}

	/// <summary>
	/// Sets the alterantive text of an item.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="altText">Alt text.</param>
	public override void SetItemAltText(string id, string altText) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) item.SetAltText(altText);
	}

	/// <summary>
	/// Gets the alternative text of an item.
	/// </summary>
	/// <returns>The alt text.</returns>
	/// <param name="id">ID.</param>
	public override string GetItemAltText(string id) {
		string result = string.Empty;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) result = item.altText;
		return result;
	}

	/// <summary>
	/// Sets the visible state of an item.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public override void SetItemVisible(string id, bool visible) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) {
			item.SetVisible(visible);
			UpdateRects();
			UpdateTexts();
		}
	}

	/// <summary>
	/// Gets the visible state of an item.
	/// </summary>
	/// <returns><c>true</c>, if item visible was gotten, <c>false</c> otherwise.</returns>
	/// <param name="id">ID.</param>
	public override bool GetItemVisible(string id) {
		bool result = false;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) result = item.visible;
		return result;
	}

	/// <summary>
	/// Sets the state of an item.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="state">If set to <c>true</c> state.</param>
	public override void SetItemState(string id, bool state) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) item.SetState(state);
	}

	/// <summary>
	/// Gets the state of an item.
	/// </summary>
	/// <returns><c>true</c>, if item state was gotten, <c>false</c> otherwise.</returns>
	/// <param name="id">ID.</param>
	public override bool GetItemState(string id) {
		bool result = false;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) result = item.state;
		return result;
	}

	/// <summary>
	/// Sets the slider value of an item.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="value">Value.</param>
	public override void SetItemSliderValue(string id, float value) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null && item.type == PopupMenuItemType.Slider) item.SetSliderValue(value);
	}

	/// <summary>
	/// Gets the slider value of an item.
	/// </summary>
	/// <returns>The slider value.</returns>
	/// <param name="id">ID.</param>
	public override float GetItemSliderValue(string id) {
		float result = 0;
		PopupMenuItemStruct item = GetItem(id);
		if (item != null && item.type == PopupMenuItemType.Slider) result = item.sliderValue;
		return result;
	}

	/// <summary>
	/// Sets the icon of an item.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="texture">Texture.</param>
	/// <param name="_state">State: true for enabled icon, false for disabled icon.</param>
	public override void SetItemIcon(string id, Texture2D texture, bool _state) {
		PopupMenuItemStruct item = GetItem(id);
		if (item != null) item.SetIcon(texture, _state);
	}

	/// <summary>
	/// Gets the icon of an item.
	/// </summary>
	/// <returns>The item icon.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="_state">If set to <c>_state</c>.</param>
	public override Texture2D GetItemIcon(string id, bool _state) {
		Texture2D result = null;
		PopupMenuItemStruct item = GetItem(id);
		// false selects the disabled icon, anything else the enabled one.
		if (item != null) result = _state == false ? item.iconDisabled : item.iconEnabled;
		return result;
	}

	/// <summary>
	/// Gets the visible item count.
	/// </summary>
	/// <returns>The visible item count.</returns>
	public override int GetVisibleItemsCount() {
		int result = 0;
		foreach (PopupMenuItemStruct item in items) if (item.visible) result++;
		return result;
	}

	/// <summary>
	/// Gets the position.
	/// </summary>
	/// <returns>The position.</returns>
	public override Vector2 GetPosition() {
		return position;
	}

	/// <summary>
	/// Gets the scroll position.
	/// </summary>
	/// <returns>The scroll position.</returns>
	public override Vector2 GetScrollPosition() {
		return scrollPosition;
	}

	/// <summary>
	/// Gets the rect of the popup menu.
	/// </summary>
	/// <returns>The rect.</returns>
	public override Rect GetRect() {
		return menuRect;
	}

	/// <summary>
	/// Gets the item under mouse pointer.
	/// </summary>
	/// <returns>The item under.</returns>
	public override PopupMenuItemStruct GetItemUnder() {
		return itemUnder;
	}

	/// <summary>
	/// Whether mouse is over menu.
	/// </summary>
	/// <returns><c>true</c>, if mouse over menu, <c>false</c> otherwise.</returns>
	public override bool IsMouseOverMenu() {
		bool result = enabled;
		if (result) {
			// Input.mousePosition has y measured from the bottom, while menuRect uses GUI
			// coordinates, hence the flip.
			result = menuRect.Contains(kUtils.ReverseY(Input.mousePosition));
		}
		return result;
	}

	/// <summary>
	/// Whether touch is over menu.
	/// </summary>
	/// <returns><c>true</c>, if touch over menu, <c>false</c> otherwise.</returns>
	public override bool IsTouchOverMenu() {
		bool result = enabled;
		if (result) {
			result = Input.touchCount > 0;
		}
		if (result) {
			// Only the last active touch is tested.
			result = menuRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount - 1).position));
		}
		return result;
	}

	/// <summary>
	/// Resets the uptime timer.
	/// </summary>
	public override void ResetUptimeTimer() {
		startTime = 0;
		currentTime = 0;
	}

	/// <summary>
	/// Updates the items texts.
	/// </summary>
	public override void UpdateTexts() {
		maxItemWidth = 0;
		GUIStyle style = k.skinManager.GetCurrentGUISkin().GetStyle("Popup Menu Item Label");
		GUIStyle iconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Popup Menu Item Icon");
		GUIStyle submenuIconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Popup Menu Item Submenu Icon");

		foreach (PopupMenuItemStruct item in items) {
			JsonData itemData = GetItemData(kData.language.service, item.id);
			if (itemData != null) {
				item.SetText(kJson.JsonToString(itemData["text"]));
				// Width of a visible label equals text width, plus the icon with its margins, plus
				// the submenu arrow if present. For example, 120 text, 24 icon, 4+4 margins and a
				// 16 arrow give 168. UpdateMenuRects uses the widest result.
				if (style != null) if (item.visible) maxItemWidth = (int)Mathf.Max(maxItemWidth, style.CalcSize(new GUIContent(kJson.JsonToString(itemData["text"]))).x + iconStyle.fixedWidth + iconStyle.margin.right + iconStyle.margin.left + (!item.hasSubmenu ? 0 : submenuIconStyle.fixedWidth));

				if (kJson.JsonContainsKey(itemData, "altText")) item.SetAltText(kJson.JsonToString(itemData["altText"]));
			} else {
				// Items missing from the language data show triple dots rather than keeping an old
				// label.
				item.SetText(kConstants.STRING_TRIPLE_DOTS);
				item.SetAltText(kConstants.STRING_TRIPLE_DOTS);
			}
			// The texts item rebuilds its font size entries on each text update, so they follow
			// changes in settings/fontSizes. Language entries keep their captions and are never
			// relabeled here.
			if (item.hasSubmenu && !kUtils.StringsEqual(item.id, kConstants.SMI_ID_LANGUAGES, true)) {
				if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_TEXTS, true)) {
					item.submenu = new SubmenuItemStruct[0];
					//set font size submenu items
					if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_TEXTS, true) && kJson.JsonContainsKey(kData.service, "settings/fontSizes")) {
						JsonData fontSizesJsonData = kData.service["settings"]["fontSizes"];
						for (int i = 0; i < fontSizesJsonData.Count; i++) {
							int fontSize = kJson.JsonToInt(fontSizesJsonData[i]);
							SubmenuItemStruct submenuItem = new SubmenuItemStruct() {
								id = kConstants.SMI_PREFIX_TEXTS + fontSize,
								text = (k.data == null ? fontSize.ToString() : kConverter.TextToRTL(string.Empty + fontSize)) + kConstants.SMI_TEXTS_MEASURE,
								data = fontSize,
								type = SubmenuItemType.Common,
								order = i,
								visible = true,
								parent = item
							};
							submenuItem.SetDefaultIcons();
							item.submenu = (SubmenuItemStruct[])RuntimeServices.AddArrays(typeof(SubmenuItemStruct), item.submenu, new SubmenuItemStruct[] { submenuItem });
						}
					}
				} else
					//set submenu item label and altText
					foreach (SubmenuItemStruct submenuItem in item.submenu) {
						JsonData submenuItemData = kService.submenu.GetItemData(kData.language.service, item.id, submenuItem.id);
						if (submenuItemData != null) {
							submenuItem.SetText(kJson.JsonToString(submenuItemData["text"]));
							if (kJson.JsonContainsKey(submenuItemData, "altText")) submenuItem.SetAltText(kJson.JsonToString(submenuItemData["altText"]));
						} else {
							submenuItem.SetText(kConstants.STRING_TRIPLE_DOTS);
							submenuItem.SetAltText(kConstants.STRING_TRIPLE_DOTS);
						}
					}
			}
		}
	}

	/// <summary>
	/// Updates the rects.
	/// </summary>
	public override void UpdateRects() {
		// Order matters. The item count feeds the menu size, and KeepOnScreen needs the final
		// menuRect before the submenu lays itself out against it.
		currentItemCount = CalcMaxItemCount();
		UpdateMenuRects();
		UpdateItemsRects();
		KeepOnScreen();
		k.submenu.UpdateRects();
	}

	/// <summary>
	/// Updates the icons.
	/// </summary>
	public override void UpdateIcons() {
		foreach (PopupMenuItemStruct item in items) {
			item.ReloadIcons();
			if (item.hasSubmenu) foreach (SubmenuItemStruct submenu in item.submenu) {
					if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_TEXTS, true)) submenu.SetDefaultIcons();
					else if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_LANGUAGES, true)) {
						LanguageStruct language = submenu.data as LanguageStruct;
						submenu.SetDefaultIcons();
						// Language entries show the language's flag on both sides after the
						// default icons are set.
						submenu.SetIconLeft(language.flags.icon, true);
						submenu.SetIconRight(language.flags.icon, true);
					} else submenu.ReloadIcons();
				}
			if (kUtils.StringsEqual(item.id, kConstants.PMI_ID_TEXTMODE, true)) k.control.UpdatePopupMenuTextMode(kGlobals.textMode);
		}
	}

	/// <summary>
	/// Resets the languages.
	/// </summary>
	public override void ResetLanguages() {
		foreach (PopupMenuItemStruct item in items) if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_LANGUAGES, true))
				foreach (SubmenuItemStruct submenu in item.submenu)
					if (kGlobals.secondaryLanguageVisible) submenu.type = SubmenuItemType.DoubleIcon;
					else submenu.type = SubmenuItemType.Common;
	}

	/// <summary>
	/// Updates the menu items array incrementally  (separate frame for every item update).
	/// </summary>
	private void UpdateMenuItemsArrayInit() {
		// Items are built one per frame. Update calls this only while initialized is false, so
		// each frame adds a single popupMenu entry until the key list runs out.
		if (menuItemsInitInProgress) {
			JsonData menuItemsData = kData.service["popupMenu"];
			// If popupMenu data is missing, or every key has been used, finish the setup: sort,
			// localize and end initialization.
			if (menuItemsData != null && menuItemJsonDataKeyIndex < menuItemJsonDataKeys.Length) {
				PopupMenuItemStruct item = new PopupMenuItemStruct();
				item.JsonToObject(menuItemJsonDataKeys[menuItemJsonDataKeyIndex], menuItemsData[menuItemJsonDataKeys[menuItemJsonDataKeyIndex]]);
				// The items array grows by one entry on each call. Its order follows the JSON keys
				// until the sort by order once all items are read.
				items = (PopupMenuItemStruct[])RuntimeServices.AddArrays(typeof(PopupMenuItemStruct), items, new PopupMenuItemStruct[] { item });
				CreateSubmenuArray(item, menuItemsData[menuItemJsonDataKeys[menuItemJsonDataKeyIndex]]);
				menuItemJsonDataKeyIndex++;
			} else {
				//disable component just to clear the Update() calls
				SetEnabled(false);
				//sort items by order
				if (items.Length > 0) kUtils.SelectionSort(items, delegate(object item1, object item2) { return (item1 as PopupMenuItemStruct).order.CompareTo((item2 as PopupMenuItemStruct).order); });
				UpdateTexts();
				menuItemsInitInProgress = false;
				// EndInitialization follows UpdateTexts, so Update and OnGUI see initialized set
				// only once labels and widths are ready.
				EndInitialization();
			}
		}
	}

	/// <summary>
	/// Creates the items array.
	/// </summary>
	private void CreateItemsArray() {
		// The static items array is cleared first. If popupMenu has no data, the menu stays empty
		// and initialization never starts.
		items = new PopupMenuItemStruct[0];
		if (kJson.JsonContainsKey(kData.service, "popupMenu")) {
			JsonData menuItemsData = kData.service["popupMenu"];
			if (menuItemsData != null) {
				//enumerate menu keys first
				menuItemJsonDataKeys = new string[0];
				menuItemJsonDataKeyIndex = 0;
				// Only the keys are collected now. Their values are read again per frame in
				// UpdateMenuItemsArrayInit.
				foreach (KeyValuePair<string, JsonData> menuItemData in menuItemsData) menuItemJsonDataKeys = (string[])RuntimeServices.AddArrays(typeof(string), menuItemJsonDataKeys, new string[] { menuItemData.Key });
				//enable initializing
				menuItemsInitInProgress = true;
			}
		}
	}

	/// <summary>
	/// Creates the array of submenu items for an item.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="itemJsonData">Item data.</param>
	private void CreateSubmenuArray(PopupMenuItemStruct item, JsonData itemJsonData) {
		int i = 0;
		item.submenu = new SubmenuItemStruct[0];
		//create font size submenu items dynamically
		if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_TEXTS, true)) {
			if (kJson.JsonContainsKey(kData.service, "settings/fontSizes")) {
				JsonData fontSizesJsonData = kData.service["settings"]["fontSizes"];
				for (i = 0; i < fontSizesJsonData.Count; i++) {
					int fontSize = kJson.JsonToInt(fontSizesJsonData[i]);
					SubmenuItemStruct submenuItem = new SubmenuItemStruct() {
						id = kConstants.SMI_PREFIX_TEXTS + fontSize,
						text = (k.data == null ? fontSize.ToString() : kConverter.TextToRTL(string.Empty + fontSize)) + kConstants.SMI_TEXTS_MEASURE,
						data = fontSize,
						type = SubmenuItemType.Common,
						order = i,
						visible = true,
						parent = item
					};
					submenuItem.SetDefaultIcons();
					item.submenu = (SubmenuItemStruct[])RuntimeServices.AddArrays(typeof(SubmenuItemStruct), item.submenu, new SubmenuItemStruct[] { submenuItem });
				}
			}
		} else {
			//create language submenu items from languages object
			if (kUtils.StringsEqual(item.id, kConstants.SMI_ID_LANGUAGES, true)) {
				// The languages item copies entries that AddPopupMenuLanguageItem added
				// beforehand, then takes over as languagesMenu, so later language additions land
				// on the visible item. If no language was added yet, this item gets no submenu.
				if (languagesMenu != null) {
					foreach (SubmenuItemStruct submenuItem in languagesMenu.submenu) item.submenu = (SubmenuItemStruct[])RuntimeServices.AddArrays(typeof(SubmenuItemStruct), item.submenu, new SubmenuItemStruct[] { submenuItem });
					languagesMenu = item;
				}
			}
			//create textMode submenu items from popupMenu data
			else if (kUtils.StringsEqual(item.id, kConstants.PMI_ID_TEXTMODE, true) && kJson.JsonContainsKey(itemJsonData, "submenu") && item.type != PopupMenuItemType.Slider) {
				JsonData submenuJsonData = itemJsonData["submenu"];
				if (submenuJsonData != null) foreach (KeyValuePair<string, JsonData> submenuItemData in submenuJsonData) {
						SubmenuItemStruct submenuItem = new SubmenuItemStruct();
						submenuItem.JsonToObject(submenuItemData.Key, submenuItemData.Value);
						submenuItem.parent = item;
						item.submenu = (SubmenuItemStruct[])RuntimeServices.AddArrays(typeof(SubmenuItemStruct), item.submenu, new SubmenuItemStruct[] { submenuItem });
					}
			}
		}

		//sort submenu items by order
		if (item.submenu.Length > 0) {
			item.hasSubmenu = true;
			kUtils.SelectionSort(item.submenu, delegate(object item1, object item2) { return (item1 as SubmenuItemStruct).order.CompareTo((item2 as SubmenuItemStruct).order); });
		}
	}

	/// <summary>
	/// Gets the languages popup menu item.
	/// </summary>
	/// <returns>The languages menu.</returns>
	public override PopupMenuItemStruct GetLanguagesMenu() {
		return languagesMenu;
	}

	/// <summary>
	/// Creates the languages popup menu item.
	/// </summary>
	protected override void CreateLanguagesMenu() {
		languagesMenu = new PopupMenuItemStruct();
	}

	/// <summary>
	/// Adds a language to the popup menu languages submenu item.
	/// </summary>
	/// <param name="languageId">Language ID.</param>
	public override void AddPopupMenuLanguageItem(string languageId) {
		int i = 0;
		// Unknown ids are ignored. Only the first language with a matching id is added.
		for (i = 0; i < kData.languages.Length; i++)
			if (kData.languages[i].id == languageId) {
				AddPopupMenuLanguageItem(kData.languages[i]);
				break;
			}
	}

	/// <summary>
	/// Adds a language to the popup menu languages submenu item.
	/// </summary>
	/// <param name="language">Language.</param>
	public override void AddPopupMenuLanguageItem(LanguageStruct language) {
		if (languagesMenu == null) CreateLanguagesMenu();

		//is language already added
		int i = 0;
		bool alreadyHas = false;
		// A language id is added only once. Its entry id is SMI_PREFIX_LANGUAGES plus the language
		// id.
		for (i = 0; i < languagesMenu.submenu.Length; i++)
			if (languagesMenu.submenu[i].id == kConstants.SMI_PREFIX_LANGUAGES + language.id) {
				alreadyHas = true;
				break;
			}
		//add if not
		if (!alreadyHas) {

			//update flag icon
			k.skinManager.UpdateLanguageIcon(language.id);
			UpdateIcons();
			k.submenu.UpdateRects();

			SubmenuItemStruct submenuItem = new SubmenuItemStruct() {
				id = kConstants.SMI_PREFIX_LANGUAGES + language.id,
				text = language.caption,
				data = language,
				type = SubmenuItemType.DoubleIcon,
				order = language.order,
				visible = language.visible || kUtils.StringsEqual(language.id, kData.defaultLanguage),
				parent = languagesMenu
			};
			submenuItem.SetDefaultIcons();
			submenuItem.SetIconLeft(language.flags.icon, true);
			submenuItem.SetIconRight(language.flags.icon, true);

			//add
			languagesMenu.submenu = (SubmenuItemStruct[])RuntimeServices.AddArrays(typeof(SubmenuItemStruct), languagesMenu.submenu, new SubmenuItemStruct[] { submenuItem });
		}
	}

	/// <summary>
	/// Keeps the on screen.
	/// </summary>
	private void KeepOnScreen() {
		// Clamp on each axis to the screen minus the align offsets. The left and top edges win
		// over right and bottom when the menu is wider or taller than the space.
		if (menuRect.x < kScreen.rect.left + alignOffset.left) menuRect.x = kScreen.rect.left + alignOffset.left;
		else if (menuRect.x + menuRect.width > kScreen.rect.right - alignOffset.right) menuRect.x = kScreen.rect.right - alignOffset.right - menuRect.width;
		if (menuRect.y < kScreen.rect.top + alignOffset.top) menuRect.y = kScreen.rect.top + alignOffset.top;
		else if (menuRect.y + menuRect.height > kScreen.rect.bottom - alignOffset.bottom) menuRect.y = kScreen.rect.bottom - alignOffset.bottom - menuRect.height;
		// position takes the clamped corner, so a later Show or UpdateRects starts from the
		// on-screen spot.
		position = new Vector2(menuRect.x, menuRect.y);
	}

	/// <summary>
	/// Updates the menu rects.
	/// </summary>
	private void UpdateMenuRects() {
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();
		if (skin) {
			GUIStyle style = skin.GetStyle("Popup Menu");
			GUIStyle itemStyle = skin.GetStyle("Popup Menu Item");
			GUIStyle separatorStyle = skin.GetStyle("Popup Menu Separator");
			//includes menu style offset
			int menuWidth = style.padding.left + style.padding.right;
			int menuHeight = style.padding.top + style.padding.bottom;

			int visibleItemCount = GetVisibleItemsCount();
			// The menu frame shows at most currentItemCount rows. itemsRect holds every visible
			// row, and the difference becomes the scroll range.
			int displayItemCount = visibleItemCount >= currentItemCount ? currentItemCount : visibleItemCount;
			// Height covers n items plus n-1 separators. With 3 items of 30 and separators of 2,
			// that is 90+4 plus padding. With no visible items, the separator term goes negative.
			menuRect = new Rect(position.x, position.y, Mathf.Max(itemStyle.fixedWidth, maxItemWidth) + menuWidth, itemStyle.fixedHeight * displayItemCount + (separatorStyle.fixedHeight * (displayItemCount - 1)) + menuHeight);
			scrollRect = new Rect(style.padding.left, style.padding.top, menuRect.width - menuWidth, menuRect.height - menuHeight);
			// The full content height of visible rows. Scrolling is possible only when this
			// exceeds scrollRect.height.
			itemsRect = new Rect(0, 0, Mathf.Max(itemStyle.fixedWidth, menuRect.width), itemStyle.fixedHeight * visibleItemCount + (separatorStyle.fixedHeight * (visibleItemCount - 1)));
		}
	}

	/// <summary>
	/// Updates the items rects.
	/// </summary>
	private void UpdateItemsRects() {
		foreach (PopupMenuItemStruct item in items) item.ResetRect();
	}

	/// <summary>
	/// Calculates the maximum item count.
	/// </summary>
	/// <returns>The max item count.</returns>
	private int CalcMaxItemCount() {
		int result = maxItemCount;
		//fit to current screen height
		if (maxItemCountFitsToScreen) {
			GUISkin skin = kService.skinManager.GetCurrentGUISkin();
			if (skin) {
				GUIStyle style = skin.GetStyle("Popup Menu");
				GUIStyle itemStyle = skin.GetStyle("Popup Menu Item");
				GUIStyle separatorStyle = skin.GetStyle("Popup Menu Separator");
				// Usable height is the screen minus menu padding and align offsets. Each row takes
				// one item plus one separator. For example, (800-20-0)/40 gives 19 rows.
				int height = kScreen.rect.height - (style.padding.top + style.padding.bottom) - (alignOffset.top + alignOffset.bottom);
				int itemHeight = (int)(itemStyle.fixedHeight + separatorStyle.fixedHeight);
				// height and itemHeight are ints, so the division already truncates. A zero item
				// plus separator height would make this divide by zero.
				result = (int)Mathf.Floor(height / itemHeight);
				//if maxItemCount is > 0, use it as limit
				if (maxItemCount > 0 && result > maxItemCount) result = maxItemCount;
				//menu position needs to be moved upwards if maxItemCount is 0 and the visible items height is > screen height
				if (maxItemCount == 0 && result < GetVisibleItemsCount()) position.y = kScreen.rect.bottom;
			}
		}
		return result;
	}

	/// <summary>
	/// Whether the mouse position is over the popup menu.
	/// </summary>
	/// <returns><c>true</c>, if position over menu was ised, <c>false</c> otherwise.</returns>
	/// <param name="_position">Position.</param>
	private bool IsPositionOverMenu(Vector2 _position) {
		return menuRect.Contains(kUtils.ReverseY(_position));
	}

	/// <summary>
	/// Draws the GUI.
	/// </summary>
	public override void OnGUI() {
		if (initialized) {
			//reset guiChangeHandled
			guiChangeHandled = false;

			bool isRTL = kService.data.IsRightToLeft();
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_POPUPMENU;

			//update alpha
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, currentAlpha);

			//update scale
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, new Vector2(menuRect.x + (menuRect.width / 2), menuRect.y + (menuRect.height / 2)));

			//start area
			GUI.BeginGroup(menuRect, string.Empty, "Popup Menu");
			GUIDrawItems(isRTL, Event.current);
			//end area
			GUI.EndGroup();

			if (scrollable) GUIDrawScrollShadows(isRTL, Event.current);

			//block events for anywhere click, if necessarry
			if (Event.current.type != EventType.Repaint && Event.current.type != EventType.Layout && menuRect.Contains(Event.current.mousePosition)) Event.current.Use();

			//revert alpha
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
		}
	}

	/// <summary>
	/// Draws the popup menu items.
	/// </summary>
	/// <param name="isRTL">Is RT.</param>
	/// <param name="event">Event.</param>
	private void GUIDrawItems(bool isRTL, Event @event) {
		//get styles
		GUIStyle itemStyle = GUI.skin.GetStyle("Popup Menu Item");
		GUIStyle separatorStyle = GUI.skin.GetStyle("Popup Menu Separator");

		// Both scroll bars use GUIStyle.none, so they stay hidden. Scrolling happens by drag or
		// wheel only.
		scrollPosition = GUI.BeginScrollView(scrollRect, scrollPosition, itemsRect, GUIStyle.none, GUIStyle.none);

		int visibleIndex = 0;
		for (int i = 0; i < items.Length; i++)
			if (items[i].visible) {
				//actual item rect
				Rect _rect = new Rect(0, (itemStyle.fixedHeight + separatorStyle.fixedHeight) * visibleIndex, scrollRect.width, itemStyle.fixedHeight);

				//draw item
				GUIDrawItem(items[i], _rect, isRTL, @event);

				//draw separator
				GUI.Box(new Rect(0, _rect.y + _rect.height, _rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);

				//increment visible index
				visibleIndex++;
			}

		GUI.EndScrollView();

		//check whether the list is scrollable itemsRect.height is outside the current scrollRect.height
		scrollable = itemsRect.height > scrollRect.height;

		//calculate the maximum amount of y translation to the bottom
		scrollSize = itemsRect.height - scrollRect.height;
		if (scrollSize < 0) scrollSize = 0;

		// Drag-scrolling ends when content fits or when IMGUI consumed the event, for example by
		// the slider or the scroll view.
		if (canScroll) canScroll = scrollable && @event.type != EventType.Used;

		//hide submenu if scrollable and the event was used
		if (scrollable && @event.type == EventType.Used) {
			if (kService.submenu.enabled) kService.submenu.Hide();
			ResetUptimeTimer();
		}

		//reset uptime timer when the event was used
		if (@event.type == EventType.Used) ResetUptimeTimer();

		//sync scroll Y translation with desired desired Y
		if (!canScroll) {
			desiredY = scrollPosition.y;
			currentY = scrollPosition.y;
		}
	}

	/// <summary>
	/// Draws the popup menu item.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="rect">Rect.</param>
	/// <param name="isRTL">Is RTL.</param>
	/// <param name="event">Event.</param>
	private void GUIDrawItem(PopupMenuItemStruct item, Rect rect, bool isRTL, Event @event) {

		//get styles
		GUIStyle iconStyle = GUI.skin.GetStyle("Popup Menu Item Icon");
		GUIStyle submenuIconStyle = GUI.skin.GetStyle("Popup Menu Item Submenu Icon");
		//get icon style width
		int iconStyleWidth = (int)(iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right);

		//draw icon
		if ((item.iconEnabled && item.iconDisabled) || (item.iconEnabledRTL && item.iconDisabledRTL)) {
			//draw
			Rect iconRect = new Rect(isRTL ? rect.width - iconStyle.margin.right - iconStyle.fixedWidth : iconStyle.margin.left, rect.y + (rect.height - 2) / (iconStyle.fixedHeight / 2) + (iconStyle.margin.top - iconStyle.margin.bottom), iconStyle.fixedWidth, iconStyle.fixedHeight);

			//get icon depending on the state and isRTL
			Texture2D iconEnabled = isRTL && item.iconEnabledRTL != null ? item.iconEnabledRTL : item.iconEnabled;
			Texture2D iconDisabled = isRTL && item.iconDisabledRTL != null ? item.iconDisabledRTL : item.iconDisabled;

			GUI.Box(iconRect, item.state ? iconEnabled : iconDisabled, iconStyle);
		}

		//create item rect
		if (item.rect == kConstants.NULLRECT) item.SetRect(rect);

		switch (item.type) {
			case PopupMenuItemType.Common:
				//common item

				//get style
				GUIStyle itemLabelStyle = GUI.skin.GetStyle("Popup Menu Item Label");

				//draw label
				Rect labelRect = new Rect(isRTL ? 0 : iconStyleWidth, rect.y, rect.width - iconStyleWidth, rect.height);
				if (item.hasSubmenu) labelRect.width = labelRect.width - submenuIconStyle.fixedWidth;

				//update color
				Color tmpColor = itemLabelStyle.normal.textColor;
				// The style is shared, so color and font size are changed just for this label and
				// put back right after.
				if (item.state) itemLabelStyle.normal.textColor = itemLabelStyle.active.textColor;

				//update popup menu item font size depending on the language
				int tmpFontSize = itemLabelStyle.fontSize;
				// Japanese, Chinese and Korean labels are drawn larger by PM_FONT_PERCENT_JAPAN.
				if (kData.language.id == kConstants.LANGUAGE_JA || kData.language.id == kConstants.LANGUAGE_ZH || kData.language.id == kConstants.LANGUAGE_KO) itemLabelStyle.fontSize = (int)Mathf.Round(kUtils.IncreaseByPercent(itemLabelStyle.fontSize, kConstants.PM_FONT_PERCENT_JAPAN));

				GUI.Label(labelRect, item.text, itemLabelStyle);

				//revert color
				itemLabelStyle.normal.textColor = tmpColor;

				//revert font size
				itemLabelStyle.fontSize = tmpFontSize;

				//draw arrow
				if (item.hasSubmenu) {
					//draw arrow
					int tmpYtranslation = (int)(rect.y + rect.height / 2 - submenuIconStyle.fixedHeight / 2);
					Rect submenuIconRect = new Rect(isRTL ? 0 : rect.width - submenuIconStyle.fixedWidth, tmpYtranslation, submenuIconStyle.fixedWidth, submenuIconStyle.fixedHeight);
					GUI.Box(submenuIconRect, string.Empty, submenuIconStyle);
				}
				break;
			case PopupMenuItemType.Slider:
				//slider type

				//get styles
				GUIStyle sliderStyle = GUI.skin.GetStyle("Popup Menu Item Slider");
				GUIStyle sliderThumbStyle = GUI.skin.GetStyle("Popup Menu Item Slider Thumb");

				//draw slider
				Rect sliderRect = new Rect(isRTL ? 0 + sliderStyle.margin.left : iconStyleWidth + sliderStyle.margin.left, rect.y + (rect.height / 2 - sliderStyle.fixedHeight / 2), rect.width - iconStyleWidth - (sliderStyle.margin.left + sliderStyle.margin.right), sliderStyle.fixedHeight);
				// In right-to-left layout, the limits swap so the slider runs from right to left.
				item.sliderValue = GUI.HorizontalSlider(sliderRect, item.sliderValue, !isRTL ? item.sliderMin : item.sliderMax, !isRTL ? item.sliderMax : item.sliderMin, sliderStyle, sliderThumbStyle);

				//GUI value changed
				if (!guiChangeHandled && GUI.changed) {
					DoMenuItemChange(item, item.sliderValue);
					guiChangeHandled = true;
				}
				break;
		}

		//handle item events
		if (item.rect != kConstants.NULLRECT && !isScrolling) {
			if (item.rect.Contains(@event.mousePosition)) {
				itemUnder = item;

				// A click needs a press and a release on the same item. Presses before the scene
				// starts are ignored.
				if (@event.type == EventType.MouseDown && @event.button == 0 && kGlobals.sceneStarted) clickedItem = item;
				else if (@event.type == EventType.MouseUp && @event.button == 0 && clickedItem == item) {
					DoMenuItemClick(item, @event.mousePosition);
					clickedItem = null;
				}
			}
		} else clickedItem = null;
	}

	/// <summary>
	/// Draws the popup menu shadows.
	/// </summary>
	/// <param name="isRTL">Is RTL.</param>
	/// <param name="event">Event.</param>
	private void GUIDrawScrollShadows(bool isRTL, Event @event) {
		GUIStyle shadowBottom = GUI.skin.GetStyle("Popup Menu Shadow Bottom");
		GUIStyle shadowTop = GUI.skin.GetStyle("Popup Menu Shadow Top");
		GUIStyle itemStyle = GUI.skin.GetStyle("Popup Menu Item");

		//store old color
		float oldAlpha = GUI.color.a;

		//alpha for top shadow
		float newAlpha = currentAlpha * kUtils.NormalizeMinMax(scrollPosition.y, 0, itemStyle.fixedHeight);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, newAlpha);
		GUI.Box(new Rect(menuRect.x, menuRect.y, menuRect.width, shadowTop.fixedHeight), string.Empty, shadowTop);

		//alpha for bottom shadow
		newAlpha = currentAlpha * (1f - kUtils.NormalizeMinMax(scrollPosition.y, itemsRect.height - menuRect.height - itemStyle.fixedHeight, itemsRect.height - menuRect.height));
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, newAlpha);
		GUI.Box(new Rect(menuRect.x, menuRect.y + menuRect.height - shadowBottom.fixedHeight, menuRect.width, shadowBottom.fixedHeight), string.Empty, shadowBottom);

		//revert old color
		newAlpha = oldAlpha;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, newAlpha);
	}

	/// <summary>
	/// Does the menu item click.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="_position">Position.</param>
	private void DoMenuItemClick(PopupMenuItemStruct item, Vector2 _position) {

		//hide submenu if it's visible and we're opening another submenu
		if (kService.submenu.enabled && kService.submenu.GetParent() != item) kService.submenu.Hide();

		//always reset uptime timer on any item click
		ResetUptimeTimer();

		PopupMenuItemRegion region = PopupMenuItemRegion.None;
		bool isRTL = kService.data.IsRightToLeft();

		//get styles
		GUIStyle itemLabelStyle = GUI.skin.GetStyle("Popup Menu Item");
		GUIStyle iconStyle = GUI.skin.GetStyle("Popup Menu Item Icon");
		int iconStyleWidth = (int)(iconStyle.fixedWidth + iconStyle.margin.left + iconStyle.margin.right);

		//icon region
		Rect iconRect = new Rect(isRTL ? item.rect.width - iconStyle.margin.right - iconStyle.fixedHeight : iconStyle.margin.left, item.rect.y, iconStyle.fixedWidth + (isRTL ? iconStyle.margin.left : iconStyle.margin.right), item.rect.height);

		//label region
		Rect labelRect = new Rect(isRTL ? 0 : iconStyleWidth, item.rect.y, item.rect.width - iconStyleWidth + (isRTL ? iconStyle.margin.left : 0), item.rect.height);

		//submenu icon/click region
		Rect submenuRect = new Rect(isRTL ? 0 : item.rect.width - kConstants.PM_SUBMENU_CLICK_WIDTH, item.rect.y, kConstants.PM_SUBMENU_CLICK_WIDTH, item.rect.height);

		// Regions are tested in this order: icon, then submenu arrow (common items only), then
		// label. A point hitting several takes the first. A slider click outside the icon gives no
		// event.
		if (iconRect.Contains(_position)) region = PopupMenuItemRegion.Icon;
		else if (item.hasSubmenu && item.type == PopupMenuItemType.Common && submenuRect.Contains(_position)) region = PopupMenuItemRegion.SubmenuIcon;
		else if (item.type == PopupMenuItemType.Common && labelRect.Contains(_position)) region = PopupMenuItemRegion.Label;

		//proceed click
		if (region != PopupMenuItemRegion.None) kService.events.DoPopupMenuItemClick(item, region);
	}

	/// <summary>
	/// Does the menu item change.
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="value">Value.</param>
	private void DoMenuItemChange(PopupMenuItemStruct item, float value) {

		//hide submenu if it's visible and we're opening another submenu
		if (kService.submenu.enabled && kService.submenu.GetParent() != item) kService.submenu.Hide();

		//always reset uptime timer on any item change
		ResetUptimeTimer();

		//proceed event
		if (item.type == PopupMenuItemType.Slider) kService.events.DoPopupMenuItemChange(item, value);
	}

	/// <summary>
	/// Called when the component is disabled.
	/// </summary>
	public override void OnDisable() {
		// Every fade, scroll and rect value returns to its default here, so each Show starts from
		// a clean state whatever path disabled the menu.
		ResetPopupMenu();
		// Disabling the menu shows the menu button bar again. This needs a started scene, the menu
		// button visible, no VR and no queued draw mode.
		if (initialized && kGlobals.sceneStarted && kGlobals.menuButtonVisible && !kGlobals.vr && !k.drawTool.GetQueuedDrawMode()) k.menuButtonBar.Show();
	}

	/// <summary>
	/// Resets the popup menu.
	/// </summary>
	public override void ResetPopupMenu() {
		ResetUptimeTimer();
		canScroll = false;
		isScrolling = false;
		scrollable = false;
		desiredY = 0;
		currentY = 0;
		scrollPosition = Vector2.zero;
		currentAlpha = 1f;
		currentScale = 1f;
		position = Vector2.zero;
		currentItemCount = 0;
		menuRect = kConstants.NULLRECT;
		scrollRect = kConstants.NULLRECT;
		itemsRect = kConstants.NULLRECT;
		fadingState = GUIFadingState.None;
		isSwitching = false;
		switchToPosition = Vector2.zero;
		clickedItem = null;
		itemUnder = null;
	}

	/// <summary>
	/// Called when the screen is resized.
	/// </summary>
	/// <param name="params"> Event callback parameters.</param>
	public override void OnScreenResize(object[] @params) {
		if (initialized && enabled) UpdateRects();
	}

	/// <summary>
	/// Called when the screen orientation is changed.
	/// </summary>
	/// <param name="params"> Event callback parameters.</param>
	public override void OnScreenOrientationChanged(object[] @params) {
		if (initialized && enabled) UpdateRects();
	}

	/// <summary>
	/// Called before the camera is about to change.
	/// </summary>
	/// <param name="params"> Event callback parameters.</param>
	public override void OnBeforeCameraChange(object[] @params) {
		if (initialized && enabled) HideImmediate();
	}

	/// <summary>
	/// Called when a mouse or touch click event occured anywhere on screen.
	/// </summary>
	/// <param name="params"> Event callback parameters.</param>
	public override void OnClickedAnywhere(object[] @params) {
		// Clicks and pointer moves are ignored while a fade is running, so a closing or opening
		// menu is not hidden again.
		if (initialized && fadingState == GUIFadingState.None) {
			ClickedButton button = (ClickedButton)@params[1];
			// A right click does not close the menu, because OnRightClicked reopens it at the new
			// spot.
			if (enabled && !IsMouseOverMenu() && !kService.submenu.IsMouseOverMenu() && button != ClickedButton.Right) Hide();
		}
	}

	/// <summary>
	/// Called when there is a move event of mouse or touch pointer on screen.
	/// </summary>
	/// <param name="params"> Event callback parameters.</param>
	public override void OnPointerMoved(object[] @params) {
		// Any pointer move that leaves both this menu and the submenu starts the fade-out.
		if (initialized && fadingState == GUIFadingState.None && enabled && !IsMouseOverMenu() && !kService.submenu.IsMouseOverMenu()) Hide();
	}

	/// <summary>
	/// Called when user right clicks the mouse anywhere on screen.
	/// </summary>
	/// <param name="params"> Event callback parameters.</param>
	public override void OnRightClicked(object[] @params) {
		if (initialized && kGlobals.sceneStarted && popupOnRightClick) {
			ClickPosition p = @params[0] as ClickPosition;
			// The menu opens only when the pointer is over none of: the control or tool bar, the
			// current page, this menu or its submenu, 2D or 3D text, or a player window.
			if (!k.controlBar.IsMouseOverBar() && !k.toolBar.IsMouseOverBar()) if (!k.pageManager.GetCurrentPage() || k.pageManager.GetCurrentPage() && !k.pageManager.GetCurrentPage().IsMouseOverPage()) if (!IsMouseOverMenu() && !k.submenu.IsMouseOverMenu() && !k.input.IsMouseOverText2D() && !k.input.IsMouseOverText3D() && !k.windowManager.IsMouseOverAnyPlayer()) Show(new Vector2(p.x, kUtils.ReverseY(p.y)));
		}
	}

	/// <summary>
	/// Called when user presses and holds the mouse button anywhere on screen (long click execution).
	/// </summary>
	/// <param name="params"> Event callback parameters.</param>
	public override void OnLongClicked(object[] @params) {
		if (initialized && kGlobals.sceneStarted && popupOnLongClick) {
			ClickPosition p = @params[0] as ClickPosition;
			if (!k.controlBar.IsMouseOverBar() && !k.toolBar.IsMouseOverBar()) if (!k.pageManager.GetCurrentPage() || k.pageManager.GetCurrentPage() && !k.pageManager.GetCurrentPage().IsMouseOverPage()) if (!IsMouseOverMenu() && !k.submenu.IsMouseOverMenu() && !k.input.IsMouseOverText2D() && !k.input.IsMouseOverText3D() && !k.windowManager.IsMouseOverAnyPlayer()) Show(new Vector2(p.x, kUtils.ReverseY(p.y)));
		}
	}

	/// <summary>
	/// Called when the skin has changed.
	/// </summary>
	/// <param name="params"> Event callback parameters.</param>
	public override void OnSkinChanged(object[] @params) {
		UpdateTexts();
	}

	/// <summary>
	/// Called when narration languages have been checked.
	/// </summary>
	/// <param name="params"> Event callback parameters.</param>
	public override void OnNarrationLanguagesChecked(object[] @params) {
		UpdateIcons();
	}

	/// <summary>
	/// Called when the service is ready.
	/// </summary>
	public override void OnReady() {
		UpdateIcons();
	}
}
