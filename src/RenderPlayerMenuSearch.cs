/*
 * Keeps a project search for a menu. During play, a change of keyword, or the search flag at any
 * time, runs three lookups (title, keyword, category) against the search-data component for the
 * current language. The found projects are merged into searchResults without duplicates, grouped
 * by priority from 5 down to 0. At Start, a child search-data component is created for each
 * language the data manager lists that has none yet. The data manager, found in Awake or set from
 * outside, supplies project lookup and serialization.
 */
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using System;

[System.Serializable]
[UnityEngine.ExecuteInEditMode()]
public class RenderPlayerMenuSearch : MonoBehaviour
{
	public string languageId = "hu";
	public string keyword;
	public bool search;
	public int minimumKeywordLength = 2;
	public int maximumExpandedProjectCount = 12;
	public string[] excludedProjectIds = new string[] {};
	public RenderPlayerMenuProjectData[] searchResults = new RenderPlayerMenuProjectData[] {};
	public RenderPlayerMenuSearchData[] languageData = new RenderPlayerMenuSearchData[] {};
	public RenderPlayerMenuSearchData serializeSearchData;
	protected string lastKeyword;
	protected RenderPlayerMenuDataManager renderPlayerMenuDataManager;
	protected RenderPlayerMenuSearchData currentSearchData;
	protected GameObject queuedSyntheticCategory;
	protected RenderPlayerMenuProjectData[] tempSearchResults = new RenderPlayerMenuProjectData[] {};
	
	// Sets the reference for the data manager instead of using Find every time
	public virtual void SetRenderPlayerMenuDataManager (RenderPlayerMenuDataManager _renderPlayerMenuDataManager)
	{
		renderPlayerMenuDataManager = _renderPlayerMenuDataManager;
	}
	public virtual void Awake () {
		// Seeding lastKeyword with a serialized keyword keeps the first Update from searching for
		// it.
		if (Application.isPlaying) lastKeyword = keyword;
		if (!renderPlayerMenuDataManager) GetRenderPlayerMenuDataManager();
	}
	public virtual void GetRenderPlayerMenuDataManager () {
		renderPlayerMenuDataManager = (RenderPlayerMenuDataManager) FindObjectOfType(typeof(RenderPlayerMenuDataManager));
	}
	public virtual void Start () {
		UpdateLanguageData();
	}
	
	public virtual void Update () {
		if (Application.isPlaying) {
			// A changed non-empty keyword reruns all three searches, while clearing it just
			// empties the results.
			if (lastKeyword != keyword) {
				if (keyword != string.Empty) Search (keyword);
				else searchResults = new RenderPlayerMenuProjectData[] {};
				lastKeyword = keyword;
			}
		}
		// The search flag is a one-shot trigger that works in edit mode too, since Update runs
		// there and only the keyword check is limited to play.
		if (search) { Search(); search = false; }
		// Serialize
		if (serializeSearchData) {
			// The component is handed over once and the field is then cleared, so it is serialized
			// a single time.
			renderPlayerMenuDataManager.DoSerializeObject(serializeSearchData);
			serializeSearchData = null;
		}
	}
	public virtual void Search () {
		Search (keyword);
	}
	public virtual void Search (string keyword) {
		// Prepare results first
		searchResults = new RenderPlayerMenuProjectData[] {};
		Search (keyword, RenderPlayerMenuSearchType.Title);
		Search (keyword,  RenderPlayerMenuSearchType.Keyword);
		Search (keyword,  RenderPlayerMenuSearchType.Category);
	}
	
	public virtual void Search (string keyword, RenderPlayerMenuSearchType searchType) {
		var i2 = default(int);
		var i3 = default(int);
		tempSearchResults = new RenderPlayerMenuProjectData[] {};
		// With no search data for the language, nothing is found, but the broadcast and the merge
		// below still run.
		currentSearchData = GetSearchData(languageId);
		if (currentSearchData) {
			keyword = keyword.ToLower();
			currentSearchData.CreateSearchData(false);
			string[] findProjectIdResult = currentSearchData.FindProjectId(keyword, searchType);
			if (findProjectIdResult.Length > 0) {
				for (i2=0; i2 < findProjectIdResult.Length; i2++) {
					RenderPlayerMenuProjectData projectData = renderPlayerMenuDataManager.GetProject(findProjectIdResult[i2]);
					// An id is skipped when it is null or empty, when the manager returns no
					// project for it, or when it is in excludedProjectIds.
					if (findProjectIdResult[i2] != null && findProjectIdResult[i2] != string.Empty && projectData != null && !IsStringInArray(projectData.id, excludedProjectIds)) tempSearchResults = (RenderPlayerMenuProjectData[]) RuntimeServices.AddArrays(typeof(RenderPlayerMenuProjectData), tempSearchResults, new RenderPlayerMenuProjectData[] {projectData});
				}
			}
		}
		if (Application.isPlaying && renderPlayerMenuDataManager != null) renderPlayerMenuDataManager.gameObject.BroadcastMessage("OnVisibilityUpdate", SendMessageOptions.DontRequireReceiver);
		// Sort results
		for (i3=5; i3 >= 0; i3--) {
			for (i2=0; i2 < tempSearchResults.Length; i2++) {				
				if (tempSearchResults[i2].priority == i3 && !IsProjectDataInArray(tempSearchResults[i2], searchResults)) searchResults = (RenderPlayerMenuProjectData[]) RuntimeServices.AddArrays(typeof(RenderPlayerMenuProjectData), searchResults, new RenderPlayerMenuProjectData[] {tempSearchResults[i2]});
			}
		}
	}

	public virtual void UpdateSyntheticCategoryVisibility (GameObject syntheticCategory) {
		// Only the latest category is kept, and it stays queued, so every later visibility
		// broadcast messages it again.
		queuedSyntheticCategory = syntheticCategory;
	}
	
	public virtual void OnVisibilityUpdate () {
		// Update gameobject list containing visible projects inside a synthetic category
		SyntheticCategoryVisibilityUpdate();
	}
	
	public virtual void SyntheticCategoryVisibilityUpdate () {
		// Update gameobject list containing visible projects inside a synthetic category
		if (queuedSyntheticCategory) queuedSyntheticCategory.SendMessage("UpdateProjectVisibility", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual bool IsProjectDataInArray (RenderPlayerMenuProjectData projectData, RenderPlayerMenuProjectData[] array) {
		var i4 = default(int);
		// Projects are matched by id, not by reference.
		for (i4 = 0; i4 < array.Length; i4++) if (projectData.id == array[i4].id) return true;
		return false;
	}
	
	public virtual bool IsStringInArray (string id, string[] array) {
		var i5 = default(int);
		for (i5 = 0; i5 < array.Length; i5++) if (id == array[i5]) return true;
		return false;
	}
	
	public virtual void UpdateLanguageData () {
		var i6 = default(int);
		if (renderPlayerMenuDataManager) {
			for (i6 = 0; i6 < renderPlayerMenuDataManager.source.languages.Length; i6++) {
				// Only languages without existing search data get a new child, so repeated calls
				// add no duplicates.
				if (!GetSearchData(renderPlayerMenuDataManager.source.languages[i6])) CreateLanguageData(renderPlayerMenuDataManager.source.languages[i6]);
			}
		}
	}
	
	public virtual void CreateLanguageData (string _languageId) {
		GameObject tempGameObject = new GameObject(RuntimeServices.op_Addition("searchData_", _languageId));
		tempGameObject.transform.parent = transform;
		RenderPlayerMenuSearchData tempObject = (RenderPlayerMenuSearchData) tempGameObject.AddComponent(typeof(RenderPlayerMenuSearchData));
		tempObject.languageId = _languageId;
		languageData = (RenderPlayerMenuSearchData[]) RuntimeServices.AddArrays(typeof(RenderPlayerMenuSearchData), languageData, new RenderPlayerMenuSearchData[] {tempObject});
	}
	
	public virtual RenderPlayerMenuSearchData GetSearchData (string languageId) {
		var i7 = default(int);
		// The last used search data is checked first, before scanning the list.
		if (currentSearchData && currentSearchData.languageId == languageId) return currentSearchData;
		for (i7 = 0; i7 < languageData.Length; i7++) {
			if (languageData[i7].languageId == languageId) return languageData[i7];
		}
		return null;
	}
	
	public virtual int LevenshteinDistance (string s, string t) {
		// Recursive edit distance: an empty string gives the other's length. Otherwise it takes
		// the minimum of a deletion, an insertion (with the arguments swapped) and a substitution
		// costing 0 on equal first characters. For example, "ab" against "b" gives 1. Each call on
		// two non-empty strings makes three more calls, so cost grows fast with length.
		if (s.Length != 0) return t.Length != 0 ? Mathf.Min(LevenshteinDistance(s.Substring(1), t) + 1, LevenshteinDistance(t.Substring(1), s) + 1, LevenshteinDistance(s.Substring(1), t.Substring(1)) + ((s[0] == t[0]) ? 0 : 1)) : s.Length;
		return t.Length;
	}
	
	public virtual void OnReady () {
		languageId = kGlobals.languageId;
	}
	
	public virtual void OnLanguageChanged (object[] @params) {
		var languageCode = Convert.ToString(@params[0]);
		var languageId = Convert.ToString(@params[1]);
		// Only the second parameter is applied, as the language id.
		this.languageId = languageId;
	}
}
