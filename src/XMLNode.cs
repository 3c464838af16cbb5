/*
 * Holds one element of a parsed tree: its tag name, text, parent link, children, and attributes
 * kept both in a dictionary and in an ordered name array that Print and the copy constructor walk.
 * The copy constructor rebuilds the subtree recursively and decodes attribute values on the way,
 * while Print renders the subtree as text with one node per line.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class XMLNode {
  
	public string tagName;
	public string textValue;

	public XMLNode parentNode;
	public XMLNode[] children;
	
	public Dictionary<string, string> attributes;
	public string[] attributeNames;

	private	bool fakeConstructor = false;

	public XMLNode() {
		// The field initializer sets fakeConstructor to false for every new instance, so this
		// block always runs and creates the dictionary that the Clear call below needs.
		if(!fakeConstructor) {
			textValue		= string.Empty;

			children		= new XMLNode[0];
		
			attributes 		= new Dictionary<string, string>();
			attributeNames	= new string[0];

			fakeConstructor	= true;
		}

		tagName 		= "NONE";
		textValue		= string.Empty;

		parentNode		= null;
		children		= new XMLNode[0];
		
		attributes.Clear();
		attributeNames	= new string[0];
	}

	public XMLNode(XMLNode newNode) {
		if(!fakeConstructor) {
			textValue		= string.Empty;

			children		= new XMLNode[0];
		
			attributes 		= new Dictionary<string, string>();
			attributeNames	= new string[0];

			fakeConstructor	= true;
		}

		tagName 		= newNode.tagName;
		textValue		= newNode.textValue;

		parentNode		= newNode.parentNode;
		children		= new XMLNode[0];
		// Children are copied recursively, so each copied child's parentNode names the source node
		// rather than this copy.
		for(int i = 0; i < newNode.children.Length; i++)
			children 	= children.Concat(new XMLNode[] { new XMLNode(newNode.children[i]) }).ToArray();
		
		attributeNames	= new string[0];
		for(int i = 0; i < newNode.attributeNames.Length; i++)
			attributeNames 	= attributeNames.Concat(new string[] { newNode.attributeNames[i] }).ToArray();

		attributes.Clear();
		// Values are decoded here; "&amp;lt;" becomes "&lt;", not "<", because &amp; is replaced
		// after &lt;.
		for(int i = 0; i < attributeNames.Length; i++)
			attributes[attributeNames[i]] 	= "" + ReplaceCharacterReferences(newNode.attributes[attributeNames[i]]);
	}

	public virtual string Print() {
		return Print(string.Empty);
	}
	
	public virtual string Print(string _indent) {
		string ret = _indent + tagName + " - " + textValue + ": ";
		
		for(int i = 0; i < attributeNames.Length; i++)
	  		ret = ret + attributeNames[i] + " = " + attributes[attributeNames[i]] + " ";
		
		for(int i = 0; i < children.Length; i++)
  			ret = ret + "\n\t" + _indent + children[i].Print();

		return ret;
	}
	
	private static string ReplaceCharacterReferences(string attribute) {
		attribute = attribute.Replace("&lt;", "<");
		attribute = attribute.Replace("&gt;", ">");
		attribute = attribute.Replace("&amp;", "&");
		attribute = attribute.Replace("&apos;", "'");
		attribute = attribute.Replace("&quot;", "\"");

		
		return attribute;
	}
	
	public virtual bool HasAttribute(string attribute) {
		return attributes.ContainsKey(attribute);
	}
}
