/*
 * Drives an animated camera's culling mask and sound by timeline phases. Each frame, while the
 * animated camera is the camera manager's current camera, the clip time picks a PhaseStruct. On a
 * phase change, or after the camera comes back into use, the phase's layer mask is applied and the
 * crossfade manager is told to refresh its fade texture. Texts are reactivated when enabled, and
 * the phase's sound takes over.
 */
using System;
using UnityEngine;

[Serializable]
public class PhaseStruct
{
    public float startTime;
    public float endTime;
    public LayerMask layerMask;
    public AudioSource sound;
}

[Serializable]
[AddComponentMenu("Accessories/Misc/AnimationLayerChange")]
public class AnimationLayerChange : MonoBehaviour
{
    public Animation animations;
    public kCameraControl animatedCamera;
    public PhaseStruct[] phases;
    [NonSerialized]
    public static string version = "1.0.4";
    private int currentPhase;
    private AudioSource currentSound;
    private bool lastTextState;
    private bool cameraEnabled;
    private int index;
    private float animTime;
    [HideInInspector]
    public GameObject crossfadeManager;

    public AnimationLayerChange()
    {
        phases = new PhaseStruct[0];
        currentPhase = -1;
    }

    public virtual void ActivateTexts()
    {
        k.textManager.ActivateText2Ds();
        k.textManager.ActivateLines();
        k.textManager.ActivateText3Ds();
        k.textManager.ActivateObjects();
    }

    public virtual void Update()
    {
        if (animatedCamera && k.cameraManager.GetCurrentCamera() == animatedCamera)
        {
            if (lastTextState != kGlobals.texts)
            {
                ActivateTexts();
            }
            this.animTime = animations[animations.clip.name].time;
            this.index = GetPhaseIndex(animTime);
            if (index > -1 && index < phases.Length)
            {
                if (index != currentPhase || !cameraEnabled)
                {
                    ((Camera)animatedCamera.GetComponent<Camera>()).cullingMask = phases[index].layerMask;
                    if (crossfadeManager) crossfadeManager.SendMessage("UpdateFadeTexture");
                    if (kGlobals.texts) ActivateTexts();
                    var nextSound = phases[index].sound;

                    // If the new phase has no sound, the current one stops. The same source keeps
                    // playing uninterrupted, and a different source stops the old one and starts
                    // the new one. With neither playing, nothing happens.
                    if (currentSound && !nextSound)
                    {
                        currentSound.Stop();
                        currentSound = null;
                    }
                    else if (currentSound && nextSound && currentSound == nextSound)
                    {
                    }
                    else
                    {
                        if (nextSound)
                        {
                            if (currentSound) currentSound.Stop();
                            currentSound = nextSound;
                            currentSound.Play();
                        }
                    }

                    currentPhase = index;
                    cameraEnabled = true;
                }
            }
        }
        else
        {
            // Clearing the flag makes the current phase be re-applied when the camera is used
            // again.
            cameraEnabled = false;
        }
    }

    /// <summary>
    /// Returns the first phase whose window holds the time, or the last phase once the time reaches
    /// that phase's end, and otherwise -1. For example, with windows [0,5) and [5,10), time 12
    /// gives 1 and time -1 gives -1.
    /// </summary>
    public virtual int GetPhaseIndex(float currentTime)
    {
        int phaseIndex;
        phaseIndex = -1;
        for (int i = 0; i < phases.Length; i++)
        {
            if (currentTime >= phases[i].startTime && currentTime < phases[i].endTime)
            {
                phaseIndex = i;
                break;
            }
            if (i == phases.Length - 1 && currentTime >= phases[i].endTime)
            {
                phaseIndex = i;
            }
        }
        return phaseIndex;
    }
}
