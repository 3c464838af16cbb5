/*
 * In the editor, this gives the collider its parent FootstepZone's material and renames it
 * "collider_" plus the zone name. In play mode it hides its renderer so the zones are invisible.
 */
using System;
using UnityEngine;
[Serializable]
[ExecuteInEditMode]
public class FootstepCollider : MonoBehaviour {


	public void Awake(){

		if(!Application.isPlaying){
			if(GetComponent<Renderer>() && transform.parent && transform.parent.gameObject.GetComponent( typeof(FootstepZone) ) as FootstepZone){
				GetComponent<Renderer>().sharedMaterial = (transform.parent.gameObject.GetComponent( typeof(FootstepZone) ) as FootstepZone).zoneMaterial;
				gameObject.name = "collider_" + (transform.parent.gameObject.GetComponent( typeof(FootstepZone) ) as FootstepZone).zoneName;
			}
		}else{

			if(GetComponent<Renderer>()) GetComponent<Renderer>().enabled = false;
		}

	}

}
