/*
 * Serializable container for one drawn line's keypoints, dot and section transforms, and mesh
 * arrays.
 */
using System;
using UnityEngine;

[System.SerializableAttribute]
public class DrawToolLineRendererStruct
{
    public Vector3[] keypoints = new Vector3[0];
    public Transform[] dots = new Transform[0];
    public Transform[] sections = new Transform[0];
    public Vector3[] vertices;
    public Vector3[] triangles;
};
