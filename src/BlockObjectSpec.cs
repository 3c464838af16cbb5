/*
 * Serializable entry pairing a transform with a distance, and optionally ignoring height.
 */
using UnityEngine;

[System.Serializable]
public class BlockObjectSpec
{
    public Transform @object;
    public float distance;
    public bool ignoreYDistance = true;
}
