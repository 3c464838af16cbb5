// Stand-in for the engine: a render texture keeps its size and format; nothing is rendered into it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Pixel layouts of a render texture.
	/// </summary>
	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7
	}

	/// <summary>
	/// A texture that cameras render into (nothing is rendered here).
	/// </summary>
	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> pool = new List<RenderTexture>();

		bool created;

		/// <summary>A render texture of the given size and depth buffer bits.</summary>
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		/// <summary>A render texture of the given size, depth buffer bits and format.</summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		/// <summary>The render target that reads and draws go to; null for the screen.</summary>
		public static RenderTexture active { get; set; }

		/// <summary>Depth buffer bits.</summary>
		public int depth { get; set; }

		/// <summary>The pixel layout.</summary>
		public RenderTextureFormat format { get; set; }

		/// <summary>Anti-aliasing samples.</summary>
		public int antiAliasing { get; set; } = 1;

		/// <summary>A render texture from the pool of released ones, or a new one.</summary>
		public static RenderTexture GetTemporary(int width, int height)
		{
			return GetTemporary(width, height, 0, RenderTextureFormat.Default);
		}

		/// <summary>A render texture from the pool of released ones, or a new one.</summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
		}

		/// <summary>A render texture from the pool of released ones, or a new one.</summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			lock (pool)
			{
				for (int i = 0; i < pool.Count; i++)
				{
					RenderTexture texture = pool[i];
					if (texture.width == width && texture.height == height && texture.depth == depthBuffer && texture.format == format)
					{
						pool.RemoveAt(i);
						return texture;
					}
				}
			}
			return new RenderTexture(width, height, depthBuffer, format);
		}

		/// <summary>Gives a temporary render texture back to the pool.</summary>
		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp == null)
			{
				return;
			}
			lock (pool)
			{
				if (!pool.Contains(temp))
				{
					pool.Add(temp);
				}
			}
		}

		/// <summary>Creates the texture's storage.</summary>
		public bool Create()
		{
			created = true;
			return true;
		}

		/// <summary>Frees the texture's storage.</summary>
		public void Release()
		{
			created = false;
		}

		/// <summary>Whether the storage was created.</summary>
		public bool IsCreated()
		{
			return created;
		}
	}
}
