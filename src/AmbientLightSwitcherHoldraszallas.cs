/*
 * Sets the scene's ambient light color from the active camera's name. This happens once when ready
 * and again whenever a camera fade-out reports a camera. Three groups of camera names map to three
 * inspector colors, and any other name leaves the current ambient light unchanged.
 */
using System;

using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AmbientLightSwitcherHoldraszallas : MonoBehaviour
{
	public Color colorTakeOff = new Color(0.6117647f, 0.64705884f, 0.6784314f);

	public Color colorTLI = new Color(0.43137255f, 0.43137255f, 0.43137255f);

	public Color colorMoon = new Color(0.19607843f, 0.19607843f, 0.19607843f);

	public virtual void OnReady()
	{
		SetAmbientLight(k.cameraManager.GetCurrentCameraName());
	}

	public virtual void OnCameraFadedOut(object[] @params)
	{
		// The second parameter carries the camera control; the first is not read.
		object cameraParam = @params[1];
		if (!(cameraParam is kCameraControl))
		{
			cameraParam = Boo.Lang.Runtime.RuntimeServices.Coerce(cameraParam, typeof(kCameraControl));
		}
		kCameraControl cameraControl = (kCameraControl)cameraParam;
		SetAmbientLight(cameraControl.name);
	}

	public virtual void SetAmbientLight(string cameraName)
	{
		if (cameraName == "camera_saturn" || cameraName == "camera_kiloves" || cameraName == "camera_saturn_metszet")
		{
			RenderSettings.ambientLight = colorTakeOff;
			return;
		}
		if (cameraName == "camera_tli" || cameraName == "camera_tli_anim" || cameraName == "camera_orbit" || cameraName == "camera_orbit_noanim")
		{
			RenderSettings.ambientLight = colorTLI;
			return;
		}
		if (cameraName == "camera_leszallas" || cameraName == "camera_leszallas_feladat" || cameraName == "camera_leszallas_noanim")
		{
			RenderSettings.ambientLight = colorMoon;
		}
	}
}
