// Stand-in for the TextureScale helper script (Unify wiki): resizes a texture's pixels in place with bilinear filtering.
using UnityEngine;

/// <summary>
/// Resizes textures in place.
/// </summary>
public static class TextureScale
{
	/// <summary>
	/// Resizes the texture to the new size, each new pixel blending the four source pixels around its
	/// centre, and applies it.
	/// </summary>
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		int width = tex.width;
		int height = tex.height;
		Color[] source = tex.GetPixels();
		Color[] result = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++)
		{
			float sy = Mathf.Clamp((y + 0.5f) * height / newHeight - 0.5f, 0f, height - 1);
			int y0 = (int)sy;
			int y1 = Mathf.Min(y0 + 1, height - 1);
			float ty = sy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float sx = Mathf.Clamp((x + 0.5f) * width / newWidth - 0.5f, 0f, width - 1);
				int x0 = (int)sx;
				int x1 = Mathf.Min(x0 + 1, width - 1);
				float tx = sx - x0;
				Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], tx);
				Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], tx);
				result[y * newWidth + x] = Color.Lerp(bottom, top, ty);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(result);
		tex.Apply();
	}
}
