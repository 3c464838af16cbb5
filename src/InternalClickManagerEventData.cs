/*
 * Ties one template event to a list of collider objects that carry ColliderClickHandler. Start
 * moves each collider onto the given layer and hides its renderer, and SetActive shows or hides
 * the colliders. Update is driven each frame by the camera entry; it refreshes the label and, when
 * addCollider is ticked, creates a cube collider and wires its click messages through SetEvents.
 * SetInternalClickManager must already have been called for the new cube to be parented under the
 * manager and wired.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class InternalClickManagerEventData {
	[HideInInspector]
	public string name;
	
	public TemplateEvent templateEvent;
	
	public ColliderClickHandler[] colliderHandlers;
	
	public bool addCollider;
	
	public InternalClickManagerEventData () {
		colliderHandlers = new ColliderClickHandler[0];
	}

	private bool active;

	private ColliderClickHandlerMessageData newColliderClickHandlerMessageData;

	private InternalClickManager internalClickManager;

	public virtual  void Start (int layer) {
		for (int i = 0; i<colliderHandlers.Length; i++) {
			if (colliderHandlers[i] != null) {
				// -1 means GetFirstLayer found no layer shared by all cameras, so the collider
				// keeps its current layer.
				if ((layer > -1)) {
					colliderHandlers[i].gameObject.layer = layer;
				} else {
					Debug.LogWarning(RuntimeServices.op_Addition("no appropriate layer for  ", colliderHandlers[i].name));
				}
				// The renderer is turned off so the collider object stays in the scene without
				// being drawn.
				if ((((Renderer)colliderHandlers[i].gameObject.GetComponent(typeof(Renderer))) != null)) {
					((Renderer)colliderHandlers[i].gameObject.GetComponent(typeof(Renderer))).enabled = false;
				}
			}
		}
	}

	public virtual  void SetInternalClickManager (InternalClickManager _internalClickManager) {
		internalClickManager = _internalClickManager;
	}

	/// <summary>
	/// OnMouseExit runs before a collider is shown or hidden, so a handler under the mouse leaves
	/// its hover state. Objects already in the requested state are left untouched.
	/// </summary>
	public virtual  void SetActive (bool _active) {
		active = _active;
		for (int i = 0; i<colliderHandlers.Length; i++) {
			if (colliderHandlers[i] != null && colliderHandlers[i].gameObject.activeSelf != active) {
				colliderHandlers[i].OnMouseExit();
				colliderHandlers[i].gameObject.SetActive(active);
			}
		}
	}

	public virtual  void Update () {
		// The label is the event id, or "_" without an event, followed by one "*" per assigned
		// collider and one "?" per empty slot. For example, id "door" with slots [set, null] gives
		// "door*?".
		name = "_";
		if (templateEvent != null) {
			name = templateEvent.id;
		}
		for (int i = 0; i<colliderHandlers.Length; i++) {
			if (colliderHandlers[i] != null) {
				name = RuntimeServices.op_Addition(name, "*");
			} else {
				name = RuntimeServices.op_Addition(name, "?");
			}
		}
		if (addCollider) {
			// The cube gets a ColliderClickHandler, which is appended to the list; addCollider is
			// reset below, so each tick makes one cube.
			GameObject newPrimitive = GameObject.CreatePrimitive(PrimitiveType.Cube);
			colliderHandlers = (ColliderClickHandler[])RuntimeServices.AddArrays(typeof(ColliderClickHandler), colliderHandlers, new ColliderClickHandler[]{(ColliderClickHandler)newPrimitive.AddComponent(typeof(ColliderClickHandler))});
			if (internalClickManager != null) {
				newPrimitive.transform.SetParent(internalClickManager.transform);
			}
			// Runs over every collider, not just the new one; handlers that already carry the
			// click message are not given another.
			SetEvents();
			addCollider = false;
		}
	}

	/// <summary>
	/// Each collider's click handler is named and given a message that calls OnColliderHandlerClick
	/// on the manager, passing the collider's own GameObject as the first parameter. Empty slots
	/// are skipped.
	/// </summary>
	public virtual  void SetEvents () {
		for (int i = 0; i<colliderHandlers.Length; i++) {
			if (colliderHandlers[i] == null) {
				continue;
			}
			if (templateEvent != null) {
				colliderHandlers[i].gameObject.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("collider_", templateEvent.id), "_"), i);
			}
			colliderHandlers[i].gameObject.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("collider_", name), "_"), i);
			if (internalClickManager != null && !HasClickMessage(colliderHandlers[i])) {
				newColliderClickHandlerMessageData = new ColliderClickHandlerMessageData();
				newColliderClickHandlerMessageData.@object = internalClickManager.gameObject;
				newColliderClickHandlerMessageData.functionName = "OnColliderHandlerClick";
				newColliderClickHandlerMessageData.gameObjectParameters = new GameObject[1];
				newColliderClickHandlerMessageData.gameObjectParameters[0] = colliderHandlers[i].gameObject;
				colliderHandlers[i].onClickEvents = (ColliderClickHandlerMessageData[])RuntimeServices.AddArrays(typeof(ColliderClickHandlerMessageData), colliderHandlers[i].onClickEvents, new ColliderClickHandlerMessageData[]{newColliderClickHandlerMessageData});
			}
		}
	}

	/// <summary>
	/// Called only after SetEvents has checked internalClickManager, whose GameObject is compared
	/// here. A null onClickEvents array or a null entry counts as no match.
	/// </summary>
	private bool HasClickMessage (ColliderClickHandler handler) {
		if (handler.onClickEvents == null) {
			return false;
		}
		for (int j = 0; j<handler.onClickEvents.Length; j++) {
			ColliderClickHandlerMessageData existing = handler.onClickEvents[j];
			if (existing != null && existing.@object == internalClickManager.gameObject && existing.functionName == "OnColliderHandlerClick") {
				return true;
			}
		}
		return false;
	}
}
