/*
 * A panel window that shows one EventGUI menu, chosen by menuIndex, and sizes itself to that
 * menu's drawn content plus the skin's content padding. InitPanel must link an EventGUI first,
 * because Show does nothing while none is linked.
 */
using UnityEngine;


/*
Custom window for EventGUI
*/

[System.Serializable]
public class EventGUIPanel : kPanelWindow
{

	public string title;
	public WindowTitleAlign titleAlign;
	public bool closable;

	// Linked eventGUI component
	public EventGUI eventGUI;
	public int menuIndex;
	
	public int panelHeightOffset;

	public bool openPanelLeft;
	
	public EventGUIPanel()
	{
		// -1 means no menu, so Content draws nothing until an in-range index is set.
		menuIndex = -1;
	}
	
	protected override void Content(Rect rect, bool isRTL, Event @event)
	{
	
		if(eventGUI && menuIndex>-1 && menuIndex<eventGUI.menu.Length)
		{
			GUI.BeginGroup(rect);
			
			// The title is refreshed from the menu name on every draw.
			title = eventGUI.menu[menuIndex].name;

			var contentSize = eventGUI.DrawMenuContent(menuIndex, rect, windowRect);
			ResizeToContentSize((int) contentSize.x, (int) contentSize.y);
		
			GUI.EndGroup();
		}

	}

	/// <summary>
	/// Adds the "Panel Window Content" padding: 200x100 content with 10 on each side gives 220x120.
	/// SetSize is called only when the size changes, and nothing happens without a skin.
	/// </summary>
	protected override void ResizeToContentSize(int newContentWidth, int newContentHeight)
	{
		var skin = kService.skinManager.GetCurrentGUISkin();
		if(skin)
		{
			var style = skin.GetStyle("Panel Window Content");
			var panelWidth = newContentWidth + style.padding.left + style.padding.right;
			var panelHeight = newContentHeight + style.padding.top + style.padding.bottom;
			
			if (width != panelWidth || height != panelHeight)
				SetSize(panelWidth, panelHeight);
		}
	}

	public virtual void InitPanel(EventGUI _eventGUI)
	{
		eventGUI = _eventGUI;
		titleAlign = eventGUI.titleAlign;
	}
	
	public override void Awake()
	{
		base.Awake();
		panelHeightOffset = 12;	
		horizontalOffset = 0;
		verticalOffset = 0;
	}
	
	protected override void KeepOnScreen()
	{
		horizontalOffset = 0;
		verticalOffset = 0;
		base.KeepOnScreen();
	}
	
	public override void Start ()
	{
	}
	
	public override void Hide()
	{
		base.Hide();
	}
	
	public override void Show()
	{
		if(eventGUI) base.Show();
	}

	public override void Update()
	{
		base.Update();
	}
}
