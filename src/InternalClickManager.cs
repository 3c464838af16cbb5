/*
 * Routes clicks on hidden collider objects to template events, grouped by camera. In play, Start
 * prepares each InternalClickManagerCameraData entry, and Update then keeps active only the
 * entries whose camera list holds the current camera from k.cameraManager. A collider's click
 * handler calls OnColliderHandlerClick with its GameObject, and the matching TemplateEvent is
 * found by searching every camera and event entry. DiscoverTemplateEvent then updates the EventGUI
 * menu states, either through the EventGUIStatePatternManager's patterns or directly. It starts
 * the event itself when there is no enabled EventGUI.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
[ExecuteInEditMode()]
public class InternalClickManager : MonoBehaviour {
	public InternalClickManagerCameraData[] cameraData;
	public EventGUI eventGUI;
	
	public InternalClickManager () {
		cameraData = new InternalClickManagerCameraData[0];
	}
	
	private EventGUIStatePatternManager eventGUIStatePatternManager;

	[System.NonSerialized()]
	private static Material lineMaterial;

	private kCameraControl currentCamera;

	public virtual  void Start () {
		if (Application.isPlaying) {
			for (int i = 0; i<cameraData.Length; i++) {
				cameraData[i].Start();
				// Every entry is made active first, so the next Update's SetActive(false) for
				// entries not on the current camera is a real change and hides their colliders.
				// Starting from the initial false, that call would be skipped.
				cameraData[i].SetActive(true);
			}
		}
		if (eventGUI != null) {
			eventGUIStatePatternManager = (EventGUIStatePatternManager)eventGUI.gameObject.GetComponent(typeof(EventGUIStatePatternManager));
		}
	}

	public virtual  bool IsCameraInArray (kCameraControl cam, kCameraControl[] array) {
		int i = 0;
		while ((i<array.Length)) {
			if (cam == array[i]) {
				return true;
			}
			i++;
		}
		return false;
	}

	/// <summary>
	/// Entries are updated every frame in edit mode too, so inspector additions of events and
	/// colliders take effect without play. Activation only follows the current camera while
	/// playing.
	/// </summary>
	public virtual  void Update () {
		for (int i = 0; i<cameraData.Length; i++) {
			cameraData[i].Update();
		}
		if (Application.isPlaying) {
			currentCamera = k.cameraManager.GetCurrentCamera();
			for (int i = 0; i<cameraData.Length; i++) {
				cameraData[i].SetActive(IsCameraInArray(currentCamera, cameraData[i].cameraControls));
			}
		}
	}

	/// <summary>
	/// params[0] must be the clicked collider's GameObject, as
	/// InternalClickManagerEventData.SetEvents sets it up. A collider listed under no entry
	/// produces only the log line.
	/// </summary>
	public virtual  void OnColliderHandlerClick (object[] @params) {
		GameObject clickedCollider = ((GameObject)@params[0]);
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - OnColliderHandlerClick"), " "), clickedCollider.name));
		ColliderClickHandler colliderClickHandler = (ColliderClickHandler)clickedCollider.GetComponent(typeof(ColliderClickHandler));
		TemplateEvent templateEvent = null;
		templateEvent = GetTemplateEvent(colliderClickHandler);
		if ((templateEvent != null)) {
			DiscoverTemplateEvent(templateEvent);
		}
	}

	/// <summary>
	/// Returns the first match in camera, then event, then collider order, so a handler listed
	/// under several events resolves to the earliest one. Whether the camera entry is active is not
	/// checked.
	/// </summary>
	public virtual  TemplateEvent GetTemplateEvent (ColliderClickHandler colliderClickHandler) {
		for (int i = 0; i<cameraData.Length; i++) {
			for (int j = 0; j<cameraData[i].eventData.Length; j++) {
				for (int k = 0; k<cameraData[i].eventData[j].colliderHandlers.Length; k++) {
					if (colliderClickHandler == cameraData[i].eventData[j].colliderHandlers[k]) {
						return cameraData[i].eventData[j].templateEvent;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// With an enabled state-pattern manager the patterns decide the menu states; otherwise items
	/// are toggled by their onEnable and onDisable lists. Both branches require eventGUI. The event
	/// is started here only when there is no EventGUI or it is disabled, with true and null as the
	/// message parameters.
	/// </summary>
	public virtual  void DiscoverTemplateEvent (TemplateEvent templateEvent) {
		if (eventGUIStatePatternManager != null && ((Behaviour)eventGUIStatePatternManager).enabled && eventGUI != null) {
			DiscoverEventGUIStatePatternManager(templateEvent);
		} else if (eventGUI != null) {
			DiscoverEventGUI(templateEvent);
		}
		if (eventGUI == null || eventGUI.enabled == false) {
			templateEvent.gameObject.SendMessage("StartEvent", new object[]{true, null}, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Finds the first menu action whose events contain the template event and remembers its menu
	/// index; the three breaks stop at that first hit. While the GUI is disabled, that action
	/// becomes the only enabled action in its menu. The menu's state pattern whose actionId equals
	/// the action's id is then applied. If there is no matching action or no matching pattern,
	/// nothing changes.
	/// </summary>
	public virtual  void DiscoverEventGUIStatePatternManager (TemplateEvent templateEvent) {
		EventGUIActionData action = null;
		int actionMenuIndex = 0;
		EventGUIMenuItemStatePatternData menuItemStatePattern = null;
		for (int i = 0; i<eventGUIStatePatternManager.menu.Length; i++) {
			for (int j = 0; j<eventGUIStatePatternManager.menu[i].actions.Length; j++) {
				for (int k = 0; k<eventGUIStatePatternManager.menu[i].actions[j].events.Length; k++) {
					if (eventGUIStatePatternManager.menu[i].actions[j].events[k] == templateEvent) {
						action = eventGUIStatePatternManager.menu[i].actions[j];
						actionMenuIndex = i;
						break;
					}
				}
				if (action != null) {
					break;
				}
			}
			if (action != null) {
				break;
			}
		}
		if (action != null) {
			if (eventGUI.enabled == false) {
				for (int actions = 0; actions<eventGUIStatePatternManager.menu[actionMenuIndex].actions.Length; actions++) {
					eventGUIStatePatternManager.menu[actionMenuIndex].actions[actions].enabled = false;
				}
				action.enabled = true;
			}
			for (int menuItemStatePatterns = 0; menuItemStatePatterns<eventGUIStatePatternManager.menu[actionMenuIndex].menuItemStatePatterns.Length; menuItemStatePatterns++) {
				if (eventGUIStatePatternManager.menu[actionMenuIndex].menuItemStatePatterns[menuItemStatePatterns].actionId == action.id) {
					menuItemStatePattern = eventGUIStatePatternManager.menu[actionMenuIndex].menuItemStatePatterns[menuItemStatePatterns];
					break;
				}
			}
		}
		if (menuItemStatePattern != null) {
			ApplyMenuItemStates(actionMenuIndex, menuItemStatePattern);
		}
	}

	/// <summary>
	/// menuIndex indexes eventGUI.menu, so the state-pattern menus and the EventGUI menus must line
	/// up by position. Each item whose id appears in the pattern takes that state; items not listed
	/// keep theirs. While the GUI is disabled, lastActive is written as well.
	/// </summary>
	public virtual  void ApplyMenuItemStates (int menuIndex, EventGUIMenuItemStatePatternData menuItemStatePattern) {
		for (int i = 0; i<eventGUI.menu[menuIndex].menuItems.Length; i++) {
			for (int j = 0; j<menuItemStatePattern.menuItemStates.Length; j++) {
				if (menuItemStatePattern.menuItemStates[j].menuItemId == eventGUI.menu[menuIndex].menuItems[i].id) {
					eventGUI.menu[menuIndex].menuItems[i].active = menuItemStatePattern.menuItemStates[j].menuItemState;
					if (eventGUI.enabled == false) {
						eventGUI.menu[menuIndex].menuItems[i].lastActive = menuItemStatePattern.menuItemStates[j].menuItemState;
					}
				}
			}
		}
	}

	public virtual  void DiscoverEventGUI (TemplateEvent templateEvent) {
		Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(gameObject.name, " - DiscoverEventGUI"), ""));
		for (int menu = 0; menu<eventGUI.menu.Length; menu++) {
			for (int menuItems = 0; menuItems<eventGUI.menu[menu].menuItems.Length; menuItems++) {
				// The first item in a menu that lists the event in onEnable becomes active. With
				// preservedStates, every other item in that menu is switched off, so items A, B, C
				// with B matched leave only B active. The break ends the search in this menu only;
				// later menus are still checked.
				if (IsTemplateEventInArray(templateEvent, eventGUI.menu[menu].menuItems[menuItems].onEnable)) {
					eventGUI.menu[menu].menuItems[menuItems].active = true;
					if (eventGUI.enabled == false) {
						eventGUI.menu[menu].menuItems[menuItems].lastActive = true;
					}
					if (eventGUI.menu[menu].settings.preservedStates == true) {
						for (int j = 0; j<eventGUI.menu[menu].menuItems.Length; j++) {
							if (menuItems != j) {
								eventGUI.menu[menu].menuItems[j].active = false;
								if (eventGUI.enabled == false) {
									eventGUI.menu[menu].menuItems[j].lastActive = false;
								}
							}
						}
					}
					break;
				} else if (IsTemplateEventInArray(templateEvent, eventGUI.menu[menu].menuItems[menuItems].onDisable)) {
					if (eventGUI.menu[menu].settings.deselectableStates == true) {
						eventGUI.menu[menu].menuItems[menuItems].active = false;
						if (eventGUI.enabled == false) {
							eventGUI.menu[menu].menuItems[menuItems].lastActive = false;
						}
					}
					break;
				}
			}
		}
	}

	public virtual  bool IsTemplateEventInArray (TemplateEvent templateEvent, TemplateEvent[] array) {
		int i = 0;
		while ((i<array.Length)) {
			if (templateEvent == array[i]) {
				return true;
			}
			i++;
		}
		return false;
	}
}
