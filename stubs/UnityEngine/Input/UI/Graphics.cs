// Stand-in for the engine's UI graphics: Graphic, MaskableGraphic, Text, Image, RawImage (values kept; nothing is rendered).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>A UI element with a colour and a material, in a RectTransform.</summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	/// <summary>A graphic that a Mask can clip.</summary>
	public abstract class MaskableGraphic : Graphic
	{
	}

	/// <summary>A text in the UI, measured as GUIStyle measures text (half the font size per character).</summary>
	public class Text : MaskableGraphic
	{
		private string content = string.Empty;

		public virtual string text
		{
			get { return content; }
			set { content = value ?? string.Empty; }
		}

		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public bool supportRichText { get; set; } = true;

		/// <summary>The width of the text on one line per text line.</summary>
		public virtual float preferredWidth
		{
			get { return Style().CalcSize(new GUIContent(content)).x; }
		}

		/// <summary>The height of the text wrapped at the rect's width.</summary>
		public virtual float preferredHeight
		{
			get
			{
				GUIStyle style = Style();
				style.wordWrap = true;
				RectTransform rt = rectTransform;
				float width = rt != null ? rt.rect.width : float.PositiveInfinity;
				return style.CalcHeight(new GUIContent(content), width) * lineSpacing;
			}
		}

		private GUIStyle Style()
		{
			GUIStyle style = new GUIStyle();
			style.font = font;
			style.fontSize = fontSize;
			return style;
		}
	}

	/// <summary>A sprite in the UI.</summary>
	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		private float fill = 1f;

		public Sprite sprite { get; set; }
		public Type type { get; set; }

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	/// <summary>A texture in the UI.</summary>
	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}
}
