/*
 * Blends a queue of clips along the crossFade slider, where 0 plays the first clip and 1 the last.
 * The range is cut into clipQueue.Length-1 equal segments, and only the two clips bounding the
 * current segment get weight. For example, with three clips and crossFade 0.75, the segment length
 * is 0.5, the index is 1 and the progress is 0.5, giving weights 0, 0.5 and 0.5.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationCrossfadeConcorde : MonoBehaviour
{
    public Animation anim;
    public AnimationClip[] clipQueue;
    public float[] clipWeights;
    [Range(0f, 1f)]
    public float crossFade;
    private int segmentCount;
    private float segmenLength;
    private float segmentIndex;
    private float segmentProgress;

    public AnimationCrossfadeConcorde()
    {
        clipQueue = new AnimationClip[0];
        clipWeights = new float[0];
    }

    public virtual void Start()
    {
        if (clipQueue.Length > 0)
        {
            clipWeights = new float[clipQueue.Length];
            clipWeights[0] = 1f;
        }
    }

    public virtual void Update()
    {
        int i;
        i = 0;
        segmentCount = clipQueue.Length - 1;
        segmenLength = 1f / segmentCount;
        segmentIndex = Mathf.Floor(crossFade / segmenLength);
        segmentProgress = (crossFade - segmentIndex * segmenLength) / segmenLength;
        i = 0;
        for (; i < clipQueue.Length; i++)
        {
            if (i < segmentIndex) clipWeights[i] = 0;
            else if (i == segmentIndex) clipWeights[i] = 1 - segmentProgress;
            else if (i == segmentIndex + 1) clipWeights[i] = segmentProgress;
            else clipWeights[i] = 0;
        }
        i = 0;
        for (; i < clipQueue.Length; i++)
        {
            anim[clipQueue[i].name].enabled = clipWeights[i] > 0;
            // Every clip is set to the same time each frame, so blended clips stay in step.
            anim[clipQueue[i].name].time = Time.time;
            anim[clipQueue[i].name].weight = clipWeights[i];
        }
    }
}
