/*
 * Pairs a path point and its look target with cached world positions, so positions remain
 * available without the transforms.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraTravelManagerPathPointStruct
{
    public Transform pathPoint;
    public Vector3 pathPointPosition;
    public Transform pathPointTarget;
    public Vector3 pathPointTargetPosition;

    /// <summary>
    /// Refreshes each cached position only when its transform is assigned; an unassigned one keeps
    /// its previous value.
    /// </summary>
    public virtual void GetPositions()
    {
        if (pathPoint)
            pathPointPosition = pathPoint.position;
        if (pathPointTarget)
            pathPointTargetPosition = pathPointTarget.position;
    }
}
