/*
 * Plays footstep sounds for a first-person CharacterController, with sound set, volume and walk
 * speed chosen by the zones under the character. Awake gathers each CharacterController that has a
 * kCameraFirstPerson on itself or a child, links each configured zone object back here through a
 * FootstepZone, and sets linear 3D falloff on the sounds. Each play-mode Update measures movement
 * and calls DoStep once the grounded character has moved farther than stepSize. It then calls
 * SeekZone, which casts a ray downward and passes the nearest zone per layer to InZone. Layer 0
 * picks sounds and volume, and layer 1 scales the walk speed the camera is eased toward.
 */
using System;
using System.Linq;
using UnityEngine;
/// <summary>
/// One surface type, whose index in footstepTypes becomes the zoneTypeID of its zones. sounds and
/// soundOffsets pair by index, and walkSpeed is clamped to 0.1–1 before it scales the default walk
/// speed.
/// </summary>
[Serializable]
public class FootStepTypeClass{
	
	public string name;
	public AudioSource[] sounds;
	public float[] soundOffsets;
	public GameObject[] zones;
	public float footstepsVolume = 1;
	public float walkSpeed = 1;
}

[Serializable]
[ExecuteInEditMode]
public class FootstepHandler : MonoBehaviour {

	public FootStepTypeClass[] footstepTypes;

	public CharacterController FPSCharacter;


	/// <summary>
	/// Step length as a fraction of character height. For example, height 2 and ratio 0.85 at
	/// default walk speed give a stepSize of 1.7.
	/// </summary>
	public float stepSizeRatio = 0.85f;

	public float footstepsVolume = 1;

	[HideInInspector]
	public int soundZone = -1;
	[HideInInspector]
	public int speedZone = -1;
	[HideInInspector]
	public int[] currentZones = new int[2];

	/// <summary>
	/// Starts at 0, so the first grounded Update recomputes stepSize whenever stepSizeRatio is
	/// nonzero.
	/// </summary>
	float lastStepSizeRatio;

	/// <summary>
	/// Length and start time of the last played clip, which DoStep uses to hold back overlapping
	/// steps.
	/// </summary>
	float currentSoundLength;
	float currentSoundStartTime;

	float stepSize = 0.001f;

	[HideInInspector]
	public float currentSpeed;

	[HideInInspector]
	public float maximumSpeed;

	[HideInInspector]
	public float minimumSpeed = 0.0001f;

	[HideInInspector]
	public bool walking;

	/// <summary>
	/// For example, after a 0.5 s clip at 0.4, the next step may sound after 0.2 s.
	/// </summary>
	public float soundOverlapScale = 0.4f;

	Vector3 lastPosition;

	Vector3 lastCharacterPosition;

	Vector3 currentStepPosition;

	Vector3 lastStepPosition;

	/// <summary>
	/// Offset from the transform down to the capsule bottom. With height 2 and center.y 0, the
	/// sound is placed 1 unit lower.
	/// </summary>
	Vector3 heightOffsetVector;


	/// <summary>
	/// Flips after each played step and picks the side offset, plus the sound when a type has
	/// exactly two.
	/// </summary>
	bool lastStepSideRight = false;

	bool lastFreeze;

	kCameraFirstPerson compCamera;

	/// <summary>
	/// FPSCharacters, walkCameras and defaultWalkSpeeds are parallel arrays with one entry per
	/// discovered character.
	/// </summary>
	CharacterController[] FPSCharacters = new CharacterController[0];

	kCameraFirstPerson[] walkCameras = new kCameraFirstPerson[0];

	int randomSoundIndex;
	float desiredWalkSpeed;
	float defaultWalkSpeed;

	float[] defaultWalkSpeeds = new float[0];

	/// <summary>
	/// Both arguments go through Convert.ToInt32, and layer must be 0 or 1 to fit currentZones.
	/// </summary>
	public void InZone(object zone , object layer){

		currentZones[System.Convert.ToInt32(layer)] = System.Convert.ToInt32(zone);
		if(System.Convert.ToInt32(layer) == 0)
			soundZone = System.Convert.ToInt32(zone);

		if(System.Convert.ToInt32(layer) == 1)
			speedZone = System.Convert.ToInt32(zone);
	}

	public void Awake(){

		CharacterController[] thisSwitch = FindObjectsOfType(typeof(CharacterController)) as CharacterController[];

		foreach(CharacterController thisCollider in thisSwitch){

			kCameraFirstPerson thisCam = thisCollider.gameObject.GetComponentInChildren(typeof(kCameraFirstPerson)) as kCameraFirstPerson;

			if(thisCam == null)
				continue;

			// Concat plus ToArray grows each array by one element, which keeps all three aligned.
			FPSCharacters = FPSCharacters.Concat(new CharacterController[]{thisCollider}).ToArray();

			walkCameras = walkCameras.Concat(new kCameraFirstPerson[]{thisCam}).ToArray();
			defaultWalkSpeeds = defaultWalkSpeeds.Concat(new float[]{thisCam.walkSpeed}).ToArray();
		}

		// Takes the first found character only when none was assigned.
		if(FPSCharacters.Length > 0 && !FPSCharacter)
			FPSCharacter = FPSCharacters[0];


		for(int i = 0; i < footstepTypes.Length; i++){

			for(int s = 0; s < footstepTypes[i].zones.Length; s++){
				FootstepZone thisZone = footstepTypes[i].zones[s].GetComponent( typeof(FootstepZone) ) as FootstepZone;

				if(!thisZone){
					// Adds a FootstepZone where it is missing and then fetches it again so it can
					// be configured.
					footstepTypes[i].zones[s].AddComponent(typeof(FootstepZone));
					thisZone = footstepTypes[i].zones[s].GetComponent( typeof(FootstepZone) ) as FootstepZone;
				}	

				thisZone.handler = this;

				thisZone.zoneTypeID = i;
				thisZone.triggering = true;
				thisZone.zoneName = footstepTypes[i].name;
				// The name is built as layer, "_zone_", type name, and an index suffix from the
				// second zone on. For example, layer 0, type Grass, index 2 gives
				// "0_zone_Grass_2".
				footstepTypes[i].zones[s].name = thisZone.layer + "_zone_" +  footstepTypes[i].name + (s > 0 ? "_" + s : "");
			}

			for(int a = 0; a < footstepTypes[i].sounds.Length; a++){

				if(footstepTypes[i].sounds[a]){

					if(FPSCharacter != null){
						// For height 2, this gives a minDistance of 3 and a maxDistance of 20.
						footstepTypes[i].sounds[a].minDistance = FPSCharacter.height * 1.5f;
						footstepTypes[i].sounds[a].maxDistance = FPSCharacter.height * 10;
					}
					footstepTypes[i].sounds[a].rolloffMode = AudioRolloffMode.Linear;
				}
			}
		}

		if(FPSCharacter != null){
			heightOffsetVector = new Vector3(0, FPSCharacter.height / 2 - FPSCharacter.center.y, 0);
			lastStepPosition = FPSCharacter.transform.position - heightOffsetVector;
			// Records the camera's starting walkSpeed as the default that zones scale.
			compCamera = FPSCharacter.GetComponentInChildren(typeof(kCameraFirstPerson)) as kCameraFirstPerson;
			defaultWalkSpeed = compCamera.walkSpeed;
			desiredWalkSpeed = compCamera.walkSpeed;
		}
	}

	public void DoStep(object volume){

		// Plays only once soundOverlapScale of the previous clip has elapsed.
		if(Time.time - currentSoundStartTime > currentSoundLength * soundOverlapScale){
		
			// With more than two sounds the pick is random, and with two the sounds alternate
			// opposite to lastStepSideRight. With one, the previous index is kept.
			if(footstepTypes[soundZone].sounds.Length > 2){
				randomSoundIndex = UnityEngine.Random.Range(0, footstepTypes[soundZone].sounds.Length);
			}else if(footstepTypes[soundZone].sounds.Length == 2){
				if(lastStepSideRight){
					randomSoundIndex = 0;
				}else{
					randomSoundIndex = 1;
				}
			}

		
			Vector3 stepSideDirection = new Vector3();
			Vector3 moveStepPosition = new Vector3();

			if(compCamera != null && FPSCharacter != null){

				Vector3 assignedPos = compCamera.GetOriginals().cameraTransform.position;
				
				// No step plays, and the side does not flip, while the camera's x and z match
				// GetOriginals().cameraTransform.
				if(compCamera.transform.position.x == assignedPos.x){
					if(compCamera.transform.position.z == assignedPos.z){
						return;
					}
				}

				Vector3 thisEuler = compCamera.transform.eulerAngles;
				if(lastStepSideRight){			
					// Yaw plus 90 turns forward into a roughly sideways vector of length radius,
					// positive for the right foot and negative for the left.
					stepSideDirection = Quaternion.Euler(thisEuler.x, thisEuler.y + 90, thisEuler.z)  * Vector3.forward * FPSCharacter.radius;
				}else{
					stepSideDirection = Quaternion.Euler(thisEuler.x, thisEuler.y + 90 , thisEuler.z)  * Vector3.forward * -FPSCharacter.radius;
				}

				// Nudges the sound along the movement since last frame by half a stepSize, because
				// lastPosition is updated only after DoStep runs.
				moveStepPosition = Vector3.Normalize(FPSCharacter.transform.position - lastPosition);
				moveStepPosition *= stepSize * 0.5f;
				lastStepPosition = currentStepPosition;
			
				if(footstepTypes[soundZone].sounds.Length > randomSoundIndex){

					if(footstepTypes[soundZone].sounds[randomSoundIndex]){

						footstepTypes[soundZone].sounds[randomSoundIndex].volume = (float)volume;
						currentStepPosition = FPSCharacter.transform.position - heightOffsetVector + stepSideDirection + moveStepPosition;

						// Parents the source to the character so it moves along while playing.
						if(footstepTypes[soundZone].sounds[randomSoundIndex].transform.parent != FPSCharacter.transform)
							footstepTypes[soundZone].sounds[randomSoundIndex].transform.parent = FPSCharacter.transform;

						footstepTypes[soundZone].sounds[randomSoundIndex].transform.position = currentStepPosition;

						// Starts at the offset only when it lies inside the clip.
						if(footstepTypes[soundZone].soundOffsets.Length > randomSoundIndex && footstepTypes[soundZone].soundOffsets[randomSoundIndex] < footstepTypes[soundZone].sounds[randomSoundIndex].clip.length)
							footstepTypes[soundZone].sounds[randomSoundIndex].time = footstepTypes[soundZone].soundOffsets[randomSoundIndex];

						// A random pitch between 0.8 and 1.2 varies repeated clips.
						footstepTypes[soundZone].sounds[randomSoundIndex].pitch = UnityEngine.Random.Range(0.8f, 1.2f);
						footstepTypes[soundZone].sounds[randomSoundIndex].Play();

						currentSoundLength = footstepTypes[soundZone].sounds[randomSoundIndex].clip.length;
						currentSoundStartTime = Time.time;
					}
				}

				// Flips even when the chosen source was missing.
				lastStepSideRight = !lastStepSideRight;
			}
		}
	}

	public bool CharacterCameraEnabled()
	{

		bool isEnabled = compCamera.GetComponent<Camera>().enabled;


		// Counts the camera as enabled when k.anaglyph is activated and its reference camera's
		// Camera is compCamera's.
		if(k.anaglyph.activated && compCamera && k.anaglyph.GetReferenceCamera() && compCamera.GetComponent<Camera>() == k.anaglyph.GetReferenceCamera().GetComponent<Camera>())
			isEnabled = true;

		return isEnabled;
	}

	public void DrawDebugPosition(Vector3 position, float size){
		// Draws a red cross with an upward tick in the Scene view.
		Debug.DrawLine(position - Vector3.right * size, position + Vector3.right * size, Color.red);
		Debug.DrawLine(position - Vector3.forward * size, position + Vector3.forward * size, Color.red);
		Debug.DrawLine(position, position + Vector3.up * size * 2, Color.red);
	}

	public void Update(){

		if(Application.isPlaying && compCamera != null && FPSCharacter != null){

			// On a freeze change, this resets the step origin so movement across the freeze does
			// not count toward a step.
			if(compCamera.freezed != lastFreeze){
				lastCharacterPosition = FPSCharacter.transform.position;
			}

			if(FPSCharacter && CharacterCameraEnabled() && !compCamera.freezed){

				if(stepSizeRatio != lastStepSizeRatio || compCamera.walkSpeed != defaultWalkSpeed){
					// Slower walking shortens steps. Speeds at 80% of the default or above give
					// the full ratio, and half speed gives 62.5% of it.
					stepSize = FPSCharacter.height * stepSizeRatio * Mathf.Clamp(compCamera.walkSpeed * 1.25f / defaultWalkSpeed, 0 , 1);
					lastStepSizeRatio = stepSizeRatio;
				}

				// Steps happen only while standing on something and over a known zone.
				if(soundZone > -1 && (FPSCharacter.collisionFlags & CollisionFlags.Below) != 0){

					if(Vector3.Distance(FPSCharacter.transform.position, lastCharacterPosition) > stepSize && walking){
						DoStep(footstepsVolume);
						lastCharacterPosition = FPSCharacter.transform.position;

					}else if(currentSpeed < minimumSpeed && walking && Vector3.Distance(lastCharacterPosition, FPSCharacter.transform.position) > 0.02f){

						// This handles stopping: speed fell under the threshold after moving more
						// than 0.02. A 40% quiet step plays if the last clip has ended, then
						// walking clears.
						if(footstepTypes[soundZone].sounds.Length > randomSoundIndex && !footstepTypes[soundZone].sounds[randomSoundIndex].isPlaying){
							DoStep(footstepsVolume * 0.4f);
						}

						walking = false;

						// Low thresholds let the next movement restart walking.
						maximumSpeed = 0.001f;
						minimumSpeed = 0.0005f;

					}else if(currentSpeed > minimumSpeed && !walking){

						walking = true;
					}
				
				}
			
				// Distance moved this frame, so it depends on frame rate.
				currentSpeed = Vector3.Distance(FPSCharacter.transform.position, lastPosition);

				// Tracks the peak speed while walking.
				if(currentSpeed > minimumSpeed && walking && currentSpeed > maximumSpeed){
					maximumSpeed = currentSpeed;
					minimumSpeed = maximumSpeed * 0.1f;
				}

				// Eases toward the zone's walk speed, with clickSettings easing twenty times
				// faster.
				compCamera.walkSpeed = Mathf.Lerp(compCamera.walkSpeed, desiredWalkSpeed, Time.deltaTime);
				compCamera.clickSettings.walkSpeed = Mathf.Lerp(compCamera.walkSpeed, desiredWalkSpeed, Time.deltaTime * 20);

				lastPosition = FPSCharacter.transform.position;

				SeekZone(FPSCharacter.transform.position);
			
			}

			// Follows whichever walk camera is enabled, and the last enabled one in the list wins.
			if(!compCamera || (compCamera && !CharacterCameraEnabled())){

				for(int i = 0; i < walkCameras.Length; i++){

					if(walkCameras[i].GetComponent<Camera>().enabled){

						compCamera = walkCameras[i];
						FPSCharacter = FPSCharacters[i];
						defaultWalkSpeed = defaultWalkSpeeds[i];

					}
				}

			}
			
			lastFreeze = compCamera.freezed;
		}

	}
	
	
	/// <summary>
	/// Casts a ray straight down from stepPosition and keeps, per layer, the nearest hit zone.
	/// </summary>
	public void SeekZone(Vector3 stepPosition){

		if(FPSCharacter != null){

			Ray checkRay = new Ray();
			checkRay.origin = stepPosition;
			checkRay.direction = new Vector3(0, -1, 0);

			Debug.DrawLine(checkRay.origin, checkRay.origin + checkRay.direction, Color.white);


			float[] farestDist = new float[currentZones.Length];
			int[] receivedZone = new int[currentZones.Length];

			for(int i = 0; i < receivedZone.Length; i++){ 
				receivedZone[i] = -1;
				farestDist[i] = Mathf.Infinity;
			}

			// RaycastAll does not order its hits, so the nearest one is found by comparing
			// distances.
			RaycastHit[] hits = Physics.RaycastAll(checkRay, Mathf.Infinity);

			for(int i = 0; i < hits.Length; i++){

				if((hits[i].collider.gameObject.GetComponent(typeof(FootstepCollider)) as FootstepCollider)){

					// Layers above the last slot are clamped into it.
					int thisLayer = Mathf.Clamp((hits[i].collider.transform.parent.GetComponent(typeof(FootstepZone)) as FootstepZone).layer , 0, receivedZone.Length - 1);	
				
					if(Vector3.Distance(FPSCharacter.transform.position, hits[i].point) < farestDist[thisLayer]){

						farestDist[thisLayer] = Vector3.Distance(FPSCharacter.transform.position, hits[i].point);

						receivedZone[thisLayer] = (hits[i].collider.transform.parent.GetComponent(typeof(FootstepZone)) as FootstepZone).zoneTypeID;
					}
				}



			}

			for(int i = 0; i < receivedZone.Length; i++){
				if(receivedZone[i] > -1){
				
					InZone(receivedZone[i], i);

					// Layer 0 sets the volume and layer 1 sets the desired walk speed.
					if(i == 0)
						footstepsVolume = footstepTypes[receivedZone[i]].footstepsVolume;

					if(i == 1)
						desiredWalkSpeed = defaultWalkSpeed * Mathf.Clamp(footstepTypes[receivedZone[i]].walkSpeed , 0.1f, 1);
				}
			}


		}
	}

}
