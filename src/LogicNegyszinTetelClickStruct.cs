/*
 * Holds one clickable region: its collider, the neighbouring colliders and a colour id, where 0
 * marks an uncoloured region. It paints the collider's material directly.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

using UnityEngine.UI;

[System.Serializable]
public class LogicNegyszinTetelClickStruct {
	[HideInInspector]
	public string name;
	
	public Collider collider;
	
	public Collider[] neighbours;
	
	public int colorId;
	
	public string solutionId; 
	
	public LogicNegyszinTetelClickStruct (Collider _collider) {
		name = _collider.name;
		collider = _collider;
		neighbours = new Collider[0];
		colorId = 0;
	}
	
	public virtual void SetColor (Color color) {
		if (collider && collider.gameObject.GetComponent<Renderer>() && collider.gameObject.GetComponent<Renderer>().material)
			collider.gameObject.GetComponent<Renderer>().material.color = color;
	}
	
	public virtual void Highlight (Color color) {
		// Only uncoloured regions are highlighted, with the colour's alpha cut to a third, so 0.9
		// becomes about 0.3.
		if (colorId == 0 && collider && collider.gameObject.GetComponent<Renderer>() && collider.gameObject.GetComponent<Renderer>().material)
			collider.gameObject.GetComponent<Renderer>().material.color = new Color(color.r, color.g, color.b, color.a*0.333f);
	}
}
