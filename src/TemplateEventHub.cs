/*
 * Template event with no work of its own: starting it registers its start and end at once, and its
 * name shows only its id.
 */
using UnityEngine;
using UnityEditor;
using System;

[Serializable]
[ExecuteInEditMode]
public class TemplateEventHub : TemplateEvent
{
  public TemplateEventHub() {}
  
  public override void Awake() {
    base.Awake();
    color = new Color(162f/255f, 222f/255f, 0F, 0.5F);
  }
  
  public override void SetName()
  {   
    
    gameObject.name = "[Hub] ";
    gameObject.name += " " + id;    
    
    details = string.Empty;
  }
  
  public override void Start() { base.Start(); }
  
  public override void Update() { base.Update(); }
  public override void StartEvent()
  {
    base.StartEvent();
  }
  public override void StartEvent(object[] @params)
  {
    base.StartEvent(@params);
  }
  
  public override void StartEventSpecific(object[] @params)
  {       
    // Start and end are registered back to back with nothing run between them.
    RegisterEventStart();
    RegisterEventEnd();
  } 
  
	public override void Main() {}
}
