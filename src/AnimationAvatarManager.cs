/*
 * Edits a camera path in the Unity editor. It finds the local-position curves of the camera and of
 * its look target in an AnimationAssembler, and gives each camera key time a child GameObject
 * holding an AnimationAvatarCameraKey. In edit mode, each Update refreshes references, binds
 * curves to keys, filters and sorts the keys by time, places a preview pose and draws the path
 * with debug lines. The inspector booleans updateCurve and resetCurve work as one-shot buttons.
 * UpdateCurve writes the keys back through the assembler, and OnReadAnimation moves the key and
 * target objects to the curve values.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[System.Serializable]
public class AnimationAvatarManager : MonoBehaviour {
	[Range (0, 1)]
	public float interpolation = 0;
	/// <summary>
	/// Optional; when set, UpdateInterpolation copies the previewed position and rotation onto it.
	/// </summary>
	public Transform interpolatedTransform = null;
	
	public GameObject keyParent = null;
	public AnimationAssembler animationAssembler = null;
	public Animation anim = null;
	public AnimationClip clip = null;
	public Camera animatedCamera = null;
	
	public AnimationAvatarKey[] avatarKeys = new AnimationAvatarKey[0];
	
	public bool updateCurve = false;
	public bool resetCurve = false;
	
	/// <summary>
	/// Name given to keys whose time no longer matches a camera curve key; SortAvatarKeys does not
	/// rename keys that carry this name.
	/// </summary>
	string NAME_LOST = "_lost";
	
	Vector3 interpolatedPosition = Vector3.zero;
	Quaternion interpolatedRotation = Quaternion.identity;
	
	kCameraAnimated animatedCameraControl = null;
	
	/// <summary>
	/// These persist between calls: UpdateKeys only overwrites one when it finds a matching curve,
	/// so a curve missing this frame keeps the previous value.
	/// </summary>
	AnimationCurveStruct cameraTransformCurveX = null;
	AnimationCurveStruct cameraTransformCurveY = null;
	AnimationCurveStruct cameraTransformCurveZ = null;
	AnimationCurveStruct targetTransformCurveX = null;
	AnimationCurveStruct targetTransformCurveY = null;
	AnimationCurveStruct targetTransformCurveZ = null;
	
	public bool hermiteInterpolation = false;
	
	public void Start() {
		if(Application.isPlaying) {
		}
	}
	
	public void Update() {
		if(Application.isPlaying) {
		
		} else {
			// The order matters. References must be set before UpdateKeys looks up curves, keys
			// need their curves bound before SortAvatarKeys reads positionCurveX, and the
			// interpolation reads the first key only after sorting.
			UpdateReferences();
			UpdateKeys();
			SortAvatarKeys();
			UpdateInterpolation();
			DrawKeys();
			
			UpdateSelection();
		}
		
		// Each flag is cleared after one run, so ticking the checkbox triggers a single action.
		if(updateCurve) {
			UpdateCurve();
			updateCurve = false;
		}
		
		if(resetCurve) {
			ResetCurve();
			resetCurve = false;
		}
	}
	
	public void ResetCurve() {
		// Destroys each camera key's GameObject and its target, then empties the array; entries
		// that are not camera keys are dropped from the array without being destroyed.
		int i	= 0;
		for(i=0; i<avatarKeys.Length; i++) if(avatarKeys[i] != null) {
			AnimationAvatarCameraKey key = avatarKeys[i] as AnimationAvatarCameraKey;
			if(key != null) {
				if(key.target != null) DestroyImmediate(key.target.gameObject);
				DestroyImmediate(key.gameObject);
			}
		}
		
		avatarKeys = new AnimationAvatarKey[0];
	}
	
	public void UpdateCurve() {
		int i	= 0;
		// Every key writes its data first; then the assembler builds the animation and reads it
		// back in.
		for(i=0; i<avatarKeys.Length; i++) avatarKeys[i].UpdateCurve();
	
		animationAssembler.CreateAnimation();
		animationAssembler.ReadAnimation();
	}
	
	public void UpdateSelection() {
		
	}
	
	public void SetSelected(bool selected) {
		int i	= 0;
		for(i=0; i<avatarKeys.Length; i++) if(avatarKeys[i] != null) avatarKeys[i].selected = selected;
	}
	
	public void UpdateReferences() {
		// Each reference is filled only when unset, so inspector assignments win; anim and clip
		// are copied into the assembler only where it has none.
		if(!keyParent) keyParent = this.gameObject;
		if(!animationAssembler) animationAssembler = (AnimationAssembler)this.GetComponent(typeof(AnimationAssembler));
		
		if(!animatedCameraControl && animatedCamera)
			animatedCameraControl = (kCameraAnimated)animatedCamera.GetComponent(typeof(kCameraAnimated));
		
		if(anim && animationAssembler) {
			if(!clip) clip = anim.clip;
			if(!animationAssembler.anim) animationAssembler.anim = anim;
			if(!animationAssembler.clip) animationAssembler.clip = clip;
		}
	}
	
	public void UpdateKeys() {
		int i = 0;
		
		if(animationAssembler) {
			for(i=0; i<animationAssembler.curves.Length; i++) {
				// A curve belongs to the camera or to the target when its path equals that
				// object's path relative to the animation root; only the three local position
				// components are kept.
				if(animationAssembler.curves[i].path == animationAssembler.GetRelativePath(animatedCamera.gameObject, anim.transform)) {
					if(animationAssembler.curves[i].propertyName == "m_LocalPosition.x") cameraTransformCurveX = animationAssembler.curves[i];
					else if(animationAssembler.curves[i].propertyName == "m_LocalPosition.y") cameraTransformCurveY = animationAssembler.curves[i];
					else if(animationAssembler.curves[i].propertyName == "m_LocalPosition.z") cameraTransformCurveZ = animationAssembler.curves[i];
				}
				
				if(animationAssembler.curves[i].path == animationAssembler.GetRelativePath(animatedCameraControl.target.gameObject, anim.transform)) {
					if(animationAssembler.curves[i].propertyName == "m_LocalPosition.x") targetTransformCurveX = animationAssembler.curves[i];
					else if(animationAssembler.curves[i].propertyName == "m_LocalPosition.y") targetTransformCurveY = animationAssembler.curves[i];
					else if(animationAssembler.curves[i].propertyName == "m_LocalPosition.z") targetTransformCurveZ = animationAssembler.curves[i];
				}
			}
			
			// Check validation of loaded animation
			if(cameraTransformCurveX != null && cameraTransformCurveY != null && cameraTransformCurveZ != null
			&& targetTransformCurveX != null && targetTransformCurveY != null && targetTransformCurveZ != null
			&& cameraTransformCurveX.keys.Length == cameraTransformCurveY.keys.Length
			&& cameraTransformCurveY.keys.Length == cameraTransformCurveZ.keys.Length) {
				// The three camera curves must also share every key time. For example, X keys at 0
				// and 1 with Y keys at 0 and 1.5 fail, and then no keys are bound.
				bool validCurve = true;
				
				for(i=0; i<cameraTransformCurveX.keys.Length; i++) {
					float x = cameraTransformCurveX.keys[i].time;
					float y = cameraTransformCurveY.keys[i].time;
					float z = cameraTransformCurveZ.keys[i].time;
					
					if(x != y || y != z || x != z) {
						validCurve = false;
						break;
					}
				}
				
				if(validCurve) {
					for(i=0; i<cameraTransformCurveX.keys.Length; i++) {
						// Gives one key object to each camera X key time, reusing a key with
						// exactly that time or creating one; curveIndex records the key's index in
						// the curves.
						AnimationAvatarCameraKey key = GetKeyByTime(cameraTransformCurveX.keys[i].time);
						
						key.SetAnimationAssembler(animationAssembler);
						
						key.curveIndex							= i;
						key.positionCurveX						= cameraTransformCurveX;
						key.positionCurveY						= cameraTransformCurveY;
						key.positionCurveZ						= cameraTransformCurveZ;
						key.targetPositionCurveX				= targetTransformCurveX;
						key.targetPositionCurveY				= targetTransformCurveY;
						key.targetPositionCurveZ				= targetTransformCurveZ;
					}
				}
			}
		}
	}
	
	public void UpdateInterpolation() {
		if(animatedCamera) {
			// With no keys, the preview stays at the camera's current pose.
			interpolatedPosition	= animatedCamera.transform.position;
			interpolatedRotation	= animatedCamera.transform.rotation;
			
			if(avatarKeys.Length > 0) {
				AnimationAvatarCameraKey firstKey	= (AnimationAvatarCameraKey)avatarKeys[0];
				
				// length is the time of the last X key. For example, length 4 with interpolation
				// 0.25 evaluates all six curves at time 1.
				float length						= firstKey.positionCurveX.keys[firstKey.positionCurveX.keys.Length-1].time;
				
				float newTransformX					= firstKey.positionCurveX.curve.Evaluate(length*interpolation);
				float newTransformY					= firstKey.positionCurveY.curve.Evaluate(length*interpolation);
				float newTransformZ					= firstKey.positionCurveZ.curve.Evaluate(length*interpolation);
				float newTargetTransformX			= firstKey.targetPositionCurveX.curve.Evaluate(length*interpolation);
				float newTargetTransformY			= firstKey.targetPositionCurveY.curve.Evaluate(length*interpolation);
				float newTargetTransformZ			= firstKey.targetPositionCurveZ.curve.Evaluate(length*interpolation);
				
				interpolatedPosition				= new Vector3(newTransformX, newTransformY, newTransformZ);
				// The preview looks from the evaluated camera position toward the evaluated target
				// position.
				interpolatedRotation				= Quaternion.LookRotation(new Vector3(newTargetTransformX, newTargetTransformY, newTargetTransformZ) - interpolatedPosition);
				
				if(interpolatedTransform) {
					interpolatedTransform.position	= interpolatedPosition;
					interpolatedTransform.rotation	= interpolatedRotation;
				}
			}
		}
	}
	
	public void OnDrawGizmosSelected() {
		DrawCameraFrustum(animatedCamera, interpolatedPosition, interpolatedRotation);
	}
	
	public void DrawCameraFrustum(Camera camera, Vector3 position, Quaternion rotation) {
	}
	
	public float EvaulateCurve(AnimationCurve curve, float time) {
		// With hermiteInterpolation off this is curve.Evaluate. With it on, the value is blended
		// by hand from the keys' values and tangents, and a curve with fewer than two keys gives
		// 0.
		float result = 0f;
		
		if(hermiteInterpolation) {
			float hResult = 0;
			
			if(curve.keys.Length > 1) {
				Keyframe currentKey = curve.keys[0];
				Keyframe nextKey = curve.keys[1];
				
				int i = 0;
				for(i=0; i<curve.keys.Length-1; i++) {
					// Picks the first span with keys[i].time < time <= keys[i+1].time; if no span
					// matches, as with a time at or before the first key, the first two keys are
					// used.
					if(curve.keys[i].time >= time || curve.keys[i+1].time < time) continue;
				
					currentKey = curve.keys[i];
					nextKey = curve.keys[i+1];
					break;
				}
				
				// Find normalized time (n) [0 ~ 1]
				float n = (time-currentKey.time)/(nextKey.time-currentKey.time);
				
				// Find length of intervall (T)
				float T = nextKey.time - currentKey.time;
				
				// hermite basis function
				float h00 = 2*Mathf.Pow(n, 3) - 3*Mathf.Pow(n, 2) + 1;
				// Example: keys at times 1 and 3 with time 2 give n = 0.5, so h00 and h10 are both
				// 0.5, h01 is 0.125 and h11 is -0.125.
				float h10 = -2*Mathf.Pow(n, 3) + 3*Mathf.Pow(n, 2);
				float h01 = Mathf.Pow(n, 3) - 2*Mathf.Pow(n, 2) + n;
				float h11 = Mathf.Pow(n, 3) - Mathf.Pow(n, 2);
				
				// interpolation
				hResult = h00*currentKey.value + h10*nextKey.value + h01*currentKey.outTangent*n + h11*nextKey.inTangent*n;
			}
			
			result = hResult;
		} else {
			result = curve.Evaluate(time);
		}
		
		return result;
	}
	
	// Draw key
	public void DrawKeys() {
		// Each span between adjacent keys is drawn as 36 line pieces; Debug.DrawLine lines last
		// one frame, so they are drawn again on every edit-mode Update.
		int lineCount		= 36;
		
		Color lineColor	= Color.white;
		
		int i = 0;
		int j = 0;
		
		// The loop also stops at the number of X curve keys, because key i's tangent is read from
		// curve key i, which relies on the sorted keys lining up with the curve keys.
		for(i=0; i<avatarKeys.Length-1 && i<avatarKeys[i].positionCurveX.keys.Length; i++) if(avatarKeys[i]) {
			lineColor = Color.white;
			
			// A span of exactly one frame whose outgoing tangent is infinite, a stepped key, is
			// drawn as a single red line.
			if(avatarKeys[i].frame == avatarKeys[i+1].frame-1 && avatarKeys[i].positionCurveX.keys[i].outTangent == Mathf.Infinity) {
				lineColor	= Color.red;
				Debug.DrawLine(avatarKeys[i].transform.position, avatarKeys[i+1].transform.position, lineColor);
			} else {
				Vector3 lastPosition	= avatarKeys[i].transform.position;
				float time				= avatarKeys[i].time;
				// For example, keys at 0 and 1.8 seconds give a step of 0.05; sampling starts at
				// the first key's time, and a final line joins the last sample to the next key's
				// object.
				float unitTime			= (avatarKeys[i+1].time-avatarKeys[i].time)/lineCount;
				
				for(j=0; j<lineCount; j++) {
					float px = EvaulateCurve(avatarKeys[i].positionCurveX.curve, time);
					float py = EvaulateCurve(avatarKeys[i].positionCurveY.curve, time);
					float pz = EvaulateCurve(avatarKeys[i].positionCurveZ.curve, time);
					
					Vector3 nextPosition = new Vector3(px, py, pz);
				
					Debug.DrawLine(lastPosition, nextPosition, lineColor);
					
					lastPosition	= nextPosition;
					time			+= unitTime;
				}
				
				Debug.DrawLine(lastPosition, avatarKeys[i+1].transform.position, lineColor);
			}
		}
	}
	
	// Key manager
	public AnimationAvatarCameraKey GetKeyByTime(float time) {
		int i = 0;
		
		// Times are compared with exact float equality, so a key is reused only when its stored
		// time equals the curve time exactly.
		for(i=0; i<avatarKeys.Length; i++) if(avatarKeys[i] && avatarKeys[i].time == time) {
			return (AnimationAvatarCameraKey)avatarKeys[i];
		}
		
		// A time that has no key creates a new one, so this call can grow avatarKeys.
		return CreateAvatarKey(time);
	}
	
	public AnimationAvatarCameraKey CreateAvatarKey(float time) {
		// SortAvatarKeys replaces this placeholder name on the next edit-mode Update.
		GameObject newKey = new GameObject("#? key @ " + time);
		newKey.transform.parent = keyParent.transform;
		
		AnimationAvatarCameraKey newAvatarKey = (AnimationAvatarCameraKey)newKey.AddComponent(typeof(AnimationAvatarCameraKey));
		newAvatarKey.time = time;
		
		// Appends by building a new array, so keys stay in creation order until the next sort.
		avatarKeys = (AnimationAvatarKey[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AnimationAvatarKey), avatarKeys, new AnimationAvatarKey[] { newAvatarKey as AnimationAvatarKey });
		
		return newAvatarKey;
	}
	
	public void SortAvatarKeys() {
		int i, j;
		
		AnimationAvatarKey[] newAvatarKeys = new AnimationAvatarKey[0];
		
		// Keeps only keys whose time equals some camera X key time; the others are named NAME_LOST
		// and removed from the array, but their GameObjects remain.
		for(i=0; i<avatarKeys.Length; i++) if(avatarKeys[i]) {
			bool isValidKey = false;
			
			for(j=0; j<avatarKeys[i].positionCurveX.keys.Length; j++) {
				if(avatarKeys[i].positionCurveX.keys[j].time == avatarKeys[i].time) {
					isValidKey = true;
					break;
				}
			}
			
			if(isValidKey) {
				newAvatarKeys = (AnimationAvatarKey[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AnimationAvatarKey), newAvatarKeys, new AnimationAvatarKey[] { avatarKeys[i] });
			} else {
				this.avatarKeys[i].name = NAME_LOST;
			}
		}
		
		avatarKeys	= newAvatarKeys;
		newAvatarKeys = new AnimationAvatarKey[0];
		
		// mask holds each key's time. Each pass moves the earliest remaining key into the new
		// array and sets its mask to Infinity, ending when none is smaller. Ties keep their
		// earlier order, since only a strictly smaller time replaces the pick. For example, times
		// 2, 0.5 and 1 come out as 0.5, 1, 2.
		float[] mask	= new float[avatarKeys.Length];
		for(i=0; i<avatarKeys.Length; i++) if(avatarKeys[i]) mask[i] = avatarKeys[i].time;
		
		bool stop = false;
		while(!stop) {
			int earliestIndex = -1;
			float earliestTime = Mathf.Infinity;
			
			for(i=0; i<avatarKeys.Length; i++) if(mask[i] < earliestTime) {
				earliestIndex		= i;
				earliestTime	= mask[i];
			}
			
			if(earliestIndex > -1) {
				newAvatarKeys = (AnimationAvatarKey[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AnimationAvatarKey), newAvatarKeys, new AnimationAvatarKey[] { avatarKeys[earliestIndex] });
				mask[earliestIndex]			= Mathf.Infinity;
			}
			else {
				stop			= true;
				break;
			}
		}
		
		avatarKeys = newAvatarKeys;
		
		for(i=0; i<avatarKeys.Length; i++) if(avatarKeys[i]) {
			// frame is time times frame rate, rounded: 0.5 s at 30 fps is frame 15. Names show
			// index, frame and time plus any comment, and the target is renamed to match.
			avatarKeys[i].frame = Mathf.Round(avatarKeys[i].time * clip.frameRate);
			
			if(avatarKeys[i].name != NAME_LOST) {
				avatarKeys[i].name = "#" + i + " key @ [" + avatarKeys[i].frame + "] (" + avatarKeys[i].time + ")";
				
				if(avatarKeys[i].comment != string.Empty && avatarKeys[i].comment != null) avatarKeys[i].name += " - " + avatarKeys[i].comment;
				
				Transform target = (avatarKeys[i] as AnimationAvatarCameraKey).target;
				if(target) target.name = "target_" + avatarKeys[i].name + string.Empty;
			}
		}
	}
	
	public void OnReadAnimation(object[] @params) {
		int i = 0;
		
		// Rebinds the curves first, then moves the key objects to match the curve values.
		UpdateKeys();
		
		// Assumes UpdateKeys found all six curves; only indices present on every target curve are read.
		for(i=0; i<cameraTransformCurveX.keys.Length && i<targetTransformCurveX.keys.Length && i<targetTransformCurveY.keys.Length && i<targetTransformCurveZ.keys.Length; i++) {
			// Each camera key time gets its key object, created if needed, and the key is placed
			// at the three camera values at index i.
			AnimationAvatarCameraKey key	= GetKeyByTime(cameraTransformCurveX.keys[i].time);
			
			// Update key position
			key.transform.position			= new Vector3(cameraTransformCurveX.keys[i].value, cameraTransformCurveY.keys[i].value, cameraTransformCurveZ.keys[i].value);
			
			Vector3 targetPosition		= new Vector3(targetTransformCurveX.keys[i].value, targetTransformCurveY.keys[i].value, targetTransformCurveZ.keys[i].value);
			
			// A missing target is created as a sibling of the key under the same parent.
			if(key.target) key.target.position = targetPosition;
			else {
				GameObject newTarget		= new GameObject(key.name + "_target");
				newTarget.transform.parent	= key.transform.parent;
				
				key.target					= newTarget.transform;
				key.target.position			= targetPosition;
			}
			
			// Each key faces its target, the same rule the preview uses for its rotation.
			key.transform.rotation			= Quaternion.LookRotation(targetPosition - key.transform.position);
		}
	}
	
	public void Main() {
	
	}
}
