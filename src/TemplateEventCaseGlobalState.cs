/*
 * Watches one global condition and starts one of several lists of linked events based on its
 * value. The condition can be a kGlobals flag, a button or icon state, an integer state held by
 * the event manager, the loaded project id, or the current language. Starting the event picks the
 * matching list once. With updateCase set, Update keeps polling and queues a list again when a
 * flag flips or the manager state changes to a listed value, but only while the current control
 * button leads here, or when no button does. A chosen list is not started at once:
 * DoStartLinkedEvents stores one pending array and a counter, and Update passes the array on when
 * the counter reaches zero.
 */
using UnityEngine;
using UnityEditor;
using System;
using LitJson;

[Serializable]
[ExecuteInEditMode]
public class TemplateEventCaseGlobalState : TemplateEvent
{
  public TemplateEventCaseGlobalState()
  {
    type = TemplateEventCaseGlobalStateType.None;
    templateManagerGlobalState = new TemplateEventCaseGlobalStateManager();
    buttonGlobalState = new ButtonCaseGlobalState();
    isEnabled = new TemplateEvent[0];
    isDisabled = new TemplateEvent[0];
    projectIdGlobalState = new TemplateEventCaseGlobalStateProjectId[0];
    languageGlobalState = new TemplateEventCaseGlobalStateLanguage[0];
    projectId = string.Empty;
    parentButtonIds = new string[0];
    // Number of Update calls to wait before a queued list is passed on; see the countdown in
    // Update.
    doStartLinkedEventsStartCounter = 2;
    // -1 means nothing is pending; DoStartLinkedEvents sets it to the wait count.
    doStartLinkedEventsInbound = -1;
    doStartLinkedEventsArray = new TemplateEvent[0];
  }
  
  public TemplateEventCaseGlobalStateType type;
  public TemplateEventCaseGlobalStateManager templateManagerGlobalState;
  public ButtonCaseGlobalState buttonGlobalState;
  public bool updateCase;
  public TemplateEvent[] isEnabled;
  public TemplateEvent[] isDisabled;
  public TemplateEventCaseGlobalStateProjectId[] projectIdGlobalState;
  public TemplateEventCaseGlobalStateLanguage[] languageGlobalState;
  
  /// <summary>
  /// Starts false, so a first polled value of true counts as a change in UpdateGlobalState.
  /// </summary>
  private bool lastGlobalState;
  /// <summary>
  /// Set by OnReady; until then Update does not poll the condition.
  /// </summary>
  private bool ready;
  /// <summary>
  /// Filled once from the "id" key of kData.dbinit by Update and compared exactly in ProjectId
  /// mode.
  /// </summary>
  private string projectId;
  private bool projectIdLoaded;
  /// <summary>
  /// Ids of buttons whose link tree reaches this object; when empty, Update treats any current
  /// button as a parent.
  /// </summary>
  private string[] parentButtonIds;
  private int doStartLinkedEventsStartCounter;
  private int doStartLinkedEventsInbound;
  private TemplateEvent[] doStartLinkedEventsArray;
  
  public override void Awake()
  {
    base.Awake();
    color = new Color(1F, 180f/255f, 120f/255f, 0.5F);
    
    GetParentButtonIds();
    
    if (updateCase) interrupted = false;
  }
  public override void GetParentButtonIds() {
    parentButtonIds = new string[0];
    // Scans every TemplateEvent in the scene and keeps those that also carry a TemplateEventButton
    // component.
    TemplateEvent[] buttonTemplateEvents = (TemplateEvent[])FindObjectsOfType(typeof(TemplateEvent));
    TemplateEventButton[] templateEventButtons = new TemplateEventButton[0];
    foreach(TemplateEvent buttonTemplateEvent in buttonTemplateEvents) {
      TemplateEventButton templateEventButton = (TemplateEventButton)buttonTemplateEvent.GetComponent(typeof(TemplateEventButton));
      if (templateEventButton) templateEventButtons = (TemplateEventButton[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TemplateEventButton), templateEventButtons, new TemplateEventButton[]{templateEventButton});
    }
    // The id of a button is appended when its event's link tree ends at this game object; the
    // array is rebuilt from empty on each call.
    foreach(TemplateEventButton templateEventButton in templateEventButtons) {
      TemplateEvent templateEvent = (TemplateEvent)templateEventButton.GetComponent(typeof(TemplateEvent));
      if (IsEventParent(templateEvent)) parentButtonIds = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), parentButtonIds, new string[]{templateEventButton.id});
    }
  }
  
  public override bool IsStringInArray(string s, string[] array) {
    foreach(string ss in array) if (ss == s) return true;
    return false;
  }
  
  /// <summary>
  /// Walks linkedEvents depth first; once a branch returns true the !rtn guard stops further
  /// recursion. Only nodes with no linked events are compared with this game object, so a node that
  /// is this object but still has links does not match by itself.
  /// </summary>
  public override bool IsEventParent(TemplateEvent @event) {
    bool rtn;     
    if (@event.linkedEvents.Length > 0) {     
      rtn = false;
      foreach(TemplateEvent linkedEvent in @event.linkedEvents) {
        if (!rtn) rtn = IsEventParent(linkedEvent);
      }
    } else rtn = @event.gameObject == gameObject;
    return rtn;
  }
  
  public override void OnReady() {
    ready = true;
  }
  
  public override void SetName()
  {
    gameObject.name = "[Case Global State] ";
    // For type ButtonState, id "a" and button id "b", the name becomes "[Case Global State]
    // (ButtonState) a b ".
    if (type != TemplateEventCaseGlobalStateType.None) gameObject.name += "(" + type + ") ";
    if (id != string.Empty) gameObject.name += id + " ";
    if (type == TemplateEventCaseGlobalStateType.ButtonState) gameObject.name += buttonGlobalState.id;
    
    details = string.Empty;
  }
  public override void Start() {
    base.Start();
  }
  public override void SetLabel() {
    base.SetLabel();
    SetButtonsLabel();
  }
  public override void SetButtonsLabel() 
  {
    if (gizmoLabel) {
      float offset = 0f;
      if (type == TemplateEventCaseGlobalStateType.TemplateManager) for (int i=0; i<templateManagerGlobalState.caseEvent.Length; i++) {
        // Each case row sits one label line lower: offset = -(2+i) * pixelSize * charY along the
        // rotated local z. With pixelSize 0.1 and charY 10, rows land at -2, -3, -4.
        offset = (2+i) * gizmoLabel.pixelSize * gizmoLabel.charY * -1;
        gizmoLabel.SetLabel(gameObject, string.Empty + templateManagerGlobalState.caseEvent[i].value, color, transform.rotation * new Vector3(0, 0, offset));
      } else if (type == TemplateEventCaseGlobalStateType.ProjectId) for (int i=0; i<projectIdGlobalState.Length; i++) {
        offset = (2+i) * gizmoLabel.pixelSize * gizmoLabel.charY * -1;
        gizmoLabel.SetLabel(gameObject, string.Empty + projectIdGlobalState[i].id, color, transform.rotation * new Vector3(0, 0, offset));
      } else if (type == TemplateEventCaseGlobalStateType.Language) for (int i=0; i<languageGlobalState.Length; i++) {
        offset = (2+i) * gizmoLabel.pixelSize * gizmoLabel.charY * -1;
        // Language rows list the ids separated by commas and wrap them as "! (...)" when negated;
        // ids en and fr give "en, fr" or "! (en, fr)".
        string s = (!languageGlobalState[i].negateId) ? string.Empty : "! ("; 
        for (int j=0; j<languageGlobalState[i].id.Length; j++) s += languageGlobalState[i].id[j] + ((j != languageGlobalState[i].id.Length-1) ? ", " : string.Empty);
        s += (!languageGlobalState[i].negateId) ? string.Empty : ")";
        gizmoLabel.SetLabel(gameObject, string.Empty + s, color, transform.rotation * new Vector3(0, 0, offset));
      } 
      else {
        // Flag-based types show two fixed rows, enabled and disabled, matching the isEnabled and
        // isDisabled lists.
        offset = 2 * gizmoLabel.pixelSize * gizmoLabel.charY * -1;
        gizmoLabel.SetLabel(gameObject, "enabled", color, transform.rotation * new Vector3(0, 0, offset));
        offset = 3 * gizmoLabel.pixelSize * gizmoLabel.charY * -1;
        gizmoLabel.SetLabel(gameObject, "disabled", color, transform.rotation * new Vector3(0, 0, offset));
      }
    }
  }
  public override void Update()
  {
    base.Update();
    
    if (Application.isPlaying) {
      // Retried every frame until the init data holds an id; after that the value is not read
      // again.
      if (!projectIdLoaded && kData.dbinit != null && kJson.JsonContainsKey(kData.dbinit, "id")) {
        projectId = kJson.JsonToString(kData.dbinit["id"]);
        projectIdLoaded = true;
      }      
      if (k.controlButtons.GetCurrentButton() != null) {
        // An empty parent list lets any current button through.
        bool isParentButtonId = IsStringInArray(k.controlButtons.GetCurrentButton().id, parentButtonIds) || parentButtonIds.Length == 0;
        if (updateCase && ready) { if(isParentButtonId) UpdateGlobalState(); }
      }
      // Countdown example: a list queued with 2 is seen as 2, then 1, then 0, and is passed on
      // during the Update that sees 0. The counter then drops to -1 and stays there until the next
      // queue.
      if (doStartLinkedEventsInbound >= 0) {
        if (doStartLinkedEventsInbound == 0) {
          DoStartLinkedEvents(doStartLinkedEventsArray);
          doStartLinkedEventsArray = new TemplateEvent[0];
        }
        doStartLinkedEventsInbound--;        
      }
    }
  }
  /// <summary>
  /// In TemplateManager mode a match is queued only when the state changes to its value, as the other
  /// modes queue only when the flag flips.
  /// </summary>
  public override void UpdateGlobalState() {
    // lastValue is stored even when no case matches. So a sequence 1, 5 (unlisted), 1 queues the
    // list for 1 twice, while 1, 1 queues it once.
    if (type == TemplateEventCaseGlobalStateType.TemplateManager) {
      for (int i=0; i<templateManagerGlobalState.caseEvent.Length; i++) {
        if (templateManagerGlobalState.caseEvent[i].value == templateEventManager.globalStates[templateManagerGlobalState.index]) {
          if (templateManagerGlobalState.caseEvent[i].value != templateManagerGlobalState.lastValue) DoStartLinkedEvents(templateManagerGlobalState.caseEvent[i].events, doStartLinkedEventsStartCounter);
          break;
        } 
      }
      templateManagerGlobalState.lastValue = templateEventManager.globalStates[templateManagerGlobalState.index];
    } else {
      bool globalState = GetGlobalState();     
      if (globalState != lastGlobalState) {        
        // A change seen before kGlobals.sceneStarted is still stored in lastGlobalState, so it is
        // absorbed without starting either list.
        if(kGlobals.sceneStarted) if (globalState) DoStartLinkedEvents(isEnabled, doStartLinkedEventsStartCounter); else DoStartLinkedEvents(isDisabled, doStartLinkedEventsStartCounter);     
        lastGlobalState = globalState;
      }
      
    }
  }
  
  public override bool GetGlobalState() 
  {
    // Texts, Rotating and Panning read kGlobals flags. ButtonState prefers a control button with
    // the id, then a control icon with it, and otherwise gives false. Any other type gives false,
    // as does a missing k.globals, which also logs a warning.
    if (k.globals) {    
      if (type == TemplateEventCaseGlobalStateType.Texts) return kGlobals.texts;
      else if (type == TemplateEventCaseGlobalStateType.Rotating) return kGlobals.rotating;
      else if (type == TemplateEventCaseGlobalStateType.Panning) return kGlobals.panning;
      else if (type == TemplateEventCaseGlobalStateType.ButtonState) {
        ControlButtonStruct button = k.controlButtons.GetButton(buttonGlobalState.id);
        ControlIconStruct icon = k.controlIcons.GetIcon(buttonGlobalState.id);
        if (button != null) return button.state; else if (icon != null) return icon.state; else return false;
      
      }
    } else Debug.LogWarning("no k.globals");
    return false;
  }
  
  public override void StartEventSpecific(object[] @params)
  {
    // Cancels any pending list first, so a start replaces whatever polling had queued.
    doStartLinkedEventsInbound = -1;
    
    if (type == TemplateEventCaseGlobalStateType.TemplateManager) {
      for (int i=0; i<templateManagerGlobalState.caseEvent.Length; i++) {
        if (templateManagerGlobalState.caseEvent[i].value == templateEventManager.globalStates[templateManagerGlobalState.index]) {
          DoStartLinkedEvents(templateManagerGlobalState.caseEvent[i].events, doStartLinkedEventsStartCounter);
          break;
        } 
      }
    } 
    
    else if (type == TemplateEventCaseGlobalStateType.ProjectId) {
      // First entry whose id equals the loaded project id wins; no match starts nothing.
      for (int i=0; i<projectIdGlobalState.Length; i++) if (projectIdGlobalState[i].id == projectId) {
        DoStartLinkedEvents(projectIdGlobalState[i].events, doStartLinkedEventsStartCounter);
        break;
      }
    } else if (type == TemplateEventCaseGlobalStateType.Language) { 
      for (int i=0; i<languageGlobalState.Length; i++) {
        // An entry matches when the language id is in its list, or with negateId when it is not;
        // the first matching entry wins.
        if ((!languageGlobalState[i].negateId && kUtils.IsStringInArray(kData.language.id, languageGlobalState[i].id, true)) || (languageGlobalState[i].negateId && !kUtils.IsStringInArray(kData.language.id, languageGlobalState[i].id, true))) {
          DoStartLinkedEvents(languageGlobalState[i].events, doStartLinkedEventsStartCounter);
          break;
        }
      }
    } else {
      // All flag-based types start a list from the current state, with no comparison against
      // lastGlobalState.
      if (GetGlobalState()) DoStartLinkedEvents(isEnabled, doStartLinkedEventsStartCounter); else DoStartLinkedEvents(isDisabled, doStartLinkedEventsStartCounter);
    }
  }
  public override void OnLanguageChanged(object[] @params) {
    // Reacts only for Language cases with updateCase; the new queue overwrites any pending list
    // and counter.
    if (updateCase) if (type == TemplateEventCaseGlobalStateType.Language) { 
      for (int i=0; i<languageGlobalState.Length; i++) {
        if ((!languageGlobalState[i].negateId && kUtils.IsStringInArray(kData.language.id, languageGlobalState[i].id, true)) || (languageGlobalState[i].negateId && !kUtils.IsStringInArray(kData.language.id, languageGlobalState[i].id, true))) {
          DoStartLinkedEvents(languageGlobalState[i].events, doStartLinkedEventsStartCounter);
          break;
        }
      }
    }    
  }
  public override void DoStartLinkedEvents(TemplateEvent[] linkedEvents, int delayUpdateCount)
  {  
    // Holds a single pending array: a second call before the countdown ends replaces both the
    // array and the counter.
    doStartLinkedEventsArray = linkedEvents;
    doStartLinkedEventsInbound = delayUpdateCount;
  }
  
	public override void Main() {}
}
