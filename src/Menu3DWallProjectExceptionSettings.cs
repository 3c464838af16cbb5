/*
 * Holds project data entries that Menu3DWall finds on its own GameObject in Awake. IsException
 * reports whether a given project equals any listed entry, and returns false for an empty list.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu3DWallProjectExceptionSettings : MonoBehaviour
{
    public RenderPlayerMenuProjectData[] exceptions;

    public Menu3DWallProjectExceptionSettings()
    {
        exceptions = new RenderPlayerMenuProjectData[0];
    }

    public virtual bool IsException(RenderPlayerMenuProjectData project)
    {
        for (int i = 0; i < exceptions.Length; i++)
        if (exceptions[i] == project) return true;
        return false;
    }

    public virtual void Update()
    {
    }

}
