/*
 * Plain serializable data: two attribute names, each with a delimiter string, plus an integer
 * index.
 */
using UnityEngine;

[System.Serializable]
public class References {

	public string missingAttributeName;
	public string missingAttributeNameDelimiter;
	public int referenceIndex;
	public string referenceAttributeName;
	public string referenceAttributeNameDelimiter;

	// constructor
	public References () {
		// The strings start empty rather than null; referenceIndex stays zero.
		missingAttributeName = string.Empty;
		missingAttributeNameDelimiter = string.Empty;
		referenceAttributeName = string.Empty;
		referenceAttributeNameDelimiter = string.Empty;
	}
}
