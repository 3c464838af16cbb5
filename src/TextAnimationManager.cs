/*
 * Keeps an AnimationAssembler bound to a chosen text Animation and, on request, adds a
 * background-alpha curve for each text object that lacks one. Update runs every frame, including
 * in the editor. A ticked toggle triggers the append once. After that, UpdateReferences either
 * fetches the assembler from the same object or, when the chosen Animation has changed, points the
 * assembler's source and target at it and rereads it. FindCurve is the lookup the append uses to
 * avoid duplicates.
 */
using System.Linq;
using UnityEngine;
	
[System.Serializable]
[ExecuteInEditMode]
public class TextAnimationManager : MonoBehaviour {
	public bool appendBackgroundAnimation = false;
	public Animation textAnimation;
	public AnimationAssembler animationAssembler;
	private Animation lastTextAnimation;
	
	public virtual void Start() {
		if (Application.isPlaying) {
			
		}
	}
	
	public virtual void Update() {
		if (Application.isPlaying) {
			
		}
		
		if(appendBackgroundAnimation) {
			AppendBackgroundAnimation();
			appendBackgroundAnimation = false;
		}

		UpdateReferences();
	}
	
	public virtual void AppendBackgroundAnimation() {
		int i;
		int j;
		bool structureChanged = false;
		
		if(animationAssembler) {
			
			// The loop bound is read again on each pass, so appended curves are visited too.
			// FindCurve then finds each appended curve itself, so no second copy is made. Several
			// curves on one text path give only one background curve.
			for(i = 0; i < animationAssembler.curves.Length; i++) {
				
				if(animationAssembler.curves[i].type == "kText3D" || animationAssembler.curves[i].type == "kText2D") {
					AnimationCurveStruct curve = FindCurve(animationAssembler.curves[i].type, "backgroundColor.a", animationAssembler.curves[i].path);
					
					if(curve == null) {
						structureChanged = true;
						AnimationCurveStruct newCurve = new AnimationCurveStruct(animationAssembler.curves[i]);
						newCurve.propertyName = "backgroundColor.a";
						
						KeyframeStruct[] keys = new KeyframeStruct[0];
						
						// Each key keeps its time but takes half its value, with flat tangents: a
						// key of 1 at 0.5 s becomes 0.5 at 0.5 s.
						for(j = 0; j < newCurve.keys.Length; j++) {
							keys = keys.Concat( new KeyframeStruct[] { new KeyframeStruct(newCurve.keys[j].time, newCurve.keys[j].value * 0.5f, KeyframeStructTangentTpye.Flat, KeyframeStructTangentTpye.Flat) } ).ToArray();
						}
						
						newCurve.keys = keys;
						
						animationAssembler.curves = animationAssembler.curves.Concat( new AnimationCurveStruct[] { newCurve } ).ToArray();
						
						Debug.Log("! " + animationAssembler.curves[i].type + " " + animationAssembler.curves[i].path);
					}
				}
			}
			
			// The animation is rebuilt only when at least one curve was added.
			if( structureChanged ) {
				animationAssembler.CreateAnimation();
			}

		}
	}
	
	public virtual AnimationCurveStruct FindCurve(string type, string propertyName, string path) {
		int i;
		
		if(animationAssembler) {
			
			for(i = 0; i < animationAssembler.curves.Length; i++) {
				if(animationAssembler.curves[i].type == type && animationAssembler.curves[i].propertyName == propertyName && animationAssembler.curves[i].path == path) {
					return animationAssembler.curves[i];
				}
			}
		}
		
		// Null is also returned when no assembler is set.
		return null;
	}
	
	public virtual void UpdateReferences() {
		if( !animationAssembler ) {
			animationAssembler = (AnimationAssembler)GetComponent(typeof(AnimationAssembler));
		} else {
			// Comparing with lastTextAnimation makes the reread happen once per change instead of
			// every frame.
			if( textAnimation && lastTextAnimation != textAnimation) {
				animationAssembler.anim = textAnimation;
				animationAssembler.clip = textAnimation.clip;
				animationAssembler.targetAnim = textAnimation;
				animationAssembler.targetClip = textAnimation.clip;
				
				animationAssembler.ReadAnimation();
				
				lastTextAnimation = textAnimation;
			}
		}
	}
	
	public virtual void Main () {
	}
}
