// Stand-in for the engine's GUIContent (what a control shows: text, image, tooltip).
namespace UnityEngine
{
	/// <summary>The text, image and tooltip of a GUI control.</summary>
	public class GUIContent
	{
		public static readonly GUIContent none = new GUIContent(string.Empty);

		private string content = string.Empty;
		private string tip = string.Empty;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(Texture image)
		{
			this.image = image;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}

		public GUIContent(Texture image, string tooltip)
		{
			this.image = image;
			this.tooltip = tooltip;
		}

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}

		public GUIContent(GUIContent src)
		{
			text = src.text;
			image = src.image;
			tooltip = src.tooltip;
		}

		public string text
		{
			get { return content; }
			set { content = value ?? string.Empty; }
		}

		public Texture image { get; set; }

		public string tooltip
		{
			get { return tip; }
			set { tip = value ?? string.Empty; }
		}

		internal static GUIContent Temp(string t)
		{
			// Unity's Temp refills and returns one shared static GUIContent; this stub builds a
			// new GUIContent on every call.
			return new GUIContent(t);
		}

		internal static GUIContent Temp(Texture i)
		{
			return new GUIContent(i);
		}
	}
}
