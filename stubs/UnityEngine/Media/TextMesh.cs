// Stand-in for the engine: a 3D text keeps its text and layout settings; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Text shown in the 3D scene: its settings are kept.
	/// </summary>
	public sealed class TextMesh : Component
	{
		/// <summary>The text.</summary>
		public string text { get; set; } = "";

		/// <summary>The font.</summary>
		public Font font { get; set; }

		/// <summary>Font size (0 for the font's own).</summary>
		public int fontSize { get; set; }

		/// <summary>Font style.</summary>
		public FontStyle fontStyle { get; set; }

		/// <summary>Size of one character.</summary>
		public float characterSize { get; set; } = 1f;

		/// <summary>Spacing between lines.</summary>
		public float lineSpacing { get; set; } = 1f;

		/// <summary>Which point of the text sits at the object's position.</summary>
		public TextAnchor anchor { get; set; }

		/// <summary>How lines are aligned.</summary>
		public TextAlignment alignment { get; set; }

		/// <summary>The colour.</summary>
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}
}
