/*
 * Before each cull of this camera, publishes its camera-to-world and world-to-camera matrices as
 * global shader matrices.
 */
using UnityEngine;
[ExecuteInEditMode()]
public class pvSceneCameraHelper : MonoBehaviour { 
	void OnPreCull() {
		Shader.SetGlobalMatrix("_Camera2World", camera.cameraToWorldMatrix);
		Shader.SetGlobalMatrix("_World2Camera", camera.worldToCameraMatrix);
	}
}
