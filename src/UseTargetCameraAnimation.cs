/*
 * Drives a camera and its look-at target through a list of per-phase animation rigs. Update rounds
 * the public phase to an entry index and, while animationCamera is enabled, scrubs that entry's
 * Animation to the public time every frame; on a phase change it reparents animationCamera and
 * animationCameraTarget under that entry's camera and target transforms. Awake first copies the
 * scene object names into each entry.
 */
using System;
using UnityEngine;

[Serializable]
public class UseTargetCameraAnimation : MonoBehaviour
{
	public Camera animationCamera;

	public Transform animationCameraTarget;

	public TargetCameraAnimationData[] targetAnimationData;

	public float phase;

	public float time;

	private float lastPhase;

	private float lastCameraEnabled;

	private string cameraNameDummy;

	private string cameraTargetNameDummy;

	public UseTargetCameraAnimation()
	{
		targetAnimationData = new TargetCameraAnimationData[0];
		cameraNameDummy = "c_";
		cameraTargetNameDummy = "t_";
	}

	public virtual void Awake()
	{
		int i = default(int);
		TargetCameraAnimationData[] entries = targetAnimationData;
		for (i = 0; i < entries.Length; i++)
		{
			// Entries without a camera or target keep whatever name they already had.
			if ((bool)entries[i].camera)
			{
				entries[i].cameraName = entries[i].camera.name;
			}
			if ((bool)entries[i].cameraTarget)
			{
				entries[i].cameraTargetName = entries[i].cameraTarget.name;
			}
		}
	}

	public virtual void Update()
	{
		// Rounding maps phase 1.7 to entry 2, while phase -0.7 becomes -1 and selects nothing.
		float roundPhase = Mathf.Round(phase);
		bool cameraEnabledChanged = false;
		bool phaseChanged = false;
		if (roundPhase != lastPhase)
		{
			phaseChanged = true;
			lastPhase = roundPhase;
		}
		if (!global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(animationCamera.enabled, lastCameraEnabled))
		{
			cameraEnabledChanged = true;
		}
		// animationCamera is read here without a null check, so it must be assigned.
		if (animationCamera.enabled)
		{
			ApplyAnimationTime(roundPhase);
			// Reparenting happens only on a change, but the animation time is pushed every frame,
			// so changing time alone moves the rig.
			if (phaseChanged || cameraEnabledChanged)
			{
				SetPhase(roundPhase);
			}
		}
	}

	public virtual void SetPhase(float roundPhase)
	{
		int entryIndex = default(int);
		for (entryIndex = 0; entryIndex < targetAnimationData.Length; entryIndex++)
		{
			// ResetNames runs on every entry before the range check, even when the phase selects
			// none.
			targetAnimationData[entryIndex].ResetNames();
		}
		int phaseIndex = (int)roundPhase;
		if (phaseIndex <= -1 || phaseIndex >= targetAnimationData.Length)
		{
			return;
		}
		if ((bool)animationCamera && (bool)targetAnimationData[phaseIndex].camera)
		{
			animationCamera.transform.parent = targetAnimationData[phaseIndex].camera.transform;
			// Zeroing the local pose after reparenting puts the camera exactly on the entry's
			// camera transform, so it follows that transform's animation.
			animationCamera.transform.localPosition = Vector3.zero;
			animationCamera.transform.localRotation = Quaternion.identity;
		}
		if ((bool)animationCameraTarget && (bool)targetAnimationData[phaseIndex].cameraTarget)
		{
			animationCameraTarget.transform.parent = targetAnimationData[phaseIndex].cameraTarget.transform;
			animationCameraTarget.transform.localPosition = Vector3.zero;
			animationCameraTarget.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// A rounded phase outside targetAnimationData does nothing, as SetPhase tolerates such phases;
	/// an entry in range must have an anim with a clip.
	/// </summary>
	public virtual void ApplyAnimationTime(float roundPhase)
	{
		int phaseIndex = (int)roundPhase;
		if (phaseIndex <= -1 || phaseIndex >= targetAnimationData.Length)
		{
			return;
		}
		if (!targetAnimationData[phaseIndex].anim.isPlaying)
		{
			targetAnimationData[phaseIndex].anim.Play();
		}
		// The state of the clip named by anim.clip gets its time set, which moves playback to the
		// public time value.
		targetAnimationData[phaseIndex].anim[targetAnimationData[phaseIndex].anim.clip.name].time = time;
	}
}
