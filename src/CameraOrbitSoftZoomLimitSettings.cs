/*
 * Feeds inspector-editable soft zoom limits, speed and damping into the kCameraOrbit on the same
 * GameObject. Awake fills any limit left at zero from the orbit's zoom position range or from the
 * Camera's current field of view. Update then sends speed and damping every frame, and resends
 * each limit only when it differs from the value last sent.
 */
using UnityEngine;

[System.Serializable]
public class CameraOrbitSoftZoomLimitSettings : MonoBehaviour {
	public float softZoomPositionMinimum;
	public float softZoomPositionMaximum;
	public float softZoomFOVMinimum;
	public float softZoomFOVMaximum;
	public float zoomSpeed=1;
	public float zoomDamping=5;
	/// <summary>
	/// These -1 start values make the first Update send all four limits, unless a limit is itself
	/// exactly -1.
	/// </summary>
	float lastSoftZoomPositionMinimum  =-1;
	float lastSoftZoomPositionMaximum=-1;
	float lastSoftZoomFOVMinimum  =-1;
	float lastSoftZoomFOVMaximum=-1;
	kCameraOrbit cameraOrbit;
	
	public virtual void Awake (){
		cameraOrbit = (kCameraOrbit)gameObject.GetComponent(typeof(kCameraOrbit));
		if (cameraOrbit){
			if (softZoomPositionMinimum==0)
				softZoomPositionMinimum= cameraOrbit.zoomPositionMinimum;
			if (softZoomPositionMaximum==0)
				softZoomPositionMaximum=cameraOrbit.zoomPositionMaximum;
			
			if (softZoomFOVMinimum==0)
				softZoomFOVMinimum= cameraOrbit.GetComponent<Camera>().fieldOfView;
			if (softZoomFOVMaximum==0)
				softZoomFOVMaximum= cameraOrbit.GetComponent<Camera>().fieldOfView;
		}
	}
	
	public virtual void Update () {
		if (cameraOrbit != null) {
			cameraOrbit.SetNormalizedZoomSpeed(zoomSpeed);
			cameraOrbit.SetSoftZoomDamping(zoomDamping);
			
			if (softZoomPositionMinimum!=lastSoftZoomPositionMinimum){
				cameraOrbit.SetSoftZoomPositionMinimum(softZoomPositionMinimum);
				// Changing a position limit reads the matching FOV limit back from the orbit, so
				// the FOV check below then resends it unless it equals the value last sent.
				softZoomFOVMinimum= cameraOrbit.GetSoftZoomFOVMinimum();
				lastSoftZoomPositionMinimum = softZoomPositionMinimum;
			}
			if (softZoomPositionMaximum!=lastSoftZoomPositionMaximum){
				cameraOrbit.SetSoftZoomPositionMaximum(softZoomPositionMaximum);
				softZoomFOVMaximum= cameraOrbit.GetSoftZoomFOVMaximum();
				lastSoftZoomPositionMaximum = softZoomPositionMaximum;
			}
			if (softZoomFOVMinimum!=lastSoftZoomFOVMinimum){
				cameraOrbit.SetSoftZoomFOVMinimum(softZoomFOVMinimum);
				lastSoftZoomFOVMinimum = softZoomFOVMinimum;
			}
		
			if (softZoomFOVMaximum!=lastSoftZoomFOVMaximum){
				cameraOrbit.SetSoftZoomFOVMaximum(softZoomFOVMaximum);
				lastSoftZoomFOVMaximum = softZoomFOVMaximum;
			}
		}
	}
}
