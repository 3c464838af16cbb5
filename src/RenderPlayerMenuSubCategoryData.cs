/*
 * Menu sub-category component that keeps a list of per-language titles and resolves the displayed
 * title from it. Awake caches a scene-wide RenderPlayerMenuDataManager, which UpdateVisibility
 * relies on later, so Awake must run first. AddTitle merges titles by language id. The SetTitle
 * overloads pick one entry and copy it into title, and ResetText re-runs that choice for the
 * current global language.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerMenuSubCategoryData : RenderPlayerMenuData
{
	public string id;
	public bool visible;
	public GUITextData title;
	public GUITextLanguageData[] titles = new GUITextLanguageData[0];
	public RenderPlayerMenuMainCategoryData mainCategory;
	public RenderPlayerMenuProjectData[] projects = new RenderPlayerMenuProjectData[0];
	public bool updateVisibility;
	private RenderPlayerMenuDataManager renderPlayerMenuDataManager;

	//==============================================================
	public override void Awake ()
	{
		base.Awake ();
		// Searches the whole scene, not just this object's parents, and UpdateVisibility needs
		// this lookup to have found a manager.
		renderPlayerMenuDataManager = (RenderPlayerMenuDataManager)FindObjectOfType(typeof(RenderPlayerMenuDataManager));
	}

	//==============================================================
	public override void Start ()
	{
		base.Start ();
	}

	//==============================================================
	public override void UpdateVisibility ()
	{
		// The manager identifies this sub-category by its main category's id plus its own id, so
		// mainCategory must be set.
		renderPlayerMenuDataManager.UpdateProjectVisibility (mainCategory.id,id);
	}

	//==============================================================
	public override void ResetText ()
	{
		SetTitle ();
	}

	//==============================================================
	public override void AddTitle (GUITextLanguageData _title)
	{
		// An entry with the same id is replaced in place; otherwise the title is appended, so ids
		// stay unique in the array.
		for (int i = 0; i < titles.Length; i++) {
			if (titles[i].id == _title.id) {
				titles[i] = _title;
				return;
			}
		}
		titles = (GUITextLanguageData[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(GUITextLanguageData), titles, new GUITextLanguageData[]{_title});
	}

	//==============================================================
	public override void SetTitle (int index)
	{
		if (index >= 0 && index < titles.Length ){
			title = titles[index].label;
		}
	}

	//==============================================================
	public override void SetTitle ()
	{
		SetTitle (kGlobals.languageId);
	}

	//==============================================================
	public override void SetTitle (string langId)
	{
		int j;
		// The fallback order is the requested id, then an empty id, then "en", then "hu". The
		// first language in this order that has any matching title wins, and if none match, title
		// is left unchanged.
		string[] defaultlanguages = new string[]{ langId, "", "en", "hu" };

		for (int i = 0; i < defaultlanguages.Length; i++){
			for (j = 0; j < titles.Length; j++) {
				if (kUtils.StringsEqual(titles[j].id, defaultlanguages[i])) {
					title.Set (titles[j].label);
					title.GetText ();
					return;
				}
			}
		}
	}
}
