// Stand-in for the engine's GUIStyle (nothing is drawn; text is measured with a fixed width per character).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The look and spacing of a GUI control. Text is measured with a width of half the font size per character and a line height of 1.2 times the font size.</summary>
	[Serializable]
	public class GUIStyle
	{
		internal const int DefaultFontSize = 13;

		private static GUIStyle noStyle;

		public GUIStyle()
		{
			name = string.Empty;
			normal = new GUIStyleState();
			hover = new GUIStyleState();
			active = new GUIStyleState();
			focused = new GUIStyleState();
			border = new RectOffset();
			margin = new RectOffset();
			padding = new RectOffset();
			imagePosition = ImagePosition.ImageLeft;
			alignment = TextAnchor.UpperLeft;
			stretchWidth = true;
		}

		/// <summary>A copy of another style (its states copied too).</summary>
		public GUIStyle(GUIStyle other)
		{
			if (other == null)
			{
				other = none;
			}
			name = other.name;
			normal = other.normal.Copy();
			hover = other.hover.Copy();
			active = other.active.Copy();
			focused = other.focused.Copy();
			border = CopyOffset(other.border);
			margin = CopyOffset(other.margin);
			padding = CopyOffset(other.padding);
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			imagePosition = other.imagePosition;
			contentOffset = other.contentOffset;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
		}

		/// <summary>The empty style: no padding, no margins.</summary>
		public static GUIStyle none
		{
			get
			{
				if (noStyle == null)
				{
					noStyle = new GUIStyle();
					noStyle.name = "none";
				}
				return noStyle;
			}
		}

		/// <summary>A style named by a string is looked up in the current skin.</summary>
		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.GetStyle(str);
		}

		public string name { get; set; }
		public GUIStyleState normal { get; set; }
		public GUIStyleState hover { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState focused { get; set; }
		public RectOffset border { get; set; }
		public RectOffset margin { get; set; }
		public RectOffset padding { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; }
		public ImagePosition imagePosition { get; set; }
		public Vector2 contentOffset { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool stretchWidth { get; set; }
		public bool stretchHeight { get; set; }

		/// <summary>The height of one line of text.</summary>
		public float lineHeight
		{
			get { return LineHeight(PixelSize); }
		}

		internal bool isHeightDependantOnWidth
		{
			get { return fixedHeight == 0f && wordWrap && imagePosition != ImagePosition.ImageOnly; }
		}

		/// <summary>The size the content needs on one line per text line: characters times half the font size, plus the image and the padding; fixedWidth/fixedHeight win.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			Vector2 text = TextSize(content, float.PositiveInfinity);
			Vector2 size = Combine(content, text);
			return new Vector2(fixedWidth != 0f ? fixedWidth : size.x, fixedHeight != 0f ? fixedHeight : size.y);
		}

		/// <summary>The height the content needs at the given width (wrapping words when wordWrap is on).</summary>
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight != 0f)
			{
				return fixedHeight;
			}
			float textWidth = width - padding.horizontal - ImageWidth(content);
			Vector2 text = TextSize(content, wordWrap ? Math.Max(textWidth, 0f) : float.PositiveInfinity);
			return Combine(content, text).y;
		}

		/// <summary>The narrowest width (the longest word when wrapping) and the widest (one line) the content can take.</summary>
		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
		{
			maxWidth = CalcSize(content).x;
			minWidth = maxWidth;
			if (wordWrap && fixedWidth == 0f)
			{
				float longest = 0f;
				foreach (string word in Text(content).Split(new char[] { ' ', '\n', '\t' }))
				{
					longest = Math.Max(longest, word.Length * CharWidth);
				}
				minWidth = longest + ImageWidth(content) + padding.horizontal;
			}
		}

		public override string ToString()
		{
			return "GUIStyle '" + name + "'";
		}

		internal static float LineHeight(int pixelSize)
		{
			return (float)Math.Round(pixelSize * 1.2f);
		}

		internal int PixelSize
		{
			get
			{
				if (fontSize > 0)
				{
					return fontSize;
				}
				return font != null && font.fontSize > 0 ? font.fontSize : DefaultFontSize;
			}
		}

		private float CharWidth
		{
			get { return PixelSize * 0.5f; }
		}

		private static string Text(GUIContent content)
		{
			return content == null ? string.Empty : content.text;
		}

		private float ImageWidth(GUIContent content)
		{
			if (content == null || content.image == null || imagePosition == ImagePosition.TextOnly || imagePosition == ImagePosition.ImageAbove)
			{
				return 0f;
			}
			return content.image.width;
		}

		/// <summary>The size of the text alone, wrapped at maxWidth (an empty text is one line high).</summary>
		private Vector2 TextSize(GUIContent content, float maxWidth)
		{
			string text = Text(content);
			if (imagePosition == ImagePosition.ImageOnly || (text.Length == 0 && content != null && content.image != null))
			{
				return Vector2.zero;
			}
			if (text.Length == 0)
			{
				return new Vector2(0f, lineHeight);
			}
			List<int> lines = new List<int>();
			foreach (string line in text.Split('\n'))
			{
				if (float.IsPositiveInfinity(maxWidth))
				{
					lines.Add(line.Length);
					continue;
				}
				int perLine = Math.Max(1, (int)(maxWidth / CharWidth));
				int length = 0;
				foreach (string word in line.Split(' '))
				{
					int needed = length == 0 ? word.Length : length + 1 + word.Length;
					if (needed <= perLine || length == 0)
					{
						length = needed;
					}
					else
					{
						lines.Add(length);
						length = word.Length;
					}
				}
				lines.Add(length);
			}
			int widest = 0;
			foreach (int n in lines)
			{
				widest = Math.Max(widest, n);
			}
			return new Vector2(widest * CharWidth, lines.Count * lineHeight);
		}

		/// <summary>The text size with the image beside or above it, plus the padding.</summary>
		private Vector2 Combine(GUIContent content, Vector2 text)
		{
			float w = text.x;
			float h = text.y;
			if (content != null && content.image != null && imagePosition != ImagePosition.TextOnly)
			{
				float iw = content.image.width;
				float ih = content.image.height;
				if (imagePosition == ImagePosition.ImageAbove)
				{
					w = Math.Max(w, iw);
					h += ih;
				}
				else
				{
					w += iw;
					h = Math.Max(h, ih);
				}
			}
			return new Vector2(w + padding.horizontal, h + padding.vertical);
		}

		private static RectOffset CopyOffset(RectOffset o)
		{
			return o == null ? new RectOffset() : new RectOffset(o.left, o.right, o.top, o.bottom);
		}
	}
}
