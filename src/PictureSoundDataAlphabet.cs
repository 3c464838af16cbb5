/*
 * Fills noLangWords from editorXML. The child at xmlChildIndex is the data node, and each of its
 * children becomes one entry holding its attribute values in attribute-name order. This runs from
 * Awake only outside play mode, and only when editorUpdate is set.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class PictureSoundDataAlphabet : MonoBehaviour {
	
	public bool editorUpdate;
	public bool start;

	public int xmlChildIndex = 0;

	public TextAsset editorXML;
	public NoLangWordClassAlphabet[] noLangWords;

	private XMLNode editorXMLNode;
	private XMLNode dataNode;
	
	public virtual void Awake() {
		if(!Application.isPlaying) {
			AwakeEditor();
		}
	}
	
	public virtual void AwakeEditor() {
		int i;
		int j;
		
		if(editorXML) {
			editorXMLNode = kXML.Parse(editorXML.text);
		}
		
		if(editorUpdate) {
			// If the XML is missing or the index is out of range, "NO XML" is printed and
			// noLangWords keeps its old contents.
			if(editorXMLNode != null && xmlChildIndex < editorXMLNode.children.Length) {
				dataNode = editorXMLNode.children[xmlChildIndex];
				
				if(dataNode != null) {
					int length = dataNode.children.Length;
					
					noLangWords = new NoLangWordClassAlphabet[length];
					
					for(i = 0; i < length; i++) {
						noLangWords[i] = new NoLangWordClassAlphabet();
						noLangWords[i].names = new String[dataNode.children[i].attributeNames.Length];
						
						for(j = 0; j < dataNode.children[i].attributeNames.Length; j++) {
							noLangWords[i].names[j] = dataNode.children[i].attributes[dataNode.children[i].attributeNames[j]];
						}
					}
				}
			} else {
				print("NO XML");
			}
		}
	}

	public virtual void Start () {
	}
	
	public virtual void Update () {
		if(start) {
			AwakeEditor();

			// The flag is cleared after the rebuild, so the start toggle triggers exactly one
			// rerun.
			start = false;
		}
	}
}
