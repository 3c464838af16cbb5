/*
 * Serializable renderer options: the materials to apply and a hidden default-material table.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]

public class TemplateEventSetVisibilityRendererSettings{
	public Material[] materials = new Material[0];
	[HideInInspector]
	public Hashtable defaultMaterials = new Hashtable();
}
