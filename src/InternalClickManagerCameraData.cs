/*
 * Groups click events under a set of cameras. Start puts every event's colliders on a layer shared
 * by all listed cameras. SetActive passes a new state to the events only when the state changes.
 * Update runs every frame, edit mode included; it rebuilds the inspector label from the camera
 * names and turns an addEventData assignment into a new event entry.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class InternalClickManagerCameraData {
	[HideInInspector]
	public string name;
	
	public kCameraControl[] cameraControls;
	public InternalClickManagerEventData[] eventData;
	public TemplateEvent addEventData;
	
	public InternalClickManagerCameraData () {
		cameraControls = new kCameraControl[0];
		eventData = new InternalClickManagerEventData[0];
	}
	
	private InternalClickManagerEventData newInternalClickManagerEventData;

	private InternalClickManager internalClickManager;

	private bool active;

	public virtual  void Start () {
		for (int i = 0; i<eventData.Length; i++) {
			eventData[i].Start(GetFirstLayer(cameraControls));
		}
	}

	public virtual  void SetActive (bool _active) {
		if (active != _active) {
			for (int i = 0; i<eventData.Length; i++) {
				eventData[i].SetActive(_active);
			}
			active = _active;
		}
	}

	public virtual  void SetInternalClickManager (InternalClickManager _internalClickManager) {
		internalClickManager = _internalClickManager;
		for (int i = 0; i<eventData.Length; i++) {
			eventData[i].SetInternalClickManager(internalClickManager);
		}
	}

	/// <summary>
	/// Scans layers 0 to 31 and returns the lowest layer for which
	/// k.cameraManager.IsLayerOnLayerMask holds against every camera's culling mask, or -1 if there
	/// is none. With an empty camera list no layer can fail, so the result is 0.
	/// </summary>
	public virtual  int GetFirstLayer (kCameraControl[] cameraControls) {
		int i = 0;
		int j = 0;
		while ((i<32)) {
			bool layerIsOnAllCameras = true;
			for (j = 0; j<cameraControls.Length; j++) {
				if (k.cameraManager.IsLayerOnLayerMask(i, cameraControls[j].camera.cullingMask) == false) {
					layerIsOnAllCameras = false;
					break;
				}
			}
			if (layerIsOnAllCameras) {
				return i;
			}
			i++;
		}
		return -1;
	}

	public virtual  void Update () {
		name = string.Empty;
		for (int i = 0; i<cameraControls.Length; i++) {
			if (cameraControls[i] != null) {
				name = RuntimeServices.op_Addition(name, RuntimeServices.op_Addition(cameraControls[i].name, " "));
			}
		}
		// addEventData acts as an inspector drop slot: the event is appended as a new entry and
		// the slot is cleared, so it is added only once.
		if ((bool)addEventData) {
			newInternalClickManagerEventData = new InternalClickManagerEventData();
			newInternalClickManagerEventData.templateEvent = addEventData;
			eventData = (InternalClickManagerEventData[])RuntimeServices.AddArrays(typeof(InternalClickManagerEventData), eventData, new InternalClickManagerEventData[]{newInternalClickManagerEventData});
			addEventData = null;
		}
		for (int i = 0; i<eventData.Length; i++) {
			eventData[i].Update();
		}
	}
}
