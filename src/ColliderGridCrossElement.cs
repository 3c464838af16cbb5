/*
 * Scales a grid cross marker to match its selection flag, in edit mode as well as in play. Start
 * finds the scene's ColliderGridManager. The uniform scale is that manager's gridScale multiplied
 * by crossScale, or by crossScaleSelected when the cross is selected.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
[ExecuteInEditMode()]
public class ColliderGridCrossElement : MonoBehaviour {
	public bool selected;

	public ColliderGridManager manager;

	private bool lastSelected;

	public virtual  void Start () {
		manager = (ColliderGridManager)UnityEngine.Object.FindObjectOfType(typeof(ColliderGridManager));
	}

	public virtual  void SetScale (bool selected) {
		if (selected) {
			transform.localScale = Vector3.one * manager.gridScale * manager.crossScaleSelected;
		} else {
			transform.localScale = Vector3.one * manager.gridScale * manager.crossScale;
		}
	}

	public virtual  void Update () {
		// lastSelected starts false, so a cross that is selected from the start is rescaled on its
		// first Update, while an unselected one keeps its scale until the flag changes.
		if (lastSelected != selected) {
			SetScale(selected);
			lastSelected = selected;
		}
	}
}
