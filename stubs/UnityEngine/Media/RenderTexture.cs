// Stand-in for the engine: a render texture keeps its size and format, and the pixels blitted into it; nothing is rendered into it.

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
	/// A texture that cameras render into (nothing is rendered here): it holds what Graphics.Blit copies into it, and
	/// reads as cleared (opaque black) otherwise.
	/// </summary>
	public class RenderTexture : Texture
	{
		/// <summary>The pixels blitted in, row 0 at the bottom; null when cleared.</summary>
		internal Color32[] pixels;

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

		/// <summary>Frees the texture's storage (there is none: nothing is rendered into it).</summary>
		public void Release()
		{
		}
	}
}
