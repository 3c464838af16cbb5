/*
 * When OnReady runs on an enabled component, it rebuilds the renderer list of each logic.colorData
 * entry from XML data. Each child of the eventGui node supplies a "button" value. Every child of
 * the data node whose searchParameter attribute matches that value adds the renderers under
 * logic.edit.meshParent named by its "nolang_obj" attribute. logic.colorData needs at least as
 * many entries as the eventGui node has children.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

[Serializable]
public class GetColorDataPolitikaiGazdasagiTomorulesek : MonoBehaviour {
	public int xmlChildNum;
	public int eventGuiXmlIndex;
	public int eventGuiContentNum;
	public LogicQuizClickTortTopoCsatak logic;
	public bool exactMatch;
	public string matchDelimiter = string.Empty;
	public string searchParameter;
	public Renderer[] renderers = new Renderer[0];
	private XMLNode node;
	private XMLNode eventGuiNode;

	public virtual void OnReady() {
		if (enabled) {
			 Component[] allRenderers = null;
			if (logic && logic.edit.meshParent) {
				allRenderers = logic.edit.meshParent.GetComponentsInChildren(typeof(Renderer));
			}
			// The eventGui node sits two levels down: first child eventGuiXmlIndex of the data
			// root, then that node's child eventGuiContentNum.
			eventGuiNode = kData.language.dataXML.children[eventGuiXmlIndex].children[eventGuiContentNum];
			node = kData.language.dataXML.children[xmlChildNum];
			int eventGuiCounter;
			int lookForObject;
			for (eventGuiCounter = 0; eventGuiCounter < eventGuiNode.children.Length; eventGuiCounter++) {
				// The list is cleared first, so calling OnReady again rebuilds it instead of
				// adding to the old one.
				logic.colorData[eventGuiCounter].renderers = new Renderer[0];
				string tempString = eventGuiNode.children[eventGuiCounter].attributes["button"];
				for (lookForObject = 0; lookForObject < node.children.Length; lookForObject++) {
					bool isError = false;
					if (exactMatch) {
						if (matchDelimiter != string.Empty) {
							// Only the first character of matchDelimiter is used to split. With
							// ";", the value "a;b" splits into "a" and "b", so the button "b"
							// matches.
							string[] delimitedArray = node.children[lookForObject].attributes[searchParameter].Split(matchDelimiter[0]);
							if (IsStringInArray(tempString,delimitedArray)) {
								isError = true;
							}
						} else {
							if (node.children[lookForObject].attributes[searchParameter] == tempString) {
								isError = true;
							}
						}
					}
					// This is a substring test, so the button "b" matches the value "abc".
					if (!exactMatch && node.children[lookForObject].attributes[searchParameter].Contains(tempString)) {
						isError = true;
					}
					if (isError) {
						foreach (Renderer rendererTemp in allRenderers) {
							if (node.children[lookForObject].attributes["nolang_obj"] == rendererTemp.name) {
								// A renderer matched by several data children is added once for
								// each match.
								logic.colorData[eventGuiCounter].renderers = ((Renderer[])logic.colorData[eventGuiCounter].renderers).Concat(new Renderer[]{rendererTemp}).ToArray();
							}
						}
					}
				}
			}
		}
	}

	public virtual bool IsStringInArray(String s, String[] array) {
		foreach (String arrayElement in array) {
			if (s == arrayElement) {
				return true;
			}
		}
		return false;
	}

	public virtual void Update() {
	}

	public virtual void Main() {
	}
}
