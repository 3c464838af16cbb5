/*
 * Keeps two hit areas in the bottom corners of the screen and opens the popup menu at a corner
 * when a new press lands in that corner's area. LateUpdate rebuilds both rectangles every frame
 * from the screen rect, the skin size and the skin's "Menu Button" style, then tests the press and
 * hides the menu-button bar as the menu opens. The rectangles are exposed through GetLeftRect and
 * GetRightRect; kZoom reads the left one's height to keep its bars above this area.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Camera/MenuButton")]
public class kMenuButton : kModifiedInput
{
	public float rectWidth;
	private Rect rectLeft;
	private Rect rectRight;
	/// <summary>
	/// Each area defaults to 45 units wide before scaling by skin size, and both stay NULLRECT
	/// until the first frame that passes the visibility checks.
	/// </summary>
	public kMenuButton()
	{
		this.rectWidth = 45f;
		this.rectLeft = kConstants.NULLRECT;
		this.rectRight = kConstants.NULLRECT;
	}
	public override void LateUpdate()
	{
		// When any check fails, the rectangles keep their last computed values and are not reset.
		if (kGlobals.menuButtonVisible && k.menuButtonBar.IsVisible() && k.popupMenu.popupMenuEnabled && k.menuButtonBar.initialized && kGlobals.sceneStarted && k.skinManager.GetCurrentGUISkin())
		{
			GUIStyle style = k.skinManager.GetCurrentGUISkin().GetStyle("Menu Button");
			// Area height follows the skin's "Menu Button" style, including its top and bottom
			// margins, so it tracks skin changes.
			float areaHeight = style.fixedHeight + style.margin.top + style.margin.bottom;
			// The screen bottom goes through the same kUtils.ReverseY conversion that the zoom and
			// contrast bars use for their tops.
			float areaTop = kUtils.ReverseY(kScreen.rect.bottom);
			this.rectLeft = new Rect(kScreen.rect.left, areaTop, this.rectWidth * kGlobals.skinSize, areaHeight);
			this.rectRight = new Rect(kScreen.rect.right - this.rectWidth * kGlobals.skinSize, areaTop, this.rectWidth * kGlobals.skinSize, areaHeight);
			// Only a press made on this frame opens the menu, so dragging into the area while
			// holding does nothing. The left area is tested first, so it wins if the two overlap.
			if (Input.GetButtonDown("Fire1") && k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D }))
			{
				if (this.rectLeft.Contains(Input.mousePosition))
				{
					k.popupMenu.Show(new Vector2(kScreen.rect.left, kScreen.rect.bottom));
					k.menuButtonBar.Hide();
				}
				else if (this.rectRight.Contains(Input.mousePosition))
				{
					k.popupMenu.Show(new Vector2(kScreen.rect.right, kScreen.rect.bottom));
					k.menuButtonBar.Hide();
				}
			}
		}
	}
	/// <summary>
	/// Reports hover without needing a press, and only while the button and the popup menu are both
	/// enabled.
	/// </summary>
	public override bool IsMouseOverButton()
	{
		checked
		{
			return base.enabled && kGlobals.menuButtonVisible && k.popupMenu.popupMenuEnabled && (this.rectLeft.Contains(Input.mousePosition) || this.rectRight.Contains(Input.mousePosition));
		}
	}
	public override bool IsTouchOverButton()
	{
		checked
		{
			bool touchOverButton;
			// Tests the most recent touch, and only when more than one touch is down.
			if (Input.touchCount > 1)
			{
				if (!this.rectLeft.Contains(Input.GetTouch(Input.touchCount - 1).position))
				{
					touchOverButton = this.rectRight.Contains(Input.GetTouch(Input.touchCount - 1).position);
				}
				else
				{
					touchOverButton = true;
				}
			}
			else
			{
				touchOverButton = false;
			}
			return base.enabled && kGlobals.menuButtonVisible && k.popupMenu.popupMenuEnabled && Input.touchCount > 0 && touchOverButton;
		}
	}
	/// <summary>
	/// Returns NULLRECT while the button or menu is disabled, so other bars treat the area as
	/// absent.
	/// </summary>
	public override Rect GetLeftRect()
	{
		return (!kGlobals.menuButtonVisible || !k.popupMenu.popupMenuEnabled) ? kConstants.NULLRECT : this.rectLeft;
	}
	public override Rect GetRightRect()
	{
		return (!kGlobals.menuButtonVisible || !k.popupMenu.popupMenuEnabled) ? kConstants.NULLRECT : this.rectRight;
	}
	public override void Main()
	{
	}
}
