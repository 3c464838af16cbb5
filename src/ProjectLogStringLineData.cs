/*
 * Stores a key and a value as preformatted text. The key is always wrapped in double quotes,
 * string values and array elements are quoted, and booleans and numbers are kept bare.
 */
using System;

// --- General ---

[Serializable]
public class ProjectLogStringLineData {
	public string key;
	public string value;
	
	public ProjectLogStringLineData(string key, string value) {
		this.key = "\"" + key + "\"";
		this.value = "\"" + value + "\"";
	}
	
	public ProjectLogStringLineData(string key, string[] value) {
		this.key = "\"" + key + "\"";
		// For example, {"a", "b"} becomes ["a", "b"], and an empty array gives [].
		this.value = "[";
		for ( int i = 0; i < value.Length; i++)
		{
			this.value += "\"" + value[i] + "\"";
			if ( i < value.Length-1 ) this.value += ", ";
		}
		this.value += "]";
	}
	
	public ProjectLogStringLineData(string key, bool value) {
		this.key = "\"" + key + "\"";
		this.value = value == false ? "false" : "true";
	}
	
	public ProjectLogStringLineData(string key, int value) {
		this.key = "\"" + key + "\"";
		this.value = value + "";
	}
	
	public ProjectLogStringLineData(string key, float value) {
		this.key = "\"" + key + "\"";
		this.value = value + "";
	}
	
	public virtual string GetKey() { return this.key; } 
	public virtual string GetValue() { return this.value; }
}
