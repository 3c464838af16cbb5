// Stand-in for the engine: a form of fields, URL-encoded as the engine posts them; nothing is rendered.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Fields to post, URL-encoded.
	/// </summary>
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		/// <summary>Adds a text field.</summary>
		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		/// <summary>Adds a number field.</summary>
		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		/// <summary>The Content-Type header the data needs.</summary>
		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> result = new Dictionary<string, string>();
				result["Content-Type"] = "application/x-www-form-urlencoded";
				return result;
			}
		}

		/// <summary>The encoded form.</summary>
		public byte[] data
		{
			get
			{
				MemoryStream output = new MemoryStream();
				for (int i = 0; i < fields.Count; i++)
				{
					string pair = (i > 0 ? "&" : "") + WWW.EscapeURL(fields[i].Key) + "=" + WWW.EscapeURL(fields[i].Value);
					Write(output, pair);
				}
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
