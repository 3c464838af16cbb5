// Stand-in for the engine: an audio source plays its clip in simulated time (it runs for the clip's length); nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plays a clip: while playing, each frame advances its time by the frame's unscaled time times the
	/// pitch; at the clip's end it stops, or starts over when it loops. Sounds started by PlayOneShot run
	/// beside the clip for their own length.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		AudioClip audioClip;
		bool playing;
		bool paused;
		float position;
		float delay;
		readonly List<float> oneShotsLeft = new List<float>();

		/// <summary>The clip; setting it stops the source.</summary>
		public AudioClip clip
		{
			get { return audioClip; }
			set
			{
				if (value != audioClip)
				{
					playing = false;
					paused = false;
					position = 0f;
				}
				audioClip = value;
			}
		}

		/// <summary>Loudness, 0 to 1.</summary>
		public float volume
		{
			get { return sourceVolume; }
			set { sourceVolume = Mathf.Clamp01(value); }
		}

		float sourceVolume = 1f;

		/// <summary>Playback speed (1 is normal).</summary>
		public float pitch { get; set; } = 1f;

		/// <summary>Whether the clip starts over at its end.</summary>
		public bool loop { get; set; }

		/// <summary>Whether the source is silenced (it still plays).</summary>
		public bool mute { get; set; }

		/// <summary>Whether the source starts playing when it is enabled.</summary>
		public bool playOnAwake { get; set; } = true;

		/// <summary>Whether the source ignores the listener's pause.</summary>
		public bool ignoreListenerPause { get; set; }

		/// <summary>Distance within which the sound is loudest.</summary>
		public float minDistance { get; set; } = 1f;

		/// <summary>Distance beyond which the sound no longer fades.</summary>
		public float maxDistance { get; set; } = 500f;

		/// <summary>How the sound fades with distance.</summary>
		public AudioRolloffMode rolloffMode { get; set; }

		/// <summary>How strongly movement shifts the pitch.</summary>
		public float dopplerLevel { get; set; } = 1f;

		/// <summary>Priority among sources, 0 highest.</summary>
		public int priority { get; set; } = 128;

		/// <summary>Whether the clip (or a one-shot sound) is playing.</summary>
		public bool isPlaying
		{
			get { return (playing && !paused) || oneShotsLeft.Count > 0; }
		}

		/// <summary>The playback position in seconds.</summary>
		public float time
		{
			get { return position; }
			set
			{
				float length = audioClip != null ? audioClip.length : 0f;
				position = Mathf.Clamp(value, 0f, length);
				SetReaderPosition();
			}
		}

		/// <summary>Plays the clip from the start (from the pause point when paused).</summary>
		public void Play()
		{
			PlayAfter(0f);
		}

		/// <summary>Plays the clip after a delay in samples of 44.1 kHz.</summary>
		public void Play(ulong delay)
		{
			PlayAfter(delay / 44100f);
		}

		/// <summary>Plays a clip once beside the source's own clip.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		/// <summary>Plays a clip once beside the source's own clip, at a volume scale.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
				return;
			}
			oneShotsLeft.Add(clip.length);
		}

		/// <summary>Stops playing and goes back to the start.</summary>
		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
			delay = 0f;
			oneShotsLeft.Clear();
		}

		/// <summary>Pauses playing.</summary>
		public void Pause()
		{
			if (playing)
			{
				paused = true;
			}
		}

		void PlayAfter(float seconds)
		{
			if (audioClip == null)
			{
				return;
			}
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (!paused)
			{
				position = 0f;
				SetReaderPosition();
			}
			playing = true;
			paused = false;
			delay = Math.Max(0f, seconds);
		}

		void SetReaderPosition()
		{
			if (audioClip != null && audioClip.positionSetter != null)
			{
				audioClip.positionSetter((int)(position * audioClip.frequency));
			}
		}

		void OnEnable()
		{
			if (playOnAwake && audioClip != null && !playing)
			{
				Play();
			}
		}

		void OnDisable()
		{
			Stop();
		}

		void Update()
		{
			if (AudioListener.pause && !ignoreListenerPause)
			{
				return;
			}
			float step = Time.unscaledDeltaTime;
			for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
			{
				oneShotsLeft[i] -= step;
				if (oneShotsLeft[i] <= 0f)
				{
					oneShotsLeft.RemoveAt(i);
				}
			}
			if (!playing || paused || audioClip == null)
			{
				return;
			}
			if (delay > 0f)
			{
				delay -= step;
				if (delay > 0f)
				{
					return;
				}
				step = -delay;
				delay = 0f;
			}
			float advance = step * Math.Abs(pitch);
			float length = audioClip.length;
			Stream(advance);
			position += advance;
			if (position >= length)
			{
				if (loop && length > 0f)
				{
					position %= length;
					SetReaderPosition();
				}
				else
				{
					playing = false;
					position = 0f;
				}
			}
		}

		void Stream(float seconds)
		{
			if (!audioClip.stream || audioClip.reader == null)
			{
				return;
			}
			int count = (int)(seconds * audioClip.frequency) * audioClip.channels;
			if (count > 0)
			{
				audioClip.reader(new float[count]);
			}
		}
	}
}
