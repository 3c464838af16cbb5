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

		/// <summary>The body as UTF-8 text (null until received).</summary>
		public string text
		{
			get { return received != null ? Encoding.UTF8.GetString(received) : null; }
		}

		internal void Receive(byte[] body)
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
