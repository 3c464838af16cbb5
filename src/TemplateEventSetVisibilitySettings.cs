/*
 * Serializable description of one visibility change. It holds the type and mode (defaulting to
 * GameObject and Visible), the target objects, a hidden name and a hidden list of children, and
 * sub-settings for renderers and 2D and 3D texts.
 */
using System;
using UnityEngine;

[System.Serializable]

public class TemplateEventSetVisibilitySettings {
	[HideInInspector]
	public string name;
	public TemplateEventSetVisibilityType type = TemplateEventSetVisibilityType.GameObject;
	public TemplateEventSetVisibilityMode mode = TemplateEventSetVisibilityMode.Visible;
	public GameObject[] objects = new GameObject[0];
	[HideInInspector]
	public GameObject[] allObjectsChildren = new GameObject[0];
	public TemplateEventSetVisibilityRendererSettings rendererSettings = new TemplateEventSetVisibilityRendererSettings();
	public TemplateEventSetVisibilityText2DSettings text2DSettings = new TemplateEventSetVisibilityText2DSettings();
	public TemplateEventSetVisibilityText3DSettings text3DSettings = new TemplateEventSetVisibilityText3DSettings();
}
