// Stand-in for the engine: the download and upload handlers of UnityWebRequest keep the bytes; nothing is rendered.
using System;
using System.Text;

namespace UnityEngine.Networking
{
	/// <summary>
	/// Receives a response body.
	/// </summary>
	public class DownloadHandler : IDisposable
	{
		byte[] received;

		/// <summary>Whether the body has been received.</summary>
		public bool isDone
		{
			get { return received != null; }
		}

		/// <summary>The body (null until received).</summary>
		public byte[] data
		{
			get { return received; }
		}

		/// <summary>The body as UTF-8 text (null until received).</summary>
		public string text
		{
			get { return received != null ? Encoding.UTF8.GetString(received) : null; }
		}

		internal virtual void Receive(byte[] body)
		{
			received = body;
		}

		/// <summary>Frees the handler.</summary>
		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Keeps a response body in memory.
	/// </summary>
	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
		/// <summary>The text of a request's buffer.</summary>
		public static string GetContent(UnityWebRequest www)
		{
			return www.downloadHandler != null ? www.downloadHandler.text : null;
		}
	}

	/// <summary>
	/// Reads a response body as a PNG image.
	/// </summary>
	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		Texture2D image;
		bool decoded;

		/// <summary>A handler whose texture stays readable.</summary>
		public DownloadHandlerTexture()
		{
		}

		/// <summary>A handler whose texture is readable or not.</summary>
		public DownloadHandlerTexture(bool readable)
		{
		}

		/// <summary>The image, read on first use (null until received or when the body is not one).</summary>
		public Texture2D texture
		{
			get
			{
				if (!decoded && isDone)
				{
					decoded = true;
					Texture2D loaded = new Texture2D(2, 2);
					image = loaded.LoadImage(data) ? loaded : null;
				}
				return image;
			}
		}

		/// <summary>The image of a request's handler.</summary>
		public static Texture2D GetContent(UnityWebRequest www)
		{
			DownloadHandlerTexture handler = www.downloadHandler as DownloadHandlerTexture;
			return handler != null ? handler.texture : null;
		}
	}

	/// <summary>
	/// Reads a response body as sound (WAV or Ogg Vorbis).
	/// </summary>
	public sealed class DownloadHandlerAudioClip : DownloadHandler
	{
		readonly string address;
		readonly AudioType type;
		AudioClip clip;
		bool decoded;

		/// <summary>A handler for sound of a kind from an address.</summary>
		public DownloadHandlerAudioClip(string url, AudioType audioType)
		{
			address = url;
			type = audioType;
		}

		/// <summary>The sound, read on first use (null until received or when the body is not sound this reads).</summary>
		public AudioClip audioClip
		{
			get
			{
				if (!decoded && isDone)
				{
					decoded = true;
					string file = (address ?? "").Split('?')[0];
					clip = AudioClip.FromData(file.Substring(file.LastIndexOf('/') + 1), data, type);
				}
				return clip;
			}
		}

		/// <summary>The sound of a request's handler.</summary>
		public static AudioClip GetContent(UnityWebRequest www)
		{
			DownloadHandlerAudioClip handler = www.downloadHandler as DownloadHandlerAudioClip;
			return handler != null ? handler.audioClip : null;
		}
	}

	/// <summary>
	/// Sends a request body.
	/// </summary>
	public class UploadHandler : IDisposable
	{
		/// <summary>The body.</summary>
		public byte[] data { get; protected set; }

		/// <summary>The body's Content-Type.</summary>
		public string contentType { get; set; }

		/// <summary>Frees the handler.</summary>
		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Sends bytes as the request body.
	/// </summary>
	public sealed class UploadHandlerRaw : UploadHandler
	{
		/// <summary>A handler sending the bytes.</summary>
		public UploadHandlerRaw(byte[] data)
		{
			this.data = data;
		}
	}
}
