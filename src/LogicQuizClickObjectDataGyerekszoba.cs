/*
 * Serializable record pairing an Inspector-set object, collider, camera component and texture with
 * hidden state: an object array, colour snapshots, an index, a colour, a flag and queue index
 * lists.
 */
using UnityEngine;

[System.Serializable]
public class LogicQuizClickObjectDataGyerekszoba
{
	public GameObject @object;
	public Collider click;
	public kCameraControl camera;
	public Texture2D image;
	/// <summary>
	/// HideInInspector keeps these fields serialized but out of the Inspector.
	/// </summary>
	[HideInInspector]
	public GameObject[] objects = new GameObject[0];
	[HideInInspector]
	public LogicQuizClickObjectColorDataGyerekszoba[] originalObjectColors = new LogicQuizClickObjectColorDataGyerekszoba[0];
	[HideInInspector]
	public int index;
	[HideInInspector]
	public Color flashObjectColor;
	[HideInInspector]
	public bool queue = false;
	[HideInInspector]
	public LogicQuizClickObjectQueueIndexDataGyerekszoba[] queueIndexes = new LogicQuizClickObjectQueueIndexDataGyerekszoba[0];
	
}
