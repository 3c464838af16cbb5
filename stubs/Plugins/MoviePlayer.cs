// Stand-in for the movie-player asset (MoviePlayerBase, MoviePlayer): no decoder and no picture; the play head advances through the loaded movie's length.
using UnityEngine;

/// <summary>
/// The video stream's facts.
/// </summary>
public class VideoStreamInfo
{
	public float lengthSeconds;
}

/// <summary>
/// The demultiplexer of a loaded movie.
/// </summary>
public class Demux
{
	public VideoStreamInfo videoStreamInfo = new VideoStreamInfo();
}

/// <summary>
/// A loaded movie.
/// </summary>
public class Movie
{
	public Demux demux = new Demux();
}

/// <summary>
/// Base of the movie players: whether it plays, and the movie loaded (null while none is).
/// </summary>
public class MoviePlayerBase : MonoBehaviour
{
	public bool play;

	public Movie movie;
}

/// <summary>
/// Plays the loaded movie: while play is set, videoTime advances with the frame time; at the end it
/// wraps to the start when loop is set, and otherwise stops there.
/// </summary>
public class MoviePlayer : MoviePlayerBase
{
	public float videoTime;

	public bool loop;

	protected virtual void Update()
	{
		if (!play || movie == null)
		{
			return;
		}
		float length = movie.demux.videoStreamInfo.lengthSeconds;
		videoTime += Time.deltaTime;
		if (videoTime < length)
		{
			return;
		}
		if (loop && length > 0f)
		{
			videoTime %= length;
		}
		else
		{
			videoTime = length;
			play = false;
		}
	}
}
