/*
 * Fetches the control bar's button icon style into iconStyle and sets its left and right margins
 * to padding scaled by kGlobals.skinSize. Ticking getControlButtonIconStyle triggers a one-shot
 * fetch, also in edit mode. During play the style is fetched again every frame while
 * updateIconStyle is true.
 */
using System;
using Boo.Lang;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class Menu3DOnGUIHack : UnityEngine.MonoBehaviour {
	public UnityEngine.GUIStyle iconStyle;
	public int padding = 5;
	public bool getControlButtonIconStyle;
	private bool updateIconStyle = true;
	public virtual void Start() {
		if (UnityEngine.Application.isPlaying) {
		}
	}

	public virtual void Update() {
		if (getControlButtonIconStyle) {
			GetControlButtonIconStyle();
			getControlButtonIconStyle = false;
		}
		if (UnityEngine.Application.isPlaying) {
			if ((bool)k.controlBar && updateIconStyle) {
				GetControlButtonIconStyle();
			}
		}
	}

	public virtual void GetControlButtonIconStyle() {
		if ((bool)k.controlBar) {
			iconStyle = (UnityEngine.GUIStyle)k.controlBar.GetControlButtonIconStyle();
			if (iconStyle != null) {
				// Example: padding 5 at skinSize 1.5 gives FloorToInt(7.5) = 7 on each side.
				iconStyle.margin.left = UnityEngine.Mathf.FloorToInt((float)padding * kGlobals.skinSize);
				iconStyle.margin.right = UnityEngine.Mathf.FloorToInt((float)padding * kGlobals.skinSize);
			}
		}
	}

	public virtual void Main() {
	}
}
