/*
 * Copies warpTransform's local position into the global shader vector _WarpPoint with w = 1, every
 * frame and on gizmo drawing.
 */
using UnityEngine;
[ExecuteInEditMode()]
public class aao : MonoBehaviour {
	public Transform warpTransform;
	void Update () {
		UpdateWarp();
	}

	void OnDrawGizmos () {
		UpdateWarp();
	
	}

	public void UpdateWarp () {
		if (warpTransform) {
			var pos = warpTransform.localPosition;
			Shader.SetGlobalVector("_WarpPoint",new Vector4(pos.x, pos.y, pos.z, 1));
		}
	
	}

}
