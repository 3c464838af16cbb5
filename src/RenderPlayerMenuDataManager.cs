/*
 * Builds a menu tree of main categories, sub categories, projects and synthetic categories from
 * CSV text assets held in `source`, as scene GameObjects carrying data components, and keeps it in
 * edit mode as well as in play mode. Inspector flags are polled in Update and cleared around their
 * action, so ticking one runs Generate, a data clear, a visibility refresh or a serialization
 * once. Generate runs a fixed order: drop null references, rebuild the project index, make parent
 * objects, read the CSV headers for language and icon columns, build the tree from the title
 * export, then fill languages, icons, synthetic categories and images. Lookups go first to
 * `searchDataIndexTable` (project id to array index), then to the prefixed `datas` cache, then to
 * a scan by GameObject name. At runtime synthetic category titles can be replaced from loaded XML
 * in the same shape that PrintXml writes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ExecuteInEditMode makes Awake and Update run in the editor too, so the Inspector flags below act
/// without entering play mode.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class RenderPlayerMenuDataManager : MonoBehaviour
{
	/// <summary>
	/// Update clears this before calling Generate, so a Generate that throws is not rerun on every
	/// later frame.
	/// </summary>
	public 	bool								generate			 		= false;
	public 	bool								clearAllSerializableData	= false;
	
	/// <summary>
	/// Parent for created main category objects; CreateParents makes one if this is unassigned, and
	/// CreateHierarchy needs it set.
	/// </summary>
	public 	GameObject							mainCategoriesObject		= null;
	public 	GameObject							syntheticCategoriesObject	= null;

	/// <summary>
	/// Found in the scene or created as a child in Awake when unassigned; its keyword is emptied on
	/// every Awake.
	/// </summary>
	public 	RenderPlayerMenuSearch				search						= null;
	public 	bool								clearKeywordData			= false;

	/// <summary>
	/// Compacted by ClearBrokenReferences; entries are matched by GameObject name in lookups but by
	/// id in visibility updates.
	/// </summary>
	public	RenderPlayerMenuMainCategoryData[]	mainCategories				= new RenderPlayerMenuMainCategoryData[0];
	public	RenderPlayerMenuSyntheticCategoryData[] syntheticCategories		= new RenderPlayerMenuSyntheticCategoryData[0];
	/// <summary>
	/// Positions here are what `searchDataIndexTable` stores, so InitSearchTable must run again
	/// whenever this array is reordered or compacted.
	/// </summary>
	public	RenderPlayerMenuProjectData[]		projects					= new RenderPlayerMenuProjectData[0];

	public 	bool								updateVisibility			= false;
	/// <summary>
	/// Holds the CSV sources and the language and icon column tables that UpdateLanguages fills
	/// from their header rows.
	/// </summary>
	public 	RenderPlayerMenuDataSourceGroupStruct source				= new RenderPlayerMenuDataSourceGroupStruct();

	/// <summary>
	/// Assigning a project here makes the next Update serialize it and set the field back to null.
	/// </summary>
	public	RenderPlayerMenuProjectData 		serializeProjectData		= null;
	/// <summary>
	/// Also read by Generate; Update runs Generate before consuming this field, so setting both in
	/// one frame lets Generate use it first.
	/// </summary>
	public	RenderPlayerMenuProjectLogoManager	serializeProjectLogoData	= null;
	public	bool								serializeProjects			= false;
	
	/// <summary>
	/// Column of the "priority" header in the title export, found by UpdateLanguages; while it is
	/// -1 every project gets priority 0.
	/// </summary>
	private	int									priorityIndex				= -1;

	/// <summary>
	/// The four prefixes keep the kinds of key apart in the single `datas` table, e.g. main id "a"
	/// is cached as "cat_a" and sub id "b" under it as "sub_a/b".
	/// </summary>
	private	string								mainCategoryPrefix			= "cat_";
	private	string								subCategoryPrefix			= "sub_";
	private	string								projectPrefix				= "pro_";
	private	string								syntheticCategoryPrefix		= "syn_";
	/// <summary>
	/// Lookup cache filled by the Get and Set methods; Generate replaces it with an empty table so
	/// no stale entry survives a rebuild.
	/// </summary>
	private	Hashtable							datas						= new Hashtable();
	
	/// <summary>
	/// Maps project id to its index in `projects`; GetProject checks it before anything else.
	/// </summary>
	public	Hashtable							searchDataIndexTable		= new Hashtable();

	/// <summary>
	/// Found in Awake; IsRTL asks it only while the application is playing.
	/// </summary>
	private kData								data						= null;
	private RenderPlayerMenuAccessManager		renderPlayerMenuAccessManager = null;

	private string								languageId					= null;
	
	private Menu3DSearchPage					menu3DSearchPage			= null;
	/// <summary>
	/// Finds the scene's kData and access manager, makes sure a search component exists, clears its
	/// keyword, prepares the source replacements and fills in missing "en_us" synthetic titles.
	/// </summary>
	public new virtual void Awake()
	{
		data	= GameObject.FindObjectOfType(typeof( kData )) as kData;
		this.renderPlayerMenuAccessManager = GameObject.FindObjectOfType(typeof( RenderPlayerMenuAccessManager )) as RenderPlayerMenuAccessManager;

		if( !search )
		{
			search = GameObject.FindObjectOfType(typeof( RenderPlayerMenuSearch )) as RenderPlayerMenuSearch;
			if( !search )
			{
				GameObject menuObj			  			= new GameObject( "search" );
				menuObj.transform.parent 				= this.transform;
				menuObj.transform.localPosition 		= Vector3.zero;
				search				 					= menuObj.AddComponent( typeof( RenderPlayerMenuSearch ) ) as RenderPlayerMenuSearch;
			}
			// Reached only when `search` was unassigned, so a search component set in the
			// Inspector is not given this manager here.
			if( search != null )
				search.SetRenderPlayerMenuDataManager( this );
		}
		if( search != null )
			search.keyword	= string.Empty;
		if( source != null )
			source.InitReplacements();
		AddEnUs();
	}

	/// <summary>
	/// Builds the project index before any GetProject call can use its fast path.
	/// </summary>
	public new virtual void Start()
	{
		InitSearchTable();
	}

	/// <summary>
	/// Rebuilds the id to index map from `projects`; for a duplicate id the later index wins, e.g.
	/// ids "p", "q", "p" map "p" to 2; a null entry in `projects` would throw here, which is why
	/// Generate compacts first.
	/// </summary>
	public new virtual void InitSearchTable()
	{
		searchDataIndexTable.Clear();
		
		for( int m = 0; m < projects.Length; m++ )
		{
			if( !searchDataIndexTable.Contains( projects[m].id ) )
				searchDataIndexTable.Add( projects[m].id, m );
			else
				searchDataIndexTable[projects[m].id] = m;
		}
	}

	/// <summary>
	/// Each flag triggers its action once and is cleared; the checks run in this order every frame,
	/// in edit mode as well.
	/// </summary>
	public new virtual void Update()
	{
		if( generate )
		{
			generate  = false;
			Generate();
		}
		if( clearAllSerializableData )
		{
			ClearAllSerializableData();
			clearAllSerializableData  = false;
		}
		if( updateVisibility )
		{
			UpdateMainCategoryVisibility();
			updateVisibility	= false;
		}
		if( clearKeywordData )
		{
			ClearKeywordData();
			clearKeywordData	= false;
		}
		// Uses Unity's object truth test, which is also false for a destroyed object, so a
		// destroyed assignment is skipped.
		if( serializeProjectData )
		{
			DoSerializeObject( serializeProjectData );
			serializeProjectData 	= null;
		}
		if( serializeProjectLogoData )
		{
			DoSerializeObject( serializeProjectLogoData );
			serializeProjectLogoData= null;
		}
		// Serializes every project; DoSerializeObject itself skips projects without titles.
		if( serializeProjects )
		{
			for( int i = 0; i < projects.Length; i++ )
				DoSerializeObject( projects[i] );
			serializeProjects	= false;
		}

		UpdateLanguageChange();
	}

	/// <summary>
	/// Logs a categoryNames block with one name element per synthetic category, e.g. a tab then
	/// &lt;name nolang_id="x" cim="Title" /&gt;, the element and attribute layout
	/// UpdateTitlesFromXml reads back.
	/// </summary>
	public new virtual void PrintXml()
	{
		string tempData				= string.Empty;
		tempData					= string.Concat( tempData, string.Concat( "<categoryNames>", "\n" ) );
		
		for( int m = 0; m < syntheticCategories.Length; m++ )
		{
			tempData				= string.Concat( tempData, string.Concat( string.Concat( string.Concat( string.Concat( string.Concat( "\t", 
											"<name nolang_id=\"" ), syntheticCategories[m].id ), "\" cim=\"" ), syntheticCategories[m].title.text ), "\" />" ), "\n" );
		}
		
		tempData					= string.Concat( tempData, string.Concat( "</categoryNames>", "\n" ) );
		
		Debug.Log( tempData );
	}


	/// <summary>
	/// The order matters: the fresh cache means lookups fall back to the arrays; compaction comes
	/// before indexing so indices match the array; parents must exist before CreateHierarchy
	/// parents new objects to them; CreateHierarchy runs UpdateLanguages, whose column tables the
	/// later steps read. Projects created during this run are not in the index built here, so
	/// GetProject finds them through the cache until InitSearchTable runs again.
	/// </summary>
	public new virtual void Generate()
	{
		datas						= new Hashtable();
		
		ClearBrokenReferences();
		InitSearchTable();

		CreateParents();
		
		CreateHierarchy();

		CreateProjectLanguages();
	
		CreateProjectIcons();
	
		CreateSyntheticCategories();
		UpdateSyntheticCategories();
	
		UpdateImages();

		// After the tree is rebuilt the logo manager recomputes its main synthetic category and
		// optimizes it with the iteration count set to 100.
		if( this.serializeProjectLogoData != null )
		{
			this.serializeProjectLogoData.SetMainSyntheticCategory();

			this.serializeProjectLogoData.iteration							= 100;
			serializeProjectLogoData.OptimizeMainSyntheticCategory();
		}
		else
			Debug.LogWarning( "serializeProjectLogoData == null" );
	}

	/// <summary>
	/// DestroyImmediate leaves entries that compare equal to null in the arrays;
	/// ClearBrokenReferences then removes them.
	/// </summary>
	public new virtual void DestroyData()
	{
		for( int m = 0; m < mainCategories.Length; m++ )
			DestroyImmediate( mainCategories[m].gameObject );
		
		for( int m = 0; m < syntheticCategories.Length; m++ )
			DestroyImmediate( syntheticCategories[m].gameObject );
		
		ClearBrokenReferences();
	}

	/// <summary>
	/// Rebuilds each array by appending only non-null entries through AddArrays, whose result
	/// replaces the array; the comparison also counts destroyed Unity objects as null. Sub category
	/// project lists are compacted only for sub categories under kept main categories, and the
	/// subCategories arrays keep their null entries, which are skipped.
	/// </summary>
	public new virtual void ClearBrokenReferences()
	{
		RenderPlayerMenuMainCategoryData[] tempMainCategories		= new RenderPlayerMenuMainCategoryData[0];
		foreach( RenderPlayerMenuMainCategoryData data in mainCategories )
			if( data != null )
				tempMainCategories		= tempMainCategories.AddArrays( data );
		mainCategories					= tempMainCategories;
		foreach( RenderPlayerMenuMainCategoryData mainCategory in mainCategories )
			foreach( RenderPlayerMenuSubCategoryData subCategory in mainCategory.subCategories )
				if( subCategory != null )
				{
					RenderPlayerMenuProjectData[] tempSubProjects	= new RenderPlayerMenuProjectData[0];
					foreach( RenderPlayerMenuProjectData project in subCategory.projects )
						if( project != null )
							tempSubProjects		= tempSubProjects.AddArrays( project );
					subCategory.projects		= tempSubProjects;
				}
		
		RenderPlayerMenuProjectData[] tempProjects						= new RenderPlayerMenuProjectData[0];
		foreach( RenderPlayerMenuProjectData data in projects )
			if( data != null )
				tempProjects		= tempProjects.AddArrays( data );
		projects					= tempProjects;
		
		RenderPlayerMenuSyntheticCategoryData[] tempSyntheticCategories				= new RenderPlayerMenuSyntheticCategoryData[0];
		foreach( RenderPlayerMenuSyntheticCategoryData data in syntheticCategories )
			if( data != null )
				tempSyntheticCategories		= tempSyntheticCategories.AddArrays( data );
		syntheticCategories					= tempSyntheticCategories;
	}

	/// <summary>
	/// Starts one image-loading coroutine per project, each with the path that project reports.
	/// </summary>
	public new virtual void UpdateImages()
	{
		for( int m = 0; m < projects.Length; m++ )
			StartCoroutine( projects[m].LoadImage( projects[m].GetImagePath() ) );
	}

	public new virtual void CreateParents()
	{
		if( !mainCategoriesObject )
		{
			mainCategoriesObject						= new GameObject( "mainCategories" );
			mainCategoriesObject.transform.parent 		= this.transform;
			mainCategoriesObject.transform.localPosition= Vector3.zero;
		}
		if( !syntheticCategoriesObject )
		{
			syntheticCategoriesObject					= new GameObject( "syntheticCategories" );
			syntheticCategoriesObject.transform.parent 	= this.transform;
			syntheticCategoriesObject.transform.localPosition= Vector3.zero;
		}
	}

	/// <summary>
	/// Reads only header rows. In the language state CSV, column 0 is skipped and each later column
	/// becomes a language with its column index, e.g. header "id";"hu";"en" gives hu at 1 and en at
	/// 2; these also make up `source.languages`, which IsLanguage checks later in this method.
	/// </summary>
	public new virtual void UpdateLanguages()
	{
		string text					= null;
		string[] lines				= null;
		string[] datas				= null;
		
		RenderPlayerMenuDataLanguageStruct language= null;
		RenderPlayerMenuDataIconStruct icon			= null;
		
		source.languages							= new string[0];
		
		if( source != null && source.languageState.sourceCsv != null )
		{
			source.languageState.languageIds		= new RenderPlayerMenuDataLanguageStruct[0];
			text									= source.languageState.sourceCsv.text;
			// Splitting on the newline character leaves a carriage return on CRLF lines; Trim
			// removes it from the header here.
			lines									= text.Split("\n"[0]);
			datas									= lines[0].Trim().Replace("\"", string.Empty).Split(";"[0]);
			
			for( int m = 1; m < datas.Length; m++ )
			{
				language							= new RenderPlayerMenuDataLanguageStruct( datas[m], m );
				source.languageState.AddLanguageId( language );
				source.languages					= source.languages.AddArrays( new string[] { language.id } );
			}
			
			// In the m3d CSV each non-empty header column from 1 on is a language if IsLanguage
			// accepts it, otherwise an icon id.
			if( source.m3dData.sourceCsv != null )
			{
				source.m3dData.iconIds				= new RenderPlayerMenuDataIconStruct[0];
				source.m3dData.languageIds			= new RenderPlayerMenuDataLanguageStruct[0];
				text								= source.m3dData.sourceCsv.text;
				lines								= text.Split("\n"[0]);
				datas								= lines[0].Trim().Replace("\"", string.Empty).Split(";"[0]);
				
				for( int m = 1; m < datas.Length; m++ )
				{
					if( datas[m] != string.Empty )
					{
						if( source.IsLanguage( datas[m] ) )
						{
							language						= new RenderPlayerMenuDataLanguageStruct( datas[m], m );
							source.m3dData.AddLanguageId( language );
						}
						else
						{
							icon							= new RenderPlayerMenuDataIconStruct( datas[m], m );
							source.m3dData.AddIconId( icon );
						}
					}
				}
			}
			
			if( source.titleExport.sourceCsv != null )
			{
				source.titleExport.languageIds			= new RenderPlayerMenuDataLanguageStruct[0];
				text									= source.titleExport.sourceCsv.text;
				// The title export is split on the three-character sequence quote, semicolon,
				// quote so text holding semicolons stays in one field; PrepareCSV first quotes
				// bare numbers so they take part in that split. The first field keeps its leading
				// quote, which CreateHierarchy strips from the id.
				text				= PrepareCSV( text );
				string[] split 		= new string[] { "\";\"" };
				lines				= text.Split("\n"[0]);
				datas				= lines[0].Trim().Split( split, System.StringSplitOptions.None );
				
				for( int m = 0; m < datas.Length; m++ )
				{
					if( datas[m] == "priority" )
						priorityIndex					= m;
					else if( source.IsLanguage( datas[m] ) )
					{
						language						= new RenderPlayerMenuDataLanguageStruct( datas[m], m );
						source.titleExport.AddLanguageId( language );
					}
				}
			}
			
			// Every keyword column, including column 0, is checked against the known languages.
			if( source.keywordExport.sourceCsv != null )
			{
				source.keywordExport.languageIds		= new RenderPlayerMenuDataLanguageStruct[0];
				text									= source.keywordExport.sourceCsv.text;
				lines									= text.Split("\n"[0]);
				datas									= lines[0].Trim().Replace("\"", string.Empty).Split(";"[0]);
				for( int m = 0; m < datas.Length; m++ )
				{
					if( source.IsLanguage( datas[m] ) )
					{
						language						= new RenderPlayerMenuDataLanguageStruct( datas[m], m );
						source.keywordExport.AddLanguageId( language );
					}
				}
			}
			
			if( source.category.titleCsv != null )
			{
				source.category.languageIds				= new RenderPlayerMenuDataLanguageStruct[0];
				text									= source.category.titleCsv.text;
				lines									= text.Split("\n"[0]);
				datas									= lines[0].Trim().Replace("\"", string.Empty).Split(";"[0]);
				for( int m = 0; m < datas.Length; m++ )
				{
					// The language code sits in parentheses in the category title header: for
					// "title (en)", "(" is at 6, so start is 7, ")" is at 9, and Substring(7, 2)
					// gives "en". Without "(" IndexOf returns -1 and start is 0, so the column is
					// skipped.
					int start							= datas[m].IndexOf( "(" ) + 1;
					int end								= datas[m].IndexOf( ")" );
					if( start > 0 && end > 0 )
					{
						string s						= datas[m].Substring( start, end - start );
						if( source.IsLanguage( s ) )
						{
							language						= new RenderPlayerMenuDataLanguageStruct( s, m );
							source.category.AddLanguageId( language );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Puts quotes around bare 0 to 5 values so a row can be split on quote, semicolon, quote. A 0
	/// becomes an empty quoted field. Replace does not rescan a replaced match, so ";0;0;0;"
	/// becomes ;"";0;""; after the first pass and the middle value is caught by the second; the
	/// forms without a trailing semicolon catch values at the end of a line and ones left between
	/// adjacent 1 to 5 values.
	/// </summary>
	public new virtual string PrepareCSV( string text )
	{
		text				= text.Replace( ";0;", ";\"\";" );
		text				= text.Replace( ";0;", ";\"\";" );
		text				= text.Replace( ";1;", ";\"1\";" );
		text				= text.Replace( ";2;", ";\"2\";" );
		text				= text.Replace( ";3;", ";\"3\";" );
		text				= text.Replace( ";4;", ";\"4\";" );
		text				= text.Replace( ";5;", ";\"5\";" );
		text				= text.Replace( ";1", ";\"1\"" );
		text				= text.Replace( ";2", ";\"2\"" );
		text				= text.Replace( ";3", ";\"3\"" );
		text				= text.Replace( ";4", ";\"4\"" );
		text				= text.Replace( ";5", ";\"5\"" );

		return text;
	}
	
	/// <summary>
	/// Each title export line whose first field splits on "/" into exactly three parts,
	/// main/sub/project, finds or creates the three objects, parents them main under
	/// mainCategoriesObject, sub under main, project under sub, and fills the project's priority
	/// and titles; the header and blank lines do not split into three parts and are skipped.
	/// </summary>
	public new virtual void CreateHierarchy()
	{
		UpdateLanguages();

		int n;
		string[] lines							= null;
		string[] datas							= null;
		string[] split							= null;
		
		string text								= null;
		string mainId							= null;
		string subId							= null;
		string projectId						= null;

		RenderPlayerMenuProjectData projectData		= null;
		string tempText							= null;
		string uaa_data							= null;
		
		if( source.titleExport.sourceCsv != null )
		{
			text					= source.titleExport.sourceCsv.text;
			text					= PrepareCSV( text );
			split					= new string[] { "\";\"" };
			lines					= text.Split("\n"[0]);
			datas					= lines[0].Split( split, System.StringSplitOptions.None );

			foreach( string line in lines )
			{
				text				= line;
				datas				= text.Split( split, System.StringSplitOptions.None );

				string[] ids 		= datas[0].Replace("\"", string.Empty).Split("/"[0]);
				
				if( ids.Length == 3 )
				{
					mainId 			= ids[0];
					subId 			= ids[1];
					projectId		= ids[2];
				
					// Created objects are named after their id so GetMainCategory's name scan can
					// find them after the cache is reset.
					RenderPlayerMenuMainCategoryData mainCategory	= GetMainCategory( mainId );
					if( mainCategory == null )
					{
						GameObject go				= new GameObject();
						go.name						= mainId;
						mainCategory				= go.AddComponent( typeof( RenderPlayerMenuMainCategoryData ) ) as RenderPlayerMenuMainCategoryData;
						go.transform.parent			= mainCategoriesObject.transform;
						// The Set methods add to the cache with Hashtable.Add, which throws on an
						// existing key, so they are only called after the matching Get returned
						// null.
						SetMainCategory( mainId, mainCategory );
					}
					mainCategory.id					= mainId;
					
					if( System.Array.IndexOf( mainCategories, mainCategory ) < 0 )
						mainCategories				= mainCategories.AddArrays( mainCategory );
					
					RenderPlayerMenuSubCategoryData subCategory		= GetSubCategory( mainId, subId );
					if( subCategory == null )
					{
						GameObject go				= new GameObject();
						go.name						= subId;
						subCategory					= go.AddComponent( typeof( RenderPlayerMenuSubCategoryData ) ) as RenderPlayerMenuSubCategoryData;
						go.transform.parent			= mainCategory.transform;
						mainCategory.subCategories 	= mainCategory.subCategories.AddArrays( subCategory );
						subCategory.mainCategory	= mainCategory;
						SetSubCategory( mainId, subId, subCategory );
					}
					subCategory.id					= subId;
					
					// Looks up the bare project id, so projects are keyed by the last path part;
					// two lines with the same last part under different categories share one
					// project.
					projectData			= GetProject( projectId );
					if( projectData == null )
					{
						GameObject go				= new GameObject();
						go.name						= projectId;
						projectData					= go.AddComponent( typeof( RenderPlayerMenuProjectData ) ) as RenderPlayerMenuProjectData;
						go.transform.parent			= subCategory.transform;
						subCategory.projects		= subCategory.projects.AddArrays( projectData );
						projectData.subCategory		= subCategory;
						projectData.mainCategory	= mainCategory;
						SetProject( projectId, projectData );
						
					}
			
					// Emptied here and refilled by CreateSyntheticCategories later in Generate.
					projectData.syntheticCategories		= new RenderPlayerMenuSyntheticCategoryData[0];
	
					if( System.Array.IndexOf( projects, projectData ) < 0 )
						projects						= projects.AddArrays( projectData );
					
					projectData.id						= projectId;
					float priority						= 0;
					// A priority cell that does not parse as a float gives 0.
					if( priorityIndex > -1 )
						if( !float.TryParse( datas[priorityIndex], out priority ) )
							priority					= 0;
					projectData.priority				= priority;
					
					// Rows must have every language column of the header; each becomes a title,
					// "0" meaning empty. rawText keeps the cell as read, while text is converted
					// for right-to-left languages.
					for( n = 0; n < source.titleExport.languageIds.Length; n++ )
					{
						GUITextLanguageData title					= new GUITextLanguageData( source.titleExport.languageIds[n].id, new GUITextData() );
						tempText									= datas[source.titleExport.languageIds[n].columnIndex];
						title.label.rawText							= ( tempText != "0" ) ? tempText : string.Empty;
						uaa_data									= title.label.rawText;
						if( IsRTL( title.id ) )
							uaa_data								= kConverter.TextToRTL( uaa_data );
						title.label.text							= uaa_data;
						
						projectData.AddTitle( title );
						// A Serbian title also yields a second title under the Latin-script
						// language id, converted from both rawText and text.
						if( title.id == kConstants.LANGUAGE_SR )
						{
							GUITextLanguageData title_la 				= new GUITextLanguageData( kConstants.LANGUAGE_SR_LA, new GUITextData() );
							title_la.label.rawText						= kConverter.SerbianCyrillicToLatin( title.label.rawText );
							title_la.label.text							= kConverter.SerbianCyrillicToLatin( title.label.text );
							
							projectData.AddTitle( title_la );
						}
					}
				}
			}
		
			// Read only when a title export exists, since it sits inside that branch; its first
			// field may be a full path, because GetProject keeps only the last part of a
			// three-part id.
			if( source.keywordExport.sourceCsv != null )
			{
				text				= source.keywordExport.sourceCsv.text;
				lines				= text.Split("\n"[0]);
				foreach( string line in lines )
				{
					text			= line;
	
					datas			= text.Trim().Replace("\"", string.Empty).Split(";"[0]);

					projectData		= GetProject( datas[0] );
					if( projectData )
					{
						for( n = 0; n < source.keywordExport.languageIds.Length; n++ )
						{
							GUITextLanguageData keyword				= new GUITextLanguageData( source.keywordExport.languageIds[n].id, new GUITextData() );
							// A keyword column beyond the row's length still adds a keyword for
							// that language, with an empty label.
							if( source.keywordExport.languageIds[n].columnIndex < datas.Length )
							{
								tempText									= datas[source.keywordExport.languageIds[n].columnIndex];
								keyword.label.rawText					= ( tempText != "0" ) ? tempText : string.Empty;
								// Only when both k.service and kService.data are non-null is the
								// displayed text set; otherwise only rawText is filled.
								if( k.service != null && kService.data != null )
								{
									uaa_data							= keyword.label.rawText;
									if( IsRTL( keyword.id ) )
										uaa_data						= kConverter.TextToRTL( uaa_data );
									keyword.label.text					= uaa_data;
								}
							}
							projectData.AddKeyword( keyword );
						}
					}
					else
						Debug.Log( "!projectData - " + datas[0] );
				}
			}
		}
	}
	
	/// <summary>
	/// Expects `source.m3dData.sourceCsv` to be assigned and dereferences it without a check. For
	/// each row naming a known project the icon list is rebuilt from the cells equal to "1" in icon
	/// columns, e.g. with ico_a at column 2 the row a/b/p;1;1 gives icons ["ico_a"]. Quotes and
	/// asterisks are removed first; the header and blank rows reach the log branch unless a project
	/// has that id.
	/// </summary>
	public new virtual void CreateProjectIcons()
	{
		string text				= null;
		string[] lines			= null;
		string[] datas			= null;
		string icon				= null;
		
		text					= source.m3dData.sourceCsv.text;
		lines					= text.Split("\n"[0]);
		datas					= lines[0].Trim().Replace("\"", string.Empty).Replace( "*", string.Empty ).Split(";"[0]);
		foreach( string line in lines )
		{
			text				= line;
			datas				= text.Trim().Replace("\"", string.Empty).Replace( "*", string.Empty ).Split(";"[0]);

			RenderPlayerMenuProjectData projectData		= GetProject( datas[0] );
			if( projectData )
			{
				projectData.icons					= new string[0];
				for( int m = 0; m < source.m3dData.iconIds.Length; m++ )
				{
					if( source.m3dData.iconIds[m].columnIndex < datas.Length )
					{
						icon						= datas[source.m3dData.iconIds[m].columnIndex];
						if( icon == "1" && System.Array.IndexOf( projectData.icons, source.m3dData.iconIds[m].id ) < 0 )
							projectData.icons		= projectData.icons.AddArrays( source.m3dData.iconIds[m].id );
					}
					else
						Debug.Log( "out of index - " + source.m3dData.iconIds[m].id + " " + source.m3dData.iconIds[m].id );
				}
			}
			else
				Debug.Log( "!projectData - " + datas[0] );
		}
	}

	/// <summary>
	/// Adds any header column that IsLanguage accepts and is not yet listed, scanning from column
	/// 0, then adds a language to each project whose cell is neither "0" nor "1"; the LANGUAGE_HU
	/// column is added whatever its cell. For cells "2", "1", "0" only the first adds its language.
	/// The project's language list is not emptied first, so additions build up across runs until
	/// ClearAllSerializableData resets it.
	/// </summary>
	public new virtual void CreateProjectLanguages()
	{
		string text				= null;
		string[] lines			= null;
		string[] datas			= null;
		
		text					= source.languageState.sourceCsv.text;
		lines					= text.Split("\n"[0]);
		datas					= lines[0].Trim().Replace("\"", string.Empty).Replace( "*", string.Empty ).Split(";"[0]);
		for( int m = 0; m < datas.Length; m++ )
		{
			if( source.IsLanguage(datas[m]) )
			{
				RenderPlayerMenuDataLanguageStruct languageData		= new RenderPlayerMenuDataLanguageStruct( datas[m], m );
				if( !source.languageState.HasLanguageId( languageData.id ) )
					source.languageState.languageIds			= source.languageState.languageIds.AddArrays( languageData );
			}
		}

		string language					= null;

		foreach( string line in lines )
		{
			text					= line;
			datas					= text.Trim().Replace("\"", string.Empty).Replace( "*", string.Empty ).Split(";"[0]);

			RenderPlayerMenuProjectData projectData		= GetProject( datas[0] );
			if( projectData )
			{
				for( int m = 0; m < source.languageState.languageIds.Length; m++ )
				{
					if( source.languageState.languageIds[m].columnIndex < datas.Length )
					{
						language		= datas[source.languageState.languageIds[m].columnIndex];
						if( ( language != "0" && language != "1" ) || source.languageState.languageIds[m].id == kConstants.LANGUAGE_HU )
						{
							if( System.Array.IndexOf( projectData.languages, source.languageState.languageIds[m].id ) < 0 )
								projectData.languages	= projectData.languages.AddArrays( source.languageState.languageIds[m].id );
						}
					}
					else
						Debug.Log( "out of index - " + source.languageState.languageIds[m].id + " " + source.languageState.languageIds[m].id );
				}
			}
			else
				Debug.Log( "!projectData - " + datas[0] );
		}
	}

	/// <summary>
	/// Runs after CreateSyntheticCategories has set each project's category list, and hands every
	/// project to each category it lists.
	/// </summary>
	public new virtual void UpdateSyntheticCategories()
	{
		for( int n = 0; n < projects.Length; n++ )
		{
			for( int m = 0; m < projects[n].syntheticCategories.Length; m++ )
			{
				projects[n].syntheticCategories[m].AddProject( projects[n] );
			}
		}
	}

	/// <summary>
	/// Rows of the category CSV read as project id followed by category ids. Every category's
	/// project list and each listed project's category list are emptied and rebuilt, so the links
	/// follow the current CSV; a category's subCategories list is only added to. Ids go through
	/// GetSyntheticCategoryKey so aliases share one category object.
	/// </summary>
	public new virtual void CreateSyntheticCategories()
	{
		if( source.category.sourceCsv != null )
		{
			for( int n = 0; n < syntheticCategories.Length; n++ )
				syntheticCategories[n].projects	= new RenderPlayerMenuProjectData[0];
	
			string[] lines 							= source.category.sourceCsv.text.Split("\n"[0]);;
			for( int m = 0; m < lines.Length; m++ )
			{
				string[] datas						= lines[m].Trim().Replace("\"", string.Empty).Split(";"[0]);
				if( datas.Length > 0 )
				{
					RenderPlayerMenuProjectData projectData	= GetProject( datas[0] );
					if( projectData )
					{
						projectData.syntheticCategories		= new RenderPlayerMenuSyntheticCategoryData[0];
		
						for( int n = 1; n < datas.Length; n++ )
						{
							string syntheticCategoryId							= GetSyntheticCategoryKey( datas[n] );
							if( !kUtils.StringEmpty( syntheticCategoryId ) )
							{
								RenderPlayerMenuSyntheticCategoryData secondaryCategory		= GetSyntheticCategory( syntheticCategoryId );
								if( secondaryCategory == null )
								{
									GameObject go								= new GameObject();
									go.name										= syntheticCategoryId;
									secondaryCategory							= go.AddComponent( typeof( RenderPlayerMenuSyntheticCategoryData ) ) as RenderPlayerMenuSyntheticCategoryData;
									go.transform.parent							= syntheticCategoriesObject.transform;

									SetSyntheticCategory( syntheticCategoryId, secondaryCategory );
								}
								secondaryCategory.SetType( syntheticCategoryId );
								
								if( System.Array.IndexOf( secondaryCategory.projects, projectData ) < 0 )
									secondaryCategory.projects					= secondaryCategory.projects.AddArrays( projectData );
								if( System.Array.IndexOf( secondaryCategory.subCategories, projectData.subCategory ) < 0 )
									secondaryCategory.subCategories				= secondaryCategory.subCategories.AddArrays( projectData.subCategory );
								if( System.Array.IndexOf( projectData.syntheticCategories, secondaryCategory ) < 0 )
									projectData.syntheticCategories				= projectData.syntheticCategories.AddArrays( secondaryCategory );
								
								if( System.Array.IndexOf( syntheticCategories, secondaryCategory ) < 0 )
									syntheticCategories			= syntheticCategories.AddArrays( secondaryCategory );
							}
						}
					}
				}
			}
			
			if( source.category.titleCsv != null )
			{
				lines 							= source.category.titleCsv.text.Split("\n"[0]);;
				for( int m = 1; m < lines.Length; m++ )
				{
					string[] datas						= lines[m].Trim().Replace("\"", string.Empty).Split(";"[0]);
					if( datas.Length > 0 )
					{
						string syntheticCategoryId		= datas[0];
						if( !kUtils.StringEmpty( syntheticCategoryId ) )
						{
							RenderPlayerMenuSyntheticCategoryData secondaryCategory		= GetSyntheticCategory( syntheticCategoryId );
							// Only categories created by the membership pass above get titles;
							// others named here are ignored.
							if( secondaryCategory )
							{
								// A title is added for every known language even without a
								// matching column, in which case it stays empty.
								for( int n = 0; n < source.languages.Length; n++ )
								{
									GUITextLanguageData title					= new GUITextLanguageData( source.languages[n], new GUITextData() );
									for( int i = 0; i < source.category.languageIds.Length; i++ )
										if( source.category.languageIds[i].id == title.id && source.category.languageIds[i].columnIndex < datas.Length )
										{
											title.label.rawText					= datas[source.category.languageIds[i].columnIndex];
											title.label.text					= IsRTL( title.id ) ? kConverter.TextToRTL( title.label.rawText ) : title.label.rawText;
										}
									
									secondaryCategory.AddTitle( title );
									if( title.id == kConstants.LANGUAGE_SR )
									{
										GUITextLanguageData title_la 				= new GUITextLanguageData( kConstants.LANGUAGE_SR_LA, new GUITextData() );
										title_la.label.rawText						= kConverter.SerbianCyrillicToLatin( title.label.rawText );
										title_la.label.text							= kConverter.SerbianCyrillicToLatin( title.label.text );
										
										secondaryCategory.AddTitle( title_la );
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// In play mode kData decides; in edit mode only "ar" counts as right-to-left.
	/// </summary>
	public new virtual bool IsRTL( string languageId )
	{
		bool isRTL			= false;
		if( Application.isPlaying )
			isRTL			= data.IsRightToLeft( languageId );
		else
			isRTL			= languageId == "ar";
			
		return isRTL;
	}

	/// <summary>
	/// Checks the cache under "cat_" plus the id, then scans main categories by GameObject name,
	/// not by their id field, and caches a hit so the next call skips the scan.
	/// </summary>
	public new virtual RenderPlayerMenuMainCategoryData GetMainCategory( string _id )
	{
		RenderPlayerMenuMainCategoryData data		= null;
		if( datas != null )
			data									= GetData( string.Concat( this.mainCategoryPrefix, _id ) ) as RenderPlayerMenuMainCategoryData;
		if( data == null )
		{
			for( int m = 0; m < mainCategories.Length; m++ )
			{
				if( _id == this.mainCategories[m].name )
				{
					data				= mainCategories[m];
					SetData( string.Concat( this.mainCategoryPrefix, _id ), data );
					break;
				}
			}
		}
		return data;
	}

	public new virtual void SetMainCategory( string _id, RenderPlayerMenuMainCategoryData _data )
	{
		_data.id				= _id;
		SetData( string.Concat( this.mainCategoryPrefix, _id ), _data );
	}

	/// <summary>
	/// Same pattern with the key "sub_" + main id + "/" + sub id, matching both the main category's
	/// and the sub category's GameObject names.
	/// </summary>
	public new virtual RenderPlayerMenuSubCategoryData GetSubCategory( string _mainId, string _subId )
	{
		RenderPlayerMenuSubCategoryData data		= null;
		if( datas != null )
			data									= GetData( string.Concat( string.Concat( string.Concat( this.subCategoryPrefix, _mainId ), "/" ), _subId ) ) as RenderPlayerMenuSubCategoryData;
		if( data == null )
		{
			for( int m = 0; m < mainCategories.Length; m++ )
			{
				for( int n = 0; n < mainCategories[m].subCategories.Length; n++ )
				{
					if( kUtils.StringsEqual( _mainId, mainCategories[m].name ) && kUtils.StringsEqual( _subId, mainCategories[m].subCategories[n].name ) )
					{
						data				= mainCategories[m].subCategories[n];
						SetData( string.Concat( string.Concat( string.Concat( this.subCategoryPrefix, _mainId ), "/" ), _subId ), data );
						break;
					}
				}
			}
		}
		return data;
	}

	public new virtual void SetSubCategory( string _mainId, string _subId, RenderPlayerMenuSubCategoryData _data )
	{
		_data.id				= _subId;
		SetData( string.Concat(string.Concat(string.Concat( this.subCategoryPrefix, _mainId ), "/" ), _subId ), _data );
	}

	
	/// <summary>
	/// Tries the index with the id as given, then reduces a three-part path to its last part and
	/// tries the "pro_" cache, then scans every project under every sub category by name. A path
	/// such as "m/s/p" therefore misses the index, whose keys are bare ids, and resolves through
	/// "pro_p". Projects in `projects` but not under any sub category are found only through the
	/// index.
	/// </summary>
	public new virtual RenderPlayerMenuProjectData GetProject( string _id )
	{
		if( searchDataIndexTable.Contains( _id ) )
			return projects[(int)searchDataIndexTable[_id]];
		
		string[] datas						= _id.Split( "/"[0] );
		if( datas.Length == 3 )
			_id								= datas[2];

		RenderPlayerMenuProjectData data		= null;
		if( this.datas != null )
			data									= GetData( string.Concat( this.projectPrefix, _id ) ) as RenderPlayerMenuProjectData;
		if( data == null )
		{
			for( int m = 0; m < mainCategories.Length; m++ )
			{
				for( int n = 0; n < mainCategories[m].subCategories.Length; n++ )
				{
					for( int i = 0; i < mainCategories[m].subCategories[n].projects.Length; i++ )
					{
						if( kUtils.StringsEqual( _id, mainCategories[m].subCategories[n].projects[i].name ) )
						{
							data				= mainCategories[m].subCategories[n].projects[i];
							SetData( string.Concat( this.projectPrefix, _id ), data );
							break;
						}
					}
				}
			}
		}
		return data;
	}

	public new virtual void SetProject( string _id, RenderPlayerMenuProjectData _data )
	{
		_data.id				= _id;
		SetData( string.Concat( this.projectPrefix, _id ), _data );
	}

	/// <summary>
	/// Maps alias ids onto one shared id, e.g. both "tortenelem_okor" and "muveszetek_okor" give
	/// "okor"; any other id is returned unchanged.
	/// </summary>
	private string GetSyntheticCategoryKey( string _id )
	{
		switch( _id )
		{
			case "kemia_altalanos":
				_id			= "kemiaaltalanos";
				break;
			case "kemia_szerves":
				_id			= "kemiaszerves";
				break;
			case "kemia_szervetlen":
				_id			= "kemiaszervetlen";
				break;
			case "tortenelem_oskor":
			case "muveszetek_oskor":
				_id			= "oskor";
				break;
			case "tortenelem_okor":
			case "muveszetek_okor":
				_id			= "okor";
				break;
			case "tortenelem_kozepkor":
			case "muveszetek_kozepkor":
				_id			= "kozepkor";
				break;
			case "tortenelem_ujkor":
			case "muveszetek_ujkor":
				 _id		= "ujkor";
				break;
			case "tortenelem_modernkor":
			case "muveszetek_modernkor":
				_id			= "modernkor";
				break;
		}
		return _id;
	}

	/// <summary>
	/// After alias mapping the scan compares names case-insensitively, but the cache key keeps the
	/// given case, e.g. "OKOR" finds an object named "okor" and caches it as "syn_OKOR".
	/// </summary>
	public new virtual RenderPlayerMenuSyntheticCategoryData GetSyntheticCategory( string _id )
	{
		_id			= GetSyntheticCategoryKey( _id );
		
		RenderPlayerMenuSyntheticCategoryData data		= null;
		if( datas != null )
			data									= GetData( string.Concat( this.syntheticCategoryPrefix, _id ) ) as RenderPlayerMenuSyntheticCategoryData;
		if( data == null )
		{
			for( int m = 0; m < syntheticCategories.Length; m++ )
			{
				if( kUtils.StringsEqual( _id.ToLower(), syntheticCategories[m].name.ToLower() ) )
				{
					data				= syntheticCategories[m];
					SetData( string.Concat( this.syntheticCategoryPrefix, _id ), data );
					break;
				}
			}
		}
		return data;
	}

	public new virtual void SetSyntheticCategory( string _id, RenderPlayerMenuSyntheticCategoryData _data )
	{
		_data.id				= _id;
		SetData( string.Concat( this.syntheticCategoryPrefix, _id ), _data );
	}

	[Boo.Lang.DuckTyped]
	public new virtual object GetData( string _name )
	{
		// Hashtable's indexer gives null for a missing key, which the Get methods treat as a miss.
		return datas[_name];
	}

	public new virtual void SetData( string _name, object _data )
	{
		// Throws ArgumentException if the key is already present.
		datas.Add( _name, _data );
	}

	/// <summary>
	/// Compares with object.Equals, so two nulls count as a match; an empty array gives false and a
	/// null array throws.
	/// </summary>
	public static bool IsObjectInArray( object o, object[] a )
	{
		bool isObjectInArray	= false;
		
		for( int n = 0; n < a.Length; n++ )
			if( object.Equals( o, a[n] ) )
			{
				isObjectInArray	= true;
				break;
			}
		
		return isObjectInArray;
	}
	
	public new virtual void UpdateLanguageChange()
	{
	}
	
	/// <summary>
	/// Expects at least two strings; the second is stored as `languageId`, then every displayed
	/// text is rebuilt.
	/// </summary>
	public new virtual void OnLanguageChanged( object[] @params )
	{
		var _languageId	= (string)@params[0];
		var _toolsLanguageId	= (string)@params[1];
		this.languageId		= _toolsLanguageId;
		
		ResetTexts();
	}

	/// <summary>
	/// Walks the tree rather than `projects`, so a project not under any sub category is not reset.
	/// </summary>
	public new virtual void ResetTexts()
	{
		Debug.Log( "ResetTexts" );
		for( int m = 0; m < mainCategories.Length; m++ )
			for( int n = 0; n < mainCategories[m].subCategories.Length; n++ )
				for( int i = 0; i < mainCategories[m].subCategories[n].projects.Length; i++ )
					mainCategories[m].subCategories[n].projects[i].ResetText();
				
		for( int m = 0; m < syntheticCategories.Length; m++ )
			syntheticCategories[m].ResetText();
	}

	/// <summary>
	/// Empties keyword data on each project and on its serialized copy where one exists.
	/// </summary>
	public new virtual void ClearKeywordData()
	{
		for( int i = 0; i < projects.Length; i++ )
		{
			projects[i].keywordList			= new string[0];
			projects[i].keyword				= null;
			projects[i].keywords			= new GUITextLanguageData[0];
			if( projects[i].serializedData != null )
				projects[i].serializedData.keywords	= new GUITextLanguageData[0];
		}
	}

	/// <summary>
	/// These overloads leave the visibility rules to the access manager and do nothing when none
	/// was found in Awake.
	/// </summary>
	public new virtual void UpdateMainCategoryVisibility()
	{
		if( this.renderPlayerMenuAccessManager )
			this.renderPlayerMenuAccessManager.UpdateVisibility();
	}
	
	public new virtual void UpdateSubCategoryVisibility( string mainCategoryName )
	{
		if( this.renderPlayerMenuAccessManager )
			this.renderPlayerMenuAccessManager.UpdateVisibility( mainCategoryName );
	}

	public new virtual void UpdateProjectVisibility( string mainCategoryName, string subCategoryName )
	{
		if( this.renderPlayerMenuAccessManager )
			this.renderPlayerMenuAccessManager.UpdateVisibility( mainCategoryName, subCategoryName );
	}
	
	/// <summary>
	/// Makes a main category visible exactly when its id is in the list; an empty list hides all of
	/// them.
	/// </summary>
	public new virtual void UpdateMainCategoryVisibility( string[] listArray )
	{
		for( int m = 0; m < mainCategories.Length; m++ )
			if( System.Array.IndexOf( listArray, mainCategories[m].id ) > -1 )
				mainCategories[m].visible		= true;
			else
				mainCategories[m].visible		= false;
	}

	public new virtual void UpdateSubCategoryVisibility( string mainCategoryName, string[] listArray )
	{
		// The main category must exist; a name that GetMainCategory cannot resolve gives null and
		// throws on the next line.
		RenderPlayerMenuMainCategoryData mainCategory	= GetMainCategory( mainCategoryName );
		for( int m = 0; m < mainCategory.subCategories.Length; m++ )
			if( System.Array.IndexOf( listArray, mainCategory.subCategories[m].id ) > -1 )
				mainCategory.subCategories[m].visible	= true;
			else
				mainCategory.subCategories[m].visible	= false;
	}

	/// <summary>
	/// Sets `available` rather than `visible`; the sub category must resolve, as above.
	/// </summary>
	public new virtual void UpdateProjectVisibility( string mainCategoryName, string subCategoryName, string[] listArray )
	{
		RenderPlayerMenuSubCategoryData subCategory	= GetSubCategory( mainCategoryName, subCategoryName );
		for( int m = 0; m < subCategory.projects.Length; m++ )
			if( System.Array.IndexOf( listArray, subCategory.projects[m].id ) > -1 )
				subCategory.projects[m].available	= true;
			else
				subCategory.projects[m].available	= false;
	}
	
	/// <summary>
	/// Uses string equality, which is ordinal and case-sensitive.
	/// </summary>
	public new virtual bool IsStringInArray( string s, string[] array )
	{
		for( int n = 0; n < array.Length; n++ )
			if( array[n] == s )
				return true;
		return false;
	}

	// Serialization
	public new virtual void ClearAllSerializableData()
	{
		for( int m = 0; m < projects.Length; m++ )
			ClearAllSerializableData( projects[m] );
	}
	
	// Serialization
	public new virtual void ClearAllSerializableData( RenderPlayerMenuProjectData projectData )
	{
		projectData.titles		= new GUITextLanguageData[0];
		projectData.languages	= new string[0];
		projectData.icons		= new string[0];
		projectData.keywords	= new GUITextLanguageData[0];
	}

	/// <summary>
	/// The overloads share one pattern: create a ScriptableObject snapshot, fill it with Setup,
	/// pass it to the generic overload with the source GameObject and a postfix, and keep it on the
	/// source's serializedData field.
	/// </summary>
	public new virtual void DoSerializeObject( RenderPlayerMenuProjectTable projectTable )
	{
		SerializableRenderPlayerMenuProjectTable data			= ScriptableObject.CreateInstance( typeof( SerializableRenderPlayerMenuProjectTable ) ) as SerializableRenderPlayerMenuProjectTable;
		data.Setup( projectTable );
		DoSerializeObject( data as System.Object, projectTable.gameObject, string.Empty );
		projectTable.serializedData											= data;
	}

	public new virtual void DoSerializeObject( RenderPlayerMenuProjectData projectData )
	{
		// Projects without titles get no snapshot and keep any previous serializedData.
		if( projectData.titles.Length > 0 )
		{
			SerializableRenderPlayerMenuProjectData data		= ScriptableObject.CreateInstance( typeof( SerializableRenderPlayerMenuProjectData ) ) as SerializableRenderPlayerMenuProjectData;
			data.Setup( projectData, true );
			DoSerializeObject( data as System.Object, projectData.gameObject, string.Empty );
			projectData.serializedData											= data;
		}
	}
	
	/// <summary>
	/// The main container is snapshotted only when it has entries; the title, keyword and category
	/// containers always are, with postfixes that tell the four apart for the same GameObject.
	/// </summary>
	public new virtual void DoSerializeObject( RenderPlayerMenuSearchData renderPlayerMenuSearchData )
	{
		SerializableRenderPlayerMenuSearchData data		= null;
		if( renderPlayerMenuSearchData.searchDataContainer.searchData.Length > 0 )
		{
			data					= ScriptableObject.CreateInstance( typeof( SerializableRenderPlayerMenuSearchData ) ) as SerializableRenderPlayerMenuSearchData;
			data.Setup( renderPlayerMenuSearchData.searchDataContainer, renderPlayerMenuSearchData.projectTable );
			DoSerializeObject( data as System.Object, renderPlayerMenuSearchData.gameObject, string.Empty );
			renderPlayerMenuSearchData.searchDataContainer.serializedData											= data;
		}
		
		data												= ScriptableObject.CreateInstance( typeof( SerializableRenderPlayerMenuSearchData ) ) as SerializableRenderPlayerMenuSearchData;
		data.Setup( renderPlayerMenuSearchData.searchDataTitleContainer, renderPlayerMenuSearchData.projectTable );
		DoSerializeObject( data as System.Object, renderPlayerMenuSearchData.gameObject, "_title" );
		renderPlayerMenuSearchData.searchDataTitleContainer.serializedData						= data;
		
		data												= ScriptableObject.CreateInstance( typeof( SerializableRenderPlayerMenuSearchData ) ) as SerializableRenderPlayerMenuSearchData;
		data.Setup( renderPlayerMenuSearchData.searchDataKeywordContainer, renderPlayerMenuSearchData.projectTable );
		DoSerializeObject( data as System.Object, renderPlayerMenuSearchData.gameObject, "_keyword" );
		renderPlayerMenuSearchData.searchDataKeywordContainer.serializedData					= data;
		
		data												= ScriptableObject.CreateInstance( typeof( SerializableRenderPlayerMenuSearchData ) ) as SerializableRenderPlayerMenuSearchData;
		data.Setup( renderPlayerMenuSearchData.searchDataCategoryContainer , renderPlayerMenuSearchData.projectTable);
		DoSerializeObject( data as System.Object, renderPlayerMenuSearchData.gameObject, "_category" );
		renderPlayerMenuSearchData.searchDataCategoryContainer.serializedData					= data;
	}
	
	public new virtual void DoSerializeObject( RenderPlayerMenuProjectLogoManager logoData )
	{
		SerializableRenderPlayerMenuProjectLogoData data		= ScriptableObject.CreateInstance( typeof( SerializableRenderPlayerMenuProjectLogoData ) ) as SerializableRenderPlayerMenuProjectLogoData;
		data.Setup( logoData );
		DoSerializeObject( data as System.Object, logoData.gameObject, string.Empty );
		logoData.serializedData											= data;
	}
	
	/// <summary>
	/// With the empty body shown, the snapshots are kept only through the serializedData fields.
	/// </summary>
	public new virtual void DoSerializeObject( System.Object data, GameObject go, string postfix )
	{
	}
	
	/// <summary>
	/// For each synthetic category without an "en_us" title, adds one under "en_us" with the label
	/// of its first "en" title, e.g. titles [hu, en] become [hu, en, en_us]; a category with
	/// neither is left as is.
	/// </summary>
	public new virtual void AddEnUs()
	{
		bool foundEnUs	= false;
		for( int n = 0; n < syntheticCategories.Length; n++ )
		{
			foundEnUs						= false;
			for( int m = 0; m < syntheticCategories[n].titles.Length; m++ )
			{
				if( syntheticCategories[n].titles[m].id == "en_us" )
				{
					foundEnUs				= true;
					break;
				}
			}
			if( !foundEnUs )
			{
				for( int m = 0; m < syntheticCategories[n].titles.Length; m++ )
				{
					if( syntheticCategories[n].titles[m].id == "en" )
					{
						GUITextLanguageData title	= new GUITextLanguageData( "en_us", syntheticCategories[n].titles[m].label );
						syntheticCategories[n].titles	= syntheticCategories[n].titles.AddArrays( title );
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The search page is looked up only now, and initialized when one is present.
	/// </summary>
	public new virtual void OnReady()
	{
		menu3DSearchPage			= GameObject.FindObjectOfType(typeof( Menu3DSearchPage ) ) as Menu3DSearchPage;
		if( menu3DSearchPage != null )
			menu3DSearchPage.Initialize();
	}

	/// <summary>
	/// The parameters are not read; loading data just refreshes the titles from XML.
	/// </summary>
	public new virtual void OnDataLoaded( object[] @params )
	{
		UpdateTitlesFromXml();
	}

	/// <summary>
	/// Takes the first child of the loaded language XML as the category list, as PrintXml writes
	/// it, and for each node applies its cim attribute to the synthetic category whose id equals
	/// its nolang_id; nodes with no match are skipped.
	/// </summary>
	public new virtual void UpdateTitlesFromXml()
	{
		XMLNode categories			= null;
		if( kData.language.dataXML != null && kData.language.dataXML.children.Length > 0 )
			categories				= kData.language.dataXML.children[0];
		if( categories != null )
		{
			for( int n = 0; n < categories.children.Length; n++ )
			{
				for( int m = 0; m < syntheticCategories.Length; m++ )
				{
					if( syntheticCategories[m].id == categories.children[n].attributes["nolang_id"] )
					{
						SetSyntheticCategoryTitle( syntheticCategories[m], categories.children[n].attributes["cim"] );
						break;
					}
				}
			}
		}
	}
	
	public new virtual void SetSyntheticCategoryTitle( RenderPlayerMenuSyntheticCategoryData syntheticCategory, string title )
	{
		// Only the first title whose id equals k.data.languageId changes; without one nothing
		// changes.
		for( int m = 0; m < syntheticCategory.titles.Length; m++ )
		{
			if( syntheticCategory.titles[m].id == k.data.languageId )
			{
				syntheticCategory.titles[m].label.SetText( title );
				break;
			}
		}
	}
	public new void Main () {}
}
