// Stand-in for the engine: a lens flare keeps its settings; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A lens flare: its settings are kept.
	/// </summary>
	public sealed class LensFlare : Behaviour
	{
		/// <summary>The brightness.</summary>
		public float brightness { get; set; } = 1f;

		/// <summary>The colour.</summary>
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}
}
