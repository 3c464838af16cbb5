/*
 * Stretches this object's GUITexture pixel inset to the full screen size. It checks every frame
 * but only writes when the width or height has changed since the last resize.
 */
using UnityEngine;

[System.Serializable]
public class ResizeTextureToScreen : MonoBehaviour
{
	public float lastWidth;
	public float lastHeight;
	//==============================================================
	public virtual void Update ()
	{
		if (lastWidth != Screen.width || lastHeight != Screen.height) {
			lastWidth = Screen.width;
			lastHeight = Screen.height;

			// Objects without a GUITexture are skipped, but the new size is still recorded, so no
			// retry happens until the screen size changes again.
			if (GetComponent<GUITexture>()) {
				Rect inset = GetComponent<GUITexture>().pixelInset;
				inset.width = Screen.width;
				GetComponent<GUITexture>().pixelInset = inset;
				inset = GetComponent<GUITexture>().pixelInset;
				inset.height = Screen.height;
				GetComponent<GUITexture>().pixelInset = inset;
			}
		}
	}
	//==============================================================
	public virtual void Main ()
	{
	}
}
