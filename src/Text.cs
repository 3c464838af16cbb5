/*
 * Component storing settings for a text label: alignment, font, colors and textures, a hint with
 * its own width and uptime, fade distance and speed, a fixed screen anchor with an offset,
 * visibility inputs, and an array of Line components. Awake, Update and Main have empty bodies, so
 * it only holds serialized values.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/Text")]
public class Text : MonoBehaviour
{
	public TextAlignment alignment = TextAlignment.Center;
	public TextModeExclusion excludedFrom = TextModeExclusion.None;
	public FadeDistance fadeDistance;
	public float fadeSpeed = 4f;
	public int fontSize = 22;
	public FontStyle fontStyle;
	public bool @fixed;
	public HorzAlign fixedHorzAlign = HorzAlign.Left;
	public VertAlign fixedVertAlign = VertAlign.Top;
	public Vector2 fixedOffset = Vector2.zero;
	public bool hasTexture = true;
	public string hint = string.Empty;
	public float hintMaxWidth = 350f;
	public bool hintShowWhenAnimated = true;
	public float hintUptime;
	public Line[] lines = new Line[0];
	public float offset;
	/// <summary>
	/// Each Text gets its own padding object; with these values the constructor sets horizontal to
	/// 16 and vertical to 17.
	/// </summary>
	public TextPadding padding = new TextPadding(8, 8, 8, 9);
	public string text = string.Empty;
	public Color textColor = new Color(1f, 1f, 1f, 1f);
	public Texture2D texture;
	public Texture2D textureSelectedNormal;
	public Texture2D textureSelectedWrong;
	public Color textureColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	public bool translatable = true;
	public Transform visibilityObject;
	public Vector3 visibilityPoint;
	public bool visible = true;
	public int XMLChildren1;
	public int XMLChildren2;
	public bool ignoreGlobalSettings;

	public void Awake()
	{
	}

	public void Update()
	{
	}

	public void Main()
	{
	}
}
