using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TemplateEventAnimationsSettingsStruct
{
	public TemplateEventAnimationsMode mode = TemplateEventAnimationsMode.Play;

	public Animation[] animations = new Animation[0];

	public AnimationClip[] clips = new AnimationClip[0];

	public float crossFade;

	public bool setTime;

	public TemplateEventAnimationsSetTimeMode setTimeMode = TemplateEventAnimationsSetTimeMode.Default;

	public float time;

	public float[] timePositions = new float[0];

	public bool setSpeed;

	public float speed = 1f;

	/// <summary>
	/// Distance to the chosen time position, recorded by the first position search after
	/// ResetClosestTimeDifference. Zero means it is not yet recorded.
	/// </summary>
	private float closestTimeDifference;

	/// <summary>
	/// The configured crossFade, kept apart because UpdateSettingsInterpolation can overwrite
	/// crossFade in ToClosestTimePosition mode.
	/// </summary>
	private float originalCrossFade;

	private string clipName;

	private bool bim;

	/// <summary>
	/// bim is false when construction starts, so this block always runs and repeats the field
	/// defaults.
	/// </summary>
	public TemplateEventAnimationsSettingsStruct()
	{
		if (!bim)
		{
			mode = TemplateEventAnimationsMode.Play;
			animations = new Animation[0];
			clips = new AnimationClip[0];
			setTimeMode = TemplateEventAnimationsSetTimeMode.Default;
			timePositions = new float[0];
			speed = 1f;
			bim = true;
		}
	}

	/// <summary>
	/// Array fields are copied by reference, so both instances share the same arrays.
	/// closestTimeDifference, originalCrossFade and clipName are not copied.
	/// </summary>
	public TemplateEventAnimationsSettingsStruct(TemplateEventAnimationsSettingsStruct settings)
	{
		if (!bim)
		{
			mode = TemplateEventAnimationsMode.Play;
			animations = new Animation[0];
			clips = new AnimationClip[0];
			setTimeMode = TemplateEventAnimationsSetTimeMode.Default;
			timePositions = new float[0];
			speed = 1f;
			bim = true;
		}
		mode = settings.mode;
		animations = settings.animations;
		clips = settings.clips;
		crossFade = settings.crossFade;
		setTime = settings.setTime;
		setTimeMode = settings.setTimeMode;
		time = settings.time;
		timePositions = settings.timePositions;
		setSpeed = settings.setSpeed;
		speed = settings.speed;
	}

	public virtual void SetClosestTimeDifference(float _closestTimeDifference)
	{
		closestTimeDifference = _closestTimeDifference;
	}

	public virtual float GetClosestTimeDifference()
	{
		return closestTimeDifference;
	}

	public virtual void SetOriginalCrossFade(float _originalCrossFade)
	{
		originalCrossFade = _originalCrossFade;
	}

	public virtual float GetOriginalCrossFade()
	{
		return originalCrossFade;
	}

	/// <summary>
	/// Starts from the clip's current time, which Default, SetToStart and SetToEnd replace
	/// outright. ClampToStart only replaces a negative time with 0. ClampToEnd replaces a time past
	/// the length, or exactly 0, with the length.
	/// </summary>
	public virtual float GetTime(Animation anim, AnimationClip clip)
	{
		clipName = (clip != null ? clip.name : anim.clip.name);
		float targetTime = anim[clipName].time;
		if (setTimeMode == TemplateEventAnimationsSetTimeMode.Default)
		{
			targetTime = time;
		}
		else if (setTimeMode == TemplateEventAnimationsSetTimeMode.SetToStart)
		{
			targetTime = 0;
		}
		else if (setTimeMode == TemplateEventAnimationsSetTimeMode.SetToEnd)
		{
			targetTime = anim[clipName].length;
		}
		else if (setTimeMode == TemplateEventAnimationsSetTimeMode.ClampToStart)
		{
			if (!(targetTime >= 0))
			{
				targetTime = 0;
			}
		}
		else if (setTimeMode == TemplateEventAnimationsSetTimeMode.ClampToEnd)
		{
			if (targetTime > anim[clipName].length || targetTime == 0)
			{
				targetTime = anim[clipName].length;
			}
		}
		else if (setTimeMode == TemplateEventAnimationsSetTimeMode.ToClosestTimePosition || setTimeMode == TemplateEventAnimationsSetTimeMode.ToNextTimePosition)
		{
			float bestDistance = float.PositiveInfinity;
			int positionIndex;
			positionIndex = default(int);
			positionIndex = 0;
			while (positionIndex < timePositions.Length)
			{
				// loopTime is the time within the current loop and loopStart is that loop's start. For
				// example, time 7.5 on a 3 s clip gives 1.5 and 6.
				float loopTime = anim[clipName].time % anim[clipName].length;
				float loopStart = anim[clipName].time - loopTime;
				// The position's offset from the current loop time; ToClosestTimePosition compares
				// the absolute value. Only offsets above 0 compete, the smallest wins, and ties
				// keep the earlier position. An offset of exactly 0 is never chosen.
				float distance = timePositions[positionIndex] - loopTime;
				if (setTimeMode == TemplateEventAnimationsSetTimeMode.ToClosestTimePosition)
				{
					distance = Mathf.Abs(distance);
				}
				if (!(distance <= 0))
				{
					if (!(distance >= bestDistance))
					{
						bestDistance = distance;
						targetTime = loopStart + timePositions[positionIndex];
					}
				}
				else if (anim[clipName].wrapMode == WrapMode.Loop && setTimeMode == TemplateEventAnimationsSetTimeMode.ToNextTimePosition && !(distance >= 0) && !(distance + anim[clipName].length >= bestDistance))
				{
					bestDistance = distance + anim[clipName].length;
					targetTime = loopStart + timePositions[positionIndex] + anim[clipName].length;
				}
				positionIndex++;
			}
			// Only the first search after a reset is stored. If no position qualified,
			// bestDistance is still infinity here.
			if (closestTimeDifference == 0)
			{
				closestTimeDifference = bestDistance;
			}
		}
		return targetTime;
	}

	public virtual void ResetClosestTimeDifference()
	{
		closestTimeDifference = 0;
	}
}

[Serializable]
[ExecuteInEditMode]
public class TemplateEventAnimations : ProgressEvent
{
	public TemplateEventAnimationsSettingsStruct settings;

	/// <summary>
	/// Set by PlayAnimation when at least one animation was started, and cleared by Update when it
	/// ends the event, so the end fires once per play.
	/// </summary>
	protected bool animationIsPlaying;

	/// <summary>
	/// Shared by all animations in the list: the speed and time captured when the interpolation
	/// starts, the segment length, its start and end in Time.time, and the current eased factor. A
	/// segment above 0 means an interpolation is running.
	/// </summary>
	protected float interpolatedSettingsTime;

	protected float interpolatedSettingsSpeed;

	protected float interpolatedSettingsTimeSegment;

	protected float interpolatedSettingsTimeStart;

	protected float interpolatedSettingsTimeEnd;

	protected float interpolatedSettingsTimeInterpolation;

	protected AnimationCrossFadeData[] pendingCrossfades;

	protected string clipName;

	public TemplateEventAnimations()
	{
		settings = new TemplateEventAnimationsSettingsStruct();
		pendingCrossfades = new AnimationCrossFadeData[0];
	}

	public override void Awake()
	{
		base.Awake();
		color = Color.green;
		settings.SetOriginalCrossFade(settings.crossFade);
	}

	public override void ForceCrossFade(Animation anim, AnimationClip clip)
	{
		ForceCrossFade(anim, clip, 0.5f);
	}

	public override void ForceCrossFade(Animation anim, AnimationClip clip, float transitionDuration)
	{
		// Appends a new crossfade entry. Entries accumulate until UpdateCrossFade finds all of
		// them done.
		pendingCrossfades = (AnimationCrossFadeData[])RuntimeServices.AddArrays(typeof(AnimationCrossFadeData), pendingCrossfades, new AnimationCrossFadeData[1] { new AnimationCrossFadeData(anim, clip, transitionDuration) });
	}

	public override void UpdateCrossFade()
	{
		int fadeIndex;
		fadeIndex = default(int);
		bool allDone = true;
		fadeIndex = 0;
		// Every entry is advanced each frame, including those already done. The list is only
		// emptied once none is pending.
		while (fadeIndex < pendingCrossfades.Length)
		{
			pendingCrossfades[fadeIndex].UpdateCrossFade();
			if (!pendingCrossfades[fadeIndex].done)
			{
				allDone = false;
			}
			fadeIndex++;
		}
		if (allDone)
		{
			pendingCrossfades = new AnimationCrossFadeData[0];
		}
	}

	/// <summary>
	/// For example, Play mode with id "door" gives "[Anim] (play) door".
	/// </summary>
	public override void SetName()
	{
		gameObject.name = "[Anim] ";
		if (settings.mode == TemplateEventAnimationsMode.Play)
		{
			gameObject.name = RuntimeServices.op_Addition(gameObject.name, "(play)");
		}
		else if (settings.mode == TemplateEventAnimationsMode.Stop)
		{
			gameObject.name = RuntimeServices.op_Addition(gameObject.name, "(stop)");
		}
		else if (settings.mode == TemplateEventAnimationsMode.Reset)
		{
			gameObject.name = RuntimeServices.op_Addition(gameObject.name, "(reset)");
		}
		if (id != string.Empty)
		{
			gameObject.name = RuntimeServices.op_Addition(gameObject.name, RuntimeServices.op_Addition(" ", id));
		}
		details = string.Empty;
		for (int i = 0; i < settings.animations.Length; i++)
		{
			Animation animation = settings.animations[i];
			AnimationClip animationClip = ((settings.clips.Length <= i) ? null : settings.clips[i]);
			if (animation != null)
			{
				details = RuntimeServices.op_Addition(details, "|");
				details = RuntimeServices.op_Addition(details, animation.name);
				if (animationClip != null)
				{
					details = RuntimeServices.op_Addition(details, RuntimeServices.op_Addition(RuntimeServices.op_Addition(" (", animationClip.name), ")"));
				}
			}
		}
		if (settings.crossFade > 0)
		{
			details = RuntimeServices.op_Addition(details, RuntimeServices.op_Addition(RuntimeServices.op_Addition("|  crossFade length: ", settings.crossFade), string.Empty));
		}
		if (settings.setTime)
		{
			details = RuntimeServices.op_Addition(details, RuntimeServices.op_Addition(RuntimeServices.op_Addition("|  set Time: ", (settings.setTimeMode == TemplateEventAnimationsSetTimeMode.Default) ? ((object)settings.time) : ((object)settings.setTimeMode)), string.Empty));
		}
		if (settings.setSpeed)
		{
			details = RuntimeServices.op_Addition(details, RuntimeServices.op_Addition(RuntimeServices.op_Addition("|  set Speed: ", settings.speed), string.Empty));
		}
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
		UpdateCrossFade();
		if (Application.isPlaying)
		{
			// A null slot counts as finished. A clip finishes when progress passes 0.9999 and its
			// wrap mode is Once, Default or ClampForever, so looping clips never finish. progress
			// is overwritten for each animation, so the last non-null one sets it.
			bool[] finished = new bool[settings.animations.Length];
			int animationIndex = 0;
			Animation animation;
			AnimationClip animationClip;
			float clipTime;
			for (; animationIndex < settings.animations.Length; animationIndex++)
			{
				animation = settings.animations[animationIndex];
				if (animation == null)
				{
					finished[animationIndex] = true;
					continue;
				}
				animationClip = ((settings.clips.Length <= animationIndex) ? null : settings.clips[animationIndex]);
				clipName = ((animationClip != null) ? animationClip.name : animation.clip.name);
				clipTime = Mathf.Clamp(animation[clipName].time, 0f, animation[clipName].length);
				if (settings.setTime && settings.crossFade > 0)
				{
					progress = interpolatedSettingsTimeInterpolation;
				}
				else if (settings.setSpeed && settings.speed < 0)
				{
					// With negative speed, progress runs backwards; for example, time 0.5 on a 2 s
					// clip gives 0.75.
					progress = 1f - clipTime / animation[clipName].length;
				}
				else
				{
					progress = clipTime / animation[clipName].length;
				}
				if (progress > 0.9999f && (animation[clipName].clip.wrapMode == WrapMode.Once || animation[clipName].clip.wrapMode == WrapMode.Default || animation[clipName].clip.wrapMode == WrapMode.ClampForever))
				{
					finished[animationIndex] = true;
				}
			}
			bool allFinished = true;
			for (animationIndex = 0; animationIndex < finished.Length; animationIndex++)
			{
				if (!finished[animationIndex])
				{
					allFinished = false;
					break;
				}
			}
			if (allFinished && animationIsPlaying)
			{
				animationIsPlaying = false;
				RegisterEventEnd();
			}
		}
		UpdateSettingsInterpolation();
	}

	public override void PlayAnimation()
	{
		animationIsPlaying = false;
		for (int i = 0; i < settings.animations.Length; i++)
		{
			Animation animation = settings.animations[i];
			AnimationClip animationClip = ((settings.clips.Length <= i) ? null : settings.clips[i]);
			if (animation != null)
			{
				// A different clip with crossFade > 0 is only queued as a crossfade; Play is not
				// called here. Without crossFade the clip is swapped and played at once.
				if (animationClip != null && animationClip != animation.clip)
				{
					if (settings.crossFade > 0)
					{
						ForceCrossFade(animation, animationClip, settings.crossFade);
					}
					else
					{
						animation.clip = animationClip;
						animation.Play();
					}
				}
				else
				{
					animation.Play();
				}
				if (settings.setTime)
				{
					DoSetTime(animation, animationClip);
				}
				if (settings.setSpeed)
				{
					DoSetSpeed(animation, animationClip);
				}
				// Sampling applies the new pose in the same frame.
				animation.Sample();
				animationIsPlaying = true;
			}
		}
		// With no non-null animations nothing plays, so the event ends at once.
		if (!animationIsPlaying)
		{
			RegisterEventEnd();
		}
	}

	public override void StopAnimation()
	{
		for (int i = 0; i < settings.animations.Length; i++)
		{
			Animation animation = settings.animations[i];
			AnimationClip animationClip = ((settings.clips.Length <= i) ? null : settings.clips[i]);
			if (animation != null)
			{
				if (animationClip != null)
				{
					animation.clip = animationClip;
				}
				clipName = ((animationClip != null) ? animationClip.name : animation.clip.name);
				// The state is enabled so that Sample applies its pose at the set time. It is
				// disabled afterwards, leaving the object posed but not playing.
				animation[clipName].enabled = true;
				if (settings.setTime)
				{
					DoSetTime(animation, animationClip);
				}
				if (settings.setSpeed)
				{
					DoSetSpeed(animation, animationClip);
				}
				animation.Sample();
				animation[clipName].enabled = false;
			}
		}
		RegisterEventEnd();
	}

	public override void UpdateSettingsInterpolation()
	{
		// Runs only while a segment is active. In ToClosestTimePosition mode crossFade becomes the
		// recorded distance, scaled by the original crossFade when that is positive. For example,
		// a distance of 0.5 with an original of 2 gives 1 s.
		if (!(interpolatedSettingsTimeSegment <= 0))
		{
			if (settings.setTimeMode == TemplateEventAnimationsSetTimeMode.ToClosestTimePosition && !(settings.GetClosestTimeDifference() <= 0))
			{
				settings.crossFade = settings.GetClosestTimeDifference();
				if (!(settings.GetOriginalCrossFade() <= 0))
				{
					settings.crossFade *= settings.GetOriginalCrossFade();
				}
			}
			// A changed segment length moves the end time but keeps the start time.
			if (interpolatedSettingsTimeSegment != settings.crossFade)
			{
				interpolatedSettingsTimeSegment = settings.crossFade;
				interpolatedSettingsTimeEnd = interpolatedSettingsTimeStart + interpolatedSettingsTimeSegment;
			}
			for (int i = 0; i < settings.animations.Length; i++)
			{
				Animation animation = settings.animations[i];
				if (animation == null)
				{
					continue;
				}
				AnimationClip animationClip = ((settings.clips.Length <= i) ? null : settings.clips[i]);
				clipName = ((animationClip != null) ? animationClip.name : animation.clip.name);
				// Before the end, SmoothStep eases elapsed/segment from 0 to 1. Speed and time are
				// lerped from the captured values toward the targets, and the target time is
				// recomputed each frame from the clip's current time.
				if (!(Time.time >= interpolatedSettingsTimeEnd))
				{
					interpolatedSettingsTimeInterpolation = Mathf.SmoothStep(0f, 1f, (Time.time - interpolatedSettingsTimeStart) / interpolatedSettingsTimeSegment);
					if (settings.setSpeed)
					{
						animation[clipName].speed = Mathf.Lerp(interpolatedSettingsSpeed, settings.speed, interpolatedSettingsTimeInterpolation);
					}
					if (settings.setTime)
					{
						animation[clipName].time = Mathf.Lerp(interpolatedSettingsTime, settings.GetTime(animation, animationClip), interpolatedSettingsTimeInterpolation);
						if (!settings.setSpeed)
						{
							// Setting speed to 0 stops the clip advancing by itself while its time
							// is being driven.
							animation[clipName].speed = 0;
						}
					}
					continue;
				}
				// Past the end the segment is cleared, which stops later interpolation, and the
				// final speed and time are applied directly.
				interpolatedSettingsTimeSegment = 0;
				if (settings.setSpeed)
				{
					animation[clipName].speed = settings.speed;
				}
				if (settings.setTime)
				{
					SetTime(animation);
				}
			}
		}
	}

	public override void DoSetTime(Animation anim, AnimationClip clip)
	{
		clipName = ((clip != null) ? clip.name : anim.clip.name);
		// The change is applied at once when crossFade is 0 or less, or when any clip is assigned.
		// Only crossFade > 0 with an empty clips array starts an interpolation.
		if (settings.crossFade <= 0 || settings.clips.Length != 0)
		{
			SetTime(anim);
			return;
		}
		interpolatedSettingsTime = anim[clipName].time;
		interpolatedSettingsTimeSegment = settings.crossFade;
		interpolatedSettingsTimeStart = Time.time;
		interpolatedSettingsTimeEnd = interpolatedSettingsTimeStart + interpolatedSettingsTimeSegment;
		interpolatedSettingsTimeInterpolation = 0;
		if (settings.setTimeMode == TemplateEventAnimationsSetTimeMode.ToClosestTimePosition)
		{
			// Cleared so that the next GetTime records a fresh distance for this interpolation.
			settings.ResetClosestTimeDifference();
		}
	}

	public override void DoSetSpeed(Animation anim, AnimationClip clip)
	{
		clipName = ((clip != null) ? clip.name : anim.clip.name);
		if (settings.crossFade <= 0 || settings.clips.Length != 0)
		{
			anim[clipName].speed = settings.speed;
			return;
		}
		// Unlike DoSetTime, this does not reset the interpolation factor.
		interpolatedSettingsSpeed = anim[clipName].speed;
		interpolatedSettingsTimeSegment = settings.crossFade;
		interpolatedSettingsTimeStart = Time.time;
		interpolatedSettingsTimeEnd = interpolatedSettingsTimeStart + interpolatedSettingsTimeSegment;
	}

	public override void ResetAnimation()
	{
		for (int i = 0; i < settings.animations.Length; i++)
		{
			Animation animation = settings.animations[i];
			AnimationClip animationClip = ((settings.clips.Length <= i) ? null : settings.clips[i]);
			if (animation != null)
			{
				// Reads whether the previous default clip was enabled, before any swap. After
				// sampling, the new state is disabled again only if that clip was disabled.
				bool enabled = animation[animation.clip.name].enabled;
				if (animationClip != null)
				{
					animation.clip = animationClip;
				}
				clipName = ((animationClip != null) ? animationClip.name : animation.clip.name);
				animation[clipName].enabled = true;
				if (settings.setTime)
				{
					DoSetTime(animation, animationClip);
				}
				if (settings.setSpeed)
				{
					DoSetSpeed(animation, animationClip);
				}
				animation.Sample();
				if (!enabled)
				{
					animation[clipName].enabled = false;
				}
			}
		}
		RegisterEventEnd();
	}

	public override void SetTime(Animation anim)
	{
		// Both the state and the target time use the animation's current default clip.
		anim[anim.clip.name].time = settings.GetTime(anim, anim.clip);
	}

	public override void StartEvent(object[] @params)
	{
		base.StartEvent(@params);
	}

	/// <summary>
	/// The start is registered before dispatching. Stop and Reset register the end within this same
	/// call.
	/// </summary>
	public override void StartEventSpecific(object[] param)
	{
		RegisterEventStart();
		if (settings.mode == TemplateEventAnimationsMode.Play)
		{
			PlayAnimation();
		}
		else if (settings.mode == TemplateEventAnimationsMode.Stop)
		{
			StopAnimation();
		}
		else if (settings.mode == TemplateEventAnimationsMode.Reset)
		{
			ResetAnimation();
		}
	}

	public override void Main()
	{
	}
}
