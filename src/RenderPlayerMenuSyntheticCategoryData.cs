/*
 * Synthetic menu category that groups projects and sub-categories under one value of
 * RenderPlayerMenuSyntheticCategoryType. Awake looks up the owning RenderPlayerMenuDataManager on
 * this object or an ancestor, and UpdateVisibility then asks that manager to refresh each
 * sub-category's projects. SetType keeps the id string and the type in step by mapping the id
 * through the static GetType table and writing the enum name back into id. Titles are stored per
 * language and resolved with a fixed fallback order. Projects form a duplicate-free list edited
 * through AddProject and RemoveProject.
 */
using UnityEngine;

[System.Serializable]
public class RenderPlayerMenuSyntheticCategoryData : RenderPlayerMenuData
{
	public string id;
	public GUITextData title;
	public GUITextLanguageData[] titles = new GUITextLanguageData[0];
	public RenderPlayerMenuSyntheticCategoryType type;
	public RenderPlayerMenuProjectData[] projects = new RenderPlayerMenuProjectData[0];
	public RenderPlayerMenuSubCategoryData[] subCategories = new RenderPlayerMenuSubCategoryData[0];
	private RenderPlayerMenuDataManager renderPlayerMenuDataManager;

	public override void Awake ()
	{
		// Skips the search if a manager is already set. The loop walks from this transform up
		// through its parents and stops at the first object carrying a
		// RenderPlayerMenuDataManager, so the nearest ancestor wins. If none is found, it ends at
		// the root with the field still null.
		if (!renderPlayerMenuDataManager) {
			for (Transform i = transform; i && !renderPlayerMenuDataManager; i = i.parent) {
				renderPlayerMenuDataManager = (RenderPlayerMenuDataManager)i.gameObject.GetComponent (typeof(RenderPlayerMenuDataManager));
			}
		}
	}
	
	//==============================================================
	public override void Start ()
	{
	}

	//==============================================================
	public override void OnVisibilityUpdate ()
	{
		
	}

	//==============================================================
	public override void UpdateVisibility ()
	{
		// Does nothing when Awake found no manager. Each sub-category is identified to the manager
		// by its main category's id plus its own id.
		if (renderPlayerMenuDataManager) {
			for (int i = 0; i < subCategories.Length; i++) {
				renderPlayerMenuDataManager.UpdateProjectVisibility (subCategories [i].mainCategory.id, subCategories [i].id);
			}
		}
	}

	//==============================================================
	public override void SetType ()
	{
		// Re-derives type from the current id, which also rewrites id into its normalised form.
		SetType (id);
	}

	//==============================================================
	public override void AddProject (RenderPlayerMenuProjectData projectData)
	{
		// Compares by reference, so adding the same object twice keeps a single copy; a new
		// project yields an array one element longer.
		bool exists = false;
		for (int i = 0; i < projects.Length; i++) {
			if (projects[i] == projectData) {
				exists = true;
				break;
			}
		}
		if(!exists){
			projects = (RenderPlayerMenuProjectData[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(RenderPlayerMenuProjectData), projects, new RenderPlayerMenuProjectData[]{projectData});
		}
	}

	//==============================================================
	public override void RemoveProject (RenderPlayerMenuProjectData projectData)
	{
		// Builds a new array of every entry that is not this reference, so all occurrences are
		// dropped; removing an absent project leaves an equal copy.
		RenderPlayerMenuProjectData[] _projects = new RenderPlayerMenuProjectData[0];
		for (int i = 0; i < projects.Length; i++) {
			if(projectData!=projects[i]){
				_projects = (RenderPlayerMenuProjectData[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(RenderPlayerMenuProjectData), _projects, new RenderPlayerMenuProjectData[]{projects[i]});
			}
		}
		projects = _projects;
	}

	//==============================================================
	public override void SetType (string _id)
	{
		// The id is overwritten with the enum name. For example, "okor" becomes "Okor", and an
		// unrecognised id becomes "None".
		this.type = GetType (_id);
		id = this.type.ToString();
	}

	//==============================================================
	public override void AddTitle (GUITextLanguageData _title)
	{
		// A title whose id is already present replaces the old entry in place; a new id is
		// appended.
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
		// Out-of-range indexes are ignored and title stays as it was.
		if (index >= 0 && index < titles.Length ){
			this.title = titles[index].label;
		}
	}

	//==============================================================
	public override void ResetText ()
	{
		SetTitle ();
	}

	//==============================================================
	public override void SetTitle ()
	{
		SetTitle (kGlobals.languageId);
	}

	//==============================================================
	public override string GetTitle (string languageId)
	{
		// Uses an exact id match only, with no fallback languages, and returns an empty string
		// when no title has that id.
		string _title = string.Empty;
		for (int i = 0; i < titles.Length; i++) {
			if (titles[i].id == languageId) {
				_title = titles[i].label.GetText();
				break;
			}
		}
		return _title;
	}

	//==============================================================
	public override void SetTitle (string langId)
	{
		int j;
		// Tries langId, then an empty id, then "en", then "hu", and copies the first matching
		// title; with no match, title keeps its previous text.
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

	//==============================================================
	public static RenderPlayerMenuSyntheticCategoryType GetType(string id)
	{
		// Matches the id exactly and case-sensitively against a fixed list of lowercase keys; any
		// other string, including null, falls through every case and yields None.
		RenderPlayerMenuSyntheticCategoryType type = RenderPlayerMenuSyntheticCategoryType.None;

		switch (id) {
		case "muveszetek":{
			type = RenderPlayerMenuSyntheticCategoryType.Muveszetek;
		}break;
		case "oskor":{
			type = RenderPlayerMenuSyntheticCategoryType.Oskor;
		}break;
		case "okor":{
			type = RenderPlayerMenuSyntheticCategoryType.Okor;
		}break;
		case "kozepkor":{
			type = RenderPlayerMenuSyntheticCategoryType.Kozepkor;
		}break;
		case "ujkor":{
			type = RenderPlayerMenuSyntheticCategoryType.Ujkor;
		}break;
		case "modernkor":{
			type = RenderPlayerMenuSyntheticCategoryType.Modernkor;
		}break;
		case "technika":{
			type = RenderPlayerMenuSyntheticCategoryType.Technika;
		}break;
		case "kozlekedes":{
			type = RenderPlayerMenuSyntheticCategoryType.Kozlekedes;
		}break;
		case "gazdasag":{
			type = RenderPlayerMenuSyntheticCategoryType.Gazdasag;
		}break;
		case "foldrajz":{
			type = RenderPlayerMenuSyntheticCategoryType.Foldrajz;
		}break;
		case "termeszetismeret":{
			type = RenderPlayerMenuSyntheticCategoryType.Termeszetismeret;
		}break;
		case "elovilag":{
			type = RenderPlayerMenuSyntheticCategoryType.Elovilag;
		}break;
		case "ember":{
			type = RenderPlayerMenuSyntheticCategoryType.Ember;
		}break;
		case "kemiaszerves":{
			type = RenderPlayerMenuSyntheticCategoryType.KemiaSzerves;
		}break;
		case "kemiaszervetlen":{
			type = RenderPlayerMenuSyntheticCategoryType.KemiaSzervetlen;
		}break;
		case "kemiaaltalanos":{
			type = RenderPlayerMenuSyntheticCategoryType.KemiaAltalanos;
		}break;
		case "fizika":{
			type = RenderPlayerMenuSyntheticCategoryType.Fizika;
		}break;
		case "matematika":{
			type = RenderPlayerMenuSyntheticCategoryType.Matematika;
		}break;
		case "zene":{
			type = RenderPlayerMenuSyntheticCategoryType.Zene;
		}break;
		}

		return type;
	}
}
