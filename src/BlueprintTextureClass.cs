/*
 * Serializable pairing of a texture with a color for inspector editing.
 */
using System;
using UnityEngine;

[Serializable]
public class BlueprintTextureClass
{
    public Texture2D texture;
    public Color color;
}
