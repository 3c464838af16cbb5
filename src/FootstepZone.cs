/*
 * Marks a footstep zone whose FootstepCollider children are hit by FootstepHandler's downward ray.
 * zoneTypeID indexes footstepTypes, and layer 0 sets sound while layer 1 sets speed.
 */
using System;
using UnityEngine;
[Serializable]
[ExecuteInEditMode]
public class FootstepZone : MonoBehaviour {

	public bool triggering;

	[HideInInspector]
	public FootstepHandler handler;

	public int zoneTypeID;

	public Material zoneMaterial;

	[HideInInspector]
	public string zoneName = "zone";

	public int layer;

	/// <summary>
	/// Shows or hides the renderers of the child colliders.
	/// </summary>
	public void SetVisible(bool _visible){

		FootstepCollider[] switchNodes = GetComponentsInChildren<FootstepCollider>();

		for(int i = 0; i < switchNodes.Length; i++){

			if(switchNodes[i] && switchNodes[i].gameObject.GetComponent<Renderer>())
				switchNodes[i].gameObject.GetComponent<Renderer>().enabled = _visible;

		}
	}

	public void SetTriggering(bool _triggering){
		triggering = _triggering;
	}
}
