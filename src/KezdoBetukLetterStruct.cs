/*
 * Serializable record pairing a name with a cube object and a sound object.
 */
using UnityEngine;

[System.Serializable]
public class KezdoBetukLetterStruct
{
	public string name;
	public GameObject cube;
	public GameObject sound;
}
