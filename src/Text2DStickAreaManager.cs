/*
 * Each frame, drives a pair of rect and collider helpers and draws debug outlines of the screen
 * regions they use. Start creates or adopts a collider parent and hands it to both helpers; the
 * rect helper needs that parent to raycast and to map screen points. Update refreshes the
 * colliders and copies window rects in as blocking areas. It then rebuilds the corner regions,
 * repositions stuck texts and draws the rectangles as world-space lines at the camera's target
 * depth.
 */
using System;

[Serializable]
public class Text2DStickAreaManager : UnityEngine.MonoBehaviour
{
	public Text2DStickAreaManagerRectData rectData;
	public Text2DStickAreaManagerColliderData colliderData;
	public UnityEngine.Transform colliderParent;
	private float currentTargetDistance;
	private kCameraControl currentCamera;
	private UnityEngine.Vector3 screenPoint1;
	private UnityEngine.Vector3 screenPoint2;
	private UnityEngine.Vector3 screenPoint3;
	private UnityEngine.Vector3 screenPoint4;
	private UnityEngine.Vector3 worldPoint1;
	private UnityEngine.Vector3 worldPoint2;
	private UnityEngine.Vector3 worldPoint3;
	private UnityEngine.Vector3 worldPoint4;

	public Text2DStickAreaManager() : base()
	{
		this.rectData = new Text2DStickAreaManagerRectData();
		this.colliderData = new Text2DStickAreaManagerColliderData();
	}

	public virtual void Start()
	{
		if (this.colliderParent == null)
		{
			// With no parent assigned, one is built 10000 units below the origin with X and Y
			// mirrored. The rect helper places transforms under it at top-down screen coordinates,
			// and this mirrored scale maps them into that distant world space.
			this.colliderParent = new UnityEngine.GameObject("text2DStickAreaManagerColliderParent").transform;
			this.colliderParent.transform.localPosition = new UnityEngine.Vector3(0, 0-10000, 0);
			this.colliderParent.transform.localEulerAngles = UnityEngine.Vector3.zero;
			this.colliderParent.transform.localScale = new UnityEngine.Vector3(-1, -1, 1);
			k.temporary.Attach(this.colliderParent);
		}
		this.rectData.SetColliderParent(this.colliderParent);
		this.colliderData.SetText2DStickAreaManager(this);
	}

	public virtual void UpdateWindowRects()
	{
		// Blocking rects are replaced from the window manager every frame, so values set elsewhere
		// last only until the next Update.
		this.rectData.blockingRects = k.windowManager.GetWindowRects();
	}

	public virtual void Update()
	{
		int i;
		// The order matters: blocking rects must be current before UpdateRects derives regions
		// from them, and UpdateRaycast refills the debug points that UpdateDebugLines draws.
		this.colliderData.Update();
		this.UpdateWindowRects();
		this.rectData.UpdateRects();
		this.rectData.UpdateRaycast();
		this.rectData.UpdateDebugLines();
		// Window rects are drawn in yellow and the four corner regions in red. leftRect,
		// rightRect, topRect and bottomRect are not drawn.
		for (i = 0; i < this.rectData.blockingRects.Length; i++)
		{
			this.DrawVirtualScreenRect(this.rectData.blockingRects[i], UnityEngine.Color.yellow);
		}
		this.DrawVirtualScreenRect(this.rectData.leftTopRect, UnityEngine.Color.red);
		this.DrawVirtualScreenRect(this.rectData.leftBottomRect, UnityEngine.Color.red);
		this.DrawVirtualScreenRect(this.rectData.rightTopRect, UnityEngine.Color.red);
		this.DrawVirtualScreenRect(this.rectData.rightBottomRect, UnityEngine.Color.red);
	}

	public virtual void DrawVirtualScreenRect(UnityEngine.Rect rect, UnityEngine.Color color)
	{
		// Nothing is drawn when there is no current camera or it has no target, because the depth
		// comes from the camera-to-target distance.
		this.currentCamera = k.cameraManager.GetCurrentCamera();
		if (this.currentCamera != null && this.currentCamera.target != null)
		{
			this.currentTargetDistance = UnityEngine.Vector3.Distance(this.currentCamera.transform.position, this.currentCamera.target.position);
			// Rect y counts down from the top, while ScreenToWorldPoint expects y up from the
			// bottom. Example: with Screen.height 1080, y 100 and height 200, the edges land at
			// screen y 980 and 780.
			this.screenPoint1 = new UnityEngine.Vector3(rect.x, UnityEngine.Screen.height - rect.y, this.currentTargetDistance);
			this.screenPoint2 = new UnityEngine.Vector3(rect.x + rect.width, UnityEngine.Screen.height - rect.y, this.currentTargetDistance);
			this.screenPoint3 = new UnityEngine.Vector3(rect.x + rect.width, UnityEngine.Screen.height - (rect.y + rect.height), this.currentTargetDistance);
			this.screenPoint4 = new UnityEngine.Vector3(rect.x, UnityEngine.Screen.height - (rect.y + rect.height), this.currentTargetDistance);
			this.worldPoint1 = this.currentCamera.camera.ScreenToWorldPoint(this.screenPoint1);
			this.worldPoint2 = this.currentCamera.camera.ScreenToWorldPoint(this.screenPoint2);
			this.worldPoint3 = this.currentCamera.camera.ScreenToWorldPoint(this.screenPoint3);
			this.worldPoint4 = this.currentCamera.camera.ScreenToWorldPoint(this.screenPoint4);
			UnityEngine.Debug.DrawLine(this.worldPoint1, this.worldPoint2, color);
			UnityEngine.Debug.DrawLine(this.worldPoint2, this.worldPoint3, color);
			UnityEngine.Debug.DrawLine(this.worldPoint3, this.worldPoint4, color);
			UnityEngine.Debug.DrawLine(this.worldPoint4, this.worldPoint1, color);
		}
	}

	/// <summary>
	/// Converts edge coordinates into a Rect. Example: left 10, right 110, top 20 and bottom 70
	/// give x 10, y 20, width 100 and height 50.
	/// </summary>
	public virtual void DrawVirtualScreenRect(VirtualScreenRect virtualScreenRect, UnityEngine.Color color)
	{
		UnityEngine.Rect rect;
		rect = new UnityEngine.Rect(0, 0, 0, 0);
		rect.x = 0 + virtualScreenRect.left;
		rect.width = virtualScreenRect.right - virtualScreenRect.left;
		rect.y = 0 + virtualScreenRect.top;
		rect.height = virtualScreenRect.bottom - virtualScreenRect.top;
		this.DrawVirtualScreenRect(rect, color);
	}
}
