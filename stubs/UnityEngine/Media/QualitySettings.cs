// Stand-in for the engine: the quality settings keep their values; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// The engine's old named quality levels.
	/// </summary>
	public enum QualityLevel
	{
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
		Beautiful = 4,
		Fantastic = 5
	}

	/// <summary>
	/// The rendering quality: the engine's default levels, the current one, and the values set.
	/// </summary>
	public sealed class QualitySettings : Object
	{
		static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = levelNames.Length - 1;

		/// <summary>Names of the quality levels.</summary>
		public static string[] names
		{
			get { return (string[])levelNames.Clone(); }
		}

		/// <summary>Anti-aliasing samples (0, 2, 4 or 8).</summary>
		public static int antiAliasing { get; set; }

		/// <summary>Distance up to which shadows are drawn.</summary>
		public static float shadowDistance { get; set; } = 150f;

		/// <summary>The index of the current level.</summary>
		public static int GetQualityLevel()
		{
			return level;
		}

		/// <summary>Changes the current level (an index outside the list is ignored).</summary>
		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		/// <summary>Changes the current level (an index outside the list is ignored).</summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if (index >= 0 && index < levelNames.Length)
			{
				level = index;
			}
		}
	}
}
