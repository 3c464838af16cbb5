/*
 * Holds one button group, with its title, its selection rules and its items, parsed from a group
 * XML node. Content draws the title between two separators and then the items separated by boxes,
 * and it reports the title width to the window. Clicks from items travel up through the owning
 * content to the window. SetItemState and GetItemState let the window read and write items by id.
 */
using UnityEngine;

[System.Serializable]
public class WindowLogicColorGroupData {
	public string title;
	/// <summary>
	/// When set, a click on an item switches every other item of the group off.
	/// </summary>
	public bool preservedStates;
	/// <summary>
	/// When set, a click toggles the clicked item.
	/// </summary>
	public bool deselectableStates;
	public WindowLogicColorItemData[] items;
	private GUIStyle titleStyle;
	private GUIStyle separatorStyle;

	private WindowLogicColorContentData content;
	private string ATTR_GROUP_TITLE;
	private string ATTR_STATE;
	private string ATTR_STATE_PRESERVED;
	private string ATTR_STATE_DESELECTABLE;
	private float labelSpace;
	private float imageSpace;

	public WindowLogicColorGroupData(XMLNode groupNode, WindowLogicColorContentData _content) {
		title = string.Empty;
		items = new WindowLogicColorItemData[0];
		Setup(groupNode, _content);
	}

	public virtual WindowLogicColorContentData GetContent() { return content; }

	public virtual void SetConstants() {
		ATTR_GROUP_TITLE = "title";
		ATTR_STATE = "nolang_state";
		ATTR_STATE_PRESERVED = "preserved";
		ATTR_STATE_DESELECTABLE = "deselectable";

		labelSpace = 1f;
		imageSpace = 3f;
	}

	public virtual bool IsPreserved() { return preservedStates; }
	public virtual bool IsDeselectable() { return deselectableStates; }

	public virtual void Setup(
		XMLNode groupNode,
		WindowLogicColorContentData _content
	)  {
		SetConstants();
		content = _content;
		// create items
		for (int i = 0; i < groupNode.children.Length; i++) {
			if (i < items.Length) {
				items[i].Setup(groupNode.children[i], this);
			} else {
				items = (WindowLogicColorItemData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WindowLogicColorItemData), items, new WindowLogicColorItemData[] { new WindowLogicColorItemData(groupNode.children[i], this) });
			}
		}
		// attributes
		if (groupNode.HasAttribute(ATTR_GROUP_TITLE)) {
			if (k.data.IsRightToLeft()) {
				title = kConverter.TextToRTL(groupNode.attributes[ATTR_GROUP_TITLE], Boo.Lang.Runtime.RuntimeServices.op_Addition(GetType().Name, groupNode.attributes[ATTR_GROUP_TITLE]));
			} else {
				title = groupNode.attributes[ATTR_GROUP_TITLE];
			}
		}
		// The state attribute is searched by substring, so "preserved deselectable" sets both
		// flags; without the attribute both flags keep their earlier values.
		if (groupNode.HasAttribute(ATTR_STATE)) {
			string groupStates = groupNode.attributes[ATTR_STATE];
			preservedStates = groupStates.IndexOf(ATTR_STATE_PRESERVED) > -1;
			deselectableStates = groupStates.IndexOf(ATTR_STATE_DESELECTABLE) > -1;
		}
	}

	public virtual void Content(Rect rect, bool isRTL, Event @event) {
		// Nothing is drawn while there is no current skin.
		if (kService.skinManager.GetCurrentGUISkin()) {
			// The title style is rebuilt from the current skin on every GUI pass, so a skin change
			// shows at once.
			titleStyle = new GUIStyle("label");

			titleStyle.normal.background = kService.skinManager.GetCurrentGUISkin().GetStyle("Text Game Button Selected").normal.background;
			titleStyle.alignment = TextAnchor.MiddleCenter;
			titleStyle.fixedHeight = 32 * kGlobals.skinSize;
			titleStyle.padding = new RectOffset(titleStyle.padding.left, titleStyle.padding.right, 0, 0);

			separatorStyle = GUI.skin.GetStyle("Text Game Button Separator");
			separatorStyle.fixedWidth = rect.width;

			if (title != string.Empty) {
				// The measured title width raises the window's widest-content value, which sets a
				// minimum window width.
				Vector2 size = titleStyle.CalcSize(new GUIContent(title));
				if ((GetContent() != null) && (GetContent().GetWindow() != null)) {
					GetContent().GetWindow().UpdateContentMaximumWidth(size.x);
				}

				GUILayout.BeginHorizontal();
				GUILayout.Label(title, titleStyle);
				GUILayout.EndHorizontal();
				Rect lastRect = GUILayoutUtility.GetLastRect();

				// Separators are drawn over the top and bottom edges of the title label, from the
				// window's left edge across its full width.
				GUI.Box(
					new Rect(
						0,
						lastRect.y,
						rect.width,
						separatorStyle.fixedHeight
					),
					string.Empty,
					separatorStyle
				);

				GUI.Box(
					new Rect(
						0,
						lastRect.y + lastRect.height - separatorStyle.fixedHeight,
						rect.width,
						separatorStyle.fixedHeight
					),
					string.Empty,
					separatorStyle
				);
			}

			for (int i = 0; i < items.Length; i++) {
				// padding
				float space = labelSpace;
				// Image items get 3 units of space above and below, other items 1, each scaled by
				// the skin size.
				if (items[i].type == WindowLogicColorItemType.Image) {
					space = imageSpace;
				}
				GUILayout.Space(space * kGlobals.skinSize);
				// item
				GUILayout.BeginHorizontal();
				items[i].Content(rect, isRTL, @event);
				GUILayout.EndHorizontal();
				// padding
				GUILayout.Space(space * kGlobals.skinSize);
				// A separator box follows each item except the last.
				if (i < (items.Length - 1)) {
					GUILayout.Box(string.Empty, separatorStyle);
				}
			}
		}
	}

	public virtual void ButtonClick(WindowLogicColorItemData clickedItem) {
		if (content != null) {
			content.ButtonClick(this, clickedItem);
		}
	}

	public virtual void SetItemState(string itemId, bool itemState) {
		foreach (WindowLogicColorItemData item in items) {
			if (item.id == itemId) {
				item.state = itemState;
			}
		}
	}

	/// <summary>
	/// Returns the state of the last item with this id, or false if none matches.
	/// </summary>
	public virtual bool GetItemState(string itemId) {
		bool returnState = false;
		foreach (WindowLogicColorItemData item in items) {
			if (item.id == itemId) {
				returnState = item.state;
			}
		}
		return returnState;
	}
}
