/*
 * Camera component that hands startup, reset and enable calls to kCameraControl, and in each
 * LateUpdate runs the input transform update between the two axis-storing calls.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Cameras/CameraPrototype")]
public class kCameraPrototype : kCameraControl {
	public override void Awake() { base.Awake(); }
	public override void Start() { base.Start(); }

	public override void LateUpdate() {
		StoreOldAxes ();
		UpdateCameraInputTransform ();
		StoreNewAxes ();
	}

	public override void ResetCamera() { base.ResetCamera(); }
	public override void SetEnabled(bool _enabled) { base.SetEnabled(_enabled); }
	public override void Main() {}
}
