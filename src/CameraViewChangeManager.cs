using UnityEngine;

[System.Serializable] //to make edit time serialization possible
[ExecuteInEditMode]
public class CameraViewChangeManager : MonoBehaviour
{
	//camera view change data
	public CameraViewChangeData[] data = new CameraViewChangeData[0];
	
	private float screenColliderSize;
	
	//the target distance used as a maximum for the target parameters and the minimum for the
	//min and max cameras and the maximum for the current
	private float targetDistance;

	//target parameter screen type assignment
	private float usedFieldOfView = 0;
	private float usedTargetDistance = 0;
	private float usedOrthographicSize = 0;
	
	private Color gizmoColor;
	
	private kCameraControl currentCamera;
	private float activationCountdownTimer;
	private int focusedTargetIndex = 0;
	private float zoomProgressDelta = 0;
	private Vector3 centerPointPosition;
	private Vector3 targetPointPosition;
	private Vector3 targetPointOffsetPosition;
	private float targetRadiusScreenSize;

	public void Start ()
	{
		if(Application.isPlaying)
		{
		}
	}

	public void Update ()
	{
		if(Application.isPlaying)
		{
			currentCamera = k.cameraManager.GetCurrentCamera();
			
			for(int i = 0; i < data.Length; i++)
			{
				data[i].Update();

				if(data[i].GetCameraOrbit() != null)
				{
					//update currently used parameters of the camera
					UpdateScreenParameters(data[i].GetCameraOrbit(), CameraViewScreenType.Current);
					
					//get the target index with the current activation maximum screen time
					focusedTargetIndex = GetFocusedTargetIndex(data[i]);
					
					//iterate through targets to set them active and inactive accordingly
					for(int j = 0; j < data[i].targets.Length; j++)
					{
						// The countdown gates every target change; after one activation nothing
						// switches on or off again until a second has passed.
						if(activationCountdownTimer < 0)
						{
							//screen of the camera match - only then evaluat for focused
							if(focusedTargetIndex > -1)
							{
								//check to see if conditions met for activation
								if(j == focusedTargetIndex && currentCamera.transform == data[i].GetCameraOrbit().transform && ZoomIsSufficient(data[i], j))
								{
									data[i].targets[j].SetActive(true);
									// Each activation restarts the one-second lockout.
									activationCountdownTimer = 1.0f;
								}
								//default to deactive on zoom-in or zoom-out when not in field of view
								else
								{
									data[i].targets[j].SetActive(false);
								}
							}
						}
					}
				}
			}
			
			//timer counter for target activation
			activationCountdownTimer -= Time.deltaTime;
		}
	}

	//determine if there has been sufficient zooming of the camera for target activation
	public bool ZoomIsSufficient (CameraViewChangeData data, int targetIndex)
	{
		if(data.IsCameraEnabled() && data.GetCameraOrbit() != null)
		{
			zoomProgressDelta = data.GetZoomProgressDelta();
			
			if(data.targets[targetIndex].targetActivationType == CameraViewChangeTargetActivationType.ZoomingIn)
			{
				// Zoom progress is treated as a 0 to 1 range; below 0.0005 counts as fully zoomed
				// in. A non-zero delta is required so a camera that merely rests at the limit does
				// not fire.
				if(data.GetCameraOrbit().GetZoomProgress() < 0.0005f && zoomProgressDelta != 0)
				{
					return true;
				}
			}
			
			if(data.targets[targetIndex].targetActivationType == CameraViewChangeTargetActivationType.ZoomingOut)
			{
				// Above 0.9995 counts as fully zoomed out, with the same requirement that the zoom
				// is still moving.
				if(data.GetCameraOrbit().GetZoomProgress() > 0.9995f && zoomProgressDelta != 0)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	//get the target index with the minimum distance, excluding targets outside the current 
	//screen maximum
	
	public int GetFocusedTargetIndex (CameraViewChangeData data)
	{
		int index = -1;
		
		if(data.GetCameraOrbit() != null)
		{
			int i;
			float[] distances = new float[data.targets.Length];
			
			for(i = 0; i < data.targets.Length; i++)
			{
				//check each target to see if it is too far outside the current screen maximum - if not then
				//populate the list of distances used to evaluate the target to determine the index value
				if(IsCurrentScreenCotained(data, i))
				{
					// Targets that fail the screen test keep a distance of 0, and the selection
					// loop below skips 0, so they are never chosen.
					distances[i] = Vector3.Distance(data.targets[i].targetPoint.position, data.GetCameraOrbit().transform.position);
				}
			}
			
			float previousDistance = float.PositiveInfinity;

			for(i = 0; i < distances.Length; i++)
			{
				//find the target index with the target who satisfies the minimum distance
				if(distances[i] > 0 && distances[i] < previousDistance)
				{
					// Ties keep the lower index, since only a strictly smaller distance replaces
					// the current choice.
					index = i;							
					previousDistance = distances[i];
				}
			}
		}
		
		return index;
	}

	//check to see if the current screen exceeds one target and is below the other orbit target
	public bool IsCurrentScreenCotained (CameraViewChangeData data, int targetIndex)
	{
		if(data.GetCameraOrbit() != null)
		{
			centerPointPosition = data.GetCameraOrbit().camera.WorldToScreenPoint(data.GetCameraOrbit().target.position);
			targetPointPosition = data.GetCameraOrbit().camera.WorldToScreenPoint(data.targets[targetIndex].targetPoint.position);
			// The edge point is half the target's scale magnitude along the camera's up vector;
			// its screen distance from the target centre gives the target's radius in pixels.
			targetPointOffsetPosition = data.GetCameraOrbit().camera.WorldToScreenPoint(data.targets[targetIndex].targetPoint.position +
			                                                                             data.GetCameraOrbit().transform.up * data.targets[targetIndex].targetPoint.localScale.magnitude * 0.5f);
			targetRadiusScreenSize = Vector3.Distance(targetPointPosition, targetPointOffsetPosition);
			// Contained means the orbit centre projects within that radius, e.g. a radius of 40 px
			// passes when the two points are 30 px apart on screen.
			if(Vector3.Distance(centerPointPosition, targetPointPosition) < targetRadiusScreenSize)
			{
				return true;
			}
		}
		
		return false;
	}
	
	//update the current parameters used for evaluation
	public void UpdateScreenParameters (kCameraOrbit cameraOrbit, CameraViewScreenType type)
	{
		// Current values are read first, so the Current type uses them unchanged and
		// Minimum/Maximum override only the one that matches the zoom method.
		usedFieldOfView = cameraOrbit.camera.fieldOfView;
		usedTargetDistance = Vector3.Distance(cameraOrbit.target.position, cameraOrbit.transform.position);
		usedOrthographicSize = cameraOrbit.camera.orthographicSize;

		if(type == CameraViewScreenType.Minimum)
		{
			// Only gizmoColor changes for every type; the other fields are overwritten on each
			// call.
			gizmoColor = Color.green;
			
			if(cameraOrbit.zoomMethod == ZoomMethod.Position)
			{
				usedTargetDistance = cameraOrbit.zoomPositionMinimum;
			}
			
			if(cameraOrbit.zoomMethod == ZoomMethod.FieldOfView)
			{
				usedFieldOfView = cameraOrbit.zoomFieldOfViewMinimum;
			}
			
			if(cameraOrbit.zoomMethod == ZoomMethod.Orthographic)
			{
				usedOrthographicSize = cameraOrbit.zoomOrthographicMinimum;
			}
		}
		
		if(type == CameraViewScreenType.Current)
		{
			gizmoColor = Color.blue;
		}
		
		if(type == CameraViewScreenType.Maximum)
		{
			gizmoColor = Color.white;
			
			if(cameraOrbit.zoomMethod == ZoomMethod.Position)
			{
				usedTargetDistance = cameraOrbit.zoomPositionMaximum;
			}
			
			if(cameraOrbit.zoomMethod == ZoomMethod.FieldOfView)
			{
				usedFieldOfView = cameraOrbit.zoomFieldOfViewMaximum;
			}
			
			if(cameraOrbit.zoomMethod == ZoomMethod.Orthographic)
			{
				usedOrthographicSize = cameraOrbit.zoomOrthographicMaximum;
			}
		}
	}
}
