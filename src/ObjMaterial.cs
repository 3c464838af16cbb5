/*
 * Plain serializable record of a material's name, shader name, two textures and colour.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjMaterial
{
	public string			name;
	public string			shadername;
	public Texture2D		objtexture;
	public Texture2D		shadertexture;
	public Color			color;
}
