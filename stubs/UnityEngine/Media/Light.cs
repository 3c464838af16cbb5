// Stand-in for the engine: a light keeps its settings; nothing is lit or rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Kinds of light.
	/// </summary>
	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2,
		Area = 3
	}

	/// <summary>
	/// Shadows a light casts.
	/// </summary>
	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	/// <summary>
	/// A light source: its settings are kept.
	/// </summary>
	public sealed class Light : Behaviour
	{
		/// <summary>The kind of light.</summary>
		public LightType type { get; set; } = LightType.Point;

		/// <summary>The colour.</summary>
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		/// <summary>The brightness.</summary>
		public float intensity { get; set; } = 1f;

		/// <summary>The reach of a point or spot light.</summary>
		public float range { get; set; } = 10f;

		/// <summary>The shadows cast.</summary>
		public LightShadows shadows { get; set; }

		/// <summary>The layers lit.</summary>
		public int cullingMask { get; set; } = -1;
	}
}
