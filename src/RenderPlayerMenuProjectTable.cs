/*
 * Maps project id strings to integer indexes. The ids come from serializedData.projects when a
 * serialized object is assigned, and from the local projects array otherwise; every accessor reads
 * from that same source. Start builds a Hashtable from id to index, and GetProjectIndex rebuilds
 * it on a miss and appends unknown ids to the local array. Ticking serialize hands this component
 * to the data manager's DoSerializeObject.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RenderPlayerMenuProjectTable : MonoBehaviour {
	public SerializableRenderPlayerMenuProjectTable serializedData;
	public bool serialize=false;
	public string[] projects = new string[0];
	protected RenderPlayerMenuDataManager renderPlayerMenuDataManager;
	protected Hashtable indexTable = new Hashtable();
	protected int indexTableSize;
	public virtual void Awake(){
		if((renderPlayerMenuDataManager==null))
			this.GetRenderPlayerMenuDataManager();
	}
	public virtual void Start(){
		this.InitSearchTable();
	}
	public virtual void Update(){
		if(serialize){
			this.Serialize();
			serialize=false;
		}
	}
	public virtual void GetRenderPlayerMenuDataManager(){
		renderPlayerMenuDataManager=((RenderPlayerMenuDataManager)(UnityEngine.Object.FindObjectOfType(typeof(RenderPlayerMenuDataManager))));
	}
	public virtual void Serialize(){
		if((renderPlayerMenuDataManager==null))
			this.GetRenderPlayerMenuDataManager();
		if(renderPlayerMenuDataManager)
			renderPlayerMenuDataManager.DoSerializeObject(this);
	}
	/// <summary>
	/// Duplicate ids map to their last position, and indexTableSize counts distinct ids.
	/// </summary>
	public virtual void InitSearchTable(){
		indexTable.Clear();
		int i;
		if((serializedData!=null)){
			for(i=0; (i<serializedData.projects.Length); i++){
				if((!indexTable.Contains(serializedData.projects[i])))
					indexTable.Add(serializedData.projects[i], i);
				else
					indexTable[serializedData.projects[i]]=i;
			}
		}else
		for(i=0; (i<projects.Length); i++){
			if((!indexTable.Contains(projects[i])))
				indexTable.Add(projects[i], i);
			else
				indexTable[projects[i]]=i;
		}
		indexTableSize=indexTable.Count;
	}
	public virtual string GetProjectByIndex(int index){
		// Expects 0 ≤ index < GetProjectsLength() and reads from the same source as the index
		// table.
		return ((serializedData!=null)?serializedData.projects[index]:projects[index]);
	}
	public virtual int GetProjectsLength(){
		return ((serializedData!=null)?serializedData.projects.Length:projects.Length);
	}
	/// <summary>
	/// Example with local projects a and b: asking for c misses, rebuilds, still misses, appends c
	/// and returns 2. The table is not updated, so the next lookup of c misses once, rebuilds and
	/// then finds 2.
	/// </summary>
	public virtual int GetProjectIndex(string project){
		if((!indexTable.Contains(project)))
			this.InitSearchTable();
		if(indexTable.Contains(project))
			return Mathf.FloorToInt(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(indexTable[project]));
		else {
			int i;
			if((serializedData!=null))
				return serializedData.GetProjectIndex(project);
			else
			for(i=0; (i<projects.Length); i++){
				if((projects[i]==project))
				return i;
			}
			projects=((string[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), projects, new string[]{project})));
			return (projects.Length - 1);
		}
	}
}
