/*
 * Keeps a set of helper cameras and a full-screen fade texture in step with an animated camera so
 * that one view can be blended into another. In play mode, Start places and sizes the fade texture
 * and gives each parallel camera a render texture that the fade texture shows. Update then locks
 * the parallel clips and a group render switcher's clip to the main clip's speed and time, and
 * copies the animated camera's lens settings onto the helpers. Editor-side methods build the
 * helper cameras, keep the transition segments in order and derive smoothing curves from how far
 * the cameras travel. Either UpdateInterpolationValues overload fills the many From/To fields,
 * which later steps such as UpdateTransitionSmoothCurve read, so it has to run first. When no
 * transition segments exist, the manager's own parallel camera, view fade camera and fade texture
 * stand in, selected as segment index -1.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class AnimationCrossFadeManager : MonoBehaviour
{
	/// <summary>
	/// The Animation whose default clip sets the timing for everything else. When it is unset,
	/// GetReferences fills it from the layer change manager.
	/// </summary>
	public Animation anim;
	/// <summary>
	/// The camera the helpers follow. Update only syncs clips and cameras while this is the camera
	/// manager's current camera.
	/// </summary>
	public Camera animatedCamera;
	public bool copyAnimatedCameraTransform = true;
	public GameObject parallelParentObject;
	public Camera viewFadeCamera;
	public Camera parallelCamera;
	public GUITexture fadeTexture;
	public AnimationAssembler animationAssembler;
	public GroupRenderSwitcher groupRenderSwitcher;
	/// <summary>
	/// With the Update method, SetupCamera copies field of view and both clip planes from the
	/// animated camera on every call.
	/// </summary>
	public AnimatedCameraFollowMethod animatedCameraFollowMethod = AnimatedCameraFollowMethod.Update;
	/// <summary>
	/// Clips played alongside the main clip at its speed and time. Each one must already be added
	/// to anim under its own name, because its state is looked up by name.
	/// </summary>
	public AnimationClip[] parallelClips = new AnimationClip[0];
	public float fadeLength = 1f;
	public AnimationCrossFadeByTransitionStruct transitionData = new AnimationCrossFadeByTransitionStruct();
	public AnimationCrossFadeByLayerChangeStruct layerChangeData = new AnimationCrossFadeByLayerChangeStruct();
	[System.NonSerialized]
	public static string version = "1.0.1";
	/// <summary>
	/// Holds only the most recently created render texture. With several segments, each parallel
	/// camera keeps its own texture through targetTexture.
	/// </summary>
	private RenderTexture renderTexture;
	private string parallelParentObjectName = "cameraViewFade";
	private string fadeTextureName = "view_fade_screen";
	private string parallelNamePostfix = "_parallel";
	private string viewFadeNamePostfix = "_viewFade";
	/// <summary>
	/// Cached lazily by GetReferences. It stays null when the camera has no kCameraControl.
	/// </summary>
	private kCameraControl animatedCameraControl;
	private kCameraControl viewFadeCameraControl;
	private kCameraControl parallelCameraControl;
	private int baseFrameRate = 60;
	private int viewCameraCullingMask;
	private int fadeCameraCullingMask;
	/// <summary>
	/// The From/To fields below are shared state. Either UpdateInterpolationValues overload writes
	/// them, and later code reads them, such as the per-segment travel distances in
	/// UpdateTransitionSmoothCurve.
	/// </summary>
	private Vector3 viewCameraPositionFrom;
	private Vector3 viewCameraPositionTo;
	private Vector3 viewTargetPositionFrom;
	private Vector3 viewTargetPositionTo;
	private Vector3 parallelCameraPositionFrom;
	private Vector3 parallelCameraPositionTo;
	private Vector3 parallelTargetPositionFrom;
	private Vector3 parallelTargetPositionTo;
	private float viewCameraNearClipPlaneFrom;
	private float viewCameraNearClipPlaneTo;
	private float parallelCameraNearClipPlaneFrom;
	private float parallelCameraNearClipPlaneTo;
	private float viewCameraFarClipPlaneFrom;
	private float viewCameraFarClipPlaneTo;
	private float parallelCameraFarClipPlaneFrom;
	private float parallelCameraFarClipPlaneTo;
	private float viewCameraFieldOfViewFrom;
	private float viewCameraFieldOfViewTo;
	private float parallelCameraFieldOfViewFrom;
	private float parallelCameraFieldOfViewTo;
	private Quaternion viewCameraRotationFrom;
	private Quaternion viewCameraRotationTo;
	private Quaternion parallelCameraRotationFrom;
	private Quaternion parallelCameraRotationTo;
	private Vector3 viewCameraFromDirectionUp;
	private Vector3 viewCameraToDirectionUp;
	private Vector3 parallelCameraFromDirectionUp;
	private Vector3 parallelCameraToDirectionUp;
	private string DIALOG_TITLE = "Hátugye";
	private string DIALOG_MESSAGE = "Izti-bizti?";
	private string DIALOG_YES = "yupp";
	private string DIALOG_NO = "...naaaw";
	private bool addUpdateCullingMaskKeys = true;
	private bool animateCullingMaskByIndex = true;
	/// <summary>
	/// Set by UpdateInterpolationValues to the cameras that the current transition goes from and
	/// to.
	/// </summary>
	private kCameraControl currentFromCamera;
	private kCameraControl currentToCamera;
	private AnimationCurveStruct[] originalCurves = new AnimationCurveStruct[0];
	private TransformDebugger transformDebugger;
	private bool usingTranscendentalPaths;
	
	public virtual void Start()
	{
		// ExecuteInEditMode makes Start run in the editor as well, so render texture creation and
		// event registration are limited to play mode.
		if (Application.isPlaying)
		{
			// Position comes before size. The fader is centred at viewport 0.5, 0.5 before its
			// pixel inset is spread around that centre.
			SetFaderPosition();
			AlignFaderToScreen();
			SetupRenderTexture();
			if (layerChangeData.animLayerChange)
			{
				// The versions are compared as strings. The back reference to this object is only
				// set when the layer change reports 1.0.3 or later.
				if (AnimationLayerChange.version.CompareTo("1.0.3") >= 0)
				{
					layerChangeData.animLayerChange.crossfadeManager = gameObject;
				}
				else
				{
					Debug.LogWarning("AnimationLayerChange version 1.0.3 is needed!");
				}
			}
			if (typeof(k) != null && k.events)
			{
				// Registering as a broadcast receiver is what lets events such as OnScreenResize
				// reach this object.
				k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);
			}
		}
	}
	
	/// <summary>
	/// Creates one render texture per transition segment. With no segments, index -1 selects the
	/// manager's own parallel camera and fade texture.
	/// </summary>
	public virtual void SetupRenderTexture()
	{
		if (transitionData.transitionSegments.Length > 0)
		{
			for (int i = 0; i < transitionData.transitionSegments.Length; ++ i)
			{
				SetupRenderTexture(i);
			}
		}
		else
		{
			SetupRenderTexture(-1);
		}
	}
	
	/// <summary>
	/// Creates a screen-sized texture with a 24-bit depth buffer, renders the parallel camera into
	/// it and shows it through the fade texture. Nothing happens when the index has no parallel
	/// camera; a missing fade texture only skips the display step.
	/// </summary>
	public virtual void SetupRenderTexture(int index)
	{
		Camera parallelCamera = GetParallelCamera(index);
		GUITexture fadeTexture = GetFadeTexture(index);
		if (parallelCamera)
		{
			RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.Default);
			parallelCamera.targetTexture = renderTexture;
			this.renderTexture = renderTexture;
			// QualitySettings reports 0 when anti-aliasing is off, but a render texture needs at
			// least one sample, hence the Max.
			this.renderTexture.antiAliasing = Mathf.Max(1, QualitySettings.antiAliasing);
			if (fadeTexture && this.renderTexture)
			{
				fadeTexture.texture = this.renderTexture;
			}
		}
	}
	
	/// <summary>
	/// Adds the assembler's clip only while the list is empty, so a repeated callback does not add
	/// it a second time.
	/// </summary>
	public virtual void OnCreateClipDone()
	{
		if (animationAssembler && parallelClips.Length == 0)
		{
			parallelClips = System.Linq.Enumerable.Concat(parallelClips, new AnimationClip[] {animationAssembler.clip}).ToArray();
		}
	}
	
	/// <summary>
	/// Enables the named state at full weight with the given speed and time. The clip must already
	/// be in the given Animation under that name, since the state is looked up by name.
	/// </summary>
	public virtual void ApplyAnimationState(Animation anim, string clipName, float speed, float time)
	{
		anim[clipName].enabled = true;
		anim[clipName].speed = speed;
		anim[clipName].time = time;
		anim[clipName].weight = 1f;
	}
	
	/// <summary>
	/// Turns off the manager's own helper cameras and those of every segment. Each segment needs
	/// both cameras assigned for the loops to succeed.
	/// </summary>
	public virtual void DisableCameras()
	{
		if (animatedCamera)
		{
			animatedCamera.enabled = false;
		}
		if (parallelCamera)
		{
			parallelCamera.enabled = false;
		}
		if (viewFadeCamera)
		{
			viewFadeCamera.enabled = false;
		}
		SetViewFadeCamerasEnabled(false);
		SetParallelCamerasEnabled(false);
	}
	
	public virtual void Update()
	{
		// Edit-mode updates leave the cameras and animation states untouched.
		if (Application.isPlaying)
		{
			// Syncing happens only while the animated camera is the one the camera manager
			// currently uses. In every other case, the helpers are switched off.
			if (anim && animatedCamera == k.cameraManager.GetCurrentCamera().GetComponent<Camera>())
			{
				// The main clip is forced on at full weight every frame, so that its speed and
				// time can act as the master for the clips below.
				anim[anim.clip.name].weight = 1f;
				anim[anim.clip.name].enabled = true;
				if (groupRenderSwitcher && groupRenderSwitcher.GetComponent<Animation>() && groupRenderSwitcher.GetComponent<Animation>().clip)
				{
					// The group render switcher's own clip is mirrored to the main clip's speed
					// and time, which keeps its render changes aligned with the camera motion.
					ApplyAnimationState(groupRenderSwitcher.GetComponent<Animation>(), groupRenderSwitcher.GetComponent<Animation>().clip.name, anim[anim.clip.name].speed, anim[anim.clip.name].time);
				}
				for (int i = 0; i < parallelClips.Length; ++ i)
				{
					// Example: a main clip at speed 1 and time 3.2 s puts every parallel clip at
					// speed 1 and time 3.2 s, each at weight 1.
					ApplyAnimationState(anim, parallelClips[i].name, anim[anim.clip.name].speed, anim[anim.clip.name].time);
				}
				// Lens settings and culling masks are copied only after the clips have been
				// aligned for this frame.
				SetupCamera(parallelCamera);
				SetupCamera(viewFadeCamera);
				UpdateFadeTexture();
			}
			else
			{
				// The parallel clips are also disabled by name, so they stop affecting anim while
				// another camera is active.
				DisableCameras();
				for (int i = 0; i < parallelClips.Length; ++ i)
				{
					anim[parallelClips[i].name].enabled = false;
				}
			}
		}
	}
	
	public virtual void AddTransitionSegment()
	{
		// create new GameObject
		GameObject tempGO = new GameObject(transitionData.transitionSegments.Length + "_segment");
		// The new segment sits under this manager at zero local position. Its name uses the count
		// from before the add, so the first segment is "0_segment".
		tempGO.transform.parent = transform;
		tempGO.transform.localPosition = Vector3.zero;
		
		// attach AnimationCrossFadeTransitionSegment.cs
		AnimationCrossFadeTransitionSegment tempAnimCrossFadeTransitionSegment = (AnimationCrossFadeTransitionSegment)tempGO.AddComponent(typeof(AnimationCrossFadeTransitionSegment));
		
		// add to array
		transitionData.transitionSegments = System.Linq.Enumerable.Concat(transitionData.transitionSegments, new AnimationCrossFadeTransitionSegment[] {tempAnimCrossFadeTransitionSegment}).ToArray();
	}
	
	/// <summary>
	/// Drops null entries and splits shared references. When the same segment object appears at two
	/// positions, each later position gets a fresh copy with transitionIndex one higher, parented
	/// like the original. Example: [A, null, A] with A at index 2 becomes [A, A'], where A' has
	/// index 3.
	/// </summary>
	public virtual void UpdateTransitionSegments()
	{
		int i = 0;
		int j = 0;
		AnimationCrossFadeTransitionSegment[] tempTransitionSegments = new AnimationCrossFadeTransitionSegment[0];
		for (i = 0; i < transitionData.transitionSegments.Length; ++ i)
		{
			if (transitionData.transitionSegments[i] != null)
			{
				tempTransitionSegments = System.Linq.Enumerable.Concat(tempTransitionSegments, new AnimationCrossFadeTransitionSegment[] {transitionData.transitionSegments[i]}).ToArray();
				for (j = i; j < transitionData.transitionSegments.Length; ++ j)
				{
					// duplicate segment
					if (i != j && transitionData.transitionSegments[i] == transitionData.transitionSegments[j])
					{
						// The replacement happens before the outer loop reaches position j, so the
						// copy is what gets collected there, not the shared reference.
						transitionData.transitionSegments[j] = (AnimationCrossFadeTransitionSegment)Instantiate(transitionData.transitionSegments[i]);
						transitionData.transitionSegments[j].transitionIndex ++;
						transitionData.transitionSegments[j].transform.parent = transitionData.transitionSegments[i].transform.parent;
					}
				}
			}
		}
		
		transitionData.transitionSegments = tempTransitionSegments;
		
		for (i = 0; i < transitionData.transitionSegments.Length; ++ i)
		{
			// Renaming after compaction gives each object "#", then its transitionIndex, then "
			// segment".
			transitionData.transitionSegments[i].name = "#" + transitionData.transitionSegments[i].transitionIndex + " segment";
		}
	}
	
	/// <summary>
	/// Returns the current time of the main clip's state, or 0 when no Animation is set.
	/// </summary>
	public virtual float GetAnimationTime()
	{
		if (anim)
		{
			return anim[anim.clip.name].time;
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the mask of the first phase with start &lt;= time &lt; end, and falls back to phase
	/// 0 when none matches, so at least one phase must exist. Example: with phases [0, 2) and [2,
	/// 5), time 2 selects phase 1.
	/// </summary>
	public virtual LayerMask GetCurrentLayerMask()
	{
		int tempIndex = 0;
		float time = GetAnimationTime();
		for (int i = 0; i < layerChangeData.animLayerChange.phases.Length; ++i)
		{
			if (!(time < layerChangeData.animLayerChange.phases[i].startTime) && !(time >= layerChangeData.animLayerChange.phases[i].endTime))
			{
				tempIndex = i;
				break;
			}
		}
		return layerChangeData.animLayerChange.phases[tempIndex].layerMask;
	}
	
	/// <summary>
	/// Finds the lowest set bit of the mask, checking layers 0 through 31. An empty mask also
	/// returns 0, the same result as a mask holding only layer 0.
	/// </summary>
	public virtual int GetFirstVisibleLayer(int mask)
	{
		for (int i = 0; i < 32; ++i)
		{
			if (kUtils.IsLayerInLayerMask(i, mask))
			{
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Path of go relative to the animated object's transform, as worked out by the assembler. Both
	/// the assembler and anim must be set.
	/// </summary>
	public virtual string GetRelativePath(GameObject go)
	{
		return animationAssembler.GetRelativePath(go, anim.transform);
	}
	
	public virtual void SetViewFadeCamerasEnabled(bool _enabled)
	{
		for (int i = 0; i < transitionData.transitionSegments.Length; ++i)
		{
			transitionData.transitionSegments[i].viewFadeCamera.enabled = _enabled;
		}
	}
	
	public virtual void SetParallelCamerasEnabled(bool _enabled)
	{
		for (int i = 0; i < transitionData.transitionSegments.Length; ++i)
		{
			transitionData.transitionSegments[i].parallelCamera.enabled = _enabled;
		}
	}
	
	/// <summary>
	/// Out-of-range indexes, negative indexes and null segment entries all fall back to the
	/// manager's own camera. GetParallelCamera and GetFadeTexture follow the same rule.
	/// </summary>
	public virtual Camera GetViewFadeCamera(int index)
	{
		if (index < transitionData.transitionSegments.Length && index > -1 && transitionData.transitionSegments[index])
		{
			return transitionData.transitionSegments[index].viewFadeCamera;
		}
		else
		{
			return viewFadeCamera;
		}
	}

	public virtual Camera GetParallelCamera(int index)
	{
		if (index < transitionData.transitionSegments.Length && index > -1 && transitionData.transitionSegments[index])
		{
			return transitionData.transitionSegments[index].parallelCamera;
		}
		else
		{
			return parallelCamera;
		}
	}

	public virtual GUITexture GetFadeTexture(int index)
	{
		if (index < transitionData.transitionSegments.Length && index > -1 && transitionData.transitionSegments[index])
		{
			return transitionData.transitionSegments[index].fadeTexture;
		}
		else
		{
			return fadeTexture;
		}
	}

	/// <summary>
	/// Returns the target of the camera's kCameraControl, or null when either the camera or the
	/// component is absent.
	/// </summary>
	public virtual Transform GetCameraTarget(Camera camera)
	{
		if (camera)
		{
			kCameraControl temp = (kCameraControl)camera.gameObject.GetComponent(typeof(kCameraControl));
			if (temp)
			{
				return temp.target;
			}
		}
		return null;
	}

	/// <summary>
	/// Splits the global smooth curve into one normalized curve per segment. Both time and distance
	/// are rescaled to 0..1, so a segment can evaluate its own progress. The global curve needs at
	/// least two keys.
	/// </summary>
	public virtual void UpdateSegmentSmoothCurves()
	{
		if (transitionData.transitionSmoothCurve != null && transitionData.transitionSmoothCurve.keys.Length > 1)
		{
			int j = 0;
			int i = 0;
			// Number of samples per span. Each segment curve gets 50 sampled keys plus the closing
			// key at (1, 1).
			int accuracy = 50;
			int segmentIndex = 0;
			for (i = 0; i < transitionData.transitionSmoothCurve.keys.Length - 1; ++ i)
			{
				Keyframe startKey = transitionData.transitionSmoothCurve.keys[i];
				Keyframe endKey = transitionData.transitionSmoothCurve.keys[i + 1];
				if (startKey.value < endKey.value)
				{
					// Each rising key span maps to the next segment in order, so flat gap spans
					// between segments are skipped. Spans beyond the segment count are ignored.
					if (segmentIndex < transitionData.transitionSegments.Length)
					{
						// The height is never zero here because the span is only used when
						// startKey.value < endKey.value. A flat or falling span is not assigned
						// to any segment.
						float heigth = endKey.value - startKey.value;
						float length = endKey.time - startKey.time;
						AnimationCurve timeCurve = new AnimationCurve();
						float distCounter = 0;
						// Example: a span from key (2, 0) to key (4, 10) gives length 2, height 10
						// and step 0.04. The sample at distCounter 1 becomes a key at time 0.5
						// whose value is (curve(3) - 0) / 10.
						float step = length / accuracy;
						for (j = 0; j < accuracy; ++j)
						{
							float distanceValue = transitionData.transitionSmoothCurve.Evaluate(startKey.time + distCounter);
							timeCurve.AddKey((distCounter / length), (distanceValue - startKey.value) / heigth);
							distCounter += step;
						}
						
						// we just need to ensure a key to be add at the end.
						timeCurve.AddKey(1, 1);
						
						// A segment that gets no rising span keeps whatever timeSmoothCurve it
						// already had.
						transitionData.transitionSegments[segmentIndex].timeSmoothCurve = timeCurve;
					}
					// This counts every rising span, even past the segment count, so extra spans
					// are dropped instead of overwriting the last segment.
					++ segmentIndex;
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the global curve that maps animation time to cumulative view-camera travel
	/// distance, with two keys per segment. Each segment's transitionIndex must be a valid index
	/// into cameraManagerSample.transitions.
	/// </summary>
	public virtual void UpdateTransitionSmoothCurve()
	{
		int i = 0;
		float totalDist = 0;
		float targetTime = 0;
		transitionData.transitionSmoothCurve = new AnimationCurve();
		for (i = 0; i < transitionData.transitionSegments.Length; ++ i)
		{
			TransitionStruct tempTransition = transitionData.cameraManagerSample.transitions[transitionData.transitionSegments[i].transitionIndex];
			
			float tempLength = transitionData.transitionSegments[i].length;
			// An attach point's key time resets the start time. Without one, a segment starts
			// where the previous segment ended.
			if (transitionData.transitionSegments[i].attachPoint)
			{
				AnimationAvatarCameraKey tempKey = (AnimationAvatarCameraKey)transitionData.transitionSegments[i].attachPoint.GetComponent(typeof(AnimationAvatarCameraKey));
				if (tempKey)
				{
					targetTime = tempKey.time;
				}
			}
			if (transitionData.transitionSegments[i].detachPoint)
			{
				AnimationAvatarCameraKey tempKey = (AnimationAvatarCameraKey)transitionData.transitionSegments[i].detachPoint.GetComponent(typeof(AnimationAvatarCameraKey));
				if (tempKey)
				{
					// Length from a detach point is measured from the start time, so an attach at
					// 2 s and a detach at 5 s give 3 s.
					tempLength = tempKey.time - targetTime;
				}
			}
			
			// Fills the From/To positions that the distance calculations just below read.
			UpdateInterpolationValues(tempTransition, i);
			
			float distanceView = Vector3.Distance(viewCameraPositionFrom, viewCameraPositionTo);
			float metricView = distanceView / tempLength;
			
			float distanceParallel = Vector3.Distance(parallelCameraPositionFrom, parallelCameraPositionTo);
			float metricParallel = distanceParallel / tempLength;
			
			// Example: two 2 s segments moving the view camera 4 and then 6 units give keys (0,0),
			// (2,4) and (4,10). AnimationCurve.AddKey does not add a second key at a time that
			// already has one.
			transitionData.transitionSmoothCurve.AddKey(new Keyframe(targetTime, totalDist));
			transitionData.transitionSmoothCurve.AddKey(new Keyframe(targetTime + tempLength, totalDist + distanceView));
			totalDist += distanceView;
			
			// The metrics are distance per second and are only logged.
			Debug.Log(i + "# transition - distance: " + distanceView + " (" + metricView + ") / " + distanceParallel + " (" + metricParallel + ")");
			targetTime += tempLength;
		}
	}

	public virtual void CreateViewFadeClipFromTransition()
	{
	}
	
	/// <summary>
	/// Scales the vector so its y becomes 1, not so its length becomes 1. For example, (0.5, 0.5,
	/// 0) becomes (1, 1, 0). A y of 0 gives infinite or NaN components.
	/// </summary>
	public virtual Vector3 NormalizeDirectionUp(Vector3 directionUp)
	{
		float tempScale = 1f / directionUp.y;
		directionUp *= tempScale;
		return directionUp;
	}
	
	public virtual void UpdateTransformDebugger()
	{
		// The debugger is looked up only while none is cached. The scene search repeats on every
		// call for as long as no debugger exists.
		if (!transformDebugger)
		{
			transformDebugger = (TransformDebugger)FindObjectOfType(typeof(TransformDebugger));
		}
	}
	
	public virtual void ClearDebugLines()
	{
		UpdateTransformDebugger();
		if (transformDebugger)
		{
			transformDebugger.Clear();
		}
	}
	
	public virtual void AddDebugLine(Vector3 positionFrom, Vector3 positionTo, Color color)
	{
		UpdateTransformDebugger();
		if (transformDebugger)
		{
			transformDebugger.AddLine(positionFrom, positionTo, color);
		}
	}
	
	public virtual void AddDebugArrow(Vector3 positionFrom, Vector3 positionTo, Color color)
	{
		UpdateTransformDebugger();
		if (transformDebugger)
		{
			transformDebugger.AddArrow(positionFrom, positionTo, color);
		}
	}
	
	/// <summary>
	/// Takes interpolation endpoints from a path-curve data object. The view pair runs from the
	/// from-camera to its virtual camera, and the parallel pair from the to-camera to its virtual
	/// camera, for positions, targets and rotations.
	/// </summary>
	public virtual void UpdateInterpolationValues(PathCurveTransformManagerData pathCurveTransformManagerData, int transitionSegmentIndex)
	{
		currentFromCamera = pathCurveTransformManagerData.fromCamera;
		currentToCamera = pathCurveTransformManagerData.toCamera;
		viewCameraPositionFrom = pathCurveTransformManagerData.FromCameraTransform().position;
		viewCameraPositionTo = pathCurveTransformManagerData.FromVirtualCameraTransform().position;
		viewTargetPositionFrom = pathCurveTransformManagerData.FromCameraTarget().position;
		viewTargetPositionTo = pathCurveTransformManagerData.FromVirtualCameraTargetTransform().position;
		parallelCameraPositionFrom = pathCurveTransformManagerData.ToCameraTransform().position;
		parallelCameraPositionTo = pathCurveTransformManagerData.ToVirtualCameraTransform().position;
		parallelTargetPositionFrom = pathCurveTransformManagerData.ToCameraTarget().position;
		parallelTargetPositionTo = pathCurveTransformManagerData.ToVirtualCameraTargetTransform().position;
		viewCameraRotationFrom = pathCurveTransformManagerData.FromCameraTransform().rotation;
		viewCameraRotationTo = pathCurveTransformManagerData.FromVirtualCameraTransform().rotation;
		parallelCameraRotationFrom = pathCurveTransformManagerData.ToCameraTransform().rotation;
		parallelCameraRotationTo = pathCurveTransformManagerData.ToVirtualCameraTransform().rotation;
		viewCameraFromDirectionUp = pathCurveTransformManagerData.FromCameraTransform().up.normalized;
		if (viewCameraFromDirectionUp != Vector3.up)
		{
			Debug.Log("viewCameraFromDirectionUp != Vector3.up Vector3(" + viewCameraFromDirectionUp.x + ", " + viewCameraFromDirectionUp.y + ", " + viewCameraFromDirectionUp.z + ")");
		}
		// Two of the up vectors, the view from-direction and the parallel to-direction, are forced
		// to world up after any difference has been logged.
		viewCameraFromDirectionUp = Vector3.up;
		viewCameraToDirectionUp = pathCurveTransformManagerData.FromVirtualCameraTransform().up.normalized;
		parallelCameraFromDirectionUp = pathCurveTransformManagerData.ToVirtualCameraTransform().up.normalized;
		parallelCameraToDirectionUp = pathCurveTransformManagerData.ToCameraTransform().up.normalized;
		if (parallelCameraToDirectionUp != Vector3.up)
		{
			Debug.Log("parallelCameraToDirectionUp != Vector3.up Vector3(" + parallelCameraToDirectionUp.x + ", " + parallelCameraToDirectionUp.y + ", " + parallelCameraToDirectionUp.z + ")");
		}
		parallelCameraToDirectionUp = Vector3.up;
		// The fade texture's layer is added so the view camera also renders the fade overlay. The
		// & 31 keeps the shift within the 32 layers.
		viewCameraCullingMask = currentFromCamera.GetComponent<Camera>().cullingMask | (1 << (fadeTexture.gameObject.layer & 31));
		fadeCameraCullingMask = currentToCamera.GetComponent<Camera>().cullingMask;
		
		// QUICK & DIRTY FIX to get view and parallel camera clip planes
		float fixViewCameraClip = 0f;
		float fixParallelCameraClip = 0f;
		float viewCameraFarClip = 0f;
		float parallelCameraFarClip = 0f;
		
		if (currentToCamera.target)
		{
			float toCameraDist = Vector3.Distance(currentToCamera.transform.position, currentToCamera.target.position);
			// The far clip is scaled by the ratio of the virtual to the real target distance. Far
			// 100 at distance 10, with a virtual distance of 4, gives 40. The near plane then
			// keeps the from-camera's near/far ratio, so near 0.3 with far 100 gives 0.12.
			float toCameraScale = currentToCamera.GetComponent<Camera>().farClipPlane / toCameraDist;
			float toVirtualCameraDist = Vector3.Distance(pathCurveTransformManagerData.ToVirtualCameraTransform().position, pathCurveTransformManagerData.ToVirtualCameraTargetTransform().position);
			parallelCameraFarClip = toCameraScale * toVirtualCameraDist;
			fixParallelCameraClip = currentFromCamera.GetComponent<Camera>().nearClipPlane * (parallelCameraFarClip / currentFromCamera.GetComponent<Camera>().farClipPlane);
		}
		if (currentFromCamera.target)
		{
			float fromCameraDist = Vector3.Distance(currentFromCamera.transform.position, currentFromCamera.target.position);
			float fromCameraScale = currentFromCamera.GetComponent<Camera>().farClipPlane / fromCameraDist;
			float fromVirtualCameraDist = Vector3.Distance(pathCurveTransformManagerData.FromVirtualCameraTransform().position, pathCurveTransformManagerData.FromVirtualCameraTargetTransform().position);
			viewCameraFarClip = fromCameraScale * fromVirtualCameraDist;
			fixViewCameraClip = currentToCamera.GetComponent<Camera>().nearClipPlane * (viewCameraFarClip / currentToCamera.GetComponent<Camera>().farClipPlane);
		}
		
		// When the respective camera has no target, the derived near and far values stay at 0.
		viewCameraNearClipPlaneFrom = currentFromCamera.GetComponent<Camera>().nearClipPlane;
		viewCameraNearClipPlaneTo = fixViewCameraClip;
		parallelCameraNearClipPlaneFrom = fixParallelCameraClip;
		parallelCameraNearClipPlaneTo = currentToCamera.GetComponent<Camera>().nearClipPlane;
		viewCameraFarClipPlaneFrom = currentFromCamera.GetComponent<Camera>().farClipPlane;
		viewCameraFarClipPlaneTo = viewCameraFarClip;
		parallelCameraFarClipPlaneFrom = parallelCameraFarClip;
		parallelCameraFarClipPlaneTo = currentToCamera.GetComponent<Camera>().farClipPlane;
		
		viewCameraFieldOfViewFrom = currentFromCamera.GetComponent<Camera>().fieldOfView;
		viewCameraFieldOfViewTo = currentToCamera.GetComponent<Camera>().fieldOfView;
		
		parallelCameraFieldOfViewFrom = currentFromCamera.GetComponent<Camera>().fieldOfView;
		parallelCameraFieldOfViewTo = currentToCamera.GetComponent<Camera>().fieldOfView;
	}

	public virtual void UpdateInterpolationValues(TransitionStruct usedTransition, int transitionSegmentIndex)
	{
		currentFromCamera = usedTransition.flyingStruct.fromCamera;
		currentToCamera = usedTransition.flyingStruct.toCamera;
			
		// With a two-element bundle, index 0 drives the view camera and index 1 drives the
		// parallel camera. Any other count uses the single flyingStruct for both cameras and lets
		// the segment's attach and detach points override it.
		if (usedTransition.flyingStructBundle.Length == 2)
		{
			FlyingStruct bundleFlyingStructParallel = usedTransition.flyingStructBundle[1];
			FlyingStruct bundleFlyingStructView = usedTransition.flyingStructBundle[0];
			
			viewCameraPositionFrom = bundleFlyingStructView.fromCameraPosition;
			viewCameraPositionTo = bundleFlyingStructView.toCameraPosition;
			viewTargetPositionFrom = bundleFlyingStructView.fromTargetPosition;
			viewTargetPositionTo = bundleFlyingStructView.toTargetPosition;
			parallelCameraPositionFrom = bundleFlyingStructParallel.fromCameraPosition;
			parallelCameraPositionTo = bundleFlyingStructParallel.toCameraPosition;
			parallelTargetPositionFrom = bundleFlyingStructParallel.fromTargetPosition;
			parallelTargetPositionTo = bundleFlyingStructParallel.toTargetPosition;
			
			viewCameraRotationFrom = bundleFlyingStructView.fromCameraRotation;
			viewCameraRotationTo = bundleFlyingStructView.toCameraRotation;
			parallelCameraRotationFrom = bundleFlyingStructParallel.fromCameraRotation;
			parallelCameraRotationTo = bundleFlyingStructParallel.toCameraRotation;
			
			viewCameraFromDirectionUp = bundleFlyingStructView.fromDirectionUp;
			parallelCameraFromDirectionUp = bundleFlyingStructParallel.fromDirectionUp;
			viewCameraToDirectionUp = bundleFlyingStructView.toDirectionUp;
			parallelCameraToDirectionUp = bundleFlyingStructParallel.toDirectionUp;
			
			viewCameraCullingMask = usedTransition.flyingStruct.fromCamera.GetComponent<Camera>().cullingMask | (1 << fadeTexture.gameObject.layer);
			fadeCameraCullingMask = usedTransition.flyingStruct.toCamera.GetComponent<Camera>().cullingMask;
			
			viewCameraNearClipPlaneFrom = bundleFlyingStructView.fromNearClipPlane;
			viewCameraNearClipPlaneTo = bundleFlyingStructView.toNearClipPlane;
			parallelCameraNearClipPlaneFrom = bundleFlyingStructParallel.fromNearClipPlane;
			parallelCameraNearClipPlaneTo = bundleFlyingStructParallel.toNearClipPlane;
			viewCameraFarClipPlaneFrom = bundleFlyingStructView.fromFarClipPlane;
			viewCameraFarClipPlaneTo = bundleFlyingStructView.toFarClipPlane;
			parallelCameraFarClipPlaneFrom = bundleFlyingStructParallel.fromFarClipPlane;
			parallelCameraFarClipPlaneTo = bundleFlyingStructParallel.toFarClipPlane;
			
			viewCameraFieldOfViewFrom = bundleFlyingStructView.fromFieldOfView;
			viewCameraFieldOfViewTo = bundleFlyingStructView.toFieldOfView;	
			parallelCameraFieldOfViewFrom = bundleFlyingStructParallel.fromFieldOfView;
			parallelCameraFieldOfViewTo = bundleFlyingStructParallel.toFieldOfView;
		}
		else
		{
			viewCameraPositionFrom = usedTransition.flyingStruct.fromCameraPosition;
			viewCameraPositionTo = usedTransition.flyingStruct.toCameraPosition;
			viewTargetPositionFrom = usedTransition.flyingStruct.fromTargetPosition;
			viewTargetPositionTo = usedTransition.flyingStruct.toTargetPosition;
			parallelCameraPositionFrom = usedTransition.flyingStruct.fromCameraPosition;
			parallelCameraPositionTo = usedTransition.flyingStruct.toCameraPosition;
			parallelTargetPositionFrom = usedTransition.flyingStruct.fromTargetPosition;
			parallelTargetPositionTo = usedTransition.flyingStruct.toTargetPosition;
			
			viewCameraRotationFrom = usedTransition.flyingStruct.fromCameraRotation;
			viewCameraRotationTo = usedTransition.flyingStruct.toCameraRotation;
			parallelCameraRotationFrom = usedTransition.flyingStruct.fromCameraRotation;
			parallelCameraRotationTo = usedTransition.flyingStruct.toCameraRotation;
			
			viewCameraFromDirectionUp = usedTransition.flyingStruct.fromDirectionUp;
			parallelCameraFromDirectionUp = usedTransition.flyingStruct.fromDirectionUp;
			viewCameraToDirectionUp = usedTransition.flyingStruct.toDirectionUp;
			parallelCameraToDirectionUp = usedTransition.flyingStruct.toDirectionUp;
			
			// Only this branch reads the segment, so the segment index must be valid here.
			AnimationCrossFadeTransitionSegment segment = transitionData.transitionSegments[transitionSegmentIndex];
			if (segment.attachPoint)
			{
				AnimationAvatarCameraKey temp = (AnimationAvatarCameraKey)segment.attachPoint.GetComponent(typeof(AnimationAvatarCameraKey));
				// Position, rotation and up come from the attach transform whenever it is set. The
				// target position is taken only when the attach point has an
				// AnimationAvatarCameraKey with a target. The detach block below works the same
				// way for the end values.
				viewCameraPositionFrom = segment.attachPoint.transform.position;
				parallelCameraPositionFrom = segment.attachPoint.transform.position;
				if (temp && temp.target)
				{
					viewTargetPositionFrom = temp.target.transform.position;
					parallelTargetPositionFrom = temp.target.transform.position;
				}
				viewCameraRotationFrom = segment.attachPoint.transform.rotation;
				parallelCameraRotationFrom = segment.attachPoint.transform.rotation;
				viewCameraFromDirectionUp = segment.attachPoint.transform.up;
				parallelCameraFromDirectionUp = segment.attachPoint.transform.up;
			}
			if (segment.detachPoint)
			{
				AnimationAvatarCameraKey temp = (AnimationAvatarCameraKey)segment.detachPoint.GetComponent(typeof(AnimationAvatarCameraKey));
				viewCameraPositionTo = segment.detachPoint.transform.position;
				parallelCameraPositionTo = segment.detachPoint.transform.position;
				if (temp && temp.target)
				{
					viewTargetPositionTo = temp.target.transform.position;
					parallelTargetPositionTo = temp.target.transform.position;
				}
				viewCameraRotationTo = segment.detachPoint.transform.rotation;
				parallelCameraRotationTo = segment.detachPoint.transform.rotation;
				viewCameraToDirectionUp = segment.detachPoint.transform.up;
				parallelCameraToDirectionUp = segment.detachPoint.transform.up;
			}
			
			viewCameraCullingMask = usedTransition.flyingStruct.fromCamera.GetComponent<Camera>().cullingMask | (1 << fadeTexture.gameObject.layer);
			fadeCameraCullingMask = usedTransition.flyingStruct.toCamera.GetComponent<Camera>().cullingMask;
			
			viewCameraNearClipPlaneFrom = usedTransition.flyingStruct.fromNearClipPlane;
			viewCameraNearClipPlaneTo = usedTransition.flyingStruct.toNearClipPlane;
			parallelCameraNearClipPlaneFrom = usedTransition.flyingStruct.fromNearClipPlane;
			parallelCameraNearClipPlaneTo = usedTransition.flyingStruct.toNearClipPlane;
			viewCameraFarClipPlaneFrom = usedTransition.flyingStruct.fromFarClipPlane;
			viewCameraFarClipPlaneTo = usedTransition.flyingStruct.toFarClipPlane;
			parallelCameraFarClipPlaneFrom = usedTransition.flyingStruct.fromFarClipPlane;
			parallelCameraFarClipPlaneTo = usedTransition.flyingStruct.toFarClipPlane;
			
			viewCameraFieldOfViewFrom = usedTransition.flyingStruct.fromFieldOfView;
			viewCameraFieldOfViewTo = usedTransition.flyingStruct.toFieldOfView;	
			parallelCameraFieldOfViewFrom = usedTransition.flyingStruct.fromFieldOfView;
			parallelCameraFieldOfViewTo = usedTransition.flyingStruct.toFieldOfView;
		}
	}

	/// <summary>
	/// Sets the in-tangent type of every key in place and returns the same array.
	/// </summary>
	public virtual KeyframeStruct[] SetKeyframeLeftTangent(KeyframeStruct[] keys, KeyframeStructTangentTpye type)
	{
		int i = 0;
		for (i = 0; i < keys.Length; ++ i)
		{
			keys[i].inTangentType = type;
		}
		return keys;
	}

	public virtual float GetSmoothTime(float time)
	{
		// Index -1 skips the segment curves, so only global smoothing or plain linear time
		// applies.
		return GetSmoothTime(time, -1);
	}

	public virtual float GetSmoothTime(float time, AnimationCurve smoothCurve)
	{
		// A curve with fewer than two keys leaves the time unchanged.
		if (smoothCurve.keys.Length < 2)
		{
			return time;
		}
		else
		{
			return smoothCurve.Evaluate(time);
		}
	}

	public virtual float GetSmoothTime(float time, int transitionDataIndex)
	{
		// A segment curve with at least two keys takes priority over the global setting.
		// Otherwise, with useSmoothTime on, smoothstep maps 0.25 to 0.15625. The segment's
		// timeSmoothCurve must not be null.
		if (transitionDataIndex > -1 && 
		    transitionDataIndex < transitionData.transitionSegments.Length && 
		    transitionData.transitionSegments[transitionDataIndex].timeSmoothCurve.keys.Length > 1)
		{
			// if there's s bundle smooth curve use it instead of the global smooth curve
			return transitionData.transitionSegments[transitionDataIndex].timeSmoothCurve.Evaluate(time);
		}
		else if (transitionData.useSmoothTime)
		{
			return Mathf.SmoothStep(0f, 1f, time);
		}
		else
		{
			return time;
		}
	}

	/// <summary>
	/// Makes one key per component with linear tangents, ordered x, y, z, w, so each component can
	/// go into its own curve.
	/// </summary>
	public virtual KeyframeStruct[] GetKeyQuaternion(float time, Quaternion value)
	{
		float x = value.x;
		float y = value.y;
		float z = value.z;
		float w = value.w;
		
		KeyframeStruct keyframeX = new KeyframeStruct(time, x);
		keyframeX.inTangentType = KeyframeStructTangentTpye.Linear;
		keyframeX.outTangentType = KeyframeStructTangentTpye.Linear;
		
		KeyframeStruct keyframeY = new KeyframeStruct(time, y);
		keyframeY.inTangentType = KeyframeStructTangentTpye.Linear;
		keyframeY.outTangentType = KeyframeStructTangentTpye.Linear;
		
		KeyframeStruct keyframeZ = new KeyframeStruct(time, z);
		keyframeZ.inTangentType = KeyframeStructTangentTpye.Linear;
		keyframeZ.outTangentType = KeyframeStructTangentTpye.Linear;
		
		KeyframeStruct keyframeW = new KeyframeStruct(time, w);
		keyframeW.inTangentType = KeyframeStructTangentTpye.Linear;
		keyframeW.outTangentType = KeyframeStructTangentTpye.Linear;
		
		return new KeyframeStruct[] { keyframeX, keyframeY, keyframeZ, keyframeW };
	}

	/// <summary>
	/// Same as the quaternion version, but for three components ordered x, y, z.
	/// </summary>
	public virtual KeyframeStruct[] GetKeyVector3(float time, Vector3 value)
	{
		KeyframeStruct keyframeX = new KeyframeStruct(time, value.x);
		keyframeX.inTangentType = KeyframeStructTangentTpye.Linear;
		keyframeX.outTangentType = KeyframeStructTangentTpye.Linear;
		
		KeyframeStruct keyframeY = new KeyframeStruct(time, value.y);
		keyframeY.inTangentType = KeyframeStructTangentTpye.Linear;
		keyframeY.outTangentType = KeyframeStructTangentTpye.Linear;
		
		KeyframeStruct keyframeZ = new KeyframeStruct(time, value.z);
		keyframeZ.inTangentType = KeyframeStructTangentTpye.Linear;
		keyframeZ.outTangentType = KeyframeStructTangentTpye.Linear;
		
		return new KeyframeStruct[] { keyframeX, keyframeY, keyframeZ };
	}

	public virtual void CreateCameras()
	{
		// Only missing helper cameras are created. The parallel camera comes first, because
		// creating it also creates the fade texture.
		if (!parallelCamera)
		{
			CreateParallelCamera();
		}
		if (!viewFadeCamera)
		{
			CreateViewFadeCamera();
		}
	}

	public virtual void UpdateLayerChangeSegments()
	{
		// getMasks acts as a one-shot request: the masks are read once and then the flag is
		// cleared.
		for (int i = 0; i < layerChangeData.layerChangeSegments.Length; ++ i)
		{
			if (layerChangeData.layerChangeSegments[i].getMasks)
			{
				GetMasks(layerChangeData.layerChangeSegments[i]);
				layerChangeData.layerChangeSegments[i].getMasks = false;
			}
		}
	}

	/// <summary>
	/// Finds the phase whose start time exactly equals the segment position. It uses the previous
	/// phase's mask as from and that phase's mask as to. Phase 0 never matches, several matches
	/// leave the last one, and with no match the masks stay as they were.
	/// </summary>
	public virtual void GetMasks(AnimationCrossFadeLayerChangeSegment layerChangeSegment)
	{
		if (!layerChangeData.animLayerChange)
		{
			layerChangeData.animLayerChange = (AnimationLayerChange)FindObjectOfType(typeof(AnimationLayerChange));
		}
		
		if (layerChangeData.animLayerChange)
		{
			for (int i = 0; i < layerChangeData.animLayerChange.phases.Length; ++ i)
			{
				if (layerChangeData.animLayerChange.phases[i].startTime == layerChangeSegment.position && i > 0)
				{
					layerChangeSegment.layerMaskFrom = layerChangeData.animLayerChange.phases[i - 1].layerMask;
					layerChangeSegment.layerMaskTo = layerChangeData.animLayerChange.phases[i].layerMask;
				}
			}
		}
	}

	/// <summary>
	/// A key whose in- and out-tangents are both constant. GetFlatKey below does the same with flat
	/// tangents.
	/// </summary>
	public virtual KeyframeStruct GetConstantKey(float time, float value)
	{
		return new KeyframeStruct(time, value, KeyframeStructTangentTpye.Constant, KeyframeStructTangentTpye.Constant);
	}

	public virtual KeyframeStruct GetFlatKey(float time, float value)
	{
		return new KeyframeStruct(time, value, KeyframeStructTangentTpye.Flat, KeyframeStructTangentTpye.Flat);
	}

	public virtual void CreateViewFadeClipFromLayerChange()
	{
	}

	/// <summary>
	/// Compares by reference and returns false for an empty array.
	/// </summary>
	public virtual bool IsAnimationClipInArray(AnimationClip clip, AnimationClip[] array)
	{
		for (int i = 0; i < array.Length; ++ i)
		{
			if (array[i] == clip)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Rebuilds the list without null or repeated entries. targetClip replaces a clip of the same
	/// name, or is appended when no such clip exists. Example: [A, null, A, B] with a target named
	/// like B gives [A, target].
	/// </summary>
	public virtual void AddParallelClip(AnimationClip targetClip)
	{
		int i = 0;
		bool keepTargetClip = false;
		AnimationClip[] tempArray = new AnimationClip[0];
		for (i = 0; i < parallelClips.Length; ++ i)
		{
			if (parallelClips[i] && !IsAnimationClipInArray(parallelClips[i], tempArray))
			{
				if (parallelClips[i].name == targetClip.name)
				{
					keepTargetClip = true;
					tempArray = System.Linq.Enumerable.Concat(tempArray, new AnimationClip[] {targetClip}).ToArray();
				}
				else
				{
					tempArray = System.Linq.Enumerable.Concat(tempArray, new AnimationClip[] {this.parallelClips[i]}).ToArray();
				}
			}
		}
		if (!keepTargetClip)
		{
			tempArray = System.Linq.Enumerable.Concat(tempArray, new AnimationClip[] {targetClip}).ToArray();
		}
		this.parallelClips = tempArray;
	}

	public virtual void UpdateFadeTexture()
	{
	}
	
	public virtual void SetupCamera(Camera camera)
	{
		// Refreshes references every time it runs, which includes every Update while syncing.
		GetReferences();
		if (animatedCamera &&
		    	    camera)
		{
			if (animatedCamera.enabled)
			{
				if (animatedCameraFollowMethod == AnimatedCameraFollowMethod.Update)
				{
					camera.fieldOfView = animatedCamera.fieldOfView;
					camera.nearClipPlane = animatedCamera.nearClipPlane;
					camera.farClipPlane = animatedCamera.farClipPlane;
				}
				if (layerChangeData.animLayerChange &&
					camera.enabled == false &&
					layerChangeData.animLayerChange.animatedCamera == animatedCamera)
				{
					// The culling mask follows the current phase only while the helper is disabled
					// and the layer change drives this same animated camera.
					camera.cullingMask = (int)GetCurrentLayerMask();
				}
			}
			else
			{
				// A disabled animated camera switches the given helper off as well.
				camera.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Creates a disabled camera at the animated camera's pose, plus a separate target object. Both
	/// sit under a shared parent that is created on first use beside the animated camera, so
	/// animatedCamera must be set.
	/// </summary>
	public virtual Camera CreateCamera(string cameraName)
	{
		if (!parallelParentObject)
		{
			parallelParentObject = new GameObject(parallelParentObjectName);
			parallelParentObject.transform.parent = animatedCamera.transform.parent;
			parallelParentObject.transform.localPosition = Vector3.zero;
			parallelParentObject.transform.localRotation = Quaternion.identity;
		}
		
		GameObject tempCameraGO = new GameObject(cameraName);
		GameObject tempCameraTargetGO = new GameObject(cameraName + "_target");
		
		Camera tempCamera = (Camera)tempCameraGO.AddComponent(typeof(Camera));
		tempCameraGO.AddComponent(typeof(GUILayer));
		kCameraAnimated tempKCameraAnimated = (kCameraAnimated)tempCameraGO.AddComponent(typeof(kCameraAnimated));
		
		tempCamera.enabled = false;
		// Depth-only clearing lets this camera draw over what earlier cameras rendered.
		tempCamera.clearFlags = CameraClearFlags.Depth;
		
		tempCameraGO.transform.parent = parallelParentObject.transform;
		tempCameraGO.transform.position = animatedCamera.transform.position;
		tempCameraGO.transform.rotation = animatedCamera.transform.rotation;
		tempCameraTargetGO.transform.parent = parallelParentObject.transform;
		
		GetReferences();
		if (animatedCameraControl && animatedCameraControl.target)
		{
			// The target starts at the animated camera's target when one exists, and otherwise at
			// the shared parent's origin.
			tempCameraTargetGO.transform.position = animatedCameraControl.target.position;
			tempCameraTargetGO.transform.rotation = animatedCameraControl.target.rotation;
		}
		if (animatedCameraControl)
		{
			tempKCameraAnimated.backgroundTexture = animatedCameraControl.backgroundTexture;
		}
		tempKCameraAnimated.target = tempCameraTargetGO.transform;
		// The kCameraAnimated aims at its own target object during play mode, not at the animated
		// camera's target.
		tempKCameraAnimated.looksAtTargetInPlayMode = true;
		SetupCamera(tempCamera);
		
		return tempCamera;
	}
	
	public virtual void CreateViewFadeCamera()
	{
		if (animatedCamera && !viewFadeCamera)
		{
			viewFadeCamera = CreateCamera(animatedCamera.name + viewFadeNamePostfix);
		}
		GetReferences();
	}
	
	public virtual void CreateParallelCamera()
	{
		if (animatedCamera && !parallelCamera)
		{
			parallelCamera = CreateCamera(animatedCamera.name + parallelNamePostfix);
		}
		if (!fadeTexture)
		{
			GameObject tempObject = new GameObject(fadeTextureName);
			// Relies on parallelParentObject, which CreateCamera creates when animatedCamera is
			// set.
			tempObject.transform.parent = parallelParentObject.transform;
			// A scale of 0, 0 makes the GUITexture's size come from pixelInset alone, which
			// AlignFaderToScreen sets to the screen size.
			tempObject.transform.localScale = new Vector3(0f, 0f, 1f);
			fadeTexture = (GUITexture)tempObject.AddComponent(typeof(GUITexture));
			fadeTexture.enabled = false;
			SetFaderPosition();
		}
		GetReferences();
	}
	
	/// <summary>
	/// Order matters here: the layer change manager is found first, because anim, animatedCamera
	/// and a newly added assembler are all filled from it.
	/// </summary>
	public virtual void GetReferences()
	{
		// try to get reference to animation layer manager
		if (!layerChangeData.animLayerChange)
		{
			layerChangeData.animLayerChange = (AnimationLayerChange)FindObjectOfType(typeof(AnimationLayerChange));
		}
		
		// get animations from animation layer manager, if not set already
		if (layerChangeData.animLayerChange)
		{
			if (!anim)
			{
				anim = layerChangeData.animLayerChange.animations;
			}
			if (!animatedCamera)
			{
				animatedCamera = layerChangeData.animLayerChange.animatedCamera.GetComponent<Camera>();
			}
		}
		
		// try to find animation assembler
		if (!animationAssembler)
		{
			animationAssembler = (AnimationAssembler)FindObjectOfType(typeof(AnimationAssembler));
			
			// attachment animation assembler component
			if (!animationAssembler)
			{
				// When the scene has no assembler, one is added to this object and reads the layer
				// change's animation.
				animationAssembler = (AnimationAssembler)gameObject.AddComponent(typeof(AnimationAssembler));
				
				// assign referenced animation from animation layer manager
				if (layerChangeData.animLayerChange)
				{
					animationAssembler.anim = layerChangeData.animLayerChange.animations;
					animationAssembler.clip = layerChangeData.animLayerChange.animations.clip;
					animationAssembler.ReadAnimation();
				}
			}
		}
		
		if (parallelCamera && !parallelCameraControl)
		{
			parallelCameraControl = (kCameraControl)parallelCamera.GetComponent(typeof(kCameraControl));
		}
		
		if (animatedCamera && !animatedCameraControl)
		{
			animatedCameraControl = (kCameraControl)animatedCamera.GetComponent(typeof(kCameraControl));
		}
		
		if (viewFadeCamera && !viewFadeCameraControl)
		{
			viewFadeCameraControl = (kCameraControl)viewFadeCamera.GetComponent(typeof(kCameraControl));
		}
		
		// Clear alpha is applied again on every call, not only when a control is first cached.
		if (parallelCameraControl)
		{
			parallelCameraControl.SetClearAlpha(true);
		}
		if (animatedCameraControl)
		{
			animatedCameraControl.SetClearAlpha(true);
		}
		if (viewFadeCameraControl)
		{
			viewFadeCameraControl.SetClearAlpha(true);
		}
	}
	
	public virtual void OnScreenResize(object[] @params)
	{
		// Element 3 of the event parameters is read as a flag. Only when it is true are the render
		// textures rebuilt at the new size and the fade textures resized.
		if ((bool)@params[3])
		{
			SetupRenderTexture();
			AlignFaderToScreen();
		}
	}
	
	/// <summary>
	/// Centres the GUITexture at viewport 0.5, 0.5 and pushes its local z up to at least 1000, so
	/// it sorts above GUI elements with a smaller z.
	/// </summary>
	private void SetFaderPosition()
	{
		if (fadeTexture)
		{
			Vector3 tempPosition = fadeTexture.transform.position;
			tempPosition.x = 0.5f;
			fadeTexture.transform.position = tempPosition;
			tempPosition = fadeTexture.transform.position;
			tempPosition.y = 0.5f;
			fadeTexture.transform.position = tempPosition;
			if (fadeTexture.transform.localPosition.z < 1000)
			{
				Vector3 tempLocalPosition = fadeTexture.transform.localPosition;
				tempLocalPosition.z = 1000;
				fadeTexture.transform.localPosition = tempLocalPosition;
			}
		}
	}
	
	private void AlignFaderToScreen()
	{
		// align fade textures
		if (transitionData.transitionSegments.Length > 0)
		{
			for (int i = 0; i < transitionData.transitionSegments.Length; ++i)
			{
				AlignFaderToScreen(i);
			}
		}
		else
		{
			AlignFaderToScreen(-1);
		}
	}
	
	private void AlignFaderToScreen(int index)
	{
		// Example: a 1920 x 1080 screen gives the inset (-960, -540, 1920, 1080), which covers the
		// whole screen when centred at 0.5, 0.5.
		GUITexture fadeTexture = GetFadeTexture(index);
		if (fadeTexture)
		{
			float screenWidth = -Screen.width / 2f;
			Rect tempInset = fadeTexture.pixelInset;
			tempInset.x = screenWidth;
			fadeTexture.pixelInset = tempInset;
			float screenHeight = -Screen.height / 2f;
			tempInset = fadeTexture.pixelInset;
			tempInset.y = screenHeight;
			fadeTexture.pixelInset = tempInset;
			tempInset = fadeTexture.pixelInset;
			tempInset.width = Screen.width;
			fadeTexture.pixelInset = tempInset;
			tempInset = fadeTexture.pixelInset;
			tempInset.height = Screen.height;
			fadeTexture.pixelInset = tempInset;
		}
	}
	
	/// <summary>
	/// Fills empty parallel-clip slots with the assembler's target clip and makes the assembler's
	/// clip anim's default clip. anim must be set for this step.
	/// </summary>
	public virtual void OnCreateAnimation(object[] @params)
	{
		if (animationAssembler && animationAssembler.targetClip)
		{
			for (int i = 0; i < parallelClips.Length; ++i)
			{
				if (parallelClips[i] == null)
				{
					parallelClips[i] = animationAssembler.targetClip;
				}
			}
			anim.clip = animationAssembler.clip;
		}
	}
	
	public virtual void Main()
	{
	}
}
