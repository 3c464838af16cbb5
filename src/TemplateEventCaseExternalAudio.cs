/*
 * Starts the available or unavailable events, depending on whether every listed ExternalAudio is
 * loaded or has a download entry in kExternal.files with progress above 0. An empty list counts as
 * available. StartEventSpecific evaluates once, while with updateCase set, Update rechecks each
 * play-mode frame and fires only when the result flips.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class TemplateEventCaseExternalAudio : TemplateEvent {
	public bool updateCase;
	public ExternalAudio[] externalAudio = new ExternalAudio[0];
	public TemplateEvent[] available = new TemplateEvent[0];
	public TemplateEvent[] unavailable = new TemplateEvent[0];

	/// <summary>
	/// Starts false, so the first per-frame check fires the available events if everything is
	/// ready, and fires nothing if it is not.
	/// </summary>
	bool lastExternalAudioAvailable;
	
	public override void Awake (){
		base.Awake();
		color = new Color(1f, 0.7058824f, 0.47058824f, 0.5f);
	}
	
	public override void SetName (){
		gameObject.name = "[Case ExternalAudio] ";
		if (id != string.Empty) gameObject.name += " " + id;
		details = string.Empty;
	}
	
	public override void Start () {
		base.Start();
	}
	
	public override void SetLabel (){
		base.SetLabel();
		SetButtonsLabel();
	}
	
	public override void SetButtonsLabel (){
		if (gizmoLabel){
			float height = 0;
			height = 2 * gizmoLabel.pixelSize * gizmoLabel.charY * -1;
			gizmoLabel.SetLabel(gameObject, "available", color, transform.rotation * new Vector3(0, 0, height));
			height = 3 * gizmoLabel.pixelSize * gizmoLabel.charY * -1;
			gizmoLabel.SetLabel(gameObject, "unavailable", color, transform.rotation * new Vector3(0, 0, height));
		}
	}
	
	public override void Update (){
		base.Update();
		
		if (Application.isPlaying == true){
			if (updateCase) UpdateExternalAudioAvailability();
		}
	}
	
	public override void UpdateExternalAudioAvailability (){
		int i = 0;
		bool isAllExternalAudioAvailable = AllExternalAudioAvailable();
		if (isAllExternalAudioAvailable != lastExternalAudioAvailable){
			if (isAllExternalAudioAvailable){
				for (i=0; i<available.Length; i++) available[i].StartEvent(null);
			}
			else {
				for (i=0; i<unavailable.Length; i++) unavailable[i].StartEvent(null);
			}
			lastExternalAudioAvailable = isAllExternalAudioAvailable;
		}
	}
	
	public override bool AllExternalAudioAvailable (){
		int i = 0;
		bool isAllExternalAudioAvailable = true;
		for (i=0; i<externalAudio.Length; i++){
			string url = externalAudio[i].GetURL();
			// An audio counts as available when it is loaded, or when its URL has a download entry
			// whose progress has started. The scan stops at the first one that is unavailable.
			if (externalAudio[i].IsLoaded() == false && (kExternal.files.ContainsKey(url) == false || kExternal.files[url].www == null || kExternal.files[url].www.progress <= 0)){
				isAllExternalAudioAvailable = false;
				break;
			}
		}
		return isAllExternalAudioAvailable;
	}
	
	public override void StartEventSpecific (object[] parameters){
		if (AllExternalAudioAvailable()) DoStartLinkedEvents(available);
		else DoStartLinkedEvents(unavailable);
	}
	
	public override void Main () {}
}
