/*
 * Keeps a list of named skins, each holding left-to-right and right-to-left GUI skins, regular and
 * bold fonts and a settings text asset. LoadSkin is a coroutine that loads these from Resources,
 * building each path by putting the skin id into a name template. GetSkin looks skins up by id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InternalSkinStruct {
	public string skinId;
	public Font fontRegular, fontBold;
	public GUISkin skinLTR, skinRTL;
	public TextAsset settingsDataString;
}

[System.Serializable]
public class InternalSkinManager : MonoBehaviour {
	
	/// <summary>
	/// Starts empty and grows by one entry for each new id passed to LoadSkin.
	/// </summary>
	public InternalSkinStruct[] skins = {};
	
	[Space(10)]
	public string fontRegularPathNameTemplate = "(skinId) Font Regular";
	public string fontBoldPathNameTemplate = "(skinId) Font Bold";
	public string skinLTRPathNameTemplate = "(skinId) Skin LTR";
	public string skinRTLPathNameTemplate = "(skinId) Skin RTL";
	public string settingsPathNameTemplate = "(skinId) Settings";
	
	Dictionary<string, string> skinResourcePaths = new Dictionary<string, string>();
	
	/// <summary>
	/// Does nothing if the id is already present. Assets that are not found leave their fields
	/// null.
	/// </summary>
	public virtual IEnumerator LoadSkin(string skinId) {
		if(GetSkin(skinId) == null) {
			var skin = new InternalSkinStruct();
			ResourceRequest resource = null;
			
			skin.skinId = skinId;
			// The entry is appended before any loading starts, so GetSkin finds it at once. A
			// second LoadSkin call for the same id made while loading is still running returns
			// without doing anything.
			skins = new List<InternalSkinStruct>(skins) { skin }.ToArray();
			
			resource = Resources.LoadAsync(GetTemplateName(skinLTRPathNameTemplate, skinId), typeof(GUISkin));
			yield return resource;
			if(resource.isDone && resource.asset) skin.skinLTR = resource.asset as GUISkin;
			resource = Resources.LoadAsync(GetTemplateName(skinRTLPathNameTemplate, skinId), typeof(GUISkin));
			yield return resource;
			if(resource.isDone && resource.asset) skin.skinRTL = resource.asset as GUISkin;
			
			resource = Resources.LoadAsync(GetTemplateName(fontRegularPathNameTemplate, skinId), typeof(Font));
			yield return resource;
			if(resource.isDone && resource.asset) skin.fontRegular = resource.asset as Font;
			resource = Resources.LoadAsync(GetTemplateName(fontBoldPathNameTemplate, skinId), typeof(Font));
			yield return resource;
			if(resource.isDone && resource.asset) skin.fontBold = resource.asset as Font;
			
			// Unlike the other four assets, the settings asset is loaded synchronously.
			skin.settingsDataString = Resources.Load(GetTemplateName(settingsPathNameTemplate, skinId), typeof(TextAsset)) as TextAsset;
		}
	}
	
	public virtual InternalSkinStruct GetSkin(string skinId) {
		// Linear scan that returns the first entry with a matching id, or null if there is none.
		for(var i = 0; i < skins.Length; i++) if(skins[i].skinId == skinId) return skins[i];
		return null;
	}
	
	public virtual string GetTemplateName(string template, string skinId) {
		// Replaces only the word skinId and leaves the brackets in place: "(skinId) Font Regular"
		// with id "Blue" gives "(Blue) Font Regular".
		return template.Replace("skinId", skinId);
	}

}
