using System;
using UnityEngine;

/// <summary>
/// MorphAnimation under the names AnimateMorph uses: m_Meshes are its meshes, and SetMorph(t)
/// shows the blend at phase t at once (1.25 is a quarter of the way from mesh 1 to mesh 2).
/// </summary>
[Serializable]
public class Morph : MorphAnimation
{
	public Mesh[] m_Meshes
	{
		get { return meshes; }
	}

	public virtual void SetMorph(float t)
	{
		phase = t;
		Update();
	}
}
