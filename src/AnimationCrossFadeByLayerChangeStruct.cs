/*
 * Builds layer-change cross-fade segments from an AnimationLayerChange. GetSegments makes one
 * segment per phase, with length 1 and position at the phase's end time, and marks each to fetch
 * masks. Update builds them only once: when a layer change is assigned and no segments exist, it
 * then stores the change in lastAnimLayerChange, so later Updates skip the build.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AnimationCrossFadeByLayerChangeStruct {
	public AnimationCrossFadeLayerChangeSegment[] layerChangeSegments	= new AnimationCrossFadeLayerChangeSegment[0];
	
	public AnimationLayerChange animLayerChange;
	
	public bool createViewFadeClip								= false;
	
	private AnimationLayerChange lastAnimLayerChange;
	
	public void GetSegments() {
		int i = 0;
		
		layerChangeSegments = new AnimationCrossFadeLayerChangeSegment[0];
		
		for(i=0; i<animLayerChange.phases.Length; i++) {
			layerChangeSegments = (AnimationCrossFadeLayerChangeSegment[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AnimationCrossFadeLayerChangeSegment), layerChangeSegments, new AnimationCrossFadeLayerChangeSegment[] { new AnimationCrossFadeLayerChangeSegment(1, animLayerChange.phases[i].endTime) });
		}
		
		for(i=0; i<layerChangeSegments.Length; i++) {
			layerChangeSegments[i].getMasks = true;
		}
	}
	
	public void Update() {
		if(animLayerChange != null && lastAnimLayerChange == null && layerChangeSegments.Length == 0) {
			this.GetSegments();
			this.lastAnimLayerChange = this.animLayerChange;
		}
	}
}
