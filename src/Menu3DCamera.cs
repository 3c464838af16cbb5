/*
 * Moves a menu camera along a looping rail curve and turns horizontal mouse or touch drags into a
 * float index into the curve's segment points. LateUpdate reads input and changes
 * desiredRailSegmentIndex in one of two ways: from drag momentum, or from a timed move started by
 * SetRailSegmentIndex. It then eases railSegmentIndex toward that value. UpdateTransform reads the
 * eased index, interpolates curve points and normals, and places railTarget, the look target and
 * the camera. Menu3DManager supplies index wrapping, hit tests and a dummy camera. In play mode
 * all of this runs only while this object is the current camera and not flying; in edit mode
 * Update still calls UpdateTransform.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class Menu3DCamera : kCameraControl
{
 // default values of the path following algo

public Transform railTarget;					// An  fake gameobject to track the rail path position
/// <summary>
/// Eased toward desiredRailSegmentIndex in LateUpdate and not wrapped here, so it can leave the
/// array range; readers wrap it through GetRailSegmentIndex().
/// </summary>
public float railSegmentIndex;					// A floating index to the curveSegmentPoints array
/// <summary>
/// During a timed move this is recomputed every frame from originalTargetDistance and
/// railInterpolationCameraDistanceCurve.
/// </summary>
public float targetDistance;					// The distance from the railtarget to place the camera at
public float cameraResetSpeed	= 1.0f;			// Currently unused (!!!) in favor of customDamping for excpetional cases
public PathCurve railCurve;						// How should the camera travel around
public bool  invertedLook;						// How should it LOOK around
/// <summary>
/// Awake overwrites the three friction values below with 0.4, 4.0 and 2.2 before they are used.
/// </summary>
public float slideFrictionMinimum	= 0.005f;	// Minimum damping factor during sliding
public float slideFrictionMaximum	= 0.070f;	// Maximum damping factor during sliding
public float slideFriction			= 0.075f;	// Current damping factor during sliding
public float slideDamping			= 0.333f;	// How degressive should the sliding deaccelerate
public float cameraResetDamping		= 5.0f;		// How degressive should the camera readjust to any changes
/// <summary>
/// Reassigned from kGlobals.rotating on every active LateUpdate, so setting it by hand holds for
/// one frame at most.
/// </summary>
public bool  keepPointerDrag		= false;	// Whether the drag momentum keeps going after release
/// <summary>
/// Fraction of screen width: with 0.5 on a 1200 px screen, a press released more than 600 px from
/// where it started asks k.control to keep rotating.
/// </summary>
public float keepPointerDragThreshold	= 0.5f;	// How far to slide the image to keep the drag going if released
/// <summary>
/// While drag is kept, momentum settles at this value instead of zero, with the sign of the current
/// pointerDrag.
/// </summary>
public float pointerDragMinimum		= 0.1f;		// How far to drag the camera if the user clicks but not drags
public Transform imageSceneTravelDummy;			// A dummy transform to indicate the look target when travelling to a image scene
/// <summary>
/// Consumed once by Update, which calls ResetLookPosition and clears it again.
/// </summary>
public bool resetLookPosition	= false;		// Resets any panning, when enabled in the inspector
/// <summary>
/// Used only when it has more than one key; it remaps the linear time fraction of a timed move.
/// </summary>
public AnimationCurve railInterpolationCurve;	// None linear interpolation with time speed
/// <summary>
/// Used only when it has more than one key; its value is multiplied by the squared move duration
/// and added as a fraction of originalTargetDistance.
/// </summary>
public AnimationCurve railInterpolationCameraDistanceCurve; // Moving the camera closer when moving to the target
/// <summary>
/// Snapshot of targetDistance taken every frame outside timed moves, so a move's distance curve
/// starts from the last free value.
/// </summary>
public float	originalTargetDistance;

// internal values

Vector3 railUp = Vector3.up;		// The up vector of the rail path, though helpfull for banking, should always be world.up for now
CommonClickHandler commonClickHandler;
bool  buttonUp = true;
Vector3 hitPosition = Vector3.zero;
Menu3DManager menu3DManager;
/// <summary>
/// Vector3.zero acts as the "no drag in progress" marker for both hit positions.
/// </summary>
Vector3 anchorPosition = Vector3.zero;				// Saves the hit position on the content pane where the drag game started
Vector3 pointerPosition = Vector3.zero;				// Saves the hit position on the content pane where the drag currently is 
Vector2 anchorMousePosition = Vector2.zero;			// Saves the screenposition where the drag game started
Vector2 pointerMousePosition = Vector2.zero;		// Saves the screenposition where the drag currently is 
Vector2 lastPointerMousePosition = Vector2.zero;	// Saves the previous screenposition where the drag was
/// <summary>
/// Recomputed every active frame as visible index range divided by screen width, e.g. 6 indices
/// across 1200 px gives 0.005 indices per pixel.
/// </summary>
float   pixelToSegmentRatio			= 0.1f;
/// <summary>
/// Multiplies momentum after release, when it is applied per second instead of per frame.
/// </summary>
float	pointerDragStrength			= 60.0f;
Vector3 upperSideHitPosition;	// Saves the hit position on the content pane of the upper middle
Vector3 lowerSideHitPosition;	// Saves the hit position on the content pane of the lower middle
Vector3 leftSideHitPosition;	// Saves the hit position on the content pane of the left side
Vector3 rightSideHitPosition;	// Saves the hit position on the content pane of the right side
float   leftSideRailSegmentIndex;	// Saves the segmentIndex on the content pane of the left side
float   centerRailSegmentIndex;		// Saves the segmentIndex on the content pane of the center
float   rightSideRailSegmentIndex;	// Saves the segmentIndex on the content pane of the right side
/// <summary>
/// While the button is held this is the per-frame index delta; after release it decays as momentum.
/// </summary>
float	pointerDrag		= 0.0f;				// The momentum induced how far the left-right view shift should drag along
/// <summary>
/// Unwrapped target index; it can grow past the curve length so repeated loops keep moving in one
/// direction.
/// </summary>
float	desiredRailSegmentIndex;
float	originalSlideFriction;
Quaternion cameraPlacingRotation;
Quaternion desiredCameraRotation;
/// <summary>
/// Look point: railTarget plus the eased offset, projected onto a vertical line through railTarget.
/// </summary>
Vector3 phantomLookPosition;
Vector3 realPhantomLookPositionOffset;
Vector3 desiredRealPhantomLookPositionOffset;
float	calculatedInterpolation	= 0;
/// <summary>
/// True from a timed SetRailSegmentIndex call until LateUpdate sees the move finished; drag input
/// and field-of-view updates pause meanwhile.
/// </summary>
bool	calculatedControl		= false;
float	calculatedControlStartTime;
float	calculatedControlEndTime;
float	calculatedRailSegmentIndexFrom;
float	calculatedRailSegmentIndexTo;
float	originalRailSegmentIndex;
bool	updateCamera = true;
TransitionStruct	currentTransition;
/// <summary>
/// When set, an active drag also adds the pointer's movement in world space to the look offset.
/// </summary>
bool	usePhantomLook		= false;
/// <summary>
/// Caps the length of desiredRealPhantomLookPositionOffset in world units.
/// </summary>
float	maximumPhantomLookOffset	= 0.5f;
DataFilterPopupMenu dataFilterPopupMenu;
/// <summary>
/// World height that UpdateFieldOfView fits into the screen area left between the tool bar and the
/// control bar.
/// </summary>
float	wallHeight			= 13.5f;
/// <summary>
/// Local pose of imageSceneTravelDummy captured in Awake and restored every frame after it is
/// reparented to the camera.
/// </summary>
Vector3		imageSceneTravelDummyPosition;
Quaternion	imageSceneTravelDummyRotation;
Vector3		imageSceneTravelDummyScale;
Camera		dummyCamera;
Camera		usedCamera;

/// <summary>
/// Runs in edit mode too, so only the block under Application.isPlaying sets up input state and
/// base behaviour.
/// </summary>
public override void Awake()
{
	dataFilterPopupMenu 				= (DataFilterPopupMenu)FindObjectOfType(typeof(DataFilterPopupMenu));	
	
	slideFrictionMinimum		= 0.4f;		// Minimum damping factor during sliding
	slideFrictionMaximum		= 4.0f;		// Maximum damping factor during sliding
	slideFriction				= 2.2f;		// Current damping factor during sliding

	// Creates a rail marker as a sibling of target when none is assigned, starting where target
	// is.
	if(!railTarget && target)
	{
		railTarget 							= new GameObject(gameObject.name + "_railTarget").transform;
		railTarget.parent 					= target.parent;
		railTarget.position 				= target.position;
	}
	
	// find other gameobjects
	menu3DManager						= (Menu3DManager)FindObjectOfType(typeof(Menu3DManager));
	originalTargetDistance				= targetDistance;
	
	// Aligning desiredRailSegmentIndex with the serialized index keeps the first LateUpdate from
	// easing the camera away from its start.
	if(Application.isPlaying)
	{
		base.Awake();
		commonClickHandler 					= new CommonClickHandler(10f, 0.025f);
		desiredRailSegmentIndex 			= railSegmentIndex;
		originalSlideFriction 				= slideFriction;
		originalRailSegmentIndex 			= railSegmentIndex;
	}
	
	// Orients the rail marker like the camera before the first UpdateTransform.
	if(railTarget)
		railTarget.forward 					= transform.forward;

	// Saves the dummy's local pose before UpdateImageSceneTravelDummy starts reparenting and
	// rescaling it.
	if(imageSceneTravelDummy)
	{
		imageSceneTravelDummyPosition		= imageSceneTravelDummy.localPosition;
		imageSceneTravelDummyRotation		= imageSceneTravelDummy.localRotation;
		imageSceneTravelDummyScale			= imageSceneTravelDummy.localScale;
	}
}

/// <summary>
/// The base start-up is skipped while editing.
/// </summary>
public override void Start()
{
	if(!Application.isPlaying)
		return;
	base.Start();
}

/// <summary>
/// Per-frame entry point; it derives deltaTime before anything that eases values by it.
/// </summary>
public override void Update()
{
	if(Application.isPlaying)
	{
		base.Update();
		gotFPS 								= k.fps.GetAverageFPS();
		// useDeltaTime defaults to true; when false, 1 divided by the average FPS is used, with
		// NaN or zero FPS falling back to the frame time to avoid dividing by zero.
		if(useDeltaTime || float.IsNaN(gotFPS) || gotFPS == 0)
			deltaTime						= Time.deltaTime;
		else
			deltaTime 						= 1/gotFPS;
		UpdateImageSceneTravelDummy();	
		if(resetLookPosition)
		{
			ResetLookPosition();
			resetLookPosition = false;	
		}	
		// Only the active, non-flying camera drives its transform, so another camera's moves are
		// not overridden.
		if(railTarget &&
			!IsFlying() &&
			k.cameraManager.GetCurrentCamera() &&
			k.cameraManager.GetCurrentCamera().gameObject == gameObject)
			UpdateTransform();
	}
	else
		UpdateTransform();
	// Debug outline is drawn whether or not the transform was updated.
	UpdateDebug();
}

/// <summary>
/// Fetches the dummy camera lazily and matches its field of view to this camera every frame.
/// </summary>
public override void UpdateImageSceneTravelDummy()
{
	if(!dummyCamera)
		dummyCamera 					= menu3DManager.GetDummyCamera();
	
	dummyCamera.fieldOfView 			= GetComponent<Camera>().fieldOfView;
	usedCamera 							= GetComponent<Camera>();

	// After reparenting under the camera and restoring the saved local pose, the dummy is sized to
	// fit between the top bar and the screen edge at its own depth.
	if(imageSceneTravelDummy)
	{
		imageSceneTravelDummy.transform.parent 		= usedCamera.transform;
		imageSceneTravelDummy.transform.localPosition 		= imageSceneTravelDummyPosition;
		imageSceneTravelDummy.transform.localRotation 		= imageSceneTravelDummyRotation;
		imageSceneTravelDummy.transform.localScale			= imageSceneTravelDummyScale;

		// Screen height in pixels of the top inset point, scaled by kGlobals.skinSize.
		float height 										= (88f * kGlobals.skinSize * 0.5f);
		Vector3 upperMiddlePosition 						= usedCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, height, Vector3.Distance(usedCamera.transform.position, imageSceneTravelDummy.position)));
		// Screen point at x = 0 and mid height (stored as middleRightPosition), projected to the
		// dummy's depth.
		Vector3 middleRightPosition 						= usedCamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f, Vector3.Distance(usedCamera.transform.position, imageSceneTravelDummy.position)));
		Debug.DrawLine(upperMiddlePosition, middleRightPosition, Color.yellow);
		float ratio 										= 1.827f;
		// Aspect ratio of the prototype's image plane from its local scale; 1.827 is used when no
		// prototype plane exists.
		if(menu3DManager && menu3DManager.data.settings.imageScenePrototype && menu3DManager.data.settings.imageScenePrototype.imagePlane)
			ratio											= menu3DManager.data.settings.imageScenePrototype.imagePlane.transform.localScale.x / menu3DManager.data.settings.imageScenePrototype.imagePlane.transform.localScale.y;
		float sizeOffset 									= 1.75f;
		// Horizontal fit is divided by the aspect ratio so width and height limits compare in the
		// same units: distance 4, ratio 2 gives 4 × 1.75 / 2 = 3.5.
		float middleSize 									= Vector3.Distance(middleRightPosition, imageSceneTravelDummy.position) * sizeOffset / ratio;
		float upperSize 									= Vector3.Distance(upperMiddlePosition, imageSceneTravelDummy.position) * sizeOffset;
		// Uniform scale is the smaller fit, e.g. min(3.5, 2.625) = 2.625, so the dummy fits both
		// ways.
		imageSceneTravelDummy.localScale 					= Vector3.one * Mathf.Min(middleSize, upperSize);
	}
}

float	toolBarHeight;
float	controlBarHeight;
float	virtualScreenHeight;
float	virtualScreenScale;
float	worldScreenHeight;
/// <summary>
/// Keeps wallHeight filling the area between the two bars: with a 1000 px screen and skin size 1,
/// bars total 88 px, scale is 1000/912 ≈ 1.096, and the world height is ≈ 14.8.
/// </summary>
public override void UpdateFieldOfView()
{
	if(!calculatedControl)
	{
		toolBarHeight 						= 44 * kGlobals.skinSize;
		controlBarHeight 					= 44 * kGlobals.skinSize;
		virtualScreenHeight					= Screen.height - (toolBarHeight + controlBarHeight);
		virtualScreenScale					= (Screen.height + 0) / virtualScreenHeight;
		worldScreenHeight					= wallHeight * virtualScreenScale;
		
		if(railTarget)
		{
			float distance 						= Vector3.Distance(transform.position, railTarget.position);
			// Dividing by Deg2Rad × 0.5 gives 2·atan(h/2d) in degrees: h 14.8, distance 10 gives
			// atan(0.74) ≈ 36.5°, so about 73°.
			float targetFOV 					= Mathf.Atan(worldScreenHeight / (2 * distance)) / (Mathf.Deg2Rad * 0.5f);
			// The FOV moves toward the target over several frames instead of jumping.
			GetComponent<Camera>().fieldOfView 	= Mathf.Lerp(GetComponent<Camera>().fieldOfView, targetFOV, deltaTime);

			// Copied into the base class's stored originals so base resets restore the fitted FOV.
			originals.fieldOfView 				= GetComponent<Camera>().fieldOfView;	
			permanentOriginals.fieldOfView 		= GetComponent<Camera>().fieldOfView;	
		}
	}
}

/// <summary>
/// true by default, so Update uses Time.deltaTime unless this is changed.
/// </summary>
bool	useDeltaTime								= true;
float	gotFPS;
float	deltaTime;
/// <summary>
/// Draws the dummy's scaled rectangle as four scene-view lines around its position.
/// </summary>
public override void UpdateDebug()
{
	if(imageSceneTravelDummy)
	{
		Vector3 rightUpper 							= imageSceneTravelDummy.position + (imageSceneTravelDummy.right * imageSceneTravelDummy.localScale.x * -0.5f) + (imageSceneTravelDummy.up * imageSceneTravelDummy.localScale.y * 0.5f);
		Vector3 leftUpper 							= imageSceneTravelDummy.position + (imageSceneTravelDummy.right * imageSceneTravelDummy.localScale.x * 0.5f) + (imageSceneTravelDummy.up * imageSceneTravelDummy.localScale.y * 0.5f);
		Vector3 leftLower 							= imageSceneTravelDummy.position + (imageSceneTravelDummy.right * imageSceneTravelDummy.localScale.x * 0.5f) + (imageSceneTravelDummy.up * imageSceneTravelDummy.localScale.y * -0.5f);
		Vector3 rightLower 							= imageSceneTravelDummy.position + (imageSceneTravelDummy.right * imageSceneTravelDummy.localScale.x * -0.5f) + (imageSceneTravelDummy.up * imageSceneTravelDummy.localScale.y * -0.5f);
		Debug.DrawLine(rightUpper, leftUpper);
		Debug.DrawLine(leftUpper, leftLower);
		Debug.DrawLine(leftLower, rightLower);
		Debug.DrawLine(rightLower, rightUpper);
	}

}
/// <summary>
/// Offsets are cleared and the transform recomputed before the base originals are refreshed, so the
/// stored pose is the reset one.
/// </summary>
public override void ResetLookPosition()
{
	realPhantomLookPositionOffset 				= Vector3.zero;
	desiredRealPhantomLookPositionOffset 		= Vector3.zero;
	UpdateTransform();
	UpdateCameraOriginals();
	UpdateTargetOriginals();
}

/// <summary>
/// Base reset runs only in play mode.
/// </summary>
public override void ResetCamera()
{
	if(!Application.isPlaying)
		return;
	base.ResetCamera();
}

public override void DrawDebugLines()
{
	// Draws the drag line only while both markers are set.
	if(anchorPosition != Vector3.zero && pointerPosition != Vector3.zero)
	{
		Debug.DrawLine(anchorPosition, pointerPosition);			
	}
}

public override float GetCalculatedControlInterpolation()
{
	return calculatedInterpolation;
}

/// <summary>
/// Returns -1 when no Menu3DManager was found.
/// </summary>
public override float GetRailSegmentIndex(Vector3 vector)
{
	if(!menu3DManager)
		return -1;
	return menu3DManager.GetRailSegmentIndex(vector, railCurve);
}

/// <summary>
/// Vector3.zero from the manager counts as a miss and falls back to the point under the mouse at
/// rail depth.
/// </summary>
public override Vector3 GetHitPosition(Vector2 mousePosition)
{
	if(menu3DManager)
	{
		Vector3 hitPosition			= menu3DManager.GetHitPosition(mousePosition);
		if(hitPosition != Vector3.zero)
			return hitPosition;
	}
	return GetDepthPosition(mousePosition);
}

/// <summary>
/// Point straight ahead at targetDistance, shifted along camera up by tan(FOV/2) × distance ×
/// (y/height − 0.5): FOV 60°, distance 10, pointer at the top gives 0.577 × 10 × 0.5 ≈ 2.89 up.
/// </summary>
public override Vector3 GetTargetOffsetPosition(Vector2 mousePosition)
{
	Vector3 middlePosition 					= railTarget.position;
	middlePosition 							= transform.position + (transform.forward * targetDistance);

	float fieldOfView 						= GetComponent<Camera>().fieldOfView * 0.5f;
	Vector3 offset 							= transform.up * Mathf.Tan(fieldOfView * Mathf.PI / 180f) * targetDistance * (mousePosition.y / Screen.height - 0.5f);
	return middlePosition + offset;
}

public override Vector3 GetDepthPosition(Vector2 mousePosition)
{
	return GetDepthPosition(mousePosition, true);
}

/// <summary>
/// While the image scene prototype is Staying (and useTravelState is set) the depth is its distance
/// from the camera, otherwise railTarget's; the mouse position is unprojected at that depth.
/// </summary>
public override Vector3 GetDepthPosition(Vector2 mousePosition, bool useTravelState)
{
	float distanceToCamera;
	if(useTravelState && menu3DManager && menu3DManager.data.settings.imageScenePrototype && menu3DManager.data.settings.imageScenePrototype.travelState == Menu3DImageTravelState.Staying)
		distanceToCamera	= Vector3.Distance(transform.position, menu3DManager.data.settings.imageScenePrototype.transform.position);
	else
		distanceToCamera	= Vector3.Distance(transform.position, railTarget.position);	
	return GetComponent<Camera>().ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, distanceToCamera));	
}


public override float GetCenterRailSegmentIndex()
{
	return centerRailSegmentIndex;
}

public override void SetCameraUpdate(bool _updateCamera)
{
	updateCamera 			= _updateCamera;
}

/// <summary>
/// Input counts as free only when mouse and touch are free (text overlays excluded) and the pointer
/// is not over the data filter popup.
/// </summary>
public override bool IsInputFree()
{
	bool uiBlockingToolTip 		= false;
	if(dataFilterPopupMenu)
	{
		uiBlockingToolTip 			= dataFilterPopupMenu.IsMouseOverMenu();
		if(!uiBlockingToolTip)
		{
			uiBlockingToolTip 			= dataFilterPopupMenu.IsMouseOverMenu();
		}			
	}	
	return k.input.IsMouseFree(	new FreeExclude[]{FreeExclude.Text2D, FreeExclude.Text3D}) && 
				k.input.IsTouchFree(new FreeExclude[]{FreeExclude.Text2D, FreeExclude.Text3D}) &&
				!uiBlockingToolTip;				
}

/// <summary>
/// Samples rail indices at screen center and at the left and right edges at rail depth, ignoring
/// travel state, so pixelToSegmentRatio is ready before LateUpdate computes drag.
/// </summary>
public override void UpdateRailSegmentIndexes()
{
	centerRailSegmentIndex 		= GetRailSegmentIndex(railTarget.position);
	leftSideHitPosition 		= GetDepthPosition(new Vector2(0, Screen.height * 0.5f), false);
	rightSideHitPosition 		= GetDepthPosition(new Vector2(Screen.width, Screen.height * 0.5f), false);
	leftSideRailSegmentIndex	= GetRailSegmentIndex(leftSideHitPosition);
	rightSideRailSegmentIndex	= GetRailSegmentIndex(rightSideHitPosition);
	pixelToSegmentRatio			= GetRailSegmentIndexRange() / Screen.width;
}

float	pointerDragModifier			= 1f;
/// <summary>
/// Progress 0 gives 1 and progress 1 gives 0.2; because it multiplies pointerDrag every frame,
/// lower values shrink momentum faster.
/// </summary>
public override void SetImageSceneProgress(float imageSceneProgress)
{
	pointerDragModifier			= Mathf.Lerp(1f, 0.2f, imageSceneProgress);
}

/// <summary>
/// Handles input, momentum and timed moves, then eases the index; UpdateTransform in the next
/// Update consumes the result.
/// </summary>
public override void LateUpdate()
{
	if(Application.isPlaying)
		if(railTarget && 
			!IsFlying() &&
			k.cameraManager.GetCurrentCamera() &&
			k.cameraManager.GetCurrentCamera().gameObject == gameObject)
		{
			hitPosition 					= GetDepthPosition(Input.mousePosition);

			UpdateRailSegmentIndexes();
			DrawDebugLines();

			// The click handler is updated here and reset at the end of the active branch, once
			// per frame.
			commonClickHandler.Update();
			if(IsInputFree())
				if(commonClickHandler.leftButton.buttonDown)
				{
					// First pressed frame: anchors and the pointer all start at the current mouse,
					// so the first delta is zero.
					if(buttonUp)
					{
						anchorPosition 				= hitPosition;
						pointerMousePosition 		= Input.mousePosition;
						anchorMousePosition 		= Input.mousePosition;
					}
					// Delta is taken before pointerMousePosition is updated: 20 px at 0.005 gives
					// 0.1 index for this frame.
					if(!calculatedControl)
						pointerDrag					= (Input.mousePosition.x - pointerMousePosition.x) * pixelToSegmentRatio;

					pointerPosition					= hitPosition;
					lastPointerMousePosition 		= pointerMousePosition;
					pointerMousePosition 			= Input.mousePosition;
					buttonUp						= false;
					
					// Holding the button restores the default friction so a new release starts
					// fresh.
					ResetSlideFriction();
				}
				else
				{
					// On the release frame, rotation continues only if the whole press moved
					// further than the threshold share of the width.
					if(!buttonUp)
					{
						keepPointerDrag				= Mathf.Abs(anchorMousePosition.x - pointerMousePosition.x) > Screen.width * keepPointerDragThreshold;
						k.control.SetRotating(keepPointerDrag);
					}
					
					buttonUp						= true;
					// A release with valid markers sets friction from the drag length, then clears
					// the markers.
					if(anchorPosition != Vector3.zero && pointerPosition != Vector3.zero)
					{
						UpdateSlideFriction(anchorMousePosition, pointerMousePosition);
						anchorPosition				= Vector3.zero;
						pointerPosition				= Vector3.zero;
					}
				}
			// The rotation state from kGlobals replaces the local decision made above.
			keepPointerDrag = kGlobals.rotating;
			if(!calculatedControl)
			{
				// Zero drag counts as negative here.
				float	minimumDrag					= pointerDragMinimum * (pointerDrag > 0 ? 1 : -1);
				// Momentum decays toward the minimum drag or zero at rate deltaTime ×
				// slideFriction; lower friction means a longer slide.
				pointerDrag							= Mathf.Lerp(pointerDrag, keepPointerDrag ? minimumDrag : 0, deltaTime * slideFriction);
				pointerDrag 						*= pointerDragModifier;
				// While held, the per-frame delta is applied directly; after release it is scaled
				// by time and pointerDragStrength. It is subtracted, so dragging right lowers the
				// index.
				if(commonClickHandler.leftButton.buttonDown)
					desiredRailSegmentIndex			-= pointerDrag;
				else
					desiredRailSegmentIndex			-= pointerDrag * deltaTime * pointerDragStrength;
				originalTargetDistance				= targetDistance;
			}
			else
			{
				// Linear time fraction; it can go past 1, and Mathf.Lerp below clamps the
				// resulting index to the destination.
				calculatedInterpolation				= (Time.time - calculatedControlStartTime) / (calculatedControlEndTime - calculatedControlStartTime);
				if(railInterpolationCurve != null && railInterpolationCurve.keys.Length > 1)
					calculatedInterpolation			= railInterpolationCurve.Evaluate(calculatedInterpolation);
				desiredRailSegmentIndex				= Mathf.Lerp(calculatedRailSegmentIndexFrom, calculatedRailSegmentIndexTo, calculatedInterpolation);
				if(railInterpolationCameraDistanceCurve != null && railInterpolationCameraDistanceCurve.keys.Length > 1)
				{
					// Durations under 1 s zero the factor, so short moves keep the distance; a 2 s
					// move with curve value 0.5 gives original × (1 + 0.5 × 4) = 3×.
					float timeInterval				= calculatedControlEndTime - calculatedControlStartTime;
					float intervalQuare				= Mathf.Pow(timeInterval, 2);
					if(intervalQuare < 1)
						intervalQuare				= 0;
					targetDistance					= originalTargetDistance + (originalTargetDistance * railInterpolationCameraDistanceCurve.Evaluate(calculatedInterpolation) * intervalQuare);
				}
				// Ends only when time is up and the eased index is within 0.01 of the goal;
				// anchors are moved to the current mouse so no stale delta causes a jump.
				if(calculatedInterpolation >= 1f && Mathf.Abs(desiredRailSegmentIndex - railSegmentIndex) < 0.01f)
				{
					calculatedControl				= false;
					pointerMousePosition 			= Input.mousePosition;
					anchorMousePosition 			= Input.mousePosition;
					pointerDrag						= 0;
					ResetSlideFriction();
					realPhantomLookPositionOffset	= desiredRealPhantomLookPositionOffset;
				}
			}
			// Frame-rate scaled easing toward the goal, so the camera trails both drags and timed
			// moves.
			railSegmentIndex						= Mathf.Lerp(railSegmentIndex, desiredRailSegmentIndex, deltaTime * slideDamping);
			commonClickHandler.Reset();
		}
		else
			if(calculatedControl) 
				calculatedControlEndTime += deltaTime;
}

/// <summary>
/// t = 1 − (anchor.x − pointer.x)/width, clamped by Lerp: a leftward drag of half the width gives t
/// 0.5 and friction 2.2; any rightward drag gives the maximum, 4.
/// </summary>
public override void UpdateSlideFriction(Vector2 anchorPosition, Vector2 pointerPosition)
{
	slideFriction 									= Mathf.Lerp(slideFrictionMinimum, slideFrictionMaximum, 1 - ((anchorPosition.x - pointerPosition.x) + 0) / Screen.width);
}

float		usedCalculatedRailSegmentIndexTo;
Vector3		curvePoint;
Vector3		curveNormal;
Quaternion	dummyCameraPlacingRotation	= Quaternion.identity;
/// <summary>
/// Builds the pose from the wrapped index: the point is the rail position, and the curve normal
/// sets the view direction.
/// </summary>
public override void UpdateTransform()
{
	if(railCurve)
	{
		float currentIndex 								= GetRailSegmentIndex();
		// Next index for the tangent, wrapped by subtraction: 99.3 + 1 on a 100-point curve
		// becomes 0.3.
		float forwardIndex 								= currentIndex + 1;
		while(forwardIndex >= railCurve.data.curveSegmentPoints.Length)
			forwardIndex									-= railCurve.data.curveSegmentPoints.Length;
		railTarget.position 							= GetVectorByFloatIndex(railCurve.data.curveSegmentPoints, currentIndex);
		Vector3 tangent									= GetVectorByFloatIndex(railCurve.data.curveSegmentPoints, currentIndex) - GetVectorByFloatIndex(railCurve.data.curveSegmentPoints, forwardIndex);
		Vector3 normal									= GetVectorByFloatIndex(railCurve.data.curveSegmentNormals, currentIndex);
		// The tangent points backward along the curve; crossing it with the normal gives the up
		// vector used for placement and look.
		railUp											= Vector3.Cross(tangent, normal);
		cameraPlacingRotation 							= Quaternion.LookRotation(GetVectorByFloatIndex(railCurve.data.curveSegmentNormals, currentIndex), railUp);
	}

	// Adds the pointer's world-space movement since last frame to the look offset while a drag is
	// active.
	if(usePhantomLook && anchorPosition != Vector3.zero)
		desiredRealPhantomLookPositionOffset			+= (GetTargetOffsetPosition(pointerMousePosition) - GetTargetOffsetPosition(lastPointerMousePosition)) * (invertedLook ? -1 : 1);

	realPhantomLookPositionOffset						= Vector3.Lerp(realPhantomLookPositionOffset, desiredRealPhantomLookPositionOffset, deltaTime * cameraResetDamping);

	Vector3 usedHitPosition 							= railTarget.position + realPhantomLookPositionOffset;
	// During a timed move the offset fades by the move's progress; otherwise it fades faster the
	// quicker the drag is moving across the visible range.
	if(calculatedControl)
		desiredRealPhantomLookPositionOffset 				= Vector3.Lerp(desiredRealPhantomLookPositionOffset, Vector3.zero, calculatedInterpolation);
	else
		desiredRealPhantomLookPositionOffset 				= Vector3.Lerp(desiredRealPhantomLookPositionOffset, Vector3.zero, deltaTime * Mathf.Abs(pointerDrag * GetRailSegmentIndexRange()));
	if(desiredRealPhantomLookPositionOffset.magnitude > maximumPhantomLookOffset)
		desiredRealPhantomLookPositionOffset		= desiredRealPhantomLookPositionOffset.normalized * maximumPhantomLookOffset;

	
	// Vertical segment of ±targetDistance through railTarget; projecting onto it keeps only the
	// vertical part of the look offset.
	upperSideHitPosition 								= railTarget.position + (railUp.normalized * targetDistance);
	lowerSideHitPosition 								= railTarget.position - (railUp.normalized * targetDistance);
	phantomLookPosition 								= menu3DManager.ClosestPointOnLine(upperSideHitPosition, lowerSideHitPosition, usedHitPosition);
	
	// now apply calculations to the camera's target and own transform
	target.position 									= phantomLookPosition;
	// Camera sits targetDistance behind the rail point against the curve normal, looking at the
	// projected point.
	transform.position 									= railTarget.position - (cameraPlacingRotation * Vector3.forward) * targetDistance;
	desiredCameraRotation								= Quaternion.LookRotation(phantomLookPosition - transform.position, railUp);

	transform.rotation 									= desiredCameraRotation;

	// During a timed move the dummy camera previews the destination pose; identity is kept when
	// the normal is zero, so LookRotation never gets a zero vector.
	if(dummyCamera && calculatedControl)
	{
		usedCalculatedRailSegmentIndexTo						= menu3DManager.GetModuloIndex(calculatedRailSegmentIndexTo, railCurve.data.curveSegmentPoints.Length);
		curvePoint												= GetVectorByFloatIndex(railCurve.data.curveSegmentPoints, usedCalculatedRailSegmentIndexTo);
		curveNormal												= GetVectorByFloatIndex(railCurve.data.curveSegmentNormals, usedCalculatedRailSegmentIndexTo);
		dummyCameraPlacingRotation 								= Quaternion.identity; 
		if(curveNormal != Vector3.zero)
			dummyCameraPlacingRotation 								= Quaternion.LookRotation(curveNormal, railUp);
		dummyCamera.transform.position							= curvePoint - (dummyCameraPlacingRotation * Vector3.forward) * targetDistance;
		dummyCamera.transform.rotation							= dummyCameraPlacingRotation;	
	}
}

/// <summary>
/// A negative interval jumps straight to the start index without animation.
/// </summary>
public override void ResetRailSegmentIndex()
{
	SetRailSegmentIndex(originalRailSegmentIndex, -1);
	UpdateTransform();
}

public override bool UsingCalculatedControl()
{
	return calculatedControl;
}

/// <summary>
/// Duration scales with the shortest index distance; a full loop takes 4 s, so 25 of 100 points
/// takes 1 s.
/// </summary>
public override void SetRailSegmentIndex(float _railSegmentIndex)
{
	float optimalRailSegmentIndex 			= menu3DManager.GetModuloIndex(_railSegmentIndex, railCurve.data.curveSegmentPoints.Length, desiredRailSegmentIndex);
	float indexDistance						= menu3DManager.GetIndexDistance(desiredRailSegmentIndex, optimalRailSegmentIndex, railCurve.data.curveSegmentPoints.Length);
	float timeInterval						= Mathf.Abs(indexDistance) / railCurve.data.curveSegmentPoints.Length * 4f;
	SetRailSegmentIndex(_railSegmentIndex, timeInterval);
}

/// <summary>
/// The target is first brought near desiredRailSegmentIndex, then written as desired plus the
/// signed distance, so the unwrapped index moves the short way.
/// </summary>
public override void SetRailSegmentIndex(float _railSegmentIndex, float timeInterval)
{
	_railSegmentIndex						= menu3DManager.GetModuloIndex(_railSegmentIndex, railCurve.data.curveSegmentPoints.Length, desiredRailSegmentIndex);
	_railSegmentIndex						= desiredRailSegmentIndex + menu3DManager.GetIndexDistance(desiredRailSegmentIndex, _railSegmentIndex, railCurve.data.curveSegmentPoints.Length);

	// Positive starts a timed move, negative jumps both indices, and zero sets only the goal for
	// normal easing; momentum is cleared in every case.
	if(timeInterval > 0)
	{
		calculatedInterpolation					= 0;
		calculatedControl						= true;
		calculatedControlStartTime				= Time.time;
		calculatedControlEndTime				= calculatedControlStartTime + timeInterval;
		calculatedRailSegmentIndexFrom			= desiredRailSegmentIndex;
		calculatedRailSegmentIndexTo			= _railSegmentIndex;
	}
	else
		if(timeInterval < 0)
		{
			desiredRailSegmentIndex 				= _railSegmentIndex;
			railSegmentIndex						= _railSegmentIndex;
		}
		else
			desiredRailSegmentIndex 				= _railSegmentIndex;
	
	keepPointerDrag 						= false;
	pointerDrag								= 0;
}

public override void ResetPointerDrag()
{
	keepPointerDrag							= false;
	pointerDrag								= 0;
}

public override void ResetSlideFriction()
{
	slideFriction 									= originalSlideFriction;
}
/// <summary>
/// Index span across the screen; a span over half the curve is measured the other way round: left
/// 95, right 3 on 100 points gives 92, then |92 − 100| = 8.
/// </summary>
public override float GetRailSegmentIndexRange()
{
	float railSegmentIndexRange 			= Mathf.Abs(leftSideRailSegmentIndex - rightSideRailSegmentIndex);
	if(railCurve && railSegmentIndexRange > railCurve.data.curveSegmentPoints.Length * 0.5f)
		railSegmentIndexRange				= Mathf.Abs(railSegmentIndexRange - railCurve.data.curveSegmentPoints.Length);
	return railSegmentIndexRange;
}

public override float GetRailSegmentIndex()
{
	return menu3DManager.GetModuloIndex(railSegmentIndex, railCurve.data.curveSegmentPoints.Length);
}

public override float GetPointerDrag()
{
	return pointerDrag;
}

/// <summary>
/// Linear interpolation between the floored entry and the next one (passed through GetModuloIndex):
/// 3.25 gives 25% of the way from entry 3 to entry 4. Indices outside the array return
/// Vector3.zero.
/// </summary>
public override Vector3 GetVectorByFloatIndex(Vector3[] vectors, float index)
{ 
	float floatIndex								= Mathf.Floor(index);
	int intForwardIndex								= Mathf.FloorToInt(menu3DManager.GetModuloIndex(floatIndex + 1, vectors.Length));
	float stepSize									= index - floatIndex;
	if(floatIndex < vectors.Length && intForwardIndex < vectors.Length && floatIndex >= 0 && intForwardIndex >= 0)
	{
		Vector3 current									= vectors[Mathf.FloorToInt(floatIndex)];
		Vector3 forward									= vectors[intForwardIndex];
		return Vector3.Lerp(current, forward, stepSize);
	}
	return Vector3.zero;
}

}
