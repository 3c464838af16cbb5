/*
 * Moves an object smoothly toward a hover offset and back to where it started. Awake records the
 * start position, which is also the first target. DoHover sets the target to the start position
 * plus the non-zero axis offsets in distanceData, or back to the start position. Update then eases
 * the transform toward that target each frame.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class KozetlemezekHoverObjectDistances{
	public float x = 0;
	public float y = 0.5f;
	public float z = 0;
}

[Serializable]
public class KozetlemezekHoverObject : MonoBehaviour{
	public float speed = 1.0f;
	public KozetlemezekHoverObjectDistances distanceData = new KozetlemezekHoverObjectDistances();
	
	public float distanceThreshold = 0.001f;
	
	private Vector3 originalPosition;
	private Vector3 desiredPosition;
	
	public virtual void Awake(){
		originalPosition = transform.position;
		desiredPosition = transform.position;
	}
	
	public virtual void Update(){
		if(desiredPosition != transform.position){
			// Lerp only ever covers part of the remaining gap, so the position is set exactly once
			// it is within distanceThreshold.
			if(Vector3.Distance(desiredPosition, transform.position) <= distanceThreshold)
				transform.position = desiredPosition;
			else{
				// Each axis moves a fraction Time.deltaTime * speed of its remaining distance, so
				// at speed 1 and 60 fps it covers about 1/60 of the gap per frame.
				transform.position = new Vector3(
					Mathf.Lerp(transform.position.x, desiredPosition.x, Time.deltaTime * speed),
					transform.position.y,
					transform.position.z);
				
				transform.position = new Vector3(
					transform.position.x,
					Mathf.Lerp(transform.position.y, desiredPosition.y, Time.deltaTime * speed),
					transform.position.z);
				
				transform.position = new Vector3(
					transform.position.x,
					transform.position.y,
					Mathf.Lerp(transform.position.z, desiredPosition.z, Time.deltaTime * speed));
			}
		}
	}
	
	public virtual void DoHover(object[] @params){
		// The first parameter is unboxed as a bool: true moves toward the offset position, false
		// moves back to the start.
		if(RuntimeServices.UnboxBoolean(@params[0])){
			// An axis whose offset is zero keeps its current target value.
			if(distanceData.x != 0)
				desiredPosition.x = originalPosition.x + distanceData.x;
			if(distanceData.y != 0)
				desiredPosition.y = originalPosition.y + distanceData.y;
			if(distanceData.z != 0)
				desiredPosition.z = originalPosition.z + distanceData.z;
		}
		else
			desiredPosition = originalPosition;
	}
}
