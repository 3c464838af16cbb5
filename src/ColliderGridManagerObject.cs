/*
 * A serializable named group of GameObjects built from one object: it takes that object's name and
 * starts as a one-element array holding it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Array = System.Array;

[Serializable]
public class ColliderGridManagerObject {
	public string name;
	
	public GameObject[] objects;
	
	public ColliderGridManagerObject (GameObject _object) {
		objects = new GameObject[0];
		name = _object.name;
		objects = new GameObject[0];
		objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), objects, new GameObject[]{_object});
	}
}
