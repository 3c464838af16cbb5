/*
 * Component pairing LineBase and LinePeak settings with a tint, a render queue and visibility
 * flags. Its three methods have empty bodies.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/Line")]
public class Line : MonoBehaviour
{
	public LineBase @base;
	public LinePeak peak;
	public Color materialTintColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	public int renderQueue = 3005;
	public bool visible = true;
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
