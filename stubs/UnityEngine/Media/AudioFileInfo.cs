// Stand-in for the engine: reads the format, length and samples of downloaded audio (WAV, and Ogg Vorbis through NVorbis); nothing is heard.
using System;
using System.IO;
using System.Text;
using NVorbis;

namespace UnityEngine
{
	/// <summary>
	/// Reads channels, frequency, length and samples from data of the kind the caller asks for: PCM WAV, or
	/// Ogg Vorbis decoded by NVorbis (its samples only when asked for). Data of another kind than the one asked
	/// for is refused, as the engine refuses it, and so are the kinds this stand-in has no reader for.
	/// </summary>
	internal static class AudioFileInfo
	{
		public static bool TryRead(byte[] bytes, AudioType type, bool decode, out int channels, out int frequency, out int samples, out float[] pcm)
		{
			channels = frequency = samples = 0;
			pcm = null;
			if (bytes == null || bytes.Length < 12)
			{
				return false;
			}
			if (type == AudioType.WAV && Encoding.ASCII.GetString(bytes, 0, 4) == "RIFF" && Encoding.ASCII.GetString(bytes, 8, 4) == "WAVE")
			{
				return ReadWav(bytes, out channels, out frequency, out samples, out pcm);
			}
			if (type == AudioType.OGGVORBIS)
			{
				return ReadOgg(bytes, decode, out channels, out frequency, out samples, out pcm);
			}
			return false;
		}

		static bool ReadWav(byte[] bytes, out int channels, out int frequency, out int samples, out float[] pcm)
		{
			channels = frequency = samples = 0;
			pcm = null;
			int bits = 0, format = 0;
			int pos = 12;
			while (pos + 8 <= bytes.Length)
			{
				string id = Encoding.ASCII.GetString(bytes, pos, 4);
				int size = BitConverter.ToInt32(bytes, pos + 4);
				int body = pos + 8;
				if (size < 0)
				{
					return false;
				}
				if (id == "fmt " && body + 16 <= bytes.Length)
				{
					format = BitConverter.ToUInt16(bytes, body);
					channels = BitConverter.ToUInt16(bytes, body + 2);
					frequency = BitConverter.ToInt32(bytes, body + 4);
					bits = BitConverter.ToUInt16(bytes, body + 14);
				}
				else if (id == "data")
				{
					if (format != 1 || channels <= 0 || (bits != 8 && bits != 16))
					{
						return false;
					}
					int length = Math.Min(size, bytes.Length - body);
					int bytesPerSample = bits / 8;
					int count = length / bytesPerSample;
					samples = count / channels;
					pcm = new float[samples * channels];
					for (int i = 0; i < pcm.Length; i++)
					{
						int o = body + i * bytesPerSample;
						pcm[i] = bits == 8 ? (bytes[o] - 128) / 128f : BitConverter.ToInt16(bytes, o) / 32768f;
					}
					return true;
				}
				pos = body + size + (size & 1);
			}
			return false;
		}

		static bool ReadOgg(byte[] bytes, bool decode, out int channels, out int frequency, out int samples, out float[] pcm)
		{
			channels = frequency = samples = 0;
			pcm = null;
			try
			{
				using (VorbisReader reader = new VorbisReader(new MemoryStream(bytes), true))
				{
					channels = reader.Channels;
					frequency = reader.SampleRate;
					samples = (int)Math.Max(0, Math.Min(int.MaxValue, reader.TotalSamples));
					if (decode)
					{
						pcm = new float[samples * channels];
						int read = 0, n;
						while (read < pcm.Length && (n = reader.ReadSamples(pcm, read, pcm.Length - read)) > 0)
						{
							read += n;
						}
					}
				}
			}
			catch (Exception e) when (e is ArgumentException || e is InvalidDataException || e is EndOfStreamException)
			{
				return false;
			}
			return channels > 0 && frequency > 0;
		}
	}
}
