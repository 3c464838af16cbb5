// Stand-in for the engine's GUIElement, GUITexture, GUIText and GUILayer (screen-space elements placed from their transform; nothing is drawn).
using System;

namespace UnityEngine
{
	/// <summary>A screen-space element placed by its transform's position in viewport coordinates (0..1).</summary>
	public class GUIElement : Behaviour
	{
		/// <summary>The element's rect on the screen, in pixels with y up.</summary>
		public virtual Rect GetScreenRect()
		{
			return new Rect(0f, 0f, 0f, 0f);
		}

		/// <summary>Whether the screen point (pixels, y up) lies on the element.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Rect r = GetScreenRect();
			return screenPosition.x >= r.x && screenPosition.x < r.x + r.width && screenPosition.y >= r.y && screenPosition.y < r.y + r.height;
		}
	}

	/// <summary>A texture on the screen: the transform's position is its centre in viewport coordinates, its scale its size as a share of the screen, plus pixelInset.</summary>
	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public RectOffset border { get; set; } = new RectOffset();

		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float w = Screen.width;
			float h = Screen.height;
			Rect inset = pixelInset;
			return new Rect(p.x * w - s.x * w * 0.5f + inset.x, p.y * h - s.y * h * 0.5f + inset.y, s.x * w + inset.width, s.y * h + inset.height);
		}
	}

	/// <summary>A text on the screen at its transform's position (viewport coordinates) plus pixelOffset, placed by its anchor; measured as GUIStyle measures text.</summary>
	public class GUIText : GUIElement
	{
		private string content = string.Empty;

		public string text
		{
			get { return content; }
			set { content = value ?? string.Empty; }
		}

		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		private Material materialValue;

		/// <summary>The material the text is drawn with: unless one is set, the font's own (made on first use), as in Unity.</summary>
		public Material material
		{
			get
			{
				if (materialValue == null)
				{
					materialValue = new Material((Shader)null);
				}
				return materialValue;
			}
			set { materialValue = value; }
		}
		public Color color { get; set; } = Color.white;
		public Vector2 pixelOffset { get; set; }
		public float lineSpacing { get; set; } = 1f;

		public override Rect GetScreenRect()
		{
			GUIStyle style = new GUIStyle();
			style.font = font;
			style.fontSize = fontSize;
			Vector2 size = style.CalcSize(new GUIContent(content));
			Vector3 p = transform.position;
			float x = p.x * Screen.width + pixelOffset.x;
			float y = p.y * Screen.height + pixelOffset.y;
			int column = (int)anchor % 3;
			int row = (int)anchor / 3;
			x -= size.x * column * 0.5f;
			y -= size.y * (2 - row) * 0.5f;
			return new Rect(x, y - 0f, size.x, size.y);
		}
	}

	/// <summary>Finds the GUIElements under a screen point for a camera.</summary>
	public class GUILayer : Behaviour
	{
		/// <summary>The enabled element on an active object under the screen point (pixels, y up) that is nearest the front (highest z), or null.</summary>
		public GUIElement HitTest(Vector3 screenPosition)
		{
			GUIElement best = null;
			foreach (Object o in Object.FindObjectsOfType(typeof(GUIElement)))
			{
				GUIElement e = o as GUIElement;
				if (e == null || !e.enabled || !e.gameObject.activeInHierarchy || !e.HitTest(screenPosition))
				{
					continue;
				}
				if (best == null || e.transform.position.z > best.transform.position.z)
				{
					best = e;
				}
			}
			return best;
		}
	}
}
