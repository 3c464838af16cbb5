/*
 * Serializable list of project ids in which a project's position is its index. GetProjectIndex
 * returns the first matching position and appends unknown ids at the end, so for ["a","b"] asking
 * for "c" returns 2 and grows the list. Setup replaces the list with the other table's ids in the
 * same order.
 */
using UnityEngine;

[System.Serializable]
public class SerializableRenderPlayerMenuProjectTable :ScriptableObject
{
	public string[] projects =new string[0];
	//==============================================================
	public virtual int GetProjectIndex (string project)
	{
		for(int i=0; i < projects.Length; i++) {
			if (projects[i] == project) {
				return i;
			}
		}

		projects = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(string), projects, new string[]{ project });
		return projects.Length - 1;
	}
	//==============================================================
	public virtual void Setup (RenderPlayerMenuProjectTable projectTable)
	{
		projects = new string[0];
		for (int i = 0; i < projectTable.projects.Length; i++) {
			projects = (string[])Boo.Lang.Runtime.RuntimeServices.AddArrays (typeof(string), projects, new string[]{ projectTable.projects [i] });
		}
	}
}
