/*
 * Plain record of one coloured line segment, given by its two endpoints and a colour.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraTravelManagerDebugLine
{
    public Vector3 from;
    public Vector3 to;
    public Color color;
    public CameraTravelManagerDebugLine(Vector3 from, Vector3 to, Color color)
    {
        this.from = from;
        this.to = to;
        this.color = color;
    }
}
