// Stand-in for the movie-player asset (MoviePlayerBase, MoviePlayer): no decoder and no picture; a movie file's length is read from its AVI header, and the play head advances through it.
using System;
using System.Buffers.Binary;
using System.Text;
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
/// Base of the movie players: the movie file (its bytes as a TextAsset), whether it plays, and the movie loaded
/// from the file as the player wakes (null while none is).
/// </summary>
public class MoviePlayerBase : MonoBehaviour
{
	public TextAsset source;

	public bool play;

	public Movie movie;

	/// <summary>Loads the source's movie: its length from the AVI header; its frame a blank texture of the movie's size on the renderer's material, as no picture is decoded.</summary>
	protected virtual void Awake()
	{
		if (source == null)
		{
			return;
		}
		byte[] data = source.bytes;
		int avih = data.Length >= 12 && Tag(data, 0) == "RIFF" && Tag(data, 8) == "AVI " ? MainHeader(data, 12, data.Length) : -1;
		if (avih < 0 || avih + 40 > data.Length)
		{
			Debug.LogError("MoviePlayer: " + source.name + " is not an AVI movie");
			return;
		}
		// The main header: microseconds a frame, then the frame count at 16 and the size at 32.
		movie = new Movie();
		movie.demux.videoStreamInfo.lengthSeconds = BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan(avih + 16)) * (BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan(avih)) / 1000000f);
		Renderer surface = GetComponent<Renderer>();
		if (surface != null)
		{
			surface.material.mainTexture = new Texture2D(BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(avih + 32)), BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(avih + 36)));
		}
	}

	/// <summary>Where the data of the 'avih' chunk starts among the chunks from start to end, looking into the 'hdrl' list; -1 when there is none.</summary>
	private static int MainHeader(byte[] data, int start, int end)
	{
		for (int at = start; at + 8 <= end; )
		{
			int size = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(at + 4));
			if (Tag(data, at) == "avih")
			{
				return at + 8;
			}
			if (Tag(data, at) == "LIST" && at + 12 <= end && Tag(data, at + 8) == "hdrl")
			{
				return MainHeader(data, at + 12, Math.Min(end, at + 8 + size));
			}
			if (size < 0)
			{
				break;
			}
			at += 8 + size + (size & 1);
		}
		return -1;
	}

	private static string Tag(byte[] data, int at)
	{
		return Encoding.ASCII.GetString(data, at, 4);
	}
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
