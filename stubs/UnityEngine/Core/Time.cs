// Stand-in for the engine's Time: a simulated clock that advances a fixed step each frame (nothing is rendered).
namespace UnityEngine
{
	/// <summary>
	/// The game clock: each frame advances it by a fixed simulated step (scaled by timeScale for game time).
	/// </summary>
	public static class Time
	{
		/// <summary>The simulated length of one frame in seconds, unscaled; the start may set it.</summary>
		internal static float step = 0.02f;
		internal static double timeDouble;
		private static double unscaledTimeDouble;
		private static double levelLoadTime;
		private static float delta;
		private static float timeScaleValue = 1f;
		private static int frames;

		public static float deltaTime
		{
			get { return delta; }
		}

		public static float time
		{
			get { return (float)timeDouble; }
		}

		public static float unscaledDeltaTime
		{
			get { return step; }
		}

		/// <summary>Simulated too: the unscaled seconds of all frames run so far.</summary>
		public static float realtimeSinceStartup
		{
			get { return (float)unscaledTimeDouble; }
		}

		public static float fixedDeltaTime
		{
			get { return step; }
			set { }
		}

		public static float timeScale
		{
			get { return timeScaleValue; }
			set { timeScaleValue = value < 0f ? 0f : value; }
		}

		/// <summary>The number of frames run so far.</summary>
		internal static int frameCount
		{
			get { return frames; }
		}

		internal static void Advance()
		{
			frames++;
			delta = step * timeScaleValue;
			timeDouble += delta;
			unscaledTimeDouble += step;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = timeDouble;
		}

		internal static void Reset()
		{
			timeDouble = 0;
			unscaledTimeDouble = 0;
			levelLoadTime = 0;
			delta = 0f;
			timeScaleValue = 1f;
			frames = 0;
		}
	}
}
