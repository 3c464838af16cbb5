/*
 * Holds one search word together with the distinct projects it refers to, kept in the order they
 * were added.
 */
using System;

[Serializable]
public class RenderPlayerMenuSearchDataStruct {
	public string word;
	public RenderPlayerMenuProjectData[] projects;
	public RenderPlayerMenuSearchDataStruct(){
		projects = new RenderPlayerMenuProjectData[0];
	}
	public RenderPlayerMenuSearchDataStruct(string _word, RenderPlayerMenuProjectData _project){
		projects = new RenderPlayerMenuProjectData[0];
		word=_word;
		this.AddProject(_project);
	}
	/// <summary>
	/// Appends the project only if no entry equals it by ==, so adding the same project again
	/// leaves a single copy.
	/// </summary>
	public virtual void AddProject(RenderPlayerMenuProjectData _project){
		int i;
		bool incP=false;
		for(i=0; (i<projects.Length); i++){
			if((projects[i]==_project)){
				incP=true;
				break;
			}
		}
		if((incP==false))
			projects=((RenderPlayerMenuProjectData[])(Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(RenderPlayerMenuProjectData), projects, new RenderPlayerMenuProjectData[]{_project})));
	}
}
