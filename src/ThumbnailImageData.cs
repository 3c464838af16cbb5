/*
 * Keeps a growable array of thumbnail textures and finds one by id. A texture's id is its name
 * with every "THUMBNAIL_PREFIX + space" removed, compared using kUtils.StringsEqual. The first
 * match wins, and null means none matched.
 */
using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ThumbnailImageData : MonoBehaviour {
	public Texture2D[] thumbnails = new Texture2D[0];

	public void AddThumbnail(Texture2D _thumbnail) {
		Texture2D[] result = new Texture2D[thumbnails.Length + 1];
		thumbnails.CopyTo(result, 0);
		result[thumbnails.Length] = _thumbnail;
		thumbnails = result;
	}

	public Texture2D GetThumbnailById(string _id) {
		for (int i = 0; i<thumbnails.Length; i++) {
			if (kUtils.StringsEqual(thumbnails[i].name.Replace(kConstants.THUMBNAIL_PREFIX+" ", String.Empty), _id)) {
				return thumbnails[i];
			}
		}
		return null;
	}

	public void Main() {

	}
}
