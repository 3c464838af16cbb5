/*
 * Freezes a scene while a hint is on screen, acting only in Hint mode. OnHintShow stores each
 * animation's default-clip speed in animationSpeeds, sets it to zero, and disables every
 * ParticleEmitter under the particle parents. OnHintHide writes the stored speeds back and
 * re-enables the emitters. The first parameter must be a HintStruct, or the cast throws.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationFreezeHandler : MonoBehaviour
{
    public AnimationFreezeMode mode;
    public Animation[] animations;
    public GameObject[] particleParents;
    private float[] animationSpeeds;

    public AnimationFreezeHandler()
    {
        mode = AnimationFreezeMode.Hint;
        animationSpeeds = new float[0];
    }

    public virtual void Awake()
    {
        // Sized to match animations. Entries stay 0 until a show, so a hide without a prior show
        // leaves every clip stopped.
        animationSpeeds = new float[animations.Length];
    }

    public virtual void OnHintShow(object[] @params)
    {
        HintStruct hintStruct = (HintStruct)@params[0];
        int i;
        ParticleEmitter j;
        if (mode == AnimationFreezeMode.Hint)
        {
            i = 0;
            for (; i < animations.Length; i++)
            {
                // The speed is saved before zeroing, since saving it afterwards would store 0.
                animationSpeeds[i] = animations[i][animations[i].clip.name].speed;
                animations[i][animations[i].clip.name].speed = 0;
            }
            i = 0;
            for (; i < particleParents.Length; i++)
            {
                int n;
                n = 0;
                // Emitters are found afresh on each call, so children added after a show are still
                // re-enabled on hide.
                Component[] particleEmitters = particleParents[i].GetComponentsInChildren(typeof(ParticleEmitter));
                for (n = 0; n < particleEmitters.Length; n++)
                {
                    ((ParticleEmitter)particleEmitters[n]).enabled = false;
                }
            }
        }
    }

    public virtual void OnHintHide(object[] @params)
    {
        HintStruct hintStruct = (HintStruct)@params[0];
        int i;
        ParticleEmitter j;
        if (mode == AnimationFreezeMode.Hint)
        {
            i = 0;
            for (; i < animations.Length; i++)
            {
                animations[i][animations[i].clip.name].speed = animationSpeeds[i];
            }
            i = 0;
            for (; i < particleParents.Length; i++)
            {
                int n;
                n = 0;
                Component[] particleEmitters = particleParents[i].GetComponentsInChildren(typeof(ParticleEmitter));
                for (n = 0; n < particleEmitters.Length; n++)
                {
                    ((ParticleEmitter)particleEmitters[n]).enabled = true;
                }
            }
        }
    }
}
