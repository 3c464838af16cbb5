// Stand-in for the engine: a form of fields and files encoded as the engine posts them; nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Fields and files to post: URL-encoded when there are only fields, multipart with files.
	/// </summary>
	public sealed class WWWForm
	{
		sealed class Part
		{
			public string name;
			public byte[] data;
			public string fileName;
			public string mimeType;
		}

		readonly List<Part> parts = new List<Part>();
		readonly string boundary = Guid.NewGuid().ToString("N");
		bool hasFiles;

		/// <summary>Adds a text field.</summary>
		public void AddField(string fieldName, string value)
		{
			AddField(fieldName, value, Encoding.UTF8);
		}

		/// <summary>Adds a text field in an encoding.</summary>
		public void AddField(string fieldName, string value, Encoding e)
		{
			parts.Add(new Part { name = fieldName, data = e.GetBytes(value ?? ""), mimeType = "text/plain; charset=\"" + e.WebName + "\"" });
		}

		/// <summary>Adds a number field.</summary>
		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		/// <summary>Adds a file.</summary>
		public void AddBinaryData(string fieldName, byte[] contents)
		{
			AddBinaryData(fieldName, contents, null, null);
		}

		/// <summary>Adds a file with a name.</summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			AddBinaryData(fieldName, contents, fileName, null);
		}

		/// <summary>Adds a file with a name and type.</summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			hasFiles = true;
			parts.Add(new Part { name = fieldName, data = contents ?? new byte[0], fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
		}

		/// <summary>The Content-Type header the data needs.</summary>
		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> result = new Dictionary<string, string>();
				result["Content-Type"] = hasFiles ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
				return result;
			}
		}

		/// <summary>The encoded form.</summary>
		public byte[] data
		{
			get
			{
				MemoryStream output = new MemoryStream();
				if (!hasFiles)
				{
					for (int i = 0; i < parts.Count; i++)
					{
						string pair = (i > 0 ? "&" : "") + WWW.EscapeURL(parts[i].name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(parts[i].data));
						Write(output, pair);
					}
					return output.ToArray();
				}
				foreach (Part part in parts)
				{
					Write(output, "--" + boundary + "\r\n");
					string disposition = "Content-Disposition: form-data; name=\"" + part.name + "\"";
					if (part.fileName != null)
					{
						disposition += "; filename=\"" + part.fileName + "\"";
					}
					Write(output, disposition + "\r\nContent-Type: " + part.mimeType + "\r\n\r\n");
					output.Write(part.data, 0, part.data.Length);
					Write(output, "\r\n");
				}
				Write(output, "--" + boundary + "--\r\n");
				return output.ToArray();
			}
		}

		static void Write(Stream output, string s)
		{
			byte[] b = Encoding.UTF8.GetBytes(s);
			output.Write(b, 0, b.Length);
		}
	}
}
