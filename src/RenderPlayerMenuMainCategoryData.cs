/*
 * Holds one main menu category: its id, visibility flags, a title picked from per-language
 * entries, and its sub-categories. Awake finds the scene's RenderPlayerMenuDataManager once, and
 * UpdateVisibility passes this category's id to it, so Awake must have run first.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class RenderPlayerMenuMainCategoryData : RenderPlayerMenuData {
	public string id;
	public bool visible;
	public GUITextData title;
	public GUITextLanguageData[] titles;
	public RenderPlayerMenuSubCategoryData[] subCategories;
	public bool updateVisibility;

	private RenderPlayerMenuDataManager renderPlayerMenuDataManager;

	public RenderPlayerMenuMainCategoryData () {
		titles = new GUITextLanguageData[0];
		subCategories = new RenderPlayerMenuSubCategoryData[0];
		
	}

	public override void Awake() {
		base.Awake();
		// The manager is cached once here, and UpdateVisibility uses this reference without
		// looking it up again.
		renderPlayerMenuDataManager = (RenderPlayerMenuDataManager) FindObjectOfType(typeof(RenderPlayerMenuDataManager));
	}

	public override void Start() {
		base.Start();
	}

	public override void UpdateVisibility() {
		renderPlayerMenuDataManager.UpdateSubCategoryVisibility(id);
	}

	public override void ResetText() {
		SetTitle();
	}

	public override void AddTitle(GUITextLanguageData _title) {	

		// Entries are keyed by id. A matching entry is overwritten in place; otherwise a new array
		// one element longer is built with the entry appended.
		for(var i = 0; i < titles.Length; i++) {
			if(titles[i].id == _title.id) {
				titles[i] = _title;
				return;
			}
		}
		titles = titles.Concat(new GUITextLanguageData[] { _title }).ToArray();
	}

	public override void SetTitle(int index) {
		// An out-of-range index is ignored. A valid one swaps the title reference for the entry's
		// label, whereas SetTitle(string) calls title.Set on the existing object.
		if(index >= 0 && index < titles.Length) title = titles[index].label;
	}

	public override void SetTitle() {
		SetTitle(kGlobals.languageId);
	}

	/// <summary>
	/// An exact langId match wins, then "", "en" and "hu" in that order. With no match, title
	/// stays unchanged.
	/// </summary>
	public override void SetTitle(string langId) {
		string[] allowedLangIds = new string[] { langId, "", "en", "hu" };
		for(var i=0; i < allowedLangIds.Length; i++) {
			for(var j=0; j < titles.Length; j++) {
				if(kUtils.StringsEqual(titles[j].id, allowedLangIds[i])) {
					title.Set(titles[j].label);
					title.GetText();
					return;
				}
			}
		}
	}
}
