/*
 * Switches to cameraTo when started, provided the current camera matches cameraFrom (optionally
 * negated). It first waits until no other camera event launched earlier still holds a nonzero
 * launch timestamp. The switch goes through the edit-mode fast switch, a CameraLinkManager, or a
 * Match, in that priority. Each frame, progress comes from the active transition or, for a Match,
 * from the distance flown. Camera-change callbacks record the change method, mark the switch
 * Interrupted when another target is chosen, and end the event once cameraTo is reached.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class TemplateEventCamera : ProgressEvent {
	
	public bool negateCameraFromMatch;
	public Camera[] cameraFrom = new Camera[0];
	public Camera cameraTo;
	
	Camera[] lastCameraFrom = new Camera[0];
	Camera lastCameraTo;
	CameraLinkManager cameraLinkManager;
	Vector3 cameraFromOriginalPosition;
	Vector3 cameraToOriginalPosition;
	float flyDistance;
	CameraChangeMethod changeMethod;
	FlyingStruct flyingStruct;
	FadingStruct fadingStruct;
	/// <summary>
	/// Interrupted is set by ResetDelay or by a change toward another camera, and makes
	/// DoStartEventSpecific skip the switch. StartEvent resets the state to None.
	/// </summary>
	enum TemplateEventCameraSwitchState{None, Switching, Interrupted};
	TemplateEventCameraSwitchState switchState = TemplateEventCameraSwitchState.None;
	/// <summary>
	/// This list is gathered once in Awake, so camera events created later are never queued
	/// against.
	/// </summary>
	TemplateEventCamera[] allTemplateEventCameras = new TemplateEventCamera[0];
	TemplateEventCamera[] queueTemplateEventCameras = new TemplateEventCamera[0];
	bool waitForTemplateEventCameraQueue;
	bool skipSwitchToIdenticalPosition = true;
	/// <summary>
	/// Set instead of ending immediately, so the end is registered on the next Update.
	/// </summary>
	bool registerEventEnd;
	
	public override void Awake (){
		base.Awake();
		color = Color.white;
		allTemplateEventCameras = (TemplateEventCamera[])FindObjectsOfType(typeof(TemplateEventCamera));
	}
	
	public override void SetName(){
		int i = 0;
		
		gameObject.name = "[Camera] ";
		if (id != string.Empty) gameObject.name += " " + id + " ";
		
		if (cameraFrom.Length > 0){
			if (negateCameraFromMatch) gameObject.name += "! ";
			for (i=0; i<cameraFrom.Length; i++) if (cameraFrom[i]){
				gameObject.name += cameraFrom[i].name;
				if (i < cameraFrom.Length-1) gameObject.name += " ";
			}
		}
		
		if (cameraTo) gameObject.name += " -> " + cameraTo.name;
	}
	
	public override void Start (){ 
		base.Start();
		
		if (!cameraLinkManager) cameraLinkManager = (CameraLinkManager)FindObjectOfType(typeof(CameraLinkManager));
	}
	
	public override void Update (){ 
		base.Update();
		
		// check progress
		if (isActive && switchState == TemplateEventCameraSwitchState.Switching){
			TransitionStruct transition = k.cameraManager.GetCurrentTransition();
			if (transition != null) progress = transition.smoothTime;
			else if (changeMethod == CameraChangeMethod.Match){
				float dist = Vector3.Distance(cameraFromOriginalPosition, k.cameraManager.GetCurrentCamera().transform.position);
				// For a Match, progress is the share of the flight covered: with a flyDistance of
				// 10 and the camera 4 units from its start, progress is 0.4.
				progress = dist / flyDistance;
			}
		}
		else progress = 0;
		
		// check if TemplateEventCameras queue ended
		if (waitForTemplateEventCameraQueue){
			float maxTimeOfLaunch = 0;
			// Only queued events whose timestamps are still earlier than this one's count. A
			// timestamp reset to 0 adds nothing, because Max(0, 0) stays 0. For example, with own
			// 5 and a queue of [3, 0], the max is 3, so waiting continues until that 3 is reset.
			for (int i=0; i<queueTemplateEventCameras.Length; i++) if (queueTemplateEventCameras[i].GetEventLaunchTimeStamp() < GetEventLaunchTimeStamp()) maxTimeOfLaunch = Mathf.Max(maxTimeOfLaunch, queueTemplateEventCameras[i].GetEventLaunchTimeStamp());
			
			if (maxTimeOfLaunch == 0){
				waitForTemplateEventCameraQueue = false;
				DoStartEventSpecific();
			}
		}
		
		if (registerEventEnd){
			registerEventEnd = false;
			RegisterEventEnd();
		}
	}
	
	public override void ClearBrokenLinks (){
		base.ClearBrokenLinks();
		
		int i = 0;
		
		Camera[] valids = new Camera[0];
		// Rebuilds cameraFrom one element at a time, keeping only the entries that still exist.
		for (i=0; i<cameraFrom.Length; i++) 
			if (cameraFrom[i]) valids = (Camera[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Camera), valids, new Camera[]{cameraFrom[i]});
			
		cameraFrom = valids;
	}
	
	public override void SwitchCamera (){
		// The state is cleared first, so with no cameraTo the event ends at once and is never
		// marked Switching.
		switchState = TemplateEventCameraSwitchState.None;
		isActive = false;

		if (cameraTo){
			switchState = TemplateEventCameraSwitchState.Switching;
			isActive = true;
			
			if (templateEventManager && templateEventManager.editMode.enabled && templateEventManager.editMode.fastCameraSwitch) k.cameraManager.Switch(cameraTo.name);
			else if (cameraLinkManager) cameraLinkManager.SwitchCamera(cameraTo.name);
			else k.cameraManager.Match(cameraTo.name);
		}
		else {
			RegisterEventEnd();
		}
	}
	
	public override void ResetDelay (){
		base.ResetDelay();
		switchState = TemplateEventCameraSwitchState.Interrupted;
	}
	
	public override void StartEvent (object[] parameters){
		// Cleared before the base start, so an earlier interruption does not block this new start.
		switchState = TemplateEventCameraSwitchState.None;
		base.StartEvent(parameters);
	}
	
	public override void StartEventSpecific (object[] parameters){
		int i = 0;
		
		bool valid = false;
		// An empty cameraFrom matches any camera, and negation is not applied to it.
		if (cameraFrom.Length == 0) valid = true;
		else {
			for (i=0; i<cameraFrom.Length; i++) if (k.cameraManager.GetCurrentCamera().GetComponent<Camera>() == cameraFrom[i]){
				valid = true;
				break;
			}
			if (negateCameraFromMatch) valid = !valid;
		}
		
		// A failed match only resets the launch timestamp, so other queued camera events stop
		// waiting on this one.
		if (valid){
			GetQueue();
			if (!waitForTemplateEventCameraQueue) DoStartEventSpecific();
		}
		else ResetEventLaunchTimeStamp();
	}
	
	public override void DoStartEventSpecific (){
		if (switchState != TemplateEventCameraSwitchState.Interrupted){
			RegisterEventStart();
			
			bool isSameCameraCurrentAndTemplateEvent = skipSwitchToIdenticalPosition;
			bool isPositionSameAsCamera = skipSwitchToIdenticalPosition;
			kCameraControl cameraCurrent = null;
			
			// When cameraTo is null, cameraCurrent stays null. The skip test then fails, and
			// SwitchCamera ends the event.
			if (cameraTo != null){
				TransitionStruct transition = k.cameraManager.GetCurrentTransition();
				if (transition != null) cameraCurrent = transition.toCamera;
				else cameraCurrent = k.cameraManager.GetCurrentCamera();
				
				isSameCameraCurrentAndTemplateEvent = cameraCurrent.gameObject == cameraTo.gameObject;
				// Compares the current camera's original transform with cameraTo, not the
				// transition target's.
				isPositionSameAsCamera = Vector3.Distance(k.cameraManager.GetCurrentCamera().GetOriginals().cameraTransform.position, cameraTo.transform.position) < 0.001f;
			}
			
			// Avoid glitch switchCamera when skipSwitchToIdenticalPosition: Camera doesn't move but I can't find the reason.
			if (cameraCurrent as kCameraOrbit != null && isSameCameraCurrentAndTemplateEvent != false && isPositionSameAsCamera != false && cameraLinkManager && cameraLinkManager.IsCameraMatching(cameraCurrent.GetComponent<Camera>(), cameraTo.GetComponent<Camera>())) registerEventEnd = true;
			else SwitchCamera();
		}
		else ResetEventLaunchTimeStamp();
	}
	
	public override void GetQueue (){
		waitForTemplateEventCameraQueue = false;
		int i = 0;
		
		queueTemplateEventCameras = new TemplateEventCamera[0];
		for (i=0;i<allTemplateEventCameras.Length; i++){
			// A timestamp above 0 marks a launched event. The strict less-than excludes this event
			// itself and any event launched later.
			if (allTemplateEventCameras[i].GetEventLaunchTimeStamp() > 0 && allTemplateEventCameras[i].GetEventLaunchTimeStamp() < GetEventLaunchTimeStamp()){
				queueTemplateEventCameras = (TemplateEventCamera[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TemplateEventCamera), queueTemplateEventCameras, new TemplateEventCamera[]{allTemplateEventCameras[i]});
				Debug.Log("["+GetEventLaunchTimeStamp()+"] " + gameObject.name + " in queue :" + allTemplateEventCameras[i].name + " ["+allTemplateEventCameras[i].GetEventLaunchTimeStamp()+"]");
			}
		}
		if (queueTemplateEventCameras.Length > 0) waitForTemplateEventCameraQueue = true;
	}
	
	public override void RegisterEventEnd (){
		base.RegisterEventEnd();
		GetQueue();
	}
	
	public override void OnCameraFadingIn (object[] parameters){
		if (cameraTo){
			kCameraControl cameraFrom = (kCameraControl)parameters[0];
			kCameraControl cameraTo = (kCameraControl)parameters[1];
			if (cameraTo.name != this.cameraTo.name) switchState = TemplateEventCameraSwitchState.Interrupted;
			else if (changeMethod == CameraChangeMethod.Switch) progress = 0.5f;
		}
	}
	
	public override void OnBeforeCameraChange (object[] parameters){
		if (cameraTo){
			// The callback parameters are ordered as from, to, change method, flying data and
			// fading data.
			changeMethod = (CameraChangeMethod)parameters[2];
			flyingStruct = (FlyingStruct)parameters[3];
			fadingStruct = (FadingStruct)parameters[4];
			
			kCameraControl cameraFrom = (kCameraControl)parameters[0];
			kCameraControl cameraTo = (kCameraControl)parameters[1];
			
			if (switchState == TemplateEventCameraSwitchState.Switching){
				if (cameraTo.name != this.cameraTo.name) switchState = TemplateEventCameraSwitchState.Interrupted;
				else {
					cameraFromOriginalPosition = k.cameraManager.GetCurrentCamera().transform.position;
					kCameraControl originals = (kCameraControl)this.cameraTo.GetComponent(typeof(kCameraControl));
					if (originals) cameraToOriginalPosition = originals.GetOriginals().cameraTransform.position;
					else cameraToOriginalPosition = this.cameraTo.transform.position;
					// Stores the flight start and the total distance that Update divides by for
					// Match progress. It uses cameraTo's kCameraControl originals when that
					// component exists.
					flyDistance = Vector3.Distance(cameraFromOriginalPosition, cameraToOriginalPosition);
				}
			}
			progress = 0;
		}
	}
	
	public override void OnCameraChanged (object[] parameters){
		if (cameraTo){
			kCameraControl cameraFrom = (kCameraControl)parameters[0];
			kCameraControl cameraTo = (kCameraControl)parameters[1];
			
			// Targets are matched by name, not by reference. A Switch completes by jumping
			// progress straight to 1.
			if (switchState == TemplateEventCameraSwitchState.Switching && this.cameraTo && this.cameraTo.name == cameraTo.name){
				RegisterEventEnd();
				if (changeMethod == CameraChangeMethod.Switch) progress = 1;
			}
		}
	}
	
	public override void Main () {}
}
