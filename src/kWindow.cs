/*
 * Base immediate-mode GUI window with a header, an optional footer and a content area chosen by
 * windowType, plus an optional icon, a close button and a title. Clicking the title sends its text
 * to speech. OnGUI refreshes the header, content and footer styles each pass. WindowFunc draws the
 * header, then the footer, then the content, because the content height is derived from the
 * footerRect just set. Header places the close button, icon and title for left-to-right or
 * right-to-left text and the title alignment. Content and Footer do nothing here.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class CustomIconStyleStruct
{
	/// <summary>
	/// Separate styles per text direction let a custom icon differ when the layout is mirrored;
	/// GetCurrentIconStyle picks one.
	/// </summary>
	public GUIStyle LeftToRight = new GUIStyle(GUIStyle.none);
	public GUIStyle RightToLeft = new GUIStyle(GUIStyle.none);
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Window")]
public class kWindow : kCustomWindow
{
	//==============================
	// PUBLIC VARIABLES
	//==============================
	public bool closable = true;

	public WindowIconType iconType = WindowIconType.None;
	public CustomIconStyleStruct customIconStyle = new CustomIconStyleStruct();

	public WindowTitleAlign titleAlign = WindowTitleAlign.Side;

	public WindowType windowType = WindowType.Header;
	//==============================



	//==============================
	// PROTECTED VARIABLES
	//==============================
	protected String title = String.Empty;
	/// <summary>
	/// rawTitle is the text sent to speech; it is filled from title on first use when empty.
	/// </summary>
	protected String rawTitle = String.Empty;

	protected GUIStyle headerStyle;
	protected GUIStyle contentStyle;
	protected GUIStyle footerStyle;

	protected Rect headerRect;
	protected Rect contentRect;
	protected Rect footerRect;

	protected float minimumHeaderWidth;

	/// <summary>
	/// Set when Fire1 is pressed over the title and cleared on release or when a drag starts, so
	/// only a press and release both on the title speak.
	/// </summary>
	protected bool titleClicked;

	// Relative to window
	protected Rect titleRect;
	/// <summary>
	/// Both rects are relative to the header area, so IsMouseOverTitle adds the window origin
	/// before testing.
	/// </summary>
	protected Rect closeRect;
	//==============================



	//==============================
	// CONSTRUCTOR
	//==============================
	public kWindow() { }
	//==============================



	//==============================
	// INHERITED FUNCTIONS
	//==============================
	override protected GUIStyle GetCurrentWindowStyle()
	{
		// No skin or an unlisted windowType leaves GUIStyle.none.
		GUIStyle temp = GUIStyle.none;
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();

		if(skin)
		{
			switch(windowType)
			{
				case(WindowType.Header):
					temp = skin.GetStyle("Window With Header");
					break;
				case(WindowType.HeaderAndFooter):
					temp = skin.GetStyle("Window With Header And Footer");
					break;
				case(WindowType.Quiz):
					temp = skin.GetStyle("Window Quiz");
					break;
				default:
					break;
			}
		}

		return temp;
	}

	override protected GUIStyle GetCurrentContentStyle()
	{
		GUIStyle temp = GUIStyle.none;
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();

		if(skin)
		{
			switch(windowType)
			{
				case(WindowType.Header):
					temp = skin.GetStyle("Window Content");
					break;
				case(WindowType.HeaderAndFooter):
					temp = skin.GetStyle("Window Content With Footer");
					break;
				case(WindowType.Quiz):
					temp = skin.GetStyle("Window Content Quiz");
					break;
				default:
					break;
			}
		}

		return temp;
	}

	override protected GUIStyle GetCurrentFooterStyle()
	{
		// A Header-only window has no footer, so its footer style stays GUIStyle.none.
		GUIStyle temp = GUIStyle.none;
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();

		if(skin)
		{
			switch(windowType)
			{
				case(WindowType.HeaderAndFooter):
					temp = skin.GetStyle("Window Footer");
					break;
				case(WindowType.Quiz):
					temp = skin.GetStyle("Window Footer Quiz");
					break;
				default:
					break;
			}
		}

		return temp;
	}

	override protected GUIStyle GetCurrentIconStyle(bool isRTL)
	{
		GUIStyle temp = GUIStyle.none;
		GUISkin skin = kService.skinManager.GetCurrentGUISkin();

		if(skin)
		{
			switch(iconType)
			{
				case(WindowIconType.Quiz):
					temp = skin.GetStyle("Window Icon Quiz");
					break;
				case(WindowIconType.OtherGame):
					temp = skin.GetStyle("Window Icon OtherGame");
					break;
				case(WindowIconType.TextGame):
					temp = skin.GetStyle("Window Icon TextGame");
					break;
				case(WindowIconType.Eye):
					temp = skin.GetStyle("Window Icon Eye");
					break;
				case(WindowIconType.Custom):
					temp = (!isRTL ? customIconStyle.LeftToRight : customIconStyle.RightToLeft);
					break;
				default:
					break;
			}
		}

		return temp;
	}
	
	override protected void ResizeToContentSize(int newContentWidth, int newContentHeight)
	{
		Vector2 temp = GetContentSizeOffset();
		// Content size plus chrome; content 300x200 with offset (20, 80) gives 320x280, and
		// SetSize runs only if that differs from the current size.
		int tempContentWidth = (int)(newContentWidth + temp.x);
		int tempContentHeight = (int)(newContentHeight + temp.y);

		if(width != tempContentWidth || height != tempContentHeight)
		{ SetSize(tempContentWidth, tempContentHeight); }
	}

	override protected Vector2 GetContentSizeOffset()
	{
		Vector2 temp = Vector2.zero;

		GUISkin skin = kService.skinManager.GetCurrentGUISkin();
		if(skin)
		{
			GUIStyle headerStyleTemp = skin.GetStyle("Window Header");
			GUIStyle contentStyleTemp = GetCurrentContentStyle();

			// Horizontal chrome is just the content style's left and right padding.
			temp.x = contentStyleTemp.padding.left + contentStyleTemp.padding.right;

			switch(windowType)
			{
				case(WindowType.HeaderAndFooter):
					// The footerStyle field is overwritten here; footerRect.height comes from the
					// last footer draw, so it is 0 until the footer has been drawn.
					footerStyle = skin.GetStyle("Window Footer");
					temp.y = footerRect.height + footerStyle.padding.top + footerStyle.padding.bottom;
					break;
				case(WindowType.Quiz):
					footerStyle = skin.GetStyle("Window Footer Quiz");
					temp.y = footerRect.height + footerStyle.padding.top + footerStyle.padding.bottom;
					break;
				default:
					break;
			}

			// Header height and padding apply to every window type; headerRect is likewise the
			// size from the last draw.
			temp.y += headerRect.height + headerStyleTemp.padding.top + headerStyleTemp.padding.bottom;
			temp.y += contentStyleTemp.padding.top + contentStyleTemp.padding.bottom;
		}

		return temp;
	}

	override public void Update()
	{
		base.Update();

		if(kGlobals.windowsVisible)
		{
			// Process TitleClicked if title is clicked
			if(!titleClicked && Input.GetButtonDown("Fire1"))
			{
				// A press only arms a click when it lands on the title.
				if(IsMouseOverTitle()) { titleClicked = true; }
			}

			// If mouse have been clicked on the title and then released
			// Mute any current speech to play new speech
			if(titleClicked && Input.GetButtonUp("Fire1"))
			{
				if(IsMouseOverTitle())
				{
					if(kUtils.StringEmpty(rawTitle)) { rawTitle = title; }
					// Speech is requested with the "WindowTitle" type for the title text.
					k.textToSpeech.GetSpeechByType(rawTitle, "WindowTitle");
				}
				titleClicked = false;
			}

			// Cancel Left Click if player dragging the Window
			if(titleClicked && isDragged) { titleClicked = false; }
		}
	}

	override public bool IsMouseOverTitle()
	{
		// headerStyle is read here, so this depends on OnGUI having fetched the header style at
		// least once.
		Rect temp = new Rect(windowRect.x + titleRect.x + headerStyle.padding.left, windowRect.y + titleRect.y, titleRect.width, titleRect.height);
		// A disabled component never reports the mouse over its title.
		bool result = enabled;
		if(result)
		{
			result = temp.Contains(kUtils.ReverseY(Input.mousePosition)); // Y-Reversed mouse position to be inderstanded by OnGUI space
		}
		return result;
	}

	override public void OnGUI()
	{
		if(initialized && kGlobals.windowsVisible)
		{
			// Making sure we are using window's skin
			GUI.skin = kService.skinManager.GetCurrentGUISkin();

			// Refresh depth
			GUI.depth = depth;

			// Apply current alpha
			float temp = currentAlpha;
			Color temp2 = GUI.color;
			temp2.a = temp;
			GUI.color = temp2;

			// Apply scaling and pivot options
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, pivotPoint);

			// Prevent window from going outside of screen
			StickToScreen();

			// Get Styles
			headerStyle = GUI.skin.GetStyle("Window Header");
			// Styles are fetched every pass so a skin change takes effect immediately; the draw
			// methods read these fields.
			contentStyle = GetCurrentContentStyle();
			footerStyle = GetCurrentFooterStyle();

			windowRect = GUI.Window(internalId, windowRect, WindowFunc, String.Empty, GetCurrentWindowStyle() );

			KeepOnScreen();

			// Release mouse events on EventType.Repaint
			if(Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
			{
				if(windowRect.Contains(Event.current.mousePosition))
				{
					Event.current.Use();
				}
			}

			// Restore old color
			temp = 1.0f;
			Color temp3 = GUI.color;
			temp3.a = temp;
			GUI.color = temp3;
		}
	}

	override protected void WindowFunc(int windowID)
	{
		// Cache RTL setting
		bool isRTL = kService.data.IsRightToLeft();

		// Set current alpha
		float temp = currentAlpha;
		Color temp2 = GUI.color;
		temp2.a = temp;
		GUI.color = temp2;

		// Stop dragging if mouse escape the window
		if(isDragged && !IsMouseOverWindow())
		{
			isDragged = false;
			kService.input.SetGUIDragging(false);
		}

		// Update moved state
		if(isDragged) { SetMoved(true); }

		// Draw Header
		GUIDrawHeader(isRTL, Event.current);

		// Draw Footer
		if(windowType == WindowType.HeaderAndFooter || windowType == WindowType.Quiz)
		{ GUIDrawFooter(isRTL, Event.current); }

		// Draw Content
		GUIDrawContent(isRTL, Event.current);

		// Make the window draggable
		if(draggable && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
		{
			// Only the header strip, of the header style's fixed height, acts as the drag handle.
			Rect dragWindow = new Rect(0, 0, windowRect.width, headerStyle.fixedHeight);
			isDragged = Event.current.type == EventType.MouseDrag;
			kService.input.SetGUIDragging(isDragged);
			GUI.DragWindow(dragWindow);
		}
	}

	override protected void GUIDrawHeader(bool isRTL, Event _event)
	{
		// Window width 300 with padding 10/10/5/5 and fixedHeight 40 gives (10, 5, 280, 30).
		headerRect = new Rect(
			headerStyle.padding.left,
			headerStyle.padding.top,
			windowRect.width - headerStyle.padding.left - headerStyle.padding.right,
			headerStyle.fixedHeight - headerStyle.padding.top - headerStyle.padding.bottom
		);

		GUILayout.BeginArea(headerRect);
		{
			Header(
				new Rect(
					0,
					0,
					headerRect.width,
					headerRect.height
				),
				isRTL,
				_event
			);
		}
		GUILayout.EndArea();
	}

	override protected void GUIDrawContent(bool isRTL, Event _event)
	{
		// With a footer the content ends at the footer's top; otherwise it runs to the window
		// bottom below the header's fixed height.
		contentRect = new Rect(
			contentStyle.padding.left,
			(headerRect.height + contentStyle.padding.top),
			(windowRect.width - contentStyle.padding.left - contentStyle.padding.right),
			(windowType == WindowType.HeaderAndFooter || windowType == WindowType.Quiz ? footerRect.y - headerRect.height - contentStyle.padding.top - contentStyle.padding.bottom : windowRect.height - headerStyle.fixedHeight - contentStyle.padding.top - contentStyle.padding.bottom)
		);

		GUILayout.BeginArea(contentRect);
		{
			Content(
				new Rect(
					0,
					0,
					contentRect.width,
					contentRect.height
				),
				isRTL,
				_event
			);
		}
		GUILayout.EndArea();
	}

	override protected void GUIDrawFooter(bool isRTL, Event _event)
	{
		// Pinned to the window bottom: height 300, fixedHeight 50, padding top 5 and bottom 5
		// gives y 250 and height 45.
		footerRect = new Rect(
			footerStyle.padding.left,
			windowRect.height - footerStyle.padding.bottom - footerStyle.fixedHeight + footerStyle.padding.top,
			windowRect.width - footerStyle.padding.left - footerStyle.padding.right,
			footerStyle.fixedHeight - footerStyle.padding.top
		);

		GUILayout.BeginArea(footerRect);
		{
			Footer(
				new Rect(
					0,
					0,
					footerRect.width,
					footerRect.height
				),
				isRTL,
				_event
			);
		}
		GUILayout.EndArea();
	}

	override protected void UpdateMinimumHeaderWidth(Rect rect, bool isRTL, Event _event)
	{
		// The total adds the title width, the label margin on the icon side when there is no icon,
		// the label margin on the close side when not closable, the icon and close widths, and the
		// area's border difference.
		minimumHeaderWidth = 0;
		float iconWidth = 0;
		float closeButtonWidth = 0;

		Vector2 titleSize = GUI.skin.GetStyle("Window Title Label").CalcSize(new GUIContent(title) );
		GUIStyle customIconStyleTemp = GetCurrentIconStyle(isRTL);
		GUIStyle closeButtonTemp = GUI.skin.GetStyle("Window Close Button");

		if(closable)
		{
			closeButtonWidth = closeButtonTemp.fixedWidth + closeButtonTemp.margin.left + closeButtonTemp.margin.right;
		}

		if(iconType != WindowIconType.None)
		{
			iconWidth = customIconStyleTemp.fixedWidth + customIconStyleTemp.margin.left + customIconStyleTemp.margin.right;
		}

		minimumHeaderWidth += titleSize.x;

		if(iconType == WindowIconType.None)
		{ minimumHeaderWidth += (!isRTL ? GUI.skin.GetStyle("Window Title Label").margin.left : GUI.skin.GetStyle("Window Title Label").margin.right); }

		if(!closable)
		{ minimumHeaderWidth += (!isRTL ? GUI.skin.GetStyle("Window Title Label").margin.right : GUI.skin.GetStyle("Window Title Label").margin.left); }

		switch(titleAlign)
		{
			case(WindowTitleAlign.Side):
				minimumHeaderWidth += iconWidth;
				minimumHeaderWidth += closeButtonWidth;
				break;
			case(WindowTitleAlign.Center):
			default:
				// A centred title needs the wider side reserved on both sides; icon 30 and close
				// 24 add 60.
				minimumHeaderWidth += (Mathf.Max(iconWidth, closeButtonWidth) * 2);
				break;
		}

		minimumHeaderWidth += width - rect.width; // substract discrepancies (ex. borders, margin, and/or padding)
	}


	override protected void Header(Rect rect, bool isRTL, Event _event)
	{
		// Cache Update Minimum Header Width result
		UpdateMinimumHeaderWidth(rect, isRTL, _event);

		// Close button
		GUIStyle closeButtonStyle = GUI.skin.GetStyle("Window Close Button");
		if(closable)
		{
			// The close button sits at the right edge left to right and at the left edge right to
			// left.
			closeRect = new Rect(
				(!isRTL ? rect.width - closeButtonStyle.fixedWidth - closeButtonStyle.margin.right : closeButtonStyle.margin.left),
				closeButtonStyle.margin.top,
				closeButtonStyle.fixedWidth,
				closeButtonStyle.fixedHeight
			);

			if(GUI.Button(closeRect, String.Empty, closeButtonStyle))
			{
				// Closing hides the window with both Hide flags set.
				Hide(true, true);
			}
		}

		// Draw a square area surrounded by pre-defined styles
		GUIStyle customIconStyleTemp = GetCurrentIconStyle(isRTL);
		Vector2 iconSize = customIconStyleTemp.CalcSize(new GUIContent(String.Empty) );
		Rect iconRect;
		if(iconType != WindowIconType.None)
		{
			// Calculate x depending on RTL
			float x;
			// In right-to-left layout the icon moves to the right edge, inset by its right margin.
			if(isRTL) { x = rect.width - customIconStyleTemp.margin.right - iconSize.x; }
			else { x = customIconStyleTemp.margin.left; }

			// Set Icon Rect
			iconRect = new Rect(
				x,
				customIconStyleTemp.margin.top,
				iconSize.x,
				iconSize.y
			);

			// Draw icon
			GUI.Box(iconRect, String.Empty, customIconStyleTemp);
		}

		// Title label
		GUIStyle titleLabelStyle = GUI.skin.GetStyle("Window Title Label");
		Vector2 titleSize = titleLabelStyle.CalcSize(new GUIContent(title) );
		switch(titleAlign)
		{
			case(WindowTitleAlign.Side):
				if(iconType == WindowIconType.None)
				{
					titleRect = new Rect(
						(!isRTL ? titleLabelStyle.margin.left : (rect.width - titleLabelStyle.margin.right - titleSize.x) ),
						titleLabelStyle.margin.top,
						titleSize.x,
						titleSize.y
					);
				}
				else
				{
					// With an icon the title starts after the icon and its margins, mirrored from
					// the right edge in right-to-left layout.
					titleRect = new Rect(
						(!isRTL ? (customIconStyleTemp.margin.left + iconSize.x + customIconStyleTemp.margin.right) : (rect.width - customIconStyleTemp.margin.right - iconSize.x - customIconStyleTemp.margin.left - titleSize.x)),
						titleLabelStyle.margin.top,
						titleSize.x,
						titleSize.y
					);
				}

				GUI.Label(titleRect, title, titleLabelStyle);
				break;
			case(WindowTitleAlign.Center):
				int leftWidth = titleLabelStyle.margin.left;

				if(iconType != WindowIconType.None) { leftWidth = (int)(customIconStyleTemp.fixedWidth + customIconStyleTemp.margin.left + customIconStyleTemp.margin.right); }

				if(closable)
				{ leftWidth = (int)Mathf.Max(leftWidth, closeButtonStyle.fixedWidth + closeButtonStyle.margin.left + closeButtonStyle.margin.right); }

				// The title is centred but never starts before the icon or close space; width 300
				// and title 100 give 100, and a 120 reserve gives 120.
				leftWidth = (int)Mathf.Max(leftWidth, rect.width * 0.5f - titleSize.x * 0.5f);

				titleRect = new Rect(
					leftWidth,
					titleLabelStyle.margin.top,
					titleSize.x,
					titleSize.y
				);

				GUI.Label(titleRect, title, titleLabelStyle);
				break;
			default:
				break;
		}
	}

	override protected void Content(Rect rect, bool isRTL, Event _event) { }

	override protected void Footer(Rect rect, bool isRTL, Event _event) { }

	override public void SetClosable(object[] _params)
	{
		// The message-style overload takes the flag from the first parameter and forwards it to
		// the bool overload.
		bool newClosable = RuntimeServices.UnboxBoolean(_params[0]);
		SetClosable(newClosable);
	}

	override public void SetClosable(bool _closable)
	{
		closable = _closable;
	}
	//==============================



	//==============================
	// END INHERITED
	//==============================
	//==============================



	//==============================
	// BASE FUNCTIONS
	//==============================
	override public void Main() { }
	//==============================



	//==============================
	// END BASE
	//==============================
	//==============================
} // End of script
