using UnityEngine;

/// <summary>
/// Class to manage the virtual joystick.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Objects/VirtualJoystick")]
public class kVirtualJoystick : kAsset {
	//store the original stuff for use later if first and copy the prefab clip
	[HideInInspector] public bool hasCreated = false;
	public JoystickHorizontalAlign alignHorizontal = JoystickHorizontalAlign.Center;
	public JoystickVerticalAlign alignVertical = JoystickVerticalAlign.Bottom;
	public Vector2 alignOffset = new Vector2(70.0f, 70.0f);
	public float pixelRadius = 20.0f;
	public float scale = 1.0f;
	private JoystickOriginalsStruct originals = new JoystickOriginalsStruct();
	private kCameraControl cameraToAttach = null;
	private GameObject _object = null;
	private GUITexture stick = null;
	private GUITexture background = null;
	private bool isTouched = false; //track if the joystick is being touched
	private GUIElement touchedElement = null; //track which element of the joystick is being touched
	private Vector2 pxOrigPosition = Vector2.zero; //track the rect we've left when touched, to reposition it later.
	private Vector2 pxOffset = Vector2.zero; //distance between mouse and joystick at contact point.
	private JoystickHorizontalAlign lastAlignHorizontal = JoystickHorizontalAlign.Center;
	private JoystickVerticalAlign lastAlignVertical = JoystickVerticalAlign.Bottom;
	private Vector2 lastAlignOffset = Vector2.zero;
	private float lastScale = 1.0f;
	private float origAlignOffsetX;
	private float origAlignOffsetY;
	private float origPixelRadius;


	/// <summary>
	/// Raises the awake event.
	/// </summary>
	public override void Awake() {
		origAlignOffsetX = alignOffset.x;
		origAlignOffsetY = alignOffset.y;
		origPixelRadius = pixelRadius;
		lastAlignHorizontal = alignHorizontal;
		lastAlignVertical = alignVertical;
		lastAlignOffset = alignOffset;
		lastScale = scale;
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	public override void Update () {
		// Values changed in the Inspector are found by comparing them with the last applied ones.
		// Each setter updates its last value so it fires only once.
		if(lastAlignHorizontal != alignHorizontal) SetHorizontalAlign(alignHorizontal);
		if(lastAlignVertical != alignVertical) SetVerticalAlign(alignVertical);
		if(lastAlignOffset != alignOffset) SetAlignOffset(alignOffset);
		if(lastScale != scale) SetScale(scale);
		// No object attached => don't deal with events
		if (cameraToAttach && stick && background) {
			Vector2 angle = Vector2.zero;
			// The press counts only if the mouse is free of other UI. The joystick itself is in
			// the excluded list, so a press on it still counts.
			if (Input.GetButtonDown("Fire1") && kService.input.IsMouseFree(new FreeExclude[] { FreeExclude.Joystick, FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D })) {
				if(stick.HitTest(Input.mousePosition)) {
					//we got a stick hit!
					touchedElement = stick;
					// The gap between rest point and cursor at press, added back while dragging. A
					// background hit sets it to zero, so the stick jumps to the cursor.
					pxOffset = pxOrigPosition - (Vector2)Input.mousePosition;
					isTouched = true;
				} else if(background.HitTest(Input.mousePosition)) {
					//we got a background hit!
					touchedElement = background;
					pxOffset = Vector2.zero;
					isTouched = true;
				}
			} else if(isTouched && touchedElement != null && (Input.GetButtonUp("Fire1") 
				|| Mathf.Abs(Input.mousePosition.x - pxOrigPosition.x) > pixelRadius * 4
				|| Mathf.Abs(Input.mousePosition.y - pxOrigPosition.y) > pixelRadius * 4)) {
				pxOffset = Vector2.zero;
				isTouched = false;
				// A zero event is sent at once so the camera stops on release instead of keeping
				// the last angle.
				kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, 0, 0);
			} else if(Input.GetButton("Fire1") && isTouched) {
				//check if the mouse is held down over a touchable area.
				stick.transform.position = cameraToAttach.GetComponent<Camera>().ScreenToViewportPoint((Vector3)ClampPositionToCircle((Vector2)Input.mousePosition + pxOffset, pxOrigPosition, pixelRadius));
				// Setting position resets the depth, so the stick's local z is restored to keep it
				// in front of the background.
				stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, stick.transform.localPosition.y, kConstants.JOYSTICK_STICK_DEPTH);
				Vector2 stickMovedTo = cameraToAttach.GetComponent<Camera>().ViewportToScreenPoint(stick.transform.position);
				// The stick offset is divided by pixelRadius, so each axis runs from -1 to 1; with
				// radius 20, a stick 10 px right and 20 px up gives x 0.5 and y 1. y goes out as
				// the first value and x as the second.
				angle = (stickMovedTo - pxOrigPosition) / pixelRadius;
				kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, angle.y, angle.x);
			}
			// touchedElement stays set after release until the stick has eased back, so this block
			// runs only during the return.
			if(!isTouched && touchedElement != null) {
				// Time.deltaTime * 35 makes the return speed independent of frame rate. Above
				// about 1/35 s per frame the factor passes 1 and Lerp clamps, so the stick snaps
				// home in one frame.
				stick.transform.position = Vector3.Lerp(stick.transform.position, originals.position, Time.deltaTime * 35);
				stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, stick.transform.localPosition.y, kConstants.JOYSTICK_STICK_DEPTH);
				// The final snap and the second zero event happen once, because touchedElement is
				// cleared here.
				if(Vector3.Distance(stick.transform.position, originals.position) < 0.01f) {
					stick.transform.position = originals.position;
					touchedElement = null;
					kService.events.DoJoystickMoveTurn(cameraToAttach.gameObject, 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Create the instance.
	/// </summary>
	public override void Create() {
		// Guards against a second prefab instance. hasCreated is set only when instantiation
		// succeeds, so a failed load may be tried again.
		if(hasCreated) return;
		_object = Instantiate(Resources.Load(kConstants.JOYSTICK_PREFAB, typeof(GameObject))) as GameObject;
		if(_object) {
			//setup the name and parenting
			_object.name = kConstants.JOYSTICK_OBJECT+" ("+gameObject.name+")";
			// The instance is handed to the temporary service rather than parented under this
			// component.
			kService.temporary.Attach(_object);
			Transform stickTransform = _object.transform.Find(kConstants.JOYSTICK_STICK_OBJECT);
			if(stickTransform) {
				stickTransform.localPosition = new Vector3(stickTransform.localPosition.x, stickTransform.localPosition.y, kConstants.JOYSTICK_STICK_DEPTH);
				stick = stickTransform.GetComponent<GUITexture>();
			}
			Transform bgTransform = _object.transform.Find(kConstants.JOYSTICK_BACKGROUND_OBJECT);
			if(bgTransform) {
				bgTransform.localPosition = new Vector3(bgTransform.localPosition.x, bgTransform.localPosition.y, kConstants.JOYSTICK_BG_DEPTH);
				background = bgTransform.GetComponent<GUITexture>();
			}
			//originals..
			StoreOriginals();

			//inactivate the obj by default.
			SetActive(false);

			//done.
			hasCreated = true;
		} else {
			RenderSharp.Debug.LogError(kLogMessages.ERR_JOYSTICK_CREATE_FAILED, this);
		}
	}
	
	/// <summary>
	/// Reset the joystick to an untouched init state.
	/// </summary>
	public override void ResetJoystick() {
		isTouched = false;
		touchedElement = null;
		pxOrigPosition = Vector2.zero;
		pxOffset = Vector2.zero;
	}
	
	/// <summary>
	/// Move the joystick to the specified camera.
	/// </summary>
	/// <param name="cam">The camera.</param>
	public override void AttachToCamera(kCameraControl cam) {
		//detach if needed
		DetachFromCamera();
		cameraToAttach = cam;
		if(cameraToAttach) {
			ResetJoystick();
			// A culling layer of -1 means none, and then the camera's own layer is used so it
			// renders the joystick.
			int culLayer = cameraToAttach.GetFirstCullingLayer();
			SetLayer(culLayer > -1 ? culLayer : cameraToAttach.gameObject.layer);
			//attach the joystick positioning to our screen size
			AlignToScreen();
			//enable at last...
			SetActive(true);
		}
	}
	
	/// <summary>
	/// Detach the joystick from camera.
	/// </summary>
	public override void DetachFromCamera() {
		if(cameraToAttach) {
			//disable first...
			SetActive(false);
			//reset to the original layer...
			SetLayer(originals.layer);
			ResetJoystick();
			//unassign...
			cameraToAttach = null;
		}
	}
	
	/// <summary>
	/// Determines whether this joystick IsAttached.
	/// </summary>
	/// <returns>True, if attached to a camera.</returns>
	public override bool IsAttached() { return (cameraToAttach != null); }
	
	/// <summary>
	/// Sets the object and components active or inactive.
	/// </summary>
	/// <param name="_active">Value</param>
	public override void SetActive(bool _active) {
		if(_object && stick && background) {
			_object.SetActive(_active);
			stick.gameObject.SetActive(_active);
			background.gameObject.SetActive(_active);
		}
		//store in the internal variable
		SetEnabled(_active);
	}

	/// <summary>
	/// Sets the scale.
	/// </summary>
	/// <param name="_scale">Scale</param>
	public override void SetScale(float _scale) {
		// Zero or negative scales are raised to 0.01 so the textures never get a zero or flipped
		// size.
		if(_scale <= 0) _scale = 0.01f;
		if(_object && stick && background) {
			// Sizes come from the stored originals, not the current inset, so repeated calls do
			// not compound; with original width 64 and scale 1.5 the width is 96 and x is -48,
			// which keeps the texture centred.
			float w = Mathf.Round(originals.stickWidth * _scale);
			stick.pixelInset = new Rect(stick.pixelInset.x, stick.pixelInset.y, w, stick.pixelInset.height);
			float h = Mathf.Round(originals.stickHeight * _scale);
			stick.pixelInset = new Rect(stick.pixelInset.x, stick.pixelInset.y, stick.pixelInset.width, h);
			float x = -Mathf.Round(stick.pixelInset.width / 2);
			stick.pixelInset = new Rect(x, stick.pixelInset.y, stick.pixelInset.width, stick.pixelInset.height);
			float y = -Mathf.Round(stick.pixelInset.height / 2);
			stick.pixelInset = new Rect(stick.pixelInset.x, y, stick.pixelInset.width, stick.pixelInset.height);		
			w = Mathf.Round(originals.backgroundWidth * _scale);
			background.pixelInset = new Rect(background.pixelInset.x, background.pixelInset.y, w, background.pixelInset.height);
			h = Mathf.Round(originals.backgroundHeight * _scale);
			background.pixelInset = new Rect(background.pixelInset.x, background.pixelInset.y, background.pixelInset.width, h);
			x = -Mathf.Round(background.pixelInset.width / 2);
			background.pixelInset = new Rect(x, background.pixelInset.y, background.pixelInset.width, background.pixelInset.height);
			y = -Mathf.Round(background.pixelInset.height / 2);
			background.pixelInset = new Rect(background.pixelInset.x, y, background.pixelInset.width, background.pixelInset.height);
			// The radius and offsets also scale with skin size, but the texture insets do not.
			pixelRadius = originals.pixelRadius * _scale * kGlobals.skinSize;
			alignOffset.x = originals.alignOffset.x * _scale * kGlobals.skinSize;
			alignOffset.y = originals.alignOffset.y * _scale * kGlobals.skinSize;
			scale = _scale;
			// Updated here too, so Update does not call SetScale again for the same value.
			lastScale = scale;
			//realign
			AlignToScreen();
		}
	}
	
	/// <summary>
	/// Sets the layer.
	/// This will forced apply to all child objects as well.
	/// </summary>
	/// <param name="layer">Layer.</param>
	public override void SetLayer(int layer) {
		if(_object && stick && background) {
			//set the layer for all gameObjects
			_object.gameObject.layer = layer;
			stick.gameObject.layer = layer;
			background.gameObject.layer = layer;
		}
	}
	
	/// <summary>
	/// Sets the horizontal align.
	/// </summary>
	/// <param name="align">Align.</param>
	public override void SetHorizontalAlign(JoystickHorizontalAlign align) {
		alignHorizontal = align;
		lastAlignHorizontal = align;
		AlignToScreen();
		// Only the horizontal align is reported back to the control service.
		kService.control.SetJoystickAlign(alignHorizontal, SenderType.Value);
	}
	
	/// <summary>
	/// Sets the vertical align.
	/// </summary>
	/// <param name="align">Align.</param>
	public override void SetVerticalAlign(JoystickVerticalAlign align) {
		alignVertical = align;
		lastAlignVertical = align;
		AlignToScreen();
	}
	
	/// <summary>
	/// Sets the align offset.
	/// </summary>
	/// <param name="offset">Offset.</param>
	public override void SetAlignOffset(Vector2 offset) {
		alignOffset = offset;
		lastAlignOffset = offset;
		AlignToScreen();
	}
	
	/// <summary>
	/// Sets the visible.
	/// </summary>
	/// <param name="_visible">If set to <c>true</c> visible.</param>
	public override void SetVisible(bool _visible) {
		// Only alpha is changed, so hidden parts still take hit tests and input.
		float aBG = _visible == true ? 1.0f : 0.0f;
		Color c = background.color;
		c.a = aBG;
		background.color = c;
		float aS = _visible == true ? 1.0f : 0.0f;
		c = stick.color;
		c.a = aS;
		stick.color = c;
	}
 	
	/// <summary>
	/// Check if the mouse is over a joystick.
	/// </summary>
	/// <returns><c>true</c>, if the mouse is over the joystick, <c>false</c> otherwise.</returns>
	public override bool IsMouseOverJoystick() {
		bool hitBG = false;
		if(background) {
			if(background.texture) {
				// The hit box uses the texture's native size around the rest point, not the scaled
				// inset, so it differs from the drawn size when the scale is not 1.
				hitBG = new Rect(pxOrigPosition.x - background.texture.width / 2f, pxOrigPosition.y - background.texture.height / 2f, (float)background.texture.width, (float)background.texture.height).Contains(Input.mousePosition)
					&& background.gameObject.activeInHierarchy;
			}
		}
		// Stays true during a drag even after the cursor leaves the box.
		return hitBG || isTouched;
	}
	
	/// <summary>
	/// Check if the touch is over a joystick.
	/// </summary>
	/// <returns><c>true</c>, if the joystick is touched, <c>false</c> otherwise.</returns>
	public override bool IsTouchOverJoystick() { return isTouched; }
	
	/// <summary>
	/// Gets the _Object.
	/// </summary>
	/// <returns>The object.</returns>
	public override GameObject GetObject() { return _object; }
	
	/// <summary>
	/// Gets the stick.
	/// </summary>
	/// <returns>The stick.</returns>
	public override GUITexture GetStick() { return stick; }
	
	/// <summary>
	/// Gets the background.
	/// </summary>
	/// <returns>The background.</returns>
	public override GUITexture GetBackground() { return background; }
	
	/// <summary>
	/// Converts the horizontal align string to its enumeration counterpart.
	/// </summary>
	/// <returns>Align enumeration.</returns>
	public override JoystickHorizontalAlign HorizontalAlignStringToEnum(string alignString) {
		// Null or unknown strings give Left.
		JoystickHorizontalAlign alignEnum = JoystickHorizontalAlign.Left;
		if(alignString != null) {
			if(alignString == kConstants.JOYSTICK_ALIGN_LEFT) {
				alignEnum = JoystickHorizontalAlign.Left;
			} else if(alignString == kConstants.JOYSTICK_ALIGN_CENTER) {
				alignEnum = JoystickHorizontalAlign.Center;
			} else if(alignString == kConstants.JOYSTICK_ALIGN_RIGHT) {
				alignEnum = JoystickHorizontalAlign.Right;
			}
		}
		return alignEnum;
	}
	
	/// <summary>
	/// Converts the horizontal align enumerator to its string counterpart.
	/// </summary>
	/// <returns>Align string</returns>
	public override string HorizontalAlignEnumToString(JoystickHorizontalAlign alignEnum) {
		// Values outside the three cases give the left string.
		string alignString = kConstants.JOYSTICK_ALIGN_LEFT;
		switch(alignEnum) {
			case JoystickHorizontalAlign.Left:
				alignString = kConstants.JOYSTICK_ALIGN_LEFT;
				break;
			case JoystickHorizontalAlign.Center:
				alignString = kConstants.JOYSTICK_ALIGN_CENTER;
				break;
			case JoystickHorizontalAlign.Right:
				alignString = kConstants.JOYSTICK_ALIGN_RIGHT;
				break;
		}
		return alignString;
	}

	/// <summary>
	/// Store original values for reset.
	/// </summary>
	private void StoreOriginals() {
		if(_object) originals.layer = _object.layer;
		if(stick) {
			// The rest position is overwritten by AlignToScreen once the stick is placed.
			originals.position = stick.transform.position; //store central rect for bounds checking
			originals.stickWidth = stick.pixelInset.width;
			originals.stickHeight = stick.pixelInset.height;
		}
		if(background) {
			originals.backgroundWidth = background.pixelInset.width;
			originals.backgroundHeight = background.pixelInset.height;
		}
		//store same values as the default scales...
		originals.pixelRadius = pixelRadius;
		originals.alignOffset.x = alignOffset.x;
		originals.alignOffset.y = alignOffset.y;
	}
	
	/// <summary>
	/// Calculates the position that must be inside a specified circle (radius)
	/// with the given cartesian position.
	/// </summary>
	/// <param name="position">Mouse position.</param>
	/// <param name="center">Center position.</param>
	/// <param name="radius">Circle radius.</param>
	private Vector2 ClampPositionToCircle(Vector2 position, Vector2 center, float radius) {
		Vector2 clampedPosition = position;
		Vector2 deltaPosition = position - center;
		float deltaMagnitude = deltaPosition.magnitude;
		// Points inside or on the circle pass unchanged, so the division below never sees a zero
		// length.
		if(radius < deltaMagnitude) {
			Vector2 normalizedDelta = deltaPosition / deltaMagnitude;
			clampedPosition = center + normalizedDelta * radius;
		}
		return clampedPosition;
	}
	
	/// <summary>
	/// Aligns to screen width, height and texture.
	/// </summary>
	private void AlignToScreen() {
		//only override when not touched.
		if(!isTouched && cameraToAttach && stick && background) {
			//apply horizontal 
			int x = 0;
			int y = 0;
			//which align
			switch(alignHorizontal) {
				case JoystickHorizontalAlign.Left:
					// Horizontal offsets are measured inward from the chosen edge; Center ignores
					// the offset.
					x = (int)(kScreen.rect.left + alignOffset.x);
					break;
				case JoystickHorizontalAlign.Center:
					x = kScreen.rect.left + (kScreen.rect.width / 2);
					break;
				case JoystickHorizontalAlign.Right:
					x = (int)(kScreen.rect.right - alignOffset.x);
					break;
			}
			switch(alignVertical) {
				case JoystickVerticalAlign.Top:
					y = (int)(kScreen.rect.top + alignOffset.y);
					break;
				case JoystickVerticalAlign.Center:
					y = kScreen.rect.height / 2;
					break;
				case JoystickVerticalAlign.Bottom:
					y = (int)(kScreen.rect.bottom - alignOffset.y);
					break;
			}
			// The screen rect counts y from the top, while screen points count from the bottom;
			// the y is flipped before conversion.
			y = (int)kUtils.ReverseY(y);
			//position the rect
			stick.transform.position = cameraToAttach.GetComponent<Camera>().ScreenToViewportPoint( new Vector3(x, y, 0.0f));
			//store pixel position
			pxOrigPosition.x = x;
			pxOrigPosition.y = y;
			//also store this as original -> stick is moved to its final place!
			originals.position = stick.transform.position;
			//move the bg as well
			background.transform.position = stick.transform.position;
			//make sure the stick is in front of the background
			stick.transform.localPosition = new Vector3(stick.transform.localPosition.x, stick.transform.localPosition.y, kConstants.JOYSTICK_STICK_DEPTH);
			background.transform.localPosition = new Vector3(background.transform.localPosition.x, background.transform.localPosition.y, kConstants.JOYSTICK_BG_DEPTH);
		}
	}
	
	/// <summary>
	/// Control: Load joystick textures.
	/// </summary>
	private void LoadTextures() {
		if(stick && background) {
			try {
				SkinStruct skin = kSkinManager.skin;
				Texture2D stickTex = null;
				Texture2D bgTex = null;
				if(kService.skinManager.developmentSkin) {
					string path = kConstants.SKIN_TEXTURES_JOYSTICK + "/" + kService.skinManager.developmentSkinPrefix;
					stickTex = Resources.Load(path + kConstants.JOYSTICK_STICK_TEXTURE, typeof(Texture2D)) as Texture2D;
					bgTex = Resources.Load(path + kConstants.JOYSTICK_BACKGROUND_TEXTURE, typeof(Texture2D)) as Texture2D;
				} else {
					stickTex = k.skinManager.LoadAsset(skin.prefix+kConstants.JOYSTICK_STICK_TEXTURE, typeof(Texture2D)) as Texture2D;
					bgTex = k.skinManager.LoadAsset(skin.prefix+kConstants.JOYSTICK_BACKGROUND_TEXTURE, typeof(Texture2D)) as Texture2D;
				}
				// A missing texture leaves the old one and its inset in place.
				if(stickTex) {
					stick.texture = stickTex;
					stick.pixelInset = new Rect(-Mathf.Round(stickTex.width / 2), -Mathf.Round(stickTex.height / 2), stickTex.width, stickTex.height);
				}
				if(bgTex) {
					background.texture = bgTex;
					background.pixelInset = new Rect(-Mathf.Round(bgTex.width / 2), -Mathf.Round(bgTex.height / 2), bgTex.width, bgTex.height);
				}
			} catch(System.Exception) {
			}
		}
	}
	
	/// <summary>
	/// Callback for screen resize.
	/// </summary>
	/// <param name="params">Event parameters</param>
	public override void OnScreenResize(object[] @params) {
		AlignToScreen();
	}
	
	/// <summary>
	/// Callback for changed skin.
	/// </summary>
	/// <param name="params">Event parameters</param>
	public override void OnSkinChanged(object[] @params) {
		if(hasCreated) {
			//setup new textures
			LoadTextures();
			//set new original pixel rect sizes
			if(stick) {
				originals.stickWidth = stick.pixelInset.width;
				originals.stickHeight = stick.pixelInset.height;
			}
			if(background) {
				originals.backgroundWidth = background.pixelInset.width;
				originals.backgroundHeight = background.pixelInset.height;
			}
			//apply scale and pixel radius..
			SetScale(scale);
		}
	}

	/// <summary>
	/// Raises the main event.
	/// </summary>
	public override void Main() {}
}
