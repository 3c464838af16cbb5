/*
 * Shows one organ group per timeline phase while the given kAnimationPlayer is enabled and playing
 * animation playerIndex. On entering a new phase, every group of the OrganIser is switched off and
 * the phase's group is switched on. Leaving those conditions resets currentPhase, so the group is
 * re-applied next time. Times outside all windows return -1 here, even after the last phase, so
 * the previous group stays shown.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationOrganGroupChangeStruct
{
    public float startTime;
    public float endTime;
    public int organGroupIndex;
}

[Serializable]
public class AnimationOrganGroupChange : MonoBehaviour
{
    public Animation anim;
    public kAnimationPlayer player;
    public int playerIndex;
    public AnimationOrganGroupChangeStruct[] phases;
    private OrganIser organiser;
    private int currentPhase;

    public AnimationOrganGroupChange()
    {
        phases = new AnimationOrganGroupChangeStruct[0];
        currentPhase = -1;
    }

    public virtual void Awake()
    {
        // Falls back to an OrganIser on the same GameObject when none is assigned.
        if (!organiser) organiser = (OrganIser)GetComponent(typeof(OrganIser));
    }

    public virtual void Update()
    {
        if (organiser && player.enabled && player.animationIndex == playerIndex)
        {
            float currentTime = anim[anim.clip.name].time;
            int phaseIndex = GetPhaseIndex(currentTime);
            if (phaseIndex > -1 && phaseIndex != currentPhase)
            {
                for (int i = 0; i < organiser.organGroups.Length; i++)
                {
                    // Every group is switched off first, so only the phase's group remains on.
                    organiser.SwitchOrgans(i, false);
                }
                organiser.SwitchOrgans(phases[phaseIndex].organGroupIndex, true);
                currentPhase = phaseIndex;
            }
        }
        else
        {
            currentPhase = -1;
        }
    }

    private int GetPhaseIndex(float currentTime)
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
        }
        return phaseIndex;
    }
}
