/*
 * Serialized settings that name the transforms used for field matching, with a flag for updating
 * the alignment.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
public class CameraMovementManagerFieldMatchStruct {
    [HideInInspector]public string name;
    public Transform[] matchingFieldTransforms = new Transform[0];
    public bool updateAlignment = false;
}
