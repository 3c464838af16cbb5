/*
 * Collects source Animations and their clips, then Create builds a child GameObject with its own
 * Animation and AnimateAnimation that drives those sources. When the factory has an
 * animationAssembler, Create writes a generated clip with `time`, `clip` and `m_Enabled` curves
 * and makes it the new Animation's default. The clips play back to back in that clip. When the
 * factory has a player, Create also swaps the source Animations in its list for the new one. Init
 * can run before Create to seed clips from the first animation.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AnimateAnimationFactoryData {

	public AnimateAnimationFactoryData (Animation _animation) {
		// On a new instance `initialized` is false, so the arrays start empty before the argument
		// is added.
		if(initialized)
		{
		}
		else
		{
			animations = new Animation[0];
			clips = new AnimationClip[0];
			clipLengths = new float[0];
			initialized = true;
		}
		animations = new Animation[] { _animation};
		clips = (AnimationClip[])RuntimeServices.AddArrays(typeof(AnimationClip), clips,
			new AnimationClip[] { _animation.clip });
		clipLengths = (float[])RuntimeServices.AddArrays(typeof(float), clipLengths,
			new float[] { _animation.clip.length });
	}
	
	public AnimateAnimationFactoryData (Animation[] _animations) {
		if(initialized)
		{
		}
		else
		{
			animations = new Animation[0];
			clips = new AnimationClip[0];
			clipLengths = new float[0];
			initialized = true;
		}
		// Clips and lengths are only appended for animations that have a default clip, so those
		// arrays can be shorter than animations and indexes need not line up.
		for (int i = 0; i < _animations.Length; i++)
		{
			animations = (Animation[])RuntimeServices.AddArrays(typeof(Animation), animations,
				new Animation[] { _animations[i] });
			if (_animations[i].clip)
			{
				clips = (AnimationClip[])RuntimeServices.AddArrays(typeof(AnimationClip), clips,
					new AnimationClip[] { _animations[i].clip });
				clipLengths = (float[])RuntimeServices.AddArrays(typeof(float), clipLengths,
					new float[] { _animations[i].clip.length });
			}
		}
	}

	public virtual void Create(AnimateAnimationFactory _factory)
	{
		KeyframeStruct time0 = null;
		KeyframeStruct time1 = null;
		KeyframeStruct time2 = null;
		float tempTime;
		float tempValue;
		float tempFrameRate;
		factory = _factory;
		if (factory && animations.Length > 0)
		{
		    // Reuses an existing animateAnimation; only the first call creates the child object,
		    // named after `name` or, if that is empty, the first animation.
		    if(!animateAnimation)
			{
				string useName = name;
				if (useName == string.Empty)
					useName = animations[0].name;
				GameObject animateAnimationGO = 
					new GameObject("animateAnimation_" + useName);
				animateAnimationGO.transform.parent = factory.transform;
				animateAnimationGO.transform.localPosition = Vector3.zero;
				animateAnimationGO.AddComponent(typeof(Animation));
				animateAnimation = 
							(AnimateAnimation)animateAnimationGO.AddComponent(typeof(AnimateAnimation));
				animateAnimation.animations = animations;
				animateAnimation.clips = this.clips;
			}
			if (factory.animationAssembler)
			{
				factory.animationAssembler.anim = animateAnimation.GetComponent<Animation>();
				factory.animationAssembler.targetAnim = animateAnimation.GetComponent<Animation>();
				if (!factory.animationAssembler.targetClip ||
				    !animateAnimation.GetComponent<Animation>().clip)
				{
					factory.animationAssembler.CreateTargetClip(animateAnimation.name);
				    factory.animationAssembler.clip = factory.animationAssembler.targetClip;
				}
				else
				{
				    factory.animationAssembler.targetClip = animateAnimation.GetComponent<Animation>().clip; 
				}
				if (factory.animationAssembler.targetClip)
				{
					factory.animationAssembler.curves = new AnimationCurveStruct[0];
					// These curves drive the `time` and `clip` fields of AnimateAnimation and the
					// m_Enabled property of that component.
					AnimationCurveStruct timeCurve = new AnimationCurveStruct("AnimateAnimation", "time", string.Empty);
					AnimationCurveStruct clipCurve = new AnimationCurveStruct("AnimateAnimation", "clip", string.Empty);
					AnimationCurveStruct playerEnabledCurve = new AnimationCurveStruct("AnimateAnimation", "m_Enabled", string.Empty);
					float currentTime = 0;
					// Lays clips end to end. With lengths 2 and 3 at 30 fps, `time` rises 0→2 over
					// 0→1.9667, then 0→3 over 2→5. `clip` holds 0 from 0 and 1 from 2.
					for (int i = 0; i < clips.Length; i++)
					{
						// Duration of one frame of the target clip, used to end each non-final
						// segment one frame early so it does not share a key time with the next
						// start.
						tempFrameRate = 1.0f / factory.animationAssembler.targetClip.frameRate;
						tempTime = currentTime;
						tempValue = 0;
						time0 = new KeyframeStruct(tempTime, tempValue, 
						                           KeyframeStructTangentTpye.Constant, 
						                           KeyframeStructTangentTpye.Linear);
						timeCurve.keys = (KeyframeStruct[])RuntimeServices.AddArrays(typeof(KeyframeStruct), timeCurve.keys,
							new KeyframeStruct[] { time0 });
						if (clips.Length > 0)
						{
							// Constant tangents keep `clip` at whole numbers, so AnimateAnimation
							// selects one clip outright rather than blending.
							time1 = new KeyframeStruct(tempTime, i, 
							                           KeyframeStructTangentTpye.Constant, 
							                           KeyframeStructTangentTpye.Constant);
							clipCurve.keys = (KeyframeStruct[])RuntimeServices.AddArrays(typeof(KeyframeStruct), clipCurve.keys,
							new KeyframeStruct[] { time1 });
							if (clips[i] && clips[i].wrapMode == WrapMode.Loop)
							{
								// Only a looping last clip gets enabled keys: on at its start and
								// off at its end.
								if (i == clips.Length-1)
								{
									time2 = new KeyframeStruct(tempTime, 1, 
								  	                         KeyframeStructTangentTpye.Constant, 
								    	                       KeyframeStructTangentTpye.Constant);
									playerEnabledCurve.keys = (KeyframeStruct[])RuntimeServices.AddArrays(typeof(KeyframeStruct), playerEnabledCurve.keys,
									new KeyframeStruct[] { time2 });
								}
							}
						}
						tempTime =  currentTime + clips[i].length;
						tempValue = clips[i].length;
						if (i < clips.Length-1)
							tempTime -= tempFrameRate;	
						time0 = new KeyframeStruct(tempTime, tempValue,
						                           KeyframeStructTangentTpye.Linear, 
						                           KeyframeStructTangentTpye.Constant);
						timeCurve.keys = (KeyframeStruct[])RuntimeServices.AddArrays(typeof(KeyframeStruct), timeCurve.keys,
							new KeyframeStruct[] { time0 });
						if (clips.Length > 0)
						{
							if (clips[i] && clips[i].wrapMode == WrapMode.Loop)
							{
								if (i == clips.Length-1)
								{
									time2 = new KeyframeStruct(tempTime, 0, 
									                           KeyframeStructTangentTpye.Constant, 
									                           KeyframeStructTangentTpye.Constant);
									playerEnabledCurve.keys = (KeyframeStruct[])RuntimeServices.AddArrays(typeof(KeyframeStruct), playerEnabledCurve.keys,
									new KeyframeStruct[] { time2 });
								}
							}
						}
						currentTime += clips[i].length;
					}
					factory.animationAssembler.curves = (AnimationCurveStruct[])RuntimeServices.AddArrays(typeof(AnimationCurveStruct), factory.animationAssembler.curves,
						new AnimationCurveStruct[] { timeCurve });
					// The time curve is always added; the clip and enabled curves are added only
					// if they received keys.
					if (clipCurve.keys.Length > 0)
					    factory.animationAssembler.curves = (AnimationCurveStruct[])RuntimeServices.AddArrays(typeof(AnimationCurveStruct), factory.animationAssembler.curves,
						new AnimationCurveStruct[] { clipCurve });
					if (playerEnabledCurve.keys.Length > 0)
						factory.animationAssembler.curves = (AnimationCurveStruct[])RuntimeServices.AddArrays(typeof(AnimationCurveStruct), factory.animationAssembler.curves,
							new AnimationCurveStruct[] { playerEnabledCurve });
					factory.animationAssembler.SetTangents();
					factory.animationAssembler.CreateAnimation();
					bool alreadyHasClip = false;
					// Adds the generated clip only if no state already uses a clip of that name,
					// so repeated Create calls do not duplicate it.
					foreach (AnimationState animClipArr in animateAnimation.GetComponent<Animation>())
					{
						if(animClipArr.clip.name == factory.animationAssembler.targetClip.name)
						{
							alreadyHasClip = true;
							break;
						}
					}
					if(!alreadyHasClip)
						animateAnimation.GetComponent<Animation>().AddClip(
							factory.animationAssembler.targetClip, 
							factory.animationAssembler.targetClip.name);
					factory.animationAssembler.targetClip.wrapMode = WrapMode.ClampForever;
					animateAnimation.GetComponent<Animation>().clip = factory.animationAssembler.targetClip;
				}
			}
			if (factory.player)
			{
				for (int i = 0; i < factory.player.animationList.Length; i++)
				{
					for (int j = 0; j < factory.player.animationList[i].animations.Length; j++)
					{
						if (IsAnimationInArray(factory.player.animationList[i].animations[j],
						                   animateAnimation.animations))
						{
							// Every player entry that referenced a source Animation now points at
							// the generated one. The new component gets that slot's index and
							// player, and the entry's id is set to `name`.
							factory.player.animationList[i].animations[j] = 
								animateAnimation.GetComponent<Animation>(); 
							animationIndex = i;
							animateAnimation.animationIndex = animationIndex;
							animateAnimation.player = factory.player;
							factory.player.animationList[i].id = name;
						}
					}
				}
			}
		}
	}

	public virtual bool IsAnimationInArray(Animation animation, Animation[] array)
	{
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] == animation)
				return true;
		}
		return false;
	}

	public virtual void Init(AnimateAnimationFactory _factory)
	{
		factory = _factory;
		// Seeds clips from the first animation only when none were collected, e.g. for data set up
		// in the Inspector.
		if (clips.Length == 0 && animations.Length > 0 && animations[0].clip)
		{
			clips = (AnimationClip[])RuntimeServices.AddArrays(typeof(AnimationClip), clips,
				new AnimationClip[] { animations[0].clip });
			clipLengths = (float[])RuntimeServices.AddArrays(typeof(float), clipLengths,
				new float[] { animations[0].clip.length });
		}
	}

	public int animationIndex;
	public string name;
	public Animation[] animations;
	public AnimationClip[] clips;
	public float[] clipLengths;
	public AnimateAnimation animateAnimation;
	public bool create;
	[HideInInspector]
	public Animation lastAnimation;
	private AnimateAnimationFactory factory;
	private bool initialized;


}
