// Stand-in for the engine: the download cache remembers which bundle versions were loaded; no files are kept and nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The bundle cache: no copies are kept, but the versions loaded through WWW.LoadFromCacheOrDownload
	/// are remembered, as the cache would hold them.
	/// </summary>
	public sealed class Caching
	{
		static readonly HashSet<string> cached = new HashSet<string>();

		/// <summary>The most disk space the cache may use, in bytes.</summary>
		public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;

		internal static void Add(string url, int version)
		{
			lock (cached)
			{
				cached.Add(Key(url, version));
			}
		}

		/// <summary>Whether that version of the address was loaded.</summary>
		public static bool IsVersionCached(string url, int version)
		{
			lock (cached)
			{
				return cached.Contains(Key(url, version));
			}
		}

		/// <summary>Marks a cached version as used; false when it is not cached.</summary>
		public static bool MarkAsUsed(string url, int version)
		{
			return IsVersionCached(url, version);
		}

		/// <summary>Empties the cache.</summary>
		public static bool CleanCache()
		{
			lock (cached)
			{
				cached.Clear();
			}
			return true;
		}

		static string Key(string url, int version)
		{
			string file = (url ?? "").Split('?')[0];
			return file.Substring(file.LastIndexOf('/') + 1) + "#" + version;
		}
	}
}
