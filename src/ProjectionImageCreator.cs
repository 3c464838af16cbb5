/*
 * MonoBehaviour with nothing but a virtual Main method whose body is empty.
 */
using System;
using UnityEngine;
 
[Serializable()]
public class ProjectionImageCreator: MonoBehaviour {
 
	virtual public void Main() {
 
	}
}
