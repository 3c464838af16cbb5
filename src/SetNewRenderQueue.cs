/*
 * On the first Update only, assigns one render queue value to every material on this object's
 * renderers and on its children's renderers; the done flag stops it from running again.
 */
using UnityEngine;
using System;

[Serializable()]
public class SetNewRenderQueue: MonoBehaviour {

	public int NewRenderQueue = 2000;
	bool done;

	virtual public void Update() {
		if (!done) {
			done = true;
			if (gameObject.GetComponent(typeof(Renderer))) {
				for (var i = 0; i < gameObject.GetComponent<Renderer>().materials.Length; i++) {
					gameObject.GetComponent<Renderer>().materials[i].renderQueue = NewRenderQueue;
				}
			}
			// GetComponentsInChildren also returns the object's own renderer, so that renderer's
			// materials are set a second time here.
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			for (var i = 0; i < renderers.Length; i++) {
				for (var j = 0; j < renderers[i].materials.Length; j++) {
					renderers[i].materials[j].renderQueue = NewRenderQueue;
				}
			}
		}
	}
	 
	virtual public void Main() {}
}
