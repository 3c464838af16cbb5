/*
 * Event that, when started, writes one integer value into TemplateEventManager.globalStates at a
 * configured index. The manager is found once in Awake. SetName shows the index and value only
 * when the type is TemplateManager, but the write itself does not check the type.
 */
using System;
using UnityEngine;

[System.Serializable]

public class TemplateManagerGlobalState {
	/// <summary>
	/// A negative index or value makes StartEventSpecific skip the write.
	/// </summary>
	public int index;
	public int value;
}

[System.Serializable]
[ExecuteInEditMode]
public class TemplateEventSetGlobalState : TemplateEvent{
	public TemplateEventCaseGlobalStateType type = TemplateEventCaseGlobalStateType.None;
	public TemplateManagerGlobalState templateManagerGlobalState = new TemplateManagerGlobalState();
	private TemplateEventManager templateManager;

	public override void Awake(){
		base.Awake();
		templateManager = (TemplateEventManager)FindObjectOfType(typeof(TemplateEventManager));
		color = new Color( (85f/255f), (140f/255f), (140f/255f), 0.50f);
	}

	public override void SetName(){
		this.gameObject.name = "[SetGlobalState] ";
		if(type != TemplateEventCaseGlobalStateType.None) this.gameObject.name += "("+type+") ";
		this.gameObject.name += id;
		
		details = "";

		if(type == TemplateEventCaseGlobalStateType.TemplateManager){
			details += "|" + "  index: "+templateManagerGlobalState.index;
			details += "|" + "  value: "+templateManagerGlobalState.value;
		}
	}

	public override void Start(){
		base.Start();
	}

	public override void Update () {
		base.Update();
	}

	public override void StartEvent(){
		base.StartEvent();
	}
	
	public override void StartEvent(object[] @params){
		base.StartEvent(@params);
	}

	public override void StartEventSpecific(object[] @params){
		RegisterEventStart();

		// Only the lower bounds are checked here; an index must also fall within globalStates.
		if( templateManagerGlobalState.index > -1 && templateManagerGlobalState.value > -1) templateManager.globalStates[templateManagerGlobalState.index] = templateManagerGlobalState.value;
		RegisterEventEnd();
	}

	public override void Main(){

	}

}
