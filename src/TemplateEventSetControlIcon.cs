/*
 * A serialized entry that names a control icon by id, with visibility and state changes.
 */
using System;
using UnityEngine;

[System.Serializable]

public class TemplateEventSetControlIcon{
	public string id;
	
	public bool setVisible;
	public bool visible;
	
	public bool setState;
	public bool state;
}
