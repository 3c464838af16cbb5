/*
 * Drives one property on a list of GameObjects from a single float in play mode. On every
 * FixedUpdate while isEnabled, AnimateElements reads propertyNameID and writes
 * animakerFloatProperty into the matching target: a scale axis, a position axis, renderer
 * visibility or a colour channel. The setters share one pattern: for each element, read the
 * current colour or vector, replace only the selected component and write it back, so the other
 * components keep their values. The colour setters take channel 0 to 3 as red, green, blue and
 * alpha.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class AnimakerCurve : MonoBehaviour
{
	[HideInInspector]
	public string description;
	
	[HideInInspector]
	public AnimationCurve animakerCurve;
	
	[HideInInspector]
	public GameObject[] elements;
	
	[HideInInspector]
	public int propertyNameID;
	
	[HideInInspector]
	public bool isPreview;
	
	[HideInInspector]
	public bool isEnabled;
	
	[HideInInspector]
	public float animakerFloatProperty;
	
	[HideInInspector]
	public float[] animakerFloatPropertyArray;
	
	[HideInInspector]
	public int animakerIntProperty;

	[HideInInspector]
	public int[] animakerIntPropertyArray;
	
	[HideInInspector]
	public bool animakerBoolProperty;
	
	[HideInInspector]
	public bool[] animakerBoolPropertyArray;
	
	[HideInInspector]
	public string[] animakerStringPropertyArray;


	
	/// <summary>
	/// Defaults give an empty element list and turn preview and playback on, so a new curve
	/// animates nothing until elements are assigned.
	/// </summary>
	public AnimakerCurve()
	{
		description = string.Empty;
		animakerCurve = new AnimationCurve();
		elements = new GameObject[0];
		isPreview = true;
		isEnabled = true;
	}

	public virtual  void Update()
	{
		if(!Application.isPlaying && isPreview)
		{
		}
	}
	public virtual  void FixedUpdate()
	{
		// Runs only in play mode and only while isEnabled, and reapplies the float every physics
		// step whether or not it changed.
		if (Application.isPlaying && isEnabled)
			AnimateElements();
	}

	public virtual  void AnimateElements()
	{
		// IDs group as follows: 0-3 scale (uniform, x, y, z), 4 renderer visibility, 5-8 channels
		// of the first material's _Color, 9 alpha of both 2D text colours, 10-17 2D text and
		// background channels, 18 alpha of all three 3D text colours, 19-30 3D text, background
		// and shadow channels, and 31-33 position x, y, z. Any other ID leaves the elements
		// untouched.
		int ID = propertyNameID;
			if(ID == 0) ScaleTransforms(elements, animakerFloatProperty, 0);
		else if(ID == 1) ScaleTransforms(elements, animakerFloatProperty, 1);
		else if(ID == 2) ScaleTransforms(elements, animakerFloatProperty, 2);
		else if(ID == 3) ScaleTransforms(elements, animakerFloatProperty, 3);
		else if(ID == 4) SetRenderers(elements, animakerFloatProperty>0? true:false);
		else if(ID == 5) SetMaterialColor(elements, animakerFloatProperty,0,"_Color", 0);
		else if(ID == 6) SetMaterialColor(elements, animakerFloatProperty,0,"_Color", 1);
		else if(ID == 7) SetMaterialColor(elements, animakerFloatProperty,0,"_Color", 2);
		else if(ID == 8) SetMaterialColor(elements, animakerFloatProperty,0,"_Color", 3);
		else if(ID == 9) SetText2DAllColors(elements, animakerFloatProperty, 3);
		else if(ID == 10) SetText2DTextColor(elements, animakerFloatProperty, 0);
		else if(ID == 11) SetText2DTextColor(elements, animakerFloatProperty, 1);
		else if(ID == 12) SetText2DTextColor(elements, animakerFloatProperty, 2);
		else if(ID == 13) SetText2DTextColor(elements, animakerFloatProperty, 3);
		else if(ID == 14) SetText2DBackgroundColor(elements, animakerFloatProperty, 0);
		else if(ID == 15) SetText2DBackgroundColor(elements, animakerFloatProperty, 1);
		else if(ID == 16) SetText2DBackgroundColor(elements, animakerFloatProperty, 2);
		else if(ID == 17) SetText2DBackgroundColor(elements, animakerFloatProperty, 3);
		else if(ID == 18) SetText3DAllColors(elements, animakerFloatProperty, 3);
		else if(ID == 19) SetText3DTextColor(elements, animakerFloatProperty, 0);
		else if(ID == 20) SetText3DTextColor(elements, animakerFloatProperty, 1);
		else if(ID == 21) SetText3DTextColor(elements, animakerFloatProperty, 2);
		else if(ID == 22) SetText3DTextColor(elements, animakerFloatProperty, 3);
		else if(ID == 23) SetText3DBackgroundColor(elements, animakerFloatProperty, 0);
		else if(ID == 24) SetText3DBackgroundColor(elements, animakerFloatProperty, 1);
		else if(ID == 25) SetText3DBackgroundColor(elements, animakerFloatProperty, 2);
		else if(ID == 26) SetText3DBackgroundColor(elements, animakerFloatProperty, 3);
		else if(ID == 27) SetText3DShadowColor(elements, animakerFloatProperty, 0);
		else if(ID == 28) SetText3DShadowColor(elements, animakerFloatProperty, 1);
		else if(ID == 29) SetText3DShadowColor(elements, animakerFloatProperty, 2);
		else if(ID == 30) SetText3DShadowColor(elements, animakerFloatProperty, 3);
		else if(ID == 31) TranslateTransforms(elements, animakerFloatProperty, 0);
		else if(ID == 32) TranslateTransforms(elements, animakerFloatProperty, 1);
		else if(ID == 33) TranslateTransforms(elements, animakerFloatProperty, 2);
	}

	/// <summary>
	/// axisID 0 sets all three scale components to a. Values 1, 2 and 3 replace only x, y or z and
	/// keep the other two from the current localScale.
	/// </summary>
	public virtual  void ScaleTransforms(GameObject[] e, float a, int axisID)
	{
		int i = 0;
		if(axisID == 0)
		{
			for(i = 0; i < e.Length; i++)
				e[i].transform.localScale = new Vector3(a,a,a);
		}
		else
		{
			for(i = 0; i < e.Length; i++)
				e[i].transform.localScale = new Vector3(
					axisID == 1? a : e[i].transform.localScale.x, 
					axisID == 2? a : e[i].transform.localScale.y,
					axisID == 3? a : e[i].transform.localScale.z);
		}
	}
	/// <summary>
	/// Unlike ScaleTransforms, the axes here are 0 for x, 1 for y and 2 for z. Any other axisID
	/// writes the position back unchanged.
	/// </summary>
	public virtual  void TranslateTransforms(GameObject[] e, float a, int axisID)
	{
		int i = 0;
		for(i = 0; i < e.Length; i++)
			e[i].transform.localPosition = new Vector3(axisID == 0? a : e[i].transform.localPosition.x, axisID == 1? a : e[i].transform.localPosition.y, axisID == 2? a : e[i].transform.localPosition.z);
	}

	public virtual  void SetRenderers(GameObject[] e, bool b)
	{
		// Each element must have a Renderer, because the result of GetComponent is used directly.
		for(int i = 0; i < e.Length; i++)
			e[i].GetComponent<Renderer>().enabled = b;
	}

	public virtual  void SetMaterialColor(GameObject[] e, float a, int matID, string propName, int colorChannel)
	{
		Color c;
		for(int i = 0; i < e.Length; i++)
		{
			// The colour is read and written through the same material index and property name, so
			// only the chosen channel changes. Every element needs a Renderer with at least
			// matID+1 materials.
			c = e[i].GetComponent<Renderer>().materials[matID].GetColor(propName);
			float r = colorChannel == 0? a : c.r;
			float g = colorChannel == 1? a : c.g;
			float b = colorChannel == 2? a : c.b;
			float al = colorChannel == 3? a : c.a;
			c = new Color(r, g, b, al);
			e[i].GetComponent<Renderer>().materials[matID].SetColor(propName, c);
		}
	}

	public virtual  void SetText3DTextColor(GameObject[] e, float a, int colorChannel)
	{
		Color c;
		for(int i = 0; i < e.Length; i++)
		{
			// Each element must carry a kText3D component; only one channel of its textColor is
			// replaced.
			c = e[i].GetComponent<kText3D>().textColor;
			float r = colorChannel == 0? a : c.r;
			float g = colorChannel == 1? a : c.g;
			float b = colorChannel == 2? a : c.b;
			float al = colorChannel == 3? a : c.a;
			c = new Color(r, g, b, al);
			e[i].GetComponent<kText3D>().textColor = c;
		}
	}

	public virtual  void SetText3DBackgroundColor(GameObject[] e, float a, int colorChannel)
	{
		Color c;
		for(int i = 0; i < e.Length; i++)
		{
			c = e[i].GetComponent<kText3D>().backgroundColor;
			float r = colorChannel == 0? a : c.r;
			float g = colorChannel == 1? a : c.g;
			float b = colorChannel == 2? a : c.b;
			float al = colorChannel == 3? a : c.a;
			c = new Color(r, g, b, al);
			e[i].GetComponent<kText3D>().backgroundColor = c;
		}
	}

	public virtual  void SetText3DShadowColor(GameObject[] e, float a, int colorChannel)
	{
		Color c;
		for(int i = 0; i < e.Length; i++)
		{
			c = e[i].GetComponent<kText3D>().shadowColor;
			float r = colorChannel == 0? a : c.r;
			float g = colorChannel == 1? a : c.g;
			float b = colorChannel == 2? a : c.b;
			float al = colorChannel == 3? a : c.a;
			c = new Color(r, g, b, al);
			e[i].GetComponent<kText3D>().shadowColor = c;
		}
	}
	
	/// <summary>
	/// Applies the same channel value to text, background and shadow, in that order.
	/// AnimateElements only calls it with channel 3, the alpha.
	/// </summary>
	public virtual  void SetText3DAllColors(GameObject[] e, float a, int colorChannel)
	{
		SetText3DTextColor(e, a, colorChannel);
		SetText3DBackgroundColor(e, a, colorChannel);
		SetText3DShadowColor(e, a, colorChannel);
	}

	public virtual  void SetText2DTextColor(GameObject[] e, float a, int colorChannel)
	{
		Color c;
		for(int i = 0; i < e.Length; i++)
		{
			c = e[i].GetComponent<kText2D>().textColor;
			float r = colorChannel == 0? a : c.r;
			float g = colorChannel == 1? a : c.g;
			float b = colorChannel == 2? a : c.b;
			float al = colorChannel == 3? a : c.a;
			c = new Color(r, g, b, al);
			e[i].GetComponent<kText2D>().textColor = c;
		}
	}

	public virtual  void SetText2DBackgroundColor(GameObject[] e, float a, int colorChannel)
	{
		Color c;
		for(int i = 0; i < e.Length; i++)
		{
			c = e[i].GetComponent<kText2D>().backgroundColor;
			float r = colorChannel == 0? a : c.r;
			float g = colorChannel == 1? a : c.g;
			float b = colorChannel == 2? a : c.b;
			float al = colorChannel == 3? a : c.a;
			c = new Color(r, g, b, al);
			e[i].GetComponent<kText2D>().backgroundColor = c;
		}
	}

	
	/// <summary>
	/// The 2D text has no shadow colour, so only the text and background colours are set.
	/// </summary>
	public virtual  void SetText2DAllColors(GameObject[] e, float a, int colorChannel)
	{
		SetText2DTextColor(e, a, colorChannel);
		SetText2DBackgroundColor(e, a, colorChannel);
	}

	public virtual  void Main()
	{
	}
}
