/*
 * Builds and queries a word-to-project search index for a player menu, held in four containers: a
 * main one, plus ones built from project titles, keywords and category titles. Project text from
 * the data manager is normalized and split into words, and each word maps to an entry that lists
 * its projects. Each container keeps a word-to-position table in step with its entry array.
 * Inspector flags, checked in Update (which also runs in the editor), trigger building, prefix
 * expansion, serialization, loading and table rebuilds. Queries either look up runtime entries
 * through the table or scan serialized entries by prefix and return project ids, resolving them
 * through a project table when entries hold integer indexes.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class RenderPlayerMenuSearchData : MonoBehaviour 
{
	/// <summary>
	/// Language used to pick project texts; "sr_la" reads the "sr" texts and then converts them
	/// from Cyrillic to Latin script.
	/// </summary>
	public string languageId = "hu";
	/// <summary>
	/// These public bools act as one-shot triggers: Update runs the matching method and clears the
	/// flag, except expandSearchData while autoExpandSearchData is set.
	/// </summary>
	public bool serialize;
	public bool deserialize;
	public bool updateProjectTable;
	/// <summary>
	/// Converts project ids to integer indexes and back; UpdateProjectTable and the index fallback
	/// in FindProjectId do nothing with it when it is null.
	/// </summary>
	public RenderPlayerMenuProjectTable projectTable;
	public bool deleteSearchData;
	public bool createSearchData;
	public bool expandSearchData;
	public bool autoExpandSearchData;
	public bool fullExpandSearchData;
	/// <summary>
	/// The main container receives the prefix entries made by expansion and by the two-argument
	/// AddSearchData; the other three are filled by DoCreateSearchData from titles, keywords and
	/// category titles.
	/// </summary>
	public RenderPlayerMenuSearchDataContainer searchDataContainer = new RenderPlayerMenuSearchDataContainer();
	public RenderPlayerMenuSearchDataContainer searchDataTitleContainer = new RenderPlayerMenuSearchDataContainer();
	public RenderPlayerMenuSearchDataContainer searchDataKeywordContainer = new RenderPlayerMenuSearchDataContainer();
	public RenderPlayerMenuSearchDataContainer searchDataCategoryContainer = new RenderPlayerMenuSearchDataContainer();
	public bool initSearchTable;
	protected RenderPlayerMenuDataManager renderPlayerMenuDataManager;
	protected RenderPlayerMenuSearch renderPlayerMenuSearch;
	/// <summary>
	/// Number of entries ExpandSearchData tries per call before rejected entries widen the window.
	/// </summary>
	protected int searchDataExpansionSize = 10;
	/// <summary>
	/// Position in the main array where the next ExpandSearchData batch starts; it is reset to 0
	/// once a pass reaches the end without the array growing.
	/// </summary>
	protected int searchDataIndex;
	/// <summary>
	/// Main array length captured at the start of a batch, used to tell whether the batch appended
	/// new entries.
	/// </summary>
	protected int searchDataLength;
	/// <summary>
	/// Scratch fields reused by each conversion call, so the last result also stays here until the
	/// next call.
	/// </summary>
	protected RenderPlayerMenuSearchDataStruct newSearchData;
	protected RenderPlayerMenuProjectData newProjectData;
	/// <summary>
	/// This is the only assignment, so FindProjectId always takes the prefix-scan path and never
	/// reads the index table.
	/// </summary>
	private bool searchInSubstrings = true;
	
	public virtual void Awake()
	{
		// Lookups are skipped when a reference is already set. FindObjectOfType returns one active
		// instance, or null when there is none.
		if(renderPlayerMenuDataManager == null) {
			GetRenderPlayerMenuDataManager();
		}
		if(renderPlayerMenuSearch == null) {
			// Checks this object first, then each ancestor, stopping at the first
			// RenderPlayerMenuSearch found or after the root.
			Transform currentParent = transform;
			while(currentParent && !renderPlayerMenuSearch) {
				renderPlayerMenuSearch = (RenderPlayerMenuSearch)currentParent.gameObject.GetComponent(typeof(RenderPlayerMenuSearch));
				currentParent = currentParent.parent;
			}
		}
	}
	
	public virtual void GetRenderPlayerMenuDataManager()
	{
		renderPlayerMenuDataManager = (RenderPlayerMenuDataManager)FindObjectOfType(typeof(RenderPlayerMenuDataManager));
	}
	
	public virtual void Start()
	{
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// Steps run in this fixed order within one frame, so setting several flags together
		// converts ids to indexes first, then deletes, creates, expands, serializes, loads and
		// rebuilds tables.
		if(updateProjectTable) {
			UpdateProjectTable();
			updateProjectTable = false;
		}
		
		if(deleteSearchData) {
			DeleteSearchData();
			deleteSearchData = false;
		}
		
		if(createSearchData) {
			CreateSearchData(true);
			createSearchData = false;
		}
		
		if(fullExpandSearchData) {
			FullExpandSearchData();
			fullExpandSearchData = false;
		}
		
		// With autoExpandSearchData on, the flag stays set and one batch runs every frame until
		// ExpandSearchData turns auto expansion off at the end of a pass.
		if(expandSearchData) {
			ExpandSearchData();
			if(!autoExpandSearchData) {
				expandSearchData = false;
			}
		}
		
		if(serialize) {
			Serialize();
			serialize = false;
		}
		
		if(deserialize) {
			Deserialize();
			deserialize = false;
		}
		
		if(initSearchTable) {
			InitSearchTable();
			initSearchTable = false;
		}
		
		//Debug
		searchDataContainer.searchDataSize = searchDataContainer.searchData.Length;
		searchDataTitleContainer.searchDataSize = searchDataTitleContainer.searchData.Length;
		searchDataKeywordContainer.searchDataSize = searchDataKeywordContainer.searchData.Length;
		searchDataCategoryContainer.searchDataSize = searchDataCategoryContainer.searchData.Length;
	}
	
	public virtual void Serialize()
	{
		// After this component is handed to the data manager, only the main container's runtime
		// entries are dropped; nothing changes when no manager was found.
		if(renderPlayerMenuDataManager) {
			renderPlayerMenuDataManager.DoSerializeObject(this);
			searchDataContainer.searchData = new RenderPlayerMenuSearchDataStruct[0];
		}
	}
	
	public virtual void Deserialize()
	{
		// The main array is emptied before loading, while the other three arrays are appended to
		// whatever entries they already hold.
		searchDataContainer.searchData = new RenderPlayerMenuSearchDataStruct[0];
		// The main container is serialized only when it has entries, so it may have none to load.
		if(searchDataContainer.serializedData != null) {
			// Each serialized entry is converted and appended one at a time, and the array is
			// copied on every step.
			for (int i = 0; i < searchDataContainer.serializedData.searchData.Length; i++) {
				searchDataContainer.searchData = searchDataContainer.searchData.Concat(new RenderPlayerMenuSearchDataStruct[]{GetRenderPlayerMenuSearchData(searchDataContainer.serializedData.searchData[i])}).ToArray();
			}
		}
		
		for (int i2 = 0; i2 < searchDataTitleContainer.serializedData.searchData.Length; i2++) {
			searchDataTitleContainer.searchData = searchDataTitleContainer.searchData.Concat(new RenderPlayerMenuSearchDataStruct[]{GetRenderPlayerMenuSearchData(searchDataTitleContainer.serializedData.searchData[i2])}).ToArray();
		}
		
		for (int i3 = 0; i3 < searchDataKeywordContainer.serializedData.searchData.Length; i3++) {
			searchDataKeywordContainer.searchData = searchDataKeywordContainer.searchData.Concat(new RenderPlayerMenuSearchDataStruct[]{GetRenderPlayerMenuSearchData(searchDataKeywordContainer.serializedData.searchData[i3])}).ToArray();
		}
		
		for (int i4 = 0; i4 < searchDataCategoryContainer.serializedData.searchData.Length; i4++) {
			searchDataCategoryContainer.searchData = searchDataCategoryContainer.searchData.Concat(new RenderPlayerMenuSearchDataStruct[]{GetRenderPlayerMenuSearchData(searchDataCategoryContainer.serializedData.searchData[i4])}).ToArray();
		}
	}
	
	public virtual RenderPlayerMenuSearchDataStruct GetRenderPlayerMenuSearchData(SerializableRenderPlayerMenuSearchDataStruct serialzedSearchData)
	{
		// Copies the word and resolves each stored project id through
		// GetRenderPlayerMenuProjectData; an id with no matching project becomes a null element.
		newSearchData = new RenderPlayerMenuSearchDataStruct();
		newSearchData.word = serialzedSearchData.word;
		for (int i = 0; i < serialzedSearchData.projects.Length; i++) {
			newSearchData.projects = newSearchData.projects.Concat(new RenderPlayerMenuProjectData[]{GetRenderPlayerMenuProjectData(serialzedSearchData.projects[i])}).ToArray();
		}
		return newSearchData;
	}
	
	public virtual RenderPlayerMenuProjectData GetRenderPlayerMenuProjectData(string projectId)
	{
		// Linear search for the first project whose id equals projectId; returns null when no
		// manager can be found or no id matches.
		newProjectData = null;
		
		if(renderPlayerMenuDataManager == null) {
			GetRenderPlayerMenuDataManager();
		}
		if(renderPlayerMenuDataManager != null) {
			for (int i = 0; i < renderPlayerMenuDataManager.projects.Length; i++) {
				if(renderPlayerMenuDataManager.projects[i].id == projectId) {
					newProjectData = renderPlayerMenuDataManager.projects[i];
					break;
				}
			}
		}
		return newProjectData;
	}
	
	public virtual void ExpandSearchData()
	{
		bool addIndex;
		
		// Example with 25 entries, index 0 and size 10: the window is 0 to 10; if three entries
		// are rejected it grows to 13, unless the array ends first. AddSearchData can append
		// prefix entries to this same array during the loop, so the length is re-read on each
		// check.
		searchDataLength = searchDataContainer.searchData.Length;
		var i = searchDataIndex + searchDataExpansionSize;
		if(i > searchDataLength) {
			i = searchDataLength;
		}
		
		for(var n = searchDataIndex; n < i; n++) {
			addIndex = AddSearchData(searchDataContainer.searchData[n]);
			if(!addIndex && i < searchDataContainer.searchData.Length) {
				i = i+1;
			}
		}
		
		// A pass ends only when this batch reached the end and appended nothing; auto expansion
		// then stops and the next call restarts at entry 0. Otherwise the next batch continues
		// from here, new entries included.
		searchDataIndex = i;
		if(searchDataLength == searchDataContainer.searchData.Length && i == searchDataLength) {
			autoExpandSearchData = false;
			searchDataIndex = 0;
		}
	}
	
	public virtual bool AddSearchData(RenderPlayerMenuSearchDataStruct searchData)
	{
		string parseString;
		
		// An entry expands only if its word is at least the minimum length and it has fewer
		// projects than the maximum. The word minus its last character, e.g. "water" to "wate", is
		// then added for each of its projects to the main container. Needs renderPlayerMenuSearch
		// to have been found in Awake.
		if(searchData.word.Length >= renderPlayerMenuSearch.minimumKeywordLength && searchData.projects.Length < renderPlayerMenuSearch.maximumExpandedProjectCount) {
			parseString = searchData.word.Substring(0, searchData.word.Length-1);
			for (int i = 0; i < searchData.projects.Length; i++) {
				AddSearchData(parseString, searchData.projects[i]);
			}
			// True tells ExpandSearchData that the entry counts toward its batch.
			return true;
		}
		return false;
	}
	
	public virtual void FullExpandSearchData()
	{
		// Makes whole passes over the growing main array, summing the project counts of entries
		// that expanded, and stops once a pass total is no larger than the previous one. E.g.
		// totals 40, 55, 55 give differences 40, 15, 0 and end after the third pass.
		int lastIndex = 0;
		int difference = 1;
		int expandSize = 0;
		
		while (difference > 0) {
			expandSize = 0;
			for (int i = 0; i < searchDataContainer.searchData.Length; i++) {
				if(AddSearchData(searchDataContainer.searchData[i])) {
					expandSize += searchDataContainer.searchData[i].projects.Length;
				}
			}
			difference = expandSize - lastIndex;
			lastIndex = expandSize;
			Debug.Log("expand - " + expandSize + " +" + difference);
		}
		
		Debug.Log("DONE - " + expandSize);
	}
	
	public virtual RenderPlayerMenuProjectData[] FindProject(string keyword)
	{
		// Results from the four containers are joined without removing projects found in more than
		// one.
		RenderPlayerMenuProjectData[] results = new RenderPlayerMenuProjectData[0];
		
		if(searchDataContainer != null) {
			results = results.Concat(FindProject(keyword, searchDataContainer.searchData)).ToArray();
		}
		if(searchDataTitleContainer != null) {
			results = results.Concat(FindProject(keyword, searchDataTitleContainer.searchData)).ToArray();
		}
		if(searchDataKeywordContainer != null) {
			results = results.Concat(FindProject(keyword, searchDataKeywordContainer.searchData)).ToArray();
		}
		if(searchDataCategoryContainer != null) {
			results = results.Concat(FindProject(keyword, searchDataCategoryContainer.searchData)).ToArray();
		}
		return results;
	}
	
	public virtual RenderPlayerMenuProjectData[] FindProject(string keyword, RenderPlayerMenuSearchDataStruct[] _searchData)
	{
		// The index table used here always belongs to the main container. It is rebuilt from the
		// array passed in, so its indexes are positions in that array.
		InitSearchTable(_searchData, searchDataContainer);
		
		// Words are split on single spaces, and a word missing from the table is ignored rather
		// than emptying the result.
		var keywords = keyword.Split(" "[0]);
		RenderPlayerMenuProjectData[] projects = new RenderPlayerMenuProjectData[0];
		
		for (int i = 0; i < keywords.Length; i++) {
			if(searchDataContainer.searchDataIndexTable.Contains(keywords[i])) {
				var searchData = _searchData[Convert.ToInt32(searchDataContainer.searchDataIndexTable[keywords[i]])];
				// The first found word sets the result and each later one intersects it, e.g. "red
				// car", with red giving A, B, C and car giving B, D, yields B. An empty
				// intersection counts as no result yet, so a later word starts over.
				if(projects.Length > 0) {
					projects = GetProjectArraySection(projects, searchData.projects);
				}
				else {
					projects = searchData.projects;
				}
			}
		}
		
		return projects;
	}
	
	public virtual string[] FindProjectId(string keyword, RenderPlayerMenuSearchType searchType)
	{
		string[] results = new string[0];
		
		// Only the container matching searchType is searched, and only through its serialized
		// entries; a null serializedData gives an empty array.
		if(searchType == RenderPlayerMenuSearchType.Default && searchDataContainer.serializedData != null) {
			results = results.Concat(FindProjectId(keyword, searchDataContainer.serializedData.searchData)).ToArray();
		}
		if(searchType == RenderPlayerMenuSearchType.Title && searchDataTitleContainer.serializedData != null) {
			results = results.Concat(FindProjectId(keyword, searchDataTitleContainer.serializedData.searchData)).ToArray();
		}
		if(searchType == RenderPlayerMenuSearchType.Keyword && searchDataKeywordContainer.serializedData != null) {
			results = results.Concat(FindProjectId(keyword, searchDataKeywordContainer.serializedData.searchData)).ToArray();
		}
		if(searchType == RenderPlayerMenuSearchType.Category && searchDataCategoryContainer.serializedData != null) {
			results = results.Concat(FindProjectId(keyword, searchDataCategoryContainer.serializedData.searchData)).ToArray();
		}
		return results;
	}
	
	public virtual string[] FindProjectId(string keyword, SerializableRenderPlayerMenuSearchDataStruct[] _searchData)
	{
		// The table is built here only for exact-word lookups, which the searchInSubstrings
		// setting never selects.
		if(searchDataContainer.searchDataIndexTable.Count == 0 && !searchInSubstrings) {
			InitSearchTable();
		}
		
		var keywords = keyword.Split(" "[0]);
		string[] projects = new string[0];
		// Ids already added are recorded as ".id." in one string, so each id is returned once
		// across all keywords and entries.
		string totalIdList = string.Empty;
		SerializableRenderPlayerMenuSearchDataStruct searchData;
		string[] currProjects;
		
		for (int i = 0; i < keywords.Length; i++) {
			if(searchInSubstrings) {
				// Empty words from repeated spaces are skipped. On this path each keyword adds to
				// the result instead of intersecting it.
				if(keywords[i].Length > 0) {
					for (int i2 = 0; i2 < _searchData.Length; i2++) {
						// An entry matches when its word starts with the keyword: the word is cut
						// to the keyword's length and trimmed, e.g. "wat" matches "water" but not
						// "wa".
						if(keywords[i] == _searchData[i2].word.Substring(0, Mathf.Min(keywords[i].Length, _searchData[i2].word.Length)).Trim()) {
							searchData = _searchData[i2];
							currProjects = new string[0];
							if(searchData.projects.Length > 0) {
								for (int i3 = 0; i3 < searchData.projects.Length; i3++) {
									if(!totalIdList.Contains("."+searchData.projects[i3]+".")) {
										projects = projects.Concat(new string[]{searchData.projects[i3]}).ToArray();
										totalIdList += "."+searchData.projects[i3]+".";
									}
								}
							}
							else if(searchData.projectIndexes.Length > 0 && projectTable != null) {
								// Entries converted by UpdateProjectTable hold indexes instead of
								// ids; indexes at or past the table length are skipped, and ids
								// are read back through projectTable.
								for (int i3 = 0; i3 < searchData.projectIndexes.Length; i3++) {
									if(searchData.projectIndexes[i3] < projectTable.GetProjectsLength() && !totalIdList.Contains("."+projectTable.GetProjectByIndex(searchData.projectIndexes[i3])+".")) {
										projects = projects.Concat(new string[]{projectTable.GetProjectByIndex(searchData.projectIndexes[i3])}).ToArray();
										totalIdList += "."+projectTable.GetProjectByIndex(searchData.projectIndexes[i3])+".";
									}
								}
							}
						}
					}
				}
			}
			else if(searchDataContainer.searchDataIndexTable.Contains(keywords[i])) {
				// Exact lookup: the table position is used as an index into _searchData, so the
				// table must have been built from this same array.
				searchData = _searchData[Convert.ToInt32(searchDataContainer.searchDataIndexTable[keywords[i]])];
				currProjects = new string[0];
				if(searchData.projects.Length > 0) {
					for (int i2 = 0; i2 < searchData.projects.Length; i2++) {
						currProjects = currProjects.Concat(new string[]{searchData.projects[i2]}).ToArray();
					}
				}
				else if(searchData.projectIndexes.Length > 0 && projectTable != null) {
					for (int i2 = 0; i2 < searchData.projectIndexes.Length; i2++) {
						if(searchData.projectIndexes[i2] < projectTable.GetProjectsLength()) {
							currProjects = currProjects.Concat(new string[]{projectTable.GetProjectByIndex(searchData.projectIndexes[i2])}).ToArray();
						}
					}
				}
				
				if(projects.Length > 0) {
					projects = GetProjectArraySection(projects, currProjects);
				}
				else {
					projects = currProjects;
				}
			}
		}
		
		return projects;
	}
	
	public virtual void UpdateProjectTable()
	{
		// Each container with serialized data is converted on its own; a null serializedData is
		// skipped.
		if(searchDataContainer.serializedData != null) {
			UpdateProjectTable(searchDataContainer.serializedData.searchData);
		}
		if(searchDataTitleContainer.serializedData != null) {
			UpdateProjectTable(searchDataTitleContainer.serializedData.searchData);
		}
		if(searchDataKeywordContainer.serializedData != null) {
			UpdateProjectTable(searchDataKeywordContainer.serializedData.searchData);
		}
		if(searchDataCategoryContainer.serializedData != null) {
			UpdateProjectTable(searchDataCategoryContainer.serializedData.searchData);
		}
	}
	
	public virtual void UpdateProjectTable(SerializableRenderPlayerMenuSearchDataStruct[] _searchData)
	{
		if(projectTable != null) {
			for (int i = 0; i < _searchData.Length; i++) {
				// Entries that still hold ids get one index per id and then lose their ids, so
				// FindProjectId falls back to the indexes. Entries with no ids, including ones
				// already converted, stay as they are, and nothing changes without projectTable.
				if(_searchData[i].projects.Length > 0) {
					_searchData[i].projectIndexes = new int[0];
					for (int i2 = 0; i2 < _searchData[i].projects.Length; i2++) {
						_searchData[i].projectIndexes = _searchData[i].projectIndexes.Concat(new int[]{projectTable.GetProjectIndex(_searchData[i].projects[i2])}).ToArray();
					}
					_searchData[i].projects = new string[0];
				}
			}
		}
	}
	
	public virtual RenderPlayerMenuProjectData[] GetProjectArraySection(RenderPlayerMenuProjectData[] projects1, RenderPlayerMenuProjectData[] projects2)
	{
		// Keeps the elements of the first array that appear in the second, in the first array's
		// order; a repeat in the first array is kept each time. Cost grows with the product of the
		// two lengths.
		RenderPlayerMenuProjectData[] results = new RenderPlayerMenuProjectData[0];
		
		for (int i = 0; i < projects1.Length; i++) {
			for (int i2 = 0; i2 < projects2.Length; i2++) {
				if(projects1[i] == projects2[i2]) {
					results = results.Concat(new RenderPlayerMenuProjectData[]{projects1[i]}).ToArray();
					break;
				}
			}
		}
		return results;
	}
	
	public virtual string[] GetProjectArraySection(string[] projects1, string[] projects2)
	{
		// String version compares by value, e.g. a, b, c against c, a gives a, c.
		string[] results = new string[0];
		
		for (int i = 0; i < projects1.Length; i++) {
			for (int i2 = 0; i2 < projects2.Length; i2++) {
				if(projects1[i] == projects2[i2]) {
					results = results.Concat(new string[]{projects1[i]}).ToArray();
					break;
				}
			}
		}
		return results;
	}
	
	/// <summary>
	/// Each container's table is cleared and filled from its own entries (the serialized ones when
	/// there are some).
	/// </summary>
	public virtual void InitSearchTable()
	{
		if(searchDataContainer.serializedData) {
			InitSearchTable(searchDataContainer.serializedData.searchData, searchDataContainer);
		}
		else {
			InitSearchTable(searchDataContainer.searchData, searchDataContainer);
		}
		
		if(searchDataTitleContainer.serializedData) {
			InitSearchTable(searchDataTitleContainer.serializedData.searchData, searchDataTitleContainer);
		}
		else {
			InitSearchTable(searchDataTitleContainer.searchData, searchDataTitleContainer);
		}
		
		if(searchDataKeywordContainer.serializedData) {
			InitSearchTable(searchDataKeywordContainer.serializedData.searchData, searchDataKeywordContainer);
		}
		else {
			InitSearchTable(searchDataKeywordContainer.searchData, searchDataKeywordContainer);
		}
		
		if(searchDataCategoryContainer.serializedData) {
			InitSearchTable(searchDataCategoryContainer.serializedData.searchData, searchDataCategoryContainer);
		}
		else {
			InitSearchTable(searchDataCategoryContainer.searchData, searchDataCategoryContainer);
		}
	}
	
	public virtual void InitSearchTable(SerializableRenderPlayerMenuSearchDataStruct[] _searchData, RenderPlayerMenuSearchDataContainer _searchDataContainer)
	{
		// Maps each word to its position; a repeated word keeps its last position, e.g. words a,
		// b, a give a to 2 and b to 1.
		_searchDataContainer.searchDataIndexTable.Clear();
		for (int i = 0; i < _searchData.Length; i++) {
			if (!_searchDataContainer.searchDataIndexTable.Contains(_searchData[i].word)) {
				_searchDataContainer.searchDataIndexTable.Add(_searchData[i].word, i);
			}
			else {
				_searchDataContainer.searchDataIndexTable[_searchData[i].word] = i;
			}
		}
	}
	
	public virtual void InitSearchTable(RenderPlayerMenuSearchDataStruct[] _searchData, RenderPlayerMenuSearchDataContainer _searchDataContainer)
	{
		// Same mapping for runtime entries; AddSearchData relies on these positions matching the
		// array.
		_searchDataContainer.searchDataIndexTable.Clear();
		for (int i = 0; i < _searchData.Length; i++) {
			if (!_searchDataContainer.searchDataIndexTable.Contains(_searchData[i].word)) {
				_searchDataContainer.searchDataIndexTable.Add(_searchData[i].word, i);
			}
			else {
				_searchDataContainer.searchDataIndexTable[_searchData[i].word] = i;
			}
		}
	}
	
	public virtual void DeleteSearchData()
	{
		// Only runtime arrays and tables are cleared; serialized data stays, so InitSearchTable
		// and FindProjectId still read it.
		searchDataContainer.searchData = new RenderPlayerMenuSearchDataStruct[0];
		searchDataContainer.searchDataIndexTable.Clear();
		
		searchDataTitleContainer.searchData = new RenderPlayerMenuSearchDataStruct[0];
		searchDataTitleContainer.searchDataIndexTable.Clear();
		
		searchDataKeywordContainer.searchData = new RenderPlayerMenuSearchDataStruct[0];
		searchDataKeywordContainer.searchDataIndexTable.Clear();
		
		searchDataCategoryContainer.searchData = new RenderPlayerMenuSearchDataStruct[0];
		searchDataCategoryContainer.searchDataIndexTable.Clear();
	}
	
	public virtual void CreateSearchData()
	{
		CreateSearchData(false);
	}
	
	public virtual void CreateSearchData(bool forceCreation)
	{
		// Building is refused while any container has serialized data. The main array is rebuilt
		// when it is empty or when forced, as the Update trigger does.
		if(searchDataContainer.serializedData == null && searchDataTitleContainer.serializedData == null && searchDataKeywordContainer.serializedData == null && searchDataCategoryContainer.serializedData == null) {
			if(searchDataContainer.searchData.Length == 0 || forceCreation) {
				// Only the main container is reset here, while DoCreateSearchData writes to the
				// title, keyword and category containers, so it adds to their existing entries.
				searchDataContainer.searchData = new RenderPlayerMenuSearchDataStruct[0];
				searchDataContainer.searchDataIndexTable.Clear();
				
				DoCreateSearchData(true, true);
			}
		}
	}
	
	public virtual void DoCreateSearchData()
	{
		DoCreateSearchData(true, true);
	}
	
	public virtual void DoCreateSearchData(bool useTitles, bool useKeywords)
	{
		string[] parseStrings;
		string parseString;
		string languageSuffix = languageId;
		char[] trimchars = null;
		
		// For "sr_la", texts are read with the "sr" suffix, and each read is then converted from
		// Cyrillic to Latin script.
		if(kUtils.StringsEqual(languageId, "sr_la")) {
			languageSuffix = "sr";
		}
		
		// Needs renderPlayerMenuDataManager to be set. Titles are normalized by TrimWord and split
		// on spaces, and empty pieces from repeated separators are dropped.
		for (int i = 0; i < renderPlayerMenuDataManager.projects.Length; i++) {
			if(useTitles) {
				parseString = renderPlayerMenuDataManager.projects[i].GetTitleText(languageSuffix, true);
				
				if(kUtils.StringsEqual(languageId, "sr_la")) {
					parseString = kConverter.SerbianCyrillicToLatin(parseString);
				}
				
				if(!string.IsNullOrEmpty(parseString)) {
					parseString = TrimWord(parseString);
					parseStrings = parseString.Split(" "[0]);
					for (int i2 = 0; i2 < parseStrings.Length; i2++) {
						if(parseStrings[i2] != string.Empty) {
							AddSearchData(parseStrings[i2], renderPlayerMenuDataManager.projects[i], searchDataTitleContainer);
						}
					}
				}
			}
		}
		
		// Keyword text is lowercased and split on commas rather than spaces, then trimmed of quote
		// marks, spaces and line breaks, so one keyword can be a phrase with inner spaces.
		for (int i = 0; i < renderPlayerMenuDataManager.projects.Length; i++) {
			if(useKeywords) {
				parseString = renderPlayerMenuDataManager.projects[i].GetKeywordText(languageSuffix, true).ToLower();
				
				if(kUtils.StringsEqual(languageId, "sr_la")) {
					parseString = kConverter.SerbianCyrillicToLatin(parseString);
				}
				
				if(!string.IsNullOrEmpty(parseString)) {
					parseStrings = parseString.Split(","[0]);
					for (int i2 = 0; i2 < parseStrings.Length; i2++) {
						trimchars = new char[]{"\""[0], "”"[0], " "[0], "\n"[0], "\r"[0]};
						parseStrings[i2] = parseStrings[i2].Trim(trimchars);
						if(parseStrings[i2] != string.Empty) {
							AddSearchData(parseStrings[i2], renderPlayerMenuDataManager.projects[i], searchDataKeywordContainer);
						}
					}
				}
			}
		}
		
		// Category titles are used only for projects with a main category and only when useTitles
		// is set; they go through the same steps as titles.
		for (int i = 0; i < renderPlayerMenuDataManager.projects.Length; i++) {
			if(useTitles && renderPlayerMenuDataManager.projects[i].mainSyntheticCategory != null) {
				parseString = renderPlayerMenuDataManager.projects[i].mainSyntheticCategory.GetTitle(languageSuffix);
				
				if(kUtils.StringsEqual(languageId, "sr_la")) {
					parseString = kConverter.SerbianCyrillicToLatin(parseString);
				}
				
				if(!string.IsNullOrEmpty(parseString)) {
					parseString = TrimWord(parseString);
					parseStrings = parseString.Split(" "[0]);
					for (int i2 = 0; i2 < parseStrings.Length; i2++) {
						if(parseStrings[i2] != string.Empty) {
							AddSearchData(parseStrings[i2], renderPlayerMenuDataManager.projects[i], searchDataCategoryContainer);
						}
					}
				}
			}
		}
	}
	
	public virtual void AddSearchData(string word, RenderPlayerMenuProjectData project)
	{
		AddSearchData(word, project, searchDataContainer);
	}
	
	public virtual void AddSearchData(string word, RenderPlayerMenuProjectData project, RenderPlayerMenuSearchDataContainer _searchDataContainer)
	{
		int index;
		RenderPlayerMenuSearchDataStruct newSearchData2;
		
		// A known word adds the project to its existing entry through the table position; a new
		// word is appended and indexed at the last position. The table and array must stay in
		// step, or a position points at the wrong entry.
		if(_searchDataContainer.searchDataIndexTable.Contains(word)) {
			index = Convert.ToInt32(_searchDataContainer.searchDataIndexTable[word]);
			_searchDataContainer.searchData[index].AddProject(project);
		}
		else {
			newSearchData2 = new RenderPlayerMenuSearchDataStruct(word, project);
			_searchDataContainer.searchData = _searchDataContainer.searchData.Concat(new RenderPlayerMenuSearchDataStruct[]{newSearchData2}).ToArray();
			_searchDataContainer.searchDataIndexTable.Add(word, _searchDataContainer.searchData.Length - 1);
		}
	}
	
	public virtual string TrimWord(string word)
	{
		// Brackets, dashes, commas, periods, quote marks, small angle brackets and the degree sign
		// become spaces, so they separate words.
		word = word.Replace("(", " ");
		word = word.Replace(")", " ");
		word = word.Replace("[", " ");
		word = word.Replace("]", " ");
		word = word.Replace("-", " ");
		word = word.Replace("–", " ");
		word = word.Replace(",", " ");
		word = word.Replace(".", " ");
		word = word.Replace("„", " ");
		word = word.Replace("”", " ");
		word = word.Replace("﹤", " ");
		word = word.Replace("﹥", " ");
		word = word.Replace("°", " ");
		
		// Superscript and subscript digits and signs become plain characters, and the text is then
		// lowercased, e.g. "CO₂ (gas)" becomes "co2  gas ", which splits into "co2" and "gas" plus
		// empty pieces.
		word = word.Replace("⁺", "+");
		word = word.Replace("⁻", "-");
		word = word.Replace("⁰", "0");
		word = word.Replace("¹", "1");
		word = word.Replace("²", "2");
		word = word.Replace("³", "3");
		word = word.Replace("⁴", "4");
		word = word.Replace("⁵", "5");
		word = word.Replace("⁶", "6");
		word = word.Replace("⁷", "7");
		word = word.Replace("⁸", "8");
		word = word.Replace("⁹", "9");
		
		word = word.Replace("₊", "+");
		word = word.Replace("₋", "-");
		word = word.Replace("₀", "0");
		word = word.Replace("₁", "1");
		word = word.Replace("₂", "2");
		word = word.Replace("₃", "3");
		word = word.Replace("₄", "4");
		word = word.Replace("₅", "5");
		word = word.Replace("₆", "6");
		word = word.Replace("₇", "7");
		word = word.Replace("₈", "8");
		word = word.Replace("₉", "9");
		
		word = word.ToLower();
		return word;
	}
}
