using UnityEngine;
using System;

//---------------------------------------------
// this is a base colorItem data class that represents an item in a colorGroup
//---------------------------------------------

[System.Serializable]
public class WindowLogicColorItemData {
	public String id = string.Empty;
	
	// item type: button or g image
	public WindowLogicColorItemType type;
	
	// button label
	public String label = string.Empty;
	// set to "on" or "off" - gets the type (e.g. button is in type PRESERVE_ON, gets it's style and renders a button in that state
	public Boolean state;
	
	// if type Image - use this texture in the background
	public Texture texture;
	
	// nolang style holders
	private GUIStyle textStyle;
	
	// group reference
	private WindowLogicColorGroupData group;
	
	// nolang constants
	private String ATTR_ITEM_ID; // the attribute from text.xml that leads to the id of this item
	private String ATTR_ITEM_LABEL; // the attribute from text.xml that leads to the label of this item (aka - state name)
	private float MATH_PHI ;
	
	public WindowLogicColorItemData(XMLNode itemNode, WindowLogicColorGroupData _group) { // constructor
		Setup(itemNode, _group);
	}

	public virtual void SetConstants () {
		// nolang constants
		ATTR_ITEM_ID = "nolang_id";
		ATTR_ITEM_LABEL = "button";
		// The golden ratio, about 1.618, sets the image box proportions below.
		MATH_PHI = (1 + Mathf.Sqrt(5)) / 2;
	}

	public virtual bool IsPreserved () {
		if (this.group != null) {
			// Without a group an item counts as neither preserved nor deselectable.
			return this.group.IsPreserved();
		}
		else {
			Debug.LogWarning("!group");
			return false;
		}
	}
	
	public virtual bool IsDeselectable () {
		if (this.group != null) {
			return this.group.IsDeselectable();
		}
		else {
			Debug.LogWarning("!group");
			return false;
		}
	}

	public virtual void Setup(XMLNode itemNode, WindowLogicColorGroupData _group) {
		// constants
		SetConstants();

		group = _group;

		// deterimine what data this node contains - ID, button style, image
		if(itemNode.HasAttribute(ATTR_ITEM_ID)) {
			id = itemNode.attributes[ATTR_ITEM_ID]; // id of the item
		}

		if(itemNode.HasAttribute(ATTR_ITEM_LABEL)) {
			type = WindowLogicColorItemType.Button; // determine this item type

			if (k.data.IsRightToLeft()) {
				// In right-to-left languages the label is converted; the type name plus raw label
				// is passed as the second argument.
				label = kConverter.TextToRTL(itemNode.attributes[ATTR_ITEM_LABEL], Boo.Lang.Runtime.RuntimeServices.op_Addition(GetType().Name, itemNode.attributes[ATTR_ITEM_LABEL]));
			}
			else {
				label = itemNode.attributes[ATTR_ITEM_LABEL]; // button label
			}
		}
		else {
			// Any node without a button attribute becomes an image.
			type = WindowLogicColorItemType.Image;
		}
	}
	
	
	public virtual void Content(Rect rect, Boolean isRTL, Event @event) {
		float alpha = 1;
		
		if ((group != null) && (group.GetContent() != null) && (group.GetContent().GetWindow())) {
			alpha = group.GetContent().GetWindow().GetCurrentAlpha();
		}
		
		if(type == WindowLogicColorItemType.Button) { // button
			textStyle = new GUIStyle("label");
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.name = "kisnyaul";
			textStyle.padding = new RectOffset((int)(4 * kGlobals.skinSize), (int)(4 * kGlobals.skinSize), (int)(4 * kGlobals.skinSize), (int)(4 * kGlobals.skinSize));
			textStyle.margin = new RectOffset(0, 0, 0, 0);
			textStyle.border = new RectOffset(0, 0, 0, 0);

			Vector2 textSize;
			
			// Selected buttons draw at full window alpha, unselected at half.
			if (this.state) {
				float a = 1 * alpha;
				Color stateColor = GUI.color;
				stateColor.a = a;
				GUI.color = stateColor;
			}
			else {
				float a = 0.5f * alpha;
				Color stateColor = GUI.color;
				stateColor.a = a;
				GUI.color = stateColor;
			}
			
			textSize = textStyle.CalcSize(new GUIContent(label));
			
			if ((group != null) && (group.GetContent() != null) && (group.GetContent().GetWindow())) {
				// Reports the label width so the window can widen to fit it.
				group.GetContent().GetWindow().UpdateContentMaximumWidth(textSize.x);
			}
			
			// render button and determine if it was pressed
			if (GUILayout.Button(label, textStyle, new GUILayoutOption[0]) && group.GetContent().GetWindow().IsInteractive()) {
				// call button click on group - it has the logic to determine what to do
				group.ButtonClick(this);
			}

			// GUI alpha is reset to the window alpha so later items are not drawn at half.
			float alphaF = 1 * alpha;
			Color stateColorF = GUI.color;
			stateColorF.a = alphaF;
			GUI.color = stateColorF;
		}
		else { // image
			float alphaF = alpha;
			Color stateColorF = GUI.color;
			stateColorF.a = alphaF;
			GUI.color = stateColorF;

			// determine style for the image
			if (((group != null) && (group.GetContent() != null) && (group.GetContent().GetWindow())) && (group.GetContent().GetWindow().image)) {

				// initialize box
				GUIStyle boxStyle = null;

				// create image style
				boxStyle = new GUIStyle("box");
				boxStyle.normal.background = group.GetContent().GetWindow().image;

				// With a 200 wide rect the box is about 123.6 wide and 76.4 high; vertical padding
				// then adds the gap up to 123.6, split top and bottom.
				boxStyle.fixedWidth = rect.width / MATH_PHI;
				boxStyle.fixedHeight = boxStyle.fixedWidth / MATH_PHI;

				float paddingV = (boxStyle.fixedHeight * MATH_PHI) - boxStyle.fixedHeight;

				boxStyle.padding.top = (int)(paddingV * 0.5f);
				boxStyle.padding.bottom = (int)(paddingV * 0.5f);

				GUILayout.FlexibleSpace();

				GUILayout.Box(string.Empty, boxStyle);
		
				GUILayout.FlexibleSpace();
			}
		}
	}
}
