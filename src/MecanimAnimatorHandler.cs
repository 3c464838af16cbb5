/*
 * Forwards animator commands that arrive as object arrays to an Animator, adds a timed blend of
 * one layer's weight, and drives look-at and limb inverse kinematics from assigned transforms.
 * SetLayerWeight with a positive time records a source, a target and a time window; Update then
 * interpolates the layer weight each frame and zeroes the window when done. A zero start or end
 * time means no blend is running. No command touches the animator while it is null.
 */
using System;
using UnityEngine;

/// <summary>
/// Targets for the IK pass; each limb transform left null is not driven.
/// </summary>
[System.Serializable]
public class MecanimHandlerInverseKinematicsStruct
{
	public bool active;

	public Transform lookObject;
	public bool lookObjectActive;

	public Transform leftFootObject;
	public Transform rightFootObject;
	public Transform leftHandObject;
	public Transform rightHandObject;
}

[System.Serializable]
public class MecanimAnimatorHandler : MonoBehaviour
{
	public Animator animator;
	/// <summary>
	/// Default blend time in seconds for SetLayerWeight when no time is passed.
	/// </summary>
	public float weightChangeTime = 1.0f;
	public float lookObjectActiveChangeTime = 1.0f;
	
	public MecanimHandlerInverseKinematicsStruct inverseKinematics = new MecanimHandlerInverseKinematicsStruct();

	// next variables are used when smooth layer weight change is active
	protected int weightChangeLayerIndex = 0;
	/// <summary>
	/// Only one layer blend is tracked; a new call replaces the running one, leaving its layer at
	/// whatever weight it had reached.
	/// </summary>
	protected float weightChangeSource = 0;
	protected float weightChangeTarget = 0;
	protected float weightChangeStartTime = 0;
	protected float weightChangeEndTime = 0;
	protected float weightChangeInterpolation = 0;

	// next variables are used when smooth look object weight change is active
	protected float lastLookAtWeight = 0;
	protected float interpolatedLookAtWeight = 0;
	protected float lookObjectActiveChangeSource = 0;
	protected float lookObjectActiveChangeTarget = 0;
	protected float lookObjectActiveChangeStartTime = 0;
	protected float lookObjectActiveChangeEndTime = 0;
	protected float lookObjectActiveChangeInterpolation = 0;
	
	// next lines are look at variables
	public bool updateWeight;
	public float weight = 1;
	public float bodyWeight = 1;
	public float headWeight = 1;
	public float eyesWeight = 1;
	public float clampWeight = 1;

	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		if (this.animator != null)
		{
			// look at weight update
			if (this.updateWeight)
				this.animator.SetLookAtWeight(this.weight, this.bodyWeight, this.headWeight, this.eyesWeight, this.clampWeight); 
			
			// layer weight change interpolation update
			if (this.weightChangeStartTime > 0 && this.weightChangeEndTime > 0)
			{
				// Example: a blend from 0 to 1 over 2 seconds started at time 10 gives t 0.5 and
				// weight 0.5 at time 11.
				this.weightChangeInterpolation = (Time.time - this.weightChangeStartTime) / (this.weightChangeEndTime - this.weightChangeStartTime);
				// Lerp clamps t, so the last frame, where t may pass 1, lands exactly on the
				// target.
				this.animator.SetLayerWeight(this.weightChangeLayerIndex, Mathf.Lerp(this.weightChangeSource, this.weightChangeTarget, this.weightChangeInterpolation));
				
				// turn off layer when interpolation is over
				if (this.weightChangeInterpolation >= 1.0f)
				{
					this.weightChangeStartTime = 0;
					this.weightChangeEndTime = 0;
				}
			}
			
			// look weight change interpolation update
			if (this.lookObjectActiveChangeStartTime > 0 && this.lookObjectActiveChangeEndTime > 0)
			{
				// Same scheme as the layer blend, but the result feeds only the head weight while
				// the other look-at weights are set to 1.
				this.lookObjectActiveChangeInterpolation = (Time.time - this.lookObjectActiveChangeStartTime) / (this.lookObjectActiveChangeEndTime - this.lookObjectActiveChangeStartTime);
				this.interpolatedLookAtWeight = Mathf.Lerp(this.lookObjectActiveChangeSource, this.lookObjectActiveChangeTarget, this.lookObjectActiveChangeInterpolation);
				this.animator.SetLookAtWeight(1, 1, this.interpolatedLookAtWeight, 1, 1);
				
				// turn off interpolation when interpolation is over 
				if (this.lookObjectActiveChangeInterpolation >= 1.0f)
				{
					this.lookObjectActiveChangeStartTime = 0;
					this.lookObjectActiveChangeEndTime = 0;
				}
				
				this.lastLookAtWeight = this.interpolatedLookAtWeight;
			}
		}
	}
	
	public virtual void SetBool(params object[] _params)
	{
		// In these setters the value comes first and the parameter name second.
		string key = _params[1] as string;
		bool value = Convert.ToBoolean(_params[0]);
		
		if (this.animator != null)
			this.animator.SetBool(key, value);
	}
	
	public virtual void SetInteger(params object[] _params)
	{
		string key = _params[1] as string;
		int value = Convert.ToInt32(_params[0]);
		
		if (this.animator != null)
			this.animator.SetInteger(key, value);
	}
	
	public virtual void SetFloat(params object[] _params)
	{
		string key = _params[1] as string;
		float value = Convert.ToSingle(_params[0]);
		
		if (this.animator != null)
			this.animator.SetFloat(key, value);
	}
	
	public virtual void SetLookObjectActive(params object[] _params)
	{		
	}
	
	public virtual void SetLayerWeight(params object[] _params)
	{
		// Expects a layer index, a weight and an optional blend time in seconds.
		int layerIndex = Convert.ToInt32(_params[0]);
		float layerWeight = Convert.ToSingle(_params[1]);
    	float changeTime = this.weightChangeTime; // use default change time
		
		if (_params.Length > 2)
			changeTime = Convert.ToSingle(_params[2]); // use supplied change time
		
		if (this.animator != null)
		{
			// A time of zero or less sets the weight at once with no blend.
			if (changeTime > 0)
			{
				this.weightChangeLayerIndex = layerIndex;
				// The blend starts from the layer's current weight, not from an earlier target.
				this.weightChangeSource = this.animator.GetLayerWeight(layerIndex);
				this.weightChangeTarget = layerWeight;
				this.weightChangeStartTime = Time.time;
				this.weightChangeEndTime = this.weightChangeStartTime + changeTime;
			}
			else
			{
				this.animator.SetLayerWeight(layerIndex, layerWeight);
			}
		}
	}
	
	public virtual void SetTrigger(params object[] _params)
	{
		// Here the trigger name is the first element.
		string key = _params[0] as string;

		if (this.animator != null)
			this.animator.SetTrigger(key);
	}
	
	public virtual void OnAnimatorIK()
	{
		if (this.animator != null)
		{
			// When active, each limb with a target gets full position and rotation weight; a limb
			// without a target keeps whatever weight it had before.
			if (this.inverseKinematics.active)
			{
				// Look-at takes full weight only when the look object is set and lookObjectActive
				// is true.
				if (this.inverseKinematics.lookObject != null && this.inverseKinematics.lookObjectActive)
				{
					animator.SetLookAtWeight(1);
					animator.SetLookAtPosition(this.inverseKinematics.lookObject.position);
				}
				
				if (this.inverseKinematics.leftHandObject != null)
				{
					animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);					
					animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);	
					
					animator.SetIKPosition(AvatarIKGoal.LeftHand, this.inverseKinematics.leftHandObject.position);
					animator.SetIKRotation(AvatarIKGoal.LeftHand, this.inverseKinematics.leftHandObject.rotation);
				}
				
				if (this.inverseKinematics.rightHandObject != null)
				{
					animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);					
					animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);

					animator.SetIKPosition(AvatarIKGoal.RightHand, this.inverseKinematics.rightHandObject.position);
					animator.SetIKRotation(AvatarIKGoal.RightHand, this.inverseKinematics.rightHandObject.rotation);
				}
			
				if (this.inverseKinematics.rightFootObject != null)
				{
					animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);					
					animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);	
					
					animator.SetIKPosition(AvatarIKGoal.RightFoot, this.inverseKinematics.rightFootObject.position);
					animator.SetIKRotation(AvatarIKGoal.RightFoot, this.inverseKinematics.rightFootObject.rotation);
				}
				
				if (this.inverseKinematics.leftFootObject != null)
				{
					animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);					
					animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);	
					
					animator.SetIKPosition(AvatarIKGoal.LeftFoot, this.inverseKinematics.leftFootObject.position);
					animator.SetIKRotation(AvatarIKGoal.LeftFoot, this.inverseKinematics.leftFootObject.rotation);
				}
			}
			else
			{
				// When inactive, all four limb goals and the look-at are switched off.
				animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);					
				animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);	
				
				animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);					
				animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);	
				
				animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0);					
				animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 0);	
				
				animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0);					
				animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 0);	

				animator.SetLookAtWeight(0);
			}
		}
	}
}
