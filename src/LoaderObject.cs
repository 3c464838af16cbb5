/*
 * Pairs a GameObject with a kCameraControl and has no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class LoaderObject : MonoBehaviour {
	public GameObject				@object;
	public kCameraControl			cameraControl;
}
