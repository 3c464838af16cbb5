/*
 * Serializable containers for a parsed HTML tag tree: each tag holds a name, a text value,
 * name/value parameters and child tags.
 */
using UnityEngine;
using System;

[System.Serializable] public class HTMLParameterStruct {
	public string name;
	public string value;
}

[System.Serializable]
public class HTMLTagStruct {
	public string name;
	public HTMLParameterStruct[] parameters		= new HTMLParameterStruct[0];
	public HTMLTagStruct[] children				= new HTMLTagStruct[0];
	
	public string value;
	
	/// <summary>
	/// Returns the first exactly matching parameter's value, or an empty string if none matches, so
	/// a missing parameter and an empty value look the same.
	/// </summary>
	public virtual string GetParameter( string parameterName ) {
		for ( int i = 0; i < parameters.Length; i++ ) {
			if ( parameters[i].name == parameterName ) {
				return parameters[i].value;
			}
		}
		
		return string.Empty;
	}
}
