/*
 * Serializable record of one atom: its scene objects, a type id, reveal and correctness flags, and
 * the wrong type choices made for it. The rod renderers are private and are reached only through
 * the virtual getter and setter.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AtomContainerClass
{
    public GameObject atomObj;
    public GameObject rodObj;

    public int typeID;
    public GameObject textObj;

    public bool revealed;

    [HideInInspector]
    public int[] wrongTypeChoiceIDs = new int[0];

    // values:
    public bool correct;

    // private vars:
    private MeshRenderer[] rodRenderers;

    // getter, setter:
    public virtual MeshRenderer[] GetRodRenderers()
    {
        return rodRenderers;
    }

    public virtual void SetRodRenderers(MeshRenderer[] renderers)
    {
        rodRenderers = renderers;
    }
}
