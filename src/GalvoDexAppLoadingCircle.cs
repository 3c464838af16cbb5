/*
 * Spins its RectTransform around the z axis each frame, turning speed degrees per second
 * regardless of frame rate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GalvoDexAppLoadingCircle : MonoBehaviour {
	private RectTransform thisRect;
	public float speed = 200f;
	public void Start() {
		thisRect = GetComponent<RectTransform>();
	}
	public void Update() {
		thisRect.Rotate(0, 0, speed*Time.deltaTime);
	}
	public void Main() {
	}
}
