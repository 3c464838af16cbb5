/*
 * Serializable data holders: a named letter with cube and sound objects, and an editor update
 * flag.
 */
using System;
using UnityEngine;

[Serializable]
public class LetterStruct
{
	public string name;

	public GameObject cube;

	public GameObject sound;
}

[Serializable]
public class BetuKeresoEditorClass
{
	public bool update;
}
