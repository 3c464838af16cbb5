// Stand-in for the engine: a 2D texture that keeps its pixels in memory (PNG and JPG in and out through StbImageSharp and StbImageWriteSharp); nothing is rendered.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	/// <summary>
	/// A texture whose pixels are kept in memory, row 0 at the bottom as the engine keeps them.
	/// </summary>
	public class Texture2D : Texture
	{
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
		/// Reads a block of the active render target into the texture: a render texture's blitted pixels; the screen and a
		/// cleared render texture read as opaque black, as nothing is rendered.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		/// <summary>Reads a block of the active render target (opaque black where nothing was blitted).</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture target = RenderTexture.active;
			Color32[] drawn = target != null ? target.pixels : null;
			int w = (int)source.width;
			int h = (int)source.height;
			for (int j = 0; j < h; j++)
			{
				for (int i = 0; i < w; i++)
				{
					int x = (int)source.x + i;
					int y = (int)source.y + j;
					bool inside = drawn != null && x >= 0 && y >= 0 && x < target.width && y < target.height;
					SetPixel(destX + i, destY + j, inside ? drawn[y * target.width + x] : new Color(0f, 0f, 0f, 1f));
				}
			}
		}

		/// <summary>
		/// Replaces size, format and pixels with a PNG image (ARGB32) or a JPG one (RGB24); false (texture unchanged)
		/// when the data is neither.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			bool png = StartsWith(data, 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A);
			if (!png && !StartsWith(data, 0xFF, 0xD8, 0xFF))
			{
				return false;
			}
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			Allocate(image.Width, image.Height, png ? TextureFormat.ARGB32 : TextureFormat.RGB24);
			for (int i = 0; i < pixels.Length; i++)
			{
				int o = ImageOffset(i);
				pixels[i] = Store(new Color32(image.Data[o], image.Data[o + 1], image.Data[o + 2], image.Data[o + 3]));
			}
			return true;
		}

		/// <summary>Replaces size, format and pixels with a PNG or JPG image.</summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			return LoadImage(data);
		}

		/// <summary>The pixels as RGBA PNG data.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream output = new MemoryStream();
			new ImageWriter().WritePng(ImageBytes(), texWidth, texHeight, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, output);
			return output.ToArray();
		}

		/// <summary>The pixels as JPG data at the engine's default quality (75), alpha left out.</summary>
		public byte[] EncodeToJPG()
		{
			MemoryStream output = new MemoryStream();
			new ImageWriter().WriteJpg(ImageBytes(), texWidth, texHeight, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, output, 75);
			return output.ToArray();
		}

		/// <summary>The pixels as RGBA bytes in an image file's row order (top row first; the texture's row 0 is at the bottom).</summary>
		byte[] ImageBytes()
		{
			byte[] data = new byte[pixels.Length * 4];
			for (int i = 0; i < pixels.Length; i++)
			{
				int o = ImageOffset(i);
				data[o] = pixels[i].r;
				data[o + 1] = pixels[i].g;
				data[o + 2] = pixels[i].b;
				data[o + 3] = pixels[i].a;
			}
			return data;
		}

		/// <summary>Where pixel i of the texture (rows from the bottom) starts in RGBA image bytes (rows from the top).</summary>
		int ImageOffset(int i)
		{
			return ((texHeight - 1 - i / texWidth) * texWidth + i % texWidth) * 4;
		}

		static bool StartsWith(byte[] data, params byte[] signature)
		{
			if (data == null || data.Length < signature.Length)
			{
				return false;
			}
			for (int i = 0; i < signature.Length; i++)
			{
				if (data[i] != signature[i])
				{
					return false;
				}
			}
			return true;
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
