/*
 * Holds the links read from kData.dbinit under the "links" key, grouped by translation id, and
 * opens them. Initialize loads them; the OpenLink overloads find every entry whose id matches and
 * pass its first link to DoOpenLink, which either shows the related-scene dialog or opens a web
 * page. LinkStruct fills itself from one JSON object and maps type names to LinkType.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/System/Links")]
public class kLinks : kAsset {

	public LinkTextStruct[] linkTexts = new LinkTextStruct[] {};
	
	public override void Initialize() {
		base.Initialize();
		LoadLinks();
		EndInitialization();
	}

	/// <summary>
	/// Expects "links" to be an object whose keys are translation ids and whose values are arrays
	/// of link objects; e.g. a key "intro" with two objects yields one LinkTextStruct with
	/// translationId "intro" and two LinkStructs. Entries are appended to linkTexts rather than
	/// replacing earlier ones.
	/// </summary>
	public override void LoadLinks() {
        if (kJson.JsonContainsKey(kData.dbinit, "links")) {
			foreach (System.Collections.Generic.KeyValuePair<string, LitJson.JsonData> line in kData.dbinit["links"]) {
				LinkTextStruct linkText  = new LinkTextStruct();
				linkText.translationId = line.Key;
				for (int i = 0; i < line.Value.Count; i++) {
					LinkStruct link = new LinkStruct();
					link.JsonToObject(line.Value[i]);
					System.Array.Resize(ref linkText.links, linkText.links.Length + 1);
					linkText.links[linkText.links.Length - 1] = link;
				}
				System.Array.Resize(ref linkTexts, linkTexts.Length + 1);
				linkTexts[linkTexts.Length - 1] = linkText;
			}
		}
	}

	public override bool HasLink(string _translationId)	{
		for (var i = 0; i < linkTexts.Length; i++)
			if (kUtils.StringsEqual(_translationId, linkTexts[i].translationId))
				return true;
		return false;
	}

	/// <summary>
	/// Only links[0] of each matching entry opens; if several entries share the id, each opens its
	/// first link.
	/// </summary>
	public override void OpenLink(string _translationId) {
		for (var i = 0; i < linkTexts.Length; i++)
			if (kUtils.StringsEqual(_translationId, linkTexts[i].translationId))
				DoOpenLink(linkTexts[i].links[0]);
	}

	/// <summary>
	/// Matches on the button's id in place of a translation id.
	/// </summary>
	public override void OpenLink(ControlButtonStruct _button) {
		for (var i = 0; i < linkTexts.Length; i++)
			if (kUtils.StringsEqual(_button.id, linkTexts[i].translationId))
				DoOpenLink(linkTexts[i].links[0]);
	}

	/// <summary>
	/// _params[0] must be a string or null; any other type makes the cast throw.
	/// </summary>
	public override void OpenLink(object[] _params) {
		string _translationId = (string)_params[0];
		for (var i = 0; i < linkTexts.Length; i++)
			if (kUtils.StringsEqual(_translationId, linkTexts[i].translationId))
				DoOpenLink(linkTexts[i].links[0]);
	}

	/// <summary>
	/// A scene link asks for confirmation through the related-scene dialog. A web link opens only
	/// when its url is non-empty and kGlobals.telrilia is off. Other link types do nothing.
	/// </summary>
	public override void DoOpenLink(LinkStruct _link) {
		switch (_link.type)	{
			case LinkType.Scene3D:
			  RelatedStruct related = new RelatedStruct();
				related.id = _link.id;
				related.category = _link.category;
			  k.windowDialogManager.ShowOpenRelatedDialog(related, _link.startButton);
			  break;
			case LinkType.WebPage:
				if (!(kUtils.StringEmpty(_link.url)) && !(kGlobals.telrilia)) {
					Application.OpenURL(_link.url);
				}
			  break;
			default:
			  break;
		}
	}

	// trancslationId-t keres sceneId alapján
	public override string GetLinkIdBySceneId(string _sceneId) {
		// Scans every link of every entry regardless of type; the last match wins, and
		// string.Empty means no link has that id.
		string result = string.Empty;
		for (var i = 0; i < linkTexts.Length; i++)
			for (var j = 0; j < linkTexts[i].links.Length; j++)
				if (kUtils.StringsEqual(_sceneId, linkTexts[i].links[j].id))
					result = linkTexts[i].translationId;
		return result;
	}

	/*
	 * Properties
	 */

	public override bool GetVisible() {
		return kGlobals.linksVisible;
	}

	public override void Main() {}

}

[System.Serializable]
public class LinkTextStruct {
	public string translationId = string.Empty;
	public LinkStruct[] links = new LinkStruct[] {};
}

[System.Serializable]
public class LinkStruct {
	public string id = string.Empty;
	public LinkType type = LinkType.Scene3D;
	public string category = string.Empty;
	public string startButton = string.Empty;
	public string url = string.Empty;

	/// <summary>
	/// Only keys present in jsonData overwrite the defaults; if a conversion throws, the error is
	/// logged and fields set before it keep their new values.
	/// </summary>
	public virtual void JsonToObject(LitJson.JsonData jsonData) {
		if (jsonData != null) {
			try{
				// id
				if (kJson.JsonContainsKey(jsonData, "id"))
					id = kJson.JsonToString(jsonData["id"]);

				// type
				if (kJson.JsonContainsKey(jsonData, "type"))
					type = LinkTypeToEnum(kJson.JsonToString(jsonData["type"]));

				// category
				if (kJson.JsonContainsKey(jsonData, "category"))
					category = kJson.JsonToString(jsonData["category"]);

				// startButton
				if (kJson.JsonContainsKey(jsonData, "startButton"))
					startButton = kJson.JsonToString(jsonData["startButton"]);

				// url
				if (kJson.JsonContainsKey(jsonData, "url"))
					url = kJson.JsonToString(jsonData["url"]);

			}
			catch (System.Exception) {
				RenderSharp.Debug.LogError("A linkek betöltése nem sikerült.");
			}
		}
	}

	/// <summary>
	/// The comparison is exact and case-sensitive; an empty, unknown or differently cased name such
	/// as "webpage" gives Scene3D.
	/// </summary>
	public virtual LinkType LinkTypeToEnum(string typeName) {
		LinkType result = LinkType.Scene3D;
		if (!(kUtils.StringEmpty(typeName))) {
			switch (typeName) {
				case "Scene3D":
					result = LinkType.Scene3D;
					break;
				case "WebPage":
					result = LinkType.WebPage;
					break;
				default:
					break;
			}
		}
		return result;
	}
}
