/*
 * Serializable pair of booleans x and y, both false by default.
 */
using System;

[Serializable]
public class OrbitZoomStruct
{
    public bool x;
    public bool y;

    public OrbitZoomStruct()
    {
    }
}
