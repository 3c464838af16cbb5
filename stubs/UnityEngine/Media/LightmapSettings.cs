// Stand-in for the engine: the lightmap settings keep their values; nothing is lit or rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// How lightmaps hold directional light.
	/// </summary>
	public enum LightmapsMode
	{
		NonDirectional = 0,
		CombinedDirectional = 1,
		SeparateDirectional = 2
	}

	/// <summary>
	/// The colour space of rendering or of baked lightmaps.
	/// </summary>
	public enum ColorSpace
	{
		Uninitialized = -1,
		Gamma = 0,
		Linear = 1
	}

	/// <summary>
	/// The baked light probes of a scene (their data is the engine's own).
	/// </summary>
	public sealed class LightProbes : Object
	{
	}

	/// <summary>
	/// One lightmap: its textures.
	/// </summary>
	public sealed class LightmapData
	{
		/// <summary>The near (or direction) lightmap.</summary>
		public Texture2D lightmapNear { get; set; }

		/// <summary>The far (or colour) lightmap.</summary>
		public Texture2D lightmapFar { get; set; }
	}

	/// <summary>
	/// The scene's lightmaps and light probes.
	/// </summary>
	public sealed class LightmapSettings : Object
	{
		/// <summary>The lightmaps.</summary>
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];

		/// <summary>How lightmaps hold directional light.</summary>
		public static LightmapsMode lightmapsMode { get; set; }

		/// <summary>The light probes.</summary>
		public static LightProbes lightProbes { get; set; }

		/// <summary>The colour space the lightmaps were baked in.</summary>
		public static ColorSpace bakedColorSpace { get; set; }
	}
}
