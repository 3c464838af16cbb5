using UnityEngine;

[System.Serializable]
public class CameraOriginalsStruct
{
	// Originals for the Camera transform components
	public TransformOriginalsStruct cameraTransform = new TransformOriginalsStruct();
		
	// Originals for the target transform components
	public TransformOriginalsStruct targetTransform = new TransformOriginalsStruct();

	// Backup FoV components in case Zoom is used
	public float fieldOfView;
	
	// Backup FoV components in case Zoom is used
	public float orthographicSize;

	// Remember which objects were culled
	public int cullingMask;
	
	// Remember the shadow distance
	public float shadowDistance;
	
	// Remember the interaxial distance
	public float eyeDistance;
	
	// Remember the focal point distance
	public float focalPointDistance;

	// Remember the near and far clipping plane
	public float nearClipPlane;
	public float farClipPlane;
	
	// Remember fog settigns
	public FogStruct fogSettings = new FogStruct();

	// Remember the projection matrix
	public Matrix4x4 projectionMatrix;

	public CameraOriginalsStruct ()
	{
	}
	
	public CameraOriginalsStruct (CameraOriginalsStruct _originals)
	{
		// Transforms and fog settings are copied into new instances, so the copy shares no nested
		// objects with the source.
		cameraTransform = new TransformOriginalsStruct(_originals.cameraTransform);
		
		targetTransform = new TransformOriginalsStruct(_originals.targetTransform);

		fieldOfView = _originals.fieldOfView;
		
		orthographicSize = _originals.orthographicSize;
		
		cullingMask = _originals.cullingMask;
		
		shadowDistance = _originals.shadowDistance;
		
		eyeDistance = _originals.eyeDistance;
		
		focalPointDistance = _originals.focalPointDistance;

		nearClipPlane = _originals.nearClipPlane;
		farClipPlane = _originals.farClipPlane;
		
		fogSettings = new FogStruct(_originals.fogSettings);
		
		projectionMatrix = _originals.projectionMatrix;
	}
	
	/// <summary>
	/// Clearing sets the scale to zero, so a cleared state applied as-is collapses the object.
	/// </summary>
	public virtual void ResetCameraTransform ()
	{
		cameraTransform.ResetData ();
	}
	
	public virtual void SetCameraTransform (Transform t)
	{
		cameraTransform.SetData (t);
	}
	
	public virtual void ResetTargetTransform ()
	{
		targetTransform.ResetData ();
	}
	
	public virtual void SetTargetTransform (Transform t)
	{
		targetTransform.SetData (t);
	}
}
