/*
 * An edit-mode MonoBehaviour with no behaviour of its own, since Main is empty.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[System.Serializable]
public class AnimationClipEditor : MonoBehaviour {
	public void Main() {
	
	}
}
