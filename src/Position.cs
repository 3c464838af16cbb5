/*
 * Holds a scene object, an empty flag and a grid index starting unset.
 */
using UnityEngine;

[System.Serializable]
public class Position {
	public GameObject @object;
	public bool empty;
	public Index index;
	
	//---------------------------------------------------------

	public Position () {
		index = new Index();
	}
}
