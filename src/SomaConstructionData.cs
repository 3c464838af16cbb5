/*
 * Holds a clone, its mesh filter, a path curve and a 0–1 progress, plus a private snapshot of
 * progress set by UpdateLastProgress and read by GetLastProgress.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SomaConstructionData
{
	public GameObject 		testCubeClone;
	public MeshFilter 		testCubeCloneMeshFilter;

	public PathCurve 		pathCurve;

	[Range(0,1)]
	public float 			progress 			= 0;
	private float 			lastProgress 		= 0;
	
	public virtual void UpdateLastProgress()
	{
		lastProgress = progress;
	}
	
	public virtual float GetLastProgress()
	{
		return lastProgress;
	}	
}
