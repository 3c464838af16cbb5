// Stand-in for the catalog's server (the GalvoDex API) and the content server, on 127.0.0.1: the catalog's list, detail, related, thumbnail, scene dbinit and QR calls answered from a scenes file, sign-in, registration, licences, book codes and scene access always refused, the files of a folder served, the development browser's list and today's date; and for the text-to-speech voice service (which hosts.txt points here), its probe and a fixed clip for each chunk of speech (no voice is made).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace CatalogServer
{
	/// <summary>
	/// A web server on 127.0.0.1 at a port. It answers the calls the catalog makes (at any address prefix, as the catalog
	/// puts its server's name before them) from the scenes file `catalog/scenes.txt` of its folder: each scene by its id,
	/// with the fields the list API gives (url, title, description, isFree, category) and the tags and QR code it is found
	/// by. Sign-in is not rebuilt: every login, registration, book code and scene access is refused. Other paths are the
	/// files of the folder; the development browser's list and today's date are answered too. It stands in for the
	/// text-to-speech voice service as well: its root answers the probe, and each chunk of speech is logged and answered
	/// with the clip `tts/voice.ogg`. Each request is written to the log as "METHOD PATH?QUERY".
	/// </summary>
	public sealed class Server : IDisposable
	{
		/// <summary>Scenes on a page when the request names no number.</summary>
		private const int DefaultItemsPerPage = 20;

		/// <summary>The voice service's path for a chunk of speech.</summary>
		private const string ConvertPath = "/api/convert/";

		private readonly HttpListener listener = new HttpListener();
		private readonly string folder;
		private readonly TextWriter log;
		private readonly JsonObject scenes;
		private readonly string session = Guid.NewGuid().ToString("N");

		/// <summary>`CatalogServer PORT [FOLDER]`: serves the folder (Player/data when none is given) until stopped.</summary>
		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: CatalogServer PORT [FOLDER]");
				return 2;
			}
			using (Server server = new Server(port, args.Length > 1 ? args[1] : Path.Combine("Player", "data"), Console.Out))
			{
				Console.WriteLine("Serving " + server.folder + " at http://127.0.0.1:" + port + "/");
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}

		/// <summary>Starts serving the folder at the port; requests are written to the log (none when null).</summary>
		public Server(int port, string folder, TextWriter log)
		{
			this.folder = Path.GetFullPath(folder);
			this.log = log;
			string scenesFile = Path.Combine(this.folder, "catalog", "scenes.txt");
			scenes = File.Exists(scenesFile) ? JsonNode.Parse(File.ReadAllText(scenesFile)).AsObject() : new JsonObject();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				HttpListenerRequest request = context.Request;
				if (log != null)
				{
					log.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery);
				}
				byte[] body;
				try
				{
					body = Answer(request.Url.AbsolutePath, request.QueryString);
					context.Response.StatusCode = body == null ? 404 : 200;
					body = body ?? Encoding.UTF8.GetBytes("not found");
				}
				catch (FormatException)
				{
					context.Response.StatusCode = 400;
					body = Encoding.UTF8.GetBytes("bad request");
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				try
				{
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>The answer to a path, or null when there is none (404); a FormatException for a request that is malformed (400).</summary>
		private byte[] Answer(string path, NameValueCollection query)
		{
			string text = null;
			// The content server's ping, and the voice host's root (the text-to-speech probe).
			if (path.EndsWith("/ping.php") || path == "/")
			{
				text = "ok";
			}
			else if (path.StartsWith(ConvertPath))
			{
				return Speech(path);
			}
			else if (path.EndsWith("/Mobile/api/mw_config"))
			{
				// No other core server to send the catalog to.
				text = "{}";
			}
			else if (path.EndsWith("/Media/api/list"))
			{
				text = List(query);
			}
			else if (path.EndsWith("/Media/api/detail"))
			{
				KeyValuePair<string, JsonNode> scene = scenes.FirstOrDefault(s => LexikonId(s.Value) == query["lexikon_id"]);
				text = scene.Value == null ? null : new JsonObject { ["data"] = new JsonObject { ["item"] = Item(scene) } }.ToJsonString();
			}
			else if (path.EndsWith(".jpg") && scenes.Any(s => IsImageOf(path, s)))
			{
				return Bytes(Path.Combine("catalog", "thumbnail.png"));
			}
			else if (path.EndsWith("/dbinit.txt") && scenes.Any(s => path.Contains("/" + SceneFolder(s) + "/")))
			{
				// The scenes' content is the folder's own (its dbinit.txt), as their picture is the thumbnail.
				return Bytes("dbinit.txt");
			}
			else if (path.EndsWith("/lexikon.php") && query["acmd"] == "related_json")
			{
				// A scene's related scenes: the others of its subject.
				string id = query["azon"] ?? string.Empty;
				JsonObject related = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> scene in scenes.Where(s => scenes.ContainsKey(id) && s.Key != id && Subject(s.Value) == Subject(scenes[id])))
				{
					related[scene.Key] = Item(scene);
				}
				text = related.ToJsonString();
			}
			else if (path.EndsWith("/service_ng/js/qr_data.txt"))
			{
				JsonObject codes = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> scene in scenes.Where(s => s.Value["qr"] != null))
				{
					codes[(string)scene.Value["qr"]] = new JsonObject { ["sceneId"] = scene.Key, ["categoryPath"] = (string)scene.Value["category"] };
				}
				text = codes.ToJsonString();
			}
			else if (path.EndsWith("/Mobile/api/auth"))
			{
				text = "{\"error\":\"login_failed\"}";
			}
			else if (path.EndsWith("/Mobile/api/register"))
			{
				text = "{\"error\":\"register_failed\"}";
			}
			else if (path.EndsWith("/Mobile/api/redeem_book_code"))
			{
				text = "{\"status\":\"invalid_login\"}";
			}
			else if (path.EndsWith("/Lexikon/api/open3D"))
			{
				text = "{\"valid\":false}";
			}
			else if (path == "/Base/api/date")
			{
				text = "{\"date\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\"}";
			}
			else if (path == "/list.php")
			{
				text = Folders(query);
			}
			else
			{
				return Bytes(Uri.UnescapeDataString(path).TrimStart('/'));
			}
			return text == null ? null : Encoding.UTF8.GetBytes(text);
		}

		/// <summary>
		/// The voice service's convert call, CONVERT/LANG/COUNT/INDEX/LENGTH/BASE64 (the Base64 of a chunk's UTF-8 text, which
		/// may hold "/"): the chunk's language and text are logged, and the clip tts/voice.ogg answers, the same for any text.
		/// A FormatException when there is no text or it does not decode.
		/// </summary>
		private byte[] Speech(string path)
		{
			string[] parts = path.Substring(ConvertPath.Length).Split('/', 5);
			if (parts.Length < 5)
			{
				throw new FormatException("no text");
			}
			string text = Encoding.UTF8.GetString(Convert.FromBase64String(parts[4]));
			if (log != null)
			{
				log.WriteLine("speech " + parts[0] + ": " + text);
			}
			return Bytes(Path.Combine("tts", "voice.ogg"));
		}

		/// <summary>
		/// The list API: the scenes of a subject (the first part of their category; ALL for every one), or those a search
		/// finds (its words, which the app joins with "+", in their title, or one of their tags), a page of them as the
		/// request asks.
		/// </summary>
		private string List(NameValueCollection query)
		{
			string search = query["search"] == null ? null : query["search"].Replace('+', ' ');
			string subject = query["subject_id"];
			List<KeyValuePair<string, JsonNode>> found = scenes.Where(s => search != null
				? ((string)s.Value["title"]).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 || (s.Value["tags"] != null && s.Value["tags"].AsArray().Any(t => (string)t == search))
				: string.IsNullOrEmpty(subject) || subject == "ALL" || Subject(s.Value) == subject).ToList();
			int perPage;
			int page;
			if (!int.TryParse(query["items_per_page"], out perPage) || perPage < 1)
			{
				perPage = DefaultItemsPerPage;
			}
			if (!int.TryParse(query["page"], out page) || page < 1)
			{
				page = 1;
			}
			JsonObject items = new JsonObject();
			foreach (KeyValuePair<string, JsonNode> scene in found.Skip((page - 1) * perPage).Take(perPage))
			{
				items[scene.Key] = Item(scene);
			}
			JsonObject data = new JsonObject { ["number_of_pages"] = Math.Max(1, (found.Count + perPage - 1) / perPage), ["number_of_items"] = found.Count, ["items"] = items };
			return new JsonObject { ["data"] = data }.ToJsonString();
		}

		/// <summary>A scene as the list and detail APIs give it: its fields, and its file's address with the guest's session.</summary>
		private JsonObject Item(KeyValuePair<string, JsonNode> scene)
		{
			JsonObject item = new JsonObject();
			foreach (string field in new string[] { "url", "title", "description", "isFree", "category" })
			{
				item[field] = scene.Value[field] == null ? null : scene.Value[field].DeepClone();
			}
			item["fileUrl"] = "/" + SceneFolder(scene) + "?PHPSESSID=" + session + "&SID=" + session;
			return item;
		}

		/// <summary>The scene's subject: the first part of its category.</summary>
		private static string Subject(JsonNode scene)
		{
			return ((string)scene["category"]).Split('/')[0];
		}

		/// <summary>The scene's lexikon id: the last "-" part of its url.</summary>
		private static string LexikonId(JsonNode scene)
		{
			return ((string)scene["url"]).Split('-').Last();
		}

		private static string SceneFolder(KeyValuePair<string, JsonNode> scene)
		{
			return "elnono3D/" + (string)scene.Value["category"] + "/" + scene.Key;
		}

		/// <summary>Whether the path is one of the scene's images: its thumbnail (by lexikon id) or a picture in its folder.</summary>
		private static bool IsImageOf(string path, KeyValuePair<string, JsonNode> scene)
		{
			return path.EndsWith("/thumbnail/" + LexikonId(scene.Value) + "_wide_normal.jpg") || path.Contains("/" + SceneFolder(scene) + "/");
		}

		/// <summary>
		/// The development browser's list: the folders under the release (testmode=0: m3d/WEB_NG) or test (teszt) bundle
		/// folder, at its main and sub folder, one a line.
		/// </summary>
		private string Folders(NameValueCollection query)
		{
			string at = Path.Combine(folder, query["testmode"] == "1" ? "teszt" : Path.Combine("m3d", "WEB_NG"), query["main"] ?? string.Empty, query["sub"] ?? string.Empty);
			if (!Directory.Exists(at) || !Inside(at))
			{
				return null;
			}
			string[] names = Directory.GetDirectories(at).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
			return string.Concat(names.Select(n => n + "\n"));
		}

		/// <summary>A file of the folder, or null when there is none.</summary>
		private byte[] Bytes(string relativePath)
		{
			string file = Path.GetFullPath(Path.Combine(folder, relativePath));
			return Inside(file) && File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		private bool Inside(string path)
		{
			return (Path.GetFullPath(path) + Path.DirectorySeparatorChar).StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.Ordinal);
		}
	}
}
