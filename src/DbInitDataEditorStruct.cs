/*
 * Serializable holder for a single TextAsset reference named passedDbinit.
 */
using System;
using UnityEngine;
[Serializable]
public class DbInitDataEditorStruct
{
	public TextAsset passedDbinit;
}
