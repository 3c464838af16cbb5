/*
 * Holds one camera's depth scans: a normal depth image and an inside-out one, each with a maximum
 * depth and a cached pixel array. InitPixels copies texture pixels into the caches, or the setters
 * supply them directly. GetPixel and GetAlpha then read a cache by flat index.
 */
using UnityEngine;

// If you need to save renderers and colliders per camera, add the components
// to the arrays and add editors for inspector functionality.

[System.Serializable]
public class CameraDepthMaskData
{
	public string name;
	public kCameraControl camera;
	public bool insideOutScan = false;
	public Renderer[] visibleRenderers = new Renderer[0];				// normal case Scan
	public Collider[] scanColliders = new Collider[0];					// inside out case Scan
	public Texture2D depthImage;
	public float maximumPixelDepth;
	public Texture2D insideOutDepthImage;
	public float maximumInsideOutPixelDepth;
	public bool createDepthImage;
	
	/// <summary>
	/// Empty until filled, so lookups fall back to their defaults before InitPixels or a setter
	/// runs.
	/// </summary>
	private Color[] depthImagePixels = new Color[0];
	private Color[] insideOutDepthImagePixels = new Color[0];
	
	[HideInInspector]
	public kCameraFreeview cameraFreeview;
	[HideInInspector]
	public kCameraOrbit cameraOrbit;
	[HideInInspector]
	public kCameraFixed cameraFixed;
	
	public virtual void SetDepthImagePixels(Color[] _pixels)
	{ 
		depthImagePixels = _pixels;
	}
	
	public virtual void SetInsideOutDepthImagePixels(Color[] _pixels)
	{ 
		insideOutDepthImagePixels = _pixels;
	}
	
	public virtual void InitPixels(int width, int height)
	{
		InitPixels(true, width, height);
		InitPixels(false, width, height);
	}
	
	/// <summary>
	/// Reads a width by height block from the texture's origin; a missing texture leaves that cache
	/// unchanged.
	/// </summary>
	public virtual void InitPixels(bool insideOutScan, int width, int height)
	{
		if (insideOutScan)
		{
			if (insideOutDepthImage) insideOutDepthImagePixels = insideOutDepthImage.GetPixels(0, 0, width, height);
			return;
		}
		if (depthImage) depthImagePixels = depthImage.GetPixels(0, 0, width, height);
	}

	public virtual Color GetPixel(int pixelIndex, bool insideOutScan)
	{
		// GetPixels lays pixels out left to right, bottom row first, so with width 4 the pixel at
		// x 1, y 2 is index 9; indexes past the end give Color.clear.
		if (insideOutScan) return (pixelIndex < insideOutDepthImagePixels.Length) ? insideOutDepthImagePixels[pixelIndex] : Color.clear;
		return (pixelIndex < depthImagePixels.Length) ? depthImagePixels[pixelIndex] : Color.clear;
	}

	public virtual float GetAlpha(int pixelIndex, bool insideOutScan)
	{
		if (insideOutScan)
		{
			// Returns -1 past the end, so callers can tell a missing pixel from a real alpha of 0.
			return (pixelIndex < insideOutDepthImagePixels.Length) ? insideOutDepthImagePixels[pixelIndex].a : -1;
		}
		return (pixelIndex < depthImagePixels.Length) ? depthImagePixels[pixelIndex].a : -1;
	}
}
