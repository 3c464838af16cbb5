/*
 * Serializable holder of three booleans x, y and z plus a vector starting at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatedAxesStruct
{
    public bool x;
    public bool y;
    public bool z;
    public Vector3 value;

    public AnimatedAxesStruct()
    {
        this.value = Vector3.zero;
    }
}
