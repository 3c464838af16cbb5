/*
 * Snapshots a Camera's rendering settings and restores them, layered over the inherited data.
 * Setup copies from a Camera, and Apply copies back. The GameObject overloads fall back to the
 * inherited layer when there is no Camera.
 */
using UnityEngine;





[System.Serializable]

public class SerializableCameraData : SerializableTransformData{

	public Color backgroundColor;

	public CameraClearFlags	clearFlags;

	public int cullingMask;

	public float depth;

	public float nearClipPlane;

	public float farClipPlane;

	public float fieldOfView;

	public bool	hdr;

	public bool	orthographic;

	public float orthographicSize;



	//Setup

	public override void Setup(GameObject cameraObject){

		// A missing component makes GetComponent return null, which tests false. Objects without a
		// Camera therefore skip straight to the inherited layer.
		if(cameraObject.GetComponent<Camera>()) Setup(cameraObject.GetComponent<Camera>());

		else base.Setup(cameraObject);

	}



	//Apply

	public override void Apply(GameObject cameraObject){

		if(cameraObject.GetComponent<Camera>()) Apply(cameraObject.GetComponent<Camera>());

		else base.Apply(cameraObject);

	}



	//Setup

	public virtual void Setup(Camera cam){

		base.Setup(cam.gameObject);

		

		#region Variables

		backgroundColor = cam.backgroundColor;

		clearFlags = cam.clearFlags;

		cullingMask = cam.cullingMask;

		depth = cam.depth;

		nearClipPlane = cam.nearClipPlane;

		farClipPlane = cam.farClipPlane;

		fieldOfView = cam.fieldOfView;

		hdr = cam.hdr;

		orthographic = cam.orthographic;

		orthographicSize = cam.orthographicSize;

		#endregion

	}



	//Apply

	public virtual void Apply(Camera cam){

		// The inherited layer is handled first in both directions, so its state is in place before
		// these ten camera values are read or written.
		base.Apply(cam.gameObject);



		#region Variables

		cam.backgroundColor = backgroundColor;

		cam.clearFlags = clearFlags;

		cam.cullingMask = cullingMask;

		cam.depth = depth;

		cam.nearClipPlane = nearClipPlane;

		cam.farClipPlane = farClipPlane;

		cam.fieldOfView = fieldOfView;

		cam.hdr = hdr;

		cam.orthographic = orthographic;

		cam.orthographicSize = orthographicSize;

		#endregion

	}

}
