// Stand-in for the engine: an audio clip keeps its samples and format; nothing is heard.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Kinds of audio data a download can hold.
	/// </summary>
	public enum AudioType
	{
		UNKNOWN = 0,
		ACC = 1,
		AIFF = 2,
		IT = 10,
		MOD = 12,
		MPEG = 13,
		OGGVORBIS = 14,
		S3M = 17,
		WAV = 20,
		XM = 21
	}

	/// <summary>
	/// Speaker layouts.
	/// </summary>
	public enum AudioSpeakerMode
	{
		Raw = 0,
		Mono = 1,
		Stereo = 2,
		Quad = 3,
		Surround = 4,
		Mode5point1 = 5,
		Mode7point1 = 6,
		Prologic = 7
	}

	/// <summary>
	/// How a 3D sound fades with distance.
	/// </summary>
	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}

	/// <summary>
	/// Audio samples and their format. Clips made by Create keep their samples; clips read from files
	/// know their format and length, and keep their samples (those of a streamed Ogg Vorbis file are not decoded).
	/// </summary>
	public sealed class AudioClip : Object
	{
		/// <summary>Called to fill a buffer with the next samples of a clip made by Create.</summary>
		public delegate void PCMReaderCallback(float[] data);

		/// <summary>Called when the read position of a clip made by Create changes.</summary>
		public delegate void PCMSetPositionCallback(int position);

		float[] data;
		internal PCMReaderCallback reader;
		internal PCMSetPositionCallback positionSetter;
		internal bool stream;

		AudioClip(string clipName, int lengthSamples, int channels, int frequency)
		{
			name = clipName ?? "";
			samples = lengthSamples;
			this.channels = channels;
			this.frequency = frequency;
			data = new float[Math.Max(0, lengthSamples) * Math.Max(1, channels)];
		}

		/// <summary>Number of samples per channel.</summary>
		public int samples { get; private set; }

		/// <summary>Number of channels.</summary>
		public int channels { get; private set; }

		/// <summary>Samples per second.</summary>
		public int frequency { get; private set; }

		/// <summary>Length in seconds.</summary>
		public float length
		{
			get { return frequency > 0 ? (float)samples / frequency : 0f; }
		}

		/// <summary>A silent clip of the given format.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, _3D, stream, null, null);
		}

		/// <summary>A clip whose samples come from the reader.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback)
		{
			return Create(name, lengthSamples, channels, frequency, _3D, stream, pcmreadercallback, null);
		}

		/// <summary>
		/// A clip whose samples come from the reader: all at once now, or as it plays when streamed.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
		{
			if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
			{
				throw new ArgumentException("AudioClip.Create: length, channels and frequency must be greater than 0");
			}
			AudioClip clip = new AudioClip(name, lengthSamples, channels, frequency);
			clip.stream = stream;
			clip.reader = pcmreadercallback;
			clip.positionSetter = pcmsetpositioncallback;
			if (!stream && pcmreadercallback != null)
			{
				pcmreadercallback(clip.data);
			}
			return clip;
		}

		/// <summary>A clip read from downloaded data of the given kind (format and length from its header; a streamed Ogg Vorbis clip is not decoded).</summary>
		internal static AudioClip FromData(string name, byte[] bytes, AudioType type, bool stream)
		{
			int channels, frequency, samples;
			float[] pcm;
			if (AudioFileInfo.TryRead(bytes, type, !stream, out channels, out frequency, out samples, out pcm))
			{
				AudioClip clip = new AudioClip(name, samples, channels, frequency);
				if (pcm != null)
				{
					clip.data = pcm;
				}
				return clip;
			}
			return null;
		}

		/// <summary>Copies samples (interleaved) into the clip from a sample offset.</summary>
		public bool SetData(float[] data, int offsetSamples)
		{
			if (data == null || offsetSamples < 0 || offsetSamples >= samples)
			{
				return false;
			}
			int start = offsetSamples * channels;
			int count = Math.Min(data.Length, this.data.Length - start);
			Array.Copy(data, 0, this.data, start, count);
			return true;
		}

		/// <summary>Copies samples (interleaved) out of the clip from a sample offset.</summary>
		public bool GetData(float[] data, int offsetSamples)
		{
			if (data == null || offsetSamples < 0 || offsetSamples >= samples)
			{
				return false;
			}
			int start = offsetSamples * channels;
			int count = Math.Min(data.Length, this.data.Length - start);
			Array.Copy(this.data, start, data, 0, count);
			return true;
		}
	}
}
