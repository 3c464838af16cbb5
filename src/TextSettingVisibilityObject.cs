/*
 * Pairs a Transform reference with an override flag, and no Transform is assigned here.
 */
using System;
using UnityEngine;

[Serializable]
public class TextSettingVisibilityObject
{
	public bool overrideProperty;
	public Transform visibilityObject;
}
