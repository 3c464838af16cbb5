/*
 * Lays out one numbered button in the ordered stack held by templateEventManager and applies its
 * settings when the event starts. Each Update, in edit mode too, clamps index to the manager's
 * buttons array, reports any index change, and places the object on local z behind the previous
 * button and on x by half its width. On start, it either hands off to an overriding toggle whose
 * state is on, or makes the button current, may update the info page, and passes toolButtons to
 * the manager. forceSettings, set on that start and cleared by ResetDelay, keeps text visibility
 * enforced during play.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[ExecuteInEditMode()]
[Serializable()]
public class TemplateEventButton : TemplateEvent
{

    /// <summary>
    /// Slot in the manager's buttons array; Update clamps it, so with three buttons an index of 5
    /// becomes 2.
    /// </summary>
    public int index = 0;
    public bool visible = true;
    public bool resetOnClick = true;
    public TemplateEventButtonToolbuttonSettings toolButtons = new TemplateEventButtonToolbuttonSettings();
    /// <summary>
    /// Last index sent to the manager, so SetButtonIndex runs only when index changes.
    /// </summary>
    private int lastIndex = 0;
    private TemplateEventButtonToggle overriddenBy;
    /// <summary>
    /// While true, Update re-applies the configured text game visibility in play mode.
    /// </summary>
    private bool forceSettings = false;

    public override void Awake()
    {
        base.Awake();
        this.color = new Color((float)0.5, (float)0.5, (float)1, (float)1);
    }

    public override void SetName()
    {
        this.gameObject.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("[Button] #", this.index), " "), this.id), "");
        this.details = "";
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        if (this.templateEventManager)
        {
            this.index = Mathf.Clamp(this.index, 0, this.templateEventManager.buttons.Length - 1);
            if (this.lastIndex != this.index)
            {
                this.templateEventManager.SetButtonIndex(this, this.index);
                this.lastIndex = this.index;
            }
            if (this.index > 0 && this.templateEventManager.buttons[this.index - 1])
            {
                // Keeps a 0.5 gap behind the previous button: at z 10 with depth 2, and this depth
                // 4, the limit is 10 - (1 + 2 + 0.5) = 6.5; Min only lets the button move back,
                // never forward.
                float z = Mathf.Min(this.templateEventManager.buttons[this.index - 1].transform.localPosition.z - (this.templateEventManager.buttons[this.index - 1].transform.localScale.z * (float)0.5 + this.transform.localScale.z * (float)0.5 + (float)0.5), this.transform.localPosition.z);
                Vector3 positionZ = this.transform.localPosition;
                positionZ.z = z;
                this.transform.localPosition = positionZ;
            }
            else
            {
                // Without a usable predecessor the only rule is that z stays at or below 0.
                float z = Mathf.Min(this.transform.localPosition.z, (float)0);
                Vector3 positionZ = this.transform.localPosition;
                positionZ.z = z;
                this.transform.localPosition = positionZ;
            }

            // Half the width, so the left edge sits at local x 0; the result is also copied into
            // localPosition.
            float x = this.transform.localScale.x * (float)0.5;
            Vector3 positionX = this.transform.localPosition;
            positionX.x = x;
            this.transform.localPosition = positionX;
            this.localPosition = this.transform.localPosition;
        }
        if (Application.isPlaying)
        {
            if (this.toolButtons.sound.dependence.Length > 0 && k.controlButtons.GetState(this.id))
            {
                this.toolButtons.sound.UpdateExternalAudioDependence();
            }

            // Fires only when the global flag differs, so visibility is not set again every frame.
            if (this.forceSettings && this.toolButtons.textGame.setVisibility && kGlobals.textGameVisible != this.toolButtons.textGame.visible)
            {
                k.control.SetTextGameVisible(this.toolButtons.textGame.visible);
            }
        }
    }

    public override void StartEventSpecific(object[] param)
    {
        int i = default(int);
        bool state = false;
        // The toggle's state is read as a button first, then as an icon; if neither is found,
        // state stays false.
        if (this.overriddenBy)
        {
            if (k.controlButtons.GetButton(this.overriddenBy.id) != null)
            {
                state = k.controlButtons.GetState(this.overriddenBy.id);
            }
            else if (k.controlIcons.GetIcon(this.overriddenBy.id) != null)
            {
                state = k.controlIcons.GetState(this.overriddenBy.id);
            }
        }
        if (this.overriddenBy && state != false)
        {
            // Starts the toggle's own entry for this button instead; break stops at the first
            // match.
            for (i = 0; i < this.overriddenBy.buttonEvents.Length; i++)
            {
                if (this.overriddenBy.buttonEvents[i].button == this)
                {
                    this.overriddenBy.StartButtonEventOnEnable(i);
                    break;
                }
            }
        }
        else
        {
            ControlButtonStruct button = kService.controlButtons.GetButton(this.id);
            if (button != null && !button.toggle)
            {
                kService.controlButtons.SetCurrentButton(button);
                if (k.control.automated.changeInfo && !button.toggle)
                {
                    InfoStruct info = k.infos.GetInfo(button.infoId);
                    // Shows the info page when the button's info has text; otherwise hides it if
                    // it is the current page.
                    if (info != null && info.HasText())
                    {
                        k.infoPage.SetInfo(info);
                        k.control.SetInfoVisible(true);
                    }
                    else
                    {
                        if (k.pageManager.GetCurrentPage() == k.infoPage)
                        {
                            k.infoPage.Hide();
                        }
                        k.control.SetInfoVisible(false);
                    }
                }
            }
            // The tool button settings are applied between the start and end registration calls.
            this.RegisterEventStart();
            this.templateEventManager.SetToolButtons(this.toolButtons);
            this.RegisterEventEnd();
            this.forceSettings = true;
        }
    }

    public override void ResetDelay()
    {
        base.ResetDelay();
        this.forceSettings = false;
    }

    public override void OverrideButton(TemplateEventButtonToggle _overriddenBy)
    {
        // Checked again at every start, so setting it changes later starts only.
        this.overriddenBy = _overriddenBy;
    }

    public override void AddParentEvent(TemplateEvent _parentEvent)
    {
    }

    public override void Main()
    {
    }
}
