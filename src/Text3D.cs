/*
 * Holds the per-object settings of one 3D text as serialized fields, and its Awake, Update and
 * Main are empty, so the values matter only where other code reads them.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/Text3D")]
public class Text3D : MonoBehaviour
{
	public Text3D()
	{
		excludedFrom = TextModeExclusion.None;
		facingUpdateIn = UpdateIn.Update;
		hint = string.Empty;
		hintMaxWidth = 350f;
		hintShowWhenAnimated = true;
		// Starts as an empty array rather than null.
		lines = new Line[0];
		textColor = Color.white;
		// Every channel is 0.5, which gives mid-grey at half opacity.
		textureColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		shadowColor = Color.black;
		// The shadow sits 0.4 off in x and y and not at all in z.
		shadowOffset = new Vector3(0.4f, 0.4f, 0f);
		translatable = true;
		visible = true;
	}

	public virtual void Awake()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}

	public bool loadFromXML;
	public float bendValue;
	public TextModeExclusion excludedFrom;
	public bool facing;
	public bool facingParented;
	public bool facingYAxisOnly;
	public UpdateIn facingUpdateIn;
	public FadeDistance3D fadeDistance;
	public bool hasTexture;
	public string hint;
	public float hintMaxWidth;
	public bool hintShowWhenAnimated;
	public float hintUptime;
	public bool isTrigger;
	public Line[] lines;
	public Color textColor;
	public Color textureColor;
	public TextureSettings textureSettings;
	public bool shadow;
	public Color shadowColor;
	public Vector3 shadowOffset;
	public bool translatable;
	public bool visible;

	public int XMLChildren1;
	public int XMLChildren2;
	public bool ignoreGlobalSettings;
}
