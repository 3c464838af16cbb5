/*
 * While the camera on this object is enabled, eases TiltShift smoothness and Vignetting intensity
 * each frame toward the configured settings, using Lerp with factor deltaTime*interpolationSpeed.
 * It also sets the tilt-shift focal distance to the world distance from the camera to focalPoint.
 * cameraEnabled tracks enable transitions, and a disable resets smoothness to 100 and intensity to
 * 0, so the next enable eases from those values. TiltShift and Vignetting must be on the same
 * object.
 */
using System;
using UnityEngine;
[Serializable]
public class TiltShiftSettingsStruct
{
	public float smoothness;
	public GameObject focalPoint;	
}

[Serializable]
public class VignettingSettingsStruct
{
	public float intensity;	
}

[Serializable]
public class ImageEffectHandlerLeonardo : MonoBehaviour
{
	public float interpolationSpeed = 1.0f;
	public TiltShiftSettingsStruct tiltShiftSettings = new TiltShiftSettingsStruct();
	public VignettingSettingsStruct vignettingSettings = new VignettingSettingsStruct();
	private bool cameraEnabled;
	private TiltShift tiltShift;
	private Vignetting vignetting;
	public virtual void Awake (){
		tiltShift = (TiltShift)GetComponent(typeof(TiltShift));
		vignetting = (Vignetting)GetComponent(typeof(Vignetting));
	}
	public virtual void Update (){
		if (GetComponent<Camera>()){
			
			if (GetComponent<Camera>().enabled && !cameraEnabled){ OnCameraEnable();cameraEnabled = true;}
			if (!GetComponent<Camera>().enabled && cameraEnabled){ OnCameraDisable();cameraEnabled = false;}
			
			if (GetComponent<Camera>().enabled){
				tiltShift.smoothness = Mathf.Lerp(tiltShift.smoothness, tiltShiftSettings.smoothness, Time.deltaTime * interpolationSpeed);
				vignetting.intensity = Mathf.Lerp(vignetting.intensity, vignettingSettings.intensity, Time.deltaTime * interpolationSpeed );
				if (tiltShiftSettings.focalPoint) tiltShift.focalPoint = Vector3.Distance(GetComponent<Camera>().transform.position, tiltShiftSettings.focalPoint.transform.position);
			}
		}
	}
	public virtual void OnCameraEnable (){
	}
	public virtual void OnCameraDisable (){
		// This checks whether this behaviour is enabled, not the camera.
		if (enabled){
		tiltShift.smoothness = 100;
		vignetting.intensity = 0;}
	}
}
