using UnityEngine;
using System;

[System.Serializable]
public class WindowLayoutDataItemStruct {
//------------------------------------------ header start --------------------------------------------
	[HideInInspector]
	public string id;
	
	// valids types
	public WindowLayoutDataType type = WindowLayoutDataType.Content;

	// image renderer data
	public ImageRenderData imageData;
	
	// nolang styling
	public string style;

	public TextAnchor guiStyleAlignment = TextAnchor.UpperLeft;
	public float fixedWidth;

	// nolang constants
	protected String TAG_CONTENT;         // xml tag for content child
	protected String TAG_LABEL;         // xml tag for label child
	protected String TAG_IMAGE;         // xml tag for image child
	protected String TAG_ROW;           // xml tag for row child
	
	protected String ATTR_TITLE;         // xml attribute for the content tag
	protected String ATTR_LABEL;         // xml attribute for the label tag
	
	// nolang xml attributes
	protected String ATTR_IMAGE_PATH;
	protected String ATTR_IMAGE_SCALE;
	protected String ATTR_MULTILANG;
	
	// nolang style xml attributes
	protected String ATTR_STYLE;
	protected String STYLE_NAME_ALIGN;
	protected String STYLE_ALIGN_RIGHT;
	protected String STYLE_ALIGN_LEFT;
	protected String STYLE_ALIGN_CENTER;
	protected String STYLE_ALIGN_UPPER;
	protected String STYLE_ALIGN_LOWER;
	protected String STYLE_ALIGN_MIDDLE;
	
	// nolang style xml attributes
	protected String STYLE_NAME_WIDTH;
	protected String STYLE_NAME_WIDTH_PERCENT;
	protected String STYLE_NAME_WIDTH_PX;
	
//------------------------------------------- header end ---------------------------------------------
	public TextRenderData titleData;

	public TextRenderData labelData;

	// row data
	public WindowLayoutDataRowStruct[] rows = new WindowLayoutDataRowStruct[0];

	// rendering state
	public Rect cumulativeRect;
	public float[] itemWidths;
	
	// constructor
	// contentNode: xml node of the current layout content
	// indexList: list of indices that build the content node location in the xml
	public WindowLayoutDataItemStruct(XMLNode contentNode, int[] indexList, WindowBase windowBase) {

		// constants
		TAG_CONTENT = "content";
		TAG_LABEL = "label";
		TAG_IMAGE = "image";
		TAG_ROW = "row";
		
		ATTR_TITLE = "cim"; // title
		ATTR_LABEL = "label";
		
		// image
		ATTR_IMAGE_PATH = "nolang_image";
		ATTR_IMAGE_SCALE = "nolang_imagescale";
		
		// determines if the image requires multi-lang support
		ATTR_MULTILANG = "nolang_multilang";
		
		// style
		ATTR_STYLE = "nolang_style";
		STYLE_NAME_ALIGN = "align";
		STYLE_ALIGN_RIGHT = "right";
		STYLE_ALIGN_LEFT = "left";
		STYLE_ALIGN_CENTER = "center";
		STYLE_ALIGN_UPPER = "upper";
		STYLE_ALIGN_LOWER = "lower";
		STYLE_ALIGN_MIDDLE = "middle";
		
		STYLE_NAME_WIDTH = "width";
		STYLE_NAME_WIDTH_PERCENT = "%";
		STYLE_NAME_WIDTH_PX = "px";
		
		// data init
		int i;
		
		// use style
		UseStyle(windowBase.AddText(ATTR_STYLE, indexList, false).text);
		
		// init this node
		if(contentNode.tagName.ToLower() == TAG_CONTENT) { // content
			type = WindowLayoutDataType.Content;

			titleData = windowBase.AddText(ATTR_TITLE, indexList);
			id = titleData.text;

			// init all rows
			if(contentNode.children.Length > 0) {
				for(i = 0; i < contentNode.children.Length; i++) {
					if(contentNode.children[i].tagName.ToLower() == TAG_ROW) { // content
						// Each row gets the index path of its parent plus its own child index, so
						// text lookups resolve to the row's place in the XML.
						rows = (WindowLayoutDataRowStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WindowLayoutDataRowStruct), (Array)(this.rows), (Array)(new WindowLayoutDataRowStruct[]{new WindowLayoutDataRowStruct(contentNode.children[i], (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(int), (Array)(indexList), (Array)(new int[] { i })), windowBase)}));
					}
					else {
						// Non-row children of a content node are skipped, not parsed, so they
						// never render.
						Debug.LogWarning(contentNode.children[i].tagName.ToLower() + " - ur not row?!");
					}
				}
			}
		}
		else if(contentNode.tagName.ToLower() == TAG_LABEL) { // label
			type = WindowLayoutDataType.Label;

			labelData = windowBase.AddText(ATTR_LABEL, indexList);

			// The id of a label is its type plus its text with newlines flattened, so two labels
			// with the same text share an id.
			id = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(type, " - "), this.labelData.text.Replace("\n", " "));
		}
		else if(contentNode.tagName.ToLower() == TAG_IMAGE) { // image
			type = WindowLayoutDataType.Image;
			
			string imagePath = windowBase.AddText(ATTR_IMAGE_PATH, indexList, false).text;
			string imageScaleText = windowBase.AddText(ATTR_IMAGE_SCALE, indexList, false).text;
			
			float imageScale = 1f;
			
			float parseImageScale = 0;
			// A scale that fails to parse, is zero or is negative leaves the default of 1.
			if(float.TryParse(imageScaleText, out parseImageScale)) {
				if(parseImageScale > 0) {
					imageScale = parseImageScale;
				}
			}

			// parse whether image is multiLanguage
			var imageLanguageFlag = windowBase.AddText(ATTR_MULTILANG, indexList, false).text; // is set?
			// Only the exact text "1" turns on multi-language images; "true" or "yes" do not.
			var isMultiLanguage = imageLanguageFlag == "1";
			
			// initialize image data
			imageData = new ImageRenderData(imagePath, imageScale, isMultiLanguage) ;
			
			// determine the "id" of this object
			id = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(type, " - "), imagePath), (isMultiLanguage) ? " MultiLang" : string.Empty);

		}
		
	}

	// renders items
	public virtual Rect Render(Rect rect, bool isRTL, Event @event) {
		return (Render(rect, isRTL, @event, null));
	}

	// renders items
	public virtual Rect Render(Rect rect, bool isRTL, Event @event, WindowBase window) {
		GUILayoutOption[] styles = new GUILayoutOption[0];
		
		GUIStyle guiStyle = new GUIStyle("label");
		guiStyle.padding = new RectOffset(guiStyle.padding.left, guiStyle.padding.right, guiStyle.margin.top, guiStyle.margin.bottom);
		guiStyle.margin = new RectOffset(0, 0, 0, 0);
		guiStyle.alignment = this.guiStyleAlignment;
		
		// determine text to show on this header item
		// ------------------------------------
		if(type == WindowLayoutDataType.Content) { // content
			int i, j;
			bool itemsValid = true;
			
			// Height starts at zero and grows row by row; width only grows, to the widest single
			// item.
			this.cumulativeRect = new Rect(rect.x, rect.y, rect.width, 0);
			
			// render each row
			for(i = 0; i < rows.Length; i++) {
				GUILayout.BeginHorizontal(styles);
				
				// each row is a cumulative width (not height)
				Rect renderRect = new Rect(rect.x, rect.y, rect.width, rect.height);
				
				this.itemWidths = new float[rows[i].items.Length];
				int autowidthItems = 0;
				float widthLeft = rect.width;
				
				for(j = 0; j < rows[i].items.Length; j++) {
					// Fixed width wins over image width, so a styled image keeps its declared
					// width even after it loads.
					if(rows[i].items[j].fixedWidth > 0) {
						this.itemWidths[j] = rows[i].items[j].fixedWidth;
						widthLeft -= this.itemWidths[j];
					}
					else if((rows[i].items[j].imageData != null) && rows[i].items[j].imageData.image) {
						this.itemWidths[j] = rows[i].items[j].imageData.imageSize.x;
						widthLeft -= this.itemWidths[j];
					}
					else {
						// -1 marks an auto-width item to be filled in the next pass.
						this.itemWidths[j] = -1;
						autowidthItems++;
					}
				}
				
				for(j = 0; j < this.itemWidths.Length; j++) {
					if(this.itemWidths[j] == -1) {
						// Auto items split what is left evenly, e.g. a 300 wide rect with one 100
						// fixed item and two auto items gives each auto item 100. widthLeft can go
						// negative if the fixed widths exceed the rect.
						this.itemWidths[j] = widthLeft / autowidthItems;
					}
				}
				
				Rect itemRect = new Rect();
				
				float cumulativeHeight = 0f;
				
				// render each item
				if(isRTL) {
					// In right-to-left mode items are drawn last to first, so the visual order of
					// the row mirrors.
					for(j = rows[i].items.Length - 1; j >= 0; j--) {
						renderRect.width = this.itemWidths[j];
						itemRect = rows[i].items[j].Render(renderRect, isRTL, @event, window);
						cumulativeHeight = Mathf.Max(cumulativeHeight, itemRect.height);
						
						// check that the element is valid
						if(!(IsSizeValid(new Vector2(itemRect.width, itemRect.height)))) {
							// One item with no usable size makes the whole content report a zero
							// rect, which the window treats as "not ready" and skips resizing.
							itemsValid = false;
						}
						else {
							this.cumulativeRect.width = Mathf.Max(this.cumulativeRect.width, itemRect.width);
						}
					}
				}
				else {
					for(j = 0; j < rows[i].items.Length; j++) {
						renderRect.width = this.itemWidths[j];
						itemRect = rows[i].items[j].Render(renderRect, isRTL, @event, window);
						cumulativeHeight = Mathf.Max(cumulativeHeight, itemRect.height);
						
						// check that the element is valid
						if(!(IsSizeValid(new Vector2(itemRect.width, itemRect.height)))) {
							itemsValid = false;
						}
						else {
							this.cumulativeRect.width = Mathf.Max(this.cumulativeRect.width, itemRect.width);
						}
					}
				}
				
				GUILayout.EndHorizontal();
				
				// row placement increases height
				this.cumulativeRect.height += cumulativeHeight;
			}

			// determine if this window is able to adjust itself to the content (as a function of the content length that is based on the ammount of translation)
			// this should return false if the content hasn't been generated yet
			if(!(itemsValid)) {
				// A zero rect also fails IsSizeValid, so the caller does not resize this frame.
				return(new Rect(0, 0, 0, 0));
			}
			else {
				return(cumulativeRect);
			}
		}
		else if(type == WindowLayoutDataType.Image) { // image
			if(fixedWidth > 0) {
				// Fixed widths are scaled by the skin size for images and labels, but the row
				// width pass above uses them unscaled.
				styles = (GUILayoutOption[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUILayoutOption), (Array)(styles), (Array)(new GUILayoutOption[]{GUILayout.Width(fixedWidth * kGlobals.skinSize)}));
			}

			return(imageData.Render(guiStyle, styles, isRTL));
		}
		else if(type == WindowLayoutDataType.Label) { // label
			int labelWidth = 0;
			
			if(fixedWidth > 0) {
				labelWidth = (int)(fixedWidth * kGlobals.skinSize);
			}
			else {
				labelWidth = (int)rect.width;
			}
			
			styles = (GUILayoutOption[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GUILayoutOption), (Array)(styles), (Array)(new GUILayoutOption[]{GUILayout.Width(labelWidth)}));
			
			return(labelData.Render(labelWidth, guiStyle, styles, isRTL, window));
		}
		else {
			return(new Rect(0, 0, 0, 0));
		}
	}
	
	protected virtual bool IsSizeValid(Vector2 textSize) {
		// check that the element is valid
		if(textSize == Vector2.zero || textSize == Vector2.one) {
			return(false);
		}
		else {
			return(true);
		}
	}
	
	// determines specific horizontal styling
	public virtual void UseStyle(String _style) {
		style = _style.ToLower();
		
		String[] fullStyleDef = style.Split(";"[0]);
		
		foreach(String uaa in fullStyleDef) {
			String[] styleKeyVal = (String[])uaa.Split(":"[0]);
			
			// validate that this style has a def
			if(styleKeyVal.Length == 2) {
				String styleName = ((String)styleKeyVal[0]).Trim();
				
				String styleDef = ((String)styleKeyVal[1]).Trim();
				
				if (styleName == STYLE_NAME_ALIGN) {	// align
					// Left is tested before right and center, so a value holding both "left" and
					// "right" aligns left. Without "middle" or "lower" the anchor is upper.
					if (styleDef.Contains(STYLE_ALIGN_LEFT)) {
						guiStyleAlignment = TextAnchor.UpperLeft;
						
						if (styleDef.Contains(STYLE_ALIGN_MIDDLE)) {
							guiStyleAlignment = TextAnchor.MiddleLeft;
						}
						else if (styleDef.Contains(STYLE_ALIGN_LOWER)) {
							guiStyleAlignment = TextAnchor.LowerLeft;
						}
					}
					else if (styleDef.Contains(STYLE_ALIGN_RIGHT)) {
						guiStyleAlignment = TextAnchor.UpperRight;
						
						if (styleDef.Contains(STYLE_ALIGN_MIDDLE)) {
							guiStyleAlignment = TextAnchor.MiddleRight;
						}
						else if (styleDef.Contains(STYLE_ALIGN_LOWER)) {
							guiStyleAlignment = TextAnchor.LowerRight;
						}
					}
					else if (styleDef.Contains(STYLE_ALIGN_CENTER)) {
						guiStyleAlignment = TextAnchor.UpperCenter;
						
						if (styleDef.Contains(STYLE_ALIGN_MIDDLE)) {
							guiStyleAlignment = TextAnchor.MiddleCenter;
						}
						else if (styleDef.Contains(STYLE_ALIGN_LOWER)) {
							guiStyleAlignment = TextAnchor.LowerCenter;
						}
					}
				}
				else if (styleName == STYLE_NAME_WIDTH) {	// width
					// Percent widths are accepted but change nothing; fixedWidth stays as it was.
					if (styleDef.Contains(STYLE_NAME_WIDTH_PERCENT)) {
					}
					else {
						// "px" is optional; "120px" and "120" both give 120.
						String styleWidthPixels = styleDef.Replace(STYLE_NAME_WIDTH_PX, string.Empty).Trim();
						
						float parseWidthPixels = 0;
						if (float.TryParse(styleWidthPixels, out parseWidthPixels)) {
							fixedWidth = parseWidthPixels;
						}
					}
				}
			}
		}
	}
}
