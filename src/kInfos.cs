/*
 * Builds one InfoStruct for each key under "infos" in kData.dbinit on first initialization and
 * keeps them in a static array. UpdateTexts then fills each text from the current language's
 * dbinit. GetInfo returns the first entry whose id kUtils.StringsEqual matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

// Controls the infos management in the app.
[System.Serializable()]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/Infos")]
public class kInfos : kAsset {

	/// <summary>
	/// Static, so every kInfos instance shares one registry.
	/// </summary>
	[System.NonSerialized()] // this shouldnt show in inspector apparently...
	public static InfoStruct[] infos = new InfoStruct[0];
	
	// INITIALIZATION
	public override void Initialize() {
		base.Initialize();
		if (!initialized) {
			CreateInfosArray();
			initialized = true;
		}
	}
	
	/// <summary>
	/// Returns the first matching entry under "infos", or null; an exception while iterating is
	/// swallowed and also yields null.
	/// </summary>
	public override JsonData GetInfoData(JsonData jsonData, string id) {
		JsonData iData = null;
		if (kJson.JsonContainsKey(jsonData,"infos")) {
			try {
				foreach (KeyValuePair<string, JsonData> info in jsonData["infos"]) {
					JsonData iObject = info.Value;
					string iId = info.Key;
					if (kUtils.StringsEqual(id,iId,true)) {
						iData = iObject;
						break;
					}
				}
			} catch (System.Exception) {
			}
		}
		return iData;
	}
	
	// finds an info by its id
	public override InfoStruct GetInfo(string id) {
		InfoStruct infoStruct = null;
		foreach (InfoStruct i in infos) {
			if (kUtils.StringsEqual(id, i.id, true)) {
				infoStruct = i;
				break;
			}
		}
		return infoStruct;
	}
	
	public override void UpdateTexts() {
		foreach (InfoStruct i in infos) {
			// An id missing from the language data gets an empty text, so HasText is false.
			JsonData data = GetInfoData(kData.language.dbinit, i.id);
			if (data != null)
				i.SetText(kJson.JsonToString(data["text"]));
			else
				i.SetText(String.Empty);
		}
	}
	
	private void CreateInfosArray() {
		infos = new InfoStruct[0];
		if (kJson.JsonContainsKey(kData.dbinit,"infos")) {
			JsonData iCollection = kData.dbinit["infos"];
			if (iCollection != null) {
				foreach (KeyValuePair<string, JsonData> info in iCollection) {
					var infoStruct = new InfoStruct();
					infoStruct.JsonToObject(info.Key, info.Value);
					infos = infos.Concat(new InfoStruct[] { infoStruct }).ToArray();
				}
			}
			// Texts are filled only when "infos" exists; otherwise the registry stays empty.
			UpdateTexts();
		}
	}
}
