/*
 * Turns incoming JSON text into calls on k.service. Each request type fixes name to the top-level
 * key it expects. ProcessRequest parses the text, checks for that key and reads one typed value,
 * and ExecuteRequest acts only after that succeeded. The shown code only ever clears
 * isvalidRequest, which starts true, and only sets isProcessed on success. So calling
 * ExecuteRequest before ProcessRequest merely counts the attempt. A successful parse appends the
 * value read to name, which then serves as a log label.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class TelriLiaRequestFunctionStruct : TelriLiaFunctionStruct {
    public bool isProcessed;
    public bool isExecuted;
    public bool isvalidRequest;
    /// <summary>
    /// Raised on every ExecuteRequest call, whether or not the request acts.
    /// </summary>
    public int executeCount;
    protected JsonData json;
    protected IJsonWrapper jsonWrapper;

    public TelriLiaRequestFunctionStruct () {
        isvalidRequest = true;
    }

    /// <summary>
    /// Parses jsonData into json once. An empty string or a parse exception marks the request
    /// invalid instead of throwing, so subclasses must test isvalidRequest before touching json.
    /// </summary>
    public virtual void ProcessRequest () {
        if (!isProcessed) {
            try {
                if (jsonData != string.Empty) {
                    json = JsonMapper.ToObject<JsonData> (jsonData);
                } else {
                    isvalidRequest = false;
                    RenderSharp.Debug.Log ("FIGYELEM: Üresen hívott TelriLiaRequestFunctionStruct");
                }
            } catch (System.Exception e) {
                RenderSharp.Debug.Log (e);
                RenderSharp.Debug.Log (jsonData);
                isvalidRequest = false;
            }
        }
    }

    public virtual void ExecuteRequest () {
        executeCount++;
    }

    public virtual void PrintResult () {
        RenderSharp.Debug.Log (name + "\n" + "isProcessed: " + isProcessed + " isExecuted: " + isExecuted + " isvalidRequest: " + isvalidRequest);
    }
}

[System.Serializable]
public class TelriLiaRequestForUpdateStateFunctionStruct : TelriLiaRequestFunctionStruct{
    public TelriLiaRequestForUpdateStateFunctionStruct (string jsonData) {
        this.jsonData = jsonData;
        name = "OnRequestForUpdateState";
    }

    public override void ProcessRequest () {
        base.ProcessRequest ();
        // isProcessed guards repeat calls: after success the base skips parsing and this block is
        // skipped too.
        if (isvalidRequest && !isProcessed) {
            // Only the key's presence is required; its content is never read.
            if (kJson.JsonContainsKey (json, name)) {
                isProcessed = true;
            } else {
                isvalidRequest = false;
            }
        }
    }

    public override void ExecuteRequest () {
        base.ExecuteRequest ();
        // The value sent is kData.dbinit, not anything taken from the request.
        if (isvalidRequest && isProcessed && k.service) {
            k.service.SendServiceStateToTelriLia (kData.dbinit);
            isExecuted = true;
        }
    }
}

[System.Serializable]
public class TelriLiaRequestForSkinResizeFunctionStruct : TelriLiaRequestFunctionStruct {
    public float skinSize;

    public TelriLiaRequestForSkinResizeFunctionStruct (string jsonData) {
        this.jsonData = jsonData;
        name = "OnRequestForSkinResize";
    }

    public override void ProcessRequest () {
        base.ProcessRequest ();
        if (isvalidRequest && !isProcessed) {
            // Both checks use name before it is changed below. For
            // {"OnRequestForSkinResize":{"skinSize":2}}, skinSize becomes 2 and name becomes
            // OnRequestForSkinResize(skinSize=2). A fractional value such as 1.5 fails IsInt and
            // invalidates the request.
            if (kJson.JsonContainsKey (json, name) && kJson.JsonContainsKey (json[name], "skinSize")) {
                jsonWrapper = json[name]["skinSize"];
                if (jsonWrapper.IsInt) {
                    skinSize = jsonWrapper.GetInt ();
                    name = name + "(skinSize=" + skinSize + ")";
                    isProcessed = true;
                } else {
                    isvalidRequest = false;
                }
            } else {
                isvalidRequest = false;
            }
        }
    }

    public override void ExecuteRequest () {
        base.ExecuteRequest ();
        if (isvalidRequest && isProcessed && k.service) {
            k.service.OnRequestForSkinResize (skinSize);
            isExecuted = true;
        }
    }
}

[System.Serializable]
public class TelriLiaRequestForFullScreenFunctionStruct : TelriLiaRequestFunctionStruct {
    public int fullScreen;

    public TelriLiaRequestForFullScreenFunctionStruct (string jsonData) {
        this.jsonData = jsonData;
        name = "OnRequestForFullScreen";
    }

    public override void ProcessRequest () {
        base.ProcessRequest ();
        if (isvalidRequest && !isProcessed) {
            // Same shape as the skin resize check; the integer is passed on unchanged.
            if (kJson.JsonContainsKey (json, name) && kJson.JsonContainsKey (json[name], "fullScreen")) {
                jsonWrapper = json[name]["fullScreen"];
                if (jsonWrapper.IsInt) {
                    fullScreen = jsonWrapper.GetInt ();
                    name = name + "(fullScreen=" + fullScreen + ")";
                    isProcessed = true;
                } else {
                    isvalidRequest = false;
                }
            } else {
                isvalidRequest = false;
            }
        }
    }

    public override void ExecuteRequest () {
        base.ExecuteRequest ();
        if (isvalidRequest && isProcessed && k.service) {
            k.service.OnRequestForFullScreen (fullScreen);
            isExecuted = true;
        }
    }
}

[System.Serializable]
public class TelriLiaRequestForGetSavedStateFunctionStruct : TelriLiaRequestFunctionStruct {
    string state;

    public TelriLiaRequestForGetSavedStateFunctionStruct (string jsonData) {
        state = string.Empty;
        this.jsonData = jsonData;
        name = "OnGetSavedState";
    }

    public override void ProcessRequest () {
        base.ProcessRequest ();
        if (isvalidRequest && !isProcessed) {
            if (kJson.JsonContainsKey (json, name) && kJson.JsonContainsKey (json[name], "state")) {
                jsonWrapper = json[name]["state"];
                // The value must be a JSON string and stays Base64 text until execution.
                if (jsonWrapper.IsString) {
                    state = jsonWrapper.GetString ();
                    name = name + "(state=" + state + ")";
                    isProcessed = true;
                } else {
                    isvalidRequest = false;
                }
            } else {
                isvalidRequest = false;
            }
        }
    }

    public override void ExecuteRequest () {
        base.ExecuteRequest ();
        // The state is one the player sent the host (OnUpdateState: Base64 of its globals and
        // locals); it is applied as the book JSON of the running bundle.
        if (isvalidRequest && isProcessed && k.service) {
            // No try block surrounds these calls, so an exception from decoding or parsing reaches
            // the caller and isExecuted stays false. Whatever bundleUrl the saved state held is
            // replaced by the current bundle path.
            JsonData saved = JsonMapper.ToObject (kJson.CleanJsonDataString (kConverter.DecodeBase64 (state)));
            saved["bundleUrl"] = k.dataSource.GetBundlePath ();
            k.jsonDataConverter.ParseTelriLiaJsonIntoService (saved, RenderPlayer.renderPlayer.serviceJson.text);
            isExecuted = true;
        }
    }
}
