// Stand-in for the engine: reads the format and length of downloaded audio (WAV and Ogg Vorbis headers); nothing is heard.
using System;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Reads channels, frequency and length from PCM WAV data (samples too) and from Ogg Vorbis data
	/// (identification header and last page's granule position; the audio is not decoded).
	/// </summary>
	internal static class AudioFileInfo
	{
		public static bool TryRead(byte[] bytes, AudioType type, out int channels, out int frequency, out int samples, out float[] pcm)
		{
			channels = frequency = samples = 0;
			pcm = null;
			if (bytes == null || bytes.Length < 12)
			{
				return false;
			}
			string magic = Encoding.ASCII.GetString(bytes, 0, 4);
			if (magic == "RIFF" && Encoding.ASCII.GetString(bytes, 8, 4) == "WAVE")
			{
				return ReadWav(bytes, out channels, out frequency, out samples, out pcm);
			}
			if (magic == "OggS")
			{
				return ReadOgg(bytes, out channels, out frequency, out samples);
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

		static bool ReadOgg(byte[] bytes, out int channels, out int frequency, out int samples)
		{
			channels = frequency = samples = 0;
			long lastGranule = -1;
			int pos = 0;
			bool first = true;
			while (pos + 27 <= bytes.Length && Encoding.ASCII.GetString(bytes, pos, 4) == "OggS")
			{
				long granule = BitConverter.ToInt64(bytes, pos + 6);
				int segments = bytes[pos + 26];
				if (pos + 27 + segments > bytes.Length)
				{
					break;
				}
				int bodyLength = 0;
				for (int i = 0; i < segments; i++)
				{
					bodyLength += bytes[pos + 27 + i];
				}
				int body = pos + 27 + segments;
				if (first)
				{
					if (body + 16 > bytes.Length || bytes[body] != 1 || Encoding.ASCII.GetString(bytes, body + 1, 6) != "vorbis")
					{
						return false;
					}
					channels = bytes[body + 11];
					frequency = BitConverter.ToInt32(bytes, body + 12);
					first = false;
				}
				if (granule >= 0)
				{
					lastGranule = granule;
				}
				pos = body + bodyLength;
			}
			if (first || channels <= 0 || frequency <= 0)
			{
				return false;
			}
			samples = (int)Math.Max(0, Math.Min(int.MaxValue, lastGranule));
			return true;
		}
	}
}
