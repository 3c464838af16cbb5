// Stand-in for the engine: a text asset keeps its bytes; nothing is rendered.
using System;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A text or binary file brought in as an asset.
	/// </summary>
	public class TextAsset : Object
	{
		byte[] data;

		/// <summary>An empty text asset.</summary>
		public TextAsset() : this("")
		{
		}

		/// <summary>A text asset holding the text (as UTF-8).</summary>
		public TextAsset(string text)
		{
			data = Encoding.UTF8.GetBytes(text ?? "");
		}

		/// <summary>A text asset holding a file's bytes, as the resources loader makes it.</summary>
		internal static TextAsset FromBytes(string name, byte[] bytes)
		{
			TextAsset asset = new TextAsset();
			asset.data = bytes ?? new byte[0];
			asset.name = name ?? "";
			return asset;
		}

		/// <summary>The bytes read as UTF-8 text (a leading byte order mark is dropped).</summary>
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		/// <summary>The raw bytes.</summary>
		public byte[] bytes
		{
			get { return (byte[])data.Clone(); }
		}

		/// <summary>The text.</summary>
		public override string ToString()
		{
			return text;
		}
	}
}
