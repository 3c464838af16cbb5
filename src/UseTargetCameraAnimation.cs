using System;
using UnityEngine;

/// <summary>
/// Points an external camera and its look-at target at per-phase animated rigs and scrubs the
/// active rig's animation to the `time` field.
/// </summary>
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

	/// <summary>
	/// Caches the names of the assigned rig objects. Entries without a camera or target keep
	/// whatever name they already had.
	/// </summary>
	public virtual void Awake()
	{
		int i = default(int);
		TargetCameraAnimationData[] array = targetAnimationData;
		for (i = 0; i < ((Array)array).Length; i++)
		{
			if ((bool)(UnityEngine.Object)array[i].camera)
			{
				array[i].cameraName = ((UnityEngine.Object)array[i].camera).name;
			}
			if ((bool)(UnityEngine.Object)array[i].cameraTarget)
			{
				array[i].cameraTargetName = ((UnityEngine.Object)array[i].cameraTarget).name;
			}
		}
	}

	public virtual void Update()
	{
		// Mathf.Round sends halves to the even number, so phase 1.4 selects entry 1 and phase 2.5
		// selects entry 2.
		float num = Mathf.Round(phase);
		bool flag = false;
		bool flag2 = false;
		if (num != lastPhase)
		{
			flag2 = true;
			lastPhase = num;
		}
		if (!global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator((object)((Behaviour)animationCamera).enabled, (object)lastCameraEnabled))
		{
			flag = true;
		}
		if (((Behaviour)animationCamera).enabled)
		{
			// Runs every frame while the camera is enabled, even if the phase has not changed.
			ApplyAnimationTime(num);
			if (flag2 || flag)
			{
				SetPhase(num);
			}
		}
	}

	/// <summary>
	/// Moves the camera and target under the rigs of the given entry. ResetNames runs on every
	/// entry first, even when the phase is out of range.
	/// </summary>
	public virtual void SetPhase(float roundPhase)
	{
		int num = default(int);
		for (num = 0; num < ((Array)targetAnimationData).Length; num++)
		{
			targetAnimationData[num].ResetNames();
		}
		int num2 = (int)roundPhase;
		if (num2 <= -1 || num2 >= ((Array)targetAnimationData).Length)
		{
			// An out-of-range phase leaves the camera and target under their current parents.
			return;
		}
		if ((bool)(UnityEngine.Object)animationCamera && (bool)(UnityEngine.Object)targetAnimationData[num2].camera)
		{
			((Component)animationCamera).transform.parent = ((Component)targetAnimationData[num2].camera).transform;
			((Component)animationCamera).transform.localPosition = Vector3.zero;
			((Component)animationCamera).transform.localRotation = Quaternion.identity;
		}
		if ((bool)(UnityEngine.Object)animationCameraTarget && (bool)(UnityEngine.Object)targetAnimationData[num2].cameraTarget)
		{
			((Component)animationCameraTarget).transform.parent = ((Component)targetAnimationData[num2].cameraTarget).transform;
			((Component)animationCameraTarget).transform.localPosition = Vector3.zero;
			((Component)animationCameraTarget).transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// A rounded phase outside targetAnimationData does nothing, as SetPhase tolerates such phases;
	/// an entry in range must have an anim with a clip.
	/// </summary>
	public virtual void ApplyAnimationTime(float roundPhase)
	{
		int num = (int)roundPhase;
		if (num <= -1 || num >= ((Array)targetAnimationData).Length)
		{
			return;
		}
		if (!targetAnimationData[num].anim.isPlaying)
		{
			targetAnimationData[num].anim.Play();
		}
		// Sets the default clip's state time to `time`, so the clip follows this field rather than
		// its own playback clock.
		targetAnimationData[num].anim[((UnityEngine.Object)targetAnimationData[num].anim.clip).name].time = time;
	}
}
