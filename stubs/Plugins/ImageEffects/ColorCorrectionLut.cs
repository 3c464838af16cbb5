// Stand-in for the Standard Assets ColorCorrectionLut image effect: converts the lookup texture and renders nothing.
using UnityEngine;

/// <summary>
/// Colour correction by a 3D lookup table, made from a 2D strip of square slices.
/// </summary>
public class ColorCorrectionLut : PostEffectsBase
{
	/// <summary>
	/// The converted lookup table, dim×dim in size (the engine stand-in has no 3D textures, so the
	/// dim³ colours are kept beside it); null until a conversion succeeds.
	/// </summary>
	public Texture converted3DLut;

	/// <summary>The path of the texture the table was made from.</summary>
	public string basedOnTempTex = "";

	private Color[] lutColors;

	/// <summary>
	/// Makes the lookup table from a 2D texture of dim slices side by side, each dim×dim (so the width is
	/// dim²): x is red within a slice, the slice is blue, y (top down) is green.
	/// </summary>
	public void Convert(Texture2D temp2DTex, string path)
	{
		if (temp2DTex == null)
		{
			Debug.LogError("Couldn't color correct with 3D LUT texture. Image Effect will be disabled.");
			return;
		}
		int dim = temp2DTex.height;
		if (temp2DTex.width != dim * dim)
		{
			Debug.LogWarning("The given 2D texture " + temp2DTex.name + " cannot be used as a 3D LUT.");
			basedOnTempTex = "";
			return;
		}
		Color[] source = temp2DTex.GetPixels();
		Color[] lut = new Color[source.Length];
		for (int r = 0; r < dim; r++)
		{
			for (int g = 0; g < dim; g++)
			{
				for (int b = 0; b < dim; b++)
				{
					int row = dim - g - 1;
					lut[r + g * dim + b * dim * dim] = source[b * dim + r + row * dim * dim];
				}
			}
		}
		lutColors = lut;
		Texture table = new Texture();
		table.width = dim;
		table.height = dim;
		table.name = path;
		converted3DLut = table;
		basedOnTempTex = path;
	}
}
