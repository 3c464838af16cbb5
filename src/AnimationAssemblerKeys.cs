/*
 * Scene-placed markers for keys in the assembler's position curves. In the editor, setting
 * updateCurve makes the next Update write the marker's world position into key curveIndex of its
 * X, Y and Z curves and then clear the flag. The same step can overwrite that key's tangents and
 * tangent types from the inspector sliders. The camera variant first writes its target's position
 * into a second set of curves.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class AnimationAvatarKey : MonoBehaviour
{
	public string comment;
	public float frame;
	public float time;
	public KeyframeStructTangentTpye inTangentType = KeyframeStructTangentTpye.Free;
	public KeyframeStructTangentTpye outTangentType = KeyframeStructTangentTpye.Free;
	[Range(-1.0f,1.0f)]
	public float inOutTangent;
	[Range(0,6)]
	public int inOutTangentScale;
	
	public int curveIndex;
	public AnimationCurveStruct positionCurveX;
	public AnimationCurveStruct positionCurveY;
	public AnimationCurveStruct positionCurveZ;
	
	public bool updateCurve = false;
	public bool drawIcon = false;
	[HideInInspector]
	public bool selected = false;
	
	protected AnimationAssembler animationAssembler;
	
	public virtual void Start()
	{
		if(Application.isPlaying)
		{
			
		}
	}
	
	/// <summary>
	/// In play mode only UpdateVariables runs; it is called every frame in either mode.
	/// </summary>
	public virtual void Update()
	{
		if(Application.isPlaying)
		{
			
		}
		else
		{
			if(updateCurve)
			{
				UpdateCurve();
				// Clearing the flag makes each tick of it a single write.
				updateCurve = false;
			}
		}
		UpdateVariables();
	}
	
	public virtual void UpdateVariables()
	{
	}
	
	public virtual void UpdateCurve()
	{
		// The position write needs all three curves, and curveIndex must be a valid key index in
		// each.
		if(positionCurveX != null && positionCurveY != null && positionCurveZ != null)
		{
			positionCurveX.keys[curveIndex].value = transform.position.x;
			positionCurveY.keys[curveIndex].value = transform.position.y;
			positionCurveZ.keys[curveIndex].value = transform.position.z;
		}
		// mul is 0.001 times 10 to the power of inOutTangentScale, so the 0 to 6 range spans 0.001
		// to 1000. Example: inOutTangent 0.5 with scale 4 gives 0.5 * 10 = 5 on both sides of all
		// three curves.
		float mul = 0.001f;
		for (int i = 0; i < inOutTangentScale; i++)
		{
			mul *= 10;
		}
		// A zero slider leaves the keys' tangents and tangent types unchanged.
		if (inOutTangent != 0)
		{
			float scaledTangent = inOutTangent * mul;
			positionCurveX.keys[curveIndex].inTangent = scaledTangent;
			positionCurveX.keys[curveIndex].outTangent = scaledTangent;
			positionCurveY.keys[curveIndex].inTangent = scaledTangent;
			positionCurveY.keys[curveIndex].outTangent = scaledTangent;
			positionCurveZ.keys[curveIndex].inTangent = scaledTangent;
			positionCurveZ.keys[curveIndex].outTangent = scaledTangent;
			positionCurveX.keys[curveIndex].inTangentType = inTangentType;
			positionCurveY.keys[curveIndex].inTangentType = inTangentType;
			positionCurveZ.keys[curveIndex].inTangentType = inTangentType;
			positionCurveX.keys[curveIndex].outTangentType = outTangentType;
			positionCurveY.keys[curveIndex].outTangentType = outTangentType;
			positionCurveZ.keys[curveIndex].outTangentType = outTangentType;
		}
	}

	public virtual void SetAnimationAssembler(AnimationAssembler _animationAssembler)
	{
		animationAssembler = _animationAssembler;
	}
	
	public virtual void OnDrawGizmos()
	{
		// The icon is drawn at the marker while it is selected or while drawIcon is on.
		if(selected || drawIcon)
		{
			Gizmos.DrawIcon(transform.position, "Gizmo Line Base Object");
		}
	}

}

[System.Serializable]
public class AnimationAvatarCameraKey : AnimationAvatarKey
{
	public Transform target;
	public Camera[] sampleCameras = new Camera[]{};
	public AnimationCurveStruct targetPositionCurveX;
	public AnimationCurveStruct targetPositionCurveY;
	public AnimationCurveStruct targetPositionCurveZ;
	
	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
	}
	
	public override void UpdateCurve()
	{
		// The target write needs all three target curves and a target; the base position and
		// tangent write runs after it either way.
		if(targetPositionCurveX != null && targetPositionCurveY != null && targetPositionCurveZ != null)
		{
			if(target)
			{
				targetPositionCurveX.keys[curveIndex].value = target.position.x;
				targetPositionCurveY.keys[curveIndex].value = target.position.y;
				targetPositionCurveZ.keys[curveIndex].value = target.position.z;
			}
		}
		base.UpdateCurve();
	}
}
