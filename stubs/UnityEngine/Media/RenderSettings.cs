// Stand-in for the engine: the scene's render settings (fog, ambient light, skybox) keep their values; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// How fog thickens with distance.
	/// </summary>
	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	/// <summary>
	/// The scene's fog, ambient light, skybox, halo and flare settings.
	/// </summary>
	public sealed class RenderSettings : Object
	{
		/// <summary>Whether fog is on.</summary>
		public static bool fog { get; set; }

		/// <summary>How fog thickens.</summary>
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

		/// <summary>The fog's colour.</summary>
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

		/// <summary>The density of exponential fog.</summary>
		public static float fogDensity { get; set; } = 0.01f;

		/// <summary>Where linear fog starts.</summary>
		public static float fogStartDistance { get; set; }

		/// <summary>Where linear fog ends.</summary>
		public static float fogEndDistance { get; set; } = 300f;

		/// <summary>The ambient light's colour.</summary>
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);

		/// <summary>The skybox material.</summary>
		public static Material skybox { get; set; }

		/// <summary>The strength of light halos.</summary>
		public static float haloStrength { get; set; } = 0.5f;

		/// <summary>The strength of lens flares.</summary>
		public static float flareStrength { get; set; } = 1f;

		/// <summary>How fast lens flares fade.</summary>
		public static float flareFadeSpeed { get; set; } = 3f;
	}
}
