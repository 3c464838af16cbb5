/*
 * Serializable holder of four public boolean flags; it has no behavior of its own.
 */
using System;

[Serializable]
public class CubeGameControl
{
    public bool start;

    public bool reset;

    public bool prev;

    public bool next;
}
