/*
 * Builds and draws a window of icon-and-text rows taken from one child of the language XML.
 * GetXMLData runs when data is loaded and when the language changes. It reads the window title and
 * turns the XML into pages through AddNotationWindowData, which matches each row's id attribute
 * against the icon textures by name. Content draws only the page picked by contentIndex, centres
 * the rows on their widest text, speaks a row when it is clicked, and resizes the window to fit.
 * In right-to-left languages the text is converted and the layout is mirrored.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// One drawable row. text may be RTL-converted while rawText stays as read from the XML. textSize
/// is only filled in by NotationWindow.Content, so it is zero until the row has been drawn once.
/// </summary>
[Serializable]
public class NotationWindowDataRow
{
	public string text;
	
	public string rawText;
	
	public Texture2D icon;
	
	public Vector2 textSize;
	
	/// <summary>
	/// rawText is left null here; AddNotationWindowData assigns it right after construction.
	/// </summary>
	public NotationWindowDataRow(string _text, Texture2D _icon)
	{
		this.text = _text;
		this.icon = _icon;
	}
}

[Serializable]
public class NotationWindowData
{
	public string title;
	
	public NotationWindowDataRow[] rows;
	
	public NotationWindowData()
	{
		// Starts empty so pages can be built by appending rows with AddArrays.
		this.rows = new NotationWindowDataRow[0];
	}
}

[Serializable]
public class NotationWindow : kWindow
{
	public Texture2D[] icons;

	public int iconGap;

	public int iconSize;

	/// <summary>
	/// Index into the children of the language data XML, selecting the node this window reads.
	/// </summary>
	public int xmlChildIndex;

	/// <summary>
	/// Page to draw; any value outside 0 to contentData.Length - 1 draws nothing and skips the
	/// resize.
	/// </summary>
	public int contentIndex;

	private NotationWindowData[] contentData;

	/// <summary>
	/// The value of this attribute is compared with icon texture names to pick each row's icon.
	/// </summary>
	private string ATTRIBUTE_ID;

	private string ATTRIBUTE_TEXT;

	private string ATTRIBUTE_TITLE;

	public NotationWindow()
	{
		this.icons = new Texture2D[0];
		this.iconGap = 4;
		this.iconSize = 32;
		this.contentData = new NotationWindowData[0];
		this.ATTRIBUTE_ID = "nolang_id";
		this.ATTRIBUTE_TEXT = "text";
		this.ATTRIBUTE_TITLE = "cim";
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override void OnDataLoaded()
	{
		this.GetXMLData();
	}

	public override void GetXMLData()
	{
		// Cleared first so that reloading after a language change replaces the pages instead of
		// appending duplicates.
		this.contentData = new NotationWindowData[0];
		int i = 0;
		XMLNode xMLNode = kData.language.dataXML.children[this.xmlChildIndex];
		// A missing node, or one without children, leaves contentData empty.
		if (xMLNode != null && xMLNode.children.Length > 0)
		{
			if (xMLNode.HasAttribute(this.ATTRIBUTE_TITLE))
			{
				this.title = xMLNode.attributes[this.ATTRIBUTE_TITLE];
				// rawTitle keeps the unconverted title.
				this.rawTitle = this.title;
				if (k.data.IsRightToLeft())
				{
					this.title = kConverter.TextToRTL(this.title);
				}
			}
			// Only the first child decides the layout. If it has children, every child becomes a
			// page, even one with no rows. Otherwise the node itself is a single page whose
			// children are its rows.
			if (xMLNode.children[0].children.Length > 0)
			{
				for (i = 0; i < xMLNode.children.Length; i++)
				{
					this.AddNotationWindowData(xMLNode.children[i]);
				}
			}
			else
			{
				this.AddNotationWindowData(xMLNode);
			}
		}
	}

	public override void AddNotationWindowData(XMLNode node)
	{
		int i = 0;
		int j = 0;
		NotationWindowData notationWindowData = new NotationWindowData();
		if (node.HasAttribute(this.ATTRIBUTE_TITLE))
		{
			// Reads the title from the node whose attribute was checked.
			// When the attribute is absent, the page inherits whatever title was last set on the
			// window.
			this.title = node.attributes[this.ATTRIBUTE_TITLE];
			if (k.data.IsRightToLeft())
			{
				this.title = kConverter.TextToRTL(this.title);
			}
		}
		// In the multi-page case, a page without its own title attribute takes the title currently
		// stored on the window, which is either the node's title or the previous page's title.
		notationWindowData.title = this.title;
		for (i = 0; i < node.children.Length; i++)
		{
			// Children that lack either the text or the id attribute are skipped and produce no
			// row.
			if (node.children[i].HasAttribute(this.ATTRIBUTE_TEXT) && node.children[i].HasAttribute(this.ATTRIBUTE_ID))
			{
				string rowText = node.children[i].attributes[this.ATTRIBUTE_TEXT];
				string rawText = node.children[i].attributes[this.ATTRIBUTE_TEXT];
				if (k.data.IsRightToLeft())
				{
					rowText = kConverter.TextToRTL(rowText);
				}
				string iconId = node.children[i].attributes[this.ATTRIBUTE_ID];
				Texture2D icon = null;
				// The first texture whose name equals the id is used. If none matches, icon stays
				// null and the row is still added.
				for (j = 0; j < this.icons.Length; j++)
				{
					if (iconId == this.icons[j].name)
					{
						icon = this.icons[j];
						break;
					}
				}
				NotationWindowDataRow notationWindowDataRow = new NotationWindowDataRow(rowText, icon);
				notationWindowDataRow.rawText = rawText;
				notationWindowData.rows = (NotationWindowDataRow[])RuntimeServices.AddArrays(typeof(NotationWindowDataRow), notationWindowData.rows, new NotationWindowDataRow[]
				{
					notationWindowDataRow
				});
			}
		}
		this.contentData = (NotationWindowData[])RuntimeServices.AddArrays(typeof(NotationWindowData), this.contentData, new NotationWindowData[]
		{
			notationWindowData
		});
	}

	protected override void Content(Rect rect, bool isRTL, Event e)
	{
		float gap = this.iconGap * kGlobals.skinSize;
		float iconHeight = this.iconSize * kGlobals.skinSize;
		GUIStyle style = GUI.skin.GetStyle("Window Title Label");
		Vector2 titleSize = style.CalcSize(new GUIContent(this.title));
		int titlePadding = 10;
		if (this.closable)
		{
			// The wider padding leaves room for the close button: 55 when the title is centred, 30
			// otherwise.
			titlePadding = ((this.titleAlign == WindowTitleAlign.Center) ? 55 : 30);
		}
		int i = 0;
		int j = 0;
		int y = 0;
		y = (int)((float)y + gap * 0.5f);
		int contentWidth = (int)(titleSize.x + (float)titlePadding);
		GUI.BeginGroup(rect);
		// widestText comes from the textSize values stored on the previous draw, so on the very
		// first draw it is 0 and the centring settles one frame later.
		float widestText = 0f;
		if (this.contentIndex > -1 && this.contentIndex < this.contentData.Length)
		{
			for (i = 0; i < this.contentData[this.contentIndex].rows.Length; i++)
			{
				if (this.contentData[this.contentIndex].rows[i].textSize.x > widestText)
				{
					widestText = this.contentData[this.contentIndex].rows[i].textSize.x;
				}
			}
		}
		float scaledIconWidth = 0f;
		if (this.contentIndex > -1 && this.contentIndex < this.contentData.Length)
		{
			// The window title is overwritten with the current page's title on every draw.
			this.title = this.contentData[this.contentIndex].title;
			for (i = 0; i < this.contentData[this.contentIndex].rows.Length; i++)
			{
				// The icon is scaled to iconSize height while keeping its aspect ratio. For
				// example, a 64x32 texture with iconSize 32 gives 64 * (32 / 32) = 64, which is
				// then multiplied by skinSize. A null icon gives 0.
				float iconWidth = (this.contentData[this.contentIndex].rows[i].icon == null) ? 0f : (float)this.contentData[this.contentIndex].rows[i].icon.width * (((float)this.iconSize + 0f) / (float)this.contentData[this.contentIndex].rows[i].icon.height);
				scaledIconWidth = iconWidth * kGlobals.skinSize;
				Rect iconRect;
				Rect labelRect;
				GUIStyle labelStyle = new GUIStyle("label");
				labelStyle.wordWrap = false;
				this.contentData[this.contentIndex].rows[i].textSize = labelStyle.CalcSize(new GUIContent(this.contentData[this.contentIndex].rows[i].text));
				// Centres the icon, the gap and the widest text inside the rect. With width 300,
				// icon 32, gap 4 and widest text 100, the offset is (300 - 36 - 100) / 2 = 82.
				float offsetX = (rect.width - (scaledIconWidth + gap) - widestText) * 0.5f;
				// The y part centres the label vertically against the icon height. j stays 0
				// throughout.
				Vector2 labelOffset = new Vector2((float)j + scaledIconWidth + gap + offsetX, (iconHeight - this.contentData[this.contentIndex].rows[i].textSize.y) * 0.5f);
				contentWidth = Mathf.Max(contentWidth, (int)this.contentData[this.contentIndex].rows[i].textSize.x);
				if (k.data.IsRightToLeft())
				{
					// Mirrored layout: the icon sits against the right edge and the label starts
					// at x 0.
					iconRect = new Rect(rect.width - scaledIconWidth - gap, (float)y, scaledIconWidth, iconHeight);
					labelRect = new Rect((float)j, (float)y + labelOffset.y, rect.width - labelOffset.x, iconHeight);
				}
				else
				{
					iconRect = new Rect((float)j + gap, (float)y, scaledIconWidth, iconHeight);
					labelRect = new Rect(labelOffset.x, (float)y + labelOffset.y, rect.width - labelOffset.x, iconHeight);
				}
				Color previousColor = GUI.color;
				Color guiColor = GUI.color;
				// The icon is drawn with the window's currentAlpha, and the previous GUI colour is
				// restored before the label is drawn.
				GUI.color = new Color(guiColor.r, guiColor.g, guiColor.b, this.currentAlpha);
				GUI.DrawTexture(iconRect, this.contentData[this.contentIndex].rows[i].icon);
				GUI.color = previousColor;
				GUI.Label(labelRect, this.contentData[this.contentIndex].rows[i].text);
				// A click on the label sends the unconverted rawText to text-to-speech.
				if (UnityEngine.Event.current.type == EventType.MouseDown && labelRect.Contains(UnityEngine.Event.current.mousePosition))
				{
					k.textToSpeech.GetSpeechByType(this.contentData[this.contentIndex].rows[i].rawText, "NotationWindow");
				}
				// Spacing is half a gap at the top, a full gap between rows and half a gap after
				// the last row. With 2 rows, iconHeight 32 and gap 4, the total is 2 + 32 + 4 + 32
				// + 2 = 72.
				y = (int)((float)y + iconHeight);
				if (i < this.contentData[this.contentIndex].rows.Length - 1)
				{
					y = (int)((float)y + gap);
				}
				else
				{
					y = (int)((float)y + gap * 0.5f);
				}
			}
			// The width adds the last row's scaled icon width and the gap to contentWidth.
			// contentWidth is the larger of the padded title width and every row's text width.
			this.ResizeToContentSize((int)(scaledIconWidth + gap + (float)contentWidth), y);
		}
		GUI.EndGroup();
	}

	public override void SetContentIndex(object[] parameters)
	{
		if (parameters.Length > 0)
		{
			// Only the first parameter is read, unboxed as an int. An empty array leaves the index
			// unchanged.
			this.contentIndex = RuntimeServices.UnboxInt32(parameters[0]);
		}
	}

	public override void OnDisable()
	{
		base.OnDisable();
	}

	public override void OnLanguageChanged(object[] parameters)
	{
		// Rebuilds all pages so titles and rows follow the new language.
		this.GetXMLData();
	}
}
