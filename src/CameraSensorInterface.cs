/*
 * Creates a new scene object at start and registers its transform with the temporary helper. It
 * then hands that same transform to every camera the camera manager lists.
 */
using UnityEngine;

[System.Serializable]
public class CameraSensorInterface : kAsset
{
	public Transform cameraInputTransform;

	private GameObject cameraInputTransformObj;

	public override void Start ()
	{
		cameraInputTransformObj = new GameObject("cameraInputTransform");
		cameraInputTransform = cameraInputTransformObj.transform;

		k.temporary.Attach(cameraInputTransform);

		int i;
		for(i = 0; i < k.cameraManager.cameras.Length; i++)
			k.cameraManager.cameras[i].SetCameraInputTransform(cameraInputTransform);
	}

	public override void Update() {}
}
