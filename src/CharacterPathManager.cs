/*
 * Drives a character along a PathCurve in play mode: each frame it checks the block objects, then
 * either turns toward the next sampled curve point and walks, or idles. UpdateRotation keeps a
 * forward-moving window index into the curve's segment points and sets destinationReached at the
 * end of a non-looping curve. Clip changes go to an Animator's Speed float, or without one to a
 * queue of cross-fades that UpdateCrossFade drains each frame. In edit mode it fills default
 * references, labels block entries and draws gizmo circles.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CharacterPathBlockObject
{
	[HideInInspector]
	public string name;
	public Transform @object;
	public float radius;
	
	/// <summary>
	/// Works at the character's height. The cross product of the unit forward ray and the offset to
	/// the object has the object's sideways distance from that ray as its magnitude. It is blocked
	/// only if that distance is under characterRadius + radius, the straight distance is under that
	/// sum plus characterRadius, and the angle is under 90 degrees, so objects behind never block.
	/// Example: characterRadius 1 and radius 0.5 block an object ahead that is under 1.5 sideways
	/// and under 2.5 away.
	/// </summary>
	public virtual bool IsBlocked (Transform characterTransform, float characterRadius)
	{
		if (@object) {
			if (@object.GetComponent<Camera> () && !@object.GetComponent<Camera> ().enabled)
				return false;
			Vector3 characterPosition = characterTransform.position;
			Vector3 objPosition = @object.position;
			objPosition.y = characterPosition.y;
			Ray characterRay = new Ray (characterPosition, characterTransform.forward);
			Ray objRay = new Ray (characterPosition, objPosition - characterPosition);
			Vector3 pointCross = Vector3.Cross (characterRay.direction, objPosition - characterRay.origin);
			float distance = Vector3.Distance (objPosition, characterPosition);
			Debug.DrawLine (@object.position, @object.position + pointCross, Color.white);
			Debug.DrawLine (characterRay.origin, characterRay.origin + characterRay.direction * distance, Color.gray);
			Debug.DrawLine (@object.position, @object.position + pointCross.normalized * (radius + characterRadius), Color.yellow);
			Debug.DrawLine (@object.position, @object.position + pointCross.normalized * radius, Color.red);
			float pointDistance = pointCross.magnitude;
			float pathDistance = characterRadius + radius;
			if (pointDistance < pathDistance && distance < (pathDistance + characterRadius) && Vector3.Angle (characterRay.direction, objRay.direction) < 90)
				return true;
		}
		return false;
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class CharacterPathManager : MonoBehaviour
{
	
	public Transform characterTransform;
	public Animation characterAnimation;
	public float characterRadius = 1;
	public float rotatingSpeed = 1;
	public AnimationClip idleClip;
	public AnimationClip walkClip;
	public float walkSpeed = 1;
	
	public CharacterPathBlockObject[] blockObjects = new CharacterPathBlockObject[0];
	
	public PathCurve pathCurve;
	
	public bool moving = true;
	public bool destinationReached;
	
	/// <summary>
	/// Start of the search window in UpdateRotation; it changes only through the search, the loop
	/// wrap, the end clamp or ResetClosestCurveSegmentIndex.
	/// </summary>
	private int closestCurveSegmentIndex;
	private int nextCurveSegmentIndex;
	
	/// <summary>
	/// Set by DoWalk and cleared by DoIdle, so neither restarts its clip on every frame.
	/// </summary>
	bool walking;
	
	private AnimationCrossFadeData[] pendingCrossfades = new AnimationCrossFadeData[0];
	
	private PathCurve[] allPathCurves = new PathCurve[0];
	
	private Quaternion desiredRotation;
	private Animator animator;
	
	private AnimationClip lastIdleClip;
	private AnimationClip lastWalkClip;

	private float transitionDuration = .5f;
	
	/// <summary>
	/// Private fields are not filled in play mode, so lastIdleClip and lastWalkClip start null and
	/// the first DoIdle or DoWalk always applies its clip.
	/// </summary>
	public virtual void  Awake ()
	{
		if (Application.isPlaying) {
			allPathCurves = (PathCurve[])UnityEngine.Object.FindObjectsOfType (typeof(PathCurve));
			if (!animator)
				animator = (Animator)GetComponent (typeof(Animator));
		} else {
			if (!characterTransform)
				characterTransform = transform;
			if (!characterAnimation)
				characterAnimation = GetComponent<Animation> ();
			lastIdleClip = idleClip;
			lastWalkClip = walkClip;
		}
	}
	
	public virtual void  Start ()
	{
		if (Application.isPlaying) {
		}
	}
	
	/// <summary>
	/// Acts only when leaving the walk state or when idleClip changed since the last call. Without
	/// an Animator it cross-fades to idleClip, or replays it if it is already the default clip,
	/// then forces its state to full weight.
	/// </summary>
	public virtual void  DoIdle ()
	{
		if (walking || lastIdleClip != idleClip) {
			if (animator) {
				animator.SetFloat ("Speed", 0);
			} else {
				if (characterAnimation && characterAnimation.clip && idleClip) {
					if (characterAnimation.clip != idleClip)
						ForceCrossFade (characterAnimation, idleClip);
					else
						characterAnimation.Play ();
					characterAnimation [idleClip.name].enabled = true;
					characterAnimation [idleClip.name].weight = 1;
				}			
			}
			lastIdleClip = idleClip;
		}
		walking = false;
	}
	
	public virtual void  DoWalk ()
	{
		// If walking but the default clip is no longer walkClip, clearing lastWalkClip makes the
		// block below restart the walk clip.
		if (characterAnimation && characterAnimation.clip && characterAnimation.clip != walkClip && walking)
			lastWalkClip = null;
		if (!walking || lastWalkClip != walkClip) {
			if (animator) {
				animator.SetFloat ("Speed", 1);
			} else {
				if (characterAnimation && characterAnimation.clip && walkClip) {
					if (characterAnimation.clip != walkClip)
						ForceCrossFade (characterAnimation, walkClip);
					else
						characterAnimation.Play ();
					characterAnimation [walkClip.name].enabled = true;
					characterAnimation [walkClip.name].weight = 1;
					characterAnimation [walkClip.name].speed = walkSpeed;
				}		
			}
			lastWalkClip = walkClip;
		}
		walking = true;
	}
	
	
	public virtual void  ForceCrossFade (Animation anim, AnimationClip clip)
	{
		ForceCrossFade (anim, clip, transitionDuration);
	}
	
	public virtual void  ForceCrossFade (Animation anim, AnimationClip clip, float transitionDuration)
	{
		pendingCrossfades = (AnimationCrossFadeData[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(AnimationCrossFadeData), pendingCrossfades, new AnimationCrossFadeData[]{ new AnimationCrossFadeData (anim, clip, transitionDuration) });
	}
	
	
	/// <summary>
	/// Entries are updated in order, stopping at the first that is not done, so later entries wait.
	/// The queue is emptied only once every entry reports done.
	/// </summary>
	public virtual void  UpdateCrossFade ()
	{
		var done = true;
		for (int i = 0; i <pendingCrossfades.Length; i++) {
			pendingCrossfades [i].UpdateCrossFade ();
			if (!pendingCrossfades[i].done) {
				done = false;
				break;
			}
		}
		if (done)
			pendingCrossfades = new AnimationCrossFadeData[0] { };
	}

	public virtual void  SetTransitionDuration (float _transitionDuration)
	{
		transitionDuration = _transitionDuration;		
	}

	public virtual void  ResetClosestCurveSegmentIndex ()
	{
		closestCurveSegmentIndex = 0;
	}
	
	public virtual int  GetClosestCurveSegmentIndex ()
	{
		return closestCurveSegmentIndex;
	}
	
	public virtual int  GetNextCurveSegmentIndex ()
	{
		return nextCurveSegmentIndex;
	}

	/// <summary>
	/// Scans at most segmentCount points from the current index, so the index only moves forward
	/// unless it wraps or is reset. Points closer than half characterRadius are skipped, so the
	/// point the character stands on is passed. Example: index 5, segmentCount 10 and 40 points
	/// scan 5 to 14. If none qualifies, the index stays.
	/// </summary>
	public virtual void  UpdateRotation ()
	{
		if (pathCurve) {
			float closestCurveSegmentDistance = Mathf.Infinity;
			var begin = Mathf.Max (0, closestCurveSegmentIndex);
			var end = Mathf.Min (begin + pathCurve.segmentCount, pathCurve.data.curveSegmentPoints.Length);
			for (int i = begin; i < end; i++) { // find closest point 
				var distance = Vector3.Distance (pathCurve.data.curveSegmentPoints [i], characterTransform.position);
				if (distance < closestCurveSegmentDistance && distance > characterRadius * .5f) {
					closestCurveSegmentDistance = distance;
					closestCurveSegmentIndex = i;
				}
			}
			
			if (closestCurveSegmentIndex > -1) {
				nextCurveSegmentIndex = closestCurveSegmentIndex + 1;
				// Past the last point a looping curve wraps both indexes to 0; otherwise they pin
				// to the final segment, destinationReached is set and the target faces along that
				// segment.
				if (nextCurveSegmentIndex >= pathCurve.data.curveSegmentPoints.Length) {
					if (pathCurve.loop) {
						nextCurveSegmentIndex = 0;
						closestCurveSegmentIndex = 0;
					} else {
						closestCurveSegmentIndex = pathCurve.data.curveSegmentPoints.Length - 2;
						nextCurveSegmentIndex = pathCurve.data.curveSegmentPoints.Length - 1;
						destinationReached = true;
					    desiredRotation = Quaternion.LookRotation (pathCurve.data.curveSegmentPoints [nextCurveSegmentIndex] - pathCurve.data.curveSegmentPoints [closestCurveSegmentIndex]);
					}
				}
				if (nextCurveSegmentIndex < pathCurve.data.curveSegmentPoints.Length
					&& !destinationReached) {
					Debug.DrawLine (pathCurve.data.curveSegmentPoints [nextCurveSegmentIndex], pathCurve.data.curveSegmentPoints [closestCurveSegmentIndex], Color.yellow);
					Debug.DrawLine (pathCurve.data.curveSegmentPoints [nextCurveSegmentIndex], pathCurve.data.curveSegmentPoints [nextCurveSegmentIndex] + Vector3.up * Vector3.Distance (pathCurve.data.curveSegmentPoints [nextCurveSegmentIndex], pathCurve.data.curveSegmentPoints [closestCurveSegmentIndex]), Color.yellow);
		
					Vector3 plannedDirection = pathCurve.data.curveSegmentPoints [nextCurveSegmentIndex] - characterTransform.position;
					// A zero vector has no look rotation, so the previous target is kept.
					if (plannedDirection != Vector3.zero) 
						desiredRotation = Quaternion.LookRotation (plannedDirection);
		
				} 
				// Eases toward the target at deltaTime times rotatingSpeed per frame instead of
				// snapping.
				characterTransform.rotation = Quaternion.Lerp (characterTransform.rotation, desiredRotation, Time.deltaTime * rotatingSpeed);
			}
		}	
	}
	
	public virtual void  Update ()
	{
		if (Application.isPlaying) {
			bool canWalk = moving && !IsBlocked () && !destinationReached;
			if (canWalk) {
				UpdateRotation ();
				DoWalk ();
			} else
				DoIdle ();	
			// Keeps Speed in line with canWalk even when DoWalk or DoIdle skipped their update.
			if (animator) {
				if(canWalk && animator.GetFloat ("Speed") == 0)
					animator.SetFloat ("Speed", 1);
				if(!canWalk && animator.GetFloat ("Speed") == 1)
					animator.SetFloat ("Speed", 0);
				
			}
		} else {
			
			// Each block entry's inspector label becomes the object's name followed by its radius.
			for (int i2 = 0; i2 < blockObjects.Length; i2++)
				if (blockObjects [i2].@object)
					blockObjects [i2].name = blockObjects [i2].@object.name + " " + blockObjects [i2].radius;
		}
		UpdateCrossFade ();
		UpdateCurveDraw ();	
		
		
	}
	
	/// <summary>
	/// allPathCurves is filled only by the play-mode branch of Awake; only the curve assigned to
	/// pathCurve draws.
	/// </summary>
	public virtual void  UpdateCurveDraw ()
	{
		for (int i = 0; i < allPathCurves.Length; i++)
			allPathCurves [i].drawCurve = allPathCurves [i] == pathCurve;
	}
	
	/// <summary>
	/// An empty array never blocks.
	/// </summary>
	public virtual bool  IsBlocked ()
	{
		for (int i = 0; i < blockObjects.Length; i++)
			if (blockObjects [i].IsBlocked (characterTransform, characterRadius))
				return true;
		return false;
	}

	public virtual void  OnDrawGizmos ()
	{
		for (int i = 0; i < blockObjects.Length; i++)
			if (blockObjects [i].@object != null)
				DrawCircle (blockObjects [i].@object, blockObjects [i].radius);
		
		if (characterTransform)
			DrawCircle (characterTransform, characterRadius);
	}
	
	/// <summary>
	/// Draws a 12-sided outline, 30 degrees per edge, turned by the transform's rotation. The
	/// parameters hide the fields of the same names.
	/// </summary>
	public virtual void  DrawCircle (Transform characterTransform, float characterRadius)
	{
		int amount = 12;
		for (int i = 0; i < amount; i++) {
			float angle = 360f / amount * i;
			float angle2 = 360f / amount * (i + 1);
			Quaternion rot1 = Quaternion.Euler (0, angle, 0);		
			Quaternion rot2 = Quaternion.Euler (0, angle2, 0);
			Vector3 position3 = characterTransform.position + characterTransform.rotation * rot1 * Vector3.forward * characterRadius;
			Vector3 position4 = characterTransform.position + characterTransform.rotation * rot2 * Vector3.forward * characterRadius;
			Gizmos.DrawLine (position3, position4);
			
		}
	}
	
	public virtual void  Main ()
	{
	}
}
