/*
 * Serializable group of atom records sharing one type's name, color, icon and icon handler.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AtomTypeContainerClass
{
    public string name;
    public Color color;
    public bool update;
    public AtomContainerClass[] atoms;
    public Texture icon;
    public IconHandler iconHandler;
}
