// Stand-in for the engine: the legacy Animation component keeps its clips and states and advances their time each frame; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// What Play does to the other states.
	/// </summary>
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	/// <summary>
	/// When a queued animation starts.
	/// </summary>
	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	/// <summary>
	/// When animations run for objects off screen.
	/// </summary>
	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	/// <summary>
	/// A reference to something the engine tracks; false once it is gone.
	/// </summary>
	public class TrackedReference
	{
		/// <summary>Whether the reference is not null.</summary>
		public static implicit operator bool(TrackedReference exists)
		{
			return (object)exists != null;
		}
	}

	/// <summary>
	/// The play state of one clip in an Animation.
	/// </summary>
	public sealed class AnimationState : TrackedReference
	{
		internal float fadeTarget = -1f;
		internal float fadeSpeed;
		internal bool stopWhenFaded;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		/// <summary>The clip.</summary>
		public AnimationClip clip { get; private set; }

		/// <summary>The state's name.</summary>
		public string name { get; set; }

		/// <summary>Whether the state plays.</summary>
		public bool enabled { get; set; }

		/// <summary>The play position in seconds.</summary>
		public float time { get; set; }

		/// <summary>Playback speed (1 is normal, negative plays backwards).</summary>
		public float speed { get; set; } = 1f;

		/// <summary>The state's share in the blend.</summary>
		public float weight { get; set; }

		/// <summary>What happens past the clip's end.</summary>
		public WrapMode wrapMode { get; set; }

		/// <summary>The layer; Play stops states of the same layer.</summary>
		public int layer { get; set; }

		/// <summary>The clip's length in seconds.</summary>
		public float length
		{
			get { return clip.length; }
		}

		/// <summary>The play position as a share of the length.</summary>
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		/// <summary>The time within the clip that the state shows, by its wrap mode.</summary>
		internal float SampleTime()
		{
			float l = length;
			if (l <= 0f)
			{
				return 0f;
			}
			switch (wrapMode)
			{
				case WrapMode.Loop:
					return Mathf.Repeat(time, l);
				case WrapMode.PingPong:
					return Mathf.PingPong(time, l);
				default:
					return Mathf.Clamp(time, 0f, l);
			}
		}
	}

	/// <summary>
	/// The legacy animation player: a list of states, one per clip. Each frame the enabled states advance by
	/// the frame's time times their speed; a state that does not loop (Once, Clamp, Default) stops at its
	/// clip's end and goes back to the start; Loop, PingPong and ClampForever play on.
	/// </summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<string> queued = new List<string>();
		AnimationClip defaultClip;
		WrapMode mode;

		/// <summary>The default clip; a state is made for it when it has none.</summary>
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && Find(value.name) == null)
				{
					AddClip(value, value.name);
				}
			}
		}

		/// <summary>Whether the default clip plays at start.</summary>
		public bool playAutomatically { get; set; } = true;

		/// <summary>When the animation runs off screen.</summary>
		public AnimationCullingType cullingType { get; set; }

		/// <summary>The wrap mode; setting it sets it on every state.</summary>
		public WrapMode wrapMode
		{
			get { return mode; }
			set
			{
				mode = value;
				foreach (AnimationState state in states)
				{
					state.wrapMode = value;
				}
			}
		}

		/// <summary>Whether any state plays.</summary>
		public bool isPlaying
		{
			get { return states.Exists(s => s.enabled); }
		}

		/// <summary>The state of that name, or null.</summary>
		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		/// <summary>The states in the order they were added.</summary>
		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(states).GetEnumerator();
		}

		/// <summary>Adds a clip as a state of that name (replacing one of the same name).</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				throw new NullReferenceException("Animation.AddClip: clip is null");
			}
			RemoveClip(newName);
			AnimationState state = new AnimationState(clip, newName);
			if (state.wrapMode == WrapMode.Default)
			{
				state.wrapMode = mode;
			}
			states.Add(state);
		}

		/// <summary>Adds the frames first to last of a clip as a state of that name (a loop frame adds nothing here).</summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame)
		{
			if (clip == null)
			{
				throw new NullReferenceException("Animation.AddClip: clip is null");
			}
			AddClip(clip.Range(firstFrame, lastFrame), newName);
		}

		/// <summary>Removes the state of that name.</summary>
		public void RemoveClip(string clipName)
		{
			states.RemoveAll(s => s.name == clipName);
		}

		/// <summary>Whether the state of that name plays.</summary>
		public bool IsPlaying(string name)
		{
			AnimationState state = Find(name);
			return state != null && state.enabled;
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			return Play(PlayMode.StopSameLayer);
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play(PlayMode mode)
		{
			return defaultClip != null && Play(defaultClip.name, mode);
		}

		/// <summary>Plays the state of that name, stopping the others of its layer.</summary>
		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		/// <summary>Plays the state of that name at once (no blending), from its current time.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState other in states)
			{
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer))
				{
					StopState(other);
				}
			}
			state.enabled = true;
			state.weight = 1f;
			state.fadeTarget = -1f;
			return true;
		}

		/// <summary>Fades the state of that name in and the others of its layer out over 0.3 seconds.</summary>
		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		/// <summary>Fades the state of that name in and the others of its layer out.</summary>
		public void CrossFade(string animation, float fadeLength)
		{
			CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
		}

		/// <summary>Fades the state of that name in and the others (of its layer, or all) out.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return;
			}
			foreach (AnimationState other in states)
			{
				if (other != state && other.enabled && (mode == PlayMode.StopAll || other.layer == state.layer))
				{
					Fade(other, 0f, fadeLength, true);
				}
			}
			state.enabled = true;
			Fade(state, 1f, fadeLength, false);
		}

		/// <summary>Fades the weight of the state of that name to 1 over 0.3 seconds.</summary>
		public void Blend(string animation)
		{
			Blend(animation, 1f, 0.3f);
		}

		/// <summary>Fades the weight of the state of that name to a target over 0.3 seconds.</summary>
		public void Blend(string animation, float targetWeight)
		{
			Blend(animation, targetWeight, 0.3f);
		}

		/// <summary>Fades the weight of the state of that name to a target, the others untouched.</summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return;
			}
			state.enabled = true;
			Fade(state, targetWeight, fadeLength, false);
		}

		/// <summary>Plays the state of that name after the others of its layer finish.</summary>
		public AnimationState PlayQueued(string animation)
		{
			return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		}

		/// <summary>Plays the state of that name now or after the others of its layer finish.</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			return PlayQueued(animation, queue, PlayMode.StopSameLayer);
		}

		/// <summary>Plays the state of that name now or after the others of its layer finish.</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				return null;
			}
			if (queue == QueueMode.PlayNow || !states.Exists(s => s.enabled && s.layer == state.layer))
			{
				state.time = 0f;
				Play(animation, mode);
			}
			else
			{
				queued.Add(animation);
			}
			return state;
		}

		/// <summary>Stops every state and sends it back to the start.</summary>
		public void Stop()
		{
			queued.Clear();
			foreach (AnimationState state in states)
			{
				StopState(state);
			}
		}

		/// <summary>Stops the state of that name and sends it back to the start.</summary>
		public void Stop(string name)
		{
			AnimationState state = Find(name);
			if (state != null)
			{
				StopState(state);
			}
		}

		/// <summary>Sends every state back to the start.</summary>
		public void Rewind()
		{
			foreach (AnimationState state in states)
			{
				state.time = 0f;
			}
		}

		/// <summary>Sends the state of that name back to the start.</summary>
		public void Rewind(string name)
		{
			AnimationState state = Find(name);
			if (state != null)
			{
				state.time = 0f;
			}
		}

		/// <summary>Applies the enabled states' curves at their current times.</summary>
		public void Sample()
		{
			foreach (AnimationState state in states)
			{
				if (state.enabled && state.weight > 0f)
				{
					state.clip.Apply(transform, state.SampleTime());
				}
			}
		}

		void Start()
		{
			if (playAutomatically && defaultClip != null)
			{
				Play();
			}
		}

		void Update()
		{
			float delta = Time.deltaTime;
			foreach (AnimationState state in states.ToArray())
			{
				if (!state.enabled)
				{
					continue;
				}
				if (state.fadeTarget >= 0f)
				{
					state.weight = Mathf.MoveTowards(state.weight, state.fadeTarget, state.fadeSpeed * delta);
					if (state.weight == state.fadeTarget)
					{
						state.fadeTarget = -1f;
						if (state.stopWhenFaded && state.weight <= 0f)
						{
							StopState(state);
							continue;
						}
					}
				}
				state.time += delta * state.speed;
				bool ends = state.wrapMode == WrapMode.Once || state.wrapMode == WrapMode.Default;
				if (ends && (state.time >= state.length || state.time < 0f))
				{
					state.clip.Apply(transform, state.speed >= 0f ? state.length : 0f);
					StopState(state);
				}
			}
			for (int i = 0; i < queued.Count; i++)
			{
				AnimationState next = Find(queued[i]);
				if (next != null && !states.Exists(s => s.enabled && s.layer == next.layer))
				{
					queued.RemoveAt(i);
					next.time = 0f;
					Play(next.name);
					break;
				}
			}
			Sample();
		}

		AnimationState Find(string name)
		{
			return states.Find(s => s.name == name);
		}

		static void Fade(AnimationState state, float target, float fadeLength, bool stop)
		{
			state.fadeTarget = Mathf.Clamp01(target);
			state.fadeSpeed = fadeLength > 0f ? 1f / fadeLength : float.MaxValue;
			state.stopWhenFaded = stop;
		}

		static void StopState(AnimationState state)
		{
			state.enabled = false;
			state.time = 0f;
			state.weight = 0f;
			state.fadeTarget = -1f;
		}
	}
}
