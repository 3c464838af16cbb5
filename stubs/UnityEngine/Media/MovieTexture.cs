// Stand-in for the engine: a movie texture keeps its play state; no video is decoded or rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A texture that plays a movie: Play, Stop and loop are kept; no frames are decoded.
	/// </summary>
	public sealed class MovieTexture : Texture
	{
		/// <summary>Whether the movie starts over at its end.</summary>
		public bool loop { get; set; }

		/// <summary>Whether the movie plays.</summary>
		public bool isPlaying { get; private set; }

		/// <summary>Starts playing.</summary>
		public void Play()
		{
			isPlaying = true;
		}

		/// <summary>Stops playing.</summary>
		public void Stop()
		{
			isPlaying = false;
		}
	}
}
