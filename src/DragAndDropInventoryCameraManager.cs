/*
 * Keeps a second camera that draws one spare layer on top of the drag-and-drop camera's image. It
 * moves the mesh of a selected click object that is not yet in place onto that layer, so the mesh
 * shows over the scene. Awake chooses the layer. Update creates and places the camera the first
 * time it is needed, keeps its enabled state and field of view in step each frame, and then sets
 * the click object's mesh layer.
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
using System.Linq.Expressions;
using NVorbis;

[System.Serializable()]
public class DragAndDropInventoryCameraManager : MonoBehaviour {
	public DragAndDropHierarchy dragAndDropHierarchy;
	public kCameraControl dragAndDropCamera;
	public Camera inventoryCamera;
	public int inventoryLayer;
	public DragAndDropClick clickObject;
	kCameraControl activeCamera;
	int[] unrenderedLayers;
	public DragAndDropInventoryCameraManager() {
		inventoryLayer = -1;
		unrenderedLayers = new int[0];
	}
	public virtual void Awake() {
		if (inventoryLayer == -1) {
			// Takes the last returned layer. Any inspector value other than -1 skips this, and an
			// empty result leaves -1.
			unrenderedLayers = k.cameraManager.GetUnrenderedLayers();
			if (unrenderedLayers.Length > 0) {
				inventoryLayer = unrenderedLayers[unrenderedLayers.Length - 1];
			}

		}

	}
	public virtual void Start() {
	}
	public virtual void PlaceInventoryCamera() {
		if (inventoryCamera != null) {
			inventoryCamera.transform.parent = dragAndDropCamera.transform;
			inventoryCamera.transform.localPosition = Vector3.zero;
			inventoryCamera.transform.localRotation = Quaternion.identity;
			// Example: layer 30 gives a mask of 1 << 30, so this camera renders only that layer.
			inventoryCamera.cullingMask = 1 << inventoryLayer;
			// Draws over the main camera's image, clearing only the depth buffer, with depth one higher
			// so it renders afterwards.
			inventoryCamera.clearFlags = CameraClearFlags.Depth;
			inventoryCamera.depth = dragAndDropCamera.GetComponent<Camera>().depth + 1;
			// Starts disabled; Update then switches it on and off together with the drag-and-drop
			// camera.
			inventoryCamera.enabled = false;
		}

	}
	public virtual void Update() {
		if (dragAndDropCamera != null) {
			if (inventoryCamera == null) {
				GameObject inventoryCameraObject = new GameObject("inventoryCamera");
				inventoryCamera = (Camera)inventoryCameraObject.AddComponent(typeof(Camera));
				PlaceInventoryCamera();
			}

			if (activeCamera != k.cameraManager.GetCurrentCamera()) {
				activeCamera = k.cameraManager.GetCurrentCamera();
			}

			if (inventoryCamera != null) {
				inventoryCamera.enabled = dragAndDropCamera.GetComponent<Camera>().enabled;
				inventoryCamera.fieldOfView = activeCamera.GetComponent<Camera>().fieldOfView;
			}

		}

		if (clickObject != null)
			UpdateClickObject(clickObject);
	}
	public virtual int GetDefaultLayer() {
		// Falls back from the first click object's layer, to the hierarchy's own layer, to this
		// object's layer. CreateReferences sets click objects to the hierarchy's layer when it
		// creates them.
		return (dragAndDropHierarchy != null) ? (
			(dragAndDropHierarchy.clickObjects.Length > 0 && dragAndDropHierarchy.clickObjects[0] != null) ? (dragAndDropHierarchy.clickObjects[0]).gameObject.layer : ((Component)dragAndDropHierarchy).gameObject.layer
		) : this.gameObject.layer;
	}
	public virtual void UpdateClickObject(DragAndDropClick clickObject) {
		// A selected object that InPlace reports as not in place gets the inventory layer; any
		// other state restores the default layer, and this is reapplied every frame.
		if (clickObject.selected == true && clickObject.InPlace() == false)
			clickObject.SetMeshLayer(inventoryLayer);
		else
			clickObject.SetMeshLayer(GetDefaultLayer());
	}
}
