/*
 * Component that only holds an editable version text, empty by default; its Main does nothing.
 */
using UnityEngine;

/* Version text, replaceable from the inspector.
 */

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Main/VersionInfo")]
public class kVersionInfo : kAsset
{
    public string text;
    public kVersionInfo()
    {
        text = string.Empty;
    }
    public override void Main()
    {
    }
}
