/*
 * Holds one content page of the logic window, made of its title and its groups, built from one XML
 * node. Setup can run again on the same object, and it reuses groups by position. Drawing is
 * passed down to the groups, and clicks are passed up to the owning window.
 */
using UnityEngine;

[System.Serializable]
public class WindowLogicColorContentData {
	public string title;
	public WindowLogicColorGroupData[] groups;

	private string ATTR_CONTENT_TITLE;
	private WindowLogicColor window;

	public WindowLogicColorContentData(XMLNode contentNode, WindowLogicColor _window) {
		title = string.Empty;
		groups = new WindowLogicColorGroupData[0];
		Setup(contentNode, _window);
	}

	public virtual WindowLogicColor GetWindow() { return window; }

	public virtual void SetConstants() {
		ATTR_CONTENT_TITLE = "title";
	}

	public virtual void Setup(
		XMLNode contentNode,
		WindowLogicColor _window
	) {
		SetConstants();
		window = _window;
		// create items
		for (int i = 0; i < contentNode.children.Length; i++) {
			// Existing groups are set up again in place and extra XML children become new groups;
			// groups beyond the XML's child count stay.
			if (i < groups.Length) {
				groups[i].Setup(contentNode.children[i], this);
			} else {
				groups = (WindowLogicColorGroupData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WindowLogicColorGroupData), groups, new WindowLogicColorGroupData[] { new WindowLogicColorGroupData(contentNode.children[i], this) });
			}
		}
		// attributes
		if (contentNode.HasAttribute(ATTR_CONTENT_TITLE)) {
			// In right-to-left languages the title is converted, keyed by the type name joined
			// with the raw title.
			if (k.data.IsRightToLeft()) {
				title = kConverter.TextToRTL(contentNode.attributes[ATTR_CONTENT_TITLE], Boo.Lang.Runtime.RuntimeServices.op_Addition(GetType().Name, contentNode.attributes[ATTR_CONTENT_TITLE]));
			} else {
				title = contentNode.attributes[ATTR_CONTENT_TITLE];
			}
			// The window title is refreshed at once when this object is the window's current
			// content.
			if (
				(window != null) &&
				(window.contentIndex < window.contents.Length) &&
				Boo.Lang.Runtime.RuntimeServices.EqualityOperator(window.contents[window.contentIndex], this)
			) {
				window.SetTitle(title);
			}
		}
	}
	
	public virtual void Content(Rect rect, bool isRTL, Event @event) {
		foreach (WindowLogicColorGroupData group in groups) {
			group.Content(rect, isRTL, @event);
		}
		// Adds vertical space after the last group, scaled by the skin size.
		GUILayout.Space(5 * kGlobals.skinSize);
	}

	public virtual void ButtonClick(
		WindowLogicColorGroupData group,
		WindowLogicColorItemData clickedItem
	) {
		// A click is dropped when no window has been set.
		if (window != null) {
			window.ButtonClick(this, group, clickedItem);
		}
	}
}
