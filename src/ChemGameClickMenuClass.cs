/*
 * Serializable bundle of GUI textures, icon handlers, and layout, color, font and fade settings
 * for a click menu. It holds data only and has no methods, so placement and fading are done by the
 * code that reads it.
 */
using System;
using UnityEngine;

[Serializable]
public class ChemGameClickMenuClass
{
    public GUITexture window;
    public GUITexture icon;
    public GUITexture header;
    public GUITexture body;
    public GUITexture footer;
    public GUITexture evaluate;
    public IconHandler[] items;

    public int horizontalOffset = 10;
    public int verticalOffset = 10;
    public bool verticalAlignToCenter;
    public float iconSpace = 70;
    public float iconSize = 70;
    public float labelHeight = 20;
    public int fontSize = 14;
    /// <summary>
    /// The defaults are opaque red for wrong and opaque green for right.
    /// </summary>
    public Color wrongColor = new Color(1, 0, 0, 1);
    public Color rightColor = new Color(0, 1, 0, 1);
    public Color fontColor;
    public float fadeSpeed = 1.0f;
    public int verticalMargin = 20;
    public int horizontalMargin = 10;
    public float scaleMultiplier = 1.2f;
    public bool visible;
    public float iconOffset = 5;

    public float originalHeaderHeight; // in pixels
    public float originalFooterHeight; // in pixels
}
