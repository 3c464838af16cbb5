/*
 * Holds a display text and an optional hint, filled from either JSON or XML by the two overridable
 * loaders. With null input neither loader changes the constructor defaults. A key or attribute
 * that cannot be read is logged, not thrown.
 */
using UnityEngine;
using System;

using LitJson;

[Serializable]
public class TextData {
    public string text;
    public string hint;
    
    public TextData() {
        text = kConstants.STRING_TRIPLE_DOTS;
        hint = kConstants.STRING_EMPTY;
    }
    
    public virtual void JsonToObject(JsonData jsonData) {
        if(jsonData != null) {
            try {
                text = kJson.JsonToString(jsonData["text"]);
                // Turns the two-character sequence backslash-n stored in the data into a real line
                // break.
                text = text.Replace("\\n", "\n");
            }
            catch(Exception e) {
                RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
            }
            
            if(kJson.JsonContainsKey(jsonData, "hint")) {
                try {
                    hint = kJson.JsonToString(jsonData["hint"]);
                    hint = hint.Replace("\\n", "\n");
                    // Each entry of HTML_TAGS is swapped for the entry at the same index in
                    // HTML_UNITY_TAGS, so the two arrays must stay aligned and the second must be
                    // at least as long as the first.
                    for (var i = 0; i < kConstants.HTML_TAGS.Length; i++) hint = hint.Replace(kConstants.HTML_TAGS[i], kConstants.HTML_UNITY_TAGS[i]);
                }
                catch(Exception e) {
                    RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
                }
            }
        }
    }
    
    public virtual void XMLToObject(XMLNode xmlNode) {
        if(xmlNode != null) {
            try {
                // Unlike the JSON path, XML values are used as read, with no newline or tag
                // conversion.
                text = xmlNode.attributes["text"];
            }
            catch(Exception e) {
                RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGATTR_DATA_XML);
            }
            
            if(xmlNode.HasAttribute("hint")) {
                try {
                    hint = xmlNode.attributes["hint"];
                }
                catch(Exception e) {
                    RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGATTR_DATA_XML);
                }
            }
        }
    }
}
