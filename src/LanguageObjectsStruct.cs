/*
 * Serializable holder for a GameObject array that starts empty, never null.
 */
using UnityEngine;

[System.Serializable]
public class LanguageObjectsStruct
{
	public GameObject[] objects;
	
	public LanguageObjectsStruct()
	{
		this.objects = new GameObject[0];
	}
}
