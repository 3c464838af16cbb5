/*
 * Serializable record of one Bezier point: anchor, two control points, weights and rotation, with
 * no behaviour.
 */
using UnityEngine; 

[System.Serializable] 
public class BezierCurvePointStruct
{
	[HideInInspector] public string name = string.Empty;
 	public Transform anchor;
	public Vector3 anchorPosition;
	public Vector3 controlPoint1;
	public Vector3 controlPoint2;
	public Vector2 weights;
	public Vector3 rotation;
}
