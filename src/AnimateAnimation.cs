/*
 * Drives one or more target Animation components from an animated `time` value and `clip` value.
 * This lets a single timeline scrub, play or crossfade their clips. Each play-mode frame, Update
 * first tracks when this object's own Animation starts or stops and when the linked
 * kAnimationPlayer takes or releases control. It then sets clip weights from `clip`: a whole
 * number selects one clip, and a fractional value blends two clips using key data in
 * clipCurveDatas. Last, it copies `time` and a speed onto each target. Awake must run before
 * StartAnimate, because it fills allAnimators, the list StartAnimate uses to stop other started
 * animators that share a target Animation.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
[RequireComponent(typeof(Animation))]
public class AnimateAnimation : MonoBehaviour
{
	
	public AnimateAnimation()
	{
		animations = new Animation[0];
		clips = new AnimationClip[0];
		breakTime = 0.1f;
		clipCurveDatas = new AnimationCurveKeyStruct[0];
		clipCurveNames = new string[0];
		epsilon = 0.001f;
		lastReturnedIndex = -1;
		lastRequestedValue = string.Empty;
		allAnimators = new AnimateAnimation[0];
	}

	/// <summary>
	/// Caches one lookup keyed on the value alone, not on the array. A repeated value returns the
	/// previous index without scanning, even if a different array is passed. A miss caches -1.
	/// </summary>
	public virtual int GetIndexAtValue(string[] array, string value)
	{
		if (lastRequestedValue == value)
		{
			return lastReturnedIndex;
		}
		else
		{
			lastRequestedValue = value;
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] == value)
				{
					lastReturnedIndex = i;
					return i;
				}
			}
			lastReturnedIndex = -1;
			return -1;
		}
	}

	/// <summary>
	/// When null, the component runs standalone and follows its own Animation's playing state
	/// instead of the player's.
	/// </summary>
	public kAnimationPlayer player;
	public int animationIndex;
	public Animation[] animations;
	public AnimationClip[] clips;
	public float time;
	/// <summary>
	/// Whole values pick clips[clip] outright; fractional values blend the clips named by the
	/// surrounding keys in clipCurveDatas.
	/// </summary>
	public float clip;
	public bool stopAnimsOnRelease;
	[HideInInspector]
	public float breakTime;
	[HideInInspector]
	public AnimationCurveKeyStruct[] clipCurveDatas;
	[HideInInspector]
	public string[] clipCurveNames;
	/// <summary>
	/// Tolerance for resyncing: a target's time is only rewritten when it differs from `time` by
	/// more than this.
	/// </summary>
	private float epsilon;
	private bool breakAnim;
	private bool playerEnabled;
	private int lastReturnedIndex;
	private string lastRequestedValue;
	private AnimationState crossfadingTo;
	private bool clipInTransition;
	private float fadeFromPrevKeyTime;
	private float fadeFromPrevKeyValue;
	private float fadeFromNextKeyTime;
	private float fadeFromNextKeyValue;
	private float fadeToPrevKeyTime;
	private float fadeToPrevKeyValue;
	private float fadeToNextKeyTime;
	private float fadeToNextKeyValue;
	private bool animatingStarted;
	private AnimateAnimation[] allAnimators;
	public virtual void Awake( )
	{
		if (player != null)
		{
			// Keeps the last player entry whose animations include this object's Animation, so
			// later matches win.
			for (int i = 0; i < player.animationList.Length; i++)
			{
				for (int j = 0; j < player.animationList[i].animations.Length; j++)
				{
					if ((player.animationList[i].animations[j]) == GetComponent<Animation>())
					{
						animationIndex = i;
					}
				}
			}
		}
		if (Application.isPlaying)
		{
			// With a single target, any state it holds that clips lacks is appended, so clip
			// indexes can reach every state on that target.
			if (animations.Length == 1 && (animations[0]!=null) && clips.Length > 0)
			{
				foreach (AnimationState anim2 in animations[0])
				{
					bool animsEqual = false;
					for (int i = 0; i < clips.Length; i++)
					{
						if (anim2.clip == clips[i])
						{
							animsEqual = true;
							break;
						}
					}
					if (!animsEqual)
					{
						clips = (AnimationClip[])RuntimeServices.AddArrays(typeof(AnimationClip), clips,
							new AnimationClip[] { anim2.clip });

					}
				}
			}
		}
		// Snapshot taken once; animators created after this Awake are not seen by StartAnimate.
		allAnimators = (AnimateAnimation[])GameObject.FindObjectsOfType(typeof(AnimateAnimation));
	}

	public virtual void StartAnimate()
	{
		foreach (AnimateAnimation animator in allAnimators)
		{
			if ((animator != this) && 
				animator.IsStarted())
			{
				// Only animators under no player or a different player slot compete; animators on
				// the same slot are left alone.
				if (animator.player == null ||
					(animator.player != null && 
					animator.animationIndex != animationIndex))
				{
					bool hasEqualAnimation = false;
					for (int i = 0; i < animator.animations.Length; i++)
					{
						for (int j = 0; j < animations.Length; j++)
						{
							if (animator.animations[i] == animations[j])
							{
								hasEqualAnimation = true;
								break;
							}
						}
						if (hasEqualAnimation)
						{
							break;
						}
					}
					
					if (hasEqualAnimation)
					{
						// Disabling runs the other animator's OnDisable, which clears its
						// animatingStarted, before its Animation is stopped and it is re-enabled.
						animator.enabled = false;
						animator.GetComponent<Animation>().Stop();
						animator.enabled = true;
					}
				}
			}
		}
	}

	public virtual bool IsStarted()
	{
		return this.animatingStarted;
	}

	public virtual void OnDisable()
	{
		this.animatingStarted = false;
	}

	/// <summary>
	/// Coroutine that pauses the time/speed sync at the end of Update for breakTime seconds (0.1 by
	/// default).
	/// </summary>
	public virtual IEnumerator BreakAnim( )
	{
		breakAnim = true;
		yield return new WaitForSeconds(breakTime);
		breakAnim = false;
	}

	public virtual void ResetQueue( )
	{
		for (int i = 0; i < animations.Length; i++)
		{
			foreach (AnimationState anim in animations[i])
			{
				anim.enabled = true;
				animations[i].Stop();
			}
		}
	}

	public virtual bool AnimatingAllowed( )
	{
		// Standalone components are always allowed; otherwise the player must point at this slot,
		// not be closing, and be enabled.
		bool allowed = player == null;
		if (allowed == false)
		{
			allowed = player != null;
			if (allowed)
			{
				allowed = player.animationIndex == animationIndex;
			}
			if (allowed)
			{
				allowed = !player.IsClosing();
			}
			if (allowed)
			{
				allowed = player.enabled;
			}
		}
		return allowed;
	}

	public virtual void Update( )
	{
		if (Application.isPlaying)
		{
			// Edge detection: the first frame the own Animation plays while allowed marks the
			// start and stops competing animators sharing a target.
			if(GetComponent<Animation>().isPlaying && this.animatingStarted == false && this.AnimatingAllowed())
			{
				this.animatingStarted = true;
				this.StartAnimate();
			}
			if(GetComponent<Animation>().isPlaying == false && this.animatingStarted == true)
			{
				this.animatingStarted = false;
			}

			bool noPlayer = player == null;
			// Player just released control: speeds go back to 1 and, if stopAnimsOnRelease, the
			// targets are stopped.
			if (playerEnabled && 
				player != null && 
				player.enabled == false)
			{
				for (int i = 0; i < animations.Length; i++)
				{
					if (animations[i] != null)
					{
						foreach(AnimationState anim in animations[i])
						{
							anim.speed = 1f;
						}
						if (stopAnimsOnRelease)
							animations[i].Stop();
					}
				}
				playerEnabled = false;
			}

			// Player takes control only once it is opaque; the queue reset enables every state and
			// stops each target first.
			if (playerEnabled == false &&
			   player != null &&
			   player.enabled &&
			   player.animationIndex == animationIndex &&
			    player.IsOpaque())
			{
				ResetQueue();
				playerEnabled = true;
			}

			if ((playerEnabled && AnimatingAllowed()) || 
				(noPlayer && GetComponent<Animation>().isPlaying))
			{
				int intClip = (int)Mathf.Round(clip);
				for (int i = 0; i < animations.Length; i++)
				{
					if (animations[i] != null)
					{
						// Float compare bounds the index and checks the slot is non-null; for clip
						// 1.5 with 2 clips, 2 > 1.5 and clips[1] is tested.
						if (clips.Length > clip && clips[(int)clip])
						{
							if (clip != Mathf.Round(clip))
							{
								int indexBefore = 0;
								int indexAfter = 0;
								float fadeFromPrevKeyTime = 0f;
								float fadeFromPrevKeyValue = 0f;
								float fadeFromNextKeyTime = 0f;
								float fadeFromNextKeyValue = 0f;
								int crossIndex = GetIndexAtValue(clipCurveNames, GetComponent<Animation>().clip.name);
								if (crossIndex > -1 && clipCurveDatas.Length > crossIndex)
								{
									AnimationCurveKeyStruct aCKS = clipCurveDatas[crossIndex];
									// Finds the keys around the current time, wrapped to the clip
									// length. With times {0,1,2} and time 1.5, indexBefore becomes
									// 1 and indexAfter 2. Past the last key, indexAfter stays 0.
									for (int j = 0; j < aCKS.times.Length; j++)
									{
										if (aCKS.times[j] >
										    GetComponent<Animation>()[GetComponent<Animation>().clip.name].time %
										    GetComponent<Animation>()[GetComponent<Animation>().clip.name].length)
										{
											indexAfter = j;
											break;
										}
										else
										{
											indexBefore = j;
										}
									}

									fadeFromPrevKeyTime = aCKS.times[indexBefore];
									fadeFromPrevKeyValue = aCKS.values[indexBefore];
									fadeFromNextKeyTime = aCKS.times[indexAfter];
									fadeFromNextKeyValue = aCKS.values[indexAfter];
								}

								// The own clip is partway through a crossfade only when its weight
								// lies strictly between 0 and 1.
								bool transitionAllowed = animations[i][animations[i].clip.name].weight < 1 &&
									animations[i][animations[i].clip.name].weight > 0;
								clipInTransition = fadeFromPrevKeyValue !=
									fadeFromNextKeyValue;
								float currentWeight = 0f;
								if (transitionAllowed && !clipInTransition)
								{
									if (!crossfadingTo)
									{
										// Picks the state whose weight, rounded to tenths,
										// complements the own clip's weight, e.g. 0.3 matches 0.7.
										for (int j = 0; j < clipCurveNames.Length; j++) 
										{
											if (Mathf.Round(GetComponent<Animation>()[clipCurveNames[j]].weight * 10) == 
											    Mathf.Round(Mathf.Abs(1 - GetComponent<Animation>()[GetComponent<Animation>().clip.name].weight) * 10) )
											{
												crossfadingTo = GetComponent<Animation>()[clipCurveNames[j]];
												break;
											}
										}
										if (crossfadingTo)
										{
											int crossToIndex = GetIndexAtValue(clipCurveNames, crossfadingTo.clip.name);
											AnimationCurveKeyStruct aCKS = clipCurveDatas[crossToIndex];
											for (int j = 0; j < aCKS.times.Length; j++)
											{
												if (aCKS.times[j] >
												    GetComponent<Animation>()[GetComponent<Animation>().clip.name].time %
												    GetComponent<Animation>()[GetComponent<Animation>().clip.name].length)
												{
													indexAfter = j;
													break;
												}
												else
												{
													indexBefore = j;
												}
											}
											this.fadeFromPrevKeyTime = fadeFromPrevKeyTime;
											this.fadeFromPrevKeyValue = fadeFromPrevKeyValue;
											this.fadeFromNextKeyTime = fadeFromNextKeyTime;
											this.fadeFromNextKeyValue = fadeFromNextKeyValue;
											this.fadeToPrevKeyTime = aCKS.times[indexBefore];
											this.fadeToPrevKeyValue = aCKS.values[indexBefore];
											this.fadeToNextKeyTime = aCKS.times[indexAfter];
											this.fadeToNextKeyValue = aCKS.values[indexAfter];
										}
									}
									else
									{
										// On later frames the stored key values index clips and
										// take the own weight and its complement.
										currentWeight = GetComponent<Animation>()[GetComponent<Animation>().clip.name].weight;
										animations[i][clips[(int)this.fadeFromPrevKeyValue].name].enabled = true;
										animations[i][clips[(int)this.fadeFromPrevKeyValue].name].weight = currentWeight;
										animations[i][clips[(int)this.fadeToNextKeyValue].name].enabled = true;
										animations[i][clips[(int)this.fadeToNextKeyValue].name].weight = 1-currentWeight;
									}
								}
								else
								{
									// Linear blend between keys. Keys at 1 and 2 with time 1.25
									// give 0.25, so the previous clip gets weight 0.75 and the
									// next 0.25.
									currentWeight = (GetComponent<Animation>()[GetComponent<Animation>().clip.name].time %
									                 GetComponent<Animation>()[GetComponent<Animation>().clip.name].length -
                            fadeFromPrevKeyTime) /
                            (fadeFromNextKeyTime -
                             fadeFromPrevKeyTime);
									if (fadeFromPrevKeyValue >= 0 && 
									    fadeFromPrevKeyValue < clips.Length &&
									    fadeFromNextKeyValue >= 0 && 
									    fadeFromNextKeyValue < clips.Length &&
									    fadeFromNextKeyTime != fadeFromPrevKeyTime)
									{
										animations[i][clips[(int)fadeFromPrevKeyValue].name].enabled = true;
										animations[i][clips[(int)fadeFromPrevKeyValue].name].weight = 1 - currentWeight;
										animations[i][clips[(int)fadeFromNextKeyValue].name].enabled = true;
										animations[i][clips[(int)fadeFromNextKeyValue].name].weight = currentWeight;
										animations[i][clips[(int)fadeFromPrevKeyValue].name].time = time;
										animations[i][clips[(int)fadeFromNextKeyValue].name].time = time;
									}
								}

							}
							else
							{
								this.clipInTransition = false;
								crossfadingTo = null;
								// Only reconfigures when the chosen clip is disabled or not yet
								// the default clip; then it becomes the only enabled clip at
								// weight 1.
								if (animations[i][clips[(int)clip].name].enabled == false ||
								    (clips.Length > clip && clips[(int)clip] &&
								 animations[i].clip != clips[(int)clip]) )
								{
									animations[i].clip = clips[(int)clip];
									for (int j = 0; j < clips.Length; j++)
									{
										if (j == clip)
										{
											animations[i].clip = clips[j];
											animations[i][clips[j].name].enabled = true;
											animations[i][clips[j].name].weight = 1;
										}
										else
										{
											animations[i][clips[j].name].enabled = false;
											animations[i][clips[j].name].weight = 0;
										}
									}
								}
							}
						}
					}
					// If the own default clip has faded to zero, the first state at full weight
					// becomes the default, so later lookups by clip name follow it.
					if (GetComponent<Animation>()[GetComponent<Animation>().clip.name].weight == 0)
					{
						foreach (AnimationState state in GetComponent<Animation>())
						{
							if (state.weight == 1)
							{
								GetComponent<Animation>().clip = state.clip;
								break;
							}
						}
					}
				}
			}
			if (!breakAnim)
			{
				if ((player != null && 
				     player.enabled && 
				     player.animationIndex == animationIndex && 
				     !player.IsClosing()) || (noPlayer && GetComponent<Animation>().isPlaying))
				{
					for (int i = 0; i < animations.Length; i++)
					{
						if (animations[i] != null)
						{
							if ((player != null && player.IsPlaying()) || 
							    (noPlayer && 
							     GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed > 0))
							{
								float speed = 1;
								// Speed comes from curve data at the current own time when
								// available, else from the player's active list entry, else 1.
								int index = GetIndexAtValue(clipCurveNames, GetComponent<Animation>().clip.name);
								if (index > -1 && clipCurveDatas.Length > index)
								{
									AnimationCurveKeyStruct keys = clipCurveDatas[index];
									speed = keys.GetSpeedAtTime(GetComponent<Animation>()[GetComponent<Animation>().clip.name].time);
								}
								else if (player != null)
									speed = player.animationList[player.animationIndex].speed;
								if (!animations[i].isPlaying)
									animations[i].Play();
								if (animations[i].clip && animations[i][animations[i].clip.name])
								{
									animations[i][animations[i].clip.name].speed = speed;
									// Skipped while crossfading so that the blended clips keep
									// their own times. Times past the length wrap, so time 5 on a
									// 2-second clip becomes 1.
									if (!crossfadingTo &&
									    Mathf.Abs(animations[i][animations[i].clip.name].time - time) > epsilon)
									{
										if (time <= animations[i][animations[i].clip.name].length)
											animations[i][animations[i].clip.name].time = time;
										else
											animations[i][animations[i].clip.name].time = time %
												animations[i][animations[i].clip.name].length;
									}
								}
							}
							else
							{
								if (animations[i].clip && animations[i].clip && animations[i][animations[i].clip.name])
								{
									// Not playing: speed 0 freezes the target and `time` alone
									// positions it, so the timeline scrubs it.
									animations[i][animations[i].clip.name].speed = 0;
									if (time <= animations[i][animations[i].clip.name].length)
										animations[i][animations[i].clip.name].time = time;
									else
										animations[i][animations[i].clip.name].time = time %
											animations[i][animations[i].clip.name].length;
								}
							}
						}
					}
				}
			}
		}
	}
}
