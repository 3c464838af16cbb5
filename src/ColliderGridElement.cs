/*
 * Hides this grid cell's renderer at start, then, in any frame where the scene's first-found
 * manager sets updateCrossElements, rebuilds the list of cross elements lying on the corners of
 * this cell and, with drawConnections, draws debug lines to them. Without a manager, Update does
 * nothing.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
[ExecuteInEditMode()]
public class ColliderGridElement : MonoBehaviour {
	public bool selected;
	
	/// <summary>
	/// Starts as an empty array so the drawing loop has something to iterate before any scan.
	/// </summary>
	public ColliderGridElement () {
		crossElements = new ColliderGridCrossElement[0];
	}
	
	public ColliderGridCrossElement[] crossElements;

	public ColliderGridManager manager;

	private bool lastSelected;

	public virtual  void Start () {
		manager = (ColliderGridManager)UnityEngine.Object.FindObjectOfType(typeof(ColliderGridManager));
		SetRenderer(false);
	}

	public virtual  void SetRenderer (bool enabled) {
		// The bool cast is Unity's existence test, so objects without a renderer are skipped.
		if ((bool)GetComponent<Renderer>()) {
			GetComponent<Renderer>().enabled = enabled;
		}
	}

	public virtual  void Update () {
		if ((bool)manager) {
			if (manager.updateCrossElements) {
				// The list is cleared first, so rescanning every frame while the flag stays set
				// never adds duplicates.
				crossElements = new ColliderGridCrossElement[0];
				// Half the grid cell diagonal: with gridScale 2, the vector (1,1,1) has length
				// about 1.732.
				float diagonalDistance = (Vector3.one * manager.gridScale * 0.5f).magnitude;
				for (int i = 0; i<manager.crossElements.Length; i++) {
					float currentDistance = Vector3.Distance(manager.crossElements[i].transform.position, transform.position);
					// Cross elements at exactly that distance, within 0.0001, are the corners of
					// this cell and become its neighbours.
					if (Mathf.Abs(diagonalDistance - currentDistance) < 0.0001f) {
						// AddArrays builds a new array, one per match.
						crossElements = (ColliderGridCrossElement[])RuntimeServices.AddArrays(typeof(ColliderGridCrossElement), crossElements, new ColliderGridCrossElement[]{manager.crossElements[i]});
					}
				}
			}
			if (manager.drawConnections) {
				for (int i = 0; i<crossElements.Length; i++) {
					Debug.DrawLine(crossElements[i].transform.position, transform.position);
				}
			}
		}
	}
}
