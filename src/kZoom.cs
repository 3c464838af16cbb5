/*
 * Turns vertical drags on two screen-edge bars into zoom requests for the current camera. Each
 * LateUpdate, while zoom is visible and the current camera has a zoomable flag and is not flying,
 * it rebuilds the left and right bars over the screen height above the menu-button area. A drag
 * starts only on a press inside an active bar, and while it goes on "OnSetCameraZoomByAxes" is
 * sent to the camera's object with the input axes. isTouched carries the drag between frames and
 * is checked against the contrast bar so the two never move together. The base StoreOldAxes and
 * StoreNewAxes calls wrap every frame, even when the bars are unavailable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Camera/Zoom")]
public class kZoom : kModifiedInput
{
	/// <summary>
	/// kContrast reads this flag and skips its own drag movement while it is set.
	/// </summary>
	[HideInInspector]
	public bool isTouched;
	public float rectWidth;
	public float rectRelativeHeight;
	private Rect rectLeft;
	private Rect rectRight;
	/// <summary>
	/// Set through SetLeftBarActive and SetRightBarActive. These flags gate presses and drags only,
	/// not the rectangles or the hover checks.
	/// </summary>
	private bool leftBarActive;
	private bool rightBarActive;
	public kZoom()
	{
		this.rectWidth = 45f;
		this.rectRelativeHeight = 0.75f;
		this.rectLeft = kConstants.NULLRECT;
		this.rectRight = kConstants.NULLRECT;
		this.leftBarActive = true;
		this.rightBarActive = true;
	}
	public override void LateUpdate()
	{
		base.StoreOldAxes();
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		// When this check fails the rectangles keep their last values, because nothing resets them
		// here.
		if (kGlobals.zoomVisible && k.zoomBar.initialized && kGlobals.sceneStarted && currentCamera && (currentCamera.HasFlag(CameraFlag.PositionZoomable) || currentCamera.HasFlag(CameraFlag.FieldOfViewZoomable) || currentCamera.HasFlag(CameraFlag.OrthographicZoomable)) && !currentCamera.IsFlying())
		{
			// Bars fill the screen height minus the menu button area, so they end above the bottom
			// corner buttons.
			float height = k.menuButton.GetLeftRect().height;
			// With a 1000 px screen and a 60 px menu area, the bars are 940 px tall and end where
			// the menu area begins.
			float barHeight = (float)kScreen.rect.height - height;
			float x = 0f;
			float axisY = 0f;
			bool barTouched = false;
			float top = kUtils.ReverseY((float)kScreen.rect.bottom - height);
			this.rectLeft = new Rect(kScreen.rect.left, top, this.rectWidth * kGlobals.skinSize, barHeight);
			this.rectRight = new Rect((float)kScreen.rect.right - this.rectWidth * kGlobals.skinSize, top, this.rectWidth * kGlobals.skinSize, barHeight);
			checked
			{
				bool onActiveBar;
				if (Input.GetButtonDown("Fire1") && k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D }))
				{
					bool onLeftBar;
					// A disabled side bar ignores presses even inside its rectangle.
					if (this.rectLeft.Contains(Input.mousePosition))
					{
						onLeftBar = this.leftBarActive;
					}
					else
					{
						onLeftBar = false;
					}
					if (!onLeftBar)
					{
						if (this.rectRight.Contains(Input.mousePosition))
						{
							onActiveBar = this.rightBarActive;
						}
						else
						{
							onActiveBar = false;
						}
					}
					else
					{
						onActiveBar = true;
					}
					barTouched = onActiveBar;
					this.isTouched = barTouched;
				}
				else if (this.isTouched && Input.GetButton("Fire1") && k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.ContrastBar, FreeExclude.ZoomBar, FreeExclude.MenuButton, FreeExclude.Text2D, FreeExclude.Text3D }))
				{
					// A held drag that leaves the active bars sends nothing but keeps isTouched,
					// so movement resumes if the pointer comes back while still held.
					bool onLeftBar;
					if (this.rectLeft.Contains(Input.mousePosition))
					{
						onLeftBar = this.leftBarActive;
					}
					else
					{
						onLeftBar = false;
					}
					if (!onLeftBar)
					{
						if (this.rectRight.Contains(Input.mousePosition))
						{
							onActiveBar = this.rightBarActive;
						}
						else
						{
							onActiveBar = false;
						}
					}
					else
					{
						onActiveBar = true;
					}
					barTouched = onActiveBar;
					if (barTouched && !k.contrast.isTouched)
					{
						k.menuButtonBar.Show();
						x = this.GetInputAxisX();
						axisY = this.GetInputAxisY();
						// Zoom is sent only on vertical movement; the horizontal axis just travels
						// with it.
						if (axisY != 0f)
						{
							// The third argument is always null here.
							k.events.SendMsg(currentCamera.gameObject, "OnSetCameraZoomByAxes", new object[] { x, axisY, null });
						}
						this.isTouched = true;
					}
				}
				else if (this.isTouched)
				{
					this.isTouched = false;
				}
			}
		}
		base.StoreNewAxes();
	}
	public override void SetLeftBarActive(bool _leftBarActive)
	{
		this.leftBarActive = _leftBarActive;
	}
	public override void SetRightBarActive(bool _rightBarActive)
	{
		this.rightBarActive = _rightBarActive;
	}
	public override Vector2 GetTouchDeltaPosition(Touch touch, bool weightPosition)
	{
		float deltaScale = 1f;
		if (weightPosition)
		{
			// Scales the touch delta to this frame's length; a zero, NaN or infinite ratio (for
			// example zero touch deltaTime) falls back to 1.
			deltaScale = Time.deltaTime / touch.deltaTime;
			if (deltaScale == 0f || float.IsNaN(deltaScale) || float.IsInfinity(deltaScale))
			{
				deltaScale = 1f;
			}
		}
		return touch.deltaPosition * deltaScale;
	}
	public override bool IsMouseOverBar()
	{
		checked
		{
			return base.enabled && kGlobals.zoomVisible && this.isTouched && (this.rectLeft.Contains(Input.mousePosition) || this.rectRight.Contains(Input.mousePosition));
		}
	}
	public override bool IsTouchOverBar()
	{
		checked
		{
			bool touchOnBar;
			// Unlike the press checks, ignores the per-side active flags.
			if (Input.touchCount > 1)
			{
				if (!this.rectLeft.Contains(Input.GetTouch(0).position))
				{
					touchOnBar = this.rectRight.Contains(Input.GetTouch(0).position);
				}
				else
				{
					touchOnBar = true;
				}
			}
			else
			{
				touchOnBar = false;
			}
			// Requires an ongoing drag as well as a second touch down, and tests only touch 0.
			return base.enabled && kGlobals.zoomVisible && this.isTouched && touchOnBar;
		}
	}
	public override Rect GetLeftRect()
	{
		// Returns NULLRECT while zoom is hidden, so callers see no bar even though the last
		// rectangles are still kept.
		return (!kGlobals.zoomVisible) ? kConstants.NULLRECT : this.rectLeft;
	}
	public override Rect GetRightRect()
	{
		return (!kGlobals.zoomVisible) ? kConstants.NULLRECT : this.rectRight;
	}
	public override void Main()
	{
	}
}
