/*
 * Lets one toggle control run per-button event lists. Each TemplateEventButtonToggleEvents entry
 * pairs a TemplateEventButton with events to start while the toggle is on or off, tool-button
 * settings and an overrideProgress flag. When the toggle event starts, it finds the entry whose
 * button id equals the current control button's id and runs that entry's enable or disable side,
 * chosen by the toggle's own control state. In play mode, Start hands the toggle to every entry
 * button marked overrideProgress, so those buttons run this toggle's enable entry instead of their
 * own settings while the toggle is on. In the editor, Awake builds entries from the manager's
 * buttons, Start moves legacy click-on-disable data into disable lists, and the edit block applies
 * bulk changes to chosen entries.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// Inspector scratch values that SetupButtonEvents copies into the entries picked by
/// buttonEventIndexes. After each run most of them are reset, so one edit is applied once.
/// </summary>
[Serializable()]
public class TemplateEventButtonToggleEventsEdit
{

    public TemplateEventButton button;
    public TemplateEvent addEnableEvent;
    public TemplateEvent addDisableEvent;
    public TemplateEvent[] enableEvents = new TemplateEvent[] { };
    public TemplateEvent[] disableEvents = new TemplateEvent[] { };
    /// <summary>
    /// Tool settings are copied only when this is true, so an untouched default settings object
    /// never overwrites an entry's own settings.
    /// </summary>
    public bool setToolButtons = false;
    public TemplateEventButtonToolbuttonSettings toolButtons = new TemplateEventButtonToolbuttonSettings();
    /// <summary>
    /// Gates overrideProgress the same way; while this is false, the value below is ignored.
    /// </summary>
    public bool setOverrideProgress = false;
    public bool overrideProgress = false;
    /// <summary>
    /// Indexes into buttonEvents; values out of range match no entry and so change nothing. For
    /// example, {0, 2} with three entries edits the first and third entries.
    /// </summary>
    public int[] buttonEventIndexes = new int[] { };
    public bool setup = false;
    [HideInInspector()]
    public bool setButtonClickOnDisable = false;
    [HideInInspector()]
    public bool buttonClickOnDisable = false;
}

/// <summary>
/// One entry per button. The name is the entry's label and is refreshed from the button id in the
/// editor.
/// </summary>
[Serializable()]
public class TemplateEventButtonToggleEvents
{

    [HideInInspector()]
    public string name = "";
    public TemplateEventButton button;
    public TemplateEventButtonToolbuttonSettings toolButtons = new TemplateEventButtonToolbuttonSettings();
    public TemplateEvent[] enableEvents = new TemplateEvent[] { };
    public TemplateEvent[] disableEvents = new TemplateEvent[] { };
    /// <summary>
    /// Read by OverrideButtons when play starts.
    /// </summary>
    public bool overrideProgress = false;
    /// <summary>
    /// Legacy flag: when set, StartButtonEventOnDisable replays the button's own event instead of
    /// the disable list. UpdateDeprecated converts it in the editor.
    /// </summary>
    [HideInInspector()]
    public bool buttonClickOnDisable = false;
}

[ExecuteInEditMode()]
[Serializable()]
public class TemplateEventButtonToggle : TemplateEventButton
{

    /// <summary>
    /// An entry's position in this array is the index passed to StartButtonEventOnEnable and
    /// StartButtonEventOnDisable, including by overridden buttons that search this array for
    /// themselves.
    /// </summary>
    public TemplateEventButtonToggleEvents[] buttonEvents = new TemplateEventButtonToggleEvents[] { };
    public TemplateEventButtonToggleEventsEdit edit = new TemplateEventButtonToggleEventsEdit();

    public override void Awake()
    {
        base.Awake();
        int i = default(int);
        if (!Application.isPlaying)
        {
            // In the editor, an empty list is filled once from the manager's buttons. After that,
            // names are refreshed from button ids.
            if (this.buttonEvents.Length == 0)
            {
                this.InitButtonEvents();
            }
            for (i = 0; i < this.buttonEvents.Length; i++)
            {
                if (this.buttonEvents[i].button)
                {
                    this.buttonEvents[i].name = this.buttonEvents[i].button.id;
                }
            }
        }
        // A lighter blue than the 0.5, 0.5, 1 that base.Awake has just set for a plain button.
        this.color = new Color((float)0.75, (float)0.75, (float)1, (float)1);
    }

    public override void Start()
    {
        base.Start();
        // Overrides are registered only while playing; in the editor the legacy data is migrated
        // instead.
        if (Application.isPlaying)
        {
            this.OverrideButtons();
        }
        else
        {
            this.UpdateDeprecated();
        }
    }

    /// <summary>
    /// For each entry still carrying buttonClickOnDisable, checks whether its button is already in
    /// the disable list. If not, it appends the button object's TemplateEvent and clears the flag.
    /// When the button is already listed, the flag is left as it is.
    /// </summary>
    public override void UpdateDeprecated()
    {
        int i = default(int);
        int k = default(int);
        for (i = 0; i < this.buttonEvents.Length; i++)
        {
            if (this.buttonEvents[i].buttonClickOnDisable)
            {
                bool found = false;
                for (k = 0; k < this.buttonEvents[i].disableEvents.Length; k++)
                {
                    if (this.buttonEvents[i].disableEvents[k] == this.buttonEvents[i].button)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // GetComponent returns the first TemplateEvent on the button's game object,
                    // which is the button itself unless another TemplateEvent comes before it on
                    // that object.
                    this.buttonEvents[i].disableEvents = (TemplateEvent[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TemplateEvent), new Array[] { this.buttonEvents[i].disableEvents, new TemplateEvent[] { (TemplateEvent)this.buttonEvents[i].button.gameObject.GetComponent(typeof(TemplateEvent)) } });
                    this.buttonEvents[i].buttonClickOnDisable = false;
                }
            }
        }
    }

    public override void OverrideButtons()
    {
        int i = default(int);
        for (i = 0; i < this.buttonEvents.Length; i++)
        {
            // Only entries with overrideProgress take over their button's StartEventSpecific; the
            // button then runs this toggle's enable entry while the toggle is on.
            if (this.buttonEvents[i].overrideProgress && this.buttonEvents[i].button)
            {
                // A button keeps a single overriding toggle, so when several toggles claim the
                // same button, the one whose Start runs last wins.
                this.buttonEvents[i].button.OverrideButton(this);
            }
        }
    }

    /// <summary>
    /// Applies the edit block to the selected entries in a fixed order: button, single add events,
    /// full lists, tool settings, then overrideProgress. Most edit fields are reset afterwards.
    /// </summary>
    public override void SetupButtonEvents()
    {
        int i = default(int);
        for (i = 0; i < this.buttonEvents.Length; i++)
        {
            // An empty index list applies the edit to every entry.
            if (this.edit.buttonEventIndexes.Length == 0 || this.IsIntInArray(i, this.edit.buttonEventIndexes))
            {
                if (this.edit.button)
                {
                    this.buttonEvents[i].button = this.edit.button;
                }
                if (this.edit.addEnableEvent)
                {
                    // Single add events are appended first. A non-empty full list assigned
                    // afterwards replaces them.
                    this.buttonEvents[i].enableEvents = (TemplateEvent[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TemplateEvent), new Array[] { this.buttonEvents[i].enableEvents, new TemplateEvent[] { this.edit.addEnableEvent } });
                }
                if (this.edit.addDisableEvent)
                {
                    this.buttonEvents[i].disableEvents = (TemplateEvent[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TemplateEvent), new Array[] { this.buttonEvents[i].disableEvents, new TemplateEvent[] { this.edit.addDisableEvent } });
                }
                if (this.edit.enableEvents.Length > 0)
                {
                    // The same array instance is shared by every edited entry, not copied.
                    this.buttonEvents[i].enableEvents = this.edit.enableEvents;
                }
                if (this.edit.disableEvents.Length > 0)
                {
                    this.buttonEvents[i].disableEvents = this.edit.disableEvents;
                }
                if (this.edit.setToolButtons)
                {
                    // All edited entries share this one settings instance. The reset below gives
                    // the edit block a new instance, so later inspector changes do not reach those
                    // entries.
                    this.buttonEvents[i].toolButtons = this.edit.toolButtons;
                }
                if (this.edit.setOverrideProgress)
                {
                    this.buttonEvents[i].overrideProgress = this.edit.overrideProgress;
                }
            }
        }
        // Index selection, setup and the overrideProgress values are not reset here, so they carry
        // over to the next edit.
        this.edit.button = null;
        this.edit.setButtonClickOnDisable = false;
        this.edit.addEnableEvent = null;
        this.edit.addDisableEvent = null;
        // Fresh arrays are assigned rather than clearing the old ones in place, because the old
        // arrays may now be shared with entries.
        this.edit.enableEvents = new TemplateEvent[] { };
        this.edit.disableEvents = new TemplateEvent[] { };
        this.edit.toolButtons = new TemplateEventButtonToolbuttonSettings();
        this.edit.setToolButtons = false;
    }

    public override void Update()
    {
        base.Update();
        // Setting setup in the inspector runs the edit once; the flag is then cleared.
        if (this.edit.setup)
        {
            this.SetupButtonEvents();
            this.edit.setup = false;
        }
    }

    /// <summary>
    /// Linear scan that stops at the first match; an empty array returns false.
    /// </summary>
    public override bool IsIntInArray(int integer, int[] array)
    {
        int i = 0;
        for (; i < array.Length; i++)
        {
            if (array[i] == integer) return true;
        }
        return false;
    }

    /// <summary>
    /// Appends one entry for each non-null, non-toggle manager button, in manager order, with empty
    /// lists and overrideProgress false. Without a manager nothing is added. Awake calls it only
    /// while the list is empty, so entries are not duplicated there.
    /// </summary>
    public override void InitButtonEvents()
    {
        int i = default(int);
        if (this.templateEventManager)
        {
            for (i = 0; i < this.templateEventManager.buttons.Length; i++)
            {
                // Other toggles are skipped so a toggle never lists toggle buttons.
                if (this.templateEventManager.buttons[i] && !(TemplateEventButtonToggle)this.templateEventManager.buttons[i].gameObject.GetComponent(typeof(TemplateEventButtonToggle)))
                {
                    TemplateEventButtonToggleEvents buttonEvent = new TemplateEventButtonToggleEvents();
                    buttonEvent.button = this.templateEventManager.buttons[i];
                    buttonEvent.name = this.templateEventManager.buttons[i].id;
                    this.buttonEvents = (TemplateEventButtonToggleEvents[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(TemplateEventButtonToggleEvents), new Array[] { this.buttonEvents, new TemplateEventButtonToggleEvents[] { buttonEvent } });
                }
            }
        }
    }

    /// <summary>
    /// Expects the clicked icon as the first parameter and coerces it to ControlIconStruct if
    /// needed. The event starts with null parameters only when this id has an icon and the clicked
    /// icon has the same id.
    /// </summary>
    public override void OnControlIconClick(object[] _params)
    {
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(k.controlIcons.GetIcon(this.id), null))
        {
            int i = default(int);
            ControlIconStruct icon = null;
            string iconId = null;
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(k.controlIcons.GetIcon(this.id), null))
            {
                object clicked = _params[0];
                if (!(clicked is ControlIconStruct)) clicked = Boo.Lang.Runtime.RuntimeServices.Coerce(clicked, typeof(ControlIconStruct));
                icon = (ControlIconStruct)clicked;
                ControlIconStruct c = icon;
                if (c != null)
                {
                    iconId = c.id;
                }
            }
            // Only a click on this event's own icon starts it.
            if (this.id == iconId)
            {
                this.StartEvent(null);
            }
        }
    }

    public override void OnControlButtonClick(object[] _params)
    {
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(k.controlButtons.GetButton(this.id), null))
        {
            int i = default(int);
            ControlButtonStruct button = null;
            string buttonId = null;
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(k.controlButtons.GetButton(this.id), null))
            {
                object clicked = _params[0];
                if (!(clicked is ControlButtonStruct)) clicked = Boo.Lang.Runtime.RuntimeServices.Coerce(clicked, typeof(ControlButtonStruct));
                button = (ControlButtonStruct)clicked;
                ControlButtonStruct c = button;
                if (c != null)
                {
                    buttonId = c.id;
                }
            }
        }
    }

    /// <summary>
    /// Draws the base label, then one label for each entry's button below it.
    /// </summary>
    public override void SetLabel()
    {
        base.SetLabel();
        this.SetButtonsLabel();
    }

    public override void SetButtonsLabel()
    {
        int i = default(int);
        int j = default(int);
        if (this.gizmoLabel)
        {
            for (i = 0; i < this.buttonEvents.Length; i++)
            {
                if (this.buttonEvents[i].button && this.buttonEvents[i].button)
                {
                    // posY feeds the z part of the offset, which is then turned by this object's
                    // rotation. With pixelSize 1 and charY 10, entry 0 sits at -20 and entry 1 at
                    // -30.
                    float posX = 0;
                    // Each label sits one text line lower than the last, starting two lines below
                    // the origin.
                    float posY = (i + 2) * this.gizmoLabel.pixelSize * this.gizmoLabel.charY * -1;
                    this.gizmoLabel.SetLabel(this.gameObject, this.buttonEvents[i].button.id, this.color, this.transform.rotation * new Vector3(posX, (float)0, posY));
                }
            }
        }
    }

    /// <summary>
    /// Starts each disable event with null parameters, in list order.
    /// </summary>
    public override void StartButtonEventOnDisable(int i)
    {
        int k = default(int);
        // The legacy flag replays the button click instead of the disable list.
        if (this.buttonEvents[i].buttonClickOnDisable)
        {
            this.buttonEvents[i].button.StartEvent(null);
        }
        else
        {
            for (k = 0; k < this.buttonEvents[i].disableEvents.Length; k++)
            {
                this.buttonEvents[i].disableEvents[k].StartEvent(null);
            }
        }
    }

    /// <summary>
    /// Sets the entry's tool settings through the manager before any enable event starts. Both this
    /// toggle's StartEventSpecific and an overridden button's StartEventSpecific call it.
    /// </summary>
    public override void StartButtonEventOnEnable(int i)
    {
        int j = default(int);
        this.templateEventManager.SetToolButtons(this.buttonEvents[i].toolButtons);
        for (j = 0; j < this.buttonEvents[i].enableEvents.Length; j++)
        {
            this.buttonEvents[i].enableEvents[j].StartEvent(null);
        }
    }

    public override void StartEventSpecific(object[] param)
    {
        int i = default(int);
        this.RegisterEventStart();
        // Assumes a current button is set; it selects the entry whose button id matches.
        string buttonId = k.controlButtons.GetCurrentButton().id;
        // Only the first matching entry runs. With no match, only the start and end registrations
        // happen.
        for (i = 0; i < this.buttonEvents.Length; i++)
        {
            if (this.buttonEvents[i].button && this.buttonEvents[i].button.id == buttonId)
            {
                bool state = default(bool);
                // The state of this toggle comes from its control button, or from its icon if
                // there is no button; with neither, it is false and the disable list runs.
                if (k.controlButtons.GetButton(this.id) != null)
                {
                    state = k.controlButtons.GetState(this.id);
                }
                else if (k.controlIcons.GetIcon(this.id) != null)
                {
                    state = k.controlIcons.GetState(this.id);
                }
                if (state)
                {
                    this.StartButtonEventOnEnable(i);
                }
                else
                {
                    this.StartButtonEventOnDisable(i);
                }
                break;
            }
        }
        this.RegisterEventEnd();
    }

    public override void Main()
    {
    }
}
