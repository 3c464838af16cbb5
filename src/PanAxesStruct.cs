/*
 * Serializable set of three booleans x, y and z, all true by default.
 */
using System;

[Serializable]
public class PanAxesStruct
{
    public bool x;
    public bool y;
    public bool z;

    public PanAxesStruct()
    {
        this.x = true;
        this.y = true;
        this.z = true;
    }
}
