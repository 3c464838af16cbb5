/*
 * Copies the rotation target, its axis reference transform and the two useCameraRotaion flags into
 * the kCameraOrbit on the same GameObject once, in Awake, so later inspector changes are not
 * passed on.
 */
using UnityEngine;

[System.Serializable]
public class CameraRotationTargetSettings : MonoBehaviour {
	public Transform rotationTarget;
	public Transform rotationTargetAxisReference;
	public bool useCameraRotaionX ;
	public bool useCameraRotaionY  =true;
	kCameraOrbit cameraOrbit;
	
	public virtual void Awake () {
		cameraOrbit = (kCameraOrbit)gameObject.GetComponent(typeof(kCameraOrbit));
		
		if (cameraOrbit != null)	{
			cameraOrbit.SetRotationTarget(rotationTarget);
			cameraOrbit.SetRotationTargetAxisReference(rotationTargetAxisReference);
			cameraOrbit.SetUseCameraRotaionX(useCameraRotaionX);
			cameraOrbit.SetUseCameraRotaionY(useCameraRotaionY);
		}
	}
}
