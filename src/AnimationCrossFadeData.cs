/*
 * Cross-fades an Animation from its current default clip to another clip by setting both clips'
 * weights by hand each frame. The constructor records the time window and starts the source at
 * weight 1 and the target at 0. UpdateCrossFade must then be called every frame until done becomes
 * true.
 */
using System;
using UnityScript.Lang;
using UnityEngine;
using LitJson;
using NVorbis;

[Serializable]
public class AnimationCrossFadeData
{
    public Animation anim;

    public AnimationClip clip;

    public string clipFrom;

    public string clipTo;

    public float transitionStart;

    public float transitionEnd;

    public bool done;

    public float transitionProgress;

    public AnimationCrossFadeData(Animation _anim, AnimationClip _clip, float _transitionDuration)
    {
        this.anim = _anim;
        this.clip = _clip;
        // The source is whatever clip is the default when the fade starts, so anim and anim.clip
        // must both be set.
        this.clipFrom = this.anim.clip.name;
        this.clipTo = this.clip.name;
        this.transitionStart = Time.time;
        this.transitionEnd = this.transitionStart + _transitionDuration;
        this.anim[this.clipFrom].enabled = true;
        this.anim[this.clipFrom].weight = 1;
        this.anim[this.clipTo].enabled = true;
        this.anim[this.clipTo].weight = 0f;
        this.done = false;
    }

    public virtual void UpdateCrossFade()
    {
        if (this.anim && this.transitionEnd > Time.time)
        {
            // Linear progress: with a start at 10 and a duration of 2, time 11 gives 0.5 and both
            // weights 0.5. A zero duration never reaches this division, because the else branch
            // runs on the first update.
            this.transitionProgress = (Time.time - this.transitionStart) / (this.transitionEnd - this.transitionStart);
            this.anim[this.clipFrom].weight = 1 - this.transitionProgress;
            this.anim[this.clipTo].weight = this.transitionProgress;
        }
        else
        {
            // Also reached when anim has been destroyed, and then only done is set. Otherwise
            // this ends on the target clip, which also becomes the default clip; done tells the
            // caller to stop updating.
            if (!this.anim)
            {
                this.done = true;
                return;
            }
            this.anim[this.clipFrom].enabled = false;
            this.anim[this.clipFrom].weight = 0f;
            this.anim[this.clipTo].weight = 1;
            this.anim.clip = this.clip;
            this.anim[this.clipTo].enabled = true;
            this.done = true;
        }
    }
}
