/*
 * Lets linked events start after a delay from the event's start, or once progress reaches a
 * fraction, instead of only when the event ends. TemplateEventTiming holds one link's rule and
 * whether it has fired. linkedEventTimings is kept parallel to linkedEvents by index, and the add,
 * remove and cleanup overrides keep the two arrays in step. Update fires timed links while the
 * event runs, and RegisterEventEnd then starts every link not yet fired. GetGizmoLinkFrom chooses
 * where each link line is drawn from.
 */
using UnityEngine;

[System.Serializable]
public class TemplateEventTiming
{
	[HideInInspector]
	public string name;
	
	/// <summary>
	/// With neither flag set, the link starts only at RegisterEventEnd. atDelay is checked first,
	/// so when both flags are set the progress threshold is ignored.
	/// </summary>
	public bool atDelay;
	public float delay;
	public bool atProgressState;
	/// <summary>
	/// Range only constrains the inspector slider. The value is compared with progress and also
	/// places the link's gizmo across the width.
	/// </summary>
	[Range(0.0001f, 0.9999f)]
	public float progressState;
	/// <summary>
	/// Set when Update fires the link, so the link does not fire twice and DoStartLinkedEvents
	/// skips it at the end. RegisterEventStart clears it.
	/// </summary>
	[HideInInspector]
	public bool startedAlready;
	
	public TemplateEventTiming() : this(false, 0, false, 0)
	{
	}
	
	public TemplateEventTiming(bool _atDelay, float _delay, bool _atProgressState, float _progressState)
	{
		atDelay = _atDelay;
		delay = _delay;
		atProgressState = _atProgressState;
		progressState = _progressState;
	}
}

[System.Serializable]
[ExecuteInEditMode]
public class ProgressEvent : TemplateEvent
{
	/// <summary>
	/// Entry i is the timing for linkedEvents[i].
	/// </summary>
	public TemplateEventTiming[] linkedEventTimings;
	
	[HideInInspector]
	public float progress;
	
	/// <summary>
	/// True only between RegisterEventStart and RegisterEventEnd. eventStartTime cannot tell, as a
	/// start at Time.time 0 stores 0, and isActive is already set while a delayed start waits.
	/// </summary>
	private bool eventRunning;
	
	public ProgressEvent() : base()
	{
		linkedEventTimings = new TemplateEventTiming[0];
	}
	
	public override void Awake()
	{
		base.Awake();
	}
	
	public override void SetLabel()
	{
		base.SetLabel();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
		
		int i;
		
		// Timed links fire only while the event runs.
		if(eventRunning && startLinkedEvents && !interrupted)
		for(i = 0; i < linkedEventTimings.Length; i++)
		{
			// Links beyond the end of linkedEvents, or whose event is null, are skipped. The delay
			// test is strict: with eventStartTime 10 and delay 2, the link fires on the first
			// Update where Time.time exceeds 12.
			if(startLinkedEvents && linkedEventTimings[i] != null && !linkedEventTimings[i].startedAlready && linkedEvents.Length > i && linkedEvents[i])
			{
				if(isActive && linkedEventTimings[i].atDelay)
				{
					if(eventStartTime + linkedEventTimings[i].delay < Time.time)
					{
						linkedEvents[i].parentEvent = this;
						linkedEvents[i].StartEvent(null);
						linkedEventTimings[i].startedAlready = true;
					}
				}
				else if(isActive && linkedEventTimings[i].atProgressState)
				{
					// The link fires when progress reaches the threshold; progressState 0.5 fires
					// at progress 0.5 or above. This class itself only ever sets progress to 0, in
					// StartEvent.
					if(linkedEventTimings[i].progressState <= progress)
					{
						linkedEvents[i].parentEvent = this;
						linkedEvents[i].StartEvent(null);
						linkedEventTimings[i].startedAlready = true;
					}
				}
			}
		}
		
		// Pads the timings with defaults so every link has one. For example, three links and one
		// timing gets two added. This runs even while the event is idle.
		if(linkedEvents.Length > linkedEventTimings.Length)
		{
			for(i = linkedEventTimings.Length; i < linkedEvents.Length; i++) linkedEventTimings = linkedEventTimings.Add(new TemplateEventTiming());
		}
	}
	
	public override void RemoveLinkedEvent(TemplateEvent _event)
	{
		// The index is looked up before the base call, while linkedEvents still matches the layout
		// of the timing array.
		int i = GetEventIndex(_event);
		
		base.RemoveLinkedEvent(_event);
		
		if(i > -1) RemoveLinkedEventTiming(linkedEventTimings[i]);
	}
	
	public virtual int GetEventIndex(TemplateEvent _event)
	{
		int i;
		
		for(i = 0; i < linkedEvents.Length; i++)
		{
			if(linkedEvents[i] == _event)
			{
				return i;
			}
		}
		
		return -1;
	}
	
	public virtual void RemoveLinkedEventTiming(TemplateEventTiming _eventTiming)
	{
		int i;
		TemplateEventTiming[] new_linkedEventTimings = new TemplateEventTiming[0];
		
		for(i = 0; i < linkedEventTimings.Length; i++)
		{
			// Filtering is by reference, so every slot holding that same timing object is dropped.
			if(linkedEventTimings[i] != _eventTiming) new_linkedEventTimings = new_linkedEventTimings.Add(linkedEventTimings[i]);
		}
		
		linkedEventTimings = new_linkedEventTimings;
	}
	
	public override void AddLinkedEvent(TemplateEvent _event)
	{
		AddLinkedEvent(_event, new TemplateEventTiming(false, 0, false, 0));
	}
	
	public virtual void AddLinkedEvent(TemplateEvent _event, TemplateEventTiming _eventTiming)
	{
		base.AddLinkedEvent(_event);
		
		int i;
		
		// Fills from the current timing count up to the link count. The final slot gets
		// _eventTiming and any earlier gaps get defaults. If the timings are already as long as
		// the links, nothing is added.
		for(i = linkedEventTimings.Length; i < linkedEvents.Length; i++)
		{
			if(i == linkedEvents.Length - 1) linkedEventTimings = linkedEventTimings.Add(_eventTiming);
			else linkedEventTimings = linkedEventTimings.Add(new TemplateEventTiming());
		}
	}
	
	public override void ResetDelay()
	{
		base.ResetDelay();
	}
	
	public override void ClearBrokenLinks()
	{
		int i;
		
		TemplateEventTiming[] new_eventTimings = new TemplateEventTiming[0];
		
		// A timing is kept only where both the event and the timing at that index are non-null.
		// For events [A, null, B] with three timings, timings 0 and 2 are kept.
		for(i = 0; i < linkedEvents.Length || i < linkedEventTimings.Length; i++)
		{
			if(linkedEvents.Length > i && linkedEvents[i] && linkedEventTimings.Length > i && linkedEventTimings[i] != null) new_eventTimings = new_eventTimings.Add(linkedEventTimings[i]);
		}
		
		linkedEventTimings = new_eventTimings;
		
		base.ClearBrokenLinks();
	}
	
	public override Vector3 GetGizmoLinkFrom(int _i)
	{
		int i;
		// timingCount is the number of untimed links, and index is how many of them come before
		// _i.
		int timingCount = 0;
		int index = 0;
		
		for(i = 0; i < linkedEvents.Length; i++)
		{
			if(linkedEventTimings.Length > i && linkedEventTimings[i] != null && !linkedEventTimings[i].atDelay && !linkedEventTimings[i].atProgressState)
			{
				timingCount++;
				if(i < _i) index++;
			}
		}
		
		Vector3 result = new Vector3();
		
		if(linkedEventTimings.Length > _i && linkedEventTimings[_i] != null && (linkedEventTimings[_i].atDelay || linkedEventTimings[_i].atProgressState))
		{
			float widthRelativeOffset = 0.5f;
			float depthSign = 1f;
		
			// A progress link sits at its fraction of the width: 0.25 gives an offset of -0.25 ×
			// scale x from the centre. A delay link sits at the centre.
			if(!linkedEventTimings[_i].atDelay && linkedEventTimings[_i].atProgressState) widthRelativeOffset = linkedEventTimings[_i].progressState;
			// depthSign moves the start point to the back face when the linked event lies behind
			// this one in local z.
			if(linkedEvents[_i])
			if(linkedEvents[_i].transform.localPosition.z < transform.localPosition.z) depthSign = -1f;
			
			result = transform.position + transform.right * transform.localScale.x * (widthRelativeOffset - 0.5f) + transform.forward * transform.localScale.z * 0.5f * depthSign;
		}
		else
		{
			// Untimed links are spread along the right edge from front to back. With two of them
			// and scale z of 6, depth is 2, so the first sits 1 in front of centre and the second
			// 1 behind.
			float depth = (transform.localScale.z / (timingCount + 1));
			float offset = depth * (index + 1);
		
			result = transform.position + transform.right * transform.localScale.x * 0.5f + transform.forward * transform.localScale.z * 0.5f - transform.forward * offset;
		}
		
		return result;
	}
	
	public override void StartEvent(object[] _params)
	{
		base.StartEvent(_params);
		// Zeroed after the base call returns, so any progress set during that call is cleared.
		progress = 0;
	}
	
	public override void RegisterEventStart()
	{
		if(templateEventManager) templateEventManager.RegisterEventStart(this);
		
		eventStartTime = Time.time;
		eventRunning = true;
		
		// Clearing every flag lets a restarted event fire each timed link again.
		for(int i = 0; i < linkedEventTimings.Length; i++)
		{
			if(linkedEventTimings[i] != null) linkedEventTimings[i].startedAlready = false;
		}
		
		isActive = true;
	}
	
	public virtual void DoStartLinkedEvents(TemplateEvent[] _linkedEvents, TemplateEventTiming[] _linkedEventTimings)
	{
		int i;
		
		for(i = 0; i < _linkedEvents.Length; i++)
		{
			// Skips links that Update already fired in this run. Links without a timing entry are
			// always started here.
			if(_linkedEvents[i] && !(_linkedEventTimings.Length > i && _linkedEventTimings[i] != null && _linkedEventTimings[i].startedAlready))
			{
				_linkedEvents[i].parentEvent = this;
				_linkedEvents[i].StartEvent(null);
			}
		}
	}
	
	public override void RegisterEventEnd()
	{
		// The remaining links start before the manager is told the event ended and before isActive
		// clears.
		if(startLinkedEvents && !interrupted) DoStartLinkedEvents(linkedEvents, linkedEventTimings);
		if(templateEventManager) templateEventManager.RegisterEventEnd(this);
		
		eventStartTime = 0;
		eventRunning = false;
		
		isActive = false;
		ResetEventLaunchTimeStamp();
	}
	
	public override void StartEventSpecific(object[] _params)
	{
		base.StartEventSpecific(_params);
	}
	
	public override void Main ()
	{
		
	}
}
