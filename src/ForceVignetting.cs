/*
 * Sets every Vignetting component in effects back to enabled on each Update, so one disabled
 * elsewhere comes back on the next frame.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

[Serializable]
public class ForceVignetting : MonoBehaviour {
	public Vignetting[] effects = new Vignetting[0];

	public virtual void Start() {
	}

	public virtual void Update() {
		for (int i = 0; i < effects.Length; i++) {
			effects[i].enabled = true;
		}
	}
}
