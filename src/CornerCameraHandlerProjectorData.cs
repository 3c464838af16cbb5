/*
 * Serializable data linking an anchor transform to kText2D items.
 */
using UnityEngine;

[System.Serializable]
public class CornerCameraHandlerProjectorData {
	[HideInInspector]
	public string name;
	public Transform anchor;
	public kText2D[] text2ds = new kText2D[0];
}
