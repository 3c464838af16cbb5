/*
 * Wraps a Vector3 array in a serializable class, initialised empty.
 */
using UnityEngine;

[System.Serializable]
public class Vector3Array
{
    public Vector3[] vectors;
    public Vector3Array()
    {
        vectors = new Vector3[0];
    }
}
