/*
 * Describes one layer-change segment: a length, a position and the layer masks faded from and to.
 * getMasks is a flag that GetSegments sets on every segment it builds.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AnimationCrossFadeLayerChangeSegment {
	public float length;
	public float position;
	
	public LayerMask layerMaskFrom;
	public LayerMask layerMaskTo;
	
	public bool getMasks = false;
	
	public AnimationCrossFadeLayerChangeSegment(float length, float position) {
		this.length	= length;
		this.position	= position;
	}
	
	public void Update() {
	}
}
