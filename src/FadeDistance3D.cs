/*
 * Serializable pair of inner and outer distances, defaulting to 0.1 and 100.
 */
using System;

[Serializable]
public class FadeDistance3D
{
	public float inner = 0.1f;
	public float outer = 100f;
}
