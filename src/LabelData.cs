/*
 * Serializable label entry: text, color and a target Transform with an offset, plus a name hidden
 * from the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class LabelData
{
	[HideInInspector]
	public string name;
	public string label;
	public Transform target;
	public Vector3 offset;
	public Color color;
	
	public LabelData(string _name, string _label, Transform _target, Color _color, Vector3 _offset)
	{
		name = _name;
		label = _label;
		target = _target;
		offset = _offset;
		color = _color;
	}
}
