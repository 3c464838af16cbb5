/*
 * Serializable bundle of mesh, plane mesh, textures, difficulty and texture type.
 */
using System;
using UnityEngine;

[Serializable]
public class BlueprintMeshClass
{
    public Mesh mesh;
    public Texture2D[] textures;
    public int difficulty;
    public Mesh planeMesh;
    public string textureType;
}
