/*
 * Three IMGUI windows built on kWindow that take their texts from the language XML, or from a JSON
 * service for path-style ids, and size themselves to fit their content. WindowData turns child
 * nodes into rows of one or two columns. Its Content call rebuilds texts and widths in ContentInit
 * whenever UpdateTexts has cleared textsUpdated, draws the rows, reads them aloud on a click and
 * then resizes the window. WindowDifficulty fills a text dictionary on enable, start and language
 * change, and draws up to three buttons that send their level index to the logic object.
 * WindowEvaluateScale shows one label chosen by the result given to SetResult and a restart
 * button, and speaks that label when its texts load.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Rows are rebuilt lazily: UpdateTexts only clears textsUpdated, and the next ContentInit reloads
/// the title and rows, measures the widths and applies RTL conversion, in that order.
/// </summary>
[Serializable]
public class WindowData : kWindow
{
	/// <summary>
	/// Pixel gap between the two columns; it is also added into newWidth and into the title width
	/// cap.
	/// </summary>
	public int columnGap;
	public int rowGap;
	/// <summary>
	/// Index into dataXML.children that selects this window's node.
	/// </summary>
	public int xmlChildIndex;
	/// <summary>
	/// Child index used by GetNode(true) to pick the sub-node whose children become rows.
	/// </summary>
	public int contentIndex;
	/// <summary>
	/// When false, CalcColumnsWidth measures no rows, so both column widths fall back to their
	/// maxWidth.
	/// </summary>
	public bool autosize;
	public ItemStruct texts;
	[global::UnityEngine.HideInInspector]
	public GUIStyle windowStyle;
	public bool readOnContentIndexChange;
	/// <summary>
	/// Cleared by UpdateTexts and set by ContentInit after a rebuild; false means the rows must be
	/// reloaded.
	/// </summary>
	protected bool textsUpdated;
	protected WindowDataStruct[] data;
	/// <summary>
	/// Measured widths that CalcColumnsWidth sets and the draw code uses; ContentInit may widen
	/// column 2 so the title fits.
	/// </summary>
	protected int currentTitleWidth;
	protected int currentColumnWidth1;
	protected int currentColumnWidth2;
	/// <summary>
	/// Unscaled maxWidth values captured in Awake; OnSkinChanged always scales from these so
	/// repeated skin changes do not compound.
	/// </summary>
	protected int originalColumnWidth1;
	protected int originalColumnWidth2;
	/// <summary>
	/// Snapshots from the last width calculation; ContentInit compares them with the current
	/// settings to decide whether to measure again.
	/// </summary>
	protected int lastMaxTitleWidth;
	protected int lastMaxColumnWidth1;
	protected int lastMaxColumnWidth2;
	protected int lastXmlChildIndex;
	protected int lastContentIndex;
	protected bool lastClosable;
	protected bool lastAutosize;
	protected WindowIconType lastIconType;
	/// <summary>
	/// Total content width, column1 + gap + column2 or the title minimum if larger; one-column rows
	/// also span this width.
	/// </summary>
	protected int newWidth;
	/// <summary>
	/// Set once a Fire1 release is seen over the content area; the next check reads the content and
	/// clears it.
	/// </summary>
	protected bool contentClicked;
	public WindowData()
	{
		columnGap = 10;
		rowGap = 4;
		autosize = true;
		texts = new ItemStruct();
		// Starts as an empty array so the row loops have something to iterate before GetWindowData
		// first runs.
		data = new WindowDataStruct[0];
		lastIconType = WindowIconType.None;
	}
	[NonSerialized]
	public static string version = "1.0.5";
	public override void Awake()
	{
		// Captured before any skin scaling. Example: original 200 with skinSize 1.5 gives 300, and
		// a later skinSize of 2 gives 400, not 600.
		originalColumnWidth1 = texts.column1.maxWidth;
		originalColumnWidth2 = texts.column2.maxWidth;
		lastMaxColumnWidth1 = texts.column1.maxWidth;
		lastMaxColumnWidth2 = texts.column2.maxWidth;
		base.Awake();
	}
	public override void UpdateTexts()
	{
		textsUpdated = false;
	}
	public override void SetContentIndex(object[] @params)
	{
		// The first parameter must unbox to an int; the reload waits for the next draw.
		contentIndex = ((int)Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[0]));
		UpdateTexts();
	}
	public override void SetXmlChildIndex(object[] @params)
	{
		xmlChildIndex = ((int)Boo.Lang.Runtime.RuntimeServices.UnboxInt32(@params[0]));
		UpdateTexts();
	}
	/// <summary>
	/// Draws each row with data into a horizontal group, using the widths worked out in
	/// ContentInit.
	/// </summary>
	protected override void ContentData(Rect rect, bool isRTL, Event @event)
	{
		// Copies of the skin's Label style, so changing colour, padding and alignment here leaves
		// the shared skin style untouched.
		GUIStyle column1Style = new GUIStyle(GUI.skin.GetStyle("Label"));
		GUIStyle column2Style = new GUIStyle(GUI.skin.GetStyle("Label"));
		GUIStyle fullWidthStyle = new GUIStyle(GUI.skin.GetStyle("Label"));
		if (texts.column1.customTextColor)
		{
			column1Style.normal.textColor = texts.column1.textColor;
		}
		if (texts.column2.customTextColor)
		{
			column2Style.normal.textColor = texts.column2.textColor;
		}
		if (texts.fullWidthColumn.customTextColor)
		{
			fullWidthStyle.normal.textColor = texts.fullWidthColumn.textColor;
		}
		// Padding and margin are set to zero so each label is exactly as wide as its computed
		// column width.
		column1Style.padding = new RectOffset(0, 0, 0, 0);
		column2Style.padding = new RectOffset(0, 0, 0, 0);
		fullWidthStyle.padding = new RectOffset(0, 0, 0, 0);
		column1Style.margin = new RectOffset(0, 0, 0, 0);
		column2Style.margin = new RectOffset(0, 0, 0, 0);
		fullWidthStyle.margin = new RectOffset(0, 0, 0, 0);
		// Left and Right swap anchors in RTL mode, and Center stays centred. Any other value keeps
		// the Label style's own alignment.
		WindowHorizontalAlign align = texts.column1.align;
		if (align == WindowHorizontalAlign.Left)
		{
			column1Style.alignment = ((!isRTL) ? TextAnchor.UpperLeft : TextAnchor.UpperRight);
		}
		else
		{
			if (align == WindowHorizontalAlign.Center)
			{
				column1Style.alignment = TextAnchor.UpperCenter;
			}
			else
			{
				if (align == WindowHorizontalAlign.Right)
				{
					column1Style.alignment = ((!isRTL) ? TextAnchor.UpperRight : TextAnchor.UpperLeft);
				}
			}
		}
		WindowHorizontalAlign align2 = texts.column2.align;
		if (align2 == WindowHorizontalAlign.Left)
		{
			column2Style.alignment = ((!isRTL) ? TextAnchor.UpperLeft : TextAnchor.UpperRight);
		}
		else
		{
			if (align2 == WindowHorizontalAlign.Center)
			{
				column2Style.alignment = TextAnchor.UpperCenter;
			}
			else
			{
				if (align2 == WindowHorizontalAlign.Right)
				{
					column2Style.alignment = ((!isRTL) ? TextAnchor.UpperRight : TextAnchor.UpperLeft);
				}
			}
		}
		WindowHorizontalAlign align3 = texts.fullWidthColumn.align;
		if (align3 == WindowHorizontalAlign.Left)
		{
			fullWidthStyle.alignment = ((!isRTL) ? TextAnchor.UpperLeft : TextAnchor.UpperRight);
		}
		else
		{
			if (align3 == WindowHorizontalAlign.Center)
			{
				fullWidthStyle.alignment = TextAnchor.UpperCenter;
			}
			else
			{
				if (align3 == WindowHorizontalAlign.Right)
				{
					fullWidthStyle.alignment = ((!isRTL) ? TextAnchor.UpperRight : TextAnchor.UpperLeft);
				}
			}
		}
		// Defaults are taken after the per-column custom colours, so a row without its own colour
		// falls back to the column colour.
		Color defaultColor1 = column1Style.normal.textColor;
		Color defaultColor2 = column2Style.normal.textColor;
		Color defaultColor3 = fullWidthStyle.normal.textColor;
		int rowIndex = 0;
		WindowDataStruct[] rows = data;
		int length = rows.GetLength(0);
		while (rowIndex < length)
		{
			WindowDataStruct windowDataStruct = rows[rowIndex];
			if (windowDataStruct.HasData())
			{
				// The shared styles are set back to the column defaults before a row's own custom
				// colour is written into them, so it does not carry over to later rows.
				column1Style.normal.textColor = defaultColor1;
				column2Style.normal.textColor = defaultColor2;
				fullWidthStyle.normal.textColor = defaultColor3;
				// A row colour applies only when GetWindowData both parsed it and set the matching
				// hasCustomColor flag.
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(windowDataStruct.color1, null) && windowDataStruct.hasCustomColor1)
				{
					column1Style.normal.textColor = windowDataStruct.color1;
					// One-column rows are drawn with fullWidthStyle, so the column 1 colour is
					// copied there too.
					if (windowDataStruct.OneColumn())
					{
						fullWidthStyle.normal.textColor = windowDataStruct.color1;
					}
				}
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(windowDataStruct.color2, null) && windowDataStruct.hasCustomColor2)
				{
					column2Style.normal.textColor = windowDataStruct.color2;
				}
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				if (windowDataStruct.OneColumn())
				{
					GUILayout.Label(windowDataStruct.data1, fullWidthStyle, new GUILayoutOption[]
					{
						GUILayout.Width((float)newWidth)
					});
				}
				else
				{
					if (windowDataStruct.TwoColumns())
					{
						// In RTL mode column 2 is laid out first, which puts column 1 on the
						// right.
						if (isRTL)
						{
							GUILayout.Label(windowDataStruct.data2, column2Style, new GUILayoutOption[]
							{
								GUILayout.Width((float)currentColumnWidth2)
							});
							GUILayout.Space((float)columnGap);
							GUILayout.Label(windowDataStruct.data1, column1Style, new GUILayoutOption[]
							{
								GUILayout.Width((float)currentColumnWidth1)
							});
						}
						else
						{
							GUILayout.Label(windowDataStruct.data1, column1Style, new GUILayoutOption[]
							{
								GUILayout.Width((float)currentColumnWidth1)
							});
							GUILayout.Space((float)columnGap);
							GUILayout.Label(windowDataStruct.data2, column2Style, new GUILayoutOption[]
							{
								GUILayout.Width((float)currentColumnWidth2)
							});
						}
					}
				}
				GUILayout.EndHorizontal();
				// Adds a spacer row of height rowGap between rows, but not after the last one.
				if (rowIndex < data.Length - 1)
				{
					GUILayout.BeginHorizontal(new GUILayoutOption[]
					{
						GUILayout.Height((float)rowGap)
					});
					GUILayout.Space(3f);
					GUILayout.EndHorizontal();
				}
			}
			rowIndex++;
		}
	}
	/// <summary>
	/// Builds one speech string from the raw, unconverted texts. Example: a one-column row "A" adds
	/// "A ", and a two-column row "B","C" adds "B. C. ". Newlines become spaces before the text
	/// goes to text-to-speech under the type "WindowData", the same type that ContentIndexChanged
	/// and OnDisable stop.
	/// </summary>
	public override void ReadContent()
	{
		string text = string.Empty;
		WindowDataStruct[] rows = data;
		int rowIndex = 0;
		int length = rows.GetLength(0);
		while (rowIndex < length)
		{
			if (rows[rowIndex].HasData())
			{
				if (rows[rowIndex].OneColumn())
				{
					text = Boo.Lang.Runtime.RuntimeServices.op_Addition(text, Boo.Lang.Runtime.RuntimeServices.op_Addition(rows[rowIndex].rawData1, " "));
				}
				else
				{
					if (rows[rowIndex].TwoColumns())
					{
						text = Boo.Lang.Runtime.RuntimeServices.op_Addition(text, Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(rows[rowIndex].rawData1, ". "), rows[rowIndex].rawData2), ". "));
					}
				}
			}
			rowIndex++;
		}
		k.textToSpeech.GetSpeechByType(text.Replace("\n", " "), "WindowData");
	}
	/// <summary>
	/// Runs at the start of every Content call and keeps the rows, widths and newWidth current
	/// before ContentData draws.
	/// </summary>
	protected override void ContentInit(Rect rect, bool isRTL, Event @event)
	{
		WindowData windowData = this;
		// Mathf.Clamp with the value itself as the upper bound turns a negative gap into 0 and
		// leaves other values as they are.
		columnGap = Mathf.Clamp(columnGap, 0, columnGap);
		rowGap = Mathf.Clamp(rowGap, 0, rowGap);
		// An index change stops the audio and clears textsUpdated, so the rebuild below runs in
		// this same call.
		if (lastXmlChildIndex != xmlChildIndex || lastContentIndex != contentIndex)
		{
			ContentIndexChanged();
		}
		// The title must load first because CalcColumnsWidth measures it. Widths must exist before
		// ConvertToRTL, which wraps text to them.
		if (!textsUpdated)
		{
			windowData.GetWindowTitle();
			windowData.GetWindowData();
			windowData.CalcColumnsWidth();
			windowData.ConvertToRTL();
			textsUpdated = true;
		}
		GUIStyle currentIconStyle = GetCurrentIconStyle(k.data.IsRightToLeft());
		Vector2 iconSize = currentIconStyle.CalcSize(new GUIContent(string.Empty));
		GUIStyle titleStyle = GUI.skin.GetStyle("Window Title Label");
		GUIStyle closeButtonStyle = GUI.skin.GetStyle("Window Close Button");
		GUIStyle windowHeaderStyle = GUI.skin.GetStyle("Window Header");
		float fixedWidth = closeButtonStyle.fixedWidth;
		// Smallest width that fits the icon, the title and the title label's margins and padding.
		// Example: icon margin 4, icon 20, title 150, margins 5+5 and padding 3+3 give 190.
		float minWidth = (float)currentIconStyle.margin.right + iconSize.x + (float)currentTitleWidth + (float)titleStyle.margin.left + (float)titleStyle.margin.right + (float)titleStyle.padding.left + (float)titleStyle.padding.right;
		newWidth = currentColumnWidth1 + currentColumnWidth2 + columnGap;
		// If the columns are narrower than the title needs, column 2 is widened. Example:
		// 60+80+10=150 against 190 plus a close button of 24 gives newWidth 214, and column 2
		// becomes 214-(60+10)=144.
		if (newWidth < (closable ? (minWidth + fixedWidth) : minWidth))
		{
			newWidth = ((!closable) ? ((int)minWidth) : ((int)(minWidth + fixedWidth)));
			currentColumnWidth2 = newWidth - (currentColumnWidth1 + columnGap);
		}
		// A recalculation resets column 2 to its measured width. The next call widens it again to
		// the same newWidth, which then matches lastMaxTitleWidth, so the values settle after one
		// extra pass.
		if (lastMaxColumnWidth1 != texts.column1.maxWidth || lastMaxColumnWidth2 != texts.column2.maxWidth || lastMaxTitleWidth != newWidth || lastClosable != closable || lastIconType != iconType || lastAutosize != autosize)
		{
			lastMaxTitleWidth = newWidth;
			lastMaxColumnWidth1 = texts.column1.maxWidth;
			lastMaxColumnWidth2 = texts.column2.maxWidth;
			lastAutosize = autosize;
			lastClosable = closable;
			lastIconType = iconType;
			windowData.CalcColumnsWidth();
		}
		windowStyle = GUI.skin.GetStyle("Window Data Content");
	}
	/// <summary>
	/// Resizes only on Repaint, when the layout rects are final. Width is newWidth plus the content
	/// style's horizontal padding, and height comes from the last layout rect.
	/// </summary>
	protected override void ContentWindowResize(Rect rect, bool isRTL, Event @event)
	{
		if (@event.type == EventType.Repaint)
		{
			Rect lastRect = GUILayoutUtility.GetLastRect();
			ResizeToContentSize((int)((float)newWidth + windowStyle.padding.left + windowStyle.padding.right), (int)lastRect.height);
		}
	}
	/// <summary>
	/// Order matters: ContentInit prepares the rows and widths, ContentData draws inside a vertical
	/// group whose rect the click test and the resize read through GetLastRect.
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		ContentInit(rect, isRTL, @event);
		GUILayout.BeginVertical(windowStyle, new GUILayoutOption[0]);
		ContentData(rect, isRTL, @event);
		GUILayout.EndVertical();
		// When Fire1 is released over the content, the first test sets the flag and the second
		// test, true in the same call, reads the content and clears the flag.
		if (!contentClicked && GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition) && Input.GetButtonUp("Fire1"))
		{
			contentClicked = true;
		}
		if (contentClicked && Input.GetButtonUp("Fire1"))
		{
			if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition))
			{
				ReadContent();
			}
			contentClicked = false;
		}
		ContentWindowResize(rect, isRTL, @event);
	}
	protected override void ContentIndexChanged()
	{
		// Stops speech for the old content before the indexes are recorded and the rows are marked
		// for reload.
		k.textToSpeech.StopAudio("WindowData");
		lastXmlChildIndex = xmlChildIndex;
		lastContentIndex = contentIndex;
		UpdateTexts();
	}
	/// <summary>
	/// Sets the title to the dots string, then tries the top node's "cim" and then the
	/// GetNode(true) node's "cim"; the later success wins. A block that throws is ignored and
	/// leaves the previous title. rawTitle keeps the unconverted text for non-display uses.
	/// </summary>
	private void GetWindowTitle()
	{
		WindowData windowData = this;
		title = kConstants.STRING_TRIPLE_DOTS;
		try
		{
			XMLNode node = windowData.GetNode(false);
			title = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.attributes["cim"]);
			rawTitle = title;
			if (k.data.IsRightToLeft())
			{
				title = kConverter.TextToRTL(title);
			}
		}
		catch (Exception)
		{
		}
		try
		{
			XMLNode node2 = windowData.GetNode(true);
			title = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node2.attributes["cim"]);
			rawTitle = title;
			if (k.data.IsRightToLeft())
			{
				title = kConverter.TextToRTL(title);
			}
		}
		catch (Exception)
		{
		}
	}
	/// <summary>
	/// Without children it returns dataXML.children[xmlChildIndex]. With children, if any child of
	/// that node has its own children, it returns the child at contentIndex, or the node itself
	/// when contentIndex is out of range.
	/// </summary>
	private XMLNode GetNode(bool includeChildren)
	{
		int childIndex;
		XMLNode node = kData.language.dataXML.children[xmlChildIndex];
		XMLNode result;
		if (includeChildren)
		{
			if (node.children.GetLength(0) > 0)
			{
				childIndex = 0;
				while (childIndex < node.children.GetLength(0))
				{
					if (node.children[childIndex].children.GetLength(0) > 0)
					{
						if (node.children.GetLength(0) > contentIndex)
						{
							node = node.children[contentIndex];
						}
						break;
					}
					childIndex++;
				}
			}
			result = node;
		}
		else
		{
			result = node;
		}
		return result;
	}
	/// <summary>
	/// Rebuilds data from the children of the GetNode(true) node. Each try block is independent, so
	/// "adatok1" overrides "adat1" and "adatok2" overrides "adat2" when present, and
	/// "nolang_color1"/"nolang_color2" override the shared "nolang_color". A row is kept only if
	/// data1 or data2 is non-empty. If the outer block throws, the rows added so far remain.
	/// </summary>
	private void GetWindowData()
	{
		WindowData windowData = this;
		data = new WindowDataStruct[0];
		try
		{
			XMLNode node = windowData.GetNode(true);
			int childIndex = 0;
			int length = node.children.GetLength(0);
			while (childIndex < length)
			{
				WindowDataStruct windowDataStruct = new WindowDataStruct();
				try
				{
					windowDataStruct.data1 = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["adat1"]);
					windowDataStruct.rawData1 = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["adat1"]);
					windowDataStruct.rtl1 = kConverter.StringToBoolean(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["nolang_rtl1"]));
				}
				catch (Exception)
				{
				}
				try
				{
					windowDataStruct.data1 = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["adatok1"]);
					windowDataStruct.rawData1 = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["adatok1"]);
					windowDataStruct.rtl1 = kConverter.StringToBoolean(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["nolang_rtl1"]));
				}
				catch (Exception)
				{
				}
				try
				{
					windowDataStruct.data2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["adat2"]);
					windowDataStruct.rawData2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["adat2"]);
					windowDataStruct.rtl2 = kConverter.StringToBoolean(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["nolang_rtl2"]));
				}
				catch (Exception)
				{
				}
				try
				{
					windowDataStruct.data2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["adatok2"]);
					windowDataStruct.rawData2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["adatok2"]);
					windowDataStruct.rtl2 = kConverter.StringToBoolean(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["nolang_rtl2"]));
				}
				catch (Exception)
				{
				}
				try
				{
					windowDataStruct.color1 = kConverter.HexToColor(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["nolang_color"]));
					windowDataStruct.hasCustomColor1 = true;
					windowDataStruct.color2 = kConverter.HexToColor(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["nolang_color"]));
					windowDataStruct.hasCustomColor2 = true;
				}
				catch (Exception)
				{
				}
				try
				{
					windowDataStruct.color1 = kConverter.HexToColor(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["nolang_color1"]));
					windowDataStruct.hasCustomColor1 = true;
				}
				catch (Exception)
				{
				}
				try
				{
					windowDataStruct.color2 = kConverter.HexToColor(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.children[childIndex].attributes["nolang_color2"]));
					windowDataStruct.hasCustomColor2 = true;
				}
				catch (Exception)
				{
				}
				if (!kUtils.StringEmpty(windowDataStruct.data1) || !kUtils.StringEmpty(windowDataStruct.data2))
				{
					// AddArrays returns a new, longer array on each append, which is stored back
					// into data.
					windowData.data = (WindowDataStruct[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(WindowDataStruct), windowData.data, new WindowDataStruct[]
					{
						windowDataStruct
					});
				}
				childIndex++;
			}
		}
		catch (Exception)
		{
		}
	}
	/// <summary>
	/// Measures single-line widths. The title is capped at column1.maxWidth + gap +
	/// column2.maxWidth, and each column takes the widest two-column row capped at its maxWidth.
	/// Example: caps 150, 10 and 120 turn a 320 title into 280, and column 2 texts of 60 and 200
	/// give 120. Widths still 0 afterwards, such as with no two-column rows, fall back to maxWidth.
	/// </summary>
	private void CalcColumnsWidth()
	{
		GUISkin currentGUISkin = kService.skinManager.GetCurrentGUISkin();
		GUIStyle style = GUI.skin.GetStyle("Window Title Label");
		if (currentGUISkin)
		{
			currentTitleWidth = 0;
			currentColumnWidth1 = 0;
			currentColumnWidth2 = 0;
			GUIStyle label = currentGUISkin.label;
			bool wordWrap = label.wordWrap;
			// Word wrap is turned off so CalcSize reports the full single-line width, and it is
			// restored once measuring ends.
			label.wordWrap = false;
			Vector2 titleSize = style.CalcSize(new GUIContent(title));
			if ((float)currentTitleWidth < titleSize.x)
			{
				if (titleSize.x > (float)(texts.column1.maxWidth + columnGap + texts.column2.maxWidth))
				{
					currentTitleWidth = texts.column1.maxWidth + columnGap + texts.column2.maxWidth;
				}
				else
				{
					if ((float)currentTitleWidth < titleSize.x)
					{
						currentTitleWidth = (int)titleSize.x;
					}
				}
			}
			if (autosize)
			{
				int rowIndex = 0;
				WindowDataStruct[] rows = data;
				int length = rows.GetLength(0);
				while (rowIndex < length)
				{
					WindowDataStruct windowDataStruct = rows[rowIndex];
					if (windowDataStruct.HasData() && windowDataStruct.TwoColumns())
					{
						Vector2 column1Size = currentGUISkin.label.CalcSize(new GUIContent(windowDataStruct.data1));
						Vector2 column2Size = currentGUISkin.label.CalcSize(new GUIContent(windowDataStruct.data2));
						if ((float)currentColumnWidth1 < column1Size.x)
						{
							if (column1Size.x > (float)texts.column1.maxWidth)
							{
								currentColumnWidth1 = texts.column1.maxWidth;
							}
							else
							{
								if ((float)currentColumnWidth1 < column1Size.x)
								{
									currentColumnWidth1 = (int)column1Size.x;
								}
							}
						}
						if ((float)currentColumnWidth2 < column2Size.x)
						{
							if (column2Size.x > (float)texts.column2.maxWidth)
							{
								currentColumnWidth2 = texts.column2.maxWidth;
							}
							else
							{
								if ((float)currentColumnWidth2 < column2Size.x)
								{
									currentColumnWidth2 = (int)column2Size.x;
								}
							}
						}
					}
					rowIndex++;
				}
			}
			label.wordWrap = wordWrap;
		}
		if (currentTitleWidth == 0)
		{
			currentTitleWidth = texts.column1.maxWidth + columnGap + texts.column2.maxWidth;
		}
		if (currentColumnWidth1 == 0)
		{
			currentColumnWidth1 = texts.column1.maxWidth;
		}
		if (currentColumnWidth2 == 0)
		{
			currentColumnWidth2 = texts.column2.maxWidth;
		}
	}
	/// <summary>
	/// Only with a skin and in RTL mode, and only for rows whose rtl flag is set, the display text
	/// is rebuilt from the raw text at the column width; one-column rows use the full width of both
	/// columns plus the gap. Because it starts from raw text, running it again does not convert
	/// twice.
	/// </summary>
	private void ConvertToRTL()
	{
		GUISkin currentGUISkin = k.skinManager.GetCurrentGUISkin();
		if ((bool)currentGUISkin && kService.data.IsRightToLeft())
		{
			int rowIndex = 0;
			WindowDataStruct[] rows = data;
			int length = rows.GetLength(0);
			while (rowIndex < length)
			{
				WindowDataStruct windowDataStruct = rows[rowIndex];
				if (windowDataStruct.HasData())
				{
					if (windowDataStruct.OneColumn())
					{
						if (windowDataStruct.rtl1)
						{
							if (kService.data.IsRightToLeft())
							{
								windowDataStruct.data1 = kConverter.TextToRTL(windowDataStruct.rawData1, (float)(currentColumnWidth1 + currentColumnWidth2 + columnGap), currentGUISkin.label);
							}
							else
							{
								windowDataStruct.data1 = kConverter.WordWrap(windowDataStruct.rawData1, (float)(currentColumnWidth1 + currentColumnWidth2 + columnGap), currentGUISkin.label);
							}
						}
					}
					else
					{
						if (windowDataStruct.rtl1)
						{
							if (kService.data.IsRightToLeft())
							{
								windowDataStruct.data1 = kConverter.TextToRTL(windowDataStruct.rawData1, (float)currentColumnWidth1, currentGUISkin.label);
							}
							else
							{
								windowDataStruct.data1 = kConverter.WordWrap(windowDataStruct.rawData1, (float)currentColumnWidth1, currentGUISkin.label);
							}
						}
						if (windowDataStruct.rtl2)
						{
							if (kService.data.IsRightToLeft())
							{
								windowDataStruct.data2 = kConverter.TextToRTL(windowDataStruct.rawData2, (float)currentColumnWidth2, currentGUISkin.label);
							}
							else
							{
								windowDataStruct.data2 = kConverter.WordWrap(windowDataStruct.rawData2, (float)currentColumnWidth2, currentGUISkin.label);
							}
						}
					}
				}
				rowIndex++;
			}
		}
	}
	/// <summary>
	/// Stops this window's speech, resets the widths and snapshots to the current maxWidth and
	/// marks the texts for reload, so the window rebuilds when shown again.
	/// </summary>
	public override void OnDisable()
	{
		if ((bool)k.textToSpeech)
		{
			k.textToSpeech.StopAudio("WindowData");
		}
		currentColumnWidth1 = texts.column1.maxWidth;
		currentColumnWidth2 = texts.column2.maxWidth;
		lastMaxColumnWidth1 = texts.column1.maxWidth;
		lastMaxColumnWidth2 = texts.column2.maxWidth;
		UpdateTexts();
		base.OnDisable();
	}
	public override void OnLanguageChanged(object[] @params)
	{
		// Before initialization there is nothing to refresh, so language changes are ignored.
		if (initialized)
		{
			UpdateTexts();
		}
	}
	/// <summary>
	/// The scaled maxWidth no longer matches lastMaxColumnWidth, so the next ContentInit measures
	/// again even though textsUpdated is not cleared here.
	/// </summary>
	public override void OnSkinChanged(object[] @params)
	{
		texts.column1.maxWidth = (int)((float)originalColumnWidth1 * kGlobals.skinSize);
		texts.column2.maxWidth = (int)((float)originalColumnWidth2 * kGlobals.skinSize);
	}
}
/// <summary>
/// Up to three buttons, one for each of "szint1" to "szint3", each read from the node at
/// xmlChildIndex. Clicking one sends its index to the logic object and hides the window.
/// </summary>
[Serializable]
public class WindowDifficulty : kWindow
{
	/// <summary>
	/// Half of this margin is added below each button and counted in the window height.
	/// </summary>
	public float buttonMargin;
	public int xmlChildIndex;
	public Logic logic;
	/// <summary>
	/// Maps text ids to display text. LoadTexts clears it first because Dictionary.Add throws on a
	/// duplicate key.
	/// </summary>
	protected Dictionary<string, string> texts;
	/// <summary>
	/// Extra ids loaded as slash-separated JSON paths before the XML ids.
	/// </summary>
	protected string[] textIds;
	protected XMLNode rootNode;
	public WindowDifficulty()
	{
		buttonMargin = 6f;
		texts = new Dictionary<string, string>();
		textIds = new string[0];
	}
	public override void Awake()
	{
		base.Awake();
	}
	public override void Start()
	{
		LoadTexts();
	}
	public override void Update()
	{
		base.Update();
	}
	/// <summary>
	/// Title width plus room for the close button and icon, but never less than maxWidth. Example:
	/// title 100, closable and centred gives 55, and an icon 20 wide adds 28, so 183 unless
	/// maxWidth is larger.
	/// </summary>
	public override float GetTitleSizeMinimum(float maxWidth)
	{
		GUIStyle style = GUI.skin.GetStyle("Window Title Label");
		Vector2 titleSize = style.CalcSize(new GUIContent(title));
		int extraWidth = 10;
		if (closable)
		{
			extraWidth = ((titleAlign != WindowTitleAlign.Center) ? 30 : 55);
		}
		if (iconType != WindowIconType.None)
		{
			GUIStyle currentIconStyle = GetCurrentIconStyle(k.data.IsRightToLeft());
			Vector2 iconSize = currentIconStyle.CalcSize(new GUIContent(string.Empty));
			extraWidth = (int)((float)extraWidth + (iconSize.x + 8f));
		}
		return Mathf.Max(titleSize.x + (float)extraWidth, maxWidth);
	}
	protected override void Header(Rect rect, bool isRTL, Event @event)
	{
		base.Header(rect, isRTL, @event);
	}
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		// Width starts at the title minimum and grows to the widest button. Height adds each
		// button's height and half margin, plus 10 scaled by skinSize. Example: three buttons of
		// 30 with margin 6 give 3*(30+3)=99, plus 10 at skinSize 1, so 109.
		rect.width = GetTitleSizeMinimum(contentRect.width);
		int level = default(int);
		string[] levelTextIds = new string[]
		{
			"szint1",
			"szint2",
			"szint3"
		};
		GUIStyle buttonStyle = new GUIStyle("button");
		float totalHeight = (float)0;
		level = 0;
		while (level < levelTextIds.GetLength(0))
		{
			// A level whose id is missing from texts gets no button and adds nothing to the
			// height.
			if (texts.ContainsKey(levelTextIds[level]))
			{
				string text = texts[levelTextIds[level]];
				Vector2 buttonSize = buttonStyle.CalcSize(new GUIContent(text));
				rect.width = Mathf.Max(rect.width, buttonSize.x);
				float buttonHeight = buttonStyle.CalcHeight(new GUIContent(text), rect.width);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				if (GUILayout.Button(text, buttonStyle, new GUILayoutOption[0]))
				{
					int[] args = new int[]
					{
						level
					};
					// The level index goes as a one-element int array; DontRequireReceiver means
					// no error is raised if nothing handles SetDifficulty.
					logic.gameObject.SendMessage("SetDifficulty", args, SendMessageOptions.DontRequireReceiver);
					Hide();
				}
				GUILayout.EndHorizontal();
				GUILayout.Space(buttonMargin * 0.5f);
				totalHeight += buttonHeight + buttonMargin * 0.5f;
			}
			level++;
		}
		ResizeToContentSize((int)rect.width, (int)(totalHeight + 10f * kGlobals.skinSize));
	}
	protected override void Footer(Rect rect, bool isRTL, Event @event)
	{
		base.Header(rect, isRTL, @event);
	}
	public override void OnDisable()
	{
		base.OnDisable();
	}
	public override void OnLanguageChanged(object[] @params)
	{
		LoadTexts();
	}
	public override void OnSkinChanged(object[] @params)
	{
	}
	/// <summary>
	/// Unknown ids give the dots string instead of throwing.
	/// </summary>
	protected override string GetText(string id)
	{
		string result = string.Empty;
		if (texts.ContainsKey(id))
		{
			result = texts[id];
		}
		else
		{
			result = kConstants.STRING_TRIPLE_DOTS;
		}
		return result;
	}
	protected override void GetWindowTitle()
	{
		title = GetText("cim");
	}
	public override void OnEnable()
	{
		LoadTexts();
	}
	/// <summary>
	/// JSON ids load first, then the XML ids under xmlChildIndex, and the title is taken last
	/// because it reads "cim" from the filled dictionary.
	/// </summary>
	protected override void LoadTexts()
	{
		int i = default(int);
		texts.Clear();
		for (i = 0; i < textIds.GetLength(0); i++)
		{
			AddText(textIds[i]);
		}
		AddText("cim", new int[]
		{
			xmlChildIndex
		});
		AddText("szint1", new int[]
		{
			xmlChildIndex
		});
		AddText("szint2", new int[]
		{
			xmlChildIndex
		});
		AddText("szint3", new int[]
		{
			xmlChildIndex
		});
		GetWindowTitle();
	}
	protected override void AddText(string id)
	{
		AddText(id, new int[0]);
	}
	public override void Hide()
	{
		base.Hide();
		Debug.Log("Hide");
	}
	public override void Show()
	{
		base.Show();
		Debug.Log("SHOW");
	}
	/// <summary>
	/// With an index list it walks dataXML children by each index in turn. An index out of range,
	/// or a missing attribute, stores "?", and nothing is stored when dataXML is null. Without
	/// indexes the id is a JSON path. Example: "a/b/c" gives parentPath "a/b/" and key "c". A
	/// missing path or a failed read stores the dots string.
	/// </summary>
	protected virtual void AddText(string id, int[] indexList)
	{
		int i = default(int);
		if (indexList.GetLength(0) > 0)
		{
			rootNode = kData.language.dataXML;
			if (rootNode != null)
			{
				XMLNode node = rootNode;
				for (i = 0; i < indexList.GetLength(0); i++)
				{
					if (node.children.GetLength(0) > indexList[i])
					{
						node = node.children[indexList[i]];
					}
					else
					{
						node = null;
						break;
					}
				}
				if (node != null && node.HasAttribute(id))
				{
					if (k.data.IsRightToLeft())
					{
						// In RTL mode the converter also gets the type name joined with the text
						// as its second argument.
						texts.Add(id, kConverter.TextToRTL(node.attributes[id], Boo.Lang.Runtime.RuntimeServices.op_Addition(GetType().Name, node.attributes[id])));
					}
					else
					{
						texts.Add(id, node.attributes[id]);
					}
				}
				else
				{
					texts.Add(id, "?");
				}
			}
		}
		else
		{
			if (!kUtils.StringEmpty(id))
			{
				string[] pathParts = id.Split("/"[0]);
				string parentPath = string.Empty;
				string key = string.Empty;
				for (i = 0; i < pathParts.GetLength(0); i++)
				{
					if (i < pathParts.GetLength(0) - 1)
					{
						parentPath = Boo.Lang.Runtime.RuntimeServices.op_Addition(parentPath, Boo.Lang.Runtime.RuntimeServices.op_Addition(pathParts[i], "/"));
					}
					else
					{
						key = pathParts[i];
					}
				}
				if (kJson.JsonContainsKey(kData.language.service, id))
				{
					try
					{
						JsonData jsonData = kJson.JsonGetData(kData.language.service, parentPath);
						string value = kJson.JsonToString(jsonData[key]);
						if (kService.data.IsRightToLeft())
						{
							value = kConverter.TextToRTL(value);
						}
						texts.Add(id, value);
					}
					catch (Exception)
					{
						texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
					}
				}
				else
				{
					texts.Add(id, kConstants.STRING_TRIPLE_DOTS);
				}
			}
		}
	}
}
/// <summary>
/// Shows the label for the current result and a restart button that restarts and then hides the
/// window.
/// </summary>
[Serializable]
public class WindowEvaluateScale : WindowEvaluate
{
	/// <summary>
	/// None matches none of the branches below, so no result label is drawn.
	/// </summary>
	public LogicScaleGameResult result;
	private string restart;
	private string measure1;
	private string measure2;
	private string flawless;
	private string wrong;
	private string good;
	private string lucky;
	public WindowEvaluateScale()
	{
		result = LogicScaleGameResult.None;
	}
	public override void Awake()
	{
		base.Awake();
	}
	public override void SetResult(LogicScaleGameResult _result)
	{
		result = _result;
	}
	/// <summary>
	/// Texts load once per textsUpdated reset. The result label is centred between flexible spaces,
	/// and on Repaint the window resizes to the vertical group's rect.
	/// </summary>
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		if (!textsUpdated)
		{
			GetWindowTitle();
			GetWindowTexts();
			textsUpdated = true;
		}
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.Space(8f);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		if (result == LogicScaleGameResult.Good)
		{
			GUILayout.Label(good, new GUILayoutOption[0]);
		}
		else
		{
			if (result == LogicScaleGameResult.Wrong)
			{
				GUILayout.Label(wrong, new GUILayoutOption[0]);
			}
			else
			{
				if (result == LogicScaleGameResult.Flawless)
				{
					GUILayout.Label(flawless, new GUILayoutOption[0]);
				}
				else
				{
					if (result == LogicScaleGameResult.Lucky)
					{
						GUILayout.Label(lucky, new GUILayoutOption[0]);
					}
				}
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(8f);
		GUILayout.Box(string.Empty, "Evaluate Separator", new GUILayoutOption[0]);
		if (GUILayout.Button(restart, "Evaluate Button Restart", new GUILayoutOption[0]))
		{
			DoRestartClick();
		}
		GUILayout.EndVertical();
		if (@event.type == EventType.Repaint)
		{
			Rect lastRect = GUILayoutUtility.GetLastRect();
			ResizeToContentSize((int)lastRect.width, (int)lastRect.height);
		}
	}
	/// <summary>
	/// No try block here, so a bad xmlChildIndex or a missing first child throws out of this call.
	/// </summary>
	protected override void GetWindowTitle()
	{
		title = kConstants.STRING_TRIPLE_DOTS;
		title = kData.language.dataXML.children[xmlChildIndex].attributes["cim"];
		rawTitle = title;
		if (kService.data.IsRightToLeft())
		{
			title = kConverter.TextToRTL(title);
		}
	}
	/// <summary>
	/// All texts come from the first child of the node at xmlChildIndex. The result text is spoken
	/// before RTL conversion, so speech gets the raw text. SetResult does not clear textsUpdated,
	/// so the spoken text follows result as it was when the texts last loaded.
	/// </summary>
	protected override void GetWindowTexts()
	{
		restart = kData.language.dataXML.children[xmlChildIndex].children[0].attributes["restart"];
		measure1 = kData.language.dataXML.children[xmlChildIndex].children[0].attributes["measure1"];
		measure2 = kData.language.dataXML.children[xmlChildIndex].children[0].attributes["measure2"];
		flawless = kData.language.dataXML.children[xmlChildIndex].children[0].attributes["flawless"];
		wrong = kData.language.dataXML.children[xmlChildIndex].children[0].attributes["wrong"];
		good = kData.language.dataXML.children[xmlChildIndex].children[0].attributes["good"];
		lucky = kData.language.dataXML.children[xmlChildIndex].children[0].attributes["lucky"];
		string resultText = string.Empty;
		if (result == LogicScaleGameResult.Good)
		{
			resultText = good;
		}
		else
		{
			if (result == LogicScaleGameResult.Wrong)
			{
				resultText = wrong;
			}
			else
			{
				if (result == LogicScaleGameResult.Flawless)
				{
					resultText = flawless;
				}
				else
				{
					if (result == LogicScaleGameResult.Lucky)
					{
						resultText = lucky;
					}
				}
			}
		}
		k.textToSpeech.GetSpeechByType(resultText, "WindowEvaluate");
		if (k.data.IsRightToLeft())
		{
			restart = kConverter.TextToRTL(restart);
			measure1 = kConverter.TextToRTL(measure1);
			measure2 = kConverter.TextToRTL(measure2);
			flawless = kConverter.TextToRTL(flawless);
			wrong = kConverter.TextToRTL(wrong);
			good = kConverter.TextToRTL(good);
			lucky = kConverter.TextToRTL(lucky);
		}
	}
	protected override void DoRestartClick()
	{
		base.DoRestartClick();
		Hide();
	}
	/// <summary>
	/// Stops speech under "WindowEvaluate", the same type GetWindowTexts uses when it starts it.
	/// </summary>
	public override void OnDisable()
	{
		k.textToSpeech.StopAudio("WindowEvaluate");
		base.OnDisable();
	}
}
