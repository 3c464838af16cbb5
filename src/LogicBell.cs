/*
 * Drives a bell demonstration as a Logic step. The mode field picks which clip, sounds, overlays
 * (waves, colors, arrows) and player window are used, and one on/off switch state, mirrored in the
 * control button "Kapcsolo", decides whether they run. Entering or continuing the logic calls
 * StartMode, which first reads the button into switchState and then sets up the current mode. A
 * button click only raises the switchClick flag. The next Update flips switchState through
 * SwitchClick(int), which writes the button, replays the switch animation and reruns the mode's
 * Setup method, while UpdateSwitchAnimation pins the switch animation at its ends every frame.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using Boo.Lang.Runtime;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using LitJson;

[System.SerializableAttribute()]
public class LogicBell : Logic
{
    /// <summary>
    /// Selects the setup path in StartMode and SwitchClick(int); None configures nothing beyond
    /// reading the switch.
    /// </summary>
    public LogicBellMode mode;
    public UnityEngine.Animation switchAnimation;
    public UnityEngine.Animation ringAnimation;
    public UnityEngine.AnimationClip ringingClip;
    public UnityEngine.AnimationClip notRingingClip;
    public UnityEngine.AudioSource ringSoundSingle;
    public UnityEngine.AudioSource ringSoundLooped;
    public UnityEngine.GameObject wavesParent;
    public UnityEngine.GameObject colorsParent;
    public UnityEngine.GameObject arrowsParent;
    public kAnimationPlayer player;
    /// <summary>
    /// Pending toggle request raised by SwitchClick() and consumed in Update, so several clicks
    /// within one frame produce a single toggle.
    /// </summary>
    public bool switchClick;
    public kWindow windowNotes;
    /// <summary>
    /// Current on/off state of the switch; it is overwritten from the control button whenever
    /// UpdateSwitchState runs.
    /// </summary>
    bool switchState;
    
    public LogicBell()
    {
        this.mode = LogicBellMode.None;
    }
    
    public override void Awake()
    {
        base.Awake();
    }
    
    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);
        StartMode();
    }
    
    public override void DoContinueLogic()
    {
        base.DoContinueLogic();
        StartMode();
    }
    
    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        EndMode();
    }
    
    public virtual void EndMode()
    {
    }
    
    public override void DoGetCurrentQuestion()
    {
        base.DoGetCurrentQuestion();
    }
    
    public override void DoStartCurrentQuestion()
    {
        base.DoStartCurrentQuestion();
    }
    
    public override void Update()
    {
        int state;
        base.Update();
        // A pending click inverts the current state: on passes 0 and turns it off, off passes 1
        // and turns it on; the flag is cleared afterwards so the toggle happens once.
        if (switchClick) {
            if (switchState) {
                state = 0;
            }
            else {
                state = 1;
            }
            SwitchClick(state);
            switchClick = false;
        }
        UpdateSwitchAnimation();
    }
    
    public virtual void UpdateSwitchAnimation()
    {
        // The switch clip plays at speed +4 or -4 (see UpdateSwitchState), so its time can run
        // past either end; once it drops below 0 or exceeds the clip length it is clamped to that
        // end and frozen with speed 0, leaving the switch resting at the end it was heading to.
        if ((bool)switchAnimation && switchAnimation.isPlaying) {
            AnimationState animationState = switchAnimation[switchAnimation.clip.name];
            if (!(animationState.time >= 0)) {
                animationState.time = ((float)(0));
                animationState.speed = ((float)(0));
            }
            else if (!(animationState.time <= animationState.length)) {
                animationState.time = animationState.length;
                animationState.speed = ((float)(0));
            }
        }
    }
    
    public override void SwitchClick()
    {
        // Ignored while the logic is inactive; otherwise the toggle is deferred to the next
        // Update.
        if (isActive) {
            switchClick = true;
        }
    }
    
    public override void OnControlButtonClick(object[] @params)
    {
        // Parameters arrive as an object array; the first is coerced through the Boo runtime when
        // it is not already a ControlButtonStruct, and only the button with id "Kapcsolo" is
        // handled.
        object obj = @params[0];
        if (!(obj is ControlButtonStruct)) {
            obj = RuntimeServices.Coerce(obj, typeof(ControlButtonStruct));
        }
        ControlButtonStruct button = (ControlButtonStruct)obj;
        if (button.id == "Kapcsolo") {
            SwitchClick();
        }
    }
    
    public override void UpdateButtonState()
    {
        // Pushes the local state to the shared control button, the reverse of UpdateSwitchState.
        k.controlButtons.SetState("Kapcsolo", switchState);
    }
    
    public override void UpdateSwitchState()
    {
        switchState = k.controlButtons.GetState("Kapcsolo");
        // The button is read back as the source of truth, and the switch clip plays forward at
        // four times speed when on and backward when off; for example a clip of length 0.5
        // reverses from its end to 0 in 0.125 seconds, where UpdateSwitchAnimation freezes it.
        switchAnimation[switchAnimation.clip.name].speed = ((switchState ? 4 : -4));
        switchAnimation.Play();
    }
    
    public override void ResetLogic()
    {
        base.ResetLogic();
    }
    
    public override void ResetData()
    {
        base.ResetData();
    }
    
    public override void OnWindowHide(object[] @params)
    {
        object obj = @params[0];
        if (!(obj is kCustomWindow)) {
            obj = RuntimeServices.Coerce(obj, typeof(kCustomWindow));
        }
        kCustomWindow window = (kCustomWindow)obj;
        // Reacts only when the hidden window is the player, the logic is active and the mode is
        // Ring, reapplying the ring setup for the current switch state.
        if (window == player) {
            if (isActive) {
                if (mode == LogicBellMode.Ring) {
                    SetupRing();
                }
            }
        }
    }
    
    public override void ForceButtonState(bool state)
    {
        // The button is set first so that UpdateSwitchState, which reads the button, adopts the
        // forced state and animates the switch.
        k.controlButtons.SetState("Kapcsolo", state);
        UpdateSwitchState();
    }
    
    public virtual void StartMode()
    {
        // Syncing switchState from the button first lets each mode start from the state the button
        // was left in; the Slow, Electromagnet and Forces modes then force it on.
        UpdateSwitchState();
        switch (mode) {
            case LogicBellMode.None: {
                break;
            }
            case LogicBellMode.Ring: {
                if ((bool)windowNotes) {
                    windowNotes.Hide();
                }
                // Ring mode uses the not-ringing clip while the other modes use the ringing clip;
                // the clip is reassigned and played only when it differs, so re-entering the same
                // mode does not restart it.
                if (ringAnimation.clip != notRingingClip) {
                    ringAnimation.clip = notRingingClip;
                    ringAnimation.Play();
                }
                SetArrowsVisible(false);
                // Ring mode hides the player and the arrows; SetupRing then drives the bell only
                // through animation speed and the looped sound.
                player.Hide();
                SetupRing();
                break;
            }
            case LogicBellMode.Slow: {
                ForceButtonState(true);
                if ((bool)windowNotes) {
                    windowNotes.Hide();
                }
                if (ringAnimation.clip != ringingClip) {
                    ringAnimation.clip = ringingClip;
                    ringAnimation.Play();
                }
                SetArrowsVisible(false);
                SetupSlow();
                break;
            }
            case LogicBellMode.Electromagnet: {
                ForceButtonState(true);
                if ((bool)windowNotes) {
                    windowNotes.Show();
                }
                if (ringAnimation.clip != ringingClip) {
                    ringAnimation.clip = ringingClip;
                    ringAnimation.Play();
                }
                SetArrowsVisible(false);
                SetupElectromagnet();
                break;
            }
            case LogicBellMode.Forces: {
                ForceButtonState(true);
                if ((bool)windowNotes) {
                    windowNotes.Hide();
                }
                if (ringAnimation.clip != ringingClip) {
                    ringAnimation.clip = ringingClip;
                    ringAnimation.Play();
                }
                SetArrowsVisible(true);
                SetupForces();
                break;
            }
        }
    }
    
    public virtual void SwitchClick(int state)
    {
        // Any value other than 1 turns the switch off.
        switchState = ((((state == 1 ? 1 : 0)) != 0));
        // If any of the three components is missing, only switchState changes; the button, the
        // switch animation and the mode setup are left as they were.
        if ((bool)switchAnimation && (bool)ringAnimation && (bool)ringSoundLooped) {
            // Writing then reading the button keeps switchState and the button in agreement and
            // starts the switch animation in the new direction.
            UpdateButtonState();
            UpdateSwitchState();
            switch (mode) {
                case LogicBellMode.None: {
                    break;
                }
                case LogicBellMode.Ring: {
                    SetupRing();
                    break;
                }
                case LogicBellMode.Slow: {
                    SetupSlow();
                    break;
                }
                case LogicBellMode.Electromagnet: {
                    SetupElectromagnet();
                    break;
                }
                case LogicBellMode.Forces: {
                    SetupForces();
                    break;
                }
            }
        }
    }
    
    public virtual void SetupRing()
    {
        SetWavesVisible(false);
        SetColorsVisible(false);
        // The single-shot sound is stopped in both states so it does not overlap the looped one.
        ringSoundSingle.Stop();
        if (switchState) {
            // On: the current clip plays at speed 40 together with the looped sound.
            ringAnimation[ringAnimation.clip.name].speed = ((float)(40));
            ringSoundLooped.Play();
        }
        else {
            // Off: speed 0 and time 0 park the clip on its first frame, and the loop is silenced.
            ringAnimation[ringAnimation.clip.name].speed = ((float)(0));
            ringAnimation[ringAnimation.clip.name].time = ((float)(0));
            ringSoundLooped.Stop();
        }
    }
    
    public virtual void SetupSlow()
    {
        // The looped ring sound is stopped before the player-based setup; when no player is
        // assigned nothing else changes.
        ringSoundLooped.Stop();
        if ((bool)player) {
            if (switchState) {
                SetWavesVisible(true);
                SetColorsVisible(true);
                // Slow mode shows the player's animation index 3; SetupElectromagnet uses index 0.
                player.animationIndex = (3);
                player.Show();
                // Played only when not already playing, so toggling does not restart the ring
                // animation mid-cycle.
                if (!ringAnimation.isPlaying) {
                    ringAnimation.Play();
                }
            }
            else {
                SetWavesVisible(false);
                SetColorsVisible(false);
                player.Hide();
                ringAnimation.Stop();
            }
        }
    }
    
    public virtual void SetupElectromagnet()
    {
        ringSoundLooped.Stop();
        if ((bool)player) {
            if (switchState) {
                SetWavesVisible(true);
                SetColorsVisible(true);
                player.animationIndex = (0);
                player.Show();
                if (!ringAnimation.isPlaying) {
                    ringAnimation.Play();
                }
            }
            else {
                SetWavesVisible(false);
                SetColorsVisible(false);
                player.Hide();
                ringAnimation.Stop();
            }
        }
    }
    
    public virtual void SetupForces()
    {
        ringSoundLooped.Stop();
        if ((bool)player) {
            if (switchState) {
                SetWavesVisible(true);
                SetColorsVisible(true);
                // Unlike the Slow and Electromagnet setups, no animationIndex is set here, so the
                // player shows whichever index it last had.
                player.Show();
                if (!ringAnimation.isPlaying) {
                    ringAnimation.Play();
                }
            }
            else {
                SetWavesVisible(false);
                SetColorsVisible(false);
                player.Hide();
                ringAnimation.Stop();
            }
        }
    }
    
    public virtual void SetWavesVisible(bool visible)
    {
        if ((bool)wavesParent) {
            // GetComponentsInChildren includes the parent itself and, with this overload, skips
            // inactive children; every renderer found gets the same enabled value.
            Component[] componentsInChildren = wavesParent.GetComponentsInChildren(typeof(Renderer));
            for (int i = 0; i < componentsInChildren.Length; i++) {
                Renderer renderer = (Renderer)componentsInChildren[i];
                renderer.enabled = visible;
            }
        }
    }
    
    public virtual void SetColorsVisible(bool visible)
    {
        if ((bool)colorsParent) {
            Component[] componentsInChildren = colorsParent.GetComponentsInChildren(typeof(Renderer));
            for (int i = 0; i < componentsInChildren.Length; i++) {
                Renderer renderer = (Renderer)componentsInChildren[i];
                renderer.enabled = visible;
            }
        }
    }
    
    public virtual void SetArrowsVisible(bool visible)
    {
        if ((bool)arrowsParent) {
            // Arrows are shown only by the Forces branch of StartMode.
            Component[] componentsInChildren = arrowsParent.GetComponentsInChildren(typeof(Renderer));
            for (int i = 0; i < componentsInChildren.Length; i++) {
                Renderer renderer = (Renderer)componentsInChildren[i];
                renderer.enabled = visible;
            }
        }
    }
    
    public virtual void ResetWaves()
    {
        SetWavesVisible(false);
    }
    
    public virtual void ResetColors()
    {
        SetColorsVisible(false);
    }
    
    public override void ResetObjects()
    {
        // Arrows are not hidden here; StartMode sets their visibility for each mode.
        ResetWaves();
        ResetColors();
    }
    
    public override void ResetSounds()
    {
        // Only the looped sound is stopped here; ringSoundSingle is stopped by SetupRing.
        if ((bool)ringSoundLooped) {
            ringSoundLooped.Stop();
        }
    }
    
    public virtual void ResetWindowNotes()
    {
        if ((bool)windowNotes) {
            windowNotes.Hide();
        }
    }
    
    public override void ResetWindows()
    {
        base.ResetWindows();
        ResetWindowNotes();
    }
    
    public override void ResetPlayer()
    {
        if ((bool)player) {
            player.Hide();
        }
    }
}
