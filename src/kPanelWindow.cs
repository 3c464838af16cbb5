using System;
using RenderSharp;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Base Classes/PanelWindow")]
public class kPanelWindow : kCustomWindow
{
	// Protected Variables
	protected GUIStyle contentStyle;
	protected Rect contentRect;

	// Functions
	protected override void ResizeToContentSize(int newContentWidth, int newContentHeight)
	{
		// Get skin and style
		GUISkin currentSkin = kService.skinManager.GetCurrentGUISkin();
		if (currentSkin)
		{
			GUIStyle contentStyle = currentSkin.GetStyle("Panel Window Content");
			int newWidth = newContentWidth + contentStyle.padding.left + contentStyle.padding.right;
			int newHeight = newContentHeight + contentStyle.padding.top + contentStyle.padding.bottom;
			if(width != newWidth || height != newHeight) SetSize(newWidth, newHeight);
		}
	}

	// Unity-Specific Functions
	public override void OnGUI()
	{
		if(initialized)
		{
			// Set GUI skin and depth
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			GUI.depth = depth;

			// Set GUI.color alpha value to window current alpha
			Color alphaColor = GUI.color;
			alphaColor.a = currentAlpha;
			GUI.color = alphaColor;
			
			// Remove scale in order to properly draw GUI
			GUIUtility.ScaleAroundPivot(Vector2.one * currentScale, pivotPoint);
			
			// Keep window so it remains on the screen
			this.StickToScreen();

			// Get GUIStyle
			contentStyle = GUI.skin.GetStyle("Panel Window Content");
			
			// Perform GUI.Window operation
			windowRect = GUI.Window (internalId, windowRect, WindowFunc, string.Empty, "Panel Window");
			
			// Keep window so it remains on the screen
			this.KeepOnScreen();

			// Block click events from going to the scene
			if(Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint && (windowRect.Contains(Event.current.mousePosition))) Event.current.Use();

			// Reset GUI.color alpha value
			Color resetColor = GUI.color;
			resetColor.a = 1f;
			GUI.color = resetColor;
		}
	}

	protected override void WindowFunc(int windowID)
	{
		// Cache right-to-left option
		bool isRTL = kService.data.IsRightToLeft();

		// Set GUI.color alpha value to window current alpha
		Color alphaColor = GUI.color;
		alphaColor.a = currentAlpha;
		GUI.color = alphaColor;

		// Stop dragging if mouse was released out of the window space
		if(isDragged && !this.IsMouseOverWindow())
		{
			isDragged = false;
			kService.input.SetGUIDragging(isDragged);
		}

		// Update window position variables if dragged
		if(isDragged) this.SetMoved(true);
		GUIDrawContent(isRTL, Event.current);

		// This is done in order for the window to be draggable set draggable to false if you want to prevent it
		if(draggable && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
		{
			Rect clippingZone = new Rect(0, 0, windowRect.width, windowRect.height);
			isDragged = Event.current.type == EventType.MouseDrag;
			kService.input.SetGUIDragging(isDragged);
            GUI.DragWindow(clippingZone);
		}
	}

	protected override void GUIDrawContent(bool isRTL, Event _event)
	{
		// Content is inset by the style padding; e.g. a 300 wide window with 10 padding each side
		// leaves 280.
		contentRect = new Rect(contentStyle.padding.left, contentStyle.padding.top, windowRect.width - contentStyle.padding.left - contentStyle.padding.right, windowRect.height - contentStyle.padding.top - contentStyle.padding.bottom);
		GUILayout.BeginArea(contentRect);
		this.Content(new Rect(0, 0, contentRect.width, contentRect.height), isRTL, _event);
		GUILayout.EndArea();
    }

	protected override void Content(Rect rect, bool isRTL, Event _event)
    {
        // This is an abstract method, should be overritten by our subclasses
    }
}
