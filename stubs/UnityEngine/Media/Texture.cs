// Stand-in for the engine: a texture keeps its size and wrap mode; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Pixel layouts a texture can be made with.
	/// </summary>
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14
	}

	/// <summary>
	/// How a texture is sampled outside 0..1.
	/// </summary>
	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	/// <summary>
	/// Base of every texture: its size and wrap mode.
	/// </summary>
	public class Texture : Object
	{
		/// <summary>Width in pixels.</summary>
		public virtual int width { get; set; }

		/// <summary>Height in pixels.</summary>
		public virtual int height { get; set; }

		/// <summary>Wrap mode used when sampling.</summary>
		public TextureWrapMode wrapMode { get; set; }
	}
}
