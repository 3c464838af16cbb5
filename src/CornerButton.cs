/*
 * Draws a toggle button anchored to an edge or centre of kScreen.rect. Its size and offsets are
 * scaled by the skin size and kept to the background's aspect ratio. Clicks flip state, and any
 * state change, by click or by SetState, is sent as the custom event OnCornerButtonClick with this
 * button, its id and the new state. A GUITexture's pixel inset is also kept at the button's size
 * and position.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CornerButton : MonoBehaviour
{
	[NonSerialized]
	public static string version = "1.0.6";

	public string id = string.Empty;

	public int width = 56;

	public int height = 56;

	public HorizontalCornerButtonAlign horizontalAlign = HorizontalCornerButtonAlign.Left;

	public VerticalCornerButtonAlign verticalAlign = VerticalCornerButtonAlign.Top;

	public int horizontalOffset = 21;

	public int verticalOffset = 21;

	public bool background = true;

	public Texture2D textureEnabled;

	public Texture2D textureDisabled;

	public Texture2D textureEnabledScalable;

	public Texture2D textureDisabledScalable;

	public bool deselectable = true;

	public bool state;

	public bool visible = true;

	public bool disabled;

	private int lastScreenWidth;

	private int lastScreenHeight;

	private int lastButtonWidth;

	private int lastButtonHeight;

	private int origButtonWidth;

	private int origButtonHeight;

	private int origHorizontalOffset;

	private int origVerticalOffset;

	private int buttonX;

	private int buttonY;

	private bool lastState;

	private Texture2D textureOn;

	private Texture2D textureOff;

	public virtual void Awake()
	{
		if (typeof(k) != null && (bool)k.events)
		{
			k.events.AddToReceivers(base.gameObject, MessageSendingMethod.Broadcast, false);
		}
		// The original sizes are stored so SkinSizeMultiply always scales from them, and repeated
		// skin changes do not compound.
		origButtonWidth = width;
		origButtonHeight = height;
		origHorizontalOffset = horizontalOffset;
		origVerticalOffset = verticalOffset;
		lastState = state;
	}

	/// <summary>
	/// Receives event parameters as an object array; the first item must be a boxed bool.
	/// </summary>
	public virtual void SetVisible(object[] @params)
	{
		visible = RuntimeServices.UnboxBoolean(@params[0]);
	}

	public virtual bool GetVisible()
	{
		return visible;
	}

	public virtual void SetState(object[] @params)
	{
		state = RuntimeServices.UnboxBoolean(@params[0]);
	}

	public virtual bool GetState()
	{
		return state;
	}

	/// <summary>
	/// Whichever dimension changed since the last call drives the other through the background's
	/// aspect. For a 100x50 background, setting height 40 gives width 80. The longer side is then
	/// capped at textureOn's size.
	/// </summary>
	private void KeepRatio(GUIStyle buttonStyle)
	{
		if (buttonStyle == null || !buttonStyle.normal.background || !textureOn)
		{
			return;
		}
		Texture2D background = buttonStyle.normal.background;
		if (height != lastButtonHeight)
		{
			width = height * background.width / background.height;
			lastButtonHeight = height;
		}
		else if (width != lastButtonWidth)
		{
			height = width * background.height / background.width;
			lastButtonWidth = width;
		}
		if (background.height < background.width)
		{
			height = Mathf.Clamp(height, 0, textureOn.height);
			width = Mathf.Clamp(width, 0, height * background.width / background.height);
		}
		else
		{
			width = Mathf.Clamp(width, 0, textureOn.width);
			height = Mathf.Clamp(height, 0, width * background.height / background.width);
		}
	}

	private void SkinSizeMultiply()
	{
		// Scaling truncates, e.g. skinSize 1.5 turns 56 into 84 and 21 into 31.
		width = (int)((float)origButtonWidth * kGlobals.skinSize);
		height = (int)((float)origButtonHeight * kGlobals.skinSize);
		verticalOffset = (int)((float)origVerticalOffset * kGlobals.skinSize);
		horizontalOffset = (int)((float)origHorizontalOffset * kGlobals.skinSize);
		textureOn = textureEnabled;
		textureOff = textureDisabled;
		// Scalable textures are used only above size 1, and only when both are assigned.
		if (!(kGlobals.skinSize <= 1f) && (bool)textureEnabledScalable && (bool)textureDisabledScalable)
		{
			textureOn = textureEnabledScalable;
			textureOff = textureDisabledScalable;
		}
	}

	public virtual void Update()
	{
		if ((bool)base.GetComponent<GUITexture>())
		{
			Rect insetX = base.GetComponent<GUITexture>().pixelInset;
			insetX.x = horizontalOffset;
			base.GetComponent<GUITexture>().pixelInset = insetX;
			Rect insetY = base.GetComponent<GUITexture>().pixelInset;
			// Measures y from the bottom of kScreen.rect, placing the inset verticalOffset below
			// the top edge.
			insetY.y = kScreen.rect.top + (kScreen.rect.bottom - kScreen.rect.top - verticalOffset) - height;
			base.GetComponent<GUITexture>().pixelInset = insetY;
			Rect insetWidth = base.GetComponent<GUITexture>().pixelInset;
			insetWidth.width = width;
			base.GetComponent<GUITexture>().pixelInset = insetWidth;
			Rect insetHeight = base.GetComponent<GUITexture>().pixelInset;
			insetHeight.height = height;
			base.GetComponent<GUITexture>().pixelInset = insetHeight;
		}
		else
		{
			// With no GUITexture yet, one is added and the object's scale zeroed; the insets are
			// set from the next frame on.
			base.transform.localScale = new Vector3(0f, 0f, 1f);
			base.gameObject.AddComponent(typeof(GUITexture));
		}
	}

	public virtual void OnGUI()
	{
		CornerButton cornerButton = this;
		if (visible && kGlobals.sceneStarted)
		{
			GUI.skin = kService.skinManager.GetCurrentGUISkin();
			// Offsets are clamped so the button stays inside the screen rect. The Center
			// alignments ignore the offsets.
			horizontalOffset = Mathf.Clamp(horizontalOffset, 0, kScreen.rect.width - width);
			verticalOffset = Mathf.Clamp(verticalOffset, 0, kScreen.rect.height - height);
			HorizontalCornerButtonAlign horizontalCornerButtonAlign = horizontalAlign;
			if (horizontalCornerButtonAlign == HorizontalCornerButtonAlign.Left)
			{
				buttonX = kScreen.rect.left + horizontalOffset;
			}
			else if (horizontalCornerButtonAlign == HorizontalCornerButtonAlign.Center)
			{
				buttonX = (int)((float)kScreen.rect.left + (float)kScreen.rect.width * 0.5f - (float)width * 0.5f);
			}
			else if (horizontalCornerButtonAlign == HorizontalCornerButtonAlign.Right)
			{
				// Right alignment measures from the right edge, e.g. rect width 800, offset 21 and
				// width 56 give x = left + 723.
				buttonX = kScreen.rect.left + kScreen.rect.width - (horizontalOffset + width);
			}
			VerticalCornerButtonAlign verticalCornerButtonAlign = verticalAlign;
			if (verticalCornerButtonAlign == VerticalCornerButtonAlign.Top)
			{
				buttonY = kScreen.rect.top + verticalOffset;
			}
			else if (verticalCornerButtonAlign == VerticalCornerButtonAlign.Center)
			{
				buttonY = kScreen.rect.top + kScreen.rect.height / 2 - height / 2;
			}
			else if (verticalCornerButtonAlign == VerticalCornerButtonAlign.Bottom)
			{
				buttonY = kScreen.rect.top + kScreen.rect.height - (verticalOffset + height);
			}
			GUIStyle buttonStyle = new GUIStyle();
			Rect screenRect = new Rect(buttonX, buttonY, width, height);
			if (background)
			{
				buttonStyle = GUI.skin.GetStyle("Corner Button");
			}
			cornerButton.KeepRatio(buttonStyle);
			GUI.BeginGroup(screenRect);
			// A click turns the button on, but turns it off only when deselectable, and disabled
			// buttons ignore clicks.
			if (GUI.Button(new Rect(0f, 0f, width, height), (!state) ? textureOff : textureOn, buttonStyle) && (!state || deselectable) && !disabled)
			{
				state = !state;
			}
			GUI.EndGroup();
		}
		// This sits outside the visibility check, so state set through SetState while hidden still
		// raises the event on the next OnGUI call.
		if (lastState != state)
		{
			lastState = state;
			k.events.DoCustomEvent("OnCornerButtonClick", new object[4] { this, id, state, null });
		}
	}

	/// <summary>
	/// Reapplies the skin scale from the stored originals, which also picks the textures used for
	/// drawing.
	/// </summary>
	public virtual void OnSkinChanged()
	{
		CornerButton cornerButton = this;
		cornerButton.SkinSizeMultiply();
	}
}
