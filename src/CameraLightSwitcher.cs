/*
 * Keeps a light attached to the active listed camera, moving it across camera changes reported
 * through OnBeforeCameraChange and OnCameraChanged. When both cameras are listed, or the list is
 * empty, the move is deferred to Update. Update follows the current transition's progress: solid
 * and texture fades switch at the midpoint, camera-view fades cross-fade a cloned light, and
 * flights switch near the end. Otherwise the light moves at once to whichever camera is listed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Accessories/Misc/CameraLightSwitcher")]
public class CameraLightSwitcher : MonoBehaviour
{
	/// <summary>
	/// Cameras that should carry the light; when the array is empty, every change is handled as a
	/// transition.
	/// </summary>
	public Camera[] cameras;
	public Light cameraLight;
	Light tempCameraLight;
	float cameraLightIntensity;
	bool cameraInTransition;
	TransitionStruct currentTransition;
	kCameraControl cameraFrom;
	kCameraControl cameraTo;
	CameraChangeMethod changeMethod;
	FlyingStruct flyingStruct;
	FadingStruct fadingStruct;
	public CameraLightSwitcher() : base()
	{
		this.cameras = new Camera[0];
		return;
	}
	/// <summary>
	/// The clone starts dark and shares the original's parent. It serves as the outgoing light
	/// during camera-view fades, and the original intensity is stored so it can be restored.
	/// </summary>
	public virtual void Start()
	{
		if (this.cameraLight)
		{
			this.tempCameraLight = UnityEngine.Object.Instantiate(this.cameraLight);
			this.tempCameraLight.transform.parent = this.cameraLight.transform.parent;
			this.tempCameraLight.intensity = (float)0;
			this.cameraLightIntensity = this.cameraLight.intensity;
		}
		return;
	}
	public virtual bool IsCameraInArray(Camera camera, Camera[] array)
	{
		int i;
		for (i = 0; i < array.Length; i++)
		{
			if (camera == array[i])
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Expects the params in this order: source camera, destination camera, change method, flying
	/// settings and fading settings.
	/// </summary>
	public virtual void OnBeforeCameraChange(object[] @params)
	{
		this.cameraFrom = (kCameraControl)RuntimeServices.Coerce(@params[0], typeof(kCameraControl));
		this.cameraTo = (kCameraControl)RuntimeServices.Coerce(@params[1], typeof(kCameraControl));
		this.changeMethod = (CameraChangeMethod)@params[2];
		this.flyingStruct = (FlyingStruct)RuntimeServices.Coerce(@params[3], typeof(FlyingStruct));
		this.fadingStruct = (FadingStruct)RuntimeServices.Coerce(@params[4], typeof(FadingStruct));
		if (this.IsCameraInArray(this.cameraFrom.GetComponent<Camera>(), this.cameras) && this.IsCameraInArray(this.cameraTo.GetComponent<Camera>(), this.cameras) || this.cameras.Length == 0)
		{
			this.cameraInTransition = true;
		}
		else
		{
			if (this.IsCameraInArray(this.cameraFrom.GetComponent<Camera>(), this.cameras))
			{
				this.SetLightParent(this.cameraFrom, this.cameraLight);
			}
			if (this.IsCameraInArray(this.cameraTo.GetComponent<Camera>(), this.cameras))
			{
				this.SetLightParent(this.cameraTo, this.cameraLight);
			}
		}
		return;
	}
	public virtual void OnCameraChanged(object[] @params)
	{
		// Moves the light at the end of a change when a flight without a fade was under way, or
		// whenever the destination camera is listed.
		if (this.cameraInTransition && this.currentTransition != null && this.currentTransition.flyingStruct != null && this.currentTransition.fadingStruct == null || this.IsCameraInArray(this.cameraTo.GetComponent<Camera>(), this.cameras))
		{
			this.SetLightParent(this.cameraTo, this.cameraLight);
		}
		this.cameraInTransition = false;
		return;
	}
	public virtual void Update()
	{
		this.currentTransition = k.cameraManager.GetCurrentTransition();
		if (this.cameraInTransition)
		{
			if (this.currentTransition != null)
			{
				if (this.currentTransition.fadingStruct != null)
				{
					if (this.currentTransition.fadingStruct.method == FadingMethod.SolidColor || this.currentTransition.fadingStruct.method == FadingMethod.Texture)
					{
						// Solid-color and texture fades move the light once progress reaches 0.5.
						if (this.currentTransition.smoothTime >= 0.5f)
						{
							this.SetLightParent(this.cameraTo, this.cameraLight);
							this.cameraInTransition = false;
						}
					}
					else if (this.currentTransition.fadingStruct.method == FadingMethod.CameraView)
					{
						// Intensities cross-fade with transition progress: at 0.25 with an
						// intensity of 2, the clone is at 1.5 and the original at 0.5.
						this.tempCameraLight.intensity = Mathf.Lerp(this.cameraLightIntensity, (float)0, this.currentTransition.smoothTime);
						this.cameraLight.intensity = Mathf.Lerp((float)0, this.cameraLightIntensity, this.currentTransition.smoothTime);
						this.SetLightParent(this.cameraFrom, this.tempCameraLight);
						this.SetLightParent(this.cameraTo, this.cameraLight);
					}
				}
				else if (this.currentTransition.flyingStruct != null && this.currentTransition.smoothTime >= 0.99f)
				{
					this.SetLightParent(this.cameraTo, this.cameraLight);
					this.cameraInTransition = false;
				}
			}
			else
			{
				// With no transition running, the light settles on the destination and both
				// intensities are restored.
				this.SetLightParent(this.cameraTo, this.cameraLight);
				this.tempCameraLight.intensity = (float)0;
				this.cameraLight.intensity = this.cameraLightIntensity;
				this.cameraInTransition = false;
			}
		}
		return;
	}
	private void SetLightParent(kCameraControl camera, Light light)
	{
		if (camera)
		{
			this.SetLightParent(camera.transform, light);
		}
		return;
	}
	/// <summary>
	/// Skips the object named by kConstants.LOADER_CAMERA_OBJECT and resets the local pose so the
	/// light sits exactly on the camera.
	/// </summary>
	private void SetLightParent(Transform parent, Light light)
	{
		if (light && parent && !kUtils.StringsEqual(parent.name, kConstants.LOADER_CAMERA_OBJECT))
		{
			light.transform.parent = parent;
			light.transform.localPosition = Vector3.zero;
			light.transform.localRotation = Quaternion.identity;
		}
		return;
	}
	public virtual void Main()
	{
		return;
	}
}
