// Stand-in for the engine: UnityWebRequest transfers for real (file:// from disk, http(s):// with HttpClient) in the background; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	/// <summary>
	/// A request: made by Get, Post and the rest, started by SendWebRequest, done when its operation is.
	/// </summary>
	public class UnityWebRequest : IDisposable
	{
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile FetchResult result;
		UnityWebRequestAsyncOperation operation;

		/// <summary>A GET request with no handlers.</summary>
		public UnityWebRequest()
		{
			method = "GET";
		}

		/// <summary>A GET request of the address with no handlers.</summary>
		public UnityWebRequest(string url) : this()
		{
			this.url = url;
		}

		/// <summary>A request of the address with a method and no handlers.</summary>
		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		/// <summary>A request of the address with a method and handlers.</summary>
		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
		{
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		/// <summary>The address.</summary>
		public string url { get; set; }

		/// <summary>The address as a Uri.</summary>
		public Uri uri
		{
			get { return new Uri(url); }
			set { url = value.AbsoluteUri; }
		}

		/// <summary>The HTTP method.</summary>
		public string method { get; set; }

		/// <summary>What receives the response body.</summary>
		public DownloadHandler downloadHandler { get; set; }

		/// <summary>What sends the request body.</summary>
		public UploadHandler uploadHandler { get; set; }

		/// <summary>Seconds before the request gives up (0 for never).</summary>
		public int timeout { get; set; }

		/// <summary>Whether the request has finished (or failed).</summary>
		public bool isDone
		{
			get { return result != null; }
		}

		/// <summary>Why the request failed ("HTTP/1.1 404 Not Found" for an HTTP error); null when it did not.</summary>
		public string error
		{
			get { return WebFetch.Error(result, true); }
		}

		/// <summary>A GET request of the address into a buffer.</summary>
		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
		}

		/// <summary>A DELETE request of the address.</summary>
		public static UnityWebRequest Delete(string uri)
		{
			return new UnityWebRequest(uri, "DELETE");
		}

		/// <summary>A HEAD request of the address.</summary>
		public static UnityWebRequest Head(string uri)
		{
			return new UnityWebRequest(uri, "HEAD");
		}

		/// <summary>A POST of URL-encoded text.</summary>
		public static UnityWebRequest Post(string uri, string postData)
		{
			UploadHandlerRaw upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(WWW.EscapeURL(postData) ?? ""));
			upload.contentType = "application/x-www-form-urlencoded";
			return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), upload);
		}

		/// <summary>A POST of a form.</summary>
		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UploadHandlerRaw upload = new UploadHandlerRaw(formData.data);
			upload.contentType = formData.headers["Content-Type"];
			return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), upload);
		}

		/// <summary>A POST of fields, URL-encoded.</summary>
		public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> field in formFields)
			{
				form.AddField(field.Key, field.Value);
			}
			return Post(uri, form);
		}

		/// <summary>A PUT of bytes.</summary>
		public static UnityWebRequest Put(string uri, byte[] bodyData)
		{
			return new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
		}

		/// <summary>A PUT of text (UTF-8).</summary>
		public static UnityWebRequest Put(string uri, string bodyData)
		{
			return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
		}

		/// <summary>A response header (name in any case), or null.</summary>
		public string GetResponseHeader(string name)
		{
			FetchResult r = result;
			if (r == null)
			{
				return null;
			}
			foreach (KeyValuePair<string, string> header in r.headers)
			{
				if (string.Equals(header.Key, name, StringComparison.OrdinalIgnoreCase))
				{
					return header.Value;
				}
			}
			return null;
		}

		/// <summary>Starts the request; the operation is done when the request is.</summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (operation != null)
			{
				throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again");
			}
			operation = new UnityWebRequestAsyncOperation(this);
			Dictionary<string, string> headers = new Dictionary<string, string>();
			byte[] body = null;
			if (uploadHandler != null)
			{
				body = uploadHandler.data;
				if (uploadHandler.contentType != null)
				{
					headers["Content-Type"] = uploadHandler.contentType;
				}
			}
			if (timeout > 0)
			{
				cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
			}
			UnityWebRequestAsyncOperation op = operation;
			WebFetch.Start(url, method, body, headers, cancel.Token).ContinueWith(t =>
			{
				FetchResult r = t.Result;
				if (downloadHandler != null)
				{
					downloadHandler.Receive(r.networkError == null ? r.data : new byte[0]);
				}
				result = r;
				op.Complete();
			}, TaskContinuationOptions.ExecuteSynchronously);
			return operation;
		}

		/// <summary>Starts the request (the older name of SendWebRequest).</summary>
		public AsyncOperation Send()
		{
			return SendWebRequest();
		}

		/// <summary>Stops the request.</summary>
		public void Abort()
		{
			cancel.Cancel();
		}

		/// <summary>Stops the request and frees it.</summary>
		public void Dispose()
		{
			cancel.Cancel();
		}
	}

	/// <summary>
	/// The operation of a sent request: done when the request is.
	/// </summary>
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			webRequest = request;
		}

		/// <summary>The request.</summary>
		public UnityWebRequest webRequest { get; private set; }
	}
}
