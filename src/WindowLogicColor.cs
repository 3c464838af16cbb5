/*
 * Runs a window of grouped toggle buttons built from language XML. It turns the XML child at
 * xmlChildIndex into WindowLogicColorContentData objects and draws the one that contentIndex
 * selects. It starts each event whose recorded button ids and states match a group's current
 * selection. Clicks travel up from items through group and content to ButtonClick here, which
 * changes states by item id across all contents and then evaluates the clicked item's group.
 * SetFenyero, SetSzin and SetSzinTevesztes let callers drive groups through SetGroup, and outside
 * play mode Update only rewrites each event's name as a readable summary.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class WindowLogicColor : kWindow {
	/// <summary>
	/// One entry per child of the window XML node; LoadkXMLData sets existing entries up again in
	/// place and appends entries for extra children, so the array never shrinks on reload.
	/// </summary>
	public WindowLogicColorContentData[] contents;
	/// <summary>
	/// Each entry pairs a list of item ids and states with an event; UpdateGroupEvent starts the
	/// event when a group's current ids and states match it.
	/// </summary>
	public WindowLogicColorEventData[] events;
	/// <summary>
	/// Index into contents of the page that is drawn and whose title is shown; an index at or
	/// beyond contents.Length draws nothing and sets no title.
	/// </summary>
	public int contentIndex;
	// resize
	private float contentMaximumWidth;
	// xml
	public int xmlChildIndex;
	// internal
	public Texture2D image;
	public bool interactive;
	/// <summary>
	/// Content index whose title Update last applied; -1 forces the next Update to set the title.
	/// </summary>
	private int lastContentIndex;
	/// <summary>
	/// Stays null until language XML has been loaded, and while it is null Update calls
	/// LoadkXMLData every frame.
	/// </summary>
	private XMLNode rootNode;
	private XMLNode windowNode;
	private XMLNode contentNode;

	public WindowLogicColor() {
		contents = new WindowLogicColorContentData[0];
		events = new WindowLogicColorEventData[0];
		interactive = true;
		lastContentIndex = -1;
	}

	public override void Awake() {
		base.Awake();
		if (Application.isPlaying) {
		}
	}

	public override void Start() {
		if (Application.isPlaying) {
			LoadkXMLData();
		}
	}

	public override void OnEnable() {
		if (Application.isPlaying) {
			LoadkXMLData();
			// Besides reloading, this evaluates every group of the current content, so events
			// matching the initial button states fire on each enable.
			InitGroupStateEvents();
		}
	}

	public override void Update() {
		base.Update();
		if (Application.isPlaying) {
			if (rootNode != null) {
				// The title is set once per index change rather than every frame; an out-of-range
				// index is still recorded as handled, so it is not retried.
				if (contentIndex != lastContentIndex) {
					if (contentIndex < contents.Length) {
						SetTitle(contents[contentIndex].title);
					}
					lastContentIndex = contentIndex;
				}
			}	else {
				LoadkXMLData();
			}
		} else {
			// Outside play mode each event's name is rebuilt as a summary; for example ids a and
			// b, states true and false, and event id e give "a b : 1 0 -> e".
			foreach (WindowLogicColorEventData event_I in events) {
				event_I.name = string.Empty;
				foreach (string buttonId in event_I.buttonIds) {
					event_I.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(event_I.name, Boo.Lang.Runtime.RuntimeServices.op_Addition(buttonId, " "));
				}
				event_I.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(event_I.name, ": ");
				foreach (bool buttonState in event_I.buttonStates) {
					event_I.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(event_I.name, Boo.Lang.Runtime.RuntimeServices.op_Addition((!buttonState) ? "0" : "1", " "));
				}
				if (event_I.@event != null) {
					event_I.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(event_I.name, Boo.Lang.Runtime.RuntimeServices.op_Addition("-> ", event_I.@event.id));
				}
			}
		}
	}

	// xml

	public override void LoadkXMLData() {
		// Clears the handled index so Update applies the title of the current content after a
		// reload.
		lastContentIndex = -1;
		// Nothing loads until the language XML exists.
		if (kData.language.dataXML != null) {
			rootNode = kData.language.dataXML;
			if ((rootNode != null) && (rootNode.children.Length > xmlChildIndex)) {
				windowNode = rootNode.children[xmlChildIndex];
				if (windowNode != null) {
					// Existing entries are set up again in place, extra XML children are appended,
					// and null children are skipped.
					for (int i = 0; i < windowNode.children.Length; i++) {
						if (windowNode.children[i] != null) {
							if (i < contents.Length) {
								contents[i].Setup(windowNode.children[i], this);
							} else {
								contents = (WindowLogicColorContentData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WindowLogicColorContentData), contents, new WindowLogicColorContentData[] { new WindowLogicColorContentData(windowNode.children[i], this) });
							}
						}
					}
				}
			}
		}
	}

	// WINDOW

	public override float GetCurrentAlpha() { return currentAlpha; }

	public override void SetTitle(string _title) {
		title = _title;
	}

	// CONTENT

	protected override void Content(
		Rect rect,
		bool isRTL,
		Event @event
	) {
		Rect lastRect = default(Rect);
		// draw content
		if (contentIndex < contents.Length) {
			contents[contentIndex].Content(rect, isRTL, @event);
		}
		// The rect of the last layout element drawn by the content marks the content's bottom edge
		// for sizing.
		lastRect = GUILayoutUtility.GetLastRect();
		// resize
		if ((lastRect.width > 1) || (lastRect.height > 1) || (lastRect.x > 0) || (lastRect.y > 0)) {
			float newWidth = rect.width;
			newWidth = Mathf.Max(newWidth, minimumHeaderWidth);
			newWidth = Mathf.Max(newWidth, contentMaximumWidth);
			// Width is the largest of the given rect, the header minimum and the widest group
			// title; height is the last element's bottom edge, so y 40 with height 25 gives 65.
			ResizeToContentSize((int)newWidth, (int)(lastRect.y + lastRect.height));
		}
	}

	public override void ButtonClick(
		WindowLogicColorContentData content,
		WindowLogicColorGroupData group,
		WindowLogicColorItemData clickedItem
	) {
		bool buttonStateChanged = false;
		// change button states
		if (group.preservedStates) {
			foreach (WindowLogicColorItemData item in group.items) {
				if (item == clickedItem) {
					if ((!GetItemState(item.id)) && (!group.deselectableStates)) {
						SetItemState(item.id, true);
						buttonStateChanged = true;
					}
				} else {
					if (GetItemState(item.id)) {
						SetItemState(item.id, false);
					}
				}
			}
		}
		// A deselectable group toggles the clicked item itself, and this always counts as a
		// change.
		if (group.deselectableStates) {
			clickedItem.state = !clickedItem.state;
			buttonStateChanged = true;
		}
		// execute logic
		if (buttonStateChanged) {
			UpdateEvents(clickedItem);
		}
	}

	public override void UpdateEvents(WindowLogicColorItemData clickedItem) {
		WindowLogicColorItemData item = null;
		WindowLogicColorGroupData group = null;
		// The clicked item is matched by reference, and once its group is found no further
		// contents or groups are searched.
		foreach (WindowLogicColorContentData content_I in contents) {
			if (group == null) {
				foreach (WindowLogicColorGroupData group_I in content_I.groups) {
					if (group == null) {
						foreach (WindowLogicColorItemData item_I in group_I.items) {
							item = item_I;
							if (item == clickedItem) {
								group = group_I;
							}
						}
					}
				}
			}
		}
		if (group != null) {
			UpdateGroupEvent(group);
		}
	}

	public override void InitGroupStateEvents() {
		for (int i = 0; i < contents.Length; i++) {
			// Only the groups of the current content are evaluated.
			if (i == contentIndex) {
				foreach (WindowLogicColorGroupData group_I in contents[i].groups) {
					UpdateGroupEvent(group_I);
				}
			}
		}
	}

	public override void UpdateGroupEvent(WindowLogicColorGroupData parentGroup) {
		int i = 0;
		bool groupPreserved = parentGroup.IsPreserved();
		bool groupDeselectable = parentGroup.IsDeselectable();
		string[] buttonIds = new string[0];
		bool[] buttonStates = new bool[0];
		foreach (WindowLogicColorItemData item in parentGroup.items) {
			// A preserved, non-deselectable group collects only its selected items, so selecting b
			// yields ids [b] and states [true]; other groups list every item, for example [a, b]
			// with [false, true].
			if (groupPreserved && !groupDeselectable) {
				if (item.state) {
					buttonIds = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), buttonIds, new string[] { item.id });
					buttonStates = (bool[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(bool), buttonStates, new bool[] { item.state });
				}
			} else {
				buttonIds = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), buttonIds, new string[] { item.id });
				buttonStates = (bool[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(bool), buttonStates, new bool[] { item.state });
			}
		}
		// find compatible events
		for (i = 0; i < events.Length; i++) {
			if (
				(ArraysAreIdentical(events[i].buttonIds, buttonIds)) &&
				(ArraysAreIdentical(events[i].buttonStates, buttonStates))
			) {
				if (events[i].@event != null) {
					events[i].@event.StartEvent(new object[] { true, null });
				}
			}
		}
	}

	/// <summary>
	/// Compares the arrays position by position and returns false at the first entry that differs.
	/// </summary>
	public override bool ArraysAreIdentical(string[] arrayHaystack, string[] arrayNeedle) {
		for (int i = 0; (i < arrayHaystack.Length) && (i < arrayNeedle.Length); i++) {
			if (arrayHaystack[i] != arrayNeedle[i]) {
				return false;
			}
		}
		return true;
	}

	public override bool ArraysAreIdentical(bool[] arrayHaystack, bool[] arrayNeedle) {
		for (int i = 0; (i < arrayHaystack.Length) && (i < arrayNeedle.Length); i++) {
			if (arrayHaystack[i] != arrayNeedle[i]) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Every item with this id is set, in every group of every content and not only the current
	/// one.
	/// </summary>
	public override void SetItemState(string itemId, bool itemState) {
		foreach (WindowLogicColorContentData content_I in contents) {
			foreach (WindowLogicColorGroupData group_I in content_I.groups) {
				group_I.SetItemState(itemId, itemState);
			}
		}
	}

	/// <summary>
	/// Returns true if a matching item is on in any group of any content.
	/// </summary>
	public override bool GetItemState(string itemId) {
		foreach (WindowLogicColorContentData content_I in contents) {
			foreach (WindowLogicColorGroupData group_I in content_I.groups) {
				if (group_I.GetItemState(itemId)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Groups call this with each title width while drawing, and only the largest value is kept.
	/// </summary>
	public override void UpdateContentMaximumWidth(float contentWidth) {
		contentMaximumWidth = Mathf.Max(contentMaximumWidth, contentWidth);
	}

	// OVERRIDEABLE EVENTS

	public override void OnLanguageChanged(object[] @params) {
		LoadkXMLData();
	}

	public override void OnSkinChanged(object[] @params) {
		// Clearing the width lets the next draw measure the titles again with the new skin.
		contentMaximumWidth = 0;
	}

	public override void SetContentIndex(object[] @params) {
		// An empty parameter list is ignored, and otherwise the first parameter is unboxed as an
		// int.
		if (@params.Length > 0) {
			int _contentIndex = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[0]);
			SetContentIndex(_contentIndex);
		}
	}

	public override void SetContentIndex(int _contentIndex) {
		contentIndex = _contentIndex;
	}

	/// <summary>
	/// Each parameter becomes true only when it equals true and false otherwise; for example (true,
	/// 1, "x") gives [true, false, false].
	/// </summary>
	public override bool[] GetStates(object[] @params) {
		bool[] states = new bool[0];
		for (int i = 0; i < @params.Length; i++) {
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(@params[i], true)) {
				states = (bool[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(bool), states, new bool[] { true });
			} else {
				states = (bool[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(bool), states, new bool[1]);
			}
		}
		return states;
	}

	public override void SetFenyero(object[] @params) {
		bool[] states = GetStates(@params);
		// The states go to the group of the current content that holds the item with id
		// "alacsony".
		SetGroup("alacsony", states);
	}

	public override void SetSzin(object[] @params) {
		bool[] states = GetStates(@params);
		SetGroup("piros", states);
	}
	
	public override void SetInteractive(object[] @params) {
		if (@params.Length > 0) {
			bool _interactive = Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(@params[0]);
			SetInteractive(_interactive);
		}
	}

	public override void SetInteractive(bool _interactive) {
		interactive = _interactive;
	}

	public override bool IsInteractive() {
		return interactive;
	}

	public override void SetSzinTevesztes(object[] @params) {
		bool[] states = GetStates(@params);
		SetGroup("piros_t", states);
	}

	/// <summary>
	/// Finds the first group of the current content holding an item with this id and moves it
	/// toward the given states through ButtonClick, so events fire as they would for user clicks.
	/// </summary>
	public override void SetGroup(string itemId, bool[] states) {
		int i = 0;
		int j = 0;
		bool itemIdExists = false;
		for (i = 0; i < contents[contentIndex].groups.Length; i++) {
			for (j = 0; j < contents[contentIndex].groups[i].items.Length; j++) {
				if (contents[contentIndex].groups[i].items[j].id == itemId) {
					itemIdExists = true;
					break;
				}
			}
			if (itemIdExists) {
				// In a preserved group only the first true entry counts: states [false, true]
				// click item 1 if it is off, and with no true entry the first selected item is
				// clicked instead.
				if (contents[contentIndex].groups[i].preservedStates) {
					int j_true = -1;
					int j_state = -1;
					// find first state that is true
					for (j = 0; j < states.Length; j++) {
						if (states[j]) {
							j_true = j;
							break;
						}
					}
					// find item with state
					for (j = 0; j < contents[contentIndex].groups[i].items.Length; j++) {
						if (contents[contentIndex].groups[i].items[j].state) {
							j_state = j;
							break;
						}
					}
					// change item state to true state
					if (j_true > -1) {
						if (!contents[contentIndex].groups[i].items[j_true].state) {
							ButtonClick(
								contents[contentIndex],
								contents[contentIndex].groups[i],
								contents[contentIndex].groups[i].items[j_true]
							);
						}
					// change item state to false, because all states are false
					} else if (j_state > -1) {
						ButtonClick(
							contents[contentIndex],
							contents[contentIndex].groups[i],
							contents[contentIndex].groups[i].items[j_state]
						);
					}
				} else {
					// Other groups are compared item by item up to the shorter length, and each
					// item whose state differs is clicked.
					for (j = 0; (j < contents[contentIndex].groups[i].items.Length) && (j < states.Length); j++) {
						if (contents[contentIndex].groups[i].items[j].state != states[j]) {
							ButtonClick(
								contents[contentIndex],
								contents[contentIndex].groups[i],
								contents[contentIndex].groups[i].items[j]
							);
						}
					}
				}
				// Only the first group containing the id is changed.
				break;
			}
		}
	}

	public override void Main() {}
}
