/*
 * Selects, loads and switches the GUI skin: fonts, left-to-right and right-to-left GUISkins,
 * textures and JSON settings whose asset names start with an "(id) " prefix. Update polls the
 * shared static skinId and calls SetSkin, which snaps the requested size to one listed for the
 * skin, builds the sized id, and then either switches to a skin that is already loaded or starts
 * LoadSkin. LoadSkin reads assets from an InternalSkinManager, from a download that UpdateWWWSkin
 * finishes over several frames, or from an in-memory asset bundle, and loading completes through
 * EndSetupSkin. A switch takes effect at once only while initialization loads a skin, or for the
 * development skin before the scene starts. Otherwise it is queued in pendingSkinChanges and
 * applied when the settings page or the control bar is hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;
using Debug = RenderSharp.Debug;
using Object = UnityEngine.Object;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/SkinManager")]
public class kSkinManager : kAsset
{
	/// <summary>
	/// Static, so every instance shares them: the active skin id, the active skin, and the list of
	/// every known skin, whether loaded or not. Other code can request a skin by assigning skinId,
	/// which Update picks up.
	/// </summary>
	[NonSerialized] public static string skinId = string.Empty;
	[NonSerialized] public static SkinStruct skin = new SkinStruct();
	[NonSerialized] public static SkinStruct[] skins = new SkinStruct[0];

	/// <summary>
	/// Kept equal to "(" + developmentSkinId + ") " by Awake and Update, and used to name
	/// development flag icons in Resources.
	/// </summary>
	[HideInInspector] public string developmentSkinPrefix = string.Empty;

	public bool developmentSkin = false;
	public string developmentSkinId = string.Empty;

	/// <summary>
	/// True from the start of LoadSkin until EndSetupSkin. While it is set, Update ignores changes
	/// to skinId, so only one load runs at a time.
	/// </summary>
	bool isSkinLoading = false;
	/// <summary>
	/// The last skinId that Update or ChangeSkin acted on. ChangeSkin sets it too, so that a switch
	/// made here is not picked up again as a new request.
	/// </summary>
	string lastSkinId = string.Empty;
	string lastDevelopmentSkinId = string.Empty;
	PendingSkinChangeStruct[] pendingSkinChanges = new PendingSkinChangeStruct[0];
	PendingIconLoadStruct[] pendingIconLoads = new PendingIconLoadStruct[0];
	/// <summary>
	/// Skin size in percent: 100 is the base skin and 150 means scale 1.5.
	/// </summary>
	int currentSkinSize = 100;
	bool userChangingSkin;

	InternalSkinManager internalSkinManager;

	/// <summary>
	/// Orders skins by their order field as -1, 0 or 1, for example 1 vs 3 gives -1. The
	/// development skin has order -1, so it sorts before skins with a non-negative order.
	/// </summary>
	Func<object, object, int> CompareSkinOrders = (item1, item2) => (item1 as SkinStruct).order >= (item2 as SkinStruct).order ? ((item1 as SkinStruct).order <= (item2 as SkinStruct).order ? 0 : 1) : -1;

	float wwwSkinProgress;
	DownloadStruct wwwSkin;
	Font _fontRegular;
	Font _fontBold;
	GUISkin _skinLTR;
	GUISkin _skinRTL;
	TextAsset _settingsDataString;
	AssetBundle _assetBundle;
	/// <summary>
	/// The skin being loaded. LoadSkin sets it, and UpdateWWWSkin, both SetupSkin overloads and
	/// EndSetupSkin all read it.
	/// </summary>
	SkinStruct newSkin;
	Texture2D[] skinTextures = new Texture2D[0];
	/// <summary>
	/// Number of textures UpdateWWWSkin loads per frame.
	/// </summary>
	int preloadSkinTextureListIndexStep = 5;
	/// <summary>
	/// Stage of the download setup. 0 means fonts and settings are next, values up to the list
	/// length mean textures are next, and anything beyond means the GUISkins are loaded and the
	/// skin is set up.
	/// </summary>
	int preloadSkinTextureListIndex;
	/// <summary>
	/// Texture names in which "[ID] " is replaced by the loading skin's prefix before lookup in the
	/// downloaded bundle.
	/// </summary>
	string[] preloadSkinTextureList = new string[]
	{
		"[ID] GUI Button Normal", "[ID] GUI Button Active", "[ID] GUI Button Hover", "[ID] GUI Horizontal ScrollBar", "[ID] GUI Horizontal ScrollBar Thumb",
		"[ID] GUI Horizontal Slider", "[ID] GUI Horizontal Slider Thumb", "[ID] GUI Button Normal", "[ID] GUI Button Active", "[ID] GUI Button Hover",
		"[ID] GUI Vertical ScrollBar", "[ID] GUI Vertical ScrollBar Thumb", "[ID] GUI Vertical Slider", "[ID] GUI Vertical Slider Thumb", "[ID] GUI Vertical Slider Thumb",
		"[ID] GUI Vertical Slider Thumb", "[ID] GUI Chem Game Brush", "[ID] GUI Chem Game Brush Color", "[ID] GUI Window Icon ChemGame", "[ID] GUI Zoom Bar",
		"[ID] GUI Zoom Bar Thumb", "[ID] GUI Control Bar Flexible Space LTR", "[ID] GUI Control Bar Flexible Space RTL", "[ID] GUI Control Bar Flexible Space Without Line", "[ID] GUI Control Bar Icons",
		"[ID] GUI Control Bar Logo", "[ID] GUI Control Bar Scroll Space Left", "[ID] GUI Control Bar Scroll Space Right", "[ID] GUI Control Bar Shadow Left", "[ID] GUI Control Bar Shadow Right",
		"[ID] GUI Control Button Disabled", "[ID] GUI Control Button Disabled Hover", "[ID] GUI Control Button Enabled", "[ID] GUI Control Button Image Disabled", "[ID] GUI Control Button Image Disabled Hover",
		"[ID] GUI Control Button Image Disabled", "[ID] GUI Control Button Disabled", "[ID] GUI Control Button Disabled Hover", "[ID] GUI Control Button Enabled", "[ID] GUI Control Button Toggle Disabled",
		"[ID] GUI Control Button Toggle Disabled Hover", "[ID] GUI Control Button Toggle Enabled", "[ID] GUI Control Button Toggle Enabled Hover", "[ID] GUI Control Button Toggle Disabled", "[ID] GUI Control Button Toggle Disabled Hover",
		"[ID] GUI Control Button Toggle Enabled", "[ID] GUI Control Button Toggle Enabled Hover", "[ID] GUI Control Separator Line", "[ID] GUI Control Separator Space", "[ID] GUI Corner Button",
		"[ID] GUI Evaluate Separator", "[ID] GUI Help Link", "[ID] GUI Text Game Button Separator", "[ID] GUI Hint", "[ID] GUI Map Border",
		"[ID] GUI Map Pointer", "[ID] GUI Map Zoom Slider", "[ID] GUI Map Zoom Slider Thumb", "[ID] GUI Menu Button", "[ID] GUI Page Dark LTR",
		"[ID] GUI Page Dark RTL", "[ID] GUI Page Close Button", "[ID] GUI Page Close Button Hover", "[ID] GUI Vertical ScrollBar", "[ID] GUI Vertical ScrollBar Thumb",
		"[ID] GUI Page Light LTR", "[ID] GUI Page Light RTL", "[ID] GUI Page Close Button", "[ID] GUI Page Close Button Hover", "[ID] GUI Vertical ScrollBar",
		"[ID] GUI Vertical ScrollBar Thumb", "[ID] GUI Panel Window", "[ID] GUI Panel Window Separator", "[ID] GUI Panel Window Submenu Icon LTR", "[ID] GUI Panel Window Submenu Icon RTL",
		"[ID] GUI Player", "[ID] GUI Player Button Download", "[ID] GUI Player Button Pause", "[ID] GUI Player Button Play", "[ID] GUI Player Slider",
		"[ID] GUI Player Slider Thumb", "[ID] GUI Popup Menu", "[ID] GUI Popup Menu Item Slider", "[ID] GUI Popup Menu Item Slider Thumb", "[ID] GUI Popup Menu Submenu Icon LTR",
		"[ID] GUI Popup Menu Submenu Icon RTL", "[ID] GUI Popup Menu Separator", "[ID] GUI Window Shade Bottom Rounded", "[ID] GUI Window Shade Top Rounded", "[ID] GUI Quiz Game Button Separator",
		"[ID] GUI Quiz Game Letter Correct", "[ID] GUI Quiz Game Letter Normal", "[ID] GUI Quiz Game Letter Wrong", "[ID] GUI Quiz Game Score Icon All", "[ID] GUI Quiz Game Score Icon Correct",
		"[ID] GUI Quiz Game Score Icon Wrong", "[ID] GUI Quiz State Button Separator", "[ID] GUI Related Image", "[ID] GUI Related Separator", "[ID] GUI Settings Group Separator",
		"[ID] GUI Settings Slider", "[ID] GUI Settings Slider Thumb", "[ID] GUI Submenu", "[ID] GUI Submenu Separator", "[ID] GUI Test Magenta",
		"[ID] GUI Window Button Highlite", "[ID] GUI Text Game Button Separator", "[ID] GUI Text Game Window Button Compact", "[ID] GUI Text Game Window Button Full", "[ID] GUI Text Game Help Button",
		"[ID] GUI Thumbnail", "[ID] GUI Tool Bar", "[ID] GUI Tool Bar Slider", "[ID] GUI Tool Bar Slider Thumb", "[ID] GUI Tool Bar",
		"[ID] GUI Title Icon", "[ID] GUI Control Bar Logo", "[ID] GUI Button Normal", "[ID] GUI Button Active", "[ID] GUI Button Active",
		"[ID] GUI Window Close Button", "[ID] GUI Window Close Button Hover", "[ID] GUI Window Icon Eye", "[ID] GUI Window Icon OtherGame", "[ID] GUI Window Icon Quiz",
		"[ID] GUI Window Icon TextGame", "[ID] GUI Window Quiz", "[ID] GUI Window With Header", "[ID] GUI Window With Header And Footer", "[ID] GUI Zoom Bar",
		"[ID] GUI Zoom Bar Thumb", "[ID] GUI Tool Button Icon Volume Disabled", "[ID] GUI Tool Button Icon Screenshot Enabled", "[ID] GUI Tool Button Icon Music Disabled", "[ID] GUI Tool Button Icon Related Disabled",
		"[ID] GUI Tool Button Icon Info Disabled", "[ID] GUI Tool Button Icon Texts Disabled", "[ID] GUI Tool Button Icon Music Enabled", "[ID] GUI Tool Button Icon Panning Enabled", "[ID] GUI Tool Button Icon WebMenu Disabled",
		"[ID] GUI Tool Button Icon Settings Disabled", "[ID] GUI Tool Button Icon WebMenu Enabled", "[ID] GUI Tool Button Icon DragDrop Disabled", "[ID] GUI Tool Button Icon Related Enabled", "[ID] GUI Tool Button Icon Rotating Disabled",
		"[ID] GUI Tool Button Icon Texts Enabled", "[ID] GUI Tool Button Icon Settings Enabled", "[ID] GUI Tool Button Icon Volume Enabled", "[ID] GUI Tool Button Icon DragDrop Enabled", "[ID] GUI Tool Button Icon Info Enabled",
		"[ID] GUI Tool Button Icon Menu3D Disabled", "[ID] GUI Tool Button Icon Panning Disabled", "[ID] GUI Tool Button Icon Screenshot Disabled", "[ID] GUI Tool Button Icon Rotating Enabled", "[ID] GUI Tool Button Icon Menu3D Enabled"
	};

	public override void Awake()
	{
		// Resets every known skin and clears the static skin and ids. The static fields outlive a
		// scene, so this starts each scene from an empty selection.
		OnApplicationQuit();
		skin = new SkinStruct();

		lastDevelopmentSkinId = developmentSkinId;
		developmentSkinPrefix = "(" + developmentSkinId + ") ";

		// When such an object exists, LoadSkin uses it instead of reading bundles itself.
		internalSkinManager = (InternalSkinManager)FindObjectOfType(typeof(InternalSkinManager));
	}

	public override void Update()
	{
		// Skipped while a load runs, and lastSkinId is left unchanged in that case, so a request
		// made during a load is still picked up on the first frame after the load ends.
		if (!isSkinLoading && !kUtils.StringEmpty(skinId) && lastSkinId != skinId)
		{
			lastSkinId = skinId;
			SetSkin(skinId);
		}

		if (lastDevelopmentSkinId != developmentSkinId)
		{
			lastDevelopmentSkinId = developmentSkinId;
			developmentSkinPrefix = "(" + developmentSkinId + ") ";
		}

		// A download is polled every frame and advanced one stage per call, which spreads the
		// asset loading over several frames.
		if (wwwSkin != null)
			UpdateWWWSkin();

		// Retries flag icons that could not be loaded before a skin bundle was available.
		UpdatePendingIconLoad();
	}

	public override void Initialize()
	{
		base.Initialize();

		if (developmentSkin)
			CreateDevelopmentSkin();

		// Starts from the built-in default. The service settings are read next and then the dbinit
		// settings, so a dbinit value replaces a service value.
		string defaultSkinIdToUse = kConstants.SKIN_DEFAULT_ID;

		if (kJson.JsonContainsKey(kData.service, "settings/skin"))
			defaultSkinIdToUse = kJson.JsonToString(kData.service["settings"]["skin"]);
		if (kJson.JsonContainsKey(kData.dbinit, "settings/skin"))
			defaultSkinIdToUse = kJson.JsonToString(kData.dbinit["settings"]["skin"]);

		if (developmentSkin && IsSkinAvailable(developmentSkinId))
		{
			defaultSkinIdToUse = developmentSkinId;
			// The development skin is already marked loaded. The -1 size skips resizing when no
			// sizes are listed for it.
			SetSkin(defaultSkinIdToUse, -1);
			EndInitialization();
		}
		else
		{
			string skinIdToSet = null;

			try
			{
				if (kJson.JsonContainsKey(kData.service, "settings/skin"))
				{
					skinIdToSet = kJson.JsonToString(kData.service["settings"]["skin"]);
					if (IsSkinAvailable(skinIdToSet))
						defaultSkinIdToUse = skinIdToSet;
				}
				// skinSize is a percentage, for example 150 gives kGlobals.skinSize 1.5. A failed
				// read is swallowed and leaves the earlier value in place.
				if (kJson.JsonContainsKey(kData.service, "settings/skinSize"))
				{
					currentSkinSize = (int)kJson.JsonToFloat(kData.service["settings"]["skinSize"]);
					kGlobals.skinSize = (float)currentSkinSize / 100f;
				}
			}
			catch (Exception) { }

			// dbinit is read second, so its skin and size override those from the service
			// settings.
			try
			{
				if (kJson.JsonContainsKey(kData.dbinit, "settings/skin"))
				{
					skinIdToSet = kJson.JsonToString(kData.dbinit["settings"]["skin"]);
					if (IsSkinAvailable(skinIdToSet))
						defaultSkinIdToUse = skinIdToSet;
				}
				if (kJson.JsonContainsKey(kData.dbinit, "settings/skinSize"))
				{
					currentSkinSize = (int)kJson.JsonToFloat(kData.dbinit["settings"]["skinSize"]);
					kGlobals.skinSize = (float)currentSkinSize / 100f;
				}
			}
			catch (Exception) { }

			SetSkin(defaultSkinIdToUse);
		}
	}

	public override void SetOptimalSkinSize()
	{
		// GetOptimalSkinSize returns a scale factor, so it is turned into a percent before it is
		// compared with currentSkinSize.
		if (GetOptimalSkinSize() * 100f != currentSkinSize)
			SetSkin(GetCurrentSkinBaseId(), GetOptimalSkinSize() * 100f);
	}

	public override float GetOptimalSkinSize()
	{
		float optimalSkinSize;
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		float dpi = GetDPI();
		float diagonalFactor = 0.0019850929f;

		// Rounds the scaled diagonal up to a whole number and halves it, so results come in steps
		// of 0.5. For 1920x1080 the diagonal is about 2202.9, the scaled value is about 4.37,
		// which rounds up to 5 and halves to 2.5. A DPI above 500 would make that 3.0 and one
		// below 125 would make it 2.0, and the result is then clamped to 1 to 3.
		optimalSkinSize = 0.5f * Mathf.Ceil(Mathf.Sqrt(screenHeight * screenHeight + screenWidth * screenWidth) * diagonalFactor);

		if (dpi > 500)
			optimalSkinSize += 0.5f;
		if (dpi < 125)
			optimalSkinSize -= 0.5f;

		optimalSkinSize = Mathf.Clamp(optimalSkinSize, 1f, 3f);

		return optimalSkinSize;
	}

	public override float GetDPI()
	{
		float dpi = 0f;

		return dpi;
	}

	public override void ResizeSkin(float skinSize)
	{
		if (skinSize != currentSkinSize)
			SetSkin(skinId, skinSize);
	}

	public override string GetSkinIdBySize(string skinId, float skinSize)
	{
		// For example, ("blue150", 200) gives "blue200" and ("blue150", 100) gives "blue", because
		// size 100 adds no suffix.
		return GetSkinBaseId(skinId) + (skinSize == 100f ? string.Empty : skinSize.ToString());
	}

	public override string GetSkinBaseId(string skinId)
	{
		string baseId = string.Empty;
		string skinSize = string.Empty;

		bool nr = false;
		// Everything from the first digit onward is dropped, so "blue150" gives "blue" and "a1b"
		// gives "a". A name with no digit is returned whole.
		for (int i = 0; i < skinId.Length; i++)
		{
			if (Char.IsNumber(skinId[i]) || nr)
			{
				nr = true;
				skinSize += skinId[i];
			}
			else
				baseId += skinId[i];
		}

		return baseId;
	}

	/// <summary>
	/// The same split as GetSkinBaseId, applied to the static skinId.
	/// </summary>
	public override string GetCurrentSkinBaseId()
	{
		string baseId = string.Empty;
		string skinSize = string.Empty;

		bool nr = false;
		for (int i = 0; i < skinId.Length; i++)
		{
			if (Char.IsNumber(skinId[i]) || nr)
			{
				nr = true;
				skinSize += skinId[i];
			}
			else
				baseId += skinId[i];
		}

		return baseId;
	}

	public override bool IsSkinAvailable(string skinId)
	{
		bool skinIdFound = false;
		// A linear search of the static skins list, comparing ids with kUtils.StringsEqual and its
		// flag set.
		for (int i = 0; i < skins.Length; i++)
		{
			if (kUtils.StringsEqual(skinId, skins[i].id, true))
			{
				skinIdFound = true;
				break;
			}
		}
		return skinIdFound;
	}

	public override void SetSkin(string skinId)
	{
		// The size is left unchanged: the current percentage is pushed to the globals and the
		// settings page, and then the sized overload is called.
		SetValues(skin.settings);
		SetSkin(skinId, currentSkinSize);
	}

	public override void SetSkin(string skinId, float skinSize)
	{
		// Snaps the size to the nearest size listed for the base id. When no sizes are listed, the
		// size passes through unchanged, so -1 stays -1 and the id is not rewritten.
		skinSize = ConvertToAvailableSkinSize(GetSkinBaseId(skinId), skinSize);
		if (skinSize > 0)
			skinId = GetSkinIdBySize(skinId, skinSize);

		// The cast truncates, so currentSkinSize always holds a whole percentage. No size (the
		// development skin's -1) keeps the current one.
		if (skinSize > 0)
			currentSkinSize = (int)skinSize;

		SkinStruct _newSkin = null;
		if (IsSkinAvailable(skinId))
		{
			_newSkin = GetSkin(skinId);
			// Raised before the switch or load, even when the skin has not loaded yet.
			kService.events.DoSkinReady(_newSkin);

			if (_newSkin != null)
			{
				// Requesting the skin that is already active does nothing.
				if (skin == null || !kUtils.StringsEqual(skin.id, _newSkin.id, true))
				{
					// With changeImmediately false, this only queues the switch, except for the
					// development skin before the scene starts.
					if (_newSkin.hasLoaded)
						ChangeSkin(_newSkin);
					else
						StartCoroutine(LoadSkin(_newSkin));
				}
			}
		}
		else
		{
			// An unknown id becomes a new, unloaded entry appended to skins, so later lookups find
			// it. Its prefix is the one used to name its assets in the bundle.
			_newSkin = new SkinStruct();
			_newSkin.id = kJson.JsonToString(skinId);
			_newSkin.prefix = "(" + _newSkin.id + ") ";

			skins = (SkinStruct[])RuntimeServices.AddArrays(typeof(SkinStruct), skins, new SkinStruct[] { _newSkin });

			StartCoroutine(LoadSkin(_newSkin));
		}

		// No size (the development skin's -1) leaves the stored size setting as it was.
		if (skinSize > 0)
			kService.events.DoUpdateDbinitData("settings", "skinSize", skinSize);
	}

	public override float ConvertToAvailableSkinSize(string _skinId, float _skinSize)
	{
		float retVal = _skinSize;

		int diff = kConstants.VERY_LARGE_INT;
		float rval = _skinSize;

		int[] skinSizes = GetAvailableSkinSizes(_skinId);
		// Sizes already in the list are kept. Otherwise the nearest one wins, and on a tie the
		// earlier one is kept because the comparison is strict. With [100,150,200], a request of
		// 170 gives 150, and 175 is 25 away from both 150 and 200, so it also gives 150.
		if (!kUtils.IsIntInArray((int)retVal, skinSizes))
		{
			for (int j = 0; j < skinSizes.Length; j++)
			{
				if (Mathf.Abs(_skinSize - skinSizes[j]) < diff)
				{
					diff = (int)Mathf.Abs(_skinSize - skinSizes[j]);
					rval = (float)skinSizes[j];
				}
			}
			retVal = rval;
		}

		return retVal;
	}

	public override SkinStruct GetSkin(string skinId)
	{
		// Returns the first entry with a matching id, or null.
		SkinStruct _skin = null;
		for (int i = 0; i < skins.Length; i++)
		{
			if (kUtils.StringsEqual(skinId, skins[i].id, true))
			{
				_skin = skins[i];
				break;
			}
		}
		return _skin;
	}

	public override GUISkin GetCurrentGUISkin()
	{
		GUISkin _skin = null;
		if (k.data != null && skin != null)
			_skin = !k.data.IsRightToLeft() ? skin.skinLTR : skin.skinRTL;
		return _skin;
	}

	public override int GetCurrentSkinSize()
	{
		return currentSkinSize;
	}

	public override bool IsSkinLoaded(string id)
	{
		bool skinLoaded = false;

		for (int i = 0; i < skins.Length; i++)
		{
			if (kUtils.StringsEqual(id, skins[i].id, true) && skins[i].hasLoaded)
			{
				skinLoaded = true;
				break;
			}
		}

		return skinLoaded;
	}

	public override void UpdateTexts()
	{
		// Expects a "skins" object in the language's service data that maps skin ids to objects
		// with a "text" field.
		JsonData skinData = kData.language.service;
		if (skinData != null && kJson.JsonContainsKey(skinData, "skins"))
		{
			foreach (KeyValuePair<string, JsonData> _data in skinData["skins"])
			{
				SkinStruct skinStruct = null;
				try
				{
					string skinId = _data.Key;
					JsonData textData = _data.Value;
					foreach (object skinObject in skins)
					{
						skinStruct = (SkinStruct)skinObject;
						if (kUtils.StringsEqual(skinStruct.id, skinId, true))
						{
							// Display text for the skin. The development skin gets " (D)"
							// appended.
							skinStruct.text = kJson.JsonToString(textData["text"]);
							if (skinStruct.isDevelopment)
								skinStruct.text += " (D)";
						}
					}
				}
				catch (Exception) 
				{
					// An entry that fails to read marks the skin being examined at that moment
					// with the triple-dots placeholder.
					if (skinStruct != null)
						skinStruct.text = kConstants.STRING_TRIPLE_DOTS;
				}
			}
		}
	}

	/// <summary>
	/// Builds the development skin from Resources, under the same prefix naming the bundles use. It
	/// is marked loaded, so SetSkin can switch to it without starting LoadSkin.
	/// </summary>
	void CreateDevelopmentSkin()
	{
		SkinStruct developmentSkinStruct = new SkinStruct();
		developmentSkinStruct.id = developmentSkinId;
		developmentSkinStruct.prefix = "(" + developmentSkinStruct.id + ") ";
		developmentSkinStruct.skinLTR = (GUISkin)Resources.Load(kConstants.SKIN_GUI_SKINS + "/" + developmentSkinStruct.prefix + kConstants.SKIN_SKINNAME_LTR, typeof(GUISkin));
		developmentSkinStruct.skinRTL = (GUISkin)Resources.Load(kConstants.SKIN_GUI_SKINS + "/" + developmentSkinStruct.prefix + kConstants.SKIN_SKINNAME_RTL, typeof(GUISkin));
		developmentSkinStruct.fontRegular = (Font)Resources.Load(kConstants.SKIN_FONTS + "/" + developmentSkinStruct.prefix + kConstants.SKIN_FONTNAME_REGULAR, typeof(Font));
		developmentSkinStruct.fontBold = (Font)Resources.Load(kConstants.SKIN_FONTS + "/" + developmentSkinStruct.prefix + kConstants.SKIN_FONTNAME_BOLD, typeof(Font));
		developmentSkinStruct.order = -1;
		developmentSkinStruct.hasLoaded = true;
		developmentSkinStruct.isDevelopment = true;
		skins = (SkinStruct[])RuntimeServices.AddArrays(typeof(SkinStruct), skins, new SkinStruct[] { developmentSkinStruct });
	}

	void UpdateWWWSkin()
	{
		if (wwwSkin != null)
		{
			if (wwwSkin.isDone)
			{
				if (String.IsNullOrEmpty(wwwSkin.error))
				{
					// Stage 0 loads the fonts and the settings text asset. Later frames load
					// textures in batches, and the last stage loads the GUISkins and finishes the
					// setup.
					if (preloadSkinTextureListIndex == 0)
					{
						_fontRegular = k.skinManager.LoadAsset(wwwSkin, newSkin.prefix + kConstants.SKIN_FONTNAME_REGULAR, typeof(Font)) as Font;
						_fontBold = k.skinManager.LoadAsset(wwwSkin, newSkin.prefix + kConstants.SKIN_FONTNAME_BOLD, typeof(Font)) as Font;
						_settingsDataString = k.skinManager.LoadAsset(wwwSkin, newSkin.prefix + kConstants.SKIN_SETTINGSNAME, typeof(TextAsset)) as TextAsset;

						preloadSkinTextureListIndex++;
					}
					else if (preloadSkinTextureListIndex >= preloadSkinTextureList.Length)
					{
						// Reached once the index passes the texture list. Keeping the bundle here
						// lets later icon and texture lookups read from it.
						_skinLTR = k.skinManager.LoadAsset(wwwSkin, newSkin.prefix + kConstants.SKIN_SKINNAME_LTR, typeof(GUISkin)) as GUISkin;
						_skinRTL = k.skinManager.LoadAsset(wwwSkin, newSkin.prefix + kConstants.SKIN_SKINNAME_RTL, typeof(GUISkin)) as GUISkin;
						_assetBundle = wwwSkin.assetBundle;

						SetupSkin();
					}
					else
					{
						string preloadTextureName = preloadSkinTextureList[preloadSkinTextureListIndex];
						preloadTextureName = preloadTextureName.Replace("[ID] ", newSkin.prefix);

						for (int i = 0; i < preloadSkinTextureListIndexStep && i < preloadSkinTextureList.Length; i++)
						{
							// The Boo runtime's AddArrays returns a new array one element longer,
							// so each added texture copies the list.
							skinTextures = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), skinTextures, new Texture2D[] { k.skinManager.LoadAsset(wwwSkin, preloadTextureName, typeof(Texture2D)) as Texture2D });
							preloadSkinTextureListIndex++;
						}
					}
				}
				else
				{
					DownloadStruct failedSkinDownload = wwwSkin;
					k.events.DoSkinLoadError(newSkin.id, wwwSkin.url, wwwSkin.error);
					Debug.LogError(kLogMessages.ERR_SKIN_LOADERROR + " (" + wwwSkin.url + ")", this);
					// Unless the error's fallback started a new download, the load ends here as a
					// failed load does, so the same error is not raised again each frame.
					if (wwwSkin == failedSkinDownload)
						EndSetupSkin(null);
				}
			}
			else
			{
				// While the download runs, the stage is held at 0, so setup always starts from the
				// fonts.
				preloadSkinTextureListIndex = 0;
				wwwSkinProgress = wwwSkin.progress;
			}
		}
	}

	void SetupSkin(InternalSkinStruct internalSkinStruct)
	{
		// Applies the assets only when all five are present, using Unity's object truth test. A
		// missing asset leaves hasLoaded false, and EndSetupSkin then logs a format error.
		if (internalSkinStruct != null && internalSkinStruct.fontRegular && internalSkinStruct.fontBold && internalSkinStruct.skinLTR && internalSkinStruct.skinRTL && internalSkinStruct.settingsDataString)
		{
			newSkin.fontRegular = internalSkinStruct.fontRegular;
			newSkin.fontBold = internalSkinStruct.fontBold;
			newSkin.skinLTR = internalSkinStruct.skinLTR;
			newSkin.skinRTL = internalSkinStruct.skinRTL;
			newSkin.hasLoaded = true;
		}
		EndSetupSkin(internalSkinStruct != null ? internalSkinStruct.settingsDataString : null);
	}

	void SetupSkin()
	{
		// Unlike the internal-manager overload, this one also requires and keeps the asset bundle.
		if (_fontRegular && _fontBold && _skinLTR && _skinRTL && _settingsDataString && _assetBundle)
		{
			newSkin.assetBundle = _assetBundle;
			newSkin.fontRegular = _fontRegular;
			newSkin.fontBold = _fontBold;
			newSkin.skinLTR = _skinLTR;
			newSkin.skinRTL = _skinRTL;
			newSkin.hasLoaded = true;
		}
		EndSetupSkin(_settingsDataString);
	}

	void EndSetupSkin(TextAsset settingsDataString)
	{
		if (newSkin.hasLoaded)
		{
			try
			{
				// Settings text that cannot be parsed is logged, and the switch still goes ahead
				// with the settings that were there before.
				newSkin.settings = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(settingsDataString.text));
			}
			catch (Exception)
			{
				Debug.LogError(kLogMessages.ERR_SKIN_SETTINGSERROR, this);
			}

			// The download's URL is reported when the skin came from a download. That is why
			// wwwSkin is cleared only after these events.
			if (wwwSkin != null)
				k.events.DoSkinLoaded(newSkin.id, wwwSkin.url, newSkin);
			else
				k.events.DoSkinLoaded(newSkin.id, null, newSkin);
			k.events.DoSkinReady(newSkin);

			// The switch takes effect at once only while the service is still initializing. After
			// that it is queued until the settings page or the control bar is hidden.
			ChangeSkin(newSkin, !k.service.IsInitialized());

			if (!k.service.IsInitialized())
				ApplyPendingSkinChanges();
		}
		else
			Debug.LogError(kLogMessages.ERR_SKIN_FORMATERROR, this);
		// Cleared on success and on failure alike, so Update resumes polling skinId.
		isSkinLoading = false;
		wwwSkin = null;

		// Flag icons are loaded from the new skin's bundle, so they are refreshed after every
		// load.
		UpdateLanguageIcons();
		EndInitialization();
	}

	IEnumerator LoadSkin(SkinStruct _newSkin)
	{
		newSkin = _newSkin;
		isSkinLoading = true;

		if (!newSkin.hasLoaded)
		{
			if (internalSkinManager != null)
			{
				yield return StartCoroutine(internalSkinManager.LoadSkin(newSkin.id));
				SetupSkin(internalSkinManager.GetSkin(newSkin.id));
			}
			else
			{
				DataAccessMode dataAccessMode = k.dataSource.accessMode;
				if (dataAccessMode == DataAccessMode.External)
				{
					string url = string.Empty;
					// Skin files are named by id plus the platform extension. They are read from
					// the relative service directory when a bundle path is set, and from the
					// modified one otherwise.
					url = k.dataSource.GetFileUrl((!kUtils.StringEmpty(k.dataSource.GetBundlePath()) ? kConstants.DIRECTORY_SERVICE_RELATIVE : kConstants.DIRECTORY_SERVICE_MODIFIED) + "/" + kConstants.DIRECTORY_SERVICE_SKINS_WINDOWS + "/" + newSkin.id + "." + kConstants.EXTENSION_SKIN_WINDOWS);

					wwwSkin = k.downloadManager.CreateDownload(url);
					yield return StartCoroutine(wwwSkin.WaitForDownload());
				}
				else if (dataAccessMode == DataAccessMode.Internal)
				{
					InternalFileSkinStruct internalSkin = k.dataSource.GetInternalSkin(newSkin.id);

					// The assets an earlier skin left here are cleared, so a skin that is missing
					// or whose bundle fails is not set up with them.
					_assetBundle = null;
					_fontRegular = null;
					_fontBold = null;
					_skinLTR = null;
					_skinRTL = null;
					_settingsDataString = null;

					if (internalSkin != null && internalSkin.assetBundleText)
					{
						// The bundle is built from the text asset's bytes, and the loop yields one
						// frame at a time until it is ready.
						AssetBundleCreateRequest request = AssetBundle.CreateFromMemory(internalSkin.assetBundleText.bytes);
						while (!request.isDone) yield return null;

						try
						{
							_assetBundle = request.assetBundle;
							_fontRegular = k.skinManager.LoadAsset(_assetBundle, newSkin.prefix + kConstants.SKIN_FONTNAME_REGULAR, typeof(Font)) as Font;
							_fontBold = k.skinManager.LoadAsset(_assetBundle, newSkin.prefix + kConstants.SKIN_FONTNAME_BOLD, typeof(Font)) as Font;
							_skinLTR = k.skinManager.LoadAsset(_assetBundle, newSkin.prefix + kConstants.SKIN_SKINNAME_LTR, typeof(GUISkin)) as GUISkin;
							_skinRTL = k.skinManager.LoadAsset(_assetBundle, newSkin.prefix + kConstants.SKIN_SKINNAME_RTL, typeof(GUISkin)) as GUISkin;
							_settingsDataString = k.skinManager.LoadAsset(_assetBundle, newSkin.prefix + kConstants.SKIN_SETTINGSNAME, typeof(TextAsset)) as TextAsset;
						}
						catch (Exception)
						{
							k.events.DoSkinLoadError(newSkin.id, string.Empty, string.Empty);
							Debug.LogError(kLogMessages.ERR_SKIN_LOADERROR, this);
						}
					}
					else
					{
						k.events.DoSkinLoadError(newSkin.id, string.Empty, string.Empty);
						Debug.LogError(kLogMessages.ERR_SKIN_LOADERROR, this);
					}
					// Called on success and on failure. With missing assets, SetupSkin leaves the
					// skin unloaded and EndSetupSkin logs the format error and ends the load.
					SetupSkin();
				}
			}
		}
	}

	public override string GetFallbackSkinId(string skinId)
	{
		return GetSkinBaseId(skinId);
	}

	public override int GetFallbackSkinSize(int skinSize)
	{
		int i = 0;
		// Sizes are those of the current skinId's base, not of the failed skin. The list is walked
		// from the end, and the first size below the given one is taken.
		int[] skinSizes = GetAvailableSkinSizes();
		i = skinSizes.Length - 1;
		for (; i >= 0; i--)
		{
			if (skinSizes[i] < skinSize)
			{
				// Stores the fallback in currentSkinSize as a side effect. With [100,150,200] and
				// 200, it returns 150. When nothing is smaller, it returns 100.
				currentSkinSize = skinSizes[i];
				return currentSkinSize;
			}
		}
		currentSkinSize = 100;
		return currentSkinSize;
	}

	public override int[] GetAvailableSkinSizes()
	{
		int[] skinSizes = new int[0];
		// Sizes come from "skins/<base id>/skinSizes" in the service data. The result is empty
		// when that path is missing.
		if (kJson.JsonContainsKey(kData.service, "skins/" + GetSkinBaseId(skinId)) &&
			kJson.JsonContainsKey(kData.service, "skins/" + GetSkinBaseId(skinId) + "/skinSizes"))
		{
			JsonData skinSizeData = kData.service["skins"][GetSkinBaseId(skinId)]["skinSizes"];

			for (int i = 0; i < skinSizeData.Count; i++)
				skinSizes = (int[])RuntimeServices.AddArrays(typeof(int), skinSizes, new int[] { kJson.JsonToInt(kData.service["skins"][GetSkinBaseId(skinId)]["skinSizes"][i]) });
		}
		return skinSizes;
	}

	public override int[] GetAvailableSkinSizes(string _skinId)
	{
		// The id is used exactly as given, so callers pass a base id such as "blue" rather than
		// "blue150".
		int[] skinSizes = new int[0];
		if (kJson.JsonContainsKey(kData.service, "skins/" + _skinId) &&
			kJson.JsonContainsKey(kData.service, "skins/" + _skinId + "/skinSizes"))
		{
			JsonData skinSizeData = kData.service["skins"][_skinId]["skinSizes"];

			for (int i = 0; i < skinSizeData.Count; i++)
				skinSizes = (int[])RuntimeServices.AddArrays(typeof(int), skinSizes, new int[] { kJson.JsonToInt(kData.service["skins"][_skinId]["skinSizes"][i]) });
		}
		return skinSizes;
	}

	public override string[] GetAvailableSkins()
	{
		string[] availableSkins = new string[0];

		foreach (KeyValuePair<string, JsonData> entry in kData.service["skins"])
		{
			try
			{
				string skinId = entry.Key;
				// Returns the keys of the service "skins" object in the order the loop yields
				// them, with empty keys skipped.
				if (skinId != string.Empty)
					availableSkins = (string[])RuntimeServices.AddArrays(typeof(string), availableSkins, new string[] { skinId });
			}
			catch (Exception) { }
		}

		return availableSkins;
	}

	public override void OnSkinLoadError(object[] @params)
	{
		string _skinId = (string)@params[0];
		
		// On a load error, the base skin is retried at a smaller size. The base id itself (size 100)
		// has nothing smaller to fall back to, so its error ends the fallback.
		if (!kUtils.StringsEqual(_skinId, GetFallbackSkinId(_skinId), true))
			SetSkin(GetFallbackSkinId(_skinId), GetFallbackSkinSize(currentSkinSize));
	}

	public override void OnSettingClick(object[] @params)
	{ }

	public override void OnSkinChanged(object[] @params)
	{ }

	public override void OnPageHide(object[] @params)
	{
		// Queued skin changes are applied when the settings page is hidden while the control bar
		// is closed, or when the control bar itself is hidden.
		if (k.controlBar.GetState() == ControlBarState.Closed)
		{
			kPage _page = (kPage)@params[0];
			if (kUtils.StringsEqual(_page.GetId(), kConstants.PAGE_ID_SETTINGS))
				ApplyPendingSkinChanges();
		}
	}

	public override void OnControlBarHide()
	{
		ApplyPendingSkinChanges();
	}

	public override void ApplyPendingSkinChanges()
	{
		int i;
		// Entries are flagged rather than removed, so each one is applied once. When several are
		// queued, they are applied in order and the last one stays active.
		for (i = 0; i < pendingSkinChanges.Length; i++)
		{
			if (!pendingSkinChanges[i].hasBeenSet)
			{
				ChangeSkin(pendingSkinChanges[i].skinStruct, true);
				pendingSkinChanges[i].hasBeenSet = true;
			}
		}
	}

	void ChangeSkin(SkinStruct newSkin)
	{
		ChangeSkin(newSkin, false);
	}

	void ChangeSkin(SkinStruct newSkin, bool changeImmediately)
	{
		// The development skin switches at once until kGlobals.sceneStarted is set.
		if (changeImmediately || (developmentSkin && !kGlobals.sceneStarted))
		{
			if (newSkin != null && newSkin.hasLoaded)
			{
				skin = newSkin;
				skinId = newSkin.id;
				lastSkinId = skinId;

				// SetValues uses currentSkinSize, so the globals and the settings page follow the
				// size the switch was made at.
				SetValues(skin.settings);

				// While the service is initializing, the control is not told about the new skin.
				if (!k.service.InitializingInProgress())
					k.control.SetSkin(newSkin.id, SenderType.Value);

				k.events.DoSkinChanged(newSkin);
			}
			isSkinLoading = false;
		}
		else
			pendingSkinChanges = (PendingSkinChangeStruct[])RuntimeServices.AddArrays(typeof(PendingSkinChangeStruct), pendingSkinChanges, new PendingSkinChangeStruct[] { new PendingSkinChangeStruct(newSkin) });
	}

	void ResetSkins()
	{
		foreach (SkinStruct _skinStruct in skins)
			_skinStruct.Reset();
	}

	void SetValues(JsonData settings)
	{
		// For example, 150 sets kGlobals.skinSize to 1.5 and marks the setting
		// SETTING_PREFIX_SKINSIZE + "150" as the active skin-size option.
		kGlobals.skinSize = (float)currentSkinSize / 100f;

		kService.settingsPage.ResetSettingStates(kConstants.SETTING_GROUP_ID_SKINSIZE);
		kService.settingsPage.SetSettingState(kConstants.SETTING_GROUP_ID_SKINSIZE, kConstants.SETTING_PREFIX_SKINSIZE + currentSkinSize, true);
	}

	public override void OnApplicationQuit()
	{
		ResetSkins();

		skin = null;
		skinId = string.Empty;
		lastSkinId = string.Empty;
	}

	protected override void AddPendingIconLoad(LanguageStruct langStruct, string iconTextureName)
	{
		bool foundEntry = false;

		int i = 0;
		// A texture name that is already queued is not queued again, so repeated calls for one
		// flag do not pile up.
		for (i = 0; i < pendingIconLoads.Length; i++)
		{
			if (pendingIconLoads[i].iconTextureName == iconTextureName)
			{
				foundEntry = true;
				break;
			}
		}

		if (!foundEntry)
			pendingIconLoads = (PendingIconLoadStruct[])RuntimeServices.AddArrays(typeof(PendingIconLoadStruct), pendingIconLoads, new PendingIconLoadStruct[] { new PendingIconLoadStruct(langStruct, iconTextureName) });
	}

	protected override void UpdatePendingIconLoad()
	{
		if (pendingIconLoads.Length > 0)
		{
			PendingIconLoadStruct[] newPendingIconLoads = new PendingIconLoadStruct[0];

			for (int i = 0; i < pendingIconLoads.Length; i++)
			{
				// Loading waits until the active skin has an asset bundle. Entries whose icon is
				// still null are kept and retried on the next frame, and entries without a
				// language struct are dropped.
				if (skin != null && skin.assetBundle && pendingIconLoads[i].langStruct != null)
				{
					pendingIconLoads[i].langStruct.flags.icon = k.skinManager.LoadAsset(pendingIconLoads[i].iconTextureName, typeof(Texture2D)) as Texture2D;
					pendingIconLoads[i].langStruct.flags.small = pendingIconLoads[i].langStruct.flags.icon;
				}

				if (pendingIconLoads[i].langStruct != null && pendingIconLoads[i].langStruct.flags.icon == null)
					newPendingIconLoads = (PendingIconLoadStruct[])RuntimeServices.AddArrays(typeof(PendingIconLoadStruct), newPendingIconLoads, new PendingIconLoadStruct[] { pendingIconLoads[i] });
			}

			pendingIconLoads = newPendingIconLoads;
		}
	}

	public override Texture2D LoadTextureFromSkin(string _name)
	{
		// Prefixes the name with the active skin's prefix, so callers pass names without the "(id)
		// " part.
		return k.skinManager.LoadAsset(skin.prefix + _name, typeof(Texture2D)) as Texture2D;
	}

	public override object LoadAsset(AssetBundle bundle, string _name, System.Type t)
	{
		return bundle != null ? bundle.Load(_name, t) : null;
	}

	public override object LoadAsset(DownloadStruct www, string _name, System.Type t)
	{
		return www != null && www.assetBundle ? www.assetBundle.Load(_name, t) : null;
	}

	public override object LoadAsset(string _name, System.Type t)
	{
		return LoadAsset(skin, _name, t);
	}

	public override object LoadAsset(SkinStruct _skin, string _name, System.Type t)
	{
		object retVal = null;
		if (_skin != null && _skin.assetBundle)
		{
			// A name missing from the bundle falls back to Resources, and so does a skin without a
			// bundle. The Resources lookup is what serves the internally managed skins, which
			// carry no bundle.
			retVal = _skin.assetBundle.Load(_name, t);
			if (retVal == null)
				retVal = Resources.Load(_name, t);
		}
		else
			retVal = Resources.Load(_name, t);
		return retVal;
	}

	public override void UpdateLanguageIcon(string id)
	{
		// The language struct is looked up by the given id. File names use its alternate id.
		LanguageStruct langStruct = k.data.GetLanguageStruct(id);

		id = LanguageData.GetAlternateLanguageId(id);

		if (k.skinManager.developmentSkin)
		{
			// The development skin loads a separate " Small" icon from Resources. Bundle skins use
			// the same texture for both sizes.
			langStruct.flags.icon = (Texture2D)Resources.Load(kConstants.SKIN_GUI_FLAGS_ICON + "/" + k.skinManager.developmentSkinPrefix + kConstants.FLAG_PREFIX + id, typeof(Texture2D));
			langStruct.flags.small = (Texture2D)Resources.Load(kConstants.SKIN_GUI_FLAGS_ICON + "/" + k.skinManager.developmentSkinPrefix + kConstants.FLAG_PREFIX + id + " Small", typeof(Texture2D));
		}
		else if (skin != null && langStruct != null)
		{
			langStruct.flags.icon = k.skinManager.LoadAsset(skin.prefix + kConstants.FLAG_PREFIX + id, typeof(Texture2D)) as Texture2D;
			langStruct.flags.small = langStruct.flags.icon;
		}
		else
			AddPendingIconLoad(langStruct, skin.prefix + kConstants.FLAG_PREFIX + id);
	}

	public override void UpdateLanguageIcons()
	{
		for (int i = 0; i < kData.languages.Length; i++)
		{
			// After every flag is updated, the settings page and the popup menu are told to
			// refresh their icons.
			string langId = string.Empty + kData.languages[i].id;
			UpdateLanguageIcon(langId);
		}
		k.settingsPage.UpdateIcons();
		k.popupMenu.UpdateIcons();
	}

	protected override void EndInitialization()
	{
		base.EndInitialization();
	}
}
