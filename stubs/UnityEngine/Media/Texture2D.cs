// Stand-in for the engine: a 2D texture that keeps its pixels in memory (real PNG in and out); nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A texture whose pixels are kept in memory, row 0 at the bottom as the engine keeps them.
	/// </summary>
	public class Texture2D : Texture
	{
		static Texture2D black;
		static Texture2D white;

		Color32[] pixels;
		int texWidth;
		int texHeight;

		/// <summary>An RGBA32 texture of the given size with mip maps.</summary>
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		/// <summary>A texture of the given size and format.</summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Allocate(width, height, format);
		}

		/// <summary>A texture of the given size and format, linear or sRGB.</summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap)
		{
		}

		/// <summary>The pixel layout.</summary>
		public TextureFormat format { get; private set; }

		/// <summary>Width in pixels.</summary>
		public override int width
		{
			get { return texWidth; }
			set { throw new NotSupportedException("Texture2D.width is read-only: use Resize"); }
		}

		/// <summary>Height in pixels.</summary>
		public override int height
		{
			get { return texHeight; }
			set { throw new NotSupportedException("Texture2D.height is read-only: use Resize"); }
		}

		/// <summary>A small all-black texture.</summary>
		public static Texture2D blackTexture
		{
			get
			{
				if (black == null)
				{
					black = Filled(new Color32(0, 0, 0, 255));
				}
				return black;
			}
		}

		/// <summary>A small all-white texture.</summary>
		public static Texture2D whiteTexture
		{
			get
			{
				if (white == null)
				{
					white = Filled(new Color32(255, 255, 255, 255));
				}
				return white;
			}
		}

		/// <summary>Sets one pixel.</summary>
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= texWidth || y >= texHeight)
			{
				return;
			}
			pixels[y * texWidth + x] = Store(color);
		}

		/// <summary>One pixel; coordinates outside the texture wrap or clamp by wrapMode.</summary>
		public Color GetPixel(int x, int y)
		{
			if (texWidth == 0 || texHeight == 0)
			{
				return new Color(0f, 0f, 0f, 0f);
			}
			return pixels[Wrap(y, texHeight) * texWidth + Wrap(x, texWidth)];
		}

		/// <summary>The colour at normalized coordinates, filtered between the four nearest pixels.</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * texWidth - 0.5f;
			float y = v * texHeight - 0.5f;
			int x0 = (int)Math.Floor(x);
			int y0 = (int)Math.Floor(y);
			float fx = x - x0;
			float fy = y - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(bottom, top, fy);
		}

		/// <summary>All pixels, row by row from the bottom.</summary>
		public Color[] GetPixels()
		{
			return GetPixels(0, 0, texWidth, texHeight);
		}

		/// <summary>All pixels of a mip level (only level 0 is kept).</summary>
		public Color[] GetPixels(int miplevel)
		{
			return GetPixels();
		}

		/// <summary>A block of pixels.</summary>
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					result[j * blockWidth + i] = pixels[(y + j) * texWidth + x + i];
				}
			}
			return result;
		}

		/// <summary>All pixels as 32-bit colours.</summary>
		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		/// <summary>All pixels of a mip level as 32-bit colours (only level 0 is kept).</summary>
		public Color32[] GetPixels32(int miplevel)
		{
			return GetPixels32();
		}

		/// <summary>Sets all pixels.</summary>
		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, texWidth, texHeight, colors);
		}

		/// <summary>Sets all pixels of a mip level (only level 0 is kept).</summary>
		public void SetPixels(Color[] colors, int miplevel)
		{
			if (miplevel == 0)
			{
				SetPixels(colors);
			}
		}

		/// <summary>Sets a block of pixels.</summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors == null || colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("SetPixels: array is too small for the block");
			}
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					pixels[(y + j) * texWidth + x + i] = Store(colors[j * blockWidth + i]);
				}
			}
		}

		/// <summary>Sets a block of pixels of a mip level (only level 0 is kept).</summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
		{
			if (miplevel == 0)
			{
				SetPixels(x, y, blockWidth, blockHeight, colors);
			}
		}

		/// <summary>Sets all pixels from 32-bit colours.</summary>
		public void SetPixels32(Color32[] colors)
		{
			SetPixels32(0, 0, texWidth, texHeight, colors);
		}

		/// <summary>Sets all pixels of a mip level from 32-bit colours (only level 0 is kept).</summary>
		public void SetPixels32(Color32[] colors, int miplevel)
		{
			if (miplevel == 0)
			{
				SetPixels32(colors);
			}
		}

		/// <summary>Sets a block of pixels from 32-bit colours.</summary>
		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors == null || colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("SetPixels32: array is too small for the block");
			}
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					pixels[(y + j) * texWidth + x + i] = Store(colors[j * blockWidth + i]);
				}
			}
		}

		/// <summary>Uploads the pixels (nothing to upload here).</summary>
		public void Apply()
		{
		}

		/// <summary>Uploads the pixels (nothing to upload here).</summary>
		public void Apply(bool updateMipmaps)
		{
		}

		/// <summary>Uploads the pixels (nothing to upload here).</summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		/// <summary>Changes the size; the pixels are cleared, as the engine leaves them undefined.</summary>
		public bool Resize(int width, int height)
		{
			Allocate(width, height, format);
			return true;
		}

		/// <summary>Changes the size and format; the pixels are cleared.</summary>
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			Allocate(width, height, format);
			return true;
		}

		/// <summary>
		/// Reads a block of the active render target into the texture. Nothing is ever rendered here, so the
		/// block reads as a cleared (opaque black) target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		/// <summary>Reads a block of the active render target (opaque black: nothing is rendered).</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			for (int j = 0; j < h; j++)
			{
				for (int i = 0; i < w; i++)
				{
					SetPixel(destX + i, destY + j, new Color(0f, 0f, 0f, 1f));
				}
			}
		}

		/// <summary>Replaces size, format (ARGB32) and pixels with a PNG image; false (texture unchanged) when the data is not one.</summary>
		public bool LoadImage(byte[] data)
		{
			Color32[] decoded;
			int w, h;
			if (!PngCodec.TryDecode(data, out decoded, out w, out h))
			{
				return false;
			}
			Allocate(w, h, TextureFormat.ARGB32);
			SetPixels32(decoded);
			return true;
		}

		/// <summary>Replaces size and pixels with a PNG image.</summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			return LoadImage(data);
		}

		/// <summary>The pixels as PNG data.</summary>
		public byte[] EncodeToPNG()
		{
			return PngCodec.Encode(pixels, texWidth, texHeight);
		}

		/// <summary>The pixels as image data. This stand-in writes PNG data (LoadImage reads it back).</summary>
		public byte[] EncodeToJPG()
		{
			return EncodeToPNG();
		}

		/// <summary>The pixels as image data at a quality. This stand-in writes lossless PNG data.</summary>
		public byte[] EncodeToJPG(int quality)
		{
			return EncodeToPNG();
		}

		static Texture2D Filled(Color32 color)
		{
			Texture2D texture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
			for (int i = 0; i < texture.pixels.Length; i++)
			{
				texture.pixels[i] = color;
			}
			return texture;
		}

		void Allocate(int width, int height, TextureFormat newFormat)
		{
			if (width < 0 || height < 0)
			{
				throw new ArgumentException("Texture2D: negative size");
			}
			texWidth = width;
			texHeight = height;
			format = newFormat;
			pixels = new Color32[width * height];
		}

		Color32 Store(Color32 color)
		{
			if (format == TextureFormat.RGB24 || format == TextureFormat.RGB565 || format == TextureFormat.DXT1)
			{
				color.a = 255;
			}
			return color;
		}

		int Wrap(int value, int size)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				value %= size;
				return value < 0 ? value + size : value;
			}
			return value < 0 ? 0 : (value >= size ? size - 1 : value);
		}

		void CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > texWidth || y + blockHeight > texHeight)
			{
				throw new ArgumentException("Texture2D: block " + x + "," + y + " " + blockWidth + "x" + blockHeight + " is outside the " + texWidth + "x" + texHeight + " texture");
			}
		}
	}
}
