/*
 * Template event that, when started, writes its game object's name and its text to the Unity
 * console as a warning, between its own start and end registration.
 */
using UnityEngine;
using UnityEditor;
using System;

[Serializable]
[ExecuteInEditMode]
public class TemplateEventDebug : TemplateEvent
{
  public TemplateEventDebug() => text = string.Empty;
  
  public string text;
  
  public override void Awake() {
    base.Awake();
    color = new Color(1F, 0F, 1F, 0.5F);
  }
  
  public override void SetName()
  {    
    gameObject.name = "[Debug] ";
    gameObject.name += " " + id;    
    
    details = string.Empty;
    // The text is appended after a separator only when it is not empty.
    if (text != string.Empty) details += "|  " + text;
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
   RegisterEventStart();        
   Debug.LogWarning(gameObject.name + " " + text);        
   RegisterEventEnd();
  } 
  
	public override void Main() {}
}
