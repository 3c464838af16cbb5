/*
 * Holds one entry of the exercise export service menu, filled from a JSON object keyed by its id.
 * JsonToObject reads order and visible, maps the id to an ExerciseExportType by comparing it
 * against seven constants, and then loads active and inactive icons from the current skin. A
 * missing JSON key logs an error, and a failed icon load is silently ignored.
 */
using System;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;

/*
* Window Exercise Export Item
* Helper class that represents an object from the service menu
*/
[Serializable]
public class WindowExerciseExportItem
{
	#region Constructors

	//Constructor
	public WindowExerciseExportItem()
	{
		id = string.Empty;
		text = string.Empty;
		rawText = string.Empty;
		// order stays 0, and state and visible stay false until JsonToObject sets them.
		type = ExerciseExportType.None;
	}

	#endregion

	#region Variables

	//Public vars
	public string id;
	public string text;
	public string rawText;
	public int order;
	public bool state;
	public bool visible;
	public ExerciseExportType type;
	public Texture2D iconActive;
	public Texture2D iconInactive;

	public Rect rect;

	#endregion

	//Json to object
	public virtual void JsonToObject(string _id, JsonData jsonData)
	{
		if (jsonData != null)
		{
			// Fields assigned before a failing key keep their new values; a missing "visible"
			// leaves id and order set but type and icons unchanged.
			try {
				id = _id;
				order = kJson.JsonToInt(jsonData["order"]);
				visible = kJson.JsonToBoolean(jsonData["visible"]);

				// An id matching none of the constants gives None, but its icons are still loaded.
				if (id == kConstants.EE_ID_1)
					type = ExerciseExportType.Choice;
				else if (id == kConstants.EE_ID_2)
					type = ExerciseExportType.Place;
				else if (id == kConstants.EE_ID_3)
					type = ExerciseExportType.YesNo;
				else if (id == kConstants.EE_ID_4)
					type = ExerciseExportType.Complete;
				else if (id == kConstants.EE_ID_5)
					type = ExerciseExportType.Pair;
				else if (id == kConstants.EE_ID_6)
					type = ExerciseExportType.Related;
				else if (id == kConstants.EE_ID_7)
					type = ExerciseExportType.Quiz;
				else
					type = ExerciseExportType.None;

				// Load icon
				LoadIcon();
			} catch (Exception) {
				RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE);
			}
		}
	}

	//Loads export icons
	public virtual void LoadIcon()
	{
		try {
			SkinStruct currentSkin = kSkinManager.skin;
			// The asset name joins the skin prefix, the export image prefix, a space, the id and "
			// Active"; the as cast yields null for a non-texture asset.
			iconActive = k.skinManager.LoadAsset(currentSkin.prefix + kConstants.EE_IMAGE_PREFIX + " " + id + " Active", typeof(Texture2D)) as Texture2D;
			iconInactive = k.skinManager.LoadAsset(currentSkin.prefix + kConstants.EE_IMAGE_PREFIX + " " + id + " Inactive", typeof(Texture2D)) as Texture2D;
		} catch (Exception) {

		}		
	}
}
