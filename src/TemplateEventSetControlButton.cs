/*
 * A serialized entry that names a control button by id and lists which changes to apply to it.
 */
using System;
using UnityEngine;

[System.Serializable]

public class TemplateEventSetControlButton{
	public string id;
	
	public bool setVisible;
	public bool visible;
	
	public bool setState;
	public bool state;
	public bool negateState;
}
