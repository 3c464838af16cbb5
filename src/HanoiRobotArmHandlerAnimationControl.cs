/*
 * Drives a robot arm's Animation components by posing clips directly instead of playing them: each
 * clip is enabled at speed zero, and its time and weight are written every Update. The in-and-out
 * clips are scrubbed from inAndOut, which also sets armReady. armReady then splits weight between
 * the off clip and three rod-facing clips, and turnState blends among those three. Each rod clip
 * is posed at the time given by heightState.
 */
using UnityEngine;
using System;

[System.Serializable]
public class HanoiRobotArmHandlerAnimationControl {
    [Range(0.0f, 1f)]
    public float armReadyQueue;
    [Range(0.0f, 1f)]
    public float armReadyInAndOut;
    [Range(0.0f, 1f)]
    public float armReady;
    [Range(0.0f, 1f)]
    public float heightState;
    [Range(0.0f, 2f)]
    public float turnStateQueue;
    [Range(0.0f, 2f)]
    public float turnStateInAndOut;
    [Range(0.0f, 2f)]
    public float turnState;
    public UnityEngine.Animation[] inAndOutAnimations = new UnityEngine.Animation[]{};
    [Range(0.0f, 2f)]
    public float inAndOut;
    public bool startIntro;
    public bool startOutro;
    /// <summary>
    /// Ceiling for every rod clip weight. It is copied from armReady whenever an off clip exists;
    /// otherwise it keeps its last value, which starts at 1.
    /// </summary>
    private float maxWeight = 1;

    /// <summary>
    /// Stores the value in the slot for its source (Queue or InAndOut) and in armReady; any other
    /// source changes only armReady. Update recomputes armReady from inAndOut each time, so a value
    /// set here lasts only until the next Update.
    /// </summary>
    public virtual void SetArmReady( float _armReady, HanoiRobotArmHandlerAnimationControlSetSource source ) {
        {
            if(source == HanoiRobotArmHandlerAnimationControlSetSource.Queue) {
                armReadyQueue = _armReady;
            } else if(source == HanoiRobotArmHandlerAnimationControlSetSource.InAndOut) {
                armReadyInAndOut = _armReady;
            }
        }
        armReady = _armReady;
    }

    /// <summary>
    /// Same scheme as SetArmReady, for the turnState that Update reads as 0 at rodFrom, 1 at
    /// rodTemp and 2 at rodTo.
    /// </summary>
    public virtual void SetTurnState( float _turnState, HanoiRobotArmHandlerAnimationControlSetSource source ) {
        {
            if(source == HanoiRobotArmHandlerAnimationControlSetSource.Queue) {
                turnStateQueue = _turnState;
            } else if(source == HanoiRobotArmHandlerAnimationControlSetSource.InAndOut) {
                turnStateInAndOut = _turnState;
            }
        }
        turnState = _turnState;
    }

    public virtual void SetArmReady( float _armReady ) {
        SetArmReady(_armReady, HanoiRobotArmHandlerAnimationControlSetSource.Queue);
    }

    public virtual float GetArmReady() {
        return armReady;
    }

    public virtual void SetTurnState( float _turnState ) {
        SetTurnState(_turnState, HanoiRobotArmHandlerAnimationControlSetSource.Queue);
    }

    public virtual void Update( HanoiRobotArmHandler handler ) {
        {
            int animationId;
            animationId = 0;
            // Time is the clip length times half of inAndOut, so inAndOut 0 to 2 spans the whole
            // clip: inAndOut 1 poses a 4 second clip at 2 seconds.
            for (; animationId < inAndOutAnimations.Length ; animationId++){
                inAndOutAnimations[animationId][inAndOutAnimations[animationId].clip.name].enabled = true;
                inAndOutAnimations[animationId][inAndOutAnimations[animationId].clip.name].weight = 1;
                inAndOutAnimations[animationId][inAndOutAnimations[animationId].clip.name].speed = 0f;
                inAndOutAnimations[animationId][inAndOutAnimations[animationId].clip.name].time = inAndOutAnimations[animationId][inAndOutAnimations[animationId].clip.name].length * inAndOut * 0.5f;
            }
        }
        // armReady follows inAndOut as a triangle: 0.5 gives 0.5, 1 gives 1, and 1.5 gives 2 - 1.5
        // = 0.5.
        if (inAndOut < 1) {
            SetArmReady(inAndOut, HanoiRobotArmHandlerAnimationControlSetSource.InAndOut);
        } else {
            SetArmReady((2 - inAndOut), HanoiRobotArmHandlerAnimationControlSetSource.InAndOut);
        }
        if ((handler != null && handler.robotAnimation != null)) {
            if (handler.offAnimationClip != null) {
                handler.robotAnimation[handler.offAnimationClip.name].enabled = true;
                handler.robotAnimation[handler.offAnimationClip.name].speed = 0f;
                // The off clip takes the weight armReady leaves, and armReady caps the rod clips:
                // with armReady 0.8 the off clip gets 0.2 and no rod clip goes above 0.8.
                handler.robotAnimation[handler.offAnimationClip.name].weight = 1 - armReady;
                maxWeight = armReady;
            }
            if (handler.rodFrom.clip != null) {
                handler.robotAnimation[handler.rodFrom.clip.name].enabled = true;
                handler.robotAnimation[handler.rodFrom.clip.name].speed = 0f;
                // From 0 to 1, rodFrom fades out as rodTemp fades in. Above 1, rodFrom is set to 0
                // in the rodTo block instead.
                if (turnState <= 1) {
                    handler.robotAnimation[handler.rodFrom.clip.name].weight = Mathf.Min(maxWeight, 1 - turnState);
                }
                // heightState is used as a clip time in seconds, so all three rod clips share one
                // height pose.
                handler.robotAnimation[handler.rodFrom.clip.name].time = heightState;
            }
            if (handler.rodTemp.clip != null) {
                handler.robotAnimation[handler.rodTemp.clip.name].enabled = true;
                handler.robotAnimation[handler.rodTemp.clip.name].speed = 0f;
                if (turnState <= 1) {
                    handler.robotAnimation[handler.rodTemp.clip.name].weight = Mathf.Min(maxWeight, turnState);
                    handler.robotAnimation[handler.rodTo.clip.name].weight = 0f;
                }
                // From 1 to 2, rodTemp fades out while rodTo fades in. For example, turnState 1.25
                // gives rodTemp min(cap, 0.75) and rodTo min(cap, 0.25).
                if (turnState > 1) {
                    handler.robotAnimation[handler.rodTemp.clip.name].weight = Mathf.Min(maxWeight, 2 - turnState);
                }
                handler.robotAnimation[handler.rodTemp.clip.name].time = heightState;
            }
            if (handler.rodTo.clip != null) {
                handler.robotAnimation[handler.rodTo.clip.name].enabled = true;
                handler.robotAnimation[handler.rodTo.clip.name].speed = 0f;
                if (turnState >= 1) {
                    handler.robotAnimation[handler.rodTo.clip.name].weight = Mathf.Min(maxWeight, turnState - 1);
                    handler.robotAnimation[handler.rodFrom.clip.name].weight = 0f;
                }
                handler.robotAnimation[handler.rodTo.clip.name].time = heightState;
            }
        }
    }
}
