/*
 * Turns raw mouse button and pointer state into click-level events each LateUpdate, and answers
 * whether the mouse or the last touch is over GUI, text or on-screen controls. Left, right and
 * middle presses first raise a clicked-anywhere event. Left presses then drive a double-click and
 * a long-click timer, and right presses a right-click timer, all measured from the shared
 * lastPosition. When a gesture completes, its flags are cleared, Unity input is reset for the
 * frame, and the matching event is raised through kService.events. IsMouseFree and IsTouchFree
 * combine the hit tests below with kGlobals.sceneStarted.
 */
using UnityEngine;

[AddComponentMenu("Teltatix Assets NG/Service/System/Input")]
[System.Serializable]
public class kInput : kAsset {

	/// <summary>
	/// Delays are seconds compared with Time.time and distances are pixels compared with
	/// Input.mousePosition; being private without SerializeField, they are set only here.
	/// </summary>
	private float 	doubleClickDelay 	= 0.35f;
	private float 	doubleClickDistance = 20;
	private float 	longClickDelay 		= 1.0f;
	private float 	longClickDistance 	= 5;
	private float 	rightClickDelay 	= 0.3f;
	private float 	rightClickDistance 	= 1;

	/// <summary>
	/// isGUIDragging makes IsMouseOverGUI and IsTouchOverGUI report true; isTouched and hasMoved
	/// limit PointerMoved to one event per held press.
	/// </summary>
	private bool	isGUIDragging 		= false;
	private bool	isTouched			= false;
	private bool	isMoving			= false;
	private bool	hasMoved			= false;

	/// <summary>
	/// Each flag marks a pending gesture, and its time field holds the press time that gesture's
	/// delay is measured from.
	/// </summary>
	private bool	longClicked			= false;
	private float	longClickTime		= 0;

	private bool	leftClicked			= false;

	private bool	doubleClicked		= false;
	private float	doubleClickTime		= 0;

	private bool	rightClicked		= false;
	private float	rightClickTime		= 0;

	/// <summary>
	/// lastPosition is the reference point for all three gestures; right and middle presses
	/// overwrite it too, and it is zeroed after any gesture event fires.
	/// </summary>
	private Vector2	lastPosition		= Vector2.zero;
	private Vector2	touchBeganPosition	= Vector2.zero;
	private Vector2	touchEndedPosition	= Vector2.zero;

	/// <summary>
	/// Extra GUI elements registered through AddCustomGUIElement; any one of them under the pointer
	/// counts as GUI.
	/// </summary>
	private kGUIBase[] customGUIElements = new kGUIBase[] {};

	public override void Awake() {

	}

	/// <summary>
	/// Steps run in a fixed order each frame: press detection, held-button tracking, PointerMoved,
	/// then double-click, long-click and right-click resolution, so a double click clears
	/// longClicked before the long-click check can fire.
	/// </summary>
	public override void LateUpdate() {

		float	distance	= 0;

		// bal klikk
		if (Input.GetButtonDown("Fire1") && IsMouseOnScreen()) {
			// klikkelés
			kService.events.DoClickedAnywhere(new ClickPosition(Input.mousePosition), ClickedButton.Left);
			// dupla klikk esemény
			if (leftClicked && IsMouseFree(new FreeExclude[] {
					FreeExclude.GUIElement,
					FreeExclude.Joystick,
					FreeExclude.ContrastBar,
					FreeExclude.ZoomBar,
					FreeExclude.MenuButton
			})) {
				// A second press while the first is pending counts only if the mouse is on screen,
				// not over GUI or 2D or 3D text, and the scene has started; joystick, bars, menu
				// button and GUI elements are ignored here. doubleClickTime is not renewed, so the
				// window runs from the first press: presses at 10.00 s and 10.20 s give 0.20 ≤
				// 0.35 and the double click fires later in this same frame.
				leftClicked		= false;
				longClicked		= false;
				doubleClicked	= true;
			}
			// egy klikk tárolása
			else {
				// Otherwise this press starts a new first click; a press over the virtual joystick
				// gets no long-click tracking.
				lastPosition		= Input.mousePosition;
				leftClicked			= true;
					// hosszú klikk esemény is kell?
				if (!kService.virtualJoystick.IsMouseOverJoystick()) {
					longClicked	= true;
				}
				doubleClicked		= false;
				longClickTime		= Time.time;
				doubleClickTime		= Time.time;
			}
		}

		// jobb klikk
		if (Input.GetButtonDown("Fire2") && IsMouseOnScreen()) {
			// A right press only arms a timer; the right-click event fires later in this method if
			// the pointer stays within rightClickDistance.
			lastPosition = Input.mousePosition;
			kService.events.DoClickedAnywhere(new ClickPosition(lastPosition), ClickedButton.Right);
			rightClicked		= true;
			rightClickTime		= Time.time;
		}

		// közép klikk
		if (Input.GetButtonDown("Fire3")) {
			// Unlike left and right, the middle press is not limited to on-screen positions and
			// starts no gesture.
			lastPosition = Input.mousePosition;
			kService.events.DoClickedAnywhere(new ClickPosition(lastPosition), ClickedButton.Middle);
		}

		// lenyomott gomb figyelése
		if (Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButton("Fire3")) {
			// Releasing every button resets hasMoved so the next press can raise PointerMoved
			// again.
			isTouched = true;
		}
		else {
			isTouched	= false;
			hasMoved	= false;
		}

		// moved esemény
		if (!hasMoved) {
			// PointerMoved fires once per held press when the pointer leaves lastPosition;
			// scrolling with no button held fires it on every scrolling frame, because hasMoved
			// was cleared earlier in the same frame.
			if ((isTouched && lastPosition != (Vector2)Input.mousePosition)
				|| Input.GetAxis("Mouse ScrollWheel") != 0) {
				kService.events.DoPointerMoved();
				hasMoved = true;
			}
		}

		// dupla klikk figyelése
		if (leftClicked || doubleClicked) {
			// Moving 20 px or more from lastPosition cancels the pending first click, double click
			// and long click together.
			distance = Vector2.Distance(Input.mousePosition, lastPosition);
			// a távolság nem lehet tul nagy, a dupla klikk kiolthatja egymást
			if (distance >= doubleClickDistance) {
				leftClicked		= false;
				doubleClicked	= false;
				longClicked		= false;
			}
			// van esely dupla klikkelésre
			else if (doubleClicked && distance < doubleClickDistance
				 && Time.time - doubleClickTime <= doubleClickDelay) {
				// Input.ResetInputAxes clears Unity's button and axis state, so scripts reading
				// Input later this frame see no input; zeroing lastPosition detaches the next
				// gesture from this one.
				leftClicked		= false;
				rightClicked	= false;
				longClicked		= false;
				doubleClicked	= false;
				Input.ResetInputAxes();
				kService.events.DoDoubleClicked(new ClickPosition(lastPosition));
				lastPosition	= Vector2.zero;
			}
			else if (distance < doubleClickDistance
				&& Time.time - doubleClickTime > doubleClickDelay) {
				// After 0.35 s without a second press, the double-click window closes.
				// leftClicked is cleared too, so a later press starts a new first click.
				leftClicked		= false;
				doubleClicked	= false;
			}
		}

		// hosszu kattintás figyelése
		if (longClicked && Input.GetButton("Fire1")) {
			// A long click needs Fire1 held throughout: release cancels it in the else branch and
			// drifting 5 px cancels it; e.g. pressed at 3.0 s and still within 5 px at 4.05 s,
			// 1.05 > 1.0 fires LongClicked.
			distance = Vector2.Distance(Input.mousePosition, lastPosition);
			// a távolság nem lehet tul nagy, a hosszî kattintás kiolthatja egymást
			if (distance >= longClickDistance) {
				longClicked = false;
			}
			// van esely hosszû kattintásra
			else if (distance < longClickDistance
				&& Time.time - longClickTime > longClickDelay) {
				leftClicked		= false;
				rightClicked	= false;
				longClicked		= false;
				doubleClicked	= false;
				Input.ResetInputAxes();
				kService.events.DoLongClicked(new ClickPosition(lastPosition));
				lastPosition	= Vector2.zero;
			}
		}
		else {
			longClicked = false;
		}

		// jobb klikk figyelése
		if (rightClicked) {
			// The right-click event does not wait for release: it fires once more than 0.3 s has
			// passed since the press with the pointer under 1 px from lastPosition, and any 1 px
			// move drops it.
			distance = Vector2.Distance(Input.mousePosition, lastPosition);
			// a távolság nem lehet tul nagy
			if (distance >= rightClickDistance) {
				rightClicked = false;
			}
			// van esely jobb klikkre
			else if (distance < rightClickDistance && Time.time - rightClickTime > rightClickDelay) {
				leftClicked		= false;
				rightClicked	= false;
				longClicked		= false;
				doubleClicked	= false;
				Input.ResetInputAxes();
				kService.events.DoRightClicked(new ClickPosition(lastPosition));
				lastPosition	= Vector2.zero;
			}
		}
		else {
			rightClicked = false;
		}
	}

	/// <summary>
	/// Returns false when exclude is null, so a null list excludes nothing.
	/// </summary>
	private bool IsExcluded(FreeExclude item, FreeExclude[] exclude) {
		return exclude != null && System.Array.IndexOf(exclude, item) >= 0;
	}

	/// <summary>
	/// Checks run in order and the first obstacle under the mouse returns false; if none applies,
	/// the result is kGlobals.sceneStarted, so nothing is free before the scene starts. Each
	/// FreeExclude listed in exclude skips its check, and null skips none.
	/// </summary>
	public override bool IsMouseFree(FreeExclude[] exclude) {
		bool result = true;
		if ((exclude == null || !IsExcluded(FreeExclude.Screen, exclude)) && !IsMouseOnScreen()) {
			result = false;
		}
		else if ((exclude == null || !IsExcluded(FreeExclude.GUI, exclude)) && IsMouseOverGUI()) {
			result = false;
		}
		else if ((exclude == null || !IsExcluded(FreeExclude.Text2D, exclude)) && IsMouseOverText2D()) {
			result = false;
		}
		else if ((exclude == null || !IsExcluded(FreeExclude.Text3D, exclude)) && IsMouseOverText3D()) {
			result = false;
		}
		else if ((exclude == null || !IsExcluded(FreeExclude.Joystick, exclude)) && kService.virtualJoystick.IsMouseOverJoystick()) {
			result = false;
		}
		else if ((exclude == null || !IsExcluded(FreeExclude.GUIElement, exclude)) && IsMouseOverGUIElement()) {
			result = false;
		}
		else if ((exclude == null || !IsExcluded(FreeExclude.ContrastBar, exclude)) && kService.contrast.IsMouseOverBar()) {
			result = false;
		}
		else if ((exclude == null || !IsExcluded(FreeExclude.ZoomBar, exclude)) && kService.zoom.IsMouseOverBar()) {
			result = false;
		}
		else if ((exclude == null || !IsExcluded(FreeExclude.MenuButton, exclude)) && kService.menuButton.IsMouseOverButton()) {
			result = false;
		}
		else {
			result = kGlobals.sceneStarted;
		}
		return result;
	}

	public override bool IsMouseFree() {
		return IsMouseFree(null);
	}

	/// <summary>
	/// Same rule as IsMouseFree applied to the last touch, but with no screen-bounds check; the
	/// conjuncts are evaluated left to right until one fails.
	/// </summary>
	public override bool IsTouchFree(FreeExclude[] exclude) {

		return	!(!IsExcluded(FreeExclude.GUI, exclude) 			&& IsTouchOverGUI() 				)
			&&	!(!IsExcluded(FreeExclude.Text2D, exclude) 			&& IsTouchOverText2D() 				)
			&&	!(!IsExcluded(FreeExclude.Text3D, exclude) 			&& IsTouchOverText3D() 				)
			&&	!(!IsExcluded(FreeExclude.Joystick, exclude) 		&& kService.virtualJoystick.IsTouchOverJoystick())
			&&	!(!IsExcluded(FreeExclude.GUIElement, exclude) 		&& IsTouchOverGUIElement() 			)
			&&	!(!IsExcluded(FreeExclude.ContrastBar, exclude) 	&& kService.contrast.IsTouchOverBar()	)
			&&	!(!IsExcluded(FreeExclude.ZoomBar, exclude) 		&& kService.zoom.IsTouchOverBar()		)
			&&	!(!IsExcluded(FreeExclude.MenuButton, exclude) 		&& kService.menuButton.IsTouchOverButton())
			&&	kGlobals.sceneStarted
		;
	}

	public override bool IsTouchFree() {
		// An empty list keeps every check active.
		return IsTouchFree(new FreeExclude[] {});
	}

	/// <summary>
	/// Bounds are inclusive: on a 1920 px wide screen x = 1920 is on screen and 1921 is not;
	/// negative coordinates are off screen.
	/// </summary>
	public override bool IsMouseOnScreen() {
		bool result = true;
		if (Input.mousePosition.x < 0) {
			result = false;
		}
		else if (Input.mousePosition.y < 0) {
			result = false;
		}
		else if (Input.mousePosition.x > Screen.width) {
			result = false;
		}
		else if (Input.mousePosition.y > Screen.height) {
			result = false;
		}
		return result;
	}

	// a kamerán elhelyezett GUILayer miatt
	public override bool IsMouseOverGUIElement() {

		// True only when the current camera exists, carries a GUILayer, and that layer's HitTest
		// finds an element at the mouse position.
		bool result = false;
		// van kamera
		kCameraControl cameraSetup = k.cameraManager.GetCurrentCamera();
		if (cameraSetup) {

			// GUILayer
			GUILayer guiLayer = (GUILayer)cameraSetup.GetComponent(typeof(GUILayer));
			if (guiLayer) {
				result = guiLayer.HitTest(Input.mousePosition)!=null;
			}
		}
		return result;
	}

	// a kamerán elhelyezett GUILayer miatt
	public override bool IsTouchOverGUIElement() {

		bool result = false;
		// Touch variants test Input.GetTouch(touchCount - 1), the highest-indexed touch, and
		// return false when there are no touches.
		if (Input.touchCount > 0) {
			// van kamera
			kCameraControl cameraSetup = k.cameraManager.GetCurrentCamera();
			if (cameraSetup) {

				// GUILayer
				GUILayer guiLayer = (GUILayer)cameraSetup.GetComponent(typeof(GUILayer));
				if (guiLayer) {
					result = guiLayer.HitTest(Input.GetTouch(Input.touchCount - 1).position)!=null;
				}
			}
		}
		return result;
	}

	// GUILayer, IsMouseOver szöveg
	public override bool IsMouseOverText2D() {

		// A hit counts only when the element belongs to a kText2D that is visible and active in
		// the hierarchy; other GUI elements under the mouse give false.
		bool result = false;

		// van kamera
		kCameraControl cameraSetup = kService.cameraManager.GetCurrentCamera();
		if (cameraSetup) {

			// GUILayer
			GUILayer guiLayer = (GUILayer)cameraSetup.GetComponent(typeof(GUILayer));
			if (guiLayer) {

				// van egy elem ahol az egér tartózkodik
				GUIElement guiElement = guiLayer.HitTest(Input.mousePosition);
				if (guiElement) {

					// a szöveg lekérdezése ami ezt a guiElementet használja
					kText2D	text = kService.textManager.GetText2DByGUIElement(guiElement);
					// ha nem null és látható
					result = text!=null
						     && text.visible
						     && text.gameObject.activeInHierarchy;
				}
			}
		}
		return result;
	}

	public override bool IsTouchOverText2D() {

		bool result = false;

		if (Input.touchCount > 0) {

			// van kamera
			kCameraControl cameraSetup = kService.cameraManager.GetCurrentCamera();
			if (cameraSetup) {

				// GUILayer
				GUILayer guiLayer = (GUILayer)cameraSetup.GetComponent(typeof(GUILayer));
				if (guiLayer) {

					// van egy elem ahol az egér tartózkodik
					GUIElement guiElement = guiLayer.HitTest(Input.GetTouch(Input.touchCount - 1).position);
					if (guiElement) {

						// a szöveg lekérdezése ami ezt a guiElementet használja
						kText2D	text = kService.textManager.GetText2DByGUIElement(guiElement);
						// ha nem null és látható
						result = text!=null
								 && text.visible
								 && text.gameObject.activeInHierarchy;
					}
				}
			}
		}
		return result;
	}

	// GUILayer, GetMouseOver szöveg
	public override kText2D	GetText2DUnderMouse() {

		// Unlike IsMouseOverText2D, this returns the mapped text without checking visibility or
		// activity; null when no camera, layer, element or mapping is found.
		kText2D	result = null;
		// van kamera
		kCameraControl cameraSetup = k.cameraManager.GetCurrentCamera();
		if (cameraSetup) {

			// GUILayer
			GUILayer guiLayer = (GUILayer)cameraSetup.GetComponent(typeof(GUILayer));
			if (guiLayer) {

				// van egy elem ahol az egér tartózkodik
				GUIElement guiElement = guiLayer.HitTest(Input.mousePosition);
				if (guiElement) {

					// a szöveg lekérdezése ami ezt a guiElementet használja
					result = k.textManager.GetText2DByGUIElement(guiElement);
				}
			}
		}
		return result;
	}

	public override kText2D	GetText2DUnderTouch() {

		kText2D	result = null;

		if (Input.touchCount > 0) {

			// van kamera
			kCameraControl cameraSetup = k.cameraManager.GetCurrentCamera();
			if (cameraSetup) {

				// GUILayer
				GUILayer guiLayer = (GUILayer)cameraSetup.GetComponent(typeof(GUILayer));
				if (guiLayer) {

					// van egy elem ahol az egér tartózkodik
					GUIElement guiElement = guiLayer.HitTest(Input.GetTouch(Input.touchCount - 1).position);
					if (guiElement) {

						// a szöveg lekérdezése ami ezt a guiElementet használja
						result = k.textManager.GetText2DByGUIElement(guiElement);
					}
				}
			}
		}
		return result;
	}

	// Raycast, IsMouseOver Text3D
	public override bool IsMouseOverText3D() {

		bool result = false;
		// van kamera
		kCameraControl cameraSetup = kService.cameraManager.GetCurrentCamera();
		if (cameraSetup) {

			// The ray uses the camera's culling mask, so only layers it renders can be hit, with
			// no distance limit; only the nearest hit collider is looked up.
			Ray ray = cameraSetup.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();

			if (Physics.Raycast(ray, out hit, Mathf.Infinity, cameraSetup.GetComponent<Camera>().cullingMask)) {

				// a szöveg lekérdezése
				kText3D	text = kService.textManager.GetText3DByCollider(hit.collider);
				// ha nem null és látható
				result = text!=null
					     && text.visible
					     && text.gameObject.activeInHierarchy;
			}
		}
		return result;
	}

	public override bool IsTouchOverText3D() {

		bool result = false;

		if (Input.touchCount > 0) {

			// van kamera
			kCameraControl cameraSetup = kService.cameraManager.GetCurrentCamera();
			if (cameraSetup) {

				Ray ray = cameraSetup.GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(Input.touchCount - 1).position);
				RaycastHit hit = new RaycastHit();

				if (Physics.Raycast(ray, out hit, Mathf.Infinity, cameraSetup.GetComponent<Camera>().cullingMask)) {

					// a szöveg lekérdezése
					kText3D	text = kService.textManager.GetText3DByCollider(hit.collider);
					// ha nem null és látható
					result = text!=null
						 && text.visible
						 && text.gameObject.activeInHierarchy;
				}
			}
		}
		return result;
	}

	public override bool IsMouseOverGUI() {

		// Any manager reporting the mouse over its GUI, an active drag, or any non-null custom
		// element makes this true; the loop stops at the first custom hit.
		bool result = k.guiManager.IsMouseOverAnyGUI()
				      || k.windowManager.IsMouseOverAnyWindow()
					  || k.pageManager.IsMouseOverAnyPage()
					  || isGUIDragging;

		for (var i = 0; i < customGUIElements.Length; i++)
			if ((customGUIElements[i] != null) && customGUIElements[i].IsMouseOver()) {
				result = true;
				break;
			}

		return result;
	}

	public override bool IsTouchOverGUI() {

		bool result = k.guiManager.IsTouchOverAnyGUI()
					  || k.windowManager.IsTouchOverAnyWindow()
					  || k.pageManager.IsTouchOverAnyPage()
					  || isGUIDragging;

		for (var i = 0; i < customGUIElements.Length; i++)
			if ((customGUIElements[i] != null) && customGUIElements[i].IsTouchOver()) {
				result = true;
				break;
			}

		return result;
	}

	public override void SetGUIDragging(bool dragging) {
		// While set, the pointer counts as over GUI everywhere, so IsMouseFree and IsTouchFree
		// return false unless GUI is excluded.
		isGUIDragging = dragging;
	}

	public override void AddCustomGUIElement(kGUIBase _customGUIElement) {
		// Null is ignored; there is no duplicate check, and the array grows by one element per
		// call.
		if (_customGUIElement != null) {
			System.Array.Resize(ref customGUIElements, customGUIElements.Length + 1);
			customGUIElements[customGUIElements.Length - 1] = _customGUIElement;
		}
	}

	public override void Main() {}

}
