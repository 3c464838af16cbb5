/*
 * Describes one related item for display: its text, links, image texture and layout rects, filled
 * from JSON by JsonToObject. After reading the fields, JsonToObject makes the image address
 * absolute. For right-to-left data, with a current skin and a non-empty title, it then rewraps the
 * title and raw description to the related page width.
 */
using UnityEngine;

[System.Serializable]
public class RelatedStruct {
	public string id, category, title, description, rawDescription, url, imageUrl;
	public Texture2D image;
	public Rect rect, descriptionRect;
	public bool descriptionUpdated;
	public RelatedType type;
	/// <summary>
	/// Stays 3 when the data has no weight field; GetWeight returns it.
	/// </summary>
	private int weight;
	
	public RelatedStruct() {
		id = string.Empty;
		type = RelatedType.Scene;
		category = string.Empty;
		title = string.Empty;
		description = string.Empty;
		rawDescription = string.Empty;
		url = string.Empty;
		imageUrl = string.Empty;
		rect = kConstants.NULLRECT;
		descriptionRect = kConstants.NULLRECT;
		descriptionUpdated = true;
		weight = 3;
	}

	public virtual int GetWeight() {
		return weight;
	}

	/// <summary>
	/// Fills the entry from one item of the related data: the key is its id; title, category,
	/// description, url, image and weight are read from the fields of those names when present. A
	/// relative image address follows settings/relatedImgAddress (service, then dbinit), itself
	/// after the base url when relative.
	/// </summary>
	public virtual void JsonToObject(string key, LitJson.JsonData data, RelatedType _type) {
		id = key;
		type = _type;
		if (kJson.JsonContainsKey(data, "title")) title = kJson.JsonToString(data["title"]);
		if (kJson.JsonContainsKey(data, "category")) category = kJson.JsonToString(data["category"]);
		if (kJson.JsonContainsKey(data, "description")) rawDescription = kJson.JsonToString(data["description"]);
		if (kJson.JsonContainsKey(data, "url")) url = kJson.JsonToString(data["url"]);
		if (kJson.JsonContainsKey(data, "weight")) weight = kJson.JsonToInt(data["weight"]);
		if (kJson.JsonContainsKey(data, "image")) imageUrl = kJson.JsonToString(data["image"]);
		// Only a non-empty address without a protocol gets a prefix; absolute addresses are kept
		// as read.
		if (!kUtils.StringEmpty(imageUrl) && !kUtils.HasProtocol(imageUrl)) {
			string imgAddress = string.Empty;
			if (kJson.JsonContainsKey(kData.service, "settings/relatedImgAddress"))
				imgAddress = kJson.JsonToString(kData.service["settings"]["relatedImgAddress"]);
			else if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedImgAddress"))
				imgAddress = kJson.JsonToString(kData.dbinit["settings"]["relatedImgAddress"]);
			if (!kUtils.HasProtocol(imgAddress)) imgAddress = k.dataSource.GetBaseUrl() + imgAddress;
			// The slashes are trimmed so that exactly one joins the parts, e.g. "img/" and
			// "/a.png" give "img/a.png".
			imageUrl = imgAddress.TrimEnd('/') + "/" + imageUrl.TrimStart('/');
		}
		// Runs after all text is read, so the converted title and raw description are the final
		// values.
		ConvertRightToLeft();
	}

	public virtual void ResetRect() {
		rect = kConstants.NULLRECT;
	}

	private void ConvertRightToLeft() {
		GUISkin skin = k.skinManager.GetCurrentGUISkin();

		if ((skin) && k.data.IsRightToLeft() && (!kUtils.StringEmpty(title))) {
			GUIStyle relatedImageStyle = skin.GetStyle("Related Image");
			GUIStyle relatedLabelStyle = skin.GetStyle("Related Label");

			// The usable width is the content width minus the label margins, then minus the image
			// margins and fixed width, e.g. 400 - 10 - (10 + 64) = 316.
			int maxWidth = k.relatedPage.GetContentMaxWidth();
			maxWidth -= (int)(relatedLabelStyle.margin.left + relatedLabelStyle.margin.right);
			maxWidth = (int)(maxWidth - (relatedImageStyle.margin.left + relatedImageStyle.margin.right + relatedImageStyle.fixedWidth));

			title = kConverter.TextToRTL(title, maxWidth, relatedLabelStyle);
			rawDescription = kConverter.TextToRTL(rawDescription, maxWidth, relatedLabelStyle);
		}
	}
}
