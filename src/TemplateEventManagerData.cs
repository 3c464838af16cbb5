/*
 * Plain data types used by the template event manager: launch-time records, edit-mode settings,
 * queued actions that start their event once no camera transition runs, and auto-start entries.
 * Constructors set the defaults the manager relies on, such as -1 for no edit-mode start button,
 * and Single at OnReady for an auto-start entry.
 */
using UnityEngine;
using UnityEditor;
using System;

[Serializable]
public class EventLaunchTimeStampData 
{
  public EventLaunchTimeStampData(float eventLaunchTimeStamp, TemplateEvent templateEvent) {
    this.eventLaunchTimeStamp = eventLaunchTimeStamp;
    this.templateEvent = templateEvent;
  }
  public float eventLaunchTimeStamp;
  public TemplateEvent templateEvent;
}

[Serializable]
public class TemplateEventManagerEditorSettings
{
  public TemplateEventManagerEditorSettings()
  {
    // -1 selects no start button; OverrideStartButton accepts only 0 to buttons.Length - 1.
    autoStartButtonIndex = -1;
    fastCameraSwitch = true;
    setMusicOff = true;
    setTextsOn = true;
    setRotationOff = true;
    hideObjects = new GameObject[0];
    lastHideObjects = new GameObject[0];
  }
  
  public bool enabled;
  public int autoStartButtonIndex;
  public bool fastCameraSwitch;
  public bool setMusicOff;
  public bool setTextsOn;
  public bool setRotationOff;
  public GameObject[] hideObjects;
  /// <summary>
  /// Copy kept for change detection; UpdateHiddenObjects compares its length with hideObjects.
  /// </summary>
  [HideInInspector]
  public GameObject[] lastHideObjects;
}

[Serializable]
public class TemplateEventManagerActionStruct
{
  public TemplateEventManagerActionStruct(TemplateEvent _event, TemplateEventActionData _templateEventActionData, bool _doStart) {
    @event = _event;
    templateEventActionData = _templateEventActionData;
    doStart = _doStart;
  }
  
  public bool doStart;  
  public bool started;
  public bool ended;
  public TemplateEvent @event;
  public TemplateEventActionData templateEventActionData;  
  
  public virtual void Update() {
    if (@event) {
      // Starts once doStart is set and FreeToStart allows it; doStart is then cleared so the event
      // is started only once.
      if (doStart) if (FreeToStart()) {
        StartEvent();
        doStart = false;
        started = true;
      }    
      // ended is set the first frame after start that the event reports it is not active.
      if (started) if (!@event.IsActive()) ended = true;
    }
  }
  public virtual void StartEvent() {
    TemplateEventActionType type = templateEventActionData.type;
    // A Button action first makes the control button with the same id current, if one exists; the
    // event then starts with params {true, null}.
    if (type == TemplateEventActionType.Button) {
      ControlButtonStruct button = kService.controlButtons.GetButton(templateEventActionData.id);
      if (button != null) kService.controlButtons.SetCurrentButton(button);
    }
    @event.StartEvent(new System.Object[]{true, null});
  }
  public virtual bool FreeToStart() {
    bool rtn = true;
    // Blocks starting while the camera manager has a transition in progress; without a camera
    // manager it always allows.
    if(k.cameraManager)
    if(k.cameraManager.GetCurrentTransition() != null) 
      rtn = false;
    return rtn;
  }  
  
  

}

[Serializable]
public class TemplateEventManagerAutoStartStruct
{
  public TemplateEvent @event;
  public TemplateEventManagerAutoStartType type;
  public TemplateEventManagerAutoStartTiming timing;
  
  private bool bip;
  
  /// <summary>
  /// Every constructor fills in Single and OnReady before applying its own arguments, so omitted
  /// values take those defaults.
  /// </summary>
  public TemplateEventManagerAutoStartStruct() {
    if (bip) return;
    type = TemplateEventManagerAutoStartType.Single;
    timing = TemplateEventManagerAutoStartTiming.OnReady;
    bip = true;
  }
  public TemplateEventManagerAutoStartStruct(TemplateEvent _event) {
    if (!bip) {
      type = TemplateEventManagerAutoStartType.Single;
      timing = TemplateEventManagerAutoStartTiming.OnReady;    
      bip = true;
    }
    @event = _event;    
  }
  public TemplateEventManagerAutoStartStruct(TemplateEvent _event, TemplateEventManagerAutoStartType _type) {
    if (!bip) {
      type = TemplateEventManagerAutoStartType.Single;
      timing = TemplateEventManagerAutoStartTiming.OnReady;    
      bip = true;
    }
    @event = _event;
    type = _type;
  }
  public TemplateEventManagerAutoStartStruct(TemplateEvent _event, TemplateEventManagerAutoStartType _type, TemplateEventManagerAutoStartTiming _timing) {
    if (!bip) {
      type = TemplateEventManagerAutoStartType.Single;
      timing = TemplateEventManagerAutoStartTiming.OnReady;    
      bip = true;
    }
    @event = _event;
    type = _type;
    timing = _timing;
  }
}
