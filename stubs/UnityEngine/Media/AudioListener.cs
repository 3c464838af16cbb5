// Stand-in for the engine: the audio listener and settings keep their values; nothing is heard.
using System;

namespace UnityEngine
{
	/// <summary>
	/// The ears of the scene: the master volume and pause.
	/// </summary>
	public sealed class AudioListener : Behaviour
	{
		static float masterVolume = 1f;

		/// <summary>Master volume, 0 to 1.</summary>
		public static float volume
		{
			get { return masterVolume; }
			set { masterVolume = Mathf.Clamp01(value); }
		}

		/// <summary>Whether every source (except those that ignore it) is paused.</summary>
		public static bool pause { get; set; }
	}

	/// <summary>
	/// The audio output's settings.
	/// </summary>
	public sealed class AudioSettings
	{
		/// <summary>Samples per second of the output.</summary>
		public static int outputSampleRate { get; } = 48000;
	}
}
