/*
 * Component with an empty Main override that also runs in edit mode.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Log/LogUsers")]
[ExecuteInEditMode]
public class kLogUsers : kAsset
{
    public override void Main()
    {
    }
}
