/*
 * Builds and draws an information window from XML. LoadTextsFromXML turns each child of the
 * selected data node into a WindowInfoContentData, and that node's children become
 * WindowInfoItemData entries, each holding an optional header, text and image. Every item's index
 * path (window child, content, item) goes to WindowBase.AddText to create its text data.
 * DrawContent renders the selected content's items in itemOrder, stacking header bars, collapsible
 * bodies and images, and sums their heights into cumulativeRect. Update then resizes the window to
 * that height and refreshes images from the nearest ImageLoader, and the same item order drives
 * GetAllText for speech.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class WindowInfoContentData
{
	public TextRenderData title;
	public WindowInfoItemData[] items;
	public int[] itemOrder;
	
	protected string[] ATTR_CONTENT_TITLE;
	
	/// <summary>
	/// Items are added in XML child order, and itemOrder starts as the identity order, so three
	/// children give itemOrder {0, 1, 2}. Each item receives indexList extended with its child
	/// index, so content path {3, 1} gives item paths {3, 1, 0}, {3, 1, 1} and so on.
	/// </summary>
	public WindowInfoContentData(XMLNode contentNode, int[] indexList, WindowBase windowBase) {
		int i;
		
		ATTR_CONTENT_TITLE = new string[]{"title", "cim"};
		
		items = new WindowInfoItemData[0];
		itemOrder = new int[0] {};
		
		string title_text = GetAppropriateAttribute(ATTR_CONTENT_TITLE, contentNode);
		// A title is created only if one of the listed attributes exists. Otherwise title stays
		// null and DrawContent keeps the window's current title.
		if (title_text != string.Empty) title = windowBase.AddText(title_text, indexList);
		
		for (i = 0; i < contentNode.children.Length; i++) {
			items = (WindowInfoItemData[]) RuntimeServices.AddArrays(typeof(WindowInfoItemData), items, new WindowInfoItemData[]{new WindowInfoItemData(contentNode.children[i], (int[]) RuntimeServices.AddArrays(typeof(int), indexList, new int[]{i}), windowBase)});
			itemOrder = (int[]) RuntimeServices.AddArrays(typeof(int), itemOrder, new int[]{i});
		}
	}
	
	/// <summary>
	/// Returns the name of the first listed attribute present on the node, checked in array order,
	/// not the attribute's value. An empty string means none matched, and callers then skip
	/// AddText.
	/// </summary>
	public virtual string GetAppropriateAttribute(string[] attributes, XMLNode contentNode) {
		foreach (var attr in attributes) if (contentNode.HasAttribute(attr)) return attr; return string.Empty;
	}
}

[System.Serializable]
public class WindowInfoItemData
{
	public TextRenderData headerData;
	public TextRenderData textData;
	public ImageRenderData imageData;
	
	/// <summary>
	/// closable makes the header a toggle button. closed hides the text or image body while
	/// closable is true, and GetAllText also consults it.
	/// </summary>
	public bool closable = false;
	public bool closed = false;
	
	protected string[] ATTR_HEADER;
	protected string[] ATTR_TEXT;
	protected string   ATTR_IMAGE;
	protected string   ATTR_IMAGE_SCALE;
	protected string   ATTR_MULTILANG;
	
	/// <summary>
	/// Header and text each come from the first attribute name found in their two-name list. The
	/// image attributes are read only when the image attribute itself is present.
	/// </summary>
	public WindowInfoItemData(XMLNode contentNode, int[] indexList, WindowBase windowBase) {
		ATTR_HEADER = new string[]{"header", "adatok1"};
		ATTR_TEXT = new string[]{"text", "adatok2"};
		ATTR_IMAGE = "nolang_image";
		ATTR_IMAGE_SCALE = "nolang_imagescale";
		ATTR_MULTILANG = "nolang_multilang";
		
		string title_text = GetAppropriateAttribute(ATTR_HEADER, contentNode);
		if (title_text != string.Empty) headerData = windowBase.AddText(title_text, indexList);
		
		string text_text = GetAppropriateAttribute(ATTR_TEXT, contentNode);
		if (text_text != string.Empty) textData = windowBase.AddText(text_text, indexList);
		
		if (contentNode.HasAttribute(ATTR_IMAGE)) {
			// These reads pass false as AddText's third argument, and only the resulting .text
			// strings are kept.
			string imagePath = windowBase.AddText(ATTR_IMAGE, indexList, false).text;
			string imageScale = windowBase.AddText(ATTR_IMAGE_SCALE, indexList, false).text;
			float imageScaleFloat;
			float realScale = 1f;
			// The scale falls back to 1 unless it parses to a positive number: "0.5" gives 0.5,
			// while "-2", "0" or an unparsable string give 1.
			if(float.TryParse(imageScale, out imageScaleFloat)) {
				if(imageScaleFloat > 0) realScale = imageScaleFloat;
			}
			// Only the exact text "1" marks the image as multi-language, and this flag is
			// forwarded to ImageLoader.GetImage.
			bool multiLanguage = windowBase.AddText(ATTR_MULTILANG, indexList, false).text == "1";
			
			imageData = new ImageRenderData(imagePath, realScale, multiLanguage);
		}
	}
	
	public virtual string GetAppropriateAttribute(string[] attributes, XMLNode contentNode) {
		foreach (var attr in attributes) if (contentNode.HasAttribute(attr)) return attr; return string.Empty;
	}
}

[System.Serializable]
public class WindowInfo : WindowBase
{
	[System.NonSerialized]
	public static string version = "1.0.4";
	
	public bool balanceItemSizes = false;
	/// <summary>
	/// Added, times kGlobals.skinSize, to each header, text and image layout height, and used as
	/// the vertical offset when images are rendered.
	/// </summary>
	public int textPadding = 10;
	public WindowInfoContentData[] data = new WindowInfoContentData[0];
	/// <summary>
	/// Selects which entry of data is drawn, refreshed and read aloud; an index past the end draws
	/// nothing.
	/// </summary>
	public int contentIndex;
	
	protected GUIStyle titleStyle;
	protected GUIStyle textStyle;
	protected GUIStyle separatorStyle;
	
	protected ImageLoader imageLoader;
	/// <summary>
	/// Area DrawContent last rendered, starting at the content rect's origin with the summed
	/// height. It is zeroed when any part had an invalid size.
	/// </summary>
	protected Rect cumulativeRect;
	
	/// <summary>
	/// Number of Update calls left during which resizing is skipped after SkinSizeMultiply.
	/// </summary>
	protected int skinSizeMultiplyCounter = 0;
	
	public override void Awake() {
		base.Awake();
		
		Transform node = transform;
		
		// Searches this object and then each ancestor, stopping at the first ImageLoader found. If
		// none exists, imageLoader stays null and UpdateImages does nothing.
		while(node != null && imageLoader == null) {
			imageLoader = (ImageLoader) node.gameObject.GetComponent(typeof(ImageLoader));
			
			node = node.parent;
		}
		
		// XMLNumberConverter
		XMLNumberConverter xmlNumberConverter = (XMLNumberConverter) gameObject.GetComponent(typeof(XMLNumberConverter));
		// The converter is configured only when this method creates it; an existing
		// XMLNumberConverter keeps its own attribute list. The two names are appended, and its
		// Update is called once straight away.
		if(xmlNumberConverter == null) {
			xmlNumberConverter = (XMLNumberConverter) gameObject.AddComponent(typeof(XMLNumberConverter));
			
			xmlNumberConverter.articulatedAttributeNames = (string[]) RuntimeServices.AddArrays(typeof(string), xmlNumberConverter.articulatedAttributeNames, new string[]{"nolang_varosi"});
			xmlNumberConverter.articulatedAttributeNames = (string[]) RuntimeServices.AddArrays(typeof(string), xmlNumberConverter.articulatedAttributeNames, new string[]{"nolang_agglo"});
			
			xmlNumberConverter.Update();
		}
	}
	
	public override void Start() {
	}
	
	public override void Update() {
		base.Update();
		
		UpdateImages();
		
		// The resize width is the larger of the minimum header width and the current width, each
		// less the content offset, and the height is the bottom edge of cumulativeRect. After
		// SkinSizeMultiply sets the counter to 5, five successive Updates skip the resize (counter
		// 5 down to 1), and it resumes once the counter reaches 0.
		if(IsSizeValid(new Vector2(cumulativeRect.width, cumulativeRect.height)) && skinSizeMultiplyCounter <= 0) ResizeToContentSize((int) Mathf.Max(minimumHeaderWidth - GetContentSizeOffset().x, width - GetContentSizeOffset().x), (int) (cumulativeRect.y + cumulativeRect.height));
		if(skinSizeMultiplyCounter > 0) skinSizeMultiplyCounter--;
	}
	
	protected override void DrawContent(Rect rect, bool isRTL, Event @event, WindowInfoContentData contentData) {
		int i;
		
		// The styles are built lazily on the first draw and rebuilt after ResetStyle nulls them,
		// so skin or language changes pick up the current skin. The title style borrows its
		// background from the selected-button style.
		if (titleStyle == null) {
			titleStyle = new GUIStyle("label");
			titleStyle.normal.background = kService.skinManager.GetCurrentGUISkin().GetStyle("Text Game Button Selected").normal.background;
			titleStyle.alignment = TextAnchor.MiddleCenter;
			titleStyle.margin = new RectOffset(0, 0, 0, 0);
			titleStyle.padding = new RectOffset(titleStyle.padding.left, titleStyle.padding.right, 0, 0);
			titleStyle.border = new RectOffset(0, 0, 0, 0);
		}
		
		if(textStyle == null) {
			textStyle = new GUIStyle("label");
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.margin = new RectOffset(0, 0, 0, 0);
			textStyle.padding = new RectOffset(textStyle.padding.left, textStyle.padding.right, 0, 0);
			textStyle.border = new RectOffset(0, 0, 0, 0);
		}
		
		if(separatorStyle == null) separatorStyle = GUI.skin.GetStyle("Text Game Button Separator");
		
		if (contentData.title != null) {
			title = contentData.title.GetText(0, null);
			rawTitle = contentData.title.GetRawText();
		}
		
		var localRc = new Rect(0, 0, 0, 0);
		var oversized = false;
		
		cumulativeRect = new Rect(rect.x, rect.y, rect.width, 0);
		// Items are visited by display position i but looked up through itemOrder, so itemOrder
		// needs a valid item index for every position up to items.Length.
		for (i = 0; i < contentData.items.Length; i++) {
			// setup
			int itemIndex = contentData.itemOrder[i];
			// Each part that is present gets a fixed layout height equal to its measured height
			// plus scaled padding. For example, text 40 high with textPadding 10 and skinSize 1.5
			// gets Height(55).
			var headerLayoutOptions = new GUILayoutOption[0];
			var textLayoutOptions = new GUILayoutOption[0];
			var imageLayoutOptions = new GUILayoutOption[0];
			if (contentData.items[itemIndex].headerData != null) {
				headerLayoutOptions = (GUILayoutOption[]) RuntimeServices.AddArrays(typeof(GUILayoutOption), headerLayoutOptions, new GUILayoutOption[]{GUILayout.Height(contentData.items[itemIndex].headerData.textSize.y + textPadding * kGlobals.skinSize)});
			}
			if (contentData.items[itemIndex].textData != null) {
				textLayoutOptions = (GUILayoutOption[]) RuntimeServices.AddArrays(typeof(GUILayoutOption), textLayoutOptions, new GUILayoutOption[]{GUILayout.Height(contentData.items[itemIndex].textData.textSize.y + textPadding * kGlobals.skinSize)});
			}
			if (contentData.items[itemIndex].imageData != null) {
				imageLayoutOptions = (GUILayoutOption[]) RuntimeServices.AddArrays(typeof(GUILayoutOption), imageLayoutOptions, new GUILayoutOption[]{GUILayout.Height(contentData.items[itemIndex].imageData.imageSize.y + textPadding * kGlobals.skinSize)});
			}
			
			// color box top
			if (contentData.items[itemIndex].headerData != null && contentData.items[itemIndex].headerData.text != string.Empty && contentData.items[itemIndex].headerData.text != null) {
				GUILayout.BeginHorizontal();
				localRc = contentData.items[itemIndex].headerData.Render((int) rect.width, titleStyle, headerLayoutOptions, isRTL, this);
				GUILayout.EndHorizontal();
				GUI.Box(new Rect(0, localRc.y, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
				GUI.Box(new Rect(0, localRc.y + localRc.height, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
				
				// comps
				if(contentData.items[itemIndex].closable) {
					string styleName = "Text Game Window Button " + (!contentData.items[itemIndex].closed ? "Compact" : "Full");
					GUIStyle closeStyle = GUI.skin.GetStyle(styleName);
					// The icon sits at the right edge, or at the left margin for right-to-left,
					// and is centred vertically on the header. Its style name depends on the
					// closed state.
					Rect closeRect = new Rect(isRTL ? closeStyle.margin.left : (rect.width - closeStyle.fixedWidth - closeStyle.margin.right), localRc.y + localRc.height * 0.5f - closeStyle.fixedHeight * 0.5f, closeStyle.fixedWidth, closeStyle.fixedHeight);
					GUI.Label(closeRect, string.Empty, closeStyle);
					// The whole header rect is an invisible button that flips closed, before the
					// body below is considered in this same pass.
					if(GUI.Button(localRc, string.Empty, textStyle)) contentData.items[itemIndex].closed = !contentData.items[itemIndex].closed;
				}
				
				if (!IsSizeValid(new Vector2(localRc.width, localRc.height))) oversized = true;
				else cumulativeRect.height = cumulativeRect.height + localRc.height;
			} else if(i > 0) {
				GUI.Box(new Rect(0, localRc.y + localRc.height, rect.width, separatorStyle.fixedHeight), string.Empty, separatorStyle);
			}
			
			// middle
			GUILayout.BeginHorizontal();
			// Text takes precedence: an item's image is drawn only when the item has no non-empty
			// text. Neither is drawn while the item is closable and closed.
			if (contentData.items[itemIndex].textData != null && contentData.items[itemIndex].textData.text != string.Empty && contentData.items[itemIndex].textData.text != null && (!contentData.items[itemIndex].closable || !contentData.items[itemIndex].closed )) {
				localRc = contentData.items[itemIndex].textData.Render((int) rect.width, textStyle, textLayoutOptions, isRTL, this);	
				// A valid size adds to the running height, while any invalid size marks the whole
				// layout as oversized.
				if (!IsSizeValid(new Vector2(localRc.width, localRc.height))) oversized = true;
				else cumulativeRect.height = cumulativeRect.height + localRc.height;
			} else if (contentData.items[itemIndex].imageData != null && contentData.items[itemIndex].imageData.image != null) {
				if (!contentData.items[itemIndex].closable || !contentData.items[itemIndex].closed ) {
					localRc = contentData.items[itemIndex].imageData.Render(textStyle, imageLayoutOptions, isRTL, new Vector2(0, textPadding), (int) rect.width);
					
					if (!IsSizeValid(new Vector2(localRc.width, localRc.height))) oversized = true;
					else cumulativeRect.height = cumulativeRect.height + localRc.height;
				}
			}
			GUILayout.EndHorizontal();
		}
		
		// Zeroing the rect hands Update a zero size, rather than a partial height, for its resize
		// check.
		if (oversized) cumulativeRect = new Rect(0,0,0,0);
	}
	
	protected override void LoadTextsFromXML() {
		int i;
		
		if (rootNode != null) {
			// The data node is the root child at xmlChildIndex. The content list is rebuilt from
			// scratch, and each content gets the index path {xmlChildIndex, i}.
			dataNode = rootNode.children[xmlChildIndex];
			if (dataNode != null) {
				data = new WindowInfoContentData[0];
				for (i = 0; i < dataNode.children.Length; i++) {
					WindowInfoContentData contentData = new WindowInfoContentData(dataNode.children[i], new int[]{xmlChildIndex, i}, this);
					data = (WindowInfoContentData[]) RuntimeServices.AddArrays(typeof(WindowInfoContentData), data, new WindowInfoContentData[]{contentData});
				}
			} else {
				DebugLog("LoadTextsFromXML - no data Node @" + xmlChildIndex);
			}
		} else {
			DebugLog("LoadTextsFromXML - no XML");
		}
	}
	
	protected override void Content(Rect rect, bool isRTL, Event @event) {
		Content(rect, isRTL, @event, false);
	}
	
	/// <summary>
	/// Draws only when contentIndex is inside data, but always returns cumulativeRect, which still
	/// holds the previous result when nothing was drawn.
	/// </summary>
	public override Rect Content(Rect rect, bool isRTL, Event @event, bool doOverride) {
		if (data.Length > contentIndex) {
			DrawContent(rect, isRTL, @event, data[contentIndex]);
		}
		
		return this.cumulativeRect;
	}
	
	protected override void DebugLog(string debugLog) {
		Debug.Log("WindowInfo: " + debugLog);
	}
	
	public override void OnDisable() {
		base.OnDisable();
	}
	
	public override void OnSkinChanged(object[] @params) {
		// Skin changes only clear the cached styles, and DrawContent rebuilds them on its next
		// call.
		ResetStyle();
	}
	
	// Apply language dependent changes
	public override void OnLanguageChanged(object[] @params) {
		base.OnLanguageChanged(@params);
		
		ResetStyle();
	}
	
	public override void ResetStyle() {
		titleStyle = null;
		textStyle = null;
		separatorStyle = null;
	}
	
	public override void UpdateImages() {
		// Needs an ImageLoader and a valid contentIndex. When both hold, every item of the current
		// content re-fetches its image on each Update.
		if(imageLoader && contentIndex < data.Length) {
			int i;
			
			for(i = 0; i < data[contentIndex].items.Length; i++) UpdateContentImage(data[contentIndex].items[i]);
		}
	}
	
	public override void UpdateContentImage(WindowInfoItemData contentNode) {
		// Items without image data, or with an empty path, are skipped.
		if(contentNode.imageData != null && contentNode.imageData.path != string.Empty) contentNode.imageData.image = imageLoader.GetImage(contentNode.imageData.path, contentNode.imageData.multiLanguage);
	}
	
	public override void SkinSizeMultiply() {
		base.SkinSizeMultiply();
		
		skinSizeMultiplyCounter = 5;
	}
	
	/// <summary>
	/// The first parameter goes through Convert.ToInt32, so numeric strings and boxed numbers are
	/// both accepted, and null becomes 0.
	/// </summary>
	public override void SetContentIndex(object[] @params) {
	    this.contentIndex = System.Convert.ToInt32(@params[0]);
	}
	
    public override void SetClosable(object[] @params) {
        closable = System.Convert.ToBoolean(@params[0]);
    }

	public override void SetHorizontalAlign(object[] @params) {
		string str = @params[0] as string;
		
		// Only these four exact strings change the alignment. Any other value, including a
		// non-string, leaves it unchanged.
		if (str == "Left")   horizontalAlign = HorizontalAlign.Left;   else
		if (str == "Right")  horizontalAlign = HorizontalAlign.Right;  else
		if (str == "Center") horizontalAlign = HorizontalAlign.Center; else
		if (str == "None")   horizontalAlign = HorizontalAlign.None;
	}
	
	public override void SetItemClosable(int _contentIndex, int _itemIndex, bool _closable, bool _closed) {
		// Only upper bounds are checked, and indexes past the end are ignored.
		if (_contentIndex < data.Length && _itemIndex < data[_contentIndex].items.Length) {
			data[_contentIndex].items[_itemIndex].closable = _closable;
			data[_contentIndex].items[_itemIndex].closed = _closed;
		}
	}
	
	public override void SetItemOrder(int _contentIndex, int[] _itemOrder) {
		if (_contentIndex < data.Length) {
	 		// The array is stored as given, so it has to hold a valid item index for each position
	 		// read by DrawContent and GetAllText.
	 		data[_contentIndex].itemOrder = _itemOrder;
		}
	}
	
	/// <summary>
	/// Appends the XML node to the current content's XML children so a later reload keeps it,
	/// creates its item data with path {xmlChildIndex, contentIndex, newItemIndex}, and places it
	/// at display position itemIndex. For example, itemOrder {0, 1, 2} with itemIndex 1 gives
	/// newItemIndex 3 and the slots {-1, 3, -1, -1}. Filling the gaps in the old order then gives
	/// {0, 3, 1, 2}.
	/// </summary>
	public override void AddItem(XMLNode node, int itemIndex) {
		int newItemIndex = data[contentIndex].items.Length;
		rootNode.children[xmlChildIndex].children[contentIndex].children = (XMLNode[]) RuntimeServices.AddArrays(typeof(XMLNode), rootNode.children[xmlChildIndex].children[contentIndex].children, new XMLNode[]{node});
		WindowInfoItemData itemData = new WindowInfoItemData(node, new int[]{xmlChildIndex, contentIndex, newItemIndex}, this);
		
		int[] newItemOrder = new int[newItemIndex + 1];
		
		for(int i = 0; i < newItemOrder.Length; i++) newItemOrder[i] = -1;
		
		newItemOrder[itemIndex] = newItemIndex;
		
		int orderIndex = 0;
		
		for(int i = 0; i < newItemOrder.Length; i++) {
			if(newItemOrder[i] == -1) {
				newItemOrder[i] = data[contentIndex].itemOrder[orderIndex];
				orderIndex++;
			}
		}
		
		data[contentIndex].items = (WindowInfoItemData[]) RuntimeServices.AddArrays(typeof(WindowInfoItemData), data[contentIndex].items, new WindowInfoItemData[]{itemData});
		data[contentIndex].itemOrder = newItemOrder;
	}
	
	public override void GetSpeech() {
		GetSpeech(null);
	}
	
	/// <summary>
	/// Builds the spoken text with GetAllText, using the same textData filter, and passes it with
	/// GetTextToSpeechType() to GetSpeechByType.
	/// </summary>
	public override void GetSpeech(TextRenderData textData) {
		string allText = GetAllText(textData);
		k.textToSpeech.GetSpeechByType(allText, GetTextToSpeechType());
	}
	
	public override string GetAllText() {
		return GetAllText(null);
	}
	
	/// <summary>
	/// Joins the header and text strings of the current content in display order, each followed by
	/// ". ". With a null textData every part is read. When textData is an item's header, that
	/// item's header and text are read unless the item is closable and open. When textData is an
	/// item's text, only that text is read. Line breaks are then turned into spaces.
	/// </summary>
	public override string GetAllText(TextRenderData textData) {
		string str = string.Empty;
		int itemIndex;
		
		if(contentIndex > -1 && contentIndex < data.Length) {
			for (var i = 0; i < data[contentIndex].items.Length; i++) {
				itemIndex = data[contentIndex].itemOrder[i];
				if(data[contentIndex].items[itemIndex] != null) {
					bool readHeader = false;
					bool readText = false;
					
					if(textData != null) {
						if(data[contentIndex].items[itemIndex].headerData == textData) if(data[contentIndex].items[itemIndex].closable) {
							if(data[contentIndex].items[itemIndex].closed) {
								readHeader = true;
								readText = true;
							}
						} else {
							readHeader = true;
							readText = true;
						}
						if(data[contentIndex].items[itemIndex].textData == textData) readText = true;
					} else {
						readHeader = true;
						readText = true;
					}
					
					if(readHeader && data[contentIndex].items[itemIndex].headerData != null && data[contentIndex].items[itemIndex].headerData.text != string.Empty) {
						str = str + data[contentIndex].items[itemIndex].headerData.text;
						str = str + ". ";
					}
					
					if(readText && data[contentIndex].items[itemIndex].textData != null && data[contentIndex].items[itemIndex].textData.text != string.Empty) {
						str = str + data[contentIndex].items[itemIndex].textData.text;
						str = str + ". ";
					}
				}
			}
		}
		
		str = str.Replace("\n", " ");
		
		return str;
	}
	
}
