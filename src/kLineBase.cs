/*
 * Editor marker for a line's base end: it draws its own gizmo icon and, when selected, a black
 * line to the linked kLine.
 */
using UnityEngine;
using System;

[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Text Elements/Line/LineBase")]
public class kLineBase : kAsset {
	
	public kLine	line;
	
	
	public kLineBase()
	{
		
	}
	
	
	public override void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "Gizmo Line Base Object");
	}
	
	public override void OnDrawGizmosSelected()
	{
		if(line)
		{
			Gizmos.color = new Color(0,0,0);
			Gizmos.DrawLine(transform.position, line.transform.position);
		}
	}
	
	public override void Main()
	{
	
	}
	
}
