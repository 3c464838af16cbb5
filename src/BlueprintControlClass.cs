/*
 * Serializable pair of play and stop flags for inspector editing.
 */
using System;

[Serializable]
public class BlueprintControlClass
{
    public bool play;
    public bool stop;
}
