/*
 * Serializable holder for a text string plus integer font size and width, all set by its single
 * constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIWrappedTextData {

    // Fields
    public string text;
    
    public int fontSize;
    
    public int width;
    
    public GUIWrappedTextData(string _text, int _fontSize, int _width) {
        text = String.Empty;
        text = _text;
        fontSize = _fontSize;
        width = _width;
    }

}
