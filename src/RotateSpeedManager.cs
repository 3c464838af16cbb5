/*
 * Scales the orbit speed of the active orbit camera by its zoom distance, using a speed range
 * assigned per camera. Awake folds the hidden single range into a new rotateSpeedDatas entry for
 * every orbit camera not already listed. It then clears that range, so the conversion happens once
 * even in edit mode. Update acts only after OnReady or OnCameraChanged has fetched the current
 * camera.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class RotateSpeedManager : MonoBehaviour
{
	[HideInInspector]
	public float minimumSpeed = -1;
	[HideInInspector]
	public float maximumSpeed = -1;
	public RotateSpeedManagerData[] rotateSpeedDatas= new RotateSpeedManagerData[0];
	private kCameraOrbit cameraOrbit;
	private float zoomProgress;
	public virtual void Awake()
	{
		int i = 0;
		int j = 0;
		var cameraManager = (kCameraManager) FindObjectOfType(typeof(kCameraManager));
		if (minimumSpeed != -1|| maximumSpeed != -1)
		{
			kCameraOrbit[] cameras = new kCameraOrbit[0];
			foreach (kCameraControl cameraControl in cameraManager.cameras)
			{
				kCameraOrbit camera = null;
				camera = (kCameraOrbit) cameraControl.GetComponent(typeof(kCameraOrbit));
				if (camera)
				{
					bool alreadyAdded = false;
					// A camera counts as listed if any entry holds it.
					for (i = 0; i<rotateSpeedDatas.Length;i++)
					{
						for (j = 0; j<rotateSpeedDatas[i].cameras.Length;j++)
						{
							if (camera==rotateSpeedDatas[i].cameras[j])
							{
								alreadyAdded = true;
								break;
							}
						}
					}
					if (!alreadyAdded)
						cameras = (kCameraOrbit[])RuntimeServices.AddArrays(typeof(kCameraOrbit), cameras, new kCameraOrbit[] {camera});
				}
			}
			if (cameras.Length > 0)
			{
				var newRotateSpeedManagerData = new RotateSpeedManagerData();
				newRotateSpeedManagerData.minimumSpeed = minimumSpeed;
				newRotateSpeedManagerData.maximumSpeed = maximumSpeed;
				newRotateSpeedManagerData.cameras = (kCameraOrbit[]) RuntimeServices.AddArrays(typeof(kCameraOrbit), newRotateSpeedManagerData.cameras, cameras);
				rotateSpeedDatas = (RotateSpeedManagerData[])RuntimeServices.AddArrays(typeof(RotateSpeedManagerData), rotateSpeedDatas, new RotateSpeedManagerData[] {newRotateSpeedManagerData});
			}
			minimumSpeed = -1;
			maximumSpeed = -1;
		}
	}

	public virtual void Update()
	{
		if (Application.isPlaying)
		{
			if (cameraOrbit)
			{
				int i = 0;
				int j = 0;
				float minimumSpeed = this.minimumSpeed;
				float maximumSpeed = this.maximumSpeed;
				float distance = Vector3.Distance(cameraOrbit.transform.position, cameraOrbit.target.position);
				// The outer loop continues after a match, so when a camera appears in several
				// entries the last one wins.
				for (i = 0; i < rotateSpeedDatas.Length; i++)
				{
					for (j = 0; j < rotateSpeedDatas[i].cameras.Length; j++)
					{
						if (cameraOrbit == rotateSpeedDatas[i].cameras[j])
						{
							minimumSpeed = rotateSpeedDatas[i].minimumSpeed;
							maximumSpeed = rotateSpeedDatas[i].maximumSpeed;
							break;
						}
					}
				}
				if (minimumSpeed > -1 && maximumSpeed > -1)
				{
					// Not clamped. Example: distance 5 with a zoom range of 2 to 8 gives 0.5, so a
					// range of 25 to 250 yields orbitSpeedY 137.5. On a 1920 by 1080 screen
					// orbitSpeedX is then about 244.4. Distances outside the zoom range give
					// speeds outside the speed range.
					zoomProgress = (distance - cameraOrbit.zoomPositionMinimum) / (cameraOrbit.zoomPositionMaximum - cameraOrbit.zoomPositionMinimum);
					float screenWidth = Screen.width;
					float screenHeight = Screen.height;
					cameraOrbit.orbitSpeedY = minimumSpeed + (maximumSpeed - minimumSpeed) * zoomProgress;
					cameraOrbit.orbitSpeedX = cameraOrbit.orbitSpeedY * (screenWidth / screenHeight);
				}
			}
		}
	}
	public virtual void OnReady()
	{
		cameraOrbit = (kCameraOrbit) k.cameraManager.GetCurrentCamera().GetComponent(typeof(kCameraOrbit));
	}
	public virtual void OnCameraChanged()
	{
		cameraOrbit = (kCameraOrbit) k.cameraManager.GetCurrentCamera().GetComponent(typeof(kCameraOrbit));
	}
}
