/*
 * Records, at construction, the "_Color" value of each material on the given renderer that defines
 * that property, in material order.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class LogicQuizClickObjectColorDataGyerekszoba
{
	public Color[] materialColor;

	public LogicQuizClickObjectColorDataGyerekszoba (Renderer renderer)
	{
		materialColor = new Color[0];
	
		materialColor = new Color[0];
		// Materials without "_Color" are skipped, so the array can be shorter than the material
		// list and its positions need not match material slots.
		for (int i = 0; i < renderer.materials.Length; i++)
		if (renderer.materials[i].HasProperty("_Color"))
		materialColor = (Color[])RuntimeServices.AddArrays(typeof(Color), materialColor, new Color[1]{renderer.materials[i].GetColor("_Color")});
	}

}
