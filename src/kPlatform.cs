/*
 * Holds per-platform tuning values as serialized fields and offers static checks of
 * Application.platform; the desktop check covers only the Windows player and editor, and the
 * editor check only the Windows and macOS editors.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Platform")]
public class kPlatform : kAsset
{
    public WebPlayerSettingsStruct webPlayer = new WebPlayerSettingsStruct();

    public WindowsExecutableSettingsStruct windowsExecutable = new WindowsExecutableSettingsStruct();

    public AndroidSettingsStruct android = new AndroidSettingsStruct();

    public IPhoneSettingsStruct iPhone = new IPhoneSettingsStruct();

    /// <summary>
    /// Static, so callers need no instance; the Windows editor counts as both desktop and editor.
    /// </summary>
    public static bool IsDesktopPlatform()
    {
        return (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor);
    }

    public static bool IsMobilePlatform()
    {
        return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
    }

    public static bool IsWebPlatform()
    {
        return false;
    }

    public static bool IsEditor()
    {
        return (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor);
    }

    public override void PreSetupPlatforms()
    {
    }

    public override void PostSetupPlatforms()
    {
    }

    public override void Main()
    {
    }
}
