/*
 * Holds the loader's UI references and chooses its category icon. SetupLogo resolves the category
 * from menu logo JSON and serializedData, then takes the matching sprite from logoData. The JSON
 * comes from a download or, failing that, from an internal text file. In edit mode, ticking
 * setupLogo runs SetupLogo once. Destroying the loader turns every screen autorotation back on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;

using RenderSharp;

/// <summary>
/// Links a sprite to the synthetic category type it illustrates.
/// </summary>
[Serializable]
public class RenderPlayerLoadingProgressLogoData
{
	public Sprite sprite;
	public RenderPlayerMenuSyntheticCategoryType categoryType;
}

[Serializable]
[ExecuteInEditMode]
public class RenderPlayerLoadingProgressData : MonoBehaviour
{
	public Canvas canvas;
	public Image progressBarImage;
	
	public Image categoryIconImage;
	
	public kCameraControl cameraControl;
	
	public string mainCategoryId;
	public string subCategoryId;
	public string projectId;
	public bool setupLogo;
	/// <summary>
	/// Searched in order; the first accepted entry wins.
	/// </summary>
	public RenderPlayerLoadingProgressLogoData[] logoData = new RenderPlayerLoadingProgressLogoData[0];
	
	public SerializableRenderPlayerMenuProjectLogoData serializedData;
	/// <summary>
	/// Cached JSON; while it is non-null, LoadMenuLogoData skips the download.
	/// </summary>
	public JsonData menuLogoData;
	public SerializableRenderPlayerMenuCategoryLogoDataStruct menuCategoryLogoData;
	
	public virtual void Awake()
	{
	}
	
	public virtual void OnDestroy()
	{
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
	}
	
	public virtual void Update()
	{
		// ExecuteInEditMode makes Update run in the editor too; at play time it returns at once.
		if(Application.isPlaying)
			return; 

		if(setupLogo){
			SetupLogo(mainCategoryId, subCategoryId, projectId);
			setupLogo = false;
		}
	}
	
	public virtual void SetupLogo(object[] _params)
	{
		// Fewer than three entries are logged and ignored; entries after the third are unused.
		if(_params.Length >= 3) {
			mainCategoryId 	= (string)_params[0];
			subCategoryId 	= (string)_params[1];
			projectId 		= (string)_params[2];

			SetupLogo(mainCategoryId, subCategoryId, projectId);
		}
		else
			RenderSharp.Debug.Log("params.Length < 3");
	}
	
	public virtual void SetupLogo(string _mainCategoryId, string _subCategoryId, string _projectId)
	{
		mainCategoryId 	= _mainCategoryId;
		subCategoryId 	= _subCategoryId;
		projectId 		= _projectId;
		
		// The coroutine runs up to its first yield and returns, so the lookup below uses the
		// menuLogoData held now; a downloaded copy replaces it later.
		StartCoroutine(LoadMenuLogoData());
		SetCategoryTypeFromMenuLogoData(projectId);

		// The JSON entry's ids replace the passed ones only when neither equals string.Empty.
		if(menuCategoryLogoData != null && menuCategoryLogoData.mainCategoryId != string.Empty && menuCategoryLogoData.subCategoryId != string.Empty) {
			mainCategoryId 	= menuCategoryLogoData.mainCategoryId;
			subCategoryId 	= menuCategoryLogoData.subCategoryId;
		}
		
		if(serializedData){
			RenderPlayerMenuSyntheticCategoryType type = serializedData.GetCategoryType(mainCategoryId, subCategoryId, projectId);
			// A JSON category type other than None overrides the one from serializedData.
			if(menuCategoryLogoData != null && menuCategoryLogoData.categoryType != RenderPlayerMenuSyntheticCategoryType.None) 
				type = menuCategoryLogoData.categoryType;
				
			for(int i = 0; i < logoData.Length; i++) {
				if(logoData[i].categoryType == type) {
					// Custom entries also need a sprite named after projectId; other types match
					// on type alone. The loop stops at the first accepted entry even without a
					// sprite, leaving the icon unchanged.
					if(type != RenderPlayerMenuSyntheticCategoryType.Custom || (type == RenderPlayerMenuSyntheticCategoryType.Custom && logoData[i].sprite != null && logoData[i].sprite.name == projectId)) {
						if(logoData[i].sprite) 
							categoryIconImage.sprite = logoData[i].sprite;
							
						break;
					}
				}
			}
		}
	}
	
	public virtual IEnumerator LoadMenuLogoData()
	{	
		if(menuLogoData == null) {
			var url = RenderPlayer.renderPlayer.GetBundlePath() + "/" + kConstants.DIRECTORY_SERVICE + "/" + kConstants.DIRECTORY_SERVICE_JS + "/" + kConstants.FILENAME_MENU_LOGO_DATA;
			var www = RenderPlayer.downloadManager.CreateDownload(url);
			yield return StartCoroutine(www.WaitForDownload());
			
			// On error the result is only logged, and menuLogoData stays as it was.
			if(string.IsNullOrEmpty(www.error))
			{
				ParseMenuLogoData(www.text);
			}
			else {
				UnityEngine.Debug.LogError("Menu Logo Data loading error!", this);
			}
		}	
		
		yield break;
	}
	
	public virtual void ParseMenuLogoData(string menuLogoString)
	{
		// The old data is cleared first; if parsing throws, the exception is swallowed and the
		// cleared object remains.
		if(menuLogoData != null)
			menuLogoData.Clear();
		
		if(!kUtils.StringEmpty(menuLogoString)) {
			try {
				menuLogoData = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(menuLogoString));
			}
			catch(Exception){}
		}
	}
	
	public virtual void SetCategoryTypeFromMenuLogoData(string _bundleId)
	{
		// A fresh struct each call keeps values from an earlier bundle from leaking.
		menuCategoryLogoData = new SerializableRenderPlayerMenuCategoryLogoDataStruct();
		
		if(menuLogoData == null){
			// Fallback: an internal text whose name equals the logo data file name without ".txt";
			// the last match wins.
			for(int i = 0; i < RenderPlayer.renderPlayer.internalDataService.internalFiles.texts.Length; i++){
				if(kUtils.StringsEqual(RenderPlayer.renderPlayer.internalDataService.internalFiles.texts[i].name, kConstants.FILENAME_MENU_LOGO_DATA.Replace(".txt", string.Empty)))
					menuLogoData = JsonMapper.ToObject<JsonData>(RenderPlayer.renderPlayer.internalDataService.internalFiles.texts[i].text);
			}
		}
		
		// Fields sit under the bundle id as "id/categoryType", "id/category" and "id/subcategory";
		// each one is read only if present.
		if(kJson.JsonContainsKey(menuLogoData, _bundleId)) {
			if(kJson.JsonContainsKey(menuLogoData, _bundleId + "/categoryType")) {
				var type = kJson.JsonToString(kJson.JsonGetData(menuLogoData, _bundleId + "/categoryType"));
				menuCategoryLogoData.categoryType = RenderPlayerMenuSyntheticCategoryData.GetType(type);
			}

			if(kJson.JsonContainsKey(menuLogoData, _bundleId + "/category"))
				menuCategoryLogoData.mainCategoryId = kJson.JsonToString(kJson.JsonGetData(menuLogoData, _bundleId + "/category"));
			
			if(kJson.JsonContainsKey(menuLogoData, _bundleId + "/subcategory"))
				menuCategoryLogoData.subCategoryId = kJson.JsonToString(kJson.JsonGetData(menuLogoData, _bundleId + "/subcategory"));			
		}
	}
}
