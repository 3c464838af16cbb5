// Stand-in for the engine's Random (a seeded xorshift generator; renders nothing).
using System;

namespace UnityEngine
{
	/// <summary>Pseudo-random numbers from one shared xorshift128 state.</summary>
	public static class Random
	{
		private static uint s0;
		private static uint s1;
		private static uint s2;
		private static uint s3;

		static Random()
		{
			InitState(0);
		}

		/// <summary>Seeds the shared state.</summary>
		internal static void InitState(int seed)
		{
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		private static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (Next() & 0x7FFFFF) / 8388607f; }
		}

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max)
		{
			float t = value;
			return min * (1f - t) + max * t;
		}

		/// <summary>An int in [min, max), max excluded; min when the range is empty.</summary>
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			if (min < max)
			{
				return (int)(min + Next() % (uint)(max - min));
			}
			return (int)(min - Next() % (uint)(min - max));
		}
	}
}
