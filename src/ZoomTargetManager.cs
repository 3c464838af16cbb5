using System;

/// <summary>
/// Moves this transform, the orbit camera's zoom target, to the point under the mouse when a zoom
/// starts after the mouse has moved.
/// </summary>
[Serializable]
public class ZoomTargetManager : UnityEngine.MonoBehaviour
{
	private kCameraOrbit cameraOrbit;
	private UnityEngine.Vector3 mousePosition;
	private float targetDistance;
	private UnityEngine.Vector3 targetWorldPoint;
	private UnityEngine.Touch touch0;
	private UnityEngine.Touch touch1;
	private float zoomTimeout;
	private float zoomTimeoutDelay;
	private float mouseSpeed;
	private float mouseSpeedLimit;
	private bool moveTarget;
	private bool freeInput;
	private bool mouseMoved;

	public ZoomTargetManager() : base()
	{
		this.zoomTimeoutDelay = 0.2f;
		this.mouseSpeedLimit = 1.0f;
	}

	/// <summary>
	/// Uses the first camera whose kCameraOrbit zooms toward this transform; if none does, no zoom
	/// callback is set and Update does nothing.
	/// </summary>
	public virtual void Start()
	{
		int i;
		for (i = 0; i < ((System.Array)k.cameraManager.cameras).Length; i++)
		{
			this.cameraOrbit = (kCameraOrbit)(object)((UnityEngine.Component)k.cameraManager.cameras[i]).gameObject.GetComponent(typeof(kCameraOrbit));
			if ((UnityEngine.Object)this.cameraOrbit != (UnityEngine.Object)null)
			{
				if ((UnityEngine.Object)this.cameraOrbit.zoomTarget == (UnityEngine.Object)((UnityEngine.Component)this).transform)
				{
					break;
				}
				else
				{
					this.cameraOrbit = null;
				}
			}
		}
		if ((UnityEngine.Object)this.cameraOrbit != (UnityEngine.Object)null)
		{
			this.cameraOrbit.SetDoZoomCallbackObject(((UnityEngine.Component)this).gameObject);
		}
	}

	public virtual void OnZoom(object[] @params)
	{
		float yAxis;
		float multiplier;
		yAxis = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(@params[0]);
		multiplier = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(@params[1]);
		this.DoZoom(yAxis, multiplier);
	}

	/// <summary>
	/// The target moves only on the first zoom step after a pause of at least zoomTimeoutDelay (0.2
	/// s) and after mouse movement; continued scrolling keeps resetting the timeout, so the point
	/// stays fixed mid-zoom.
	/// </summary>
	public virtual void DoZoom(float yAxis, float multiplier)
	{
		if (this.zoomTimeout <= 0 && this.mouseMoved)
		{
			this.moveTarget = true;
			this.mouseMoved = false;
		}
		this.zoomTimeout = this.zoomTimeoutDelay;
	}

	public virtual void Update()
	{
		if ((UnityEngine.Object)this.cameraOrbit != (UnityEngine.Object)null && ((kCameraControl)this.cameraOrbit).IsEnabled())
		{
			this.zoomTimeout -= UnityEngine.Time.deltaTime;
			if ((UnityEngine.Object)this.cameraOrbit.target != (UnityEngine.Object)null)
			{
				this.targetDistance = UnityEngine.Vector3.Distance(((UnityEngine.Component)this.cameraOrbit).transform.position, this.cameraOrbit.target.position);
			}
			// Speed is half the summed x and y pixel change per frame; above 1 pixel it counts as
			// movement. Example: moves of 2 and 1 give 1.5.
			this.mouseSpeed = (UnityEngine.Mathf.Abs(this.mousePosition.x - UnityEngine.Input.mousePosition.x) + UnityEngine.Mathf.Abs(this.mousePosition.y - UnityEngine.Input.mousePosition.y)) * 0.5f;
			this.mousePosition = UnityEngine.Input.mousePosition;
			if (this.mouseSpeed > this.mouseSpeedLimit)
			{
				this.mouseMoved = true;
			}
			this.freeInput = k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D }) && !k.input.IsMouseOverGUI();
			// Mouse depth is set to the current target distance so the unprojected point lies on
			// the target's depth.
			this.mousePosition.z = this.targetDistance;
			this.targetWorldPoint = ((UnityEngine.Component)this.cameraOrbit).camera.ScreenToWorldPoint(this.mousePosition);
			if (this.moveTarget)
			{
				((UnityEngine.Component)this).transform.position = this.targetWorldPoint;
				// Clamped after moving so the target stays within the camera's pan limits.
				this.cameraOrbit.ClampPan(((UnityEngine.Component)this).transform);
				this.moveTarget = false;
			}
		}
	}
}
