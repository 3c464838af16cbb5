/*
 * Keeps this object at the position and rotation offsets from the first child renderer's object
 * that were measured in Awake. In play mode it also paints that renderer with color.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class KameleonData : MonoBehaviour {
	public Color color = new Color(0.58f, 0.58f, 0.58f, 0.5f);
	public GameObject visualBox;

	public int index;
	public bool seen;

	private Vector3 positionOffset;
	private Vector3 rotationOffset;

	public virtual void Awake() {
		visualBox = GetComponentInChildren(typeof(Renderer)).gameObject;
		positionOffset = transform.position - visualBox.transform.position;
		rotationOffset = transform.eulerAngles - visualBox.transform.eulerAngles;
		// A parent is required. A parent named "Box" with index 3 gives "Box_trans_3".
		gameObject.name = transform.parent.gameObject.name + "_trans_" + index;
	}

	public virtual void Update() {
		if(Application.isPlaying) {
			visualBox.GetComponent< Renderer >().material.color = color;
		}
		// Euler angles are offset componentwise, so the rotation follows visualBox.
		transform.position = positionOffset + visualBox.transform.position;
		transform.eulerAngles = rotationOffset + visualBox.transform.eulerAngles;
	}

	public virtual void Main() {
	}
}
