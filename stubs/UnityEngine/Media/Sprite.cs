// Stand-in for the engine: a sprite is a part of a texture with a pivot; nothing is rendered.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rectangle of a texture with a pivot.
	/// </summary>
	public sealed class Sprite : Object
	{
		/// <summary>An empty sprite (no texture).</summary>
		public Sprite()
		{
		}

		/// <summary>The part of the texture, in pixels.</summary>
		public Rect rect { get; private set; }

		/// <summary>The texture.</summary>
		public Texture2D texture { get; private set; }

		/// <summary>The pivot in pixels from the rectangle's corner.</summary>
		public Vector2 pivot { get; private set; }

		/// <summary>Pixels per world unit.</summary>
		public float pixelsPerUnit { get; private set; }

		/// <summary>A sprite of a part of a texture; pivot is normalized over the rectangle.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		/// <summary>A sprite of a part of a texture; pivot is normalized over the rectangle.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null)
			{
				throw new ArgumentNullException("texture");
			}
			if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
			{
				throw new ArgumentException("Sprite.Create: the rectangle is outside the texture");
			}
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.pixelsPerUnit = pixelsPerUnit;
			sprite.name = texture.name;
			return sprite;
		}
	}
}
