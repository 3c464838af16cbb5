/*
 * Describes one Unity message: the target object, whether it is sent or broadcast, the method name
 * and typed parameter lists; all lists start empty and sending defaults to Send.
 */
using System;
using UnityEngine;

[Serializable]
public class ColliderClickHandlerMessageData
{
	public GameObject @object;

	public MessageSendingMethod sendingMethod;

	public string functionName;

	public bool[] booleanParameters;

	public int[] intParameters;

	public float[] floatParameters;

	public string[] stringParameters;

	public GameObject[] gameObjectParameters;

	public ColliderClickHandlerMessageData()
	{
		sendingMethod = MessageSendingMethod.Send;
		booleanParameters = new bool[0];
		intParameters = new int[0];
		floatParameters = new float[0];
		stringParameters = new string[0];
		gameObjectParameters = new GameObject[0];
	}
}
