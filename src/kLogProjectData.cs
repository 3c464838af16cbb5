/*
 * Declares a serializable group of option flags with a script name that defaults to empty, and a
 * component whose Main override does nothing. The component is listed in the add-component menu
 * and runs in edit mode.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class LogProjectDataEdit
{
    public bool doStart;
    public bool doCollectData;
    public bool doSend;
    public bool doSendLocal;
    public bool doSendWeb;
    public string scriptName;
    public bool doDownloadScript;
    public bool autoSend;

    public LogProjectDataEdit()
    {
        scriptName = String.Empty;
    }
}

[Serializable]
[ExecuteInEditMode]
[AddComponentMenu("Teltatix Assets NG/Service/Log/LogProjectData")]
public class kLogProjectData : kAsset
{
    public override void Main()
    {
    }
}
