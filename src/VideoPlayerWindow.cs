/*
 * Shows a video texture in a window that a double click toggles between half-screen and maximized
 * size. Content computes the maximized size, fits the video box, checks clicks, steps the resize
 * animation and draws the video with VideoPlayerBar over it. timeParameter is shared state: -1
 * means no switch yet, 0 to 1 a running transition and above 1 a finished one. While a transition
 * runs, clicks are ignored and the bar is hidden. The title comes from a "cim" attribute of the
 * language XML node that xmlChildIndex and contentIndex pick.
 */
using System;
using UnityEngine;

[Serializable]
public class VideoPlayerWindow : kWindow
{
	public GameObject videoGameObject;

	[HideInInspector]
	public float videoAspectRatio;

	[HideInInspector]
	public float screenRectAspectRatio;

	public int xmlChildIndex;

	public int contentIndex;

	private int lastXmlChildIndex;

	private int lastContentIndex;

	private VideoPlayerBar videoPlayerBar;

	private Texture videoTexture;

	private float tempWidth;

	private float tempHeight;

	private int newWindowContentWidth;

	private int newWindowContentHeight;

	private int newMaximizedWindowContentWidth;

	private int newMaximizedWindowContentHeight;

	private bool switchToFullScreen;

	private float timeParameter;

	private float currentSkinSize;

	private bool showPlayerBar;

	private Rect lastRect;

	private GUIStyle videoStyle;

	private float elapsedTimeBetweenClicks;

	private float lastClickTime;

	private float currentClickTime;

	public VideoPlayerWindow()
	{
		timeParameter = -1f;
		showPlayerBar = true;
		videoStyle = new GUIStyle();
	}

	public override Rect GetContentRect()
	{
		return contentRect;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		if ((bool)videoPlayerBar)
		{
			videoPlayerBar.OnVideoPlayerWindowDisable();
		}
	}

	public override void Awake()
	{
		k.events.AddToReceivers(gameObject, MessageSendingMethod.Send);
	}

	public override void Start()
	{
		videoTexture = ((Renderer)videoGameObject.GetComponent(typeof(Renderer))).material.mainTexture;
		videoAspectRatio = (float)videoTexture.width * 1f / (float)videoTexture.height;
		videoPlayerBar = (VideoPlayerBar)GetComponent(typeof(VideoPlayerBar));
		// Disabling the component stops Unity's per-frame callbacks on it, and the bar is drawn
		// only through DrawVideoWindowGUI.
		videoPlayerBar.enabled = false;
		currentSkinSize = kGlobals.skinSize;
	}

	public override void OnGUI()
	{
		base.OnGUI();
		// Windowed content is half the screen width, with the height taken from the aspect ratio:
		// a 1920 wide screen and aspect 16/9 give 960x540.
		tempWidth = (float)((double)((float)kScreen.rect.width * 1f) / 2.0);
		tempHeight = tempWidth / videoAspectRatio;
		newWindowContentWidth = (int)Math.Round(tempWidth);
		newWindowContentHeight = (int)Math.Round(tempHeight);
		if (!(currentSkinSize == kGlobals.skinSize))
		{
			// A skin size change during full screen drops back to windowed and restarts the
			// transition from 0.
			if (switchToFullScreen)
			{
				switchToFullScreen = false;
				timeParameter = 0f;
			}
			currentSkinSize = kGlobals.skinSize;
		}
	}

	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
		if (lastXmlChildIndex != xmlChildIndex || lastContentIndex != contentIndex)
		{
			ContentIndexChanged();
		}
		newMaximizedWindowContentWidth = kScreen.rect.width - contentStyle.padding.left - contentStyle.padding.right;
		newMaximizedWindowContentHeight = (int)(float)(kScreen.rect.height - headerRect.height - (float)contentStyle.padding.top - (float)contentStyle.padding.bottom);
		CalculateVideoStyle(rect);
		SpectateEventForFullScreenSwitch(rect);
		if (!switchToFullScreen)
		{
			FullScreenOff();
		}
		else
		{
			FullScreenOn();
		}
		DrawVideoWindowGUI(rect, isRTL, @event);
	}

	public virtual void CalculateVideoStyle(Rect rect)
	{
		Rect chromeRect = windowRect;
		// chromeRect.height becomes the window's non-content height, which is subtracted from the
		// screen height to get the area the content could fill.
		chromeRect.height -= rect.height;
		screenRectAspectRatio = (float)(kScreen.rect.width * 1f / ((double)kScreen.rect.height - (double)chromeRect.height));
		videoStyle.normal.background = (Texture2D)videoTexture;
		// If that area is wider than the video, the box fits the height, so height 500 and aspect
		// 1.6 give 800x500; otherwise it fits the width.
		if (!(screenRectAspectRatio <= videoAspectRatio))
		{
			videoStyle.fixedWidth = rect.height * videoAspectRatio;
			videoStyle.fixedHeight = rect.height;
		}
		else
		{
			videoStyle.fixedWidth = rect.width;
			videoStyle.fixedHeight = (float)((double)rect.width / (double)videoAspectRatio);
		}
	}

	public virtual void SpectateEventForFullScreenSwitch(Rect rect)
	{
		// Only left mouse-downs count, and only when no transition is running.
		if (Event.current.type == EventType.MouseDown && Event.current.button == 0 && (timeParameter == -1f || timeParameter > 1f))
		{
			SetUpFullScreenSwitcher(rect);
		}
	}

	public virtual void SetUpFullScreenSwitcher(Rect rect)
	{
		// The first click only records its time, which leaves elapsedTimeBetweenClicks at 0 so
		// that click cannot toggle.
		if (lastClickTime != 0.0)
		{
			currentClickTime = Time.realtimeSinceStartup;
			elapsedTimeBetweenClicks = currentClickTime - lastClickTime;
		}
		lastClickTime = Time.realtimeSinceStartup;
		// Clicks at 10.00 s and 10.15 s give 0.15, under the 0.2 s limit, so a second click inside
		// the rect toggles full screen and restarts the transition.
		if (elapsedTimeBetweenClicks != 0.0 && !(elapsedTimeBetweenClicks >= 0.2f) && rect.Contains(Event.current.mousePosition))
		{
			switchToFullScreen = !switchToFullScreen;
			timeParameter = 0f;
		}
	}

	public virtual void FullScreenOff()
	{
		if (!(timeParameter >= 1f) && timeParameter != -1f)
		{
			// At 0.9 per second the transition takes about 1.1 s as it lerps from maximized to
			// windowed size.
			timeParameter += Time.deltaTime * 0.9f;
			ResizeToContentSize((int)Mathf.Lerp(newMaximizedWindowContentWidth, newWindowContentWidth, timeParameter), (int)Mathf.Lerp(newMaximizedWindowContentHeight, newWindowContentHeight, timeParameter));
		}
		else
		{
			// When there has been no switch yet or the last one has finished, the windowed size is
			// reapplied on every call, which follows changes in screen width.
			ResizeToContentSize(newWindowContentWidth, newWindowContentHeight);
		}
	}

	public virtual void FullScreenOn()
	{
		if (!(timeParameter >= 1f))
		{
			timeParameter += Time.deltaTime * 0.9f;
			// The window moves toward the screen's top-left only while both x and y differ from
			// it, and lerping from the current position with a growing t eases the motion.
			if (windowRect.y != (float)kScreen.rect.top && windowRect.x != (float)kScreen.rect.left)
			{
				windowRect.y = Mathf.Lerp(windowRect.y, kScreen.rect.top, timeParameter);
				windowRect.x = Mathf.Lerp(windowRect.x, kScreen.rect.left, timeParameter);
			}
			ResizeToContentSize((int)Mathf.Lerp(newWindowContentWidth, newMaximizedWindowContentWidth, timeParameter), (int)Mathf.Lerp(newWindowContentHeight, newMaximizedWindowContentHeight, timeParameter));
		}
		else
		{
			ResizeToContentSize(newMaximizedWindowContentWidth, newMaximizedWindowContentHeight);
		}
	}

	public virtual void DrawVideoWindowGUI(Rect rect, bool isRTL, Event @event)
	{
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.Box(string.Empty, videoStyle, new GUILayoutOption[0]);
		// GetLastRect returns a real rect only during Repaint, so other events reuse the rect from
		// the last repaint.
		if (Event.current.type == EventType.Repaint)
		{
			lastRect = GUILayoutUtility.GetLastRect();
		}
		if (showPlayerBar)
		{
			// The bar gets the video box rect, so it is laid out over the picture.
			videoPlayerBar.Content(lastRect, isRTL, @event, windowRect, headerRect);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}

	public override void Update()
	{
		base.Update();
		if (timeParameter > 1f || timeParameter == -1f)
		{
			showPlayerBar = true;
		}
		else
		{
			showPlayerBar = false;
		}
	}

	private void GetWindowTitle()
	{
		title = kConstants.STRING_TRIPLE_DOTS;
		XMLNode node = null;
		try
		{
			// The parent node's title is set first, and a child's title replaces it when
			// GetNode(true) and its attribute lookup succeed; any exception leaves the title from
			// the earlier step.
			node = GetNode(false);
			title = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.attributes["cim"]);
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
			node = GetNode(true);
			title = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, node.attributes["cim"]);
			if (k.data.IsRightToLeft())
			{
				title = kConverter.TextToRTL(title);
			}
		}
		catch (Exception)
		{
		}
	}

	private XMLNode GetNode(bool includeChildren)
	{
		int i = default(int);
		// An xmlChildIndex out of range throws here, and GetWindowTitle catches it.
		XMLNode result = kData.language.dataXML.children[xmlChildIndex];
		if (includeChildren && !global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(result, null) && result.children.Length > 0)
		{
			for (i = 0; i < result.children.Length; i++)
			{
				// If contentIndex is past the last child, every pass skips and the parent is
				// returned; otherwise the first pass takes children[contentIndex], so the loop
				// makes at most one choice.
				if (result.children.Length <= contentIndex)
				{
					continue;
				}
				result = result.children[contentIndex];
				break;
			}
		}
		return result;
	}

	public virtual void ContentIndexChanged()
	{
		// Storing the indices means Content refreshes the title only once per change.
		lastXmlChildIndex = xmlChildIndex;
		lastContentIndex = contentIndex;
		GetWindowTitle();
	}

	public override void OnLanguageChanged(object[] @params)
	{
		if (initialized)
		{
			GetWindowTitle();
		}
	}
}
