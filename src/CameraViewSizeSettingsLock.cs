/*
 * Applies a shared view size to groups of kCameraControl instances, but only while the editor is
 * not playing. Awake and Update both return at once in play mode. Otherwise UpdateViewSize calls
 * SetViewSize on each camera in each group and rebuilds the group's name from its camera names
 * followed by its size.
 */
using UnityEngine;

[System.Serializable]
public class CameraViewSizeSettingsStruct{
	[HideInInspector]
	public	string					name;
	public	kCameraControl[]		cameras;
	public	float					viewSize = 1;

	public CameraViewSizeSettingsStruct() {
		cameras = new kCameraControl[0];
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class CameraViewSizeSettingsLock : MonoBehaviour {
	public			CameraViewSizeSettingsStruct[]		viewSizeSettings;

	public CameraViewSizeSettingsLock () {
		viewSizeSettings = new CameraViewSizeSettingsStruct[0];
	}

	public virtual void Awake () {
		if (Application.isPlaying)	return;

		UpdateViewSize();
	}

	public virtual void Update () {
		if (Application.isPlaying == true)	return;

		UpdateViewSize();
	}

	public virtual void UpdateViewSize () {
		for (int viewSizeCounter =0; viewSizeCounter < viewSizeSettings.Length;	viewSizeCounter++){
			// The name is cleared first so that calls made every frame do not keep appending to
			// it. For example, cameras A and B with size 2 give "A B 2".
			viewSizeSettings[viewSizeCounter].name = "";

			for(int camCounter =0; camCounter< viewSizeSettings[viewSizeCounter].cameras.Length; camCounter++)	{
				viewSizeSettings[viewSizeCounter].cameras[camCounter].SetViewSize( viewSizeSettings[viewSizeCounter].viewSize);
				viewSizeSettings[viewSizeCounter].name += viewSizeSettings[viewSizeCounter].cameras[camCounter].name + " ";
			}
			viewSizeSettings[viewSizeCounter].name += viewSizeSettings[viewSizeCounter].viewSize;
		}
	}
	
	public virtual void Main(){}
}
