/*
 * Scores how much attention the non-player character pays to the camera, sorts that score into
 * Full, Partial or Ignore, and chooses where its look target is parented. UpdateAttention is the
 * per-frame entry point. It first moves the dynamic look object through UpdateDynamicLookTarget.
 * It then rates camera distance and facing angle through the shared attentionSpan curve,
 * multiplies and clamps the two ratings, and passes the result to UpdateAttentionType. When a
 * switch is due, UpdateAttentionType either attaches the look target to the camera or hands it to
 * RandomizeTarget. RandomizeTarget uses the dynamic look object in Partial and otherwise one of
 * the grid points. CreateResources needs the controller set first and builds the objects these
 * updates reuse.
 */
using UnityEngine;

[System.Serializable]
public class NonPlayerCharacterControllerAttentionSettings{

	public NonPlayerCharacterControllerAttentionType attentionType;
	public NonPlayerCharacterControllerAttentionSwitchType attentionSwitchType;

	public bool lookAtVirtualMousePosition;

	public float minimumDistance;
	public float maximumDistance;	

	public float minimumAngle;
	public float maximumAngle;

	public Camera characterCamera;
	
	/// <summary>
	/// Maps a normalized distance or angle in 0..1 to a rating; both the distance factor and the
	/// angle factor share this one curve.
	/// </summary>
	public AnimationCurve attentionSpan;

	/// <summary>
	/// Bounds for clamping the product of the two ratings, so a nonzero minimum keeps some
	/// attention even when the camera is far away or behind.
	/// </summary>
	public float attentionMinimum;
	public float attentionMaximum;

	[Range(0,1)]
	public float attention;

	[Range(0,1)]
	public float attentionSwitchProgress;

	float targetDistance;
	float targetAngle;
	float distanceAttention;
	float angleAttention;
	float normalizedDistance;
	float normalizedAngle;

	NonPlayerCharacterController nonPlayerCharacterController;
	
	float baseDistance;
	float minimumBaseDistance;

	/// <summary>
	/// Next time UpdateDynamicLookTarget may move the dynamic object; it stays 0, which disables
	/// those moves, until a switch happens while in Partial.
	/// </summary>
	float dynamicLookObjectChangeTime;
	float dynamicLookObjectChangeInterval;

	/// <summary>
	/// Scheduled time of the next look-target switch; it starts at 0, so the first switch needs an
	/// instant trigger.
	/// </summary>
	float attentionSwitchTime;
	float previousAttentionSwitchTime;

	bool instantAttentionSwitch;
	float attentionInterval;

	NonPlayerCharacterControllerAttentionType previousAttentionType;
	NonPlayerCharacterControllerAttentionSwitchType previousAttentionSwitchType;

	bool focusOnCharacter;

	/// <summary>
	/// Attention at the last switch; in Partial, a rise of more than 0.2 above it forces an
	/// immediate switch.
	/// </summary>
	float lastAttention;

	Transform dynamicLookObject;

    /// <summary>
    /// The 3x3 grid of look points that CreateResources fills and RandomizeTarget picks from.
    /// </summary>
    Transform[] randomLookAtObjects;
    float virtualMouseDistance;

    public NonPlayerCharacterControllerAttentionSettings(){
		attentionType = NonPlayerCharacterControllerAttentionType.Full;
		attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Focused;
		attentionSpan = new AnimationCurve();
		attentionMaximum = 1;
		dynamicLookObjectChangeInterval = 2;
		attentionInterval = 10;
        randomLookAtObjects = new Transform[0];

    }

	public virtual void SetNonPlayerCharacterController(NonPlayerCharacterController _nonPlayerCharacterController){
		nonPlayerCharacterController = _nonPlayerCharacterController;
	}

	Transform randomLookAtObjectParent;

	Vector3 characterCameraPosition;

	bool onCharacterMove;

	bool virtualMousePositionChanged;

	public virtual void RandomizeDynamicLookObject(bool minorChange){

		// Offset range is the arctangent of eyeRotationMinimum.x (converted to radians) times the
		// neck-to-camera distance, e.g. 10 degrees gives about 0.1728, and at 3 m about 0.52.
		baseDistance = Mathf.Atan(nonPlayerCharacterController.eyeRotationMinimum.x * Mathf.Deg2Rad) * Vector3.Distance(nonPlayerCharacterController.neck.position,characterCamera.transform.position);

		if(minorChange){

			// A minor change nudges the current x and y by up to 20% of the range each, keeping z,
			// so repeated calls drift around the last spot.
			baseDistance *= 0.2f;

			dynamicLookObject.localPosition = new Vector3(dynamicLookObject.localPosition.x + UnityEngine.Random.Range(baseDistance * -1, baseDistance),dynamicLookObject.localPosition.y,dynamicLookObject.localPosition.z);
			dynamicLookObject.localPosition = new Vector3(dynamicLookObject.localPosition.x,dynamicLookObject.localPosition.y + UnityEngine.Random.Range(baseDistance * -1, baseDistance),dynamicLookObject.localPosition.z);

		}
		else{

			// A full change picks a fresh offset within plus or minus the range with z at 0. A
			// positive x or y smaller than a quarter of the range is pushed out to that quarter,
			// e.g. range 0.52 turns x 0.05 into 0.13, while negative values stay.
			minimumBaseDistance = baseDistance * 0.25f;

			dynamicLookObject.localPosition = new Vector3(UnityEngine.Random.Range(baseDistance * -1, baseDistance), UnityEngine.Random.Range(baseDistance * -1, baseDistance), 0);

			if(dynamicLookObject.localPosition.x>0 && dynamicLookObject.localPosition.x<minimumBaseDistance)
				dynamicLookObject.localPosition = new Vector3(minimumBaseDistance,dynamicLookObject.localPosition.y,dynamicLookObject.localPosition.z);

			if(dynamicLookObject.localPosition.y>0 && dynamicLookObject.localPosition.y<minimumBaseDistance)
				dynamicLookObject.localPosition = new Vector3(dynamicLookObject.localPosition.x,minimumBaseDistance,dynamicLookObject.localPosition.z);

		}
	
	}

	public virtual void RandomizeTarget(Transform lookTarget){

		// Partial mode with a dynamic object and neck uses a camera-relative offset; every other
		// case falls back to the grid points.
		if(dynamicLookObject!=null && attentionType == NonPlayerCharacterControllerAttentionType.Partial &&  nonPlayerCharacterController!=null && nonPlayerCharacterController.neck!=null){
		
			lookTarget.parent = dynamicLookObject;
			lookTarget.localPosition = Vector3.zero;
			
			// Parenting the dynamic object to the camera makes the offsets chosen below relative
			// to the camera.
			dynamicLookObject.parent = characterCamera.transform;
			
			RandomizeDynamicLookObject(false);

			Debug.Log("dynamic LookObject!");
		}
		else{
			
			// With an empty grid the look target keeps its current parent.
			if(randomLookAtObjects.Length>0){
				// The integer overload of Random.Range excludes the maximum, so the index falls in
				// 0..Length-1.
				lookTarget.parent = randomLookAtObjects[UnityEngine.Random.Range(0,randomLookAtObjects.Length)];
				lookTarget.localPosition = Vector3.zero;
			}

			Debug.Log("random LookObject!");		

		}

	}

	public virtual void CreateResources(){

		// The dynamic object is created only once but is moved back to the eye center on every
		// call.
		if(dynamicLookObject==null){
			
			dynamicLookObject = new GameObject("dynamicLookObject").transform;
			dynamicLookObject.parent = nonPlayerCharacterController.transform;

		}

		dynamicLookObject.position = nonPlayerCharacterController.eyeCenter.position;
		dynamicLookObject.localEulerAngles = Vector3.zero;

		if(randomLookAtObjectParent==null){
			
			randomLookAtObjectParent = new GameObject("_randomLookAtObjectParent").transform;
			randomLookAtObjectParent.parent = nonPlayerCharacterController.transform;

			// The grid parent sits maximumDistance ahead of the head along world forward and is
			// scaled so that its unit grid spans 1.5 character heights across and 0.3 heights up;
			// a zero z scale flattens it.
			randomLookAtObjectParent.position = nonPlayerCharacterController.headBiped.position + Vector3.forward * maximumDistance;
			randomLookAtObjectParent.localScale = new Vector3(nonPlayerCharacterController.characterHeight * 1.5f, nonPlayerCharacterController.characterHeight * 0.3f, 0);

			// Reparenting under the neck's parent keeps the world placement computed above.
			randomLookAtObjectParent.parent = nonPlayerCharacterController.neck.parent;
		}

		// Builds nine children at local positions (-1..1, -1..1, 0), named with their index 0..8,
		// only while the array is empty, so repeat calls add no duplicates.
		if(randomLookAtObjects.Length==0){

            int x;
			
		for(x=-1;x<=1;x++){
            int y;

            for(y=-1;y<=1;y++){


					Transform temp = new GameObject("randomLookAtObject_" + randomLookAtObjects.Length).transform;
					temp.parent = randomLookAtObjectParent;
					
					temp.localPosition = new Vector3(x,y,0);

					System.Array.Resize(ref randomLookAtObjects, randomLookAtObjects.Length + 1);
					randomLookAtObjects[randomLookAtObjects.Length - 1] = temp;
				

			}
	

			}

		}

	}

	Vector3 mousePosition;
	Vector3 virtualMousePosition;
	
	public virtual void UpdateDynamicLookTarget(){

		// Acts only after the scheduled change time has passed, and only once that time has been
		// set above 0.
		if(dynamicLookObject!=null && Time.time > dynamicLookObjectChangeTime && dynamicLookObjectChangeTime > 0){

			// The virtual mouse position is queried again only when the screen mouse has moved.
			if(mousePosition != Input.mousePosition){
				
				virtualMousePosition = nonPlayerCharacterController.GetVirtualMousePosition();

				mousePosition = Input.mousePosition;

				virtualMousePositionChanged = true;

			}
			
			// The object snaps to the virtual mouse only when following it is enabled and either
			// k.input.IsMouseFree or k.input.IsTouchFree returns false. The changed flag clears
			// only once the look target hangs under the dynamic object, so the snap repeats until
			// then.
			if(virtualMousePositionChanged && lookAtVirtualMousePosition && (!k.input.IsMouseFree() || !k.input.IsTouchFree())){
				
				dynamicLookObject.transform.position = virtualMousePosition;

				if(nonPlayerCharacterController.lookTarget.parent==dynamicLookObject)
					virtualMousePositionChanged = false;

			}
			else{
				RandomizeDynamicLookObject(true);
			}

			// Reschedules the next move after the interval, 2 seconds by default.
			dynamicLookObjectChangeTime = Time.time + dynamicLookObjectChangeInterval;
	
	
		}

	}

	float eyeCenterDistance;

    public virtual void UpdateAttention(Transform centerTransform, Quaternion centerRotation, Transform lookTarget){
				
		UpdateDynamicLookTarget();

		if(nonPlayerCharacterController!=null && nonPlayerCharacterController.neck!=null && dynamicLookObject!=null && characterCamera!=null){

			Debug.DrawLine(nonPlayerCharacterController.neck.position,dynamicLookObject.position,new Color(1,1,1,0.5f));
			Debug.DrawLine(characterCamera.transform.position,dynamicLookObject.position,new Color(1,1,1,0.5f));

			Debug.DrawLine(characterCamera.transform.position,nonPlayerCharacterController.neck.position,new Color(1,1,1,0.5f));

		}

		if(characterCamera!=null){

			Debug.DrawLine(centerTransform.position,characterCamera.transform.position,Color.red);

			targetDistance = Vector3.Distance(centerTransform.position,characterCamera.transform.position);

			// Below the minimum distance the rating is full, beyond the maximum it is 0, and in
			// between the curve is sampled, e.g. min 2, max 10 and distance 6 sample it at 0.5.
			if(targetDistance<minimumDistance)
				distanceAttention = 1;
			else if(targetDistance>maximumDistance)
				distanceAttention = 0;
			else{
				normalizedDistance = (targetDistance - minimumDistance)/(maximumDistance - minimumDistance);
				distanceAttention = attentionSpan.Evaluate(normalizedDistance);
			}

			// Angle from 0 to 180 between the center's facing (centerRotation applied to the
			// controller's forward) and the direction to the camera.
			targetAngle = Vector3.Angle(centerRotation * nonPlayerCharacterController.transform.forward,characterCamera.transform.position - centerTransform.position);

			if(targetAngle<minimumAngle)
				angleAttention = 1;
			else if(targetAngle>maximumAngle)
				angleAttention = 0;
			else{
				normalizedAngle = (targetAngle - minimumAngle)/(maximumAngle - minimumAngle);
				angleAttention = attentionSpan.Evaluate(normalizedAngle);
			}

			// Because the ratings are multiplied, either one at 0 zeroes the product before the
			// clamp.
			attention = Mathf.Clamp(distanceAttention * angleAttention,attentionMinimum,attentionMaximum);
			
			UpdateAttentionType(lookTarget);
	
		}
		
	}

	public virtual void UpdateAttentionType(Transform lookTarget){
	
		// Switching happens only in play mode.
		if(Application.isPlaying){
	
			previousAttentionType = attentionType;
			previousAttentionSwitchType = attentionSwitchType;

			instantAttentionSwitch = false;

			// At 0.95 or more the mode is Full and Focused, and the switch is instant when Full
			// was not already set. From 0.05 up it is Partial, keeping the switch type, and the
			// switch is instant when coming from Ignore. Below 0.05 it is Ignore and Off.
			if(attention >= 0.95f){

				attentionType = NonPlayerCharacterControllerAttentionType.Full;
				attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Focused;
				
				if(previousAttentionType != NonPlayerCharacterControllerAttentionType.Full){
					instantAttentionSwitch = true;
					Debug.Log("[=> Full] - instantAttentionSwitch = true;" + string.Empty);
				}

			}else if(attention >= 0.05f){

				attentionType = NonPlayerCharacterControllerAttentionType.Partial;

				if(previousAttentionType == NonPlayerCharacterControllerAttentionType.Ignore){
					instantAttentionSwitch = true;
					Debug.Log("[Ignore => Partial] - instantAttentionSwitch = true;" + string.Empty);
				}

			}else{

				attentionType = NonPlayerCharacterControllerAttentionType.Ignore;
				attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Off;

			}
			
			if(characterCamera!=null){

				// A camera move, when the path is not auto-interpolating, is flagged and reported
				// to the controller.
				if(characterCameraPosition != characterCamera.transform.position && !nonPlayerCharacterController.pathSettings.autoInterpolation){
					
					onCharacterMove = true;
					
					nonPlayerCharacterController.OnCharacterMove();
					
				}

				characterCameraPosition = characterCamera.transform.position;
				
			}

			if(attentionType == NonPlayerCharacterControllerAttentionType.Partial){
				
				// In Partial, a jump in attention or a camera move forces an instant switch with
				// Off, which makes the block below focus on the camera. The move flag is cleared
				// only here.
				if(attention>lastAttention+0.2f || onCharacterMove){
					attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Off;
					
					instantAttentionSwitch = true;

					onCharacterMove = false;
				}

			}

			attentionSwitchProgress = (Time.time-previousAttentionSwitchTime)/(attentionSwitchTime-previousAttentionSwitchTime);
	
			// The non-short-circuit | evaluates both sides; a switch runs when the scheduled time
			// has passed or an instant switch was requested.
			if((attentionSwitchTime>0 && Time.time>attentionSwitchTime) | instantAttentionSwitch){
				
				lastAttention = attention;

				if(attentionType == NonPlayerCharacterControllerAttentionType.Partial){
				
					// Enables the dynamic look updates from now on.
					dynamicLookObjectChangeTime = Time.time;

					// Partial intervals alternate, e.g. with interval 10 and attention 0.3 the
					// wait is 3 s after an Off phase and 7 s after a Focused phase. Full and
					// Ignore wait a random 2.5–7.5 s at the default interval.
					if(previousAttentionSwitchType == NonPlayerCharacterControllerAttentionSwitchType.Off)
						attentionSwitchTime = Time.time + attentionInterval * attention;
					else
						attentionSwitchTime = Time.time + attentionInterval * (1-attention);

				}else{
					attentionSwitchTime = Time.time + attentionInterval * UnityEngine.Random.Range(0.25f,0.75f);
				}

				// Full always focuses on the camera. In Partial, Off focuses and then flips to
				// Focused, while Focused looks away and flips to Off, so successive switches
				// alternate.
				if(attentionType == NonPlayerCharacterControllerAttentionType.Full)
					focusOnCharacter = true;
				else if(attentionType == NonPlayerCharacterControllerAttentionType.Partial && attentionSwitchType == NonPlayerCharacterControllerAttentionSwitchType.Off)
					focusOnCharacter = true;
				else
					focusOnCharacter = false;
				
				if(focusOnCharacter){

					lookTarget.transform.parent = characterCamera.transform;
					lookTarget.transform.localPosition = Vector3.zero;

					if(attentionType == NonPlayerCharacterControllerAttentionType.Partial)
						attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Focused;

				}
				else{
					
					RandomizeTarget(lookTarget);

					if(attentionType == NonPlayerCharacterControllerAttentionType.Partial)
						attentionSwitchType = NonPlayerCharacterControllerAttentionSwitchType.Off;

				}
				
				previousAttentionSwitchTime = Time.time;

			}
	
		}
		
	}

}
