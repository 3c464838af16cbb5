// Stand-in for the engine: the PNG reader and writer behind Texture2D.LoadImage and EncodeToPNG (no rendering).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Encodes and decodes PNG data (8-bit RGBA out; grey, RGB, palette, grey+alpha and RGBA in, 1 to 16 bits,
	/// not interlaced). Pixel rows are bottom-up as the engine keeps them.
	/// </summary>
	internal static class PngCodec
	{
		static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
		static uint[] crcTable;

		/// <summary>Writes an RGBA PNG of the given pixels (row 0 at the bottom).</summary>
		public static byte[] Encode(Color32[] pixels, int width, int height)
		{
			MemoryStream output = new MemoryStream();
			output.Write(Signature, 0, Signature.Length);
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, (uint)width);
			WriteBigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			WriteChunk(output, "IHDR", header);
			MemoryStream compressed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = height - 1; y >= 0; y--)
				{
					row[0] = 0;
					for (int x = 0; x < width; x++)
					{
						Color32 c = pixels[y * width + x];
						int o = 1 + x * 4;
						row[o] = c.r;
						row[o + 1] = c.g;
						row[o + 2] = c.b;
						row[o + 3] = c.a;
					}
					zlib.Write(row, 0, row.Length);
				}
			}
			WriteChunk(output, "IDAT", compressed.ToArray());
			WriteChunk(output, "IEND", new byte[0]);
			return output.ToArray();
		}

		/// <summary>True when the data starts with the PNG signature.</summary>
		public static bool IsPng(byte[] data)
		{
			if (data == null || data.Length < Signature.Length)
			{
				return false;
			}
			for (int i = 0; i < Signature.Length; i++)
			{
				if (data[i] != Signature[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Reads PNG data into pixels (row 0 at the bottom); false when the data is not a PNG this reads.</summary>
		public static bool TryDecode(byte[] data, out Color32[] pixels, out int width, out int height)
		{
			pixels = null;
			width = 0;
			height = 0;
			if (!IsPng(data))
			{
				return false;
			}
			try
			{
				return Decode(data, out pixels, out width, out height);
			}
			catch (Exception e) when (e is InvalidDataException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
			{
				return false;
			}
		}

		static bool Decode(byte[] data, out Color32[] pixels, out int width, out int height)
		{
			pixels = null;
			width = 0;
			height = 0;
			int bitDepth = 0, colorType = 0, interlace = 0;
			byte[] palette = null;
			byte[] paletteAlpha = null;
			int[] transparentKey = null;
			MemoryStream idat = new MemoryStream();
			int pos = Signature.Length;
			while (pos + 8 <= data.Length)
			{
				int length = (int)ReadBigEndian(data, pos);
				string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
				int start = pos + 8;
				if (length < 0 || start + length > data.Length)
				{
					return false;
				}
				if (type == "IHDR")
				{
					width = (int)ReadBigEndian(data, start);
					height = (int)ReadBigEndian(data, start + 4);
					bitDepth = data[start + 8];
					colorType = data[start + 9];
					interlace = data[start + 12];
				}
				else if (type == "PLTE")
				{
					palette = new byte[length];
					Array.Copy(data, start, palette, 0, length);
				}
				else if (type == "tRNS")
				{
					if (colorType == 3)
					{
						paletteAlpha = new byte[length];
						Array.Copy(data, start, paletteAlpha, 0, length);
					}
					else if (colorType == 0 && length >= 2)
					{
						transparentKey = new int[] { (data[start] << 8) | data[start + 1] };
					}
					else if (colorType == 2 && length >= 6)
					{
						transparentKey = new int[] { (data[start] << 8) | data[start + 1], (data[start + 2] << 8) | data[start + 3], (data[start + 4] << 8) | data[start + 5] };
					}
				}
				else if (type == "IDAT")
				{
					idat.Write(data, start, length);
				}
				else if (type == "IEND")
				{
					break;
				}
				pos = start + length + 4;
			}
			if (width <= 0 || height <= 0 || interlace != 0)
			{
				return false;
			}
			int channels;
			switch (colorType)
			{
				case 0: channels = 1; break;
				case 2: channels = 3; break;
				case 3: channels = 1; break;
				case 4: channels = 2; break;
				case 6: channels = 4; break;
				default: return false;
			}
			if (bitDepth != 1 && bitDepth != 2 && bitDepth != 4 && bitDepth != 8 && bitDepth != 16)
			{
				return false;
			}
			if (colorType == 3 && palette == null)
			{
				return false;
			}
			int bitsPerPixel = channels * bitDepth;
			int stride = (width * bitsPerPixel + 7) / 8;
			int bytesPerPixel = Math.Max(1, bitsPerPixel / 8);
			byte[] raw = new byte[height * (stride + 1)];
			idat.Position = 0;
			using (ZLibStream zlib = new ZLibStream(idat, CompressionMode.Decompress))
			{
				int read = 0;
				while (read < raw.Length)
				{
					int n = zlib.Read(raw, read, raw.Length - read);
					if (n == 0)
					{
						return false;
					}
					read += n;
				}
			}
			byte[] previous = new byte[stride];
			byte[] current = new byte[stride];
			pixels = new Color32[width * height];
			int maxSample = (1 << bitDepth) - 1;
			for (int y = 0; y < height; y++)
			{
				int rowStart = y * (stride + 1);
				int filter = raw[rowStart];
				for (int i = 0; i < stride; i++)
				{
					int x = raw[rowStart + 1 + i];
					int a = i >= bytesPerPixel ? current[i - bytesPerPixel] : 0;
					int b = previous[i];
					int c = i >= bytesPerPixel ? previous[i - bytesPerPixel] : 0;
					switch (filter)
					{
						case 0: break;
						case 1: x += a; break;
						case 2: x += b; break;
						case 3: x += (a + b) / 2; break;
						case 4: x += Paeth(a, b, c); break;
						default: return false;
					}
					current[i] = (byte)x;
				}
				int destRow = (height - 1 - y) * width;
				for (int x = 0; x < width; x++)
				{
					int[] s = new int[channels];
					for (int ch = 0; ch < channels; ch++)
					{
						s[ch] = Sample(current, x * channels + ch, bitDepth);
					}
					Color32 p;
					if (colorType == 3)
					{
						int index = s[0];
						if (index * 3 + 2 >= palette.Length)
						{
							return false;
						}
						byte alpha = paletteAlpha != null && index < paletteAlpha.Length ? paletteAlpha[index] : (byte)255;
						p = new Color32(palette[index * 3], palette[index * 3 + 1], palette[index * 3 + 2], alpha);
					}
					else
					{
						byte[] v = new byte[channels];
						for (int ch = 0; ch < channels; ch++)
						{
							v[ch] = (byte)(s[ch] * 255 / maxSample);
						}
						switch (colorType)
						{
							case 0:
								p = new Color32(v[0], v[0], v[0], transparentKey != null && s[0] == transparentKey[0] ? (byte)0 : (byte)255);
								break;
							case 2:
								bool key = transparentKey != null && s[0] == transparentKey[0] && s[1] == transparentKey[1] && s[2] == transparentKey[2];
								p = new Color32(v[0], v[1], v[2], key ? (byte)0 : (byte)255);
								break;
							case 4:
								p = new Color32(v[0], v[0], v[0], v[1]);
								break;
							default:
								p = new Color32(v[0], v[1], v[2], v[3]);
								break;
						}
					}
					pixels[destRow + x] = p;
				}
				byte[] swap = previous;
				previous = current;
				current = swap;
			}
			return true;
		}

		static int Sample(byte[] row, int index, int bitDepth)
		{
			switch (bitDepth)
			{
				case 16:
					return (row[index * 2] << 8) | row[index * 2 + 1];
				case 8:
					return row[index];
				default:
					int bit = index * bitDepth;
					int shift = 8 - bitDepth - (bit & 7);
					return (row[bit >> 3] >> shift) & ((1 << bitDepth) - 1);
			}
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c;
			int pa = Math.Abs(p - a);
			int pb = Math.Abs(p - b);
			int pc = Math.Abs(p - c);
			if (pa <= pb && pa <= pc)
			{
				return a;
			}
			return pb <= pc ? b : c;
		}

		static void WriteChunk(Stream output, string type, byte[] body)
		{
			byte[] head = new byte[8];
			WriteBigEndian(head, 0, (uint)body.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			output.Write(head, 0, 8);
			output.Write(body, 0, body.Length);
			uint crc = Crc(head, 4, 4, 0xFFFFFFFFu);
			crc = Crc(body, 0, body.Length, crc) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			WriteBigEndian(tail, 0, crc);
			output.Write(tail, 0, 4);
		}

		static uint Crc(byte[] buffer, int offset, int count, uint crc)
		{
			if (crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				crcTable = table;
			}
			for (int i = offset; i < offset + count; i++)
			{
				crc = crcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc;
		}

		static void WriteBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static uint ReadBigEndian(byte[] buffer, int offset)
		{
			return ((uint)buffer[offset] << 24) | ((uint)buffer[offset + 1] << 16) | ((uint)buffer[offset + 2] << 8) | buffer[offset + 3];
		}
	}
}
