using UnityEngine;
using System;

/// <summary>
/// Start and Update are empty, so this component does nothing by itself.
/// </summary>
[System.Serializable]
public class ExportFolder: MonoBehaviour
{
	// Use this for initialization
	public void Start ()
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		
	}
}
