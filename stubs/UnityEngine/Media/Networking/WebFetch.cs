// Stand-in for the engine: the transfer behind WWW and UnityWebRequest (file:// read from disk, http(s):// fetched with HttpClient, a name the data folder's hosts.txt lists at its address on this machine); nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// What one transfer gave.
	/// </summary>
	internal sealed class FetchResult
	{
		public byte[] data = new byte[0];
		public long responseCode;
		public string statusLine = "";
		public Dictionary<string, string> headers = new Dictionary<string, string>();
		public string networkError;
	}

	/// <summary>
	/// Runs one transfer in the background: a file:// address is read from disk, an http:// or https://
	/// address is fetched for real; anything else fails as a malformed address.
	/// </summary>
	internal static class WebFetch
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true });

		/// <summary>The port given in place of the one hosts.txt names (0: as the file says); the start sets it.</summary>
		internal static int HostsPort;

		public static Task<FetchResult> Start(string url, string method, byte[] body, IDictionary<string, string> headers, CancellationToken cancel)
		{
			return Task.Run(async () =>
			{
				try
				{
					return await Run(url, method, body, headers, cancel).ConfigureAwait(false);
				}
				catch (Exception e)
				{
					return new FetchResult { networkError = e.Message };
				}
			});
		}

		/// <summary>
		/// Why a transfer failed; null while it runs and when it did not. For a status of 400 or more, the status line
		/// whole ("HTTP/1.1 404 Not Found", as UnityWebRequest gives it) or from the code on ("404 Not Found", as WWW does).
		/// </summary>
		public static string Error(FetchResult result, bool wholeStatusLine)
		{
			if (result == null)
			{
				return null;
			}
			if (result.networkError != null || result.responseCode < 400)
			{
				return result.networkError;
			}
			return wholeStatusLine ? result.statusLine : result.statusLine.Substring(result.statusLine.IndexOf(' ') + 1);
		}

		static async Task<FetchResult> Run(string url, string method, byte[] body, IDictionary<string, string> headers, CancellationToken cancel)
		{
			FetchResult result = new FetchResult();
			Uri uri;
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				result.networkError = "<url> malformed";
				return result;
			}
			if (uri.IsFile)
			{
				string path = uri.LocalPath;
				try
				{
					result.data = File.ReadAllBytes(path);
					result.headers["Content-Length"] = result.data.Length.ToString();
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
				{
					result.networkError = "Couldn't open file " + path;
				}
				return result;
			}
			if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
			{
				result.networkError = "<url> malformed";
				return result;
			}
			uri = Listed(uri);
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), uri))
				{
					string contentType = null;
					if (headers != null)
					{
						foreach (KeyValuePair<string, string> header in headers)
						{
							if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
							{
								contentType = header.Value;
							}
							else
							{
								request.Headers.TryAddWithoutValidation(header.Key, header.Value);
							}
						}
					}
					if (body != null)
					{
						request.Content = new ByteArrayContent(body);
						request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage response = await client.SendAsync(request, cancel).ConfigureAwait(false))
					{
						result.data = await response.Content.ReadAsByteArrayAsync(cancel).ConfigureAwait(false);
						result.responseCode = (long)response.StatusCode;
						result.statusLine = "HTTP/" + response.Version.Major + "." + response.Version.Minor + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
						{
							result.headers[header.Key] = string.Join(", ", header.Value);
						}
						foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
						{
							result.headers[header.Key] = string.Join(", ", header.Value);
						}
					}
				}
			}
			catch (OperationCanceledException)
			{
				result.networkError = "Request aborted";
			}
			catch (HttpRequestException e)
			{
				result.networkError = e.Message;
			}
			return result;
		}

		/// <summary>
		/// Where a transfer to the address connects, as a hosts file says: the data folder's hosts.txt lists names, each
		/// with the address on this machine that answers for it ("NAME HOST:PORT", one a line). A name not listed, or no
		/// file, changes nothing.
		/// </summary>
		static Uri Listed(Uri uri)
		{
			string file = Path.Combine(Application.DataFolder ?? string.Empty, "hosts.txt");
			foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
			{
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 2 && string.Equals(parts[0], uri.Host, StringComparison.OrdinalIgnoreCase))
				{
					Uri address = new Uri("http://" + parts[1]);
					UriBuilder listed = new UriBuilder(uri) { Host = address.Host, Port = HostsPort != 0 ? HostsPort : address.Port };
					return listed.Uri;
				}
			}
			return uri;
		}
	}
}
