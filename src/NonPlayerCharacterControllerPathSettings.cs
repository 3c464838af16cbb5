/*
 * Walks the camera's character along a curve from its foot point toward the non-player character.
 * UpdatePath refreshes the curve and places three points: the start on the ground under the
 * camera, and the middle and end in front of the character within angle limits from the attention
 * settings. StartInterpolation builds the path, freezes it and derives the speed. Update advances
 * pathInterpolation and ends the walk past 1 or on a collision, then shows the interface after 0.5
 * s. InterpolatePath turns the parameter into CharacterController.Move steps.
 */
using UnityEngine;

[System.Serializable]
public class NonPlayerCharacterControllerPathSettings{

	public bool updatePath;
	
	public bool startInterpolation;
	public bool autoInterpolation;
	public bool interpolatePath;

	[Range(0,1)]
	public float pathInterpolation;
	public float interpolationSpeed;

	public PathCurve pathCurve;

	public Transform pathPointStart;
	public Transform pathPointMiddle;
	public Transform pathPointEnd;

	Vector3 interpolatedCharacterPosition;
	Vector3 lastInterpolatedCharacterPosition;
	Transform tempPathAimTransform;

	bool inverseInterpolation;

	NonPlayerCharacterController nonPlayerCharacterController;
	CharacterController characterController;
	RaycastHit characterControllerFootHit;
	Vector3 characterControllerFootPosition;
	Vector3 tempPathAimTransformLocalEulerAngles;
	CollisionFlags collisionFlags;

	float lastPathInterpolation;

	bool collisionHappened;

	Vector2 desiredRotation;
	kCameraFirstPerson cameraFirstPerson;

	public NonPlayerCharacterControllerPathSettings(){
		interpolationSpeed = 0.5f;
	}

	public virtual void SetNonPlayerCharacterController(NonPlayerCharacterController _nonPlayerCharacterController){

		nonPlayerCharacterController = _nonPlayerCharacterController;

	}

	public virtual void StartInterpolation(){
		
		UpdatePath();

		autoInterpolation = true;
		updatePath = false;
		interpolatePath = true;

		collisionHappened = false;
		
		pathInterpolation = 0;

		lastInterpolatedCharacterPosition = Vector3.zero;

		// If the camera object has no kCameraFirstPerson, the speed keeps its previous value.
		cameraFirstPerson = (kCameraFirstPerson)nonPlayerCharacterController.attentionSettings.characterCamera.gameObject.GetComponent(typeof(kCameraFirstPerson));

		if(cameraFirstPerson!=null){
			
			desiredRotation = cameraFirstPerson.GetDesiredRotation();
			// Speed is the parameter change per second, e.g. walkSpeed 2 with a curve length of 8
			// gives 0.25, so the walk takes 4 seconds.
			interpolationSpeed = cameraFirstPerson.walkSpeed/pathCurve.GetCurveLength();

		}

	}

	public virtual Vector3 GetFromDesiredRotation(){
		
		// The Vector2 widens to a Vector3 with z 0.
		return desiredRotation;
		
	}

	public virtual void Update(){

		if(startInterpolation){

			StartInterpolation();
			startInterpolation = false;

		}

		if(autoInterpolation){
			
			pathInterpolation += Time.deltaTime * interpolationSpeed;
			
			// The non-short-circuit | checks both conditions. The walk ends on the first frame
			// past 1, so the final parameter may overshoot slightly.
			if(collisionHappened | pathInterpolation>1){
				
				autoInterpolation = false;
				interpolatePath = false;
				updatePath = true;

				collisionHappened = false;

				nonPlayerCharacterController.interfaceSettings.Show(0.5f);
			}

			nonPlayerCharacterController.ApplyCameraFirstPersonRotation();
			
		}

	}

	public virtual void InterpolatePath(){
		
		if(pathPointStart!=null && pathPointMiddle!=null && pathPointEnd!=null && nonPlayerCharacterController!=null && nonPlayerCharacterController.attentionSettings.characterCamera!=null){
		
			// Runs the curve backwards when its end at t=1 lies nearer to the start point than t=0
			// does.
			if(Vector3.Distance(pathCurve.GetPosition(0),pathPointStart.position) > Vector3.Distance(pathCurve.GetPosition(1),pathPointStart.position))
				inverseInterpolation = true;
			else	
				inverseInterpolation = false;
			
			interpolatedCharacterPosition = pathCurve.GetPosition(inverseInterpolation ? 1-pathInterpolation : pathInterpolation);

			// Vector3.zero marks that there is no previous position, as reset by
			// StartInterpolation, so the first move is zero length.
			if(lastInterpolatedCharacterPosition == Vector3.zero){
				lastInterpolatedCharacterPosition = interpolatedCharacterPosition;
			}

			if(Application.isPlaying && characterController!=null){

				// If the last move hit something at the sides and the parameter has advanced since
				// then, the collision is flagged and no move is made. Otherwise the flags from
				// this move are kept for the next check.
				if((collisionFlags & CollisionFlags.Sides)!=0 && pathInterpolation>lastPathInterpolation)
					collisionHappened = true;
				else
					collisionFlags = characterController.Move(interpolatedCharacterPosition-lastInterpolatedCharacterPosition);

			}
			
			lastInterpolatedCharacterPosition = interpolatedCharacterPosition;

			Debug.DrawLine(nonPlayerCharacterController.attentionSettings.characterCamera.transform.position,interpolatedCharacterPosition,Color.red);
			
		}	

		lastPathInterpolation = pathInterpolation;

	}

	public virtual void UpdatePath(){

		if(pathCurve!=null)
			pathCurve.UpdateCurveData();
	
		if(pathPointStart!=null && pathPointMiddle!=null && pathPointEnd!=null && nonPlayerCharacterController!=null && nonPlayerCharacterController.attentionSettings.characterCamera!=null){

			// The camera parent's CharacterController is looked up once and cached.
			if(characterController==null)
				characterController = (CharacterController)nonPlayerCharacterController.attentionSettings.characterCamera.transform.parent.gameObject.GetComponent (typeof(CharacterController));

			// Casts down from the camera raised by the controller's center height; on a miss the
			// previous foot position is kept.
			if(characterController!=null)
				if(Physics.Raycast(nonPlayerCharacterController.attentionSettings.characterCamera.transform.position + Vector3.up * (characterController.center.y), -Vector3.up, out characterControllerFootHit))
					characterControllerFootPosition = characterControllerFootHit.point;

			Debug.DrawLine(nonPlayerCharacterController.attentionSettings.characterCamera.transform.position,characterControllerFootPosition,Color.white);

			pathPointStart.position = characterControllerFootPosition;

			if(tempPathAimTransform==null){

				GameObject temp = GameObject.Find("tempPathAimTransform");

				// An existing helper object is reused only if it is a child of this character.
				if(temp!=null && temp.transform.parent==nonPlayerCharacterController.transform)
					tempPathAimTransform = temp.transform;

				if(tempPathAimTransform==null){
					tempPathAimTransform = new GameObject("tempPathAimTransform").transform;
					tempPathAimTransform.parent = nonPlayerCharacterController.transform;
					tempPathAimTransform.localPosition = Vector3.zero;
				}

			}

			tempPathAimTransform.rotation = Quaternion.LookRotation(pathPointStart.position-nonPlayerCharacterController.transform.position);

			tempPathAimTransformLocalEulerAngles = tempPathAimTransform.localEulerAngles;

			// localEulerAngles returns 0..360, so the angles are folded into -180..180, e.g. 350
			// becomes -10.
			while(tempPathAimTransformLocalEulerAngles.x>180)
				tempPathAimTransformLocalEulerAngles.x -= 360;

			while(tempPathAimTransformLocalEulerAngles.x<-180)
				tempPathAimTransformLocalEulerAngles.x += 360;

			while(tempPathAimTransformLocalEulerAngles.y>180)
				tempPathAimTransformLocalEulerAngles.y -= 360;

			while(tempPathAimTransformLocalEulerAngles.y<-180)
				tempPathAimTransformLocalEulerAngles.y += 360;

			// The yaw is clamped on the transform only; the folded copy stays unclamped for the
			// second check below. E.g. with maximumAngle 60, a yaw of 80 becomes 60 here.
			if(Mathf.Abs(tempPathAimTransformLocalEulerAngles.y)>nonPlayerCharacterController.attentionSettings.maximumAngle){

				if(tempPathAimTransformLocalEulerAngles.y>0)
					tempPathAimTransform.localEulerAngles = new Vector3(tempPathAimTransform.localEulerAngles.x,nonPlayerCharacterController.attentionSettings.maximumAngle,tempPathAimTransform.localEulerAngles.z);

				if(tempPathAimTransformLocalEulerAngles.y<0)
					tempPathAimTransform.localEulerAngles = new Vector3(tempPathAimTransform.localEulerAngles.x,-nonPlayerCharacterController.attentionSettings.maximumAngle,tempPathAimTransform.localEulerAngles.z);

			}

			pathPointMiddle.position = nonPlayerCharacterController.transform.position + (tempPathAimTransform.rotation * Vector3.forward) * nonPlayerCharacterController.attentionSettings.maximumDistance * 0.75f;

			// If the end is nearer the start than the middle is, the middle moves to the midpoint
			// of start and end.
			if(Vector3.Distance(pathPointStart.position, pathPointEnd.position) < Vector3.Distance(pathPointEnd.position, pathPointMiddle.position)){

				pathPointMiddle.position = Vector3.Lerp(pathPointStart.position,pathPointEnd.position,0.5f);

			}

			// A tighter clamp to 66% of the limit, e.g. 39.6 for a limit of 60, aims the end point
			// more directly ahead than the middle point.
			if(Mathf.Abs(tempPathAimTransformLocalEulerAngles.y)>nonPlayerCharacterController.attentionSettings.maximumAngle*0.66f){
				
				if(tempPathAimTransformLocalEulerAngles.y>0)
					tempPathAimTransform.localEulerAngles = new Vector3(tempPathAimTransform.localEulerAngles.x,nonPlayerCharacterController.attentionSettings.maximumAngle*0.66f,tempPathAimTransform.localEulerAngles.z);
				
				if(tempPathAimTransformLocalEulerAngles.y<0)
					tempPathAimTransform.localEulerAngles = new Vector3(tempPathAimTransform.localEulerAngles.x,-nonPlayerCharacterController.attentionSettings.maximumAngle*0.66f,tempPathAimTransform.localEulerAngles.z);

			}

			pathPointEnd.position = nonPlayerCharacterController.transform.position + (tempPathAimTransform.rotation * Vector3.forward) * nonPlayerCharacterController.attentionSettings.minimumDistance;

		}

	}

}
