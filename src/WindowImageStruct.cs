/*
 * Describes one window image: titles, file path, texture, index, loading state and a private label
 * reached through SetLabel and GetLabel. Both constructors set internalImageIndex to -1 and
 * loadingState to None; the two-argument form also uses the title as rawTitle.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class WindowImageStruct
{
    public string title;
    public string rawTitle;
    public string filePath;
    public Texture image;
    public int internalImageIndex;
    public bool multiLanguage;
    private string label;
    public WindowImageLoadingState loadingState;
    private bool inited;
    public WindowImageStruct(string _title, string _rawTitle, string _filePath) :
        base()
    {
        // inited is false in every new object, so the else branch runs once during each
        // construction.
        if (inited)
        {
        }
        else
        {
            internalImageIndex = -1;
            loadingState = WindowImageLoadingState.None;
            inited = true;
        }

        title = _title;
        rawTitle = _rawTitle;
        filePath = _filePath;
        internalImageIndex = -1;
    }

    public WindowImageStruct(string _title, string _filePath)
    {
        if (inited)
        {
        }
        else
        {
            internalImageIndex = -1;
            loadingState = WindowImageLoadingState.None;
            inited = true;
        }

        title = _title;
        rawTitle = _title;
        filePath = _filePath;
        internalImageIndex = -1;
    }

    public virtual void SetLabel(string _label)
    {
        label = _label;
    }

    public virtual string GetLabel()
    {
        return label;
    }
}
