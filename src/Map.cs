/*
 * Draws one of several map textures, picked by mapIndex, centred in the window and scaled by
 * zoomValue, with an optional centre pointer and a zoom slider that writes back into zoomValue. In
 * play mode, Awake records the unscaled zoom range and bar sizes so that SkinSizeMultiply rescales
 * from them instead of compounding on earlier results. In edit mode, Awake instead moves the older
 * single map field into the maps array. The title is loaded lazily on the next Content call after
 * UpdateTexts, OnDisable or a language change clears textsUpdated.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/*
* Map Window
* Displays a map with different book pages.
*/
[Serializable]
[AddComponentMenu("Accessories/Windows/Map")]
[ExecuteInEditMode]
public class Map : kWindow
{
	#region Properties

	// Maps
	public Texture2D[] maps = new Texture2D[0];
	//private maps
	[HideInInspector]
	public Texture2D map;

	// Index params
	public int mapIndex;
	

	// Zoom settings
	public bool pointerVisible = true;
	/// <summary>
	/// Scale factor applied to the texture's pixel size; Awake clamps it into the zoomMin to
	/// zoomMax range.
	/// </summary>
	public float zoomValue = 0.355f;
	public float zoomMin = 0.355f;
	public float zoomMax = 1.5f;
	public float zoomBarWidth = 160f;
	public float zoomBarBottomOffset = 25f;
	public bool zoomBarVisible = true;

	// XML Title Child Num
	public int xmlChildNum = -1;
	public string xmlTitleAttribute = kConstants.MAP_XML_TITLE_ATTRIBUTE;

	// Texts updated?
	private bool textsUpdated = false;

	// Orig Settings
	private float origZoomMin;
	/// <summary>
	/// Set only in Awake during play; SkinSizeMultiply multiplies these, so before Awake runs they
	/// are zero.
	/// </summary>
	private float origZoomMax;
	private float origZoomBarWidth;
	private float origZoomBarBottomOffset;

	#endregion
	#region Methods

	//Update deprecated
	public override void UpdateDeprecated()
	{
		if (map != null)
		{
			// The array is replaced by one holding only map, so any earlier maps entries are
			// dropped, and clearing map stops the move from repeating.
			maps = new Texture2D[0];
			maps = (Texture2D[])(RuntimeServices.AddArrays(typeof(Texture2D), maps, new Texture2D[] { map }));
			map = null;
		}
	}

	//Awake
	public override void Awake()
	{
		if (Application.isPlaying)
		{
		    // Captured before any skin scaling so later scaling always starts from the inspector
		    // values.
		    origZoomMin = zoomMin;
		    origZoomMax = zoomMax;
		    origZoomBarWidth = zoomBarWidth;
		    origZoomBarBottomOffset = zoomBarBottomOffset;
			zoomValue = Mathf.Clamp(zoomValue, zoomMin, zoomMax);
			base.Awake();
		}
		else {
			UpdateDeprecated();
		}
	}

	//Init
	public override void Reset()
	{
		width = 266;
		height = 409;
		titleAlign = WindowTitleAlign.Center;
	}

	//Update texts
	public override void UpdateTexts()
	{
		textsUpdated = false;
	}

	//Skin resize
	public override void SkinSizeMultiply()
	{
		base.SkinSizeMultiply();
		// Keeps the zoom at the same relative spot in the new range: min 0.355, max 1.5, value
		// 0.9275 (halfway) with skinSize 2 gives range 0.71 to 3.0 and value 0.5 * 2.29 + 0.71 =
		// 1.855.
		zoomValue = (zoomValue - zoomMin) / (zoomMax - zoomMin) * (origZoomMax * kGlobals.skinSize - origZoomMin * kGlobals.skinSize) + origZoomMin * kGlobals.skinSize;
		zoomMin = origZoomMin * kGlobals.skinSize;
		zoomMax = origZoomMax * kGlobals.skinSize;
		zoomBarWidth = origZoomBarWidth * kGlobals.skinSize;
		zoomBarBottomOffset = origZoomBarBottomOffset * kGlobals.skinSize;
	}

	//Sets map index
	public override void SetMapIndex(params object[] parms)
	{
		// Only the first argument is read, and it must be a boxed int.
		mapIndex = RuntimeServices.UnboxInt32(parms[0]);
	}

	//Content
    protected override void Content (Rect rect, bool isRTL, Event e)
	{
		// Update texts
		if (!textsUpdated)
		{
			GetWindowTitle();
			textsUpdated = true;
		}

		// A missing or out-of-range texture skips the map and its border, while the pointer and
		// slider still draw.
		if (mapIndex < maps.Length && maps[mapIndex])
		{
			// These locals hide the window's width and height fields.
			float width = maps[mapIndex].width * zoomValue;
			float height = maps[mapIndex].height * zoomValue;
			// Centres the map: rect width 266 and a 600 px map at zoom 0.355 (213 px) gives x =
			// 133 - 106.5 = 26.5; a map wider than the rect gets a negative x and overflows
			// equally on both sides.
			float x = rect.width * 0.5f - width * 0.5f;
			float y = rect.height * 0.5f - height * 0.5f;
			GUI.DrawTexture(new Rect(x, y, width, height), maps[mapIndex]);
			GUI.Box(new Rect(0, 0, rect.width, rect.height), string.Empty, "Map Border");
		}

		// Pointer visibility
		if (pointerVisible)
		{
			GUIStyle styleZoomPointer = GUI.skin.GetStyle("Map Zoom Pointer");
			// The pointer uses the same centre as the map, so it marks the map's middle.
			float xZoomPointer = rect.width * 0.5f - styleZoomPointer.fixedWidth * 0.5f;
			float yZoomPointer = rect.height * 0.5f - styleZoomPointer.fixedHeight * 0.5f;
			GUI.Box(new Rect(xZoomPointer, yZoomPointer, styleZoomPointer.fixedWidth, styleZoomPointer.fixedHeight), string.Empty, styleZoomPointer);
		}

		// Zoom slider visibility
		if (zoomBarVisible)
		{
			GUIStyle styleZoomSlider = GUI.skin.GetStyle("Map Zoom Slider");
			GUIStyle styleZoomSliderThumb = GUI.skin.GetStyle("Map Zoom Slider Thumb");
			Rect sliderRect = new Rect(rect.width * 0.5f - zoomBarWidth * 0.5f, rect.height - zoomBarBottomOffset, zoomBarWidth, styleZoomSlider.fixedHeight);
			// Storing the slider result makes dragging change the zoom used on the next draw.
			zoomValue = GUI.HorizontalSlider(sliderRect, zoomValue, zoomMin, zoomMax, styleZoomSlider, styleZoomSliderThumb);
		}

	}

	// Update window title
	private void GetWindowTitle()
	{
		title = kConstants.STRING_TRIPLE_DOTS;
		// A negative child index means the title comes from the service JSON instead of the XML
		// data.
		if (xmlChildNum > -1)
		{
			try {
				title = string.Empty + kData.language.dataXML.children[xmlChildNum].attributes[xmlTitleAttribute];
				if (kService.data.IsRightToLeft())
					title = kConverter.TextToRTL(title);
			} catch (Exception) {
				// If the lookup fails, the title stays as the triple dots set above.
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGATTR_DATA_XML);
			}
		}
		else if (kJson.JsonContainsKey(kData.language.service, "windows/map"))
		{
			try {
				title = kJson.JsonToString(kData.language.service["windows"]["map"]["title"]);
					if (kService.data.IsRightToLeft())
						title = kConverter.TextToRTL(title);
			} catch (Exception) {
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
			}
		}
	}

	// On window disabled
	public override void OnDisable()
	{
		textsUpdated = false;
		base.OnDisable();
	}


	// On language/skin change
	public override void OnLanguageChanged(params object[] parms)
	{
		// Only clears the flag; the title reloads on the next Content call.
		if (initialized)
			UpdateTexts();
	}

	//Main
	public override void Main() 
	{
	}

	#endregion
}
