/*
 * Turns one child of the language XML into a new node tree and sends it to a target object through
 * SendMessage("SetRootNode"). On a rebuild, the parent node's attributes are copied into a
 * "content" node, renamed through the switch lists and excluding the pair names. For each name in
 * attributeNamePairs found on the selected grandchild (contentIndex), an "item" node is made with
 * a "header" taken from the parent and a "text" or image value taken from the grandchild, filled
 * in through the bracket templates. Changing either index or the language triggers a rebuild on
 * the next Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class XMLDataConverter : MonoBehaviour {
	public int contentIndex;
	public int xmlChildIndex;
	
	public GameObject target;
	
	public string imagePathAttributeName = "nolang_image";
	
	protected XMLNode rootNode;
	protected XMLNode dataNode;
	
	protected int lastContentIndex = -1;
	protected int lastXmlChildIndex = -1;
	
	protected string NOLANG_PREFIX = "nolang_";
	
	public bool create;
	public XMLNode createdRootNode;
	public Dictionary<string, string> attributeDictionary = new Dictionary<string, string>();
	
	public string[] attributeNameSwitchFrom = new string[] { "cim" };
	public string[] attributeNameSwitchTo = new string[] { "title" };
	public string[] attributeNamePairs = new string[] { "gyarmat", "orszag", "ev" };
	public string[] textAttributeCombinations = new string[] { "[nepesseg] [nepesseg_postfix]" };

	public void Update() {
		int j;
		
		// The language root is cached once it exists. OnLanguageChanged clears it so it is fetched
		// again.
		if (rootNode == null && typeof(k) != null && k.data && kData.language != null && kData.language.dataXML != null)
			rootNode = kData.language.dataXML;
		
		if (rootNode != null && xmlChildIndex < rootNode.children.Length) {
			dataNode = rootNode.children[xmlChildIndex];
			
			if (lastContentIndex != contentIndex) {
				create = true;
				lastContentIndex = contentIndex;
			}
			
			if (lastXmlChildIndex != xmlChildIndex) {
				create = true;
				lastXmlChildIndex = xmlChildIndex;
			}
			
			if (dataNode != null && create) {
				createdRootNode = new XMLNode();
				
				XMLNode contentNode = new XMLNode();
				contentNode.tagName = "createdXML";
				
				// Holds the parent's attributes for header lookups. Keys used inside a template
				// are removed during the build.
				attributeDictionary = new Dictionary<string, string>();
				
				foreach (string @as in dataNode.attributeNames)
					attributeDictionary.Add(@as, dataNode.attributes[@as]);
				
				if (dataNode.children.Length > contentIndex && dataNode.children.Length > contentIndex && contentIndex > -1) {
					XMLNode itemsContentNode = dataNode.children[contentIndex];
					if (itemsContentNode != null) {
						XMLNode itemsNode = new XMLNode();
						itemsNode.tagName = "content";
						
						foreach (string ass in dataNode.attributeNames) {
							string attributeName = ass;
							// Renames matching attributes, so by default "cim" is stored as
							// "title". Names listed in attributeNamePairs become item headers and
							// are not copied as attributes.
							int switchIndex = GetItemIndex(ass, attributeNameSwitchFrom);
							if (switchIndex > -1)
								attributeName = attributeNameSwitchTo[switchIndex];
								
							if (!IsStringInArray(attributeName, attributeNamePairs)) {
								itemsNode.attributes.Add(attributeName, dataNode.attributes[ass]);
								itemsNode.attributeNames = itemsNode.attributeNames.Concat(new string[] { attributeName }).ToArray();
							}
						}
						
						foreach (string att in attributeNamePairs) {
							XMLNode itemNode = new XMLNode();
							itemNode.tagName = "item";
							
							int i = GetItemIndex(att, itemsContentNode.attributeNames);
							
							if (i > -1) {
						   		string attrName;
						   		string attName = att;
						   		// Tries the plain name, then the "nolang_"-prefixed name, then the
						   		// name with the prefix stripped. The first form the dictionary
						   		// contains wins.
						   		if (!attributeDictionary.ContainsKey(attName))
						   			attName = NOLANG_PREFIX + att;

						   		if (!attributeDictionary.ContainsKey(attName)) 
						   			attName = att.Replace(NOLANG_PREFIX, String.Empty);
						   		
						   		attrName = "header";
						   		if (attributeDictionary.ContainsKey(attName)) {
									itemNode.attributes.Add(attrName, attributeDictionary[attName]);
									itemNode.attributeNames = itemNode.attributeNames.Concat(new string[] { attrName }).ToArray();
								}
								
						   		attName = att;
						   		if (!itemsContentNode.attributes.ContainsKey(attName))
						   			attName = NOLANG_PREFIX + att;

						   		if (!itemsContentNode.attributes.ContainsKey(attName)) 
						   			attName = att.Replace(NOLANG_PREFIX, String.Empty);

						   		if (attName == imagePathAttributeName)
									attrName = "nolang_image";
								else
									attrName= "text";
								
								if (itemsContentNode.attributes.ContainsKey(attName)) {
									string attr = itemsContentNode.attributes[attName];
									
									// Only the first template that mentions this attribute is
									// used. With "[nepesseg] [nepesseg_postfix]" and attName
									// "nepesseg", the value replaces "[nepesseg]". Then at most
									// one parent key and at most one grandchild attribute still in
									// brackets are substituted.
									for (j = 0; j < textAttributeCombinations.Length; j++) {
										if (textAttributeCombinations[j].Contains("[" + attName + "]")) {
											attr = textAttributeCombinations[j].Replace("[" + attName + "]", itemsContentNode.attributes[attName]);
										
											string sss;
										
											foreach (string ss in attributeDictionary.Keys) {
												sss = ss;
												if (attr.Contains("[" + sss + "]")) {
													attr = attr.Replace("[" + sss + "]", dataNode.attributes[sss]);
													attributeDictionary.Remove(sss);
													break;
												}
											}
											
											foreach (string sssss in itemsContentNode.attributeNames) {
												sss = sssss;
												if (attr.Contains("[" + sss + "]")) {
													attr = attr.Replace("[" + sss + "]", itemsContentNode.attributes[sss]);
													break;
												}
											}
											break;
										}
									}
									
									itemNode.attributes.Add(attrName, attr);
									itemNode.attributeNames = itemNode.attributeNames.Concat(new string[] { attrName }).ToArray();
								}

								// An item is added whenever the pair name exists on the
								// grandchild, even if it received no header or text.
								itemsNode.children = itemsNode.children.Concat(new XMLNode[] { itemNode }).ToArray();
							}
						}
						contentNode.children = contentNode.children.Concat(new XMLNode[] { itemsNode }).ToArray();
					}
				}
				
				createdRootNode.children = createdRootNode.children.Concat(new XMLNode[] { contentNode }).ToArray();
				SetTargetRootNode();
				create = false;
			}
		}
	}
	
	/// <summary>
	/// Returns the first index where the element equals s, equals s after the prefix is added, or
	/// equals s after the prefix is removed. For example, "nolang_ev" matches the element "ev". It
	/// returns -1 when nothing matches.
	/// </summary>
	public int GetItemIndex(string s, string[] array) {
		for (int i = 0; i < array.Length; i++)
			if (array[i] == s || NOLANG_PREFIX + array[i] == s || array[i].Replace(NOLANG_PREFIX, String.Empty) == s)
				return i;
				
		return -1;
	}
	
	public bool IsStringInArray(string s, string[] array) {
		foreach (string ss in array)
			if (ss == s)
				return true;

		return false;
	}
	
	public void SetTargetRootNode() {
		// DontRequireReceiver means a target with no SetRootNode handler is skipped without an
		// error.
		if (target)
			target.SendMessage("SetRootNode", new XMLNode[] { createdRootNode }, SendMessageOptions.DontRequireReceiver);
	}	
	
	public void OnLanguageChanged(object[] @params) {
		rootNode = null;
		createdRootNode = null;
		create = true;
	}
}
