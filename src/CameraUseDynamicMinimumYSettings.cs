/*
 * On Start, switches on dynamic minimum Y in the kCameraOrbit on the same GameObject, if one is
 * present.
 */
using UnityEngine;

[System.Serializable]
public class CameraUseDynamicMinimumYSettings : MonoBehaviour {
	kCameraOrbit cameraOrbit;
	
	public virtual void Start (){
		cameraOrbit = (kCameraOrbit)gameObject.GetComponent(typeof(kCameraOrbit));
		
		if (cameraOrbit != null)	cameraOrbit.SetUseDynamicMinimumY(true);
	}
}
