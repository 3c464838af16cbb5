/*
 * Creates an empty root GameObject named "export" at the world origin each time Awake runs, in
 * edit mode as well as in play mode.
 */
using System;
using UnityEngine;


[Serializable]
[ExecuteInEditMode()]
public class CreateExportFolder : MonoBehaviour
{
	public virtual  void Awake()
	{
		GameObject go = new GameObject("export");
		go.transform.parent = null;
		go.transform.position = Vector3.zero;
	}

	public virtual  void Main()
	{
	}
}
