/*
 * Freezes the listed animations while a hint is shown by setting the speed of each one's default
 * clip state to zero, and restores the stored speeds when the hint hides. animationSpeeds lines up
 * by index with animations. Awake fills it with the starting speeds so ContinueAnimations always
 * has a value for each index.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
public class HintEventHandler : MonoBehaviour
{
	public Animation[] animations = new Animation[0];
	private float[] animationSpeeds = new float[0];
	private bool pausedByHint;
	public virtual void Awake (){
		int i;
		animationSpeeds = new float[0];
		for(i = 0; i < animations.Length; i++)
			animationSpeeds = animationSpeeds.Concat(new float[] { animations[i][animations[i].clip.name].speed }).ToArray();
	}
	public virtual void ContinueAnimations (){
		int i;
		for(i = 0; i < animations.Length; i++)
			animations[i][animations[i].clip.name].speed = animationSpeeds[i];
	}
	public virtual void PauseAnimations (){
		int i;
		for(i = 0; i < animations.Length; i++){
			// The speed is stored at pause time, so the restore returns to the speed in effect
			// when the hint appeared, not the value from Awake.
			animationSpeeds[i] = animations[i][animations[i].clip.name].speed;
			animations[i][animations[i].clip.name].speed = 0;
		}
	}
	public virtual void OnHintShow (object[] @params){
		PauseAnimations();
		pausedByHint = true;
	}
	public virtual void OnHintHide (object[] @params){
		// The flag makes a hide without a matching show leave the animation speeds untouched.
		if (pausedByHint){
			ContinueAnimations();
			pausedByHint = false;
		}
	}
}
