/*
 * Stores a saved camera view and pushes it back onto a kCameraControl. The copy constructor clones
 * the transform snapshot, so a copy never shares it with its source, while the camera control
 * reference itself is shared. Apply writes the field of view and world position to the camera and,
 * when a kCameraOrbit is present, its zoom limits; rotation and the aspect-ratio fields are
 * carried but not applied there.
 */
using UnityEngine;

[System.Serializable]
public class CameraViewStruct
{
	public kCameraControl cameraControl;
	
	public CameraViewStructType type = CameraViewStructType.Landscape;
	
	public TransformOriginalsStruct cameraTransform = new TransformOriginalsStruct();
	
	// Backup the camera's Field of View
	public float fieldOfView;
	
	// Store Orbit Mode zoom values, since these are clamped at runtime
	public float zoomFieldOfViewMinimum;
	public float zoomFieldOfViewMaximum;
	
	// Backup the camera's aspect ratio
	public float aspectRatio;
	
	// Backup the camera aspect ratio's fix/modifier
	public float fixAspectRatio;
	public float aspectRatioScale;

	public CameraViewStruct ()
	{
	}

	public CameraViewStruct (CameraViewStruct cameraViewStruct)
	{
		cameraControl = cameraViewStruct.cameraControl;
		type = cameraViewStruct.type;
		fieldOfView = cameraViewStruct.fieldOfView;
		cameraTransform = new TransformOriginalsStruct(cameraViewStruct.cameraTransform);
		zoomFieldOfViewMinimum = cameraViewStruct.zoomFieldOfViewMinimum;
		zoomFieldOfViewMaximum = cameraViewStruct.zoomFieldOfViewMaximum;
		aspectRatio = cameraViewStruct.aspectRatio;
		fixAspectRatio = cameraViewStruct.fixAspectRatio;
		aspectRatioScale = cameraViewStruct.aspectRatioScale;
	}

	public virtual void Apply ()
	{
		cameraControl.GetComponent<Camera>().fieldOfView = fieldOfView;
		cameraControl.transform.position = cameraTransform.position;
		
		var cameraOrbit = cameraControl.gameObject.GetComponent<kCameraOrbit>();
		
		if (cameraOrbit != null)
		{
			cameraOrbit.zoomFieldOfViewMinimum = zoomFieldOfViewMinimum;
			cameraOrbit.zoomFieldOfViewMaximum = zoomFieldOfViewMaximum;
		}
		
		// Both originals updates run after the new field of view, position and zoom limits are in
		// place, and ResetCamera runs last.
		cameraControl.UpdateCameraOriginals ();
		cameraControl.UpdateCameraPermanentOriginals ();
		
		cameraControl.ResetCamera ();
	}
}
