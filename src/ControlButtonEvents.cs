/*
 * Maps control button ids to ordered lists of GameObjects and steps through the list matching the
 * current button, sending "StartEvent" to the object at a cursor index. The cursor is a single
 * field shared by all entries. OnControlButtonClick resets it to -1. HasNextEvent and
 * HasPreviousEvent test it against the matching list's bounds, and DoNextEvent and DoPreviousEvent
 * move it and fire the event. Awake links to a VirtualCameraMenu if one exists, and each step then
 * sets its followY.
 */
using UnityEngine;

/* 
 * This file allows us to trigger interface events based on a control button being clicked 
 */

[System.Serializable]
public class ControlButtonEventStruct
{
    // The button id
    public string buttonId;
    public GameObject[] templateEvents;

    public ControlButtonEventStruct()
    {
        buttonId        = string.Empty;
        templateEvents  = new GameObject[0];
    }
}

[System.Serializable]
public class ControlButtonEvents : MonoBehaviour
{
    // A collection of buttons and the events that should occur
    public ControlButtonEventStruct[]   controlButtonEvents;

    // What gameObject event should be triggered
    private int                         controlButtonEventId;

    private VirtualCameraMenu virtualCameraMenu;

    private bool isControlButtonEvent;

    public ControlButtonEvents()
    {
        controlButtonEvents     = new ControlButtonEventStruct[0];
        controlButtonEventId    = -1;
        isControlButtonEvent = true;
    }

    public virtual void Awake()
    {
        // If no VirtualCameraMenu is in the scene, the link is skipped, and DoNextEvent and
        // DoPreviousEvent do not set followY.
        virtualCameraMenu = (VirtualCameraMenu)FindObjectOfType(typeof(VirtualCameraMenu));
        if (virtualCameraMenu != null) virtualCameraMenu.SetControlButtonEvents(this);
    }

    /* 
     * Events for an image cursor and selecting "Next" and "Previous"
     */
    public virtual bool HasNextEvent()
    {
        bool hasNextEvent = false;

        // True if any entry with the current button's id has an event after the cursor; with three
        // events, cursor values -1, 0 and 1 give true and 2 gives false.
        for (int x = 0; x < controlButtonEvents.Length; x++)
            if (kUtils.StringsEqual(controlButtonEvents[x].buttonId, k.controlButtons.GetCurrentButton().id) && controlButtonEventId < controlButtonEvents[x].templateEvents.Length - 1)
                hasNextEvent = true;

        return hasNextEvent;
    }

    public virtual void DoNextEvent()
    {
        // Only stepping forward clears the flag set by OnControlButtonClick, so
        // IsControlButtonEvent reports false once the sequence has started.
        isControlButtonEvent = false;

        for (int x = 0; x < controlButtonEvents.Length; x++)
        {
            if (kUtils.StringsEqual(controlButtonEvents[x].buttonId, k.controlButtons.GetCurrentButton().id))
            {
                // The cursor moves before it is used, so the first call after a click (cursor -1)
                // fires index 0. Past the last event the index is out of range, which is why
                // HasNextEvent should be checked first.
                controlButtonEventId++;
                controlButtonEvents[x].templateEvents[controlButtonEventId].SendMessage("StartEvent", new object[] { true, null } , SendMessageOptions.DontRequireReceiver);
            }
        }

        if (virtualCameraMenu != null) virtualCameraMenu.followY = true;
    }

    public virtual bool HasPreviousEvent()
    {
        bool hasPreviousEvent = false;

        // Requires a cursor above 0, so neither index 0 nor the reset value -1 has a previous
        // event.
        for (int x = 0; x < controlButtonEvents.Length; x++)
            if (kUtils.StringsEqual(controlButtonEvents[x].buttonId, k.controlButtons.GetCurrentButton().id) && controlButtonEventId > 0)
                hasPreviousEvent = true;

        return hasPreviousEvent;
    }

    public virtual void DoPreviousEvent()
    {
        for (int x = 0; x < controlButtonEvents.Length; x++)
        {
            if (kUtils.StringsEqual(controlButtonEvents[x].buttonId, k.controlButtons.GetCurrentButton().id))
            {
                // Moves back and then fires, so with the cursor at 2 the event at index 1 is
                // started again.
                controlButtonEventId--;
                controlButtonEvents[x].templateEvents[controlButtonEventId].SendMessage("StartEvent", new object[] { true, null } , SendMessageOptions.DontRequireReceiver);
            }
        }
        if (virtualCameraMenu != null) virtualCameraMenu.followY = true;
    }

    public virtual void SetControlButtonEvent( bool _state )
    {
        isControlButtonEvent = _state;
    }

    public virtual bool IsControlButtonEvent()
    {
        return isControlButtonEvent;
    }

    public virtual void OnControlButtonClick( object[] @params )
    {
        // First time entering special events
        controlButtonEventId = -1;
        SetControlButtonEvent(true);
    }
}
