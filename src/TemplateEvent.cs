/*
 * Defines the base scene event, which runs and chains other events, and the editor data for
 * drawing a link between events. StartEvent stamps a launch time through the manager and marks the
 * event active. It then either runs StartEventSpecific at once or stores the parameters so Update
 * runs it after the delay. StartEventSpecific wraps RegisterEventStart and RegisterEventEnd. The
 * end step starts each linked event with this one as its parentEvent, unless startLinkedEvents was
 * cleared, then reports to the manager. In play mode Start registers this event as a parent on its
 * links and searches upward for the TemplateEventManager and GizmoLabel that later calls use.
 */
using UnityEngine;

/// <summary>
/// Editor data for one drawn link: end point, colour, selection state and target event.
/// </summary>
[System.Serializable]
public class TemplateEventLinkStruct
{
	public Vector3 point;
	public Color color;
	public bool selected;
	public TemplateEvent @event;
	
	public TemplateEventLinkStruct()
	{
		color = Color.white;
	}
}

/// <summary>
/// Base scene event: started with an optional delay, then runs StartEventSpecific and starts its
/// linked events at the end.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class TemplateEvent : MonoBehaviour
{
	/// <summary>
	/// A non-empty id renames the GameObject in SetName, for example "door" gives "[Event] door";
	/// an empty id gives "new Event".
	/// </summary>
	public string id;
	
	public TemplateEvent addEvent;
	public TemplateEvent removeEvent;
	/// <summary>
	/// May hold destroyed or null entries: every loop over it skips them, and ClearBrokenLinks
	/// removes them.
	/// </summary>
	public TemplateEvent[] linkedEvents;
	/// <summary>
	/// Each event that links to this one adds itself here through AddParentEvent in its play-mode
	/// Start.
	/// </summary>
	[HideInInspector]
	public TemplateEvent[] parentEvents;
	
	/// <summary>
	/// Seconds of Time.time between StartEvent and StartEventSpecific.
	/// </summary>
	public float delay;
	
	public bool debugMode;

	protected string lastEventName;
	/// <summary>
	/// Time.time at which Update runs the pending start; 0 means nothing is pending, so every check
	/// tests for a value above 0.
	/// </summary>
	protected float startSpecificEventTime;
	protected float eventStartTime;
	/// <summary>
	/// Parameters held across the delay so Update can pass them to StartEventSpecific.
	/// </summary>
	protected object[] eventParameter;
	/// <summary>
	/// Set by ResetDelay, cleared by StartEvent and RegisterEventEnd; while set, Update ignores a
	/// pending start.
	/// </summary>
	protected bool interrupted;
	/// <summary>
	/// True from StartEvent onward, including the delay wait, until RegisterEventEnd or ResetDelay.
	/// </summary>
	protected bool isActive;
	/// <summary>
	/// Set by the event whose DoStartLinkedEvents started this one; Start and ResetDelay clear it.
	/// </summary>
	[HideInInspector]
	public TemplateEvent parentEvent;
	[HideInInspector]
	public Color color;
	/// <summary>
	/// Gate read by RegisterEventEnd. StartEvent sets it back to true, so calling StopLinkedEvents
	/// before StartEvent has no effect.
	/// </summary>
	protected bool startLinkedEvents;
	[HideInInspector]
	public TemplateEventManager templateEventManager;
	
	[HideInInspector]
	public GizmoLabel gizmoLabel;
	[HideInInspector]
	public string details;
	
	protected Vector3 localPosition;
	protected Quaternion localRotation;
	protected Vector3 localScale;
	
	/// <summary>
	/// Local copy only; GetEventLaunchTimeStamp reads the manager's value.
	/// </summary>
	protected float eventLaunchTimeStamp;
	/// <summary>
	/// Gets a StartEventCallback message on each StartEvent.
	/// </summary>
	protected GameObject startEventCallbackObject;

	public TemplateEvent()
	{
		id = string.Empty;
		linkedEvents = new TemplateEvent[0];
		parentEvents = new TemplateEvent[0];
		color = new Color(1, 1, 1, 0.5f);
		lastEventName = string.Empty;
		// Starts as interrupted so Update does not run a pending start before StartEvent is
		// called.
		interrupted = true;
		startLinkedEvents = true;
	}
	
	public virtual void Awake()
	{
		// Captures the local transform as it stands when the component wakes.
		localPosition = transform.localPosition;
		localRotation = transform.localRotation;
		localScale = transform.localScale;
	
		startSpecificEventTime = 0;
	
		// The name is set before the label so the label text shows the new name.
		SetName();
		
		SetLabel();
		
		// In edit mode parent lists are cleared; they are rebuilt only in play mode by Start.
		if(!Application.isPlaying) parentEvents = new TemplateEvent[0];
	}
	
	public virtual void SetName()
	{	
		if(id != string.Empty) gameObject.name = "[Event] " + id;
		else gameObject.name = "new Event";
	}
	
	public virtual void SetLabel()
	{
		// The label text is the name followed by details. Nothing is drawn until a GizmoLabel is
		// assigned, which Start looks for.
		if(gizmoLabel) gizmoLabel.SetLabel(gameObject, gameObject.name + details, Color.white);
	}
	
	public virtual void Start()
	{
		// Parent links are only built in play mode, matching the clearing in Awake.
		if(Application.isPlaying)
		for(int i = 0; i < linkedEvents.Length; i++)
		{
			if(linkedEvents[i]) linkedEvents[i].AddParentEvent(this);
		}
		
		// Cleared so that only a later DoStartLinkedEvents sets a parent.
		parentEvent = null;
		
		Transform t = transform.parent;
		
		// Searches up the hierarchy for the nearest TemplateEventManager; one set beforehand is
		// kept.
		while(t && !templateEventManager)
		{
			if(t.gameObject.GetComponent(typeof(TemplateEventManager))) templateEventManager = (TemplateEventManager)t.gameObject.GetComponent(typeof(TemplateEventManager));
			if(templateEventManager) break;
			
			t = t.parent;
		}
		
		// The GizmoLabel search starts again at the parent and keeps a label that is already
		// assigned.
		t = transform.parent;
		
		while(t && !gizmoLabel)
		{
			if(t.gameObject.GetComponent(typeof(GizmoLabel))) gizmoLabel = (GizmoLabel)t.gameObject.GetComponent(typeof(GizmoLabel));
			if(gizmoLabel) break;
			
			t = t.parent;
		}
	}
	
	public virtual void AddParentEvent(TemplateEvent _parentEvent)
	{
		int i;
		bool foundIt = false;
		
		// Linear scan by reference equality.
		for(i = 0; i < parentEvents.Length; i++)
		{
			if(parentEvents[i] == _parentEvent)
			{
				foundIt = true;
				// A duplicate parent is logged and not added, so each parent appears once.
				Debug.Log(gameObject.name + " - redundant parent entry: " + _parentEvent.name);
				break;
			}
		}
		
		// The result of Add is assigned back, as with every array append in this class.
		if(!foundIt) parentEvents = parentEvents.Add(_parentEvent);
	}
	
	public virtual bool IsActive()
	{
		return isActive;
	}
	
	public virtual void Update()
	{
		// Runs a delayed start once its time passes; clearing the time stops it from repeating.
		if(!interrupted && startSpecificEventTime > 0 && Time.time > startSpecificEventTime)
		{
			// Runs with the parameters stored in eventParameter.
			StartEventSpecific(eventParameter);
			startSpecificEventTime = 0;
		}
	}
	
	public virtual void StopLinkedEvents()
	{
		startLinkedEvents = false;
	}
	
	/// <summary>
	/// Returns the event to its idle state and reports the reset to the manager.
	/// </summary>
	public virtual void ResetDelay()
	{
		// Clearing the time and setting interrupted together cancel a pending delayed start.
		startSpecificEventTime = 0;
		startLinkedEvents = true;
		interrupted = true;
		isActive = false;
		parentEvent = null;
		ResetEventLaunchTimeStamp();
		
		if(templateEventManager) templateEventManager.RegisterResetDone();
	}
	
	public virtual void ClearBrokenLinks()
	{
		int i;
		
		// Builds a new array that keeps the surviving links in their order; destroyed Unity
		// objects test false.
		TemplateEvent[] new_linkedEvents = new TemplateEvent[0];
		
		for(i = 0; i < linkedEvents.Length; i++)
		{
			if(linkedEvents[i]) new_linkedEvents = new_linkedEvents.Add(linkedEvents[i]);
		}
		
		linkedEvents = new_linkedEvents;
	}
	
	public virtual void RemoveLinkedEvent(TemplateEvent _event)
	{
		int i;
		TemplateEvent[] new_linkedEvents = new TemplateEvent[0];
		
		for(i = 0; i < linkedEvents.Length; i++)
		{
			// Drops every occurrence of the event; an absent event leaves the contents unchanged.
			if(linkedEvents[i] != _event) new_linkedEvents = new_linkedEvents.Add(linkedEvents[i]);
		}
		
		linkedEvents = new_linkedEvents;
	}
	
	public virtual void AddLinkedEvent(TemplateEvent _event)
	{
		int i;
		bool alreadyLinked = false;
		bool selfCall = false;
		
		for(i = 0; i < linkedEvents.Length; i++)
		{
			// An event that is already linked is neither added again nor re-awakened.
			if(linkedEvents[i] == _event)
			{
				alreadyLinked = true;
				break;
			}
		}
		
		if(!alreadyLinked && !selfCall)
		{
			// New links go at the end, so existing indices stay the same.
			linkedEvents = linkedEvents.Add(_event);
		
			// Re-runs Awake on the new link so its name and label update at once in the editor.
			_event.Awake();
		}
	}
	
	public virtual float GetTestModeGizmoAlpha()
	{
		float addendum = 0.33f;
		float minAlpha = 0.1f;
		// Example: at Time.time 0.7, PingPong(0.7, 0.5) gives 0.3, so the alpha is 0.4.
		float maxAlpha = 0.6f;
	
		// While a delayed start is pending the alpha pulses between 0.1 and 0.6, otherwise it is a
		// steady 0.33.
		if(startSpecificEventTime > 0 && Time.time < startSpecificEventTime) addendum = Mathf.PingPong(Time.time, maxAlpha - minAlpha) + minAlpha;
		
		return addendum;
	}
	
	public virtual Vector3 GetGizmoLinkFrom(int _i)
	{
		// Spreads the links evenly along the right edge from front to back. Example: scale z 4
		// with 3 links gives depth 1, so link 0 sits 1 unit in from the front and link 2 sits 3
		// units in.
		float depth = (transform.localScale.z / (linkedEvents.Length + 1));
		float offset = depth * (_i + 1);
		
		// Starts at the front-right edge (half width right, half depth forward), then moves back
		// by offset.
		return transform.position + transform.right * transform.localScale.x * 0.5f + transform.forward * transform.localScale.z * 0.5f - transform.forward * offset;
	}
	
	public virtual void ResetEventLaunchTimeStamp()
	{
		eventLaunchTimeStamp = 0;
		
		// Uses templateEventManager without a null check, so events need a manager above them in
		// the hierarchy.
		templateEventManager.ResetEventLaunchTimeStamp(this);
	}
	
	public virtual void SetEventLaunchTimeStamp(float _eventLaunchTimeStamp)
	{
		eventLaunchTimeStamp = _eventLaunchTimeStamp;
		
		templateEventManager.SetEventLaunchTimeStamp(_eventLaunchTimeStamp, this);
	}
	
	public virtual float GetEventLaunchTimeStamp()
	{
		return templateEventManager.GetEventLaunchTimeStamp(this);
	}
	
	
	
	public virtual void StartEvent()
	{
		// No parameters, so startLinkedEvents stays true and the links start at the end.
		StartEvent(null);
	}
	
	public virtual void SetStartEventCallbackObject(GameObject _startEventCallbackObject)
	{
		startEventCallbackObject = _startEventCallbackObject;
	}
	
	public virtual void StartEvent(object[] _params)
	{
		// The callback receives a two-element array with this event first.
		if(startEventCallbackObject != null) startEventCallbackObject.SendMessage("StartEventCallback", new TemplateEvent[] { this, null }, SendMessageOptions.DontRequireReceiver);
		
		// The launch stamp uses realtimeSinceStartup, which ignores time scale, while the delay
		// below uses Time.time.
		SetEventLaunchTimeStamp(Time.realtimeSinceStartup);
		
		startLinkedEvents = true;
		// A first parameter, if given, must be a bool and controls whether linked events start at
		// the end.
		if(_params != null && _params.Length > 0) startLinkedEvents = (bool)_params[0];
		interrupted = false;
		isActive = true;
		
		// With a delay, parameters are stored for Update; with zero or negative delay the event
		// runs immediately.
		if(delay > 0)
		{
			eventParameter = _params;
			// Example: delay 2 started at Time.time 5 runs on the first frame after 7.
			startSpecificEventTime = Time.time + delay;
		}
		else StartEventSpecific(_params);
	}
	
	public virtual void RegisterEventStart()
	{
		if(templateEventManager) templateEventManager.RegisterEventStart(this);
		
		// eventStartTime is cleared again by RegisterEventEnd.
		eventStartTime = Time.time;
	}
	
	public virtual void DoStartLinkedEvents(TemplateEvent[] _linkedEvents)
	{
		int i;
		
		// Links start in array order and synchronously. A child with no delay runs its whole
		// start, including its own links, before the next sibling starts.
		for(i = 0; i < _linkedEvents.Length; i++)
		{
			if(_linkedEvents[i])
			{
				// Set before StartEvent so the child already knows its parent while it starts.
				_linkedEvents[i].parentEvent = this;
				_linkedEvents[i].StartEvent(null);
			}
		}
	}
	
	public virtual void RegisterEventEnd()
	{
		// Links start before the manager is told of the end and before isActive is cleared, so
		// they start while this event still counts as active.
		if(startLinkedEvents) DoStartLinkedEvents(linkedEvents);
		if(templateEventManager) templateEventManager.RegisterEventEnd(this);
		
		eventStartTime = 0;
		interrupted = false;
		
		isActive = false;
		// Clears both the local stamp and the manager's copy, so the manager is required here.
		ResetEventLaunchTimeStamp();
	}
	
	public virtual void StartEventSpecific(object[] _params)
	{
		// Nothing runs between these calls, so a base event starts and ends in the same call.
		RegisterEventStart();
		
		
		
		RegisterEventEnd();
	}
	
	/// <summary>
	/// Empty here.
	/// </summary>
	public virtual void Main ()
	{
		
	}
	
	// Methods that subclasses override (their UnityScript sources made every method virtual), empty here.
	public virtual void ActivateTexts () { }
	public virtual bool AllExternalAudioAvailable () { return default; }
	public virtual void CheckAnimationCase () { }
	public virtual void ConditionalEventEnd () { }
	public virtual void DoSetSpeed (Animation anim, AnimationClip clip) { }
	public virtual void DoSetTime (Animation anim, AnimationClip clip) { }
	public virtual void DoStartEventSpecific () { }
	public virtual void DoStartLinkedEvents (TemplateEvent[] linkedEvents, int delayUpdateCount) { }
	public virtual void ForceCrossFade (Animation anim, AnimationClip clip) { }
	public virtual void ForceCrossFade (Animation anim, AnimationClip clip, float transitionDuration) { }
	public virtual bool GetCaseValidity (TemplateEventCaseAnimationDataCondition condintion) { return default; }
	public virtual bool GetGlobalState () { return default; }
	public virtual string GetObjectPath (GameObject go) { return default; }
	public virtual void GetParentButtonIds () { }
	public virtual void GetQueue () { }
	public virtual int GetValidCaseIndex () { return default; }
	public virtual float GetVolumePercent (AudioSource sound) { return default; }
	public virtual void HideWindow () { }
	public virtual void InitButtonEvents () { }
	public virtual void InitObjects () { }
	public virtual bool IsAnimationClipInArray (AnimationClip clip, AnimationClip[] array) { return default; }
	public virtual bool IsEventParent (TemplateEvent @event) { return default; }
	/// <summary>
	/// Array.IndexOf returns -1 when the value is absent and throws ArgumentNullException when the
	/// array is null.
	/// </summary>
	public virtual bool IsIntInArray (int integer, int[] array) { return System.Array.IndexOf(array, integer) > -1; }
	public virtual bool IsIntInArray (int _int, UnityScript.Lang.Array _array) { return default; }
	public virtual int IsLayerOnLayerMask (int layer, LayerMask layerMask) { return default; }
	public virtual bool IsStringInArray (string s, string[] array) { return default; }
	public virtual void OnAnimationPlayerPause (object[] @params) { }
	public virtual void OnAnimationPlayerPlay (object[] @params) { }
	public virtual void OnBeforeCameraChange (object[] parameters) { }
	public virtual void OnCameraChanged (object[] parameters) { }
	public virtual void OnCameraFadingIn (object[] parameters) { }
	public virtual void OnControlButtonClick (object[] _params) { }
	public virtual void OnControlIconClick (object[] _params) { }
	public virtual void OnLanguageChanged (object[] @params) { }
	public virtual void OnReady () { }
	public virtual void OnWindowHide (object[] @params) { }
	public virtual void OnWindowShow (object[] @params) { }
	public virtual void OverrideButton (TemplateEventButtonToggle _overriddenBy) { }
	public virtual void OverrideButtons () { }
	public virtual void PlayAnimation () { }
	public virtual void ResetAnimation () { }
	public virtual void SetAllFloatInterpolationData () { }
	public virtual void SetAnimator () { }
	public virtual void SetButtonsLabel () { }
	public virtual void SetCamera () { }
	public virtual void SetCameraAnimated (Camera camera) { }
	public virtual void SetCameraControl (Camera camera) { }
	public virtual void SetCameraFirstPerson (Camera camera) { }
	public virtual void SetCameraFixed (Camera camera) { }
	public virtual void SetCameraFreeview (Camera camera) { }
	public virtual void SetCameraOrbit (Camera camera) { }
	public virtual void SetCameraSurface (Camera camera) { }
	public virtual void SetGameObjects (GameObject[] gameObjects) { }
	public virtual void SetGameObjectsVisible (GameObject[] gameObjects, bool visibility) { }
	public virtual void SetOff () { }
	public virtual void SetOn () { }
	public virtual void SetRenderers (GameObject[] gameObjects, TemplateEventSetVisibilityMode mode, TemplateEventSetVisibilityRendererSettings rendererSettings) { }
	public virtual void SetRenderersVisible (GameObject[] gameObjects, bool visibility) { }
	public virtual void SetSounds () { }
	public virtual void SetText2Ds (GameObject[] gameObjects) { }
	public virtual void SetText2DsVisible (GameObject[] gameObjects, bool visibility) { }
	public virtual void SetText3Ds (GameObject[] gameObjects) { }
	public virtual void SetText3DsVisible (GameObject[] gameObjects, bool visibility) { }
	public virtual void SetTime (Animation anim) { }
	public virtual void SetupButtonEvents () { }
	public virtual void SetVisibility () { }
	public virtual void SetVisibility (int i) { }
	public virtual void SetVolume (AudioSource sound, float volume) { }
	public virtual void SetVolumePercent (AudioSource sound, float percent) { }
	public virtual void StartButtonEventOnDisable (int i) { }
	public virtual void StartButtonEventOnEnable (int i) { }
	public virtual void StopAnimation () { }
	public virtual void SwitchCamera () { }
	public virtual void SwitchObjectEvent (object[] @params) { }
	public virtual void TurnOffAllItem (object[] @params) { }
	public virtual void UpdateAnimationCase () { }
	public virtual void UpdateCrossFade () { }
	public virtual void UpdateDataId () { }
	public virtual void UpdateDeprecated () { }
	public virtual void UpdateExternalAudioAvailability () { }
	public virtual void UpdateGlobalState () { }
	public virtual void UpdateSettingsInterpolation () { }
}
