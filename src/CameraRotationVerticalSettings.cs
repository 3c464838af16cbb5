/*
 * Passes a pitch speed and a normalized 0 to 1 vertical rotation range to the kCameraOrbit on the
 * same GameObject. Start sends them only when the orbit has a nonzero orbitMinimumY or
 * orbitMaximumY. Update resends them whenever any of the three values changes.
 */
using UnityEngine;

[System.Serializable]
public class CameraRotationVerticalSettings : MonoBehaviour {
	public float pitchSpeed=1;
	[Range(0,1)]
	public float rotationYMin=.33f;
	[Range(0,1)]
	public float rotationYMax=.66f;
	float lastPitchSpeed  =1;
	float lastRotationYMin=.33f;
	float lastRotationYMax=.66f;
	kCameraOrbit cameraOrbit;
	
	public virtual void Start () {
		cameraOrbit = (kCameraOrbit)gameObject.GetComponent(typeof(kCameraOrbit));
		if (cameraOrbit != null) if (cameraOrbit.orbitMinimumY!=0 || cameraOrbit.orbitMaximumY!=0) cameraOrbit.SetRotationY(pitchSpeed, rotationYMin, rotationYMax);
	}
	
	public virtual void Update () {
		if (lastPitchSpeed != pitchSpeed || lastRotationYMin != rotationYMin ||	lastRotationYMax != rotationYMax) {
			lastPitchSpeed = pitchSpeed;
			lastRotationYMin = rotationYMin;
			lastRotationYMax = rotationYMax;
			cameraOrbit.SetRotationY(pitchSpeed, rotationYMin, rotationYMax);
		}
	}
}
