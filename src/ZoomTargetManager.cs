/*
 * Moves this object, an orbit camera's zoom target, to the world point under the mouse when a zoom
 * starts after the mouse has moved. Start finds the kCameraOrbit whose zoomTarget is this
 * transform and passes this object to its zoom callback setter. OnZoom unpacks its arguments into
 * DoZoom, which arms a move only once the previous zoom burst has timed out. Update counts that
 * timeout down, tracks mouse motion, performs an armed move at the camera-to-target depth and then
 * has the orbit clamp the result.
 */
using System;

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

	public virtual void Start()
	{
		int i;
		for (i = 0; i < k.cameraManager.cameras.Length; i++)
		{
			// If no camera's orbit targets this transform, cameraOrbit ends up null and Update
			// does nothing.
			this.cameraOrbit = (kCameraOrbit)k.cameraManager.cameras[i].gameObject.GetComponent(typeof(kCameraOrbit));
			if (this.cameraOrbit != null)
			{
				if (this.cameraOrbit.zoomTarget == this.transform)
				{
					break;
				}
				else
				{
					this.cameraOrbit = null;
				}
			}
		}
		if (this.cameraOrbit != null)
		{
			this.cameraOrbit.SetDoZoomCallbackObject(this.gameObject);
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

	public virtual void DoZoom(float yAxis, float multiplier)
	{
		// Each zoom resets a 0.2 second timeout, so a continuous scroll arms at most one move.
		// Example: a zoom at 0 s after mouse movement arms a move; another at 0.1 s only extends
		// the timeout.
		if (this.zoomTimeout <= 0 && this.mouseMoved)
		{
			this.moveTarget = true;
			this.mouseMoved = false;
		}
		this.zoomTimeout = this.zoomTimeoutDelay;
	}

	public virtual void Update()
	{
		if (this.cameraOrbit != null && this.cameraOrbit.IsEnabled())
		{
			this.zoomTimeout -= UnityEngine.Time.deltaTime;
			if (this.cameraOrbit.target != null)
			{
				this.targetDistance = UnityEngine.Vector3.Distance(this.cameraOrbit.transform.position, this.cameraOrbit.target.position);
			}
			// Speed is half the summed axis change since the last frame. Example: moving 3 and 1
			// pixels gives 2, which exceeds the limit of 1 and marks the mouse as moved.
			this.mouseSpeed = (UnityEngine.Mathf.Abs(this.mousePosition.x - UnityEngine.Input.mousePosition.x) + UnityEngine.Mathf.Abs(this.mousePosition.y - UnityEngine.Input.mousePosition.y)) * 0.5f;
			this.mousePosition = UnityEngine.Input.mousePosition;
			if (this.mouseSpeed > this.mouseSpeedLimit)
			{
				this.mouseMoved = true;
			}
			this.freeInput = k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D }) && !k.input.IsMouseOverGUI();
			// Setting z to the target distance makes ScreenToWorldPoint return a point at the
			// target's depth. Next frame's speed compares only x and y, so this z does not affect
			// it.
			this.mousePosition.z = this.targetDistance;
			this.targetWorldPoint = this.cameraOrbit.camera.ScreenToWorldPoint(this.mousePosition);
			if (this.moveTarget)
			{
				this.transform.position = this.targetWorldPoint;
				// After the jump, the orbit clamps the new position through ClampPan before the
				// armed flag is cleared.
				this.cameraOrbit.ClampPan(this.transform);
				this.moveTarget = false;
			}
		}
	}
}
