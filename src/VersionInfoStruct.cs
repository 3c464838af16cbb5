/*
 * Parses a dotted version string into major, minor and revision numbers and compares versions with
 * major first, then minor, then revision, against either another string or three separate numbers.
 */
using System;
using UnityEngine;
using Builtins = UnityScript.Lang.UnityBuiltins;
/* This class simplifies setting and comparing version numbers.
 */


[System.Serializable]
public class VersionInfoStruct
{

    public int major;

    public int minor;

    public int revision;

    /// <summary>
    /// Parts that are missing stay 0, so "2.5" becomes 2.5.0; any exception from parsing is
    /// swallowed, and every part not yet assigned keeps 0.
    /// </summary>
    public VersionInfoStruct(string versionString)
    {
        major = 0;
        minor = 0;
        revision = 0;
        string[] info = versionString.Split('.');
        try
        {
            if (info.Length > 0)
                major = Builtins.parseInt(info[0]);
            if (info.Length > 1)
                minor = Builtins.parseInt(info[1]);
            if (info.Length > 2)
                revision = Builtins.parseInt(info[2]);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Returns -1, 0 or 1; minor is looked at only when the majors tie, and revision only when both
    /// tie, so 1.2.3 against 1.3.0 gives -1.
    /// </summary>
    public virtual int CompareTo(int _major, int _minor, int _revision)
    {
        return major < _major ? 
            -1 : (major > _major ? 1 : (minor < _minor ? -1 : (minor > _minor ? 1 : (revision < _revision ? -1 : (revision > _revision ? 1 : 0)))));
    }

    public virtual int CompareTo(string versionString)
    {
        VersionInfoStruct vi = new VersionInfoStruct(versionString);
        return CompareTo(vi.major, vi.minor, vi.revision);
    }
}
