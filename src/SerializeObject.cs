/*
 * MonoBehaviour whose single member, a virtual Main, has an empty body.
 */
using UnityEngine;
using System;
 
[Serializable()]	
public class SerializeObject: MonoBehaviour {
 
	virtual public void Main() {
 
	}
}
