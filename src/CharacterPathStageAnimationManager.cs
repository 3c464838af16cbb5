/*
 * Plays a list of standing clips when a character moved by CharacterPathManager arrives at a curve
 * point whose anchor carries CharacterPathStageAnimationData, then walks on with that point's move
 * clip. Start maps each sampled segment point to a curve point index, so Update can turn the
 * manager's segment indexes into curve point indexes. Arriving at a new point stops movement and
 * starts the stand sequence, and UpdateStandingAnimations turns movement back on when its timing
 * runs out.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CharacterPathStageAnimationProgressData
{
	[HideInInspector]
	public string name;
	public AnimationClip clip;
	public float waitDuration;
	public float transitionDuration;
}


[System.Serializable]
[ExecuteInEditMode]
public class CharacterPathStageAnimationData : MonoBehaviour
{	
	public CharacterPathStageAnimationProgressData[] standAnimationData;
	public CharacterPathStageAnimationProgressData moveAnimationData =
	new CharacterPathStageAnimationProgressData (){ };
	
	public virtual void  Awake ()
	{
		if (Application.isPlaying) {
		}
	}
	
	/// <summary>
	/// Rebuilt every frame in edit and play mode; e.g. wait 2, clip Wave and transition 0.5 give
	/// "(2) -&gt; Wave : [0.5]", with "?" for a missing clip and no wait part when waitDuration is
	/// 0 or less.
	/// </summary>
	public virtual void  Update ()
	{
		for (int i = 0; i < standAnimationData.Length; i++) {
			standAnimationData [i].name = String.Empty;
			if (standAnimationData [i].waitDuration > 0) {
				standAnimationData [i].name += "(";
				standAnimationData [i].name += standAnimationData [i].waitDuration;
				standAnimationData [i].name += ") -> ";
			}
			standAnimationData [i].name += standAnimationData [i].clip == null ? "?" : standAnimationData [i].clip.name;
			standAnimationData [i].name += " : [";
			standAnimationData [i].name += standAnimationData [i].transitionDuration;
			standAnimationData [i].name += "]";
		}
		if (Application.isPlaying) {
		}
	}
	
	public virtual void  Main ()
	{
	}
}




[System.Serializable]
public class CharacterPathStageAnimationManager : MonoBehaviour
{	
	public int closestCurveSegmentIndex;
	public int closestCurvePointIndex;
	/// <summary>
	/// -1 means no stand sequence is running.
	/// </summary>
	public int standingAnimationIndex;
	
	public float nextTransitionTime;
	public float transitionTimeLeft;
	
	CharacterPathManager characterPathManager;
	CharacterWalk characterWalk;
	
	private int previousCurvePointIndex;
	private int nextCurveSegmentIndex;
	private int nextCurvePointIndex;
			
	/// <summary>
	/// One entry per curve point, null where the anchor has no CharacterPathStageAnimationData.
	/// </summary>
	private CharacterPathStageAnimationData[] stageAnimationData = new CharacterPathStageAnimationData[0];
				
	private int[] curvePointIndexes = new int[0];
	
	public virtual void  Start ()
	{
		int i;
		int i2;
		if (!characterPathManager)
			characterPathManager = (CharacterPathManager)GetComponent (typeof(CharacterPathManager));
		if (!characterWalk)
			characterWalk = (CharacterWalk)GetComponent (typeof(CharacterWalk));
		if (characterPathManager && characterPathManager.pathCurve && stageAnimationData.Length == 0) {	
			for (i = 0; i < characterPathManager.pathCurve.data.curvePoints.Length; i++) {
				CharacterPathStageAnimationData stageAnimationData = (CharacterPathStageAnimationData)(characterPathManager.pathCurve.data.curvePoints [i].anchor).gameObject.GetComponent (typeof(CharacterPathStageAnimationData));
				this.stageAnimationData = (CharacterPathStageAnimationData[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(CharacterPathStageAnimationData), this.stageAnimationData, new CharacterPathStageAnimationData[]{ stageAnimationData });
			}
						
			int lastFoundIndex = 0;
			this.curvePointIndexes = new int[0];	
			// A segment point matches an anchor by Vector3 equality; points between anchors keep
			// the last match. Example: segment points A0, s, s, A1, s give 0, 0, 0, 1, 1.
			for (i = 0; i < characterPathManager.pathCurve.data.curveSegmentPoints.Length; i++) {
				
				
				for (i2 = 0; i2 < characterPathManager.pathCurve.data.curvePoints.Length; i2++)
					if (characterPathManager.pathCurve.data.curveSegmentPoints [i] == characterPathManager.pathCurve.data.curvePoints [i2].anchor.position)
						lastFoundIndex = i2;
				
				this.curvePointIndexes = (int[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(int), this.curvePointIndexes, new int[]{ lastFoundIndex });
			}
		}
	
		standingAnimationIndex = -1;
	}
	
	/// <summary>
	/// The deadline is the clip's playing time minus its transitionDuration, so the next change
	/// starts while it still plays; e.g. length 3, speed 1.5 and transition 0.5 give now + 1.5.
	/// </summary>
	public virtual void  StartStandingAnimations ()
	{
		standingAnimationIndex = 0;
		
		characterPathManager.SetTransitionDuration (
			stageAnimationData [closestCurvePointIndex].standAnimationData [standingAnimationIndex].transitionDuration);
		characterPathManager.idleClip = 
			stageAnimationData [closestCurvePointIndex].standAnimationData [standingAnimationIndex].clip;
		characterPathManager.moving = false;
		float clipLength = stageAnimationData [closestCurvePointIndex].standAnimationData [standingAnimationIndex].clip.length;
		float clipSpeed = characterWalk.anim [stageAnimationData [closestCurvePointIndex].standAnimationData [standingAnimationIndex].clip.name].speed;

		nextTransitionTime = Time.time + clipLength / clipSpeed  - 
			stageAnimationData [closestCurvePointIndex].standAnimationData [standingAnimationIndex].transitionDuration;
	}
	
	public virtual void  SetMovingAnimation ()
	{
		characterPathManager.walkClip = stageAnimationData [closestCurvePointIndex].moveAnimationData.clip;
		characterWalk.walkClip = stageAnimationData [closestCurvePointIndex].moveAnimationData.clip;
	}

	/// <summary>
	/// Past the deadline, the next entry's playing time minus its transitionDuration is added and
	/// the index advances; after the last entry the move clip is applied, moving is turned back on
	/// and the index returns to -1.
	/// </summary>
	public virtual void  UpdateStandingAnimations ()
	{
		if (standingAnimationIndex > -1) {
			transitionTimeLeft = Time.time - nextTransitionTime; 
				
			int nextStandingAnimationIndex = standingAnimationIndex + 1;
			if (nextStandingAnimationIndex >= stageAnimationData [closestCurvePointIndex].standAnimationData.Length)
				nextStandingAnimationIndex = - 1;
			
			if (Time.time > nextTransitionTime) {
				if (standingAnimationIndex == -1 || nextStandingAnimationIndex == -1) {
					SetMovingAnimation ();
					characterPathManager.moving = true;
					standingAnimationIndex = -1;
				} else {
					float clipLength = stageAnimationData [closestCurvePointIndex].standAnimationData [nextStandingAnimationIndex].clip.length;
					float clipSpeed = characterWalk.anim[stageAnimationData [closestCurvePointIndex].standAnimationData [nextStandingAnimationIndex].clip.name].speed;
					nextTransitionTime += clipLength / clipSpeed -
						stageAnimationData [closestCurvePointIndex].standAnimationData [nextStandingAnimationIndex].transitionDuration;
						standingAnimationIndex = nextStandingAnimationIndex;
				}			
			}
		}
	}

	public virtual void  Update ()
	{
		
		bool newCurvePointFound = false;
		if (characterPathManager) {
			closestCurveSegmentIndex = characterPathManager.GetClosestCurveSegmentIndex ();
			// nextCurvePointIndex still holds last frame's value in the check below, so a point
			// triggers when the character reaches the point it was heading to, and the rising
			// previousCurvePointIndex lets each point trigger once.
			closestCurvePointIndex = curvePointIndexes [closestCurveSegmentIndex];
			
			// check if current characterPosition
			// == current characterPathManager.curvePoint  
			// > previous characterPathManager.curvePoint
			if (closestCurvePointIndex == nextCurvePointIndex && 
			    closestCurvePointIndex > previousCurvePointIndex) {
				newCurvePointFound = true;
				previousCurvePointIndex = closestCurvePointIndex;
			}
			
			nextCurveSegmentIndex = characterPathManager.GetNextCurveSegmentIndex ();
			nextCurvePointIndex = curvePointIndexes [nextCurveSegmentIndex];
			// At a new point, standing clips start the stop sequence; a stage without them only
			// swaps the walk clip; a null stage changes nothing.
			if (closestCurvePointIndex < stageAnimationData.Length && nextCurvePointIndex < stageAnimationData.Length) {
			
				if (newCurvePointFound) // check if characterPosition is equal to new characterPathManager.curvePoint
				if (stageAnimationData [closestCurvePointIndex] && stageAnimationData [closestCurvePointIndex].standAnimationData.Length > 0)
					StartStandingAnimations ();
				else if (stageAnimationData [closestCurvePointIndex])
					SetMovingAnimation ();
				
			}
			UpdateStandingAnimations ();
		}
	}
}
