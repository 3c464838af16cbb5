/*
 * Copies position, scale, rotation, renderer state and animation time from configured source
 * objects onto this transform, or onto its parent when moveParent is set. This runs every
 * LateUpdate in play mode, after sources have moved in Update. In the editor the same pass runs
 * once whenever updateSettingsInEditor is ticked, and the pass then clears the flag. Each settings
 * block acts only when its source is assigned, in the order position, scale, rotation, renderer,
 * animation.
 */
using System;
using UnityEngine;
[Serializable]
[ExecuteInEditMode]
public class FollowObject : MonoBehaviour {

	public bool updateSettingsInEditor = false;

	public bool moveParent = false;

	public FollowObjectPositionClass setPosition = new FollowObjectPositionClass();
	public FollowObjectRotationClass setRotation = new FollowObjectRotationClass();
	public FollowObjectScaleClass setScale = new FollowObjectScaleClass();
	public FollowObjectRendererClass setRenderer = new FollowObjectRendererClass();
	public FollowObjectAnimation setAnimation = new FollowObjectAnimation();

	/// <summary>
	/// Scratch values rewritten on each pass; every axis of thisEulerAngles is reassigned before it
	/// is used.
	/// </summary>
	Vector3 targetPosition;
	Vector3 desiredPosition;
	Vector3 thisEulerAngles;
	Quaternion desiredRotation;

	AnimationClip usedClip;

	float followTime;

	kCameraOrbit[] allCameraOrbits = new kCameraOrbit[0];

	void Start(){

	}

	void LateUpdate(){

		if(Application.isPlaying || updateSettingsInEditor){

			//set Position
			if(setPosition.@object){

				// Child mode reparents once, using offset as the local position, then clears
				// followAsChild so later passes use the normal follow path and leave the hierarchy
				// alone.
				if(setPosition.followAsChild){

					if(transform.parent != setPosition.@object.transform){
						transform.parent = setPosition.@object.transform;
						transform.localPosition = setPosition.offset;
						setPosition.followAsChild = false;
					}
				}else{

					// The offset is added in world space; in local mode this sum is converted
					// into the space of the moved transform's parent.
					desiredPosition = setPosition.@object.transform.position + setPosition.offset;

					if(moveParent){
						if(setPosition.local){
							// With moveParent in local mode, the target is converted into the
							// grandparent's space so it matches the parent's localPosition;
							// without a grandparent the world point is used as it is.
							if(transform.parent.parent) desiredPosition = transform.parent.parent.InverseTransformPoint(desiredPosition);
							targetPosition = transform.parent.localPosition;
							// Axes whose move flag is off keep their current value, so only the
							// selected coordinates follow.
							if(setPosition.moveX) targetPosition.x = desiredPosition.x;
							if(setPosition.moveY) targetPosition.y = desiredPosition.y;
							if(setPosition.moveZ) targetPosition.z = desiredPosition.z;
							// Dampening lerps by deltaTime*dampening each frame, closing a fixed
							// share of the remaining gap. Example: dampening 5 at 60 fps moves
							// about 8% of the distance per frame, while 0 snaps.
							if(setPosition.dampening > 0){
								transform.parent.localPosition = Vector3.Lerp(transform.parent.localPosition, targetPosition, Time.deltaTime * setPosition.dampening);
							}else{
								transform.parent.localPosition = targetPosition;
							}
						}else{
							targetPosition = transform.parent.position;
							if(setPosition.moveX) targetPosition.x = desiredPosition.x;
							if(setPosition.moveY) targetPosition.y = desiredPosition.y;
							if(setPosition.moveZ) targetPosition.z = desiredPosition.z;
							if(setPosition.dampening > 0){
								transform.parent.position = Vector3.Lerp(transform.parent.position, targetPosition, Time.deltaTime * setPosition.dampening);
							}else{
								transform.parent.position = targetPosition;
							}
						}

					}else{
						if(setPosition.local){
							// Converts into the parent's space so the target can stand in for
							// localPosition; an object with no parent keeps the world point, which
							// equals its local one.
							if(transform.parent) desiredPosition = transform.parent.InverseTransformPoint(desiredPosition);
							targetPosition = transform.localPosition;
							if(setPosition.moveX) targetPosition.x = desiredPosition.x;
							if(setPosition.moveY) targetPosition.y = desiredPosition.y;
							if(setPosition.moveZ) targetPosition.z = desiredPosition.z;
							if(setPosition.dampening > 0){
								transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * setPosition.dampening);
							}else{
								transform.localPosition = targetPosition;
							}
						}else{
							targetPosition = transform.position;
							if(setPosition.moveX) targetPosition.x = desiredPosition.x;
							if(setPosition.moveY) targetPosition.y = desiredPosition.y;
							if(setPosition.moveZ) targetPosition.z = desiredPosition.z;
							if(setPosition.dampening > 0){
								transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * setPosition.dampening);
							}else{
								transform.position = targetPosition;
							}
						}
					}
				}
			}


			//set Scale
			if(setScale.@object){
				if(setScale.scaleX){
					Vector3 scale = transform.localScale;
					// Each enabled axis becomes the source's local scale times the multiplier plus
					// the offset. Example: source x 2, multiplier 0.5 and offset 0.1 give 1.1.
					scale.x = setScale.@object.transform.localScale.x * setScale.multiplierX + setScale.offset.x;
					transform.localScale = scale;
				}
				if(setScale.scaleY){
					Vector3 scale = transform.localScale;
					scale.y = setScale.@object.transform.localScale.y * setScale.multiplierY + setScale.offset.y;
					transform.localScale = scale;
				}
				if(setScale.scaleZ){
					Vector3 scale = transform.localScale;
					scale.z = setScale.@object.transform.localScale.z * setScale.multiplierZ + setScale.offset.z;
					transform.localScale = scale;
				}

			}

			//set Rotation
			if(setRotation.@object){

				//Euler
				if(setRotation.rotateX){
					// Enabled axes take the source's world Euler angle plus the offset, negated
					// when inverse is set. Disabled axes are pinned to the offset rather than left
					// as they were. Example: source y 30, offset 10 and inverseY give -40.
					thisEulerAngles.x = (setRotation.@object.transform.eulerAngles.x + setRotation.offset.x) * (setRotation.inverseX ? -1 : 1);

				}else{
					thisEulerAngles.x = setRotation.offset.x;
				}

				if(setRotation.rotateY){
					thisEulerAngles.y = (setRotation.@object.transform.eulerAngles.y + setRotation.offset.y) * (setRotation.inverseY ? -1 : 1);
				}else{
					thisEulerAngles.y = setRotation.offset.y;
				}

				if(setRotation.rotateZ){
					thisEulerAngles.z = (setRotation.@object.transform.eulerAngles.z + setRotation.offset.z) * (setRotation.inverseZ ? -1 : 1);
				}else{
					thisEulerAngles.z = setRotation.offset.z;
				}

				desiredRotation = Quaternion.Euler(thisEulerAngles);

				if(moveParent){

					// With local set, the angles, though taken from the source's world rotation,
					// are applied as a local rotation.
					if(setRotation.local){

						if(setRotation.dampening > 0){
							transform.parent.localRotation = Quaternion.Lerp(transform.parent.localRotation, desiredRotation, Time.deltaTime * setRotation.dampening);
						}else{
							transform.parent.localRotation = desiredRotation;
						}

					}else{

						if(setRotation.dampening > 0){
							transform.parent.rotation = Quaternion.Lerp(transform.parent.rotation, desiredRotation, Time.deltaTime * setRotation.dampening);
						}else{
							transform.parent.rotation = desiredRotation;
						}
					}

				}else{
					if(setRotation.local){
						
						if(setRotation.dampening > 0){
							transform.localRotation = Quaternion.Lerp(transform.localRotation, desiredRotation, Time.deltaTime * setRotation.dampening);
						}else{
							transform.localRotation = desiredRotation;
						}
						
					}else{
						
						if(setRotation.dampening > 0){
							transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * setRotation.dampening);
						}else{
							transform.rotation = desiredRotation;
						}
					}
				}
			}

			//set Renderer
			if(gameObject.GetComponent<Renderer>() && setRenderer.@object){

				// Mirrors the source's enabled flag and, optionally, its material alpha while
				// keeping this renderer's RGB.
				if(setRenderer.followEnabled){
					gameObject.GetComponent<Renderer>().enabled = setRenderer.@object.enabled;
				}

				if(setRenderer.followMaterialColorAlpha){

					if(Application.isPlaying){
						Color col = gameObject.GetComponent<Renderer>().material.color;
						float alpha = setRenderer.@object.material.color.a;
						col.a = alpha;
						gameObject.GetComponent<Renderer>().material.color = col;

					}else{
						Color col = gameObject.GetComponent<Renderer>().material.color;
						// Outside play mode the source's sharedMaterial is read, so no instance of
						// the source's material is created.
						float alpha = setRenderer.@object.sharedMaterial.color.a;
						col.a = alpha;
						gameObject.GetComponent<Renderer>().material.color = col;
					}

				}
			}

			//set Animation
			if(setAnimation.@object && GetComponent<Animation>()){

				// Reads the source's time from the configured clip or, when none is set, from the
				// source's default clip.
				usedClip = setAnimation.clip == null ? setAnimation.@object.clip : setAnimation.clip;

				followTime = setAnimation.@object[usedClip.name].time + setAnimation.offset;

				// The offset time is wrapped once into the clip length. Example: length 2, time
				// 1.5 and offset 1 give 2.5, wrapped to 0.5.
				if(followTime < 0)
					followTime += setAnimation.@object[usedClip.name].length;

				if(followTime > setAnimation.@object[usedClip.name].length)
					followTime -=  setAnimation.@object[usedClip.name].length;

				// Time is copied only when the configured clip equals the source's default clip.
				// It is written to this object's own default clip, whose playback starts if the
				// source is playing and this one is not.
				if(setAnimation.clip == setAnimation.@object.clip){

					if(setAnimation.@object.isPlaying && !GetComponent<Animation>().isPlaying)
						GetComponent<Animation>().Play();

					GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = followTime;
				}
			}

			// Clearing the flag makes the editor pass a one-shot.
			updateSettingsInEditor = false;
		}
	}

}
