using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using RenderSharp;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/Page")]
public class kPage : kGUIBase
{
	// Public Variables
	public float scrollThreshold = 5f;
	public float scrollDamping = 5f;
	public float scrollSpeed = 1f;
	public float speed = 1f;
	public PageStyle style = PageStyle.Light;

	// Protected Variables
	protected string id = string.Empty;
	protected string title = string.Empty;
	
	protected float fromPositionX;
	protected float toPositionX;
	protected float currentPositionX;
	
	protected float currentScrollY ;
	protected float desiredScrollY;
	
	protected float smoothTime;
	
	protected PageState pageState = PageState.None;
	
	protected Rect pageRect = kConstants.NULLRECT;
	protected Rect headerRect = kConstants.NULLRECT;
	protected Rect contentScrollRect = kConstants.NULLRECT;
	protected Rect contentEntireRect = kConstants.NULLRECT;
	
	protected Vector2 scrollPosition = Vector2.zero;
	protected float scrollSize;

	protected bool scrollable;
	protected bool canScroll;
	protected bool canGesture;
	protected bool isScrolling;
	protected bool guiUpdated;
	protected bool isTouched;
	protected bool isMouseOverSlider;
	protected int defaultWidth = -1;

	protected GUIStyle pageStyle;

	// We use this boolean variable to check if the scrollbar appears or dissapears
	protected bool lastScrollable;

	// Unity-Specific Functions
	public override void Awake()
	{
		// We must disable the page to ensure a closed initial state
		this.SetEnabled(false);
	}

	public override void Update()
	{
		if(initialized && guiUpdated)
		{
			// Store old Axes values
			this.StoreOldAxes();

			// Change width if Opening or Closing
			if(pageState == PageState.Opening || pageState == PageState.Closing)
			{
				// smoothTime grows by speed per second, so with speed 1 the slide takes about one
				// second; SmoothStep clamps past 1, so overshooting time holds at toPositionX.
				smoothTime += Time.deltaTime * speed;
				currentPositionX = Mathf.Lerp(fromPositionX, toPositionX, Mathf.SmoothStep(0, 1, smoothTime));
				
				// Check if we have reached millimetric precission, if so set it to our desired value and resume
				if(Mathf.Abs(currentPositionX - toPositionX) < 0.01f)
				{
					currentPositionX = toPositionX;
					if(pageState == PageState.Opening)
					{
						pageState = PageState.Opened;
					}
					else if(pageState == PageState.Closing)
					{
						pageState = PageState.Closed;
						// HideImmediate disables the component, and OnDisable then resets every
						// position, scroll and rect field, so nothing after this point in the
						// frame should rely on them.
						this.HideImmediate();
					}
				}

				GUIStyle currentStyle = GetPageStyle();
				if(pageState == PageState.Opening && currentStyle != null)
				{
					// The target width is re-read every frame while opening, so a skin or style
					// width change during the slide retargets it rather than finishing at the old
					// width.
					toPositionX = GetPageFixedWidth();
				}
			}

			// Page is Opened, manipulate window according to user input
			// If opened, gestures should work
			if(pageState == PageState.Opened)
			{
				// Gesture Support
				float inputAxisX = 0f;
				float inputAxisY = 0f;
				bool isRTL = kService.data.IsRightToLeft();

				// Check if we can/should start scrolling
				if(Input.GetButtonDown("Fire1") && IsPositionOverScroll(Input.mousePosition))
				{
					isTouched = true;
				}

				if(isTouched && Input.GetButton("Fire1") && IsPositionOverScroll(Input.mousePosition))
				{
					inputAxisX = GetInputAxisX();
					inputAxisY = GetInputAxisY();

					// Gesture - Hide page
					if((canGesture && pageState == PageState.Opened && Mathf.Abs(inputAxisY * Time.deltaTime) < 0.1f) &&
						((isRTL && inputAxisX * Time.deltaTime < -0.15f) ||
						(!isRTL && inputAxisX * Time.deltaTime > 0.15f))) Hide();

					// Only Update scroll position if we are paused
					if(canScroll && scrollable)
					{
						desiredScrollY += inputAxisY * scrollSpeed;
						if(inputAxisY != 0) 
						{
							isScrolling = true;
							if(k.submenu.enabled) k.submenu.Hide();
						}
					}
				}
				else
				{
					isTouched = false;
				}

				if(canScroll && pageState != PageState.Closing && pageState != PageState.Closed)
				{
					// This checks if we have to stop the interpolation
					if(Mathf.Abs(this.currentScrollY - this.desiredScrollY) < 1f)
					{
						this.currentScrollY = Mathf.Ceil(this.desiredScrollY);
					}
					else
					{
						// Check bounds
						desiredScrollY = Mathf.Clamp(desiredScrollY, 0, scrollSize);
						
						// Smooth ScrollView movement
						this.currentScrollY = (scrollDamping <= 0) ? this.desiredScrollY : Mathf.Lerp(this.currentScrollY, this.desiredScrollY, Time.deltaTime * scrollDamping);
					}
					this.scrollPosition.y = this.currentScrollY;
					// isScrolling clears once within scrollThreshold pixels of the target, before
					// the motion fully stops.
					if(isScrolling && Mathf.Abs(this.currentScrollY - this.desiredScrollY) < this.scrollThreshold)
					{
						isScrolling = false;
					}
				}
			}

			// Store new Axes values
			this.StoreNewAxes();
		}
	}

	// Functions
	public override void Initialize()
	{
		base.Initialize();
		// base.Initialize runs every time, but page setup below runs once; title is read here so
		// it matches the language at startup.
		if(!initialized)
		{
			currentPositionX = 0;
			pageState = PageState.Closed;
			title = GetPageTitle();
			initialized = true;
		}
	}

	public virtual IEnumerator Show()
	{
		GUISkin currentSkin = k.skinManager.GetCurrentGUISkin();

		// First of all, wait until we are closed (scale effect)
		while (pageState == PageState.Closing) yield return new WaitForSeconds(0.1f);

		// Pages already Opening or Opened are left alone, so repeated Show calls neither restart
		// the slide nor raise the show event again.
		if(currentSkin && (pageState != PageState.Opening && pageState != PageState.Opened))
		{
			// Wait for closing effect
			yield return new WaitForSeconds(0.2f);

			// Store new dimensions
			GUIStyle pageStyle = GetPageStyle();
			// The slide starts from the current position, so reopening a partly closed page
			// continues from where it is.
			fromPositionX = currentPositionX;
			toPositionX = GetPageFixedWidth();
			smoothTime = 0;

			// Update window rects - pageRect
			this.UpdateRects();

			// Enable page so OnGUI is called
			this.SetEnabled(true);
			pageState = PageState.Opening;

			// Update Control system
			k.control.SetPage(id, true, SenderType.Value);

			// Send Event
			k.events.DoPageShow(this);
		}
	}

	public override void ShowImmediate()
	{
		// Unlike Show, this skips the slide, placing the page at full width and marking it Opened
		// in one step.
		if(GetPageStyle() != null)
		{
			currentPositionX = this.GetPageFixedWidth();
			pageState = PageState.Opened;
			
			// Update window rects - pageRect
			this.UpdateRects();
			
			// Enable page so OnGUI is called
			this.SetEnabled(true);
			
			// Update Control system
			k.control.SetPage(id, true, SenderType.Value);
			
			// Send Event
			k.events.DoPageShow(this);
		}
	}

	public override GUIStyle GetPageStyle()
	{
		pageStyle = k.skinManager.GetCurrentGUISkin().GetStyle(this.GetPageStylePrefix());
		return pageStyle;
	}

	public override int GetPageFixedWidth()
	{
		// defaultWidth of -1 or less means the skin style's fixedWidth decides the width; any
		// other value overrides it.
		return (defaultWidth <= -1) ? (int)this.GetPageStyle().fixedWidth : defaultWidth;
	}

	public override void Hide()
	{
		// Hide is a no-op on a disabled or already closing/closed page, so double clicks on the
		// close button start only one slide.
		if(this.enabled && pageState != PageState.Closing && pageState != PageState.Closed)
		{
			fromPositionX = currentPositionX;
			toPositionX = 0;
			smoothTime = 0;
			pageState = PageState.Closing;
		}
	}

	public override void HideImmediate()
	{
		this.SetEnabled(false);
		
		// Update Control system
		kService.control.SetPage(id, false, SenderType.Value);
		
		// Send Event
		kService.events.DoPageHide(this);
	}

	public override Rect GetRect()
	{
		return pageRect;
	}

	public virtual PageState GetState()
	{
		return pageState;
	}

	public override float GetVisibleWidth()
	{
		// Visible width is measured from the edge the page slides in from: the right screen edge
		// normally, the left edge in right-to-left mode.
		return !kService.data.IsRightToLeft() ? Screen.width - pageRect.x : pageRect.width + pageRect.x;
	}

	public override string GetId()
	{
		return id;
	}

	public override bool IsMouseOverPage()
	{
		return (this.enabled && pageRect.Contains(kUtils.ReverseY(Input.mousePosition)));
	}

	public override bool IsTouchOverPage()
	{
		// Only the most recent touch is tested.
		return (this.enabled && Input.touchCount > 0 && pageRect.Contains(kUtils.ReverseY(Input.GetTouch(Input.touchCount-1).position)));
	}

	public override void ResetScrollPosition()
	{
		scrollPosition = Vector2.zero;
		currentScrollY = 0f;
		desiredScrollY = 0f;
	}

	public override int GetContentMaxWidth()
	{
		int maxWidthOut = 0;

		// Get skin and style
		GUISkin currentSkin = k.skinManager.GetCurrentGUISkin();
		if (currentSkin)
		{
			string styleString = this.GetPageStylePrefix();
			GUIStyle pageStyle = this.GetPageStyle();
			GUIStyle contentStyle = currentSkin.GetStyle(styleString + " Content");
			GUIStyle scrollBarStyle = currentSkin.GetStyle(styleString + " Scrollbar");
			// The scrollbar's width, padding and margins are subtracted only when content is
			// taller than the view, plus a fixed 5 pixel allowance; with no skin the result is 0.
			maxWidthOut = (int)(this.GetPageFixedWidth() - pageStyle.padding.left - pageStyle.padding.right - (contentEntireRect.height <= contentScrollRect.height ? 0 : scrollBarStyle.fixedWidth + scrollBarStyle.padding.left + scrollBarStyle.padding.right + scrollBarStyle.margin.left + scrollBarStyle.margin.right) - contentStyle.padding.left - contentStyle.padding.right - 5);
		}
		return maxWidthOut;
	}

	public override void UpdateRects()
	{
		// Get skin and style
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if (currentSkin)
		{
			// Get GUIStyle
			GUIStyle pageStyle = this.GetPageStyle();
			// currentPositionX is how far the page has slid in; e.g. screen width 1000 and
			// position 300 gives x 700, while right-to-left with width 400 gives x -100.
			this.pageRect = new Rect(!kService.data.IsRightToLeft() ? Screen.width - currentPositionX : currentPositionX - this.GetPageFixedWidth(), kScreen.rect.top, this.GetPageFixedWidth(), kScreen.rect.height);
		}
	}

	public override PageState GetPageState()
	{
		return this.pageState;
	}

	// Protected Functions
	protected override string GetPageTitle()
	{
		string titleOut = string.Empty;
		if(kJson.JsonContainsKey(kData.language.service, "pages"))
		{
			try
			{
				// A missing pages/id/title entry throws in the lookup; it is logged and the title
				// stays empty rather than breaking the page.
				titleOut = kJson.JsonToString(kData.language.service["pages"][this.id]["title"]);
				if(kService.data.IsRightToLeft()) titleOut = kConverter.TextToRTL(titleOut);
			}
			catch (Exception ) {RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG + " - pages/" + this.id + "/title");}
		}

		return titleOut;
	}

	protected override bool IsPositionOverPage(Vector2 _position)
	{
		return pageRect.Contains(kUtils.ReverseY(_position));
	}

	protected override bool IsPositionOverScroll(Vector2 _position)
	{
		// contentScrollRect is relative to the page area, so the page origin is added to get
		// screen coordinates; mouse Y is flipped to GUI space.
		return new Rect(pageRect.x + contentScrollRect.x, pageRect.y + contentScrollRect.y, contentScrollRect.width, contentScrollRect.height).Contains(kUtils.ReverseY(_position));
	}

	protected override string GetPageStylePrefix(string styleName)
	{
		return (style == PageStyle.Dark ? kConstants.PAGE_STYLE_DARK : kConstants.PAGE_STYLE_LIGHT) + " " + styleName;
    }

	protected override string GetPageStylePrefix()
	{
		return (style == PageStyle.Dark ? kConstants.PAGE_STYLE_DARK : kConstants.PAGE_STYLE_LIGHT);
	}

	// Unity-Specific Functions
	public override void OnGUI()
	{
		if(initialized)
		{
			// Cache right-to-left option
			bool isRTL = k.data.IsRightToLeft();

			// Set GUI skin and depth
			GUI.skin = k.skinManager.GetCurrentGUISkin();
			GUI.depth = kConstants.GUI_DEPTH_PAGE;

			// Get GUIStyle
			GUIStyle pageStyle = this.GetPageStyle();
			// pageRect is rebuilt each GUI pass with the same rule as UpdateRects, so position
			// changes from Update show up without other calls.
			this.pageRect = new Rect(isRTL ? currentPositionX - this.GetPageFixedWidth() : Screen.width - currentPositionX, kScreen.rect.top, this.GetPageFixedWidth(), kScreen.rect.height);
			GUILayout.BeginArea(this.pageRect, pageStyle);
			this.GUIDrawPage(isRTL, Event.current);
			GUILayout.EndArea();

			// Block click events from going to the scene
			if(Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && (pageRect.Contains(Event.current.mousePosition))) Event.current.Use();

			// We need at least one OnGUI call in order to update GUI components, then we can manipulate data properly
			if(!guiUpdated && Event.current.type == EventType.Repaint) guiUpdated = true;
		}
	}

	protected override void GUIDrawPage(bool isRTL, Event _event)
	{
		// try-catch
		try
		{
			// Draw page
			GUILayout.BeginVertical();
				// Header
				this.GUIDrawHeader(isRTL, _event);
				GUILayout.BeginHorizontal();
					// We prevent our PGS to be shown until we have chosen the correct alpha
					if(!guiUpdated) GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0f);

					if(isRTL)
					{
						// We need to change the order of elements with right-to-left scripts
						this.GUIDrawScrollBar(isRTL, _event);
						this.GUIDrawScrollView(isRTL, _event);
					}
					else
					{
						// Draw every element from left to right
						this.GUIDrawScrollView(isRTL, _event);
						this.GUIDrawScrollBar(isRTL, _event);
					}

					// Restore full alpha
					GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();

			if(!((_event.type == EventType.Layout) || (_event.type == EventType.Repaint)))
			{
				// We cannot GUI.ScrollTo to a position when the scroll area\'s content hasnt been layouted, so we need to be
				// sure that the page is no longer in layout
				this.canScroll = _event.type != EventType.Used;
				
				// Update current and desired scroll positions (prevent weird scrollAmount bugs)
				if(_event.type == EventType.Used)
				{
					// When IMGUI consumed the event (mouse wheel or scrollbar drag), its scroll
					// position is taken as both current and target so the smoothing in Update does
					// not pull it back.
					currentScrollY = this.scrollPosition.y;
					desiredScrollY = this.scrollPosition.y;
				}
			}
		}
		catch (Exception ) {}
	}

	protected override void GUIDrawHeader(bool isRTL, Event _event)
	{
		GUILayout.BeginHorizontal(string.Empty, this.GetPageStylePrefix("Header"));
		this.Header(isRTL, _event);
		GUILayout.EndHorizontal();
		// Rects from GetLastRect are only meaningful during Repaint, so they are captured only
		// then.
		if(_event.type == EventType.Repaint) this.headerRect = GUILayoutUtility.GetLastRect();
	}

	protected override void GUIDrawScrollView(bool isRTL, Event _event)
	{
		GUILayout.BeginScrollView(this.scrollPosition, GUIStyle.none, GUIStyle.none, GUILayout.ExpandHeight(true));
			GUILayout.BeginVertical(string.Empty, GUI.skin.GetStyle(this.GetPageStylePrefix("Content")));
			this.Content(isRTL, _event);
			GUILayout.EndVertical();
			if(_event.type == EventType.Repaint) this.contentEntireRect = GUILayoutUtility.GetLastRect();

			if(!((_event.type == EventType.Layout) || (_event.type == EventType.Repaint)))
			{
				// We cannot GUI.ScrollTo to a position when the scroll area\'s content hasnt been layouted, so we need to be
				// sure that the page is no longer in layout
				this.canGesture = _event.type != EventType.Used;
			}
		GUILayout.EndScrollView();
		if(_event.type == EventType.Repaint) this.contentScrollRect = GUILayoutUtility.GetLastRect();

		// Check for mousewheel scrolling
		if(_event.type == EventType.Used && !isMouseOverSlider && contentEntireRect.Contains(_event.mousePosition) && !Input.GetMouseButton(0))
		{
			// Wheel delta is scaled by 7.5 pixels per step; e.g. a delta of 3 scrolls 22.5 pixels.
			this.scrollPosition.y = this.scrollPosition.y + (_event.delta.y * 7.5f);
		}
	}
	
	protected override void GUIDrawScrollBar(bool isRTL, Event _event)
	{
		GUIStyle pageStyle = this.GetPageStyle();
		GUILayout.BeginVertical();
		if(contentEntireRect != kConstants.NULLRECT && contentScrollRect != kConstants.NULLRECT && contentEntireRect.height > contentScrollRect.height)
		{
			// This part\'s a bit tricky in order to get it working with both Events
			this.scrollPosition.y = GUILayout.VerticalScrollbar(this.scrollPosition.y, kConstants.PAGE_SCROLLBAR_SIZE, 0, contentEntireRect.height - contentScrollRect.height + kConstants.PAGE_SCROLLBAR_SIZE, this.GetPageStylePrefix("Scrollbar"), GUILayout.ExpandHeight(true));
			scrollable = true;

			if(lastScrollable != scrollable)
			{
				// Raise event if conditions are met
				OnScrollableChanged(scrollable);
				lastScrollable = scrollable;
			}

			// Changing this manualy will update internal min/max properly whenever the content rect size changes
			scrollSize = contentEntireRect.height - contentScrollRect.height;
		}
		else
		{
			scrollable = false;

			if(lastScrollable != scrollable)
			{
				// Raise event if conditions are met
				OnScrollableChanged(scrollable);
				lastScrollable = scrollable;
			}

			// Disable scrolling at all: Do not scroll if we do not have a scrollbar
			canScroll = false;
		}
		GUILayout.EndVertical();
	}

	protected override void OnScrollableChanged(bool _scrollable)
	{
		// This is an event handler that should be overriden by classes
		// if the layout changes from scrolling (true) to having ample
		// space (false)
	}
	
	protected override void Header(bool isRTL, Event _event)
	{
		string currentStylePrefix = this.GetPageStylePrefix();
		
		if(isRTL)
		{
			if(GUILayout.Button(string.Empty, currentStylePrefix + " Close Button")) this.Hide();
			GUILayout.FlexibleSpace();
			GUILayout.Label(title, currentStylePrefix + " Title");
		}
		else
		{
			GUILayout.Label(title, currentStylePrefix + " Title");
			GUILayout.FlexibleSpace();
			if(GUILayout.Button(string.Empty, currentStylePrefix + " Close Button")) this.Hide();
		}
	}
	
	protected override void Content(bool isRTL, Event _event)
	{
		// This is an abstract method, should be overriden by classes
	}

	/// <summary>
	/// Everything returns to its closed defaults so the next Show starts from zero width and waits
	/// again for a first repaint.
	/// </summary>
	public override void OnDisable()
	{
		// Reset stuff
		pageState = PageState.Closed;
		this.ResetScrollPosition();
		
		scrollSize = 0;
		scrollable = false;
		lastScrollable = false;
		canScroll = false;
		canGesture = false;
		isScrolling = false;
		isMouseOverSlider = false;
		guiUpdated = false;
		fromPositionX = 0;
		toPositionX = 0;
		currentPositionX = 0;
		smoothTime = 0;
		
		pageRect = kConstants.NULLRECT;
		headerRect = kConstants.NULLRECT;
		contentScrollRect = kConstants.NULLRECT;
		contentEntireRect = kConstants.NULLRECT;
	}

	public override void OnLanguageChanged(object[] _params)
	{
		// Call GetPageTitle() again so we can find the new title for our language
		title = GetPageTitle();
	}

	public override void OnSkinChanged(object[] _params)
	{
		// Update rects
		if(pageState == PageState.Opening || pageState == PageState.Opened) this.ShowImmediate();
	}

	public override void OnClickedAnywhere(object[] _params)
	{
		object _p1 = _params[0];
		if(!(_p1 is ClickPosition)) _p1 = RuntimeServices.Coerce(_p1, typeof(ClickPosition));
		ClickPosition _position = (ClickPosition)_p1;
		// Only the related and settings pages close on a click outside any GUI.
		if(id == kConstants.PAGE_ID_RELATED || id == kConstants.PAGE_ID_SETTINGS) if(!k.input.IsMouseOverGUI()) Hide();
	}
}
