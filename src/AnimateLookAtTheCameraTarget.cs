/*
 * On every frame, floors targetIndex, looks up that slot in targets and assigns it as
 * lookAtTheCamera's targetCam. An index out of range, for example 2.9 with two targets, floors to
 * 2 and assigns null.
 */
using System;
using UnityEngine;

/// <summary>
/// Animate look at the camera target.
/// </summary>
[Serializable]
public class AnimateLookAtTheCameraTarget : MonoBehaviour {

	public LookAtTheCamera lookAtTheCamera;
	public float targetIndex;
	public GameObject[] targets = new GameObject[0];
	
	private int currentTargetIndex;
	private GameObject currentTarget;

	public virtual void Update () {
		if(lookAtTheCamera != null) {
			currentTargetIndex = (int)Mathf.Floor(targetIndex);
			currentTarget = null;
			int i = 0;
			for(i = 0; i<targets.Length; i++) {
				if(currentTargetIndex == i) {
					currentTarget = targets[i];
					break;
				}
			}
			lookAtTheCamera.targetCam = currentTarget;
		}
	}

}
