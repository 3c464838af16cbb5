/*
 * Once the language XML is available, walks the whole tree a single time and rewrites the listed
 * attributes in place, with digits grouped in threes. The numbersArticulated flag keeps later
 * Updates from grouping the same values again.
 */
using System;
using UnityEngine;

[System.Serializable]
public class XMLNumberConverter : MonoBehaviour {
	public string[] articulatedAttributeNames = new string[0];
	
	protected bool numbersArticulated;
	
	public void Update() {
		if (typeof(k) != null && k.data && kData.language != null && kData.language.dataXML != null && !numbersArticulated) {
			ArticulateNumbers(kData.language.dataXML);
			numbersArticulated = true;
		}
	}
	
	/// <summary>
	/// Walks from the right and puts a space before every completed group of three, so "1234567"
	/// becomes "1 234 567" and "123" is unchanged.
	/// </summary>
	public string ArticulateNumber(string number) {
		int i;
		string mult3 = String.Empty;
		int j = 0;
		for (i = number.Length-1; i >= 0; i--) {
			if (j == 3) {
				mult3 = number[i] + " " + mult3;
				j = 0;
			} else
				mult3 = number[i] + mult3;
			j++;
		}
		return mult3;
	}
	
	public void ArticulateNumbers(XMLNode node) {
		foreach (string att in node.attributeNames)
			if (IsStringInArray(att, articulatedAttributeNames))
				node.attributes[att] = ArticulateNumber(node.attributes[att]);
			
		for (int i = 0; i < node.children.Length; i++)
			ArticulateNumbers(node.children[i]);	
	}
	
	public bool IsStringInArray(string s, string[] array) {
		foreach (string ss in array)
			if (ss == s)
				return true;

		return false;
	}
}
