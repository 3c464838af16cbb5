// Stand-in for the engine: WWW downloads for real (file:// from disk, http(s):// with HttpClient) in the background; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A download started by its constructor; a coroutine that yields it waits until isDone.
	/// On failure error holds the reason; an HTTP status of 400 or more is an error too ("404 Not Found").
	/// Response header names are upper-case, as the engine gives them, with the status line under "STATUS".
	/// </summary>
	public sealed class WWW : IDisposable
	{
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile FetchResult result;
		readonly int version = -1;

		/// <summary>Starts a GET of the address.</summary>
		public WWW(string url) : this(url, null, null, "GET")
		{
		}

		/// <summary>Starts a POST of the form's data and headers to the address.</summary>
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers, "POST")
		{
		}

		/// <summary>Starts a POST of the data to the address.</summary>
		public WWW(string url, byte[] postData) : this(url, postData, null, postData != null ? "POST" : "GET")
		{
		}

		/// <summary>Starts a POST of the data with the headers to the address.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, postData != null ? "POST" : "GET")
		{
		}

		WWW(string url, byte[] postData, Dictionary<string, string> headers, string method)
		{
			this.url = url;
			Task<FetchResult> task = WebFetch.Start(url, method, postData, headers, cancel.Token);
			task.ContinueWith(t => result = t.Result, TaskContinuationOptions.ExecuteSynchronously);
		}

		WWW(string url, int version) : this(url)
		{
			this.version = version;
		}

		/// <summary>The address.</summary>
		public string url { get; private set; }

		/// <summary>Whether the download has finished (or failed).</summary>
		public bool isDone
		{
			get { return result != null; }
		}

		/// <summary>0 while downloading, 1 when done.</summary>
		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		/// <summary>Why the download failed ("404 Not Found" for an HTTP error); null when it did not.</summary>
		public string error
		{
			get { return WebFetch.Error(result, false); }
		}

		/// <summary>The downloaded bytes (empty until done).</summary>
		public byte[] bytes
		{
			get
			{
				FetchResult r = result;
				return r != null ? r.data : new byte[0];
			}
		}

		/// <summary>The downloaded bytes as UTF-8 text (a leading byte order mark is dropped).</summary>
		public string text
		{
			get
			{
				byte[] data = bytes;
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		/// <summary>The response headers, names upper-case, the status line under "STATUS".</summary>
		public Dictionary<string, string> responseHeaders
		{
			get
			{
				Dictionary<string, string> headers = new Dictionary<string, string>();
				FetchResult r = result;
				if (r == null)
				{
					return headers;
				}
				if (r.statusLine.Length > 0)
				{
					headers["STATUS"] = r.statusLine;
				}
				foreach (KeyValuePair<string, string> header in r.headers)
				{
					headers[header.Key.ToUpperInvariant()] = header.Value;
				}
				return headers;
			}
		}

		/// <summary>
		/// A new texture of the downloaded PNG or JPG image; for data that is neither, the engine's 8x8 placeholder.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				Texture2D result = new Texture2D(8, 8, TextureFormat.ARGB32, false);
				LoadImageIntoTexture(result);
				return result;
			}
		}

		/// <summary>Replaces the texture's size and pixels with the downloaded PNG or JPG image (the 8x8 placeholder for other data).</summary>
		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (!tex.LoadImage(bytes))
			{
				tex.Resize(8, 8);
			}
		}

		/// <summary>The downloaded sound as a clip (of the kind the address's extension names).</summary>
		public AudioClip audioClip
		{
			get { return GetAudioClip(true); }
		}

		/// <summary>The downloaded sound as a clip.</summary>
		public AudioClip GetAudioClip(bool threeD)
		{
			return GetAudioClip(threeD, false, AudioType.UNKNOWN);
		}

		/// <summary>The downloaded sound as a clip.</summary>
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			return GetAudioClip(threeD, stream, AudioType.UNKNOWN);
		}

		/// <summary>
		/// The downloaded sound as a clip of the kind asked for (UNKNOWN: the kind the address's extension names, as
		/// the engine takes it); null when the data is not of that kind (WAV and Ogg Vorbis are read).
		/// </summary>
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			if (audioType == AudioType.UNKNOWN)
			{
				string path = (url ?? "").Split('?')[0].ToLowerInvariant();
				audioType = path.EndsWith(".ogg") ? AudioType.OGGVORBIS : (path.EndsWith(".wav") ? AudioType.WAV : AudioType.UNKNOWN);
			}
			return AudioClip.FromData(FileName(), bytes, audioType, stream);
		}

		/// <summary>A movie texture for the download (no frames are decoded).</summary>
		public MovieTexture movie
		{
			get
			{
				MovieTexture movieTexture = new MovieTexture();
				movieTexture.name = FileName();
				return movieTexture;
			}
		}

		/// <summary>
		/// The downloaded asset bundle: a stand-in holding the file's name and no assets (the bundle format is
		/// the engine's own); null until done or when the download failed.
		/// </summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || error != null)
				{
					return null;
				}
				if (version >= 0)
				{
					Caching.Add(url, version);
				}
				return new AssetBundle(FileName());
			}
		}

		/// <summary>Downloads the address (no cache is kept apart from remembering what was loaded).</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url, version);
		}

		/// <summary>Downloads the address (no cache is kept apart from remembering what was loaded).</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			return new WWW(url, version);
		}

		/// <summary>Escapes a string for use in an address (spaces become '+').</summary>
		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		/// <summary>Undoes EscapeURL.</summary>
		public static string UnEscapeURL(string s)
		{
			return WebUtility.UrlDecode(s);
		}

		/// <summary>Stops the download.</summary>
		public void Dispose()
		{
			cancel.Cancel();
		}

		string FileName()
		{
			string path = url ?? "";
			int query = path.IndexOf('?');
			if (query >= 0)
			{
				path = path.Substring(0, query);
			}
			string file = path.Substring(path.LastIndexOf('/') + 1);
			int dot = file.LastIndexOf('.');
			return dot > 0 ? file.Substring(0, dot) : file;
		}
	}
}
