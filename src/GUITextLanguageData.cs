/*
 * Serializable holder pairing an id string with its GUITextData label, with empty and two-value
 * constructors.
 */
using UnityEngine;
using System;

[Serializable]
public class GUITextLanguageData {

	// Fields
	public string id;
	public GUITextData label;

	public GUITextLanguageData() {}
	
	public GUITextLanguageData(string _id, GUITextData _label) {
		id = _id;
		label = _label;
	}

}
