/*
 * Wraps index- and name-based scene loading behind kAsset overrides; ResetScene reloads the
 * current scene by index, and loads that throw are logged instead of reaching the caller.
 */
using System;
using UnityEngine;
using RenderSharp;
using Debug = RenderSharp.Debug;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Scenes")]
public class kScenes : kAsset
{
    public override void ResetScene()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public override void LoadScene(int index)
    {
        try
        {
            Application.LoadLevel(index);
        }
        catch (Exception)
        {
            Debug.Log(kLogMessages.ERR_SCENE_CANNOT_LOAD, this);
        }
    }

    public override void LoadScene(string name)
    {
        try
        {
            Application.LoadLevel(name);
        }
        catch (Exception)
        {
            Debug.Log(kLogMessages.ERR_SCENE_CANNOT_LOAD, this);
        }
    }

    /// <summary>
    /// LoadLevel takes effect at the end of the frame, so both getters still report the previous
    /// scene when called in the same frame as a load.
    /// </summary>
    public override int GetCurrentSceneIndex()
    {
        return Application.loadedLevel;
    }

    public override string GetCurrentSceneName()
    {
        return Application.loadedLevelName;
    }

    public override void Main() { }
}
