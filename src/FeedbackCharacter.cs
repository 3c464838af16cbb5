/*
 * Plays a quiz character's reaction to each answer. On a Right or Wrong rating it picks an
 * animation clip from the rating and the score, plays the matching sound and, once the clip has
 * run, crossfades back to the default clip and ends the feedback. SetupLookAt, called from Start,
 * collects LookAtTheCamera components, takes the one with the lowest damping as the neck and, when
 * exactly three are found, the other two as eyes, then builds helper target objects under the
 * character camera. Each frame, Update turns the neck and eyes on or off from how far the neck's
 * target lies from a remembered forward direction and whether the current camera is flying or at
 * rest. The camera-change callbacks move the helper base between the character camera and a marker
 * holding the camera's pose at setup, and reset the flags Update reads.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable()]
public class FeedbackCharacter : Feedback {
	public kCameraControl characterCamera;
	public bool resetCamera;
	public Animation animatingObject;
	public AnimationClip defaultClip;
	public AnimationClip rightClip;
	public AnimationClip wrongClip;
	public AnimationClip perfectClip;
	public AnimationClip verybadClip;
	public AudioSource rightSound;
	public AudioSource wrongSound;
	public float minEyeAngle=2;
	public float maxVerticalEyeAngle=8;
	public float maxHorizontalEyeAngle=24;
	public float eyeHeightCorrection;
	public GameObject originalCharacterCameraPosition;
	/// <summary>
	/// lookAtCameras, originalLookAtObject and originalLookAtDamping are parallel arrays: entry i
	/// of each describes the same component, and Update and ResetLookAt index them with the same i.
	/// </summary>
	LookAtTheCamera[] lookAtCameras=new LookAtTheCamera[0];
	LookAtTheCamera neck;
	LookAtTheCamera[] eyes=new LookAtTheCamera[0];
	/// <summary>
	/// The neck's damping at setup; once the neck's damping has been zeroed, Update eases it back
	/// toward this value.
	/// </summary>
	float neckDamping;
	GameObject[] originalLookAtObject=new GameObject[0];
	float[] originalLookAtDamping=new float[0];
	/// <summary>
	/// While slowLook is true, Update eases every damping back toward its original value.
	/// startSlowLook means slow look should begin once a flying camera comes within 60 degrees of
	/// the original camera direction, seen from the neck.
	/// </summary>
	bool slowLook;
	bool startSlowLook;
	GameObject lookAtBaseObject;
	GameObject lookAtRootObject;
	GameObject lookAtEyeBaseObject;
	/// <summary>
	/// Reference direction for the neck angle tests; it is taken at setup and refreshed in Update
	/// only while the neck component is enabled and the camera is not flying.
	/// </summary>
	Vector3 neckForward;
	Vector3 lastCurrentCameraPosition;
	Vector3 originalEyeBaseObjectPosition;
	WindowQuiz windowQuiz;
	CameraLinkManager cameraLinkManager;
	/// <summary>
	/// The camera counts as moving until its position has stayed the same for longer than
	/// movementMomentWaitTime seconds after lastMovementMoment.
	/// </summary>
	float lastMovementMoment;
	float movementMomentWaitTime=0.15f;
	bool cameraMoving=true;
	/// <summary>
	/// Target states worked out in Update and applied at the end of each frame through
	/// SetNeckEnabled and SetEyesEnabled.
	/// </summary>
	bool neckEnabled=true;
	bool eyesEnabled=true;
	public override void SetLogic(Logic _logic){
		base.SetLogic(_logic);
	}
	public override void Awake(){
		base.Awake();
		// May find nothing; PrepareFeedback then switches cameras through k.cameraManager.Match
		// instead.
		cameraLinkManager=(CameraLinkManager)FindObjectOfType(typeof(CameraLinkManager));
	}

	// Use this for initialization
	public override void Start () {
		base.Start();
		SetupLookAt();
	}
	public override void SetupLookAt(){
		if (animatingObject){
			// If the animated object's subtree holds fewer than three look-at components, the
			// search widens to each parent in turn. It stops at the first ancestor whose subtree
			// has at least three, or after the root.
			Component[] _lookAtCameras=animatingObject.gameObject.GetComponentsInChildren(typeof(LookAtTheCamera));
			if (_lookAtCameras.Length<3){
				Transform pTransform=animatingObject.transform;
				while (pTransform && _lookAtCameras.Length<3){
					_lookAtCameras=pTransform.gameObject.GetComponentsInChildren(typeof(LookAtTheCamera));
					pTransform=pTransform.parent;
				}
			}
			// The arrays are rebuilt from empty so that repeated calls, one per character in
			// FeedbackCharacterQueue, keep no entries from an earlier setup.
			lookAtCameras=new LookAtTheCamera[0];
			originalLookAtObject=new GameObject[0];
			originalLookAtDamping=new float[0];
			// The test is strict less-than, so with dampings 5, 2, 2 the second component becomes
			// the neck and the third does not replace it.
			float minDamping=System.Single.PositiveInfinity;
			foreach (LookAtTheCamera _lookAtCamera in _lookAtCameras){
				lookAtCameras=lookAtCameras.Concat(new LookAtTheCamera[]{_lookAtCamera}).ToArray();
				originalLookAtObject=originalLookAtObject.Concat(new GameObject[]{_lookAtCamera.targetCam}).ToArray();
				originalLookAtDamping=originalLookAtDamping.Concat(new float[]{_lookAtCamera.damping}).ToArray();
				if (_lookAtCamera.damping<minDamping){
					minDamping=_lookAtCamera.damping;
					neck=_lookAtCamera;
					neckForward=neck.transform.forward;
					neckDamping=neck.damping;
				}
			}
			// Eyes are reassigned only when exactly three components were found; otherwise the
			// eyes array is left as it was.
			if (lookAtCameras.Length==3){
				eyes=new LookAtTheCamera[0];
				for (int i=0;i<lookAtCameras.Length;i++){
					if (lookAtCameras[i]!=neck){
						eyes=eyes.Concat(new LookAtTheCamera[]{lookAtCameras[i]}).ToArray();
					}
				}
			}
			if (eyes.Length==2 && characterCamera){
				// The anaglyph eye distance is half the distance between the two eyes, and the
				// focal distance is the distance from the camera to its target.
				characterCamera.anaglyphSettings.eyeDistance=Vector3.Distance(eyes[0].transform.position,eyes[1].transform.position)/2f;
				characterCamera.anaglyphSettings.focalPointDistance=Vector3.Distance(characterCamera.transform.position,characterCamera.target.transform.position);
				GameObject newObj;
				lookAtEyeBaseObject=new GameObject();
				lookAtEyeBaseObject.name="eyeBaseObject";
				lookAtEyeBaseObject.transform.position=Vector3.Lerp(eyes[0].transform.position,eyes[1].transform.position,0.5f);

				// Each eye gets its own target object at its current position, parented to the eye
				// base, so the eye aims at a point that moves with the helper hierarchy.
				for (int i=0;i<lookAtCameras.Length;i++){
					if (lookAtCameras[i]!=neck){
						newObj=new GameObject();
						newObj.name=lookAtCameras[i].name+"_obj";
						newObj.transform.parent=lookAtEyeBaseObject.transform;
						newObj.transform.position=lookAtCameras[i].transform.position;
						lookAtCameras[i].targetCam=newObj;
						lookAtCameras[i].lookAtObject=true;
						originalLookAtObject[i]=newObj;
					}
				}
				lookAtBaseObject=new GameObject();
				lookAtRootObject=new GameObject();
				neck.targetCam=lookAtRootObject;
				neck.lookAtObject=true;
				lookAtBaseObject.name="baseObject";
				lookAtRootObject.name="rootObject";
				if (neck) lookAtRootObject.transform.position=neck.transform.position;				
				lookAtRootObject.transform.parent=lookAtEyeBaseObject.transform;
				// Keeps only the neck's height offset from the eye base: with local x and z
				// zeroed, the root sits straight above or below the eye base.
				Vector3 rootLocalPosition=lookAtRootObject.transform.localPosition;
				rootLocalPosition.x=0;
				rootLocalPosition.z=0;
				lookAtRootObject.transform.localPosition=rootLocalPosition;
				// The final hierarchy is characterCamera, then baseObject, rootObject,
				// eyeBaseObject and the eye targets. The eye base is first placed at the camera
				// origin, so the local position recorded afterwards is its offset from the root.
				lookAtEyeBaseObject.transform.parent=characterCamera.transform;
				lookAtEyeBaseObject.transform.localPosition=Vector3.zero;				
				lookAtBaseObject.transform.parent=characterCamera.transform;
				lookAtBaseObject.transform.localPosition=Vector3.zero;
				lookAtBaseObject.transform.localRotation=Quaternion.identity;
				lookAtRootObject.transform.parent=lookAtBaseObject.transform;
				lookAtEyeBaseObject.transform.parent=lookAtRootObject.transform;
				originalEyeBaseObjectPosition=lookAtEyeBaseObject.transform.localPosition;
			}
			// Re-read after the eye and neck targets were replaced, so originalLookAtObject holds
			// the helper objects rather than the scene's earlier targets.
			originalLookAtObject=new GameObject[0];
			foreach (LookAtTheCamera _lookAtCamera in _lookAtCameras) originalLookAtObject=originalLookAtObject.Concat(new GameObject[]{_lookAtCamera.targetCam}).ToArray();
			if (characterCamera) originalCharacterCameraPosition=CreateOriginalCameraTransform(characterCamera);
		}
	}
	public override GameObject CreateOriginalCameraTransform(kCameraControl characterCamera){
		GameObject newObj;
		// Built only on first use; later calls return the stored object. A scene object with the
		// same name is reused if one exists, and the camera's parent, position and rotation are
		// copied, recording the camera's pose at setup.
		if (!originalCharacterCameraPosition){
			string name="originalCharacterCameraPosition_"+characterCamera.name;
			GameObject _originalCharacterCameraPosition=GameObject.Find(name);
			if (!_originalCharacterCameraPosition) _originalCharacterCameraPosition=new GameObject(name);
			_originalCharacterCameraPosition.transform.parent=characterCamera.transform.parent;
			_originalCharacterCameraPosition.transform.position=characterCamera.transform.position;
			_originalCharacterCameraPosition.transform.rotation=characterCamera.transform.rotation;
			newObj=_originalCharacterCameraPosition;
		}
		else newObj=originalCharacterCameraPosition;
		return newObj;
	}
	public override void Initialize () {
		base.Initialize();
		
		// Requires logic to be a LogicQuiz: with any other type the as-cast yields null and
		// reading windowQuiz throws.
		windowQuiz=(logic as LogicQuiz).windowQuiz;
	}
	public override void PrepareFeedback(){
		base.PrepareFeedback();
		if (windowQuiz) windowQuiz.SetButtonState(QuizButtonState.Waiting);
		// With resetCamera set, switches to the character camera unless it is already current or a
		// running transition already heads to it. CameraLinkManager is used when present;
		// otherwise k.cameraManager.Match.
		if (resetCamera && k.cameraManager.GetCurrentCamera()!=characterCamera){
			if (k.cameraManager.GetCurrentTransition()!=null){
				if (k.cameraManager.GetCurrentTransition().toCamera!=characterCamera){
					if (cameraLinkManager) cameraLinkManager.SwitchCamera(characterCamera.name);
						else k.cameraManager.Match(characterCamera.name);
				}
			}
			else if (cameraLinkManager) cameraLinkManager.SwitchCamera(characterCamera.name);
				else k.cameraManager.Match(characterCamera.name);
		}

	}
	public override void ResetFeedback(){
		base.ResetFeedback();
	}
	/// <summary>
	/// Finishes on its first step; DoAnimation starts the clip and sound, and DoIdleAnimation ends
	/// the feedback later.
	/// </summary>
	public override IEnumerator DoFeedbackRight(){
		if (windowQuiz) windowQuiz.SetButtonState(QuizButtonState.Correct);
		DoAnimation(QuizRating.Right);
		yield break;
	}
	public override IEnumerator DoFeedbackWrong(){
		if (windowQuiz) windowQuiz.SetButtonState(QuizButtonState.Wrong);
		DoAnimation(QuizRating.Wrong);
		yield break;
	}
	public override void EndFeedback(){
		base.EndFeedback();
		// Moves the button to Next only from Correct or Wrong, so a feedback that ends while
		// Waiting leaves the button unchanged.
		if (windowQuiz && (windowQuiz.GetButtonState()==QuizButtonState.Correct 
		|| windowQuiz.GetButtonState()==QuizButtonState.Wrong))
			windowQuiz.SetButtonState(QuizButtonState.Next);
	}
	public override void StartFeedback(QuizRating rating){
		// Before initialization the feedback ends at once. Ratings other than Right and Wrong
		// start no coroutine but still mark the feedback active.
		if (initialized){
			if (rating== QuizRating.Right) StartCoroutine(DoFeedbackRight());
			else if (rating== QuizRating.Wrong) StartCoroutine(DoFeedbackWrong());
			isActive=true;
		}
		else EndFeedback();
	}
	public override void Update () {
		kCameraControl currentCamera=k.cameraManager.GetCurrentCamera();
		if (logic && logic.IsActive() && lookAtCameras!=null && originalLookAtDamping!=null && originalLookAtObject!=null){
			// The correction is added to the recorded setup position every frame rather than
			// accumulated, so changing eyeHeightCorrection takes effect at once.
			if (lookAtEyeBaseObject) lookAtEyeBaseObject.transform.localPosition=(originalEyeBaseObjectPosition+Vector3.up*eyeHeightCorrection);
			if (slowLook){
				// The lerp factor is Time.deltaTime*0.1; at 60 fps that closes about 0.17% of the
				// remaining gap per frame, so dampings come back slowly.
				for (int i=0;i<lookAtCameras.Length;i++) lookAtCameras[i].damping=Mathf.Lerp(lookAtCameras[i].damping,originalLookAtDamping[i],Time.deltaTime*0.1f);
			}
			if (neck && lookAtCameras.Length>1){
				Vector3 targetPosition=neck.targetCam.transform.position-neck.transform.position;
				float targetAngle=Vector3.Angle(neckForward, targetPosition);
				Debug.DrawLine(neck.transform.position,neck.transform.position+(neckForward*100));
				float lookRotationY=Quaternion.LookRotation(neckForward).eulerAngles.y;
				float lookTargetY=Quaternion.LookRotation(targetPosition).eulerAngles.y;
				// The yaw and pitch differences are wrapped, so an angle near 0 and one near 360
				// give the short angle between them.
				float neckAngleY=Mathf.Abs(Mathf.DeltaAngle(lookRotationY,lookTargetY));
				float lookRotationX=Quaternion.LookRotation(neckForward).eulerAngles.x;
				float lookTargetX=Quaternion.LookRotation(targetPosition).eulerAngles.x;
				float neckAngleX=Mathf.Abs(Mathf.DeltaAngle(lookRotationX,lookTargetX));
				// Example: if the camera last moved at t=10.00, it counts as stopped from just
				// after t=10.15.
				cameraMoving=true;
				if (currentCamera.transform.position!=lastCurrentCameraPosition){
					lastMovementMoment=Time.time;
					lastCurrentCameraPosition=currentCamera.transform.position;
				}
				if (Time.time>lastMovementMoment+movementMomentWaitTime) cameraMoving=false;
				
				if (currentCamera.IsFlying()){
					// When a flying camera comes within 60 degrees of the original camera
					// direction, seen from the neck, the base moves under the current camera.
					// Dampings drop to a sixth (3 becomes 0.5) so the head catches up quickly, and
					// slowLook then eases them back.
					if (startSlowLook && Vector3.Angle(originalCharacterCameraPosition.transform.position-neck.transform.position,currentCamera.transform.position-neck.transform.position)<60){
						MoveBaseUnderParent(currentCamera.transform);
						for (int i=0;i<lookAtCameras.Length;i++) lookAtCameras[i].damping=originalLookAtDamping[i]/6;
						slowLook=true;
						startSlowLook=false;
						eyesEnabled=true;
					}
					if (slowLook 
					&& Vector3.Angle(originalCharacterCameraPosition.transform.position-neck.transform.position,currentCamera.transform.position-neck.transform.position)>=60){
						slowLook=false;
						startSlowLook=true;
						eyesEnabled=false;
					}
					// Eyes follow only while the target lies within maxVerticalEyeAngle in pitch
					// and maxHorizontalEyeAngle in yaw. This test decides eyesEnabled and
					// overrides the values set just above.
					if (neckAngleX>maxVerticalEyeAngle || neckAngleY>maxHorizontalEyeAngle) eyesEnabled=false;
					else eyesEnabled=true;
					neckEnabled=true;
				}
				else {
					// When the camera is not flying and the target is within minEyeAngle of
					// neckForward, the neck is switched off and its damping zeroed.
					if (targetAngle < minEyeAngle){
						neckEnabled=false;
						neck.damping=0;
					}
					// Turns the neck back on once the target leaves the eye range; for example, a
					// 30 degree yaw difference exceeds the default 24.
					if (neckAngleX>maxVerticalEyeAngle || neckAngleY>maxHorizontalEyeAngle){
						if (!neck.enabled) neckEnabled=true;
					}
					// neck.enabled still holds last frame's SetNeckEnabled value, not this frame's
					// neckEnabled. While it is on, the reference forward follows the neck and the
					// damping eases back toward neckDamping.
					if (neck.enabled){
						neckForward=neck.transform.forward;
						neck.damping=Mathf.Lerp(neck.damping,neckDamping,Time.deltaTime);
					}
				}
				// A camera at rest always turns the neck back on and starts the slow easing of
				// dampings.
				if (!cameraMoving) {
					slowLook=true;
					neckEnabled=true;
				}
				SetNeckEnabled(neckEnabled);
				SetEyesEnabled(eyesEnabled);
			}
		}
	}
	/// <summary>
	/// Puts the base at the new parent's origin and orientation; it does nothing until SetupLookAt
	/// has built the helpers.
	/// </summary>
	public override void MoveBaseUnderParent(Transform t){
		if (lookAtEyeBaseObject){
			lookAtBaseObject.transform.parent=t;
			lookAtBaseObject.transform.localPosition=Vector3.zero;
			lookAtBaseObject.transform.localRotation=Quaternion.identity;
		}
	}
	public override LookAtTheCamera GetNeck(){
		return neck;
	}
	public override LookAtTheCamera[] GetEyes(){
		return eyes;
	}
	public override GameObject GetRootObject(){
		return lookAtRootObject;
	}
	public override GameObject GetEyeBaseObject(){
		return lookAtEyeBaseObject;
	}
	/// <summary>
	/// Restores every damping, moves the base back under characterCamera, clears both slow-look
	/// flags and enables the neck; with no look-at components it does nothing.
	/// </summary>
	public override void ResetLookAt(){
		for (int i=0;i<lookAtCameras.Length;i++){
			MoveBaseUnderParent(characterCamera.transform);
			lookAtCameras[i].damping=originalLookAtDamping[i];
			slowLook=false;
			startSlowLook=false;
			SetNeckEnabled(true);
		}
	}
	public override void ResetAnimations(){
		animatingObject.CrossFade(defaultClip.name, 0.5f);
		// Stops a pending return to idle, so that DoIdleAnimation does not later crossfade or call
		// EndFeedback.
		StopCoroutine("DoIdleAnimation");
		ResetLookAt();
	}
	public override void InitAnimation(){
		if (animatingObject && animatingObject.GetComponent<Animation>()) {
			animatingObject.clip = defaultClip;
			animatingObject.GetComponent<Animation>().Play();
		}
	}
	public override void DoAnimation(QuizRating rating){
		// Example: with current 9 and maxQuestion 10, a Right answer plays the perfect clip when
		// scoreRight equals 10; a Wrong answer plays the very-bad clip when scoreWrong equals 10.
		int scoreCurrent=logic.logicControl.scores.current;
		int scoreMax=logic.logicControl.scores.maxQuestion;
		float scoreRight=logic.logicControl.scores.scoreRight;
		float scoreWrong=logic.logicControl.scores.scoreWrong;

		Animation animation=animatingObject;
		AnimationClip rClip=rightClip;
		AnimationClip wClip=wrongClip;
		AnimationClip dClip=defaultClip;
		AnimationClip perClip=perfectClip;
		AnimationClip vbClip=verybadClip;
		// Missing perfect and very-bad clips fall back to the right and wrong clips, so only the
		// Animation and the first three clips are required.
		if (!perClip) perClip=rClip;
		if (!vbClip) vbClip=wClip;
		// If the Animation or any required clip is missing, no reaction plays and the feedback
		// ends at once.
		if (animation 
			&& rClip 
			&& wClip 
			&& dClip
			&& perClip
			&& vbClip
		){
			if (rating == QuizRating.Right){
				if (scoreCurrent==scoreMax-1 && scoreRight==scoreMax){
					animation.clip=perClip;
					animation.CrossFade(perClip.name, 0.5f);
					// Started by name so ResetAnimations can stop it by name; it waits for the
					// clip's length before returning to the default clip.
					StartCoroutine("DoIdleAnimation", perClip.length);
				}
				else {
					animation.clip=rClip;
					animation.CrossFade(rClip.name, 0.5f);
					StartCoroutine("DoIdleAnimation", rClip.length);
				}
				// Stops the other sound so the right and wrong sounds never overlap.
				if (rightSound) rightSound.Play();
				if (wrongSound) wrongSound.Stop();
			}
			else {
				if (scoreCurrent==scoreMax-1 && scoreWrong==scoreMax){
					animation.clip=vbClip;
					animation.CrossFade(vbClip.name, 0.5f);
					StartCoroutine("DoIdleAnimation", vbClip.length);
				}
				else {
					animation.clip=wClip;
					animation.CrossFade(wClip.name, 0.5f);
					StartCoroutine("DoIdleAnimation", wClip.length);
				}
				if (wrongSound) wrongSound.Play();
				if (rightSound) rightSound.Stop();
			}
		}
		else EndFeedback();
		SetNeckEnabled(true);
	}
	public override void SetNeckEnabled(bool neckEnabled){
		if (neck) neck.enabled=neckEnabled;
	}
	public override void SetEyesEnabled(bool eyesEnabled){
		for (int i=0;i<eyes.Length;i++) eyes[i].enabled=eyesEnabled;
	}
	/// <summary>
	/// Waits the given seconds, then crossfades to the default clip and waits out the 0.5 s blend
	/// before EndFeedback. Without a default clip, the feedback ends right after the first wait.
	/// </summary>
	public override IEnumerator DoIdleAnimation(float seconds){
		yield return new WaitForSeconds(seconds);
		if (animatingObject && defaultClip){
			animatingObject.CrossFade(defaultClip.name, 0.5f);
			animatingObject.clip=defaultClip;
			yield return new WaitForSeconds(0.5f);
		}
		EndFeedback();
	}
	public override void OnBeforeCameraChange(object[] _params){
		// _params holds the source camera at index 0 and the destination at index 1; cameras are
		// compared by name.
		kCameraControl fromCamera=(kCameraControl)_params[0];
		kCameraControl toCamera=(kCameraControl)_params[1];
		if (logic && logic.IsActive() && characterCamera){
			// Moving to the character camera arms startSlowLook; moving elsewhere parks the base
			// at the recorded original camera pose.
			if (toCamera.name==characterCamera.name){
				startSlowLook=true;
				slowLook=false;
				SetNeckEnabled(true);
				SetEyesEnabled(true);
			}
			else {
				startSlowLook=false;
				slowLook=false;
				SetNeckEnabled(true);
				SetEyesEnabled(true);
				MoveBaseUnderParent(originalCharacterCameraPosition.transform);
			}
		}
	}
	public override void OnCameraChanged(object[] _params){
		kCameraControl fromCamera=(kCameraControl)_params[0];
		kCameraControl toCamera=(kCameraControl)_params[1];
		// ResetLookAt runs first and restores dampings. Unlike OnBeforeCameraChange, this handler
		// acts even when logic is inactive.
		ResetLookAt();
		if (characterCamera){
			if (toCamera.name==characterCamera.name){
				startSlowLook=false;
				slowLook=false;
				MoveBaseUnderParent(characterCamera.transform);
			}
			else {
				startSlowLook=false;
				slowLook=false;
				SetNeckEnabled(true);
				SetEyesEnabled(true);
				MoveBaseUnderParent(originalCharacterCameraPosition.transform);
			}
		}
		// The non-flying branch of Update never sets eyesEnabled, so this value holds until a
		// flying camera changes it.
		eyesEnabled=true;
	}
}
