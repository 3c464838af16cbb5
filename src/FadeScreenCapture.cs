/*
 * Copies the rendered screen, or a preset grey texture, into the GUITexture of the linked
 * FadeScreen. GetCameraView waits for the end of the frame before reading the pixels. Both methods
 * do nothing when no FadeScreen is assigned.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Accessories/Misc/FadeScreenCapture")]
public class FadeScreenCapture : MonoBehaviour
{
    public FadeScreen fadeScreen;

    public Texture2D greyTexture;

    public virtual IEnumerator GetCameraView()
    {
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        // A new texture is created on every call, and earlier captures are not destroyed here.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
        tex.Apply();
        if (fadeScreen)
        {
            ((GUITexture) fadeScreen.gameObject.GetComponent(typeof (GUITexture))).texture = tex;
        }
    }

    public virtual void GetGrey()
    {
        if (fadeScreen)
        {
            ((GUITexture) fadeScreen.gameObject.GetComponent(typeof (GUITexture))).texture = greyTexture;
        }
    }

    public virtual void Main()
    {
    }
}
