/*
 * Maps each project's main and sub category pair to a synthetic category and assigns those as the
 * projects' main synthetic categories. It then rebalances that assignment and writes HTML tables
 * to disk for inspection. Update works as an inspector-driven command loop: it seeds categoryData
 * once through InitCategoryData, which fills the table with AddCategoryData. It then runs
 * SetMainSyntheticCategory, OptimizeMainSyntheticCategory and WriteTable once each when their flag
 * is set, and clears the flag afterwards. SetMainSyntheticCategory should run before the
 * optimization, because it empties the excluded list that the optimization fills, and both change
 * projects held by the shared renderPlayerMenuDataManager.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;

/// <summary>
/// With ExecuteInEditMode, Update also runs in the editor, so ticking one of the boolean fields in
/// the inspector performs its step without entering play mode.
/// </summary>
[ExecuteInEditMode]
[Serializable]
public class RenderPlayerMenuProjectLogoManager : MonoBehaviour {
	/// <summary>
	/// Lookup table of entries mapping a (main category, sub category) pair to a synthetic
	/// category; while it is empty, Update rebuilds it through InitCategoryData.
	/// </summary>
	public RenderPlayerMenuProjectLogoManagerCategoryData[] categoryData = new RenderPlayerMenuProjectLogoManagerCategoryData[0];
	public SerializableRenderPlayerMenuProjectLogoData serializedData;
	public bool setMainSyntheticCategory = false;
	public bool optimizeMainSyntheticCategory = false;
	public bool writeTable = false;
	/// <summary>
	/// Remaining number of rebalancing passes; OptimizeMainSyntheticCategory decrements it once per
	/// pass and does not restore it, so a second run needs it set again.
	/// </summary>
	public int iteration=3;
	public RenderPlayerMenuDataManager renderPlayerMenuDataManager;
	/// <summary>
	/// Categories the rebalancing has settled and will no longer pick as the smallest;
	/// SetMainSyntheticCategory empties it and OptimizeMainSyntheticCategory adds to it.
	/// </summary>
	private RenderPlayerMenuSyntheticCategoryData[] excludedSyntheticCategories = new RenderPlayerMenuSyntheticCategoryData[0];
	public virtual void Awake(){}
	public virtual void Start(){}
	public virtual void Update(){
		// If no data manager can be found, AddCategoryData adds nothing, the table stays empty and
		// this branch retries on the next Update.
		if((categoryData.Length==0))
			this.InitCategoryData();
		// The steps run in this order within one frame, so setting all three flags maps the
		// categories, rebalances them, then writes the table from the result.
		if(setMainSyntheticCategory){
			this.SetMainSyntheticCategory();
			setMainSyntheticCategory=false;
		}
		if(optimizeMainSyntheticCategory){
			this.OptimizeMainSyntheticCategory();
			optimizeMainSyntheticCategory=false;
		}
		if(writeTable){
			this.WriteTable();
			writeTable=false;
		}
	}
	public virtual SerializableRenderPlayerMenuProjectLogoDataStruct[] GetSerializedProjectData(){
		// Returns an empty array rather than null when nothing has been serialized.
		return ((serializedData!=null)?serializedData.projectData:new SerializableRenderPlayerMenuProjectLogoDataStruct[0]);
	}
	public virtual SerializableRenderPlayerMenuProjectLogoDataStruct[] GetProjectData(){
		int i;
		SerializableRenderPlayerMenuProjectLogoDataStruct[] projectDataArray = new SerializableRenderPlayerMenuProjectLogoDataStruct[0];
		// Collects an (id, synthetic category type) pair for each project that exists and has a
		// main synthetic category; the result array grows by one element per hit.
		for(i=0; (i<renderPlayerMenuDataManager.projects.Length); i++){
			if((renderPlayerMenuDataManager.projects[i] && renderPlayerMenuDataManager.projects[i].mainSyntheticCategory))
				projectDataArray = ((SerializableRenderPlayerMenuProjectLogoDataStruct[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(SerializableRenderPlayerMenuProjectLogoDataStruct), projectDataArray, new SerializableRenderPlayerMenuProjectLogoDataStruct[]{new SerializableRenderPlayerMenuProjectLogoDataStruct(renderPlayerMenuDataManager.projects[i].id, renderPlayerMenuDataManager.projects[i].mainSyntheticCategory.type)})));
			else
				Debug.Log((("!renderPlayerMenuDataManager.projects[i].mainSyntheticCategory" + ((!(renderPlayerMenuDataManager.projects[i]!=null))?String.Empty:(" - " + renderPlayerMenuDataManager.projects[i].id)))));
		}
		
		return projectDataArray;
	}
	/// <summary>
	/// Linear search comparing by ==; an empty array gives false.
	/// </summary>
	public virtual bool IsSyntheticCategoryInArray(RenderPlayerMenuSyntheticCategoryData syntheticCategory, RenderPlayerMenuSyntheticCategoryData[] array){
		int i;
		for(i=0; (i<array.Length); i++){
			if((array[i] == syntheticCategory))
				return true;
		}
		return false;
	}
	/// <summary>
	/// Greedy rebalancing of main synthetic categories. Each pass counts, for every non-Menu
	/// category, its projects whose main category is that category. It takes the smallest category
	/// not yet excluded and moves one project into it from the largest category it can. For
	/// example, with counts A=5, B=2 and C=3, B is chosen; of B's projects whose main category is A
	/// (5) or C (3), the one in A moves, giving A=4 and B=3.
	/// </summary>
	public virtual void OptimizeMainSyntheticCategory(){
		int changed=1;
		string htmlText=String.Empty;
		htmlText = (htmlText + ("<table>" + "\n"));
		int i;
		// A header row names each non-Menu category; every pass below adds one row of counts in
		// the same column order.
		htmlText = (htmlText + ("<tr>" + "\n"));
		for(i=0; (i<renderPlayerMenuDataManager.syntheticCategories.Length); i++){
			if((renderPlayerMenuDataManager.syntheticCategories[i].type != RenderPlayerMenuSyntheticCategoryType.Menu)){
				htmlText = (htmlText + "<td>");
				htmlText = (htmlText + renderPlayerMenuDataManager.syntheticCategories[i].name);
				htmlText = (htmlText + "</td>");
			}
		}
		htmlText = (htmlText + ("</tr>" + "\n"));
		// The number of passes is bounded by iteration, and a pass that finds no candidate still
		// uses one up.
		while (((changed>0) && (iteration>0))){
			RenderPlayerMenuSyntheticCategoryData optimalSyntheticCategory = null;
			// Sentinel larger than any count expected here; the strict < keeps the earliest
			// category when counts tie.
			int optimalProjectCount=999999999;
			int currentProjectCount=0;
			string oddEven=String.Empty;
			// Indexed like syntheticCategories; entries for Menu categories stay 0, so projects
			// whose main category is a Menu category score 0 below.
			int[] projectCounts = new int[renderPlayerMenuDataManager.syntheticCategories.Length];
			for(i=0; (i<renderPlayerMenuDataManager.syntheticCategories.Length); i++){
				if((renderPlayerMenuDataManager.syntheticCategories[i].type != RenderPlayerMenuSyntheticCategoryType.Menu)){
					currentProjectCount = this.GetBaseProjectCount(renderPlayerMenuDataManager.syntheticCategories[i]);
					projectCounts[i]=currentProjectCount;
					if((currentProjectCount < optimalProjectCount)){
						if((this.IsSyntheticCategoryInArray(renderPlayerMenuDataManager.syntheticCategories[i], excludedSyntheticCategories)==false)){
							optimalProjectCount=currentProjectCount;
							optimalSyntheticCategory=renderPlayerMenuDataManager.syntheticCategories[i];
						}
					}
				}
			}
			if(optimalSyntheticCategory){
				RenderPlayerMenuProjectData magicProject = null;
				int magicProjectCount=0;
				// The chosen project is loaded as soon as it is picked, so the priority comparison
				// and the step that follows this loop always use the current best.
				for(i=0; (i<optimalSyntheticCategory.projects.Length); i++){
					int projectCount;
					// Scores the project by the pre-move size of its current main category, looked
					// up in projectCounts; a category absent from the list scores 0.
					projectCount = this.GetBaseProjectCount(optimalSyntheticCategory.projects[i].mainSyntheticCategory, renderPlayerMenuDataManager.syntheticCategories, projectCounts);
					// A project qualifies only if its score is above 0 and above the best so far,
					// and it replaces the current pick only if its priority is not lower, so a
					// project in a 0-count category is never moved.
					if((projectCount > magicProjectCount)){
						if(((magicProject == null) || !(optimalSyntheticCategory.projects[i].priority < magicProject.priority))){
							magicProjectCount=projectCount;
							magicProject=optimalSyntheticCategory.projects[i];
						}
					}
				}
				if(magicProject){
					Debug.Log((((((optimalSyntheticCategory.name + ": ") + magicProject.name) + ".mainSyntheticCategory: ") + magicProject.mainSyntheticCategory.name) + " <- " + optimalSyntheticCategory.name));
					// A project taken from another category is a real move; if the best pick
					// already belonged here, the category is marked excluded so later passes
					// choose a different smallest one.
					if((magicProject.mainSyntheticCategory!=optimalSyntheticCategory))
						changed=1;
					else if((this.IsSyntheticCategoryInArray(optimalSyntheticCategory, excludedSyntheticCategories)==false))
						excludedSyntheticCategories=((RenderPlayerMenuSyntheticCategoryData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(RenderPlayerMenuSyntheticCategoryData), excludedSyntheticCategories, new RenderPlayerMenuSyntheticCategoryData[]{optimalSyntheticCategory})));
					else
						changed=0;
					// The move is applied in place on the shared project, so the row written below
					// and the next pass see the new counts.
					magicProject.mainSyntheticCategory=optimalSyntheticCategory;
				}
			}
			htmlText = (htmlText + ("<tr>" + "\n"));
			for(i=0; (i<renderPlayerMenuDataManager.syntheticCategories.Length); i++){
				// Highlights the column of the category chosen in this pass; the counts in this
				// row are recomputed after the move.
				if((renderPlayerMenuDataManager.syntheticCategories[i]==optimalSyntheticCategory))
					oddEven=" style=\"background-color: #ddeeff\"";
				else
					oddEven=String.Empty;
				if((renderPlayerMenuDataManager.syntheticCategories[i].type != RenderPlayerMenuSyntheticCategoryType.Menu)){
					htmlText = (htmlText + ("<td" + oddEven + ">"));
					htmlText = (htmlText + this.GetBaseProjectCount(renderPlayerMenuDataManager.syntheticCategories[i]));
					htmlText = (htmlText + "</td>");
				}
			}
			htmlText = (htmlText + ("</tr>" + "\n"));
			--iteration;
		}
		htmlText = (htmlText + "</table>");
		// Written relative to the process working directory, replacing any earlier file.
		this.SaveFile(htmlText, "debugTable.html");
	}
	/// <summary>
	/// Returns the precomputed count stored at the category's position in syntheticCategories, so
	/// the two arrays must be parallel; a category not in the array gives 0.
	/// </summary>
	public virtual int GetBaseProjectCount(RenderPlayerMenuSyntheticCategoryData syntheticCategory, RenderPlayerMenuSyntheticCategoryData[] syntheticCategories, int[] projectCounts){
		int i;
		for(i=0; (i<syntheticCategories.Length); i++){
			if((syntheticCategories[i]==syntheticCategory))
				return projectCounts[i];
		}
		return 0;
	}
	/// <summary>
	/// Counts only projects listed under this category whose main synthetic category is this same
	/// category; projects listed elsewhere that point here are not included.
	/// </summary>
	public virtual int GetBaseProjectCount(RenderPlayerMenuSyntheticCategoryData syntheticCategory){
		int i;
		int count=0;
		for(i=0; (i<syntheticCategory.projects.Length); i++){
			if((syntheticCategory.projects[i].mainSyntheticCategory==syntheticCategory))
				count += 1;
		}
		return count;
	}
	/// <summary>
	/// Empties the excluded list, then sets each project's main synthetic category from
	/// categoryData by matching both its main and sub category. Projects with no match keep their
	/// current value, and if several entries matched, the last would win. Does nothing without a
	/// data manager.
	/// </summary>
	public virtual void SetMainSyntheticCategory(){
		excludedSyntheticCategories=new RenderPlayerMenuSyntheticCategoryData[0];
		if(renderPlayerMenuDataManager){
			int i;
			int j;
			for(i=0; (i<renderPlayerMenuDataManager.projects.Length); i++){
				for(j=0; (j<categoryData.Length); j++){
					if(((categoryData[j].mainCategory==renderPlayerMenuDataManager.projects[i].mainCategory) && (categoryData[j].subCategory==renderPlayerMenuDataManager.projects[i].subCategory)))
						renderPlayerMenuDataManager.projects[i].mainSyntheticCategory=categoryData[j].syntheticCategory;
				}
			}
		}
	}
	/// <summary>
	/// Returns the synthetic category of the first entry matching both categories, or null when
	/// none match; WriteTable uses it as the expected category.
	/// </summary>
	public virtual RenderPlayerMenuSyntheticCategoryData GetSyntheticCategory(RenderPlayerMenuMainCategoryData mainCategory, RenderPlayerMenuSubCategoryData subCategory){
		int i;
		for(i=0; (i<categoryData.Length); i++){
			if(((categoryData[i].mainCategory==mainCategory) && (categoryData[i].subCategory==subCategory)))
				return categoryData[i].syntheticCategory;
		}
		return null;
	}
	/// <summary>
	/// Writes categoryTable.html with one row per project: its id, the synthetic category
	/// categoryData maps it to, and the category in the project's own list with the fewest
	/// projects. Green marks agreement and red marks disagreement.
	/// </summary>
	public virtual void WriteTable(){
		string table=String.Empty;
		table = (table + ("<table border=\"1\">" + "\n"));
		int i;
		int j;
		for(i=0; (i<renderPlayerMenuDataManager.projects.Length); i++){
			RenderPlayerMenuSyntheticCategoryData syntheticCategory = this.GetSyntheticCategory(renderPlayerMenuDataManager.projects[i].mainCategory, renderPlayerMenuDataManager.projects[i].subCategory);
			bool inc=false;
			// The second cell is green when the mapped category appears in the project's own
			// syntheticCategories list.
			for(j=0; (j<renderPlayerMenuDataManager.projects[i].syntheticCategories.Length); j++){
				if((renderPlayerMenuDataManager.projects[i].syntheticCategories[j] == syntheticCategory)){
					inc=true;
					break;
				}
			}
			string oddEven=String.Empty;
			if(inc)
				oddEven=" style=\"background-color: #33dd33\"";
			else
				oddEven=" style=\"background-color: #dd3333\"";
			table = (table + ("<tr>" + "\n"));
			table = (table + ("<td>" + "\n"));
			table = (table + (renderPlayerMenuDataManager.projects[i].id + "\n"));
			table = (table + ("</td>" + "\n"));
			table = (table + (("<td" + oddEven + ">") + "\n"));
			if(syntheticCategory)
				table = (table + (syntheticCategory.id + "\n"));
			table = (table + ("</td>" + "\n"));
			RenderPlayerMenuSyntheticCategoryData prefiredCategory = null;
			int shoDup=999999999;
			// Picks the category with the fewest projects in the project's list; the strict <
			// keeps the first one on ties, and an empty list leaves it null.
			for(j=0; (j<renderPlayerMenuDataManager.projects[i].syntheticCategories.Length); j++){
				int pC = renderPlayerMenuDataManager.projects[i].syntheticCategories[j].projects.Length;
				if((pC < shoDup)){
					prefiredCategory=renderPlayerMenuDataManager.projects[i].syntheticCategories[j];
					shoDup=pC;
				}
			}
			// With no mapping and an empty list, both values are null, so the cell comes out
			// green.
			if((prefiredCategory==syntheticCategory))
				oddEven=" style=\"background-color: #33dd33\"";
			else
				oddEven=" style=\"background-color: #dd3333\"";
			table = (table + (("<td" + oddEven + ">") + "\n"));
			if(syntheticCategory)
				table = (table + (syntheticCategory.projects.Length + " " + ((!(prefiredCategory!=null))?"?":prefiredCategory.name)));
			table = (table + ("</td>" + "\n"));
			table = (table + ("</tr>" + "\n"));
		}
		table = (table + ("</table>" + "\n"));
		this.SaveFile(table, "categoryTable.html");
	}
	public virtual void SaveFile(string text, string filePath){
		// Overwrites the file, since append is false, and writes UTF-8 with a byte order mark.
		StreamWriter tw = new StreamWriter( filePath, false, new UTF8Encoding(true) );
		tw.Write(text);
		tw.Close();
	}
	/// <summary>
	/// Appends one mapping entry built from the data manager's three lookups; the entry is added
	/// whatever they return, and nothing is added without a manager.
	/// </summary>
	public virtual void AddCategoryData(string mainCategoryId, string subCategoryId, string projectId){
		if(renderPlayerMenuDataManager){
			RenderPlayerMenuMainCategoryData mainCategory = renderPlayerMenuDataManager.GetMainCategory(mainCategoryId);
			RenderPlayerMenuSubCategoryData subCategory = renderPlayerMenuDataManager.GetSubCategory(mainCategoryId, subCategoryId);
			RenderPlayerMenuSyntheticCategoryData syntheticCategory = renderPlayerMenuDataManager.GetSyntheticCategory(projectId);
			categoryData = ((RenderPlayerMenuProjectLogoManagerCategoryData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(RenderPlayerMenuProjectLogoManagerCategoryData), categoryData, new RenderPlayerMenuProjectLogoManagerCategoryData[]{new RenderPlayerMenuProjectLogoManagerCategoryData(mainCategory, subCategory, syntheticCategory)})));
		}
	}
	/// <summary>
	/// Fills categoryData with fixed id triples, first finding the data manager in the scene if
	/// none is assigned. Several pairs share one synthetic id, and some sub category ids repeat
	/// under different main categories, so matching always uses both ids.
	/// </summary>
	public virtual void InitCategoryData(){
		if((renderPlayerMenuDataManager==null))
			renderPlayerMenuDataManager=((RenderPlayerMenuDataManager)(UnityEngine.Object.FindObjectOfType(typeof(RenderPlayerMenuDataManager))));
		//common
		this.AddCategoryData("ANY","irodalom","muveszetek");
		this.AddCategoryData("ANY","nyelvtan","muveszetek");
		//bio
		this.AddCategoryData("BIO","allat","elovilag");
		this.AddCategoryData("BIO","ember","ember");
		this.AddCategoryData("BIO","micro","kemiaszerves");
		this.AddCategoryData("BIO","noveny","elovilag");
		//enk
		this.AddCategoryData("ENK","hangszer","zene");
		//fiz
		this.AddCategoryData("FIZ","elektro","fizika");
		this.AddCategoryData("FIZ","kvantum","fizika");
		this.AddCategoryData("FIZ","mechanika","fizika");
		this.AddCategoryData("FIZ","termo","fizika");
		//fol
		this.AddCategoryData("FOL","altalanos","foldrajz");
		this.AddCategoryData("FOL","tarsadalom","gazdasag");
		this.AddCategoryData("FOL","termeszet","foldrajz");
		//kem
		this.AddCategoryData("KEM","fizikai","kemiaaltalanos");
		this.AddCategoryData("KEM","szerves","kemiaszerves");
		this.AddCategoryData("KEM","szervetlen","kemiaszervetlen");
		//mat
		this.AddCategoryData("MAT","algebra","matematika");
		this.AddCategoryData("MAT","diszkretmat","matematika");
		this.AddCategoryData("MAT","geometria","matematika");
		this.AddCategoryData("MAT","logika","matematika");
		this.AddCategoryData("MAT","valszam","matematika");
		//tch
		this.AddCategoryData("TCH","energia","gazdasag");
		this.AddCategoryData("TCH","gyartas","gazdasag");
		this.AddCategoryData("TCH","kozlekedes","kozlekedes");
		//ter
		this.AddCategoryData("TER","elovilag","elovilag");
		this.AddCategoryData("TER","tajekozodas","technika");
		this.AddCategoryData("TER","testunk","elovilag");
		//tor
		this.AddCategoryData("TOR","kozepkor","kozepkor");
		this.AddCategoryData("TOR","modernkor","modernkor");
		this.AddCategoryData("TOR","okor","okor");
		this.AddCategoryData("TOR","oskor","oskor");
		this.AddCategoryData("TOR","ujkor","ujkor");
		//viz
		this.AddCategoryData("VIZ","kozepkor","kozepkor");
		this.AddCategoryData("VIZ","modernkor","modernkor");
		this.AddCategoryData("VIZ","okor","okor");
		this.AddCategoryData("VIZ","oskor","oskor");
		this.AddCategoryData("VIZ","ujkor","ujkor");
	}
	public virtual void Main(){}
}
