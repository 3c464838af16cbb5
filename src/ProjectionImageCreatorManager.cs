/*
 * MonoBehaviour with nothing but a virtual Main method whose body is empty.
 */
using System;
using UnityEngine;
 
[Serializable()]
public class ProjectionImageCreatorManager: MonoBehaviour {
 
	virtual public void Main() {
 
	}
}
