/*
 * Holds a scene object, a built flag, a grid index starting unset and an original position.
 */
using UnityEngine;

[System.Serializable]
public class Cube {
	public GameObject @object;
	public bool built;
	public Index index;
	public Vector3 origPosition;
	
	//---------------------------------------------------------
	
	public Cube () {
		index = new Index();
		origPosition = Vector3.zero;
	}
}
