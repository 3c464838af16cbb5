/*
 * Base window that keeps localized texts in a dictionary keyed by id, with the same objects in a
 * parallel array in insertion order. LoadTexts runs when the window is ready, when the language
 * changes, and when SetRootNode supplies a node. It clears both stores, re-adds every id in
 * textIds, and then looks up the data node at xmlChildIndex. AddText resolves a text by walking
 * child indices down the XML root to an attribute, or, when there are no indices, by looking up a
 * slash-separated path in the language service JSON. A value that cannot be found becomes a
 * triple-dots placeholder. GetText and GetSize fall back to triple dots or (0,0) for unknown ids.
 */
using UnityHelpers = UnityScript.Lang.UnityBuiltins;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class WindowBase : kWindow {

	public int xmlChildIndex = 0;
	protected Dictionary<string, TextRenderData> texts = new Dictionary<string, TextRenderData>();
	protected TextRenderData[] textsDataList = new TextRenderData[0];	
	protected string[] textIds = new string[0];
	
	protected XMLNode rootNode;
	protected XMLNode dataNode;
	
	protected XMLNode contentNode;
		
	/// <summary>
	/// Joins an attribute name and its child indices into one id, for example "title" with [2, 0]
	/// gives "title-&gt;-2-&gt;-0".
	/// </summary>
	protected string dictionaryIdDelimiter = "->-";
		
	public override void Awake() {	
		base.Awake();
	}
	
	public override void Start() {
	}
	
	public override void Update() {	
		base.Update();
	}
	
	protected override void LoadTextsFromXML() {
		
		int i;
			
		if (rootNode != null) {
			// xmlChildIndex must be a valid index into the root's children.
			dataNode = rootNode.children[xmlChildIndex];
			if (dataNode != null) {
				for (i = 0; i < dataNode.children.Length; i++) {
				}
			}
			else {
				DebugLog("LoadTextsFromXML - no data Node @" + xmlChildIndex);
			}
		}
		else {
			DebugLog("LoadTextsFromXML - no XML");
		}	
	}	
	
	protected override void Header(Rect rect, bool isRTL, Event @event) {
		base.Header(rect, isRTL, @event);
	}
		
	protected override void Content(Rect rect, bool isRTL, Event @event) {
	}
	
	protected override void Footer(Rect rect, bool isRTL, Event @event) {
		base.Footer(rect, isRTL, @event);
	}
	
	protected override bool IsSizeValid(Vector2 textSize) {
		// Treats (0,0) and (1,1) as invalid sizes, the same rule TextRenderData uses.
		return (textSize == Vector2.zero) ? false : (textSize == Vector2.one) ? false : true;
	}

	protected override void DebugLog(string debugLog) {
		Debug.Log("WindowBase: " + debugLog);
	}	
				
	public override void OnReady () {
				
		LoadTexts();		
	}
	
	public override void OnLanguageChanged(object[] @params) {

		LoadTexts();
	}
	
	public override void OnDisable() {
		if (k.textToSpeech) {
			// The speech key is the one built by GetTextToSpeechType.
			k.textToSpeech.StopAudio(GetTextToSpeechType());
		}
		base.OnDisable();	
	}
	
	public override void OnSkinChanged(object[] @params) {
	}
	
	protected override Vector2 GetSize(string id) {
		return (texts.ContainsKey(id) == false) ? Vector2.zero : texts[id].textSize;
	}
	protected override void SetSize(string id, Vector2 textSize) {
		if (texts.ContainsKey(id) == true) {
			texts[id].textSize = textSize;
		}
	}
	
	protected override string GetText(string id) {
		return GetText(id, 0, null);
	}
	protected override string GetText(string id, int width, GUIStyle style) {
		// An unknown id returns the triple-dots constant, never null.
		return (texts.ContainsKey(id) == false) ? kConstants.STRING_TRIPLE_DOTS : texts[id].GetText(width, style);
	}
	
	protected override void LoadTexts() {
		LoadTexts(kData.language.dataXML);
	}
	
	protected override void LoadTexts(XMLNode _rootNode) {
	
		// The root must be set before the ids are re-added, because indexed lookups in AddText
		// walk from it.
		rootNode = _rootNode;
		
		// Both stores are emptied first; otherwise re-adding an existing id would make
		// Dictionary.Add in AddTextData throw.
		texts.Clear();
		textsDataList = new TextRenderData[0];	
		int i;
		for (i = 0; i < textIds.Length; i++) {
			AddText(textIds[i]);
		}		
		LoadTextsFromXML();
	}

	protected override string GetDictionaryId (string attrName, int[] indexList) {
		
		string result = attrName;
		foreach (int index in indexList) {
			result += dictionaryIdDelimiter + index;
		}	
		return result;
	}
	
	public virtual TextRenderData AddText (string id) {
		return AddText(id, new int[0], "", true);
	}
	public override TextRenderData AddText (string id, bool multiLanguage) {
		return AddText(id, new int[0], "", multiLanguage);
	}	
	public virtual TextRenderData AddText (string attrName, int[] indexList) {
		return AddText(attrName, indexList, true);
	}	
	/// <summary>
	/// The composite id becomes the dictionary key, and attrName is the attribute read on the node
	/// the indices lead to.
	/// </summary>
	public override TextRenderData AddText (string attrName, int[] indexList, bool multiLanguage) {
	
		string id = GetDictionaryId(attrName, indexList);
		return AddText(id, indexList, attrName, multiLanguage);
	}
	
	public override TextRenderData AddText (string id, int[] indexList, string attrName, bool multiLanguage) {
				
		int i;
		TextRenderData textData = null;
		
		// With indices but no rootNode, nothing is added and null is returned. An empty id with no
		// indices also returns null.
		if (indexList.Length > 0) {
			if (rootNode != null) {
				
				XMLNode childNode = rootNode;
				for (i = 0; i < indexList.Length; i++) {
					// An index beyond the node's children ends the walk, and the placeholder is
					// stored under the id instead.
					if (childNode.children.Length > indexList[i]) {
						childNode = childNode.children[indexList[i]];
					}
					else {
						childNode = null;
						break;
					}
				}	
				
				if (childNode != null && childNode.HasAttribute(attrName)) {
					textData = new TextRenderData(childNode.attributes[attrName], multiLanguage);	
					AddTextData(id, textData);				
					return textData;
				}
				else {
					textData = new TextRenderData(kConstants.STRING_TRIPLE_DOTS, false);					
					AddTextData(id, textData);					
					return textData;	
				}
			}
		}
		else if (kUtils.StringEmpty(id) == false) {// try to extract it from kJson
				
			// Splits the path into a parent and a last key. Example: "a/b/c" gives parent "a/b/"
			// and key "c"; "title" gives parent "" and key "title".
			string[] splitChain = id.Split("/"[0]);		
			string parentNodeName = String.Empty;
			string currentNodeName = String.Empty;
			for (i = 0; i < splitChain.Length; i++) {
				if (i < splitChain.Length - 1) {
					parentNodeName += splitChain[i] + "/";
				}
				else {
					currentNodeName = splitChain[i];	
				}
			}
			
			if (kJson.JsonContainsKey(kData.language.service, id) == true) {
				try {
					LitJson.JsonData parentNode = kJson.JsonGetData(kData.language.service, parentNodeName);
					string str = kJson.JsonToString(parentNode[currentNodeName]);
					
					if (kService.data.IsRightToLeft()) {
						str = kConverter.TextToRTL(str);
					}
					
					textData = new TextRenderData(str, multiLanguage);					
					AddTextData(id, textData);					
					return textData;	
				}
				catch (Exception) {
					textData = new TextRenderData(kConstants.STRING_TRIPLE_DOTS, false);					
					AddTextData(id, textData);					
					return textData;	
				}
			}
			else {
				textData = new TextRenderData(kConstants.STRING_TRIPLE_DOTS, false);					
				AddTextData(id, textData);					
				return textData;	
			}
		}
		return null;
	}
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate id. The array keeps the order in which texts were
	/// added.
	/// </summary>
	public override void AddTextData(string id, TextRenderData data) {
		texts.Add(id, data);			
		textsDataList = (TextRenderData[])RuntimeServices.AddArrays(typeof(TextRenderData), textsDataList, new TextRenderData[] { data });	
	}
	
	public override void SetRootNode(object[] @params) {	
		object obj = @params[0];
		// A value that is not already an XMLNode is coerced. A resulting null node leaves the
		// current texts untouched.
		if (obj as XMLNode == null) {
			obj = RuntimeServices.Coerce(obj, typeof(XMLNode));
		}
		XMLNode node = (XMLNode)obj;
		if (node != null) {
			LoadTexts(node);
		}
	}
	
	public override string GetTextToSpeechType() {
		// Example: a game object named "Panel" with this class gives "Panel(WindowBase)".
		return gameObject.name + "(" + GetType().Name + ")";
	}
	
	public override void GetSpeech() {
		GetSpeech(null);	
	}
	public override void GetSpeech(TextRenderData textData) {
	}
}
