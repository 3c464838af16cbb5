using UnityEngine;
using System;

[System.Serializable]
public class WindowLogicColorEventData {
	[HideInInspector]
	public string name;
	
	// states for all buttons - corresponding to each button respectively
	// this includes buttons that don't have a valid state in the corresponding level state
	public String[] buttonIds = new String[0];
	
	// current states for each of the buttons that is found in the level state object
	public Boolean[] buttonStates = new Boolean[0];
	
	// template action  to run
	public TemplateEvent @event;
}
