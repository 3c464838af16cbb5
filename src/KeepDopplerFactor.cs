/*
 * A component whose constructor and Unity callbacks are all empty, so it adds no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class KeepDopplerFactor : MonoBehaviour {
	public KeepDopplerFactor() {
	}

	public virtual void Start() {
	}

	public virtual void Update() {
	}

	public virtual void Main() {
	}
}
