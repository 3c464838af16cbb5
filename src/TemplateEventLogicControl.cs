/*
 * Drives a LogicControl found in the scene from a template event, with the action type choosing
 * the call. Awake finds the controller once and caches it. StartEventSpecific makes the call
 * between RegisterEventStart and RegisterEventEnd. A reference action looks its Logic up in the
 * controller's logics array and appends it if absent. SetName labels the object from the action
 * type and its parameter.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
[ExecuteInEditMode]
public class TemplateEventLogicControl : TemplateEvent
{
	public TemplateEventLogicActionType actionType = TemplateEventLogicActionType.None;
	public int logicIndex;
	public string gameQueue;
	public Logic logicReference;
	public WindowQuiz windowQuiz;
	
	LogicControl logicControl;
	
	public TemplateEventLogicControl() : base()
	{
		gameQueue = string.Empty;
	}
	
	public override void Awake()
	{
		base.Awake();
		
		SetName();
		// If the scene has no LogicControl, this stays null and StartEventSpecific only registers
		// the start and the end.
		logicControl = (LogicControl)FindObjectOfType(typeof(LogicControl));
		color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
	
	public virtual LogicControl GetLogicControl()
	{
		return logicControl;
	}
	
	public override void SetName()
	{	
		gameObject.name = "[LOGIC] " + id;
		gameObject.name = gameObject.name + " ";
		
		// Any other action type, None included, leaves the name as "[LOGIC] id " with a trailing
		// space. A reference action with no reference set gets no suffix either.
		if(actionType == TemplateEventLogicActionType.StartQueue) gameObject.name = gameObject.name + "Start Queue";
		else if(actionType == TemplateEventLogicActionType.ExitLogic) gameObject.name = gameObject.name + "Exit Logic";
		else if(actionType == TemplateEventLogicActionType.StartLogicByIndex) gameObject.name = gameObject.name + "Start Logic ( " + logicIndex + " )";
		else if(actionType == TemplateEventLogicActionType.StartSpecificQueue) gameObject.name = gameObject.name + "Start Queue ( " + gameQueue + " )";
		else if(actionType == TemplateEventLogicActionType.StartLogicByReference && logicReference) gameObject.name = gameObject.name + "Start Logic ( " + logicReference.name + " )";
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	public override void StartEvent(object[] _params)
	{
		base.StartEvent(_params);
	}
	
	public override void StartEventSpecific(object[] _params)
	{
		RegisterEventStart();
		
		if(logicControl)
		{
			if(actionType == TemplateEventLogicActionType.StartQueue) logicControl.DoStartQueue();
			else if(actionType == TemplateEventLogicActionType.ExitLogic) logicControl.DoEndLogic();
			else if(actionType == TemplateEventLogicActionType.StartLogicByIndex) logicControl.DoStartLogicByIndex(logicIndex);
			else if(actionType == TemplateEventLogicActionType.StartSpecificQueue)
			{
				// The queue name is written into the controller before DoStartQueue. The quiz
				// window is written only when one is set, so otherwise the controller keeps the
				// one it already had.
				logicControl.gameQueue = gameQueue;
				if(windowQuiz) logicControl.windowQuiz = windowQuiz;
				logicControl.DoStartQueue();
			}
			else if(actionType == TemplateEventLogicActionType.StartLogicByReference)
			{
				int i = 0;
				bool gotReference = false;
				
				// Matching is by reference, and the first match wins. For example, a reference
				// held at logics[2] calls DoStartLogicByIndex(2).
				for(i = 0; i < logicControl.logics.Length; i++)
				{
					if(logicControl.logics[i] == logicReference)
					{
						logicControl.DoStartLogicByIndex(i);
						gotReference = true;
						break;
					}
				}
				
				if(!gotReference)
				{
					// When the reference is not found, it is appended and the controller's Awake
					// and Start run again. Then the new last index is started, so with three
					// logics already present, index 3 starts.
					logicControl.logics = logicControl.logics.Add(logicReference);
					logicControl.Awake();
					logicControl.Start();
					logicControl.DoStartLogicByIndex(logicControl.logics.Length-1);
				}
			}
			
		}
		
		RegisterEventEnd();
	}
	
	public override void Main ()
	{
		
	}
}
