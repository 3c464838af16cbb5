/*
 * Moves an object smoothly toward an offset from its rest position while it is hovered, and back
 * when it is not. In the editor, an object without a ColliderClickHandler gets one that sends
 * "DoHover" to the scene's HoverObjectManager with this GameObject as parameter. The manager then
 * calls DoHover(bool) here. During play, Update moves each axis toward desiredPosition with Lerp
 * and snaps once within distanceThreshold.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
public class Distances
{
	public float x;
	/// <summary>
	/// By default the hover lifts the object 0.5 units on y only.
	/// </summary>
	public float y = 0.5f;
	public float z;
}

[Serializable]
[ExecuteInEditMode]
public class HoverObject : MonoBehaviour
{
	public float speed = 1.0f;
	public Distances distances = new Distances();
	public float distanceThreshold = 0.001f;
	private Vector3 originalPosition;
	private Vector3 desiredPosition;
	private ColliderClickHandler colliderClickHandler;
	public virtual void Awake (){
		colliderClickHandler = (ColliderClickHandler)gameObject.GetComponent(typeof(ColliderClickHandler));
		if (Application.isPlaying){
			// The rest point is the world position at start, and every offset is measured from it.
			originalPosition = transform.position;
			desiredPosition = transform.position;
		}else if(colliderClickHandler == null){
			colliderClickHandler = (ColliderClickHandler)gameObject.AddComponent(typeof(ColliderClickHandler));
			ColliderClickHandlerMessageData msgData = new ColliderClickHandlerMessageData();
			// This editor setup needs a HoverObjectManager in the scene, and its GameObject
			// becomes the message target.
			msgData.@object = ((HoverObjectManager)FindObjectOfType(typeof(HoverObjectManager))).gameObject;
			msgData.functionName = "DoHover";
			msgData.gameObjectParameters = msgData.gameObjectParameters.Concat(new GameObject[] { gameObject }).ToArray();
				colliderClickHandler.onClickEvents = colliderClickHandler.onClickEvents.Concat(new ColliderClickHandlerMessageData[] { msgData }).ToArray();
		}
	}
	public virtual void Update (){
		if (Application.isPlaying){
			if (desiredPosition != transform.position){
				if (Vector3.Distance(desiredPosition, transform.position) <= distanceThreshold)
					transform.position = desiredPosition;
				else{
					// The Lerp factor is deltaTime*speed, so each frame closes a fraction of the
					// remaining gap. Example: speed 1 at 0.02 s per frame moves 2% closer, and the
					// threshold snap ends the approach.
					float interpolatedX = Mathf.Lerp(transform.position.x, desiredPosition.x, Time.deltaTime * speed);
					Vector3 position = transform.position;
					position.x = interpolatedX;
					transform.position = position;
					float interpolatedY = Mathf.Lerp(transform.position.y, desiredPosition.y, Time.deltaTime * speed);
					position = transform.position;
					position.y = interpolatedY;
					transform.position = position;
					float interpolatedZ = Mathf.Lerp(transform.position.z, desiredPosition.z, Time.deltaTime * speed);
					position = transform.position;
					position.z = interpolatedZ;
					transform.position = position;
				}
			}
		}
	}
	public virtual void DoHover (object[] @params){
		// The first parameter must be a boolean hover state.
		bool state = (bool)@params[0];
		DoHover(state);
	}
	public virtual void DoHover (bool state){
		if (state){
			// An axis whose distance is zero keeps its current target, which is the rest position
			// after any reset.
			if (distances.x != 0) desiredPosition.x = originalPosition.x + distances.x;
			if (distances.y != 0) desiredPosition.y = originalPosition.y + distances.y;
			if (distances.z != 0) desiredPosition.z = originalPosition.z + distances.z;
		}else desiredPosition = originalPosition;
	}
}
