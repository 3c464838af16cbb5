/*
 * Serializable settings pairing an id with its cameras and toolbar button settings.
 */
using UnityEngine;

[System.Serializable] public class ButtonSettingsHandlerData {
	[HideInInspector] public string name;
	public string id;
	
	public Camera[] cameras		= new Camera[0];
	
	public TemplateEventButtonToolbuttonSettings toolButtons	= new TemplateEventButtonToolbuttonSettings();
}
