/*
 * Builds, in the editor, a working copy of a set of template objects: each direct child of the
 * mesh parent is cloned under this object, then x-ray and click templates are matched to those
 * clones by name and cloned too. Each matched click clone gets a DragAndDropClick handler that
 * points at its mesh and x-ray clones. All three are regrouped under a new pivot object placed at
 * the click renderer's bounds centre. EmptyReferences undoes this by destroying every descendant
 * and clearing the three arrays, and Start hides the template parents once the game runs.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;
using System.Linq.Expressions;
using NVorbis;

[System.Serializable()]
[ExecuteInEditMode()]
public class DragAndDropHierarchy : MonoBehaviour {
	/// <summary>
	/// Template root. Only its direct children are cloned, and their order sets the index that the
	/// x-ray and click arrays share.
	/// </summary>
	public GameObject meshParent;
	public GameObject clickParent;
	/// <summary>
	/// A template matches a mesh when its name equals the mesh's name or this prefix plus it, e.g.
	/// "click_" + "heart" = "click_heart".
	/// </summary>
	public String clickPrefix;
	public GameObject xRayParent;
	public String xRayPrefix;
	public Material xRayMaterial;
	public bool createReferences;
	public bool emptyReferences;
	public DragAndDropClick[] clickObjects;
	public GameObject[] meshObjects;
	public GameObject[] xRayObjects;
	public DragAndDropDifficultyClass[] difficultyGroups;
	public float meshBoundsSize;
	/// <summary>
	/// Appended to the mesh's name when regrouping: a mesh "heart" yields "heart_p" for the pivot
	/// and "heart_c", "heart_m" and "heart_x" for its children.
	/// </summary>
	public String clickObjectPostfix;
	public String xRayObjectPostfix;
	public String meshObjectPostfix;
	public String parentObjectPostfix;
	public DragAndDropHierarchy() {
		clickPrefix = "click_";
		xRayPrefix = "xray_";
		clickObjects = new DragAndDropClick[0];
		meshObjects = new GameObject[0];
		xRayObjects = new GameObject[0];
		difficultyGroups = new DragAndDropDifficultyClass[0];
		meshBoundsSize = 1f;
		clickObjectPostfix = "_c";
		xRayObjectPostfix = "_x";
		meshObjectPostfix = "_m";
		parentObjectPostfix = "_p";
	}
	public virtual void EmptyReferences() {
		// The result includes this object's own Transform, hence the comparison below that keeps
		// it alive.
		Component[] components = GetComponentsInChildren(typeof(Transform));
		foreach (var component in components) {
			// Destroying a parent also destroys its descendants later in this list; a destroyed
			// Transform converts to false, so those entries are skipped.
			if ((Transform)component && this.transform != component) {
				DestroyImmediate(((Transform)component).gameObject);
			}
		}

		meshObjects = new GameObject[0];
		clickObjects = new DragAndDropClick[0];
		xRayObjects = new GameObject[0];
	}
	public virtual void CreateReferences() {
		int i;
		if (this.meshParent) {
			// GetComponentsInChildren does not return inactive children, so the template is
			// activated first and deactivated again at the end.
			meshParent.SetActive(true);
			meshObjects = new GameObject[0];
			Component[] components = meshParent.GetComponentsInChildren(typeof(Transform));
			foreach (var component in components) {
				// Only direct children count; deeper descendants come along inside each clone.
				if (meshParent.transform != component && ((Transform)component).parent == meshParent.transform) {
					GameObject meshObject = (GameObject)Instantiate(((Transform)component).gameObject);
					meshObject.transform.parent = this.transform;
					meshObject.transform.position = ((Transform)component).transform.position;
					meshObject.transform.rotation = ((Transform)component).transform.rotation;
					meshObject.name = ((Transform)component).name;
					// Appending in order gives each clone the index that the x-ray and click
					// arrays later reuse.
					meshObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), meshObjects, new GameObject[] { meshObject });
				}

			}

			if (this.xRayParent) {
				xRayParent.SetActive(true);
				// Sized to match meshObjects so index i pairs with mesh i; a mesh with no x-ray
				// template keeps a null entry.
				xRayObjects = new GameObject[meshObjects.Length];
				components = xRayParent.GetComponentsInChildren(typeof(Transform));
				foreach (var component in components) {
					if (xRayParent.transform != component && ((Transform)component).parent == xRayParent.transform) {
						int foundMeshObjectIndex = -1;
						// The first matching mesh wins. This loop runs before the click loop
						// renames the meshes, so it still compares against their original names.
						for (i = 0; i < meshObjects.Length; i++) {
							if (meshObjects[i].name == ((Transform)component).name || RuntimeServices.op_Addition(xRayPrefix, meshObjects[i].name) == ((Transform)component).name) {
								foundMeshObjectIndex = i;
								break;
							}

						}

						if (foundMeshObjectIndex > -1) {
							GameObject xRayObject = (GameObject)Instantiate(((Transform)component).gameObject);
							xRayObject.transform.position = ((Transform)component).transform.position;
							xRayObject.transform.rotation = ((Transform)component).transform.rotation;
							xRayObject.transform.parent = this.transform;
							xRayObject.name = ((Transform)component).name;
							xRayObjects[foundMeshObjectIndex] = xRayObject;
						}
						else {
							Debug.LogWarning("no xRay Object Found");
						}

					}

				}

				xRayParent.SetActive(false);
			}

			if (this.clickParent) {
				clickParent.SetActive(true);
				// A mesh with no matching click template leaves a null entry here, and the final
				// loop skips such entries.
				clickObjects = new DragAndDropClick[meshObjects.Length];
				Component[] components1 = clickParent.GetComponentsInChildren(typeof(Transform));
				foreach (var component1 in components1) {
					if (clickParent.transform != component1 && ((Transform)component1).parent == clickParent.transform) {
						int foundMeshObjectIndex1 = -1;
						for (i = 0; i < meshObjects.Length; i++) {
							if (meshObjects[i].name == ((Transform)component1).name || RuntimeServices.op_Addition(clickPrefix, meshObjects[i].name) == ((Transform)component1).name) {
								foundMeshObjectIndex1 = i;
								break;
							}

						}

						if (foundMeshObjectIndex1 > -1) {
							GameObject clickObject = (GameObject)Instantiate(((Transform)component1).gameObject);
							clickObject.transform.position = ((Transform)component1).transform.position;
							clickObject.transform.rotation = ((Transform)component1).transform.rotation;
							clickObject.transform.parent = this.transform;
							clickObject.name = ((Transform)component1).name;
							clickObject.AddComponent(typeof(DragAndDropClick));
							DragAndDropClick clickHandler = (DragAndDropClick)clickObject.GetComponent(typeof(DragAndDropClick));
							clickHandler.meshObject = meshObjects[foundMeshObjectIndex1];
							// Without an x-ray parent this array may be shorter than meshObjects,
							// so the index is checked before reading.
							if (xRayObjects.Length > foundMeshObjectIndex1)
								clickHandler.xRayObject = xRayObjects[foundMeshObjectIndex1];
							if (xRayMaterial) {
								clickHandler.xRayMaterial = xRayMaterial;
							}

							clickObjects[foundMeshObjectIndex1] = clickHandler;
							String baseName = clickHandler.meshObject.name;
// The pivot sits at the click renderer's bounds centre, so the click template needs a Renderer.
// Setting a Transform's parent keeps its world position, so the children do not move when
// regrouped.
GameObject p = new GameObject(RuntimeServices.op_Addition(baseName, parentObjectPostfix));
					p.transform.position = clickHandler.GetComponent<Renderer>().bounds.center;
					p.transform.parent = this.transform;
							clickHandler.transform.parent = p.transform;
							clickHandler.name = RuntimeServices.op_Addition(baseName, clickObjectPostfix);
							// Click, mesh and x-ray clones take this object's layer, which the
							// camera manager later treats as the default layer.
							clickHandler.gameObject.layer = this.gameObject.layer;
							clickHandler.meshObject.transform.parent = p.transform;
							clickHandler.meshObject.name = RuntimeServices.op_Addition(baseName, meshObjectPostfix);
							clickHandler.meshObject.layer = this.gameObject.layer;
							if (clickHandler.xRayObject) {
								clickHandler.xRayObject.transform.parent = p.transform;
								clickHandler.xRayObject.name = RuntimeServices.op_Addition(baseName, xRayObjectPostfix);
								clickHandler.xRayObject.layer = this.gameObject.layer;
							}
						}
						else {
							Debug.LogWarning("no click Object Found");
						}

					}

				}

				clickParent.SetActive(false);
			}
			else {
				Debug.LogWarning("no click Parent");
			}

			meshParent.SetActive(false);
		}
		else {
			Debug.LogWarning("no mesh Parent");
		}

		i = 0;
		// Runs even when there is no mesh parent, on whatever clickObjects holds; null entries are
		// meshes that had no click template.
		while (i < clickObjects.Length) {
			if (clickObjects[i]) {
				clickObjects[i].GetReferences();
				clickObjects[i].GetMeshBounds();
			}
			++i;
		}
	}
	public virtual void Start() {
		// ExecuteInEditMode makes Start run in the editor too, so the templates are hidden only in
		// play mode.
		if (Application.isPlaying) {
			if (this.meshParent) {
				meshParent.SetActive(false);
			}

			if (this.clickParent) {
				clickParent.SetActive(false);
			}

			if (this.xRayParent) {
				xRayParent.SetActive(false);
			}

		}

	}
	public virtual void Main() {
	}
}
