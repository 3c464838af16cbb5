/*
 * Switches LookAtTheCamera settings by phase, using phase rounded to an int. When the rounded
 * phase changes, only the values whose set flag is ticked are applied. The phase list is also kept
 * in step with outside changes: when targetCam changes to a camera that no phase lists, every
 * phase that pointed at the old camera is repointed to the new one.
 */
using System;
using UnityEngine;

/// <summary>
/// Animate look at the camera.
/// </summary>
[Serializable]
public class AnimateLookAtTheCameraData {
	/// <summary>
	/// Each set flag decides whether its paired value is applied; an unticked value leaves the
	/// component's current setting as it is.
	/// </summary>
	public bool setTargetCam;
	public GameObject targetCam;
	public bool setDamping;
	public float damping = 6;
	public bool setLookAtObject;
	public bool lookAtObject;
}

/// <summary>
/// Animate look at the camera.
/// </summary>
[Serializable]
public class AnimateLookAtTheCamera : MonoBehaviour {
	
	//Variables
	public AnimateLookAtTheCameraData[] phases = new AnimateLookAtTheCameraData[0];
	public float phase;
	
	private LookAtTheCamera lookAtTheCamera;
	private int currentPhase = -1;
	/// <summary>
	/// Starting at -1 ensures the first Update applies whatever phase is current, including phase
	/// 0.
	/// </summary>
	private int lastPhase = -1;
	private GameObject lastTargetCam;

	public virtual void Awake () {
		lookAtTheCamera = GetComponent<LookAtTheCamera>();
		if(lookAtTheCamera) {
			lastTargetCam = lookAtTheCamera.targetCam;
		}
	}
	
	public virtual void UseSettings () {
		if(currentPhase >= 0 && currentPhase < phases.Length) {
			if(lookAtTheCamera) {
				if(phases[currentPhase].setTargetCam) { lookAtTheCamera.targetCam = phases[currentPhase].targetCam; }
				if(phases[currentPhase].setDamping) { lookAtTheCamera.damping = phases[currentPhase].damping; }
				if(phases[currentPhase].setLookAtObject) {lookAtTheCamera.lookAtObject = phases[currentPhase].lookAtObject; }
			}
		}
	}

	/// <summary>
	/// Targets the camera in phase data.
	/// </summary>
	/// <returns>Whether the target cameras are in the phase data</returns>
	/// <param name="targetCam">The target camera to search for</param>
	public virtual bool TargetCameraInPhaseData (GameObject targetCam) {
		int i = 0;
		for(i = 0; i<phases.Length; i++) {
			if(phases[i].targetCam == targetCam) {
				return true;
			}
		}
		return false;
	}
	
	public virtual void Update () {
		if(lookAtTheCamera) {
			// Only a new target that no phase mentions is copied into the phases; a new target
			// that some phase already lists is left as it is.
			if((lookAtTheCamera.targetCam != lastTargetCam) && !TargetCameraInPhaseData(lookAtTheCamera.targetCam)) {
				int i = 0;
				for(i = 0; i<phases.Length; i++) {
					if(phases[i].targetCam == lastTargetCam) {
						phases[i].targetCam = lookAtTheCamera.targetCam;
					}
				}
				lastTargetCam = lookAtTheCamera.targetCam;
			}
			
			// For example, a phase of 1.4 rounds to 1, and an index outside phases applies
			// nothing.
			currentPhase = (int)Mathf.Round(phase);
			if(currentPhase != lastPhase) {
				UseSettings();
				lastPhase = currentPhase;
			}
		}
	}

}
