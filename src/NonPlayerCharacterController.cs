/*
 * Drives a non-player character's gaze in Unity. The head follows a look target and the eyes lead
 * the neck within staged angle limits. It also handles blinking, showing or hiding its interface
 * as the camera watches, zooming the camera as attention rises, and starting a path walk when the
 * character is clicked. In the editor, ticking setup makes Update call Setup once. Setup finds the
 * head, neck and eyes, builds the pivot hierarchy targetPivot → neckPivot → (neckTarget, eyePivot
 * → eyeCenter → eye targets) and fills default settings. In play mode, Awake reparents that rig
 * under the neck's parent and prepares eyelid and head-relative eye pivots. Each play-mode Update
 * then splits the target angle between eyes and neck, rotates the pivots and runs the interface,
 * attention, screen and eyelid updates in a fixed order.
 */
using UnityEngine;

#pragma warning disable 219
#pragma warning disable 618
#pragma warning disable 1633

/// <summary>
/// ExecuteInEditMode makes Update run in the editor as well, which is how the setup flag triggers
/// Setup without entering play mode, and why Update checks Application.isPlaying before any gaze
/// work.
/// </summary>
[System.Serializable]
[ExecuteInEditMode]
public class NonPlayerCharacterController : MonoBehaviour {
	/// <summary>
	/// The three settings objects get a reference back to this controller in Awake, in both editor
	/// and play mode, before anything else uses them.
	/// </summary>
	public NonPlayerCharacterControllerAttentionSettings attentionSettings = new NonPlayerCharacterControllerAttentionSettings();
	public NonPlayerCharacterControllerInterfaceSettings interfaceSettings = new NonPlayerCharacterControllerInterfaceSettings();
	public NonPlayerCharacterControllerPathSettings pathSettings = new NonPlayerCharacterControllerPathSettings();
	/// <summary>
	/// Edit-mode trigger: when true outside play mode, the next Update calls Setup once and clears
	/// it again.
	/// </summary>
	public bool setup;
	/// <summary>
	/// Scale for defaults: neckTarget and eyeCenter sit half a height ahead, the attention maximum
	/// distance defaults to two heights, and the gizmo crosses are 5% of it.
	/// </summary>
	public float characterHeight = 1;
	/// <summary>
	/// When left empty, Setup fills it with the first transform in this hierarchy whose name
	/// contains "head", ignoring case. Its position is the reference for eye height, face size on
	/// screen and the camera angle checks.
	/// </summary>
	public Transform headBiped;
	public Transform neck;
	public Transform leftEye;
	public Transform rightEye;
	public Transform leftEyeLid;
	public Transform rightEyeLid;
	public Transform neckTarget;
	public Transform leftEyeTarget;
	public Transform rightEyeTarget;
	/// <summary>
	/// targetPivot is lifted eyeHeight above the neck; neckPivot turns by neckRotation inside it
	/// and eyePivot turns by eyeRotation inside neckPivot. neckTarget and eyeCenter sit half a
	/// character height ahead, so their world positions are the points the neck and eyes are made
	/// to face.
	/// </summary>
	public Transform targetPivot;
	public Transform neckPivot;
	public Transform eyePivot;
	public Transform eyeCenter;
	/// <summary>
	/// Created in Awake under eyePivot and then reparented to headBiped, so localEyePivot repeats
	/// eyePivot's local angles but in a frame that follows the head bone.
	/// </summary>
	private Transform localEyePivotParent;
	private Transform localEyePivot;
	/// <summary>
	/// Vertical offset from the head bone to the midpoint between the eyes, measured by
	/// SetEyeHeight; zero until that has run.
	/// </summary>
	private float eyeHeight;
	private Transform tempLookTarget;
	private Transform tempNeckLookTarget;
	/// <summary>
	/// Yaw in x and pitch in y, in degrees, from targetPivot toward lookTarget, wrapped into
	/// -180..180 every play-mode frame.
	/// </summary>
	public Vector2 targetRotation = Vector2.zero;
	public Transform lookTarget;
	public Vector2 neckRotation = new Vector2( 0, 0 );
	public Vector2 eyeRotation = new Vector2( 0, 0 );
	/// <summary>
	/// Per-axis limits in degrees, x horizontal and y vertical. Update spends the target angle in
	/// four stages: eye minimum, then neck minimum, then eye maximum, then neck maximum.
	/// </summary>
	public Vector2 neckRotationMinimum = new Vector2( 35, 8 );
	public Vector2 neckRotationMaximum = new Vector2( 45, 22 );
	public Vector2 eyeRotationMinimum = new Vector2( 10, 8 );
	public Vector2 eyeRotationMaximum = new Vector2( 22, 12 );
	/// <summary>
	/// Rate at which the neck transition's 0..1 progress advances per second. When
	/// dynamicNeckDamping is on, Update overwrites it each frame from the curve.
	/// </summary>
	public float neckDamping = 3;
	public float eyeDamping = 30;
	/// <summary>
	/// Ratios of the current angles to their ranges, recomputed each play-mode frame. Range only
	/// shapes the inspector slider: a target 90° to the side gives 90 / (45 + 22) ≈ 1.34.
	/// </summary>
	[Range(0, 1)] public float rotationXScale;
	[Range(0, 1)] public float eyeRotationXScale;
	[Range(0, 1)] public float neckRotationXScale;
	[Range(0, 1)] public float rotationYScale;
	[Range(0, 1)] public float eyeRotationYScale;
	[Range(0, 1)] public float neckRotationYScale;
	public bool dynamicNeckDamping;
	/// <summary>
	/// Evaluated with the neck's remaining angle in degrees. The default from Setup rises from 1 at
	/// 0° to 3 at 20° and stays at 3 up to 100°, so large turns advance faster.
	/// </summary>
	public AnimationCurve dynamicNeckDampingAnimationCurve = new AnimationCurve();
	/// <summary>
	/// Written in Update only while neckTarget is missing, and passed to
	/// attentionSettings.UpdateAttention every frame.
	/// </summary>
	[HideInInspector] public Quaternion originalNeckRotation;
	[HideInInspector] public Quaternion originalLeftEyeRotation;
	[HideInInspector] public Quaternion originalRightEyeRotation;
	/// <summary>
	/// One-shot request: UpdateTargetScreen sends the computed rotation to the first-person camera
	/// once, then clears it.
	/// </summary>
	public bool applyCameraFirstPersonRotation;
	private Vector2 cameraFirstPersonRotation;
	private Vector3 usedCameraFirstPersonRotation;
	private float neckRotationDelta;
	private Vector2 previousNeckRotation = new Vector2( 0, 0 );
	private Quaternion tempRotation;
	private Vector2 tempTargetRotation;
	private Vector2 targetRotationDirection = Vector2.zero;
	private float rotationDelta;
	private float rotationLimit;
	/// <summary>
	/// The local rotation the neck would need to face neckTarget, measured by aiming
	/// tempNeckLookTarget, which shares the neck's parent.
	/// </summary>
	private Quaternion desiredNeckRotaion;
	private Quaternion neckRotationFrom;
	private Quaternion neckRotationTo;
	/// <summary>
	/// -1 means no neck transition is running; 0..1 is the progress of the current one. From and to
	/// are captured only when idle, so a new desired rotation waits until the running transition
	/// reaches 1.
	/// </summary>
	private float neckRotationInterpolation = -1;
	private float neckRotationOffset;
	/// <summary>
	/// Baseline of eyePivotAngleDelta, refreshed whenever the neck already matches its desired
	/// rotation. The difference from it gates eye re-aiming and triggers blinks past the 10°
	/// threshold.
	/// </summary>
	private float eyePivotAngleDeltaBase;
	private float eyePivotAngleDelta;
	private float eyePivotAngleDeltaThreshold = 10;
	/// <summary>
	/// 0 is open and 1 is closed. The closed rotations are the original lid rotations with 30°
	/// taken off the z euler angle.
	/// </summary>
	[Range(0, 1)] private float eyeLidState;
	private Quaternion originalLeftEyeLidRotation;
	private Quaternion originalRightEyeLidRotation;
	private Quaternion closedLeftEyeLidRotation;
	private Quaternion closedRightEyeLidRotation;
	private kCameraFirstPerson cameraFirstPerson;
	private Transform neckTargetPivot;
	private BoxCollider npcCollider;
	private Renderer npcRenderer;
	private ColliderClickHandler npcClickHandler;
	private GameObject pathCurveObject;
	private GameObject ablakGameObject;
	private GameObject windowDataObject;
	private GameObject soundPlayerObject;
	/// <summary>
	/// Blink timing: a blink every blinkInterval seconds, lasting blinkLength. The curve built in
	/// UpdateEyeLids peaks at half the length.
	/// </summary>
	private bool doBlink;
	private float blinkProgress;
	private float blinkTime = 0;
	private float blinkStartTime;
	private float blinkEndTime;
	private float blinkInterval = 6;
	private float blinkLength = 0.30f;
	private AnimationCurve blinkAnimationCurve = new AnimationCurve();
	private float angleToNPC;
	private Vector3 faceTopPosition;
	private Vector3 faceBottomPosition;
	/// <summary>
	/// Viewport distance from head bone to top of character: below 0.1 counts as too far, above 0.2
	/// as too near.
	/// </summary>
	private Vector2 faceScaleToScreenHeightThreshold = new Vector2( 0.1f, 0.2f );
	private float faceScaleToScreenHeight;
	/// <summary>
	/// Virtual screen: a camera-facing plane at half the camera-to-head distance, onto which the
	/// mouse position is projected.
	/// </summary>
	private Vector2 screenSize = Vector2.zero;
	private float virtualScreenDepth;
	private float virtualScreenHeight;
	private float virtualScreenWidth;
	private Vector3 virtualScreenCenter;
	private Vector3 virtualScreenCorner;
	private Vector3 virtualMousePosition;
	private Vector2 virtualNormalizedMousePosition;
	private float virtualMouseSize;
	/// <summary>
	/// Target screen: the same kind of plane at the full camera-to-head distance, used to work out
	/// how far the camera should turn to frame the character.
	/// </summary>
	private float targetScreenDepth;
	private float targetScreenWidth;
	private float targetScreenHeight;
	private Vector3 targetScreenCenter;
	private Vector3 targetScreenCorner;
	private Vector3 characterTarget;
	private Vector3 characterScreenPosition;
	private Vector3 characterTargetPosition;
	private Vector3 cameraPermanentEulerAngles;
	private Vector3 tempCharacterLookEulerAngles;
	private Vector2 fromDesiredRotation;
	private Transform tempCharacterLookTransform;
	private Vector3 targetOffset;
	private float applyCameraFirstPersonRotationTime;
	private float applyCameraFirstPersonRotationDelay = 0.50f;
	/// <summary>
	/// -1 marks "not captured yet". The first focused frame stores the camera's field of view and
	/// 70% of it.
	/// </summary>
	private float originalFieldOfView = -1;
	private float focusFieldOfView = -1;
	private float usedFieldOfView = -1;
	private float attentionScale;
	/// <summary>
	/// Camera zoom state. cameraFocus picks the field of view between the original and the focus
	/// value. Outside auto interpolation, cameraFocusMin only ever falls, unless manualFocusCamera
	/// is on.
	/// </summary>
	private bool manualFocusCamera;
	private bool focusCamera = true;
	[Range( 0, 1 )] private float cameraFocus;
	[Range( 0, 1 )] private float cameraFocusMin;
	[Range( 0, 1 )] private float cameraAttentionScale;
	/// <summary>
	/// The angle between camera forward and the head is clamped to 10..30° and mapped to an
	/// attention scale of 1..0.
	/// </summary>
	private float cameraAttentionAngleMin = 10;
	private float cameraAttentionAngleMax = 30;
	private float cameraAttentionAngle;
	/// <summary>
	/// Scratch values for DrawArc, which draws each arc as segmentCount line segments.
	/// </summary>
	private int segmentCount = 32;
	private float angleStep;
	private float angle;
	private Quaternion angleRotation1;
	private Quaternion angleRotation2;
	private Vector3 point1;
	private Vector3 point2;
	
	/// <summary>
	/// Idempotent rig builder. Each helper object is created only if missing, but its local
	/// placement is reset on every call, so running it again re-centres the rig.
	/// </summary>
	public virtual void Setup() {
		// GetComponentsInChildren includes this object itself; the first match in hierarchy order
		// wins.
		if( headBiped == null ) {
			var transforms = gameObject.GetComponentsInChildren( typeof( Transform ) );
			for( var t = 0; t < transforms.Length; t++ )
				if( ( (Transform)transforms[ t ] ).name.ToLower().IndexOf( "head" ) > -1 ) {
					headBiped = (Transform)transforms[ t ];
					break;
				}
		}
		// Neck and eyes are taken from LookAtTheCamera components, all of which are disabled here.
		// One with damping below 10 becomes the neck (the last one if several), and every other
		// one is collected as an eye.
		if( neck == null | leftEye == null | rightEye == null ) {
			var cameraLookAts = gameObject.GetComponentsInChildren( typeof( LookAtTheCamera ) );
			LookAtTheCamera tempNeck = null;
			var eyes = new LookAtTheCamera[ 0 ];
			for( var l = 0; l < cameraLookAts.Length; l++ ) {
				( (LookAtTheCamera)cameraLookAts[ l ] ).enabled = false;
				if( ( (LookAtTheCamera)cameraLookAts[ l ] ).damping < 10 ) {
					tempNeck = (LookAtTheCamera)cameraLookAts[ l ];
					neck = ( (LookAtTheCamera)cameraLookAts[ l ] ).transform;
				} else eyes = (LookAtTheCamera[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( LookAtTheCamera ), eyes, new LookAtTheCamera[] { (LookAtTheCamera)cameraLookAts[ l ] } );
			}
			// Eyes are assigned only when exactly two were found. The one nearer a point one unit
			// to the character's right of their midpoint becomes rightEye; with eyes at x = 0.03
			// and x = -0.03 and right along +x, the first is right.
			if( eyes.Length == 2 ) {
				var eyesPosition = Vector3.Lerp( eyes[ 0 ].transform.position, eyes[ 1 ].transform.position, 0.5f );
				var tempOffset = eyesPosition + transform.right;
				float[] distances = new float[ 2 ];
				distances[ 0 ] = Vector3.Distance( eyes[ 0 ].transform.position, tempOffset );
				distances[ 1 ] = Vector3.Distance( eyes[ 1 ].transform.position, tempOffset );
				if( distances[ 0 ] < distances[ 1 ] ) {
					rightEye = eyes[ 0 ].transform;
					leftEye = eyes[ 1 ].transform;
				} else {
					rightEye = eyes[ 1 ].transform;
					leftEye = eyes[ 0 ].transform;
				}
			}
		}
		// Every pivot below is re-zeroed in its parent even when it already exists.
		if( targetPivot == null ) {
			targetPivot = new GameObject( "targetPivot" ).transform;
			targetPivot.parent = transform;
		}
		targetPivot.localPosition = Vector3.zero;
		targetPivot.localEulerAngles = Vector3.zero;
		// Uses eyeHeight as last measured, since SetEyeHeight runs further down; in play mode
		// Update repositions the pivot every frame anyway.
		SetTargetPivotPosition();
		if( neckPivot == null ) {
			neckPivot = new GameObject( "neckPivot" ).transform;
			neckPivot.parent = targetPivot;
		}
		neckPivot.localPosition = Vector3.zero;
		neckPivot.localEulerAngles = Vector3.zero;
		if( neckTarget == null ) {
			neckTarget = new GameObject( "neckTarget" ).transform;
			neckTarget.parent = neckPivot;
		}
		neckTarget.localPosition = Vector3.forward * characterHeight * 0.5f;
		neckTarget.localEulerAngles = Vector3.zero;
		if( eyePivot == null ) {
			eyePivot = new GameObject( "eyePivot" ).transform;
			eyePivot.parent = neckPivot;
		}
		eyePivot.localPosition = Vector3.zero;
		eyePivot.localEulerAngles = Vector3.zero;
		if( eyeCenter == null ) {
			eyeCenter = new GameObject( "eyeCenter" ).transform;
			eyeCenter.parent = eyePivot;
		}
		// Eye targets sit at ±1 local x on eyeCenter, and SetEyeHeight scales eyeCenter to half
		// the eye spacing. Eyes 0.06 apart give scale 0.03, so the targets lie 0.03 either side
		// and each eye aims straight ahead in parallel.
		eyeCenter.localPosition = Vector3.forward * characterHeight * 0.5f;
		eyeCenter.localEulerAngles = Vector3.zero;
		if( leftEyeTarget == null ) {
			leftEyeTarget = new GameObject( "leftEyeTarget" ).transform;
			leftEyeTarget.parent = eyeCenter;
		}
		leftEyeTarget.localPosition = Vector3.right * -1;
		leftEyeTarget.localEulerAngles = Vector3.zero;
		if( rightEyeTarget == null ) {
			rightEyeTarget = new GameObject( "rightEyeTarget" ).transform;
			rightEyeTarget.parent = eyeCenter;
		}
		rightEyeTarget.localPosition = Vector3.right * 1;
		rightEyeTarget.localEulerAngles = Vector3.zero;
		SetEyeHeight();
		// lookTarget is always reparented to this character and reset to the eye centre, so by
		// default the character looks straight ahead.
		if( lookTarget == null )
			lookTarget = new GameObject( "lookTarget" ).transform;
		lookTarget.parent = transform;
		lookTarget.position = eyeCenter.position;
		lookTarget.localEulerAngles = Vector3.zero;
		// Zero values are treated as unset and replaced with defaults. A 0/0 attention range
		// becomes 0..1, so the normalisation in UpdateTargetScreen has a non-zero divisor.
		if( attentionSettings.minimumDistance == 0 ) attentionSettings.minimumDistance = 0.01f;
		if( attentionSettings.maximumDistance == 0 ) attentionSettings.maximumDistance = characterHeight * 2;
		if( attentionSettings.minimumAngle == 0 ) attentionSettings.minimumAngle = 16;
		if( attentionSettings.maximumAngle == 0 ) attentionSettings.maximumAngle = 75;
		if( attentionSettings.attentionMinimum == 0 && attentionSettings.attentionMaximum == 0 ) {
			attentionSettings.attentionMinimum = 0;
			attentionSettings.attentionMaximum = 1;
		}
		// The default attention span falls linearly from 1 at 0 to 0 at 1.
		if(attentionSettings.attentionSpan == null || attentionSettings.attentionSpan.keys.Length == 0) {
			attentionSettings.attentionSpan = new AnimationCurve();
			attentionSettings.attentionSpan.AddKey( new Keyframe( 0, 1 ) );
			attentionSettings.attentionSpan.AddKey( new Keyframe( 1, 0 ) );
		}
		// An empty damping curve is replaced with the 1 → 3 default, and dynamic damping is
		// switched on with it.
		if( Boo.Lang.Runtime.RuntimeServices.EqualityOperator( dynamicNeckDampingAnimationCurve, null ) || dynamicNeckDampingAnimationCurve.keys.Length == 0 ) {
			dynamicNeckDampingAnimationCurve = new AnimationCurve();
			dynamicNeckDampingAnimationCurve.AddKey( new Keyframe( 0, 1 ) );
			dynamicNeckDampingAnimationCurve.AddKey( new Keyframe( 20, 3 ) );
			dynamicNeckDampingAnimationCurve.AddKey( new Keyframe( 100, 3 ) );
			dynamicNeckDamping = true;
		}
		// Without an assigned camera, the first kCameraFirstPerson in the scene supplies it; if
		// there is none, characterCamera stays null.
		if( attentionSettings.characterCamera == null ) {
			cameraFirstPerson = (kCameraFirstPerson)FindObjectOfType( typeof( kCameraFirstPerson ) );
			if( cameraFirstPerson != null ) attentionSettings.characterCamera = cameraFirstPerson.GetComponent< Camera >();
		}
		// The root object "/ablak" is looked up, or created. Window data and sound player
		// components are added under it disabled, and interface alignment is forced to Left on
		// every Setup.
		if( ablakGameObject == null ) {
			ablakGameObject = GameObject.Find( "/ablak" );
			if( ablakGameObject == null ) ablakGameObject = new GameObject( "ablak" );
		}
		if( ablakGameObject != null ) {
			if( interfaceSettings.windowData == null ) {
				windowDataObject = new GameObject( "npcWindowData" );
				windowDataObject.transform.parent = ablakGameObject.transform;
				interfaceSettings.windowData = (WindowData)windowDataObject.AddComponent( typeof( WindowData ) );
				interfaceSettings.windowData.enabled = false;
			}
			if( interfaceSettings.soundPlayer == null ) {
				soundPlayerObject = new GameObject( "npcSoundPlayer" );
				soundPlayerObject.transform.parent = ablakGameObject.transform;
				interfaceSettings.soundPlayer = (kSoundPlayer)soundPlayerObject.AddComponent( typeof( kSoundPlayer ) );
				interfaceSettings.soundPlayer.enabled = false;
			}
			interfaceSettings.interfaceAlignment = HorizontalAlign.Left;
		}
		// A new path gets three points, stored as start, middle and end, and is computed once
		// straight away.
		if( pathSettings.pathCurve == null ) {
			pathCurveObject = new GameObject( "_pathCurve" );
			pathCurveObject.transform.parent = transform;
			pathCurveObject.transform.localPosition = Vector3.zero;
			pathSettings.pathCurve = (PathCurve)pathCurveObject.AddComponent( typeof( PathCurve ) );
			pathSettings.pathCurve.AddPoint();
			pathSettings.pathCurve.AddPoint();
			pathSettings.pathCurve.AddPoint();
			pathSettings.pathPointStart = pathSettings.pathCurve.points[ 0 ].transform;
			pathSettings.pathPointMiddle = pathSettings.pathCurve.points[ 1 ].transform;
			pathSettings.pathPointEnd = pathSettings.pathCurve.points[ 2 ].transform;
			pathSettings.UpdatePath();
		}
		if( pathSettings.pathCurve != null ) pathSettings.updatePath = true;
		// The click target is the first renderer in the hierarchy, given a BoxCollider if it has
		// none.
		if( npcCollider == null ) {
			npcRenderer = (Renderer)gameObject.GetComponentInChildren( typeof( Renderer ) );
			if( npcRenderer != null ) {
				npcCollider = (BoxCollider)npcRenderer.gameObject.GetComponent( typeof( BoxCollider ) );
				if( npcCollider == null ) npcCollider = (BoxCollider)npcRenderer.gameObject.AddComponent( typeof( BoxCollider ) );
			}
		}
		// A new click handler sends "WalkToNPC" to this gameObject. The entry is appended, so any
		// existing onClickEvents are kept.
		if( npcCollider != null && npcClickHandler == null ) {
			npcClickHandler = (ColliderClickHandler)npcCollider.gameObject.GetComponent( typeof( ColliderClickHandler ) );
			if( npcClickHandler == null ) {
				npcClickHandler = (ColliderClickHandler)npcCollider.gameObject.AddComponent( typeof( ColliderClickHandler ) );
				var tempClickData = new ColliderClickHandlerMessageData();
				tempClickData.@object = gameObject;
				tempClickData.functionName = "WalkToNPC";
				npcClickHandler.onClickEvents = (ColliderClickHandlerMessageData[])Boo.Lang.Runtime.RuntimeServices.AddArrays( typeof( ColliderClickHandlerMessageData ), npcClickHandler.onClickEvents, new ColliderClickHandlerMessageData[] { tempClickData } );
			}
		}
	}
	
	/// <summary>
	/// eyeHeight is the eyes' midpoint height minus the head bone height, and eyeCenter is scaled
	/// to half the eye spacing. If the head or either eye is missing, it only logs a warning and
	/// eyeHeight keeps its previous value.
	/// </summary>
	public virtual void SetEyeHeight() {
		if( headBiped != null )
			if( leftEye != null && rightEye != null ) {
				float eyeDistance = Vector3.Distance( leftEye.position, rightEye.position );
				var localEyePivotCenter = Vector3.Lerp( leftEye.position, rightEye.position, 0.5f );
				eyeHeight = localEyePivotCenter.y - headBiped.position.y;
				if( eyeCenter != null ) eyeCenter.localScale = Vector3.one * eyeDistance * 0.5f;
			} else Debug.LogWarning( "leftEye == null OR rightEye == null" );
		else Debug.LogWarning( "headBiped == null" );
	}
	
	/// <summary>
	/// The play-mode part needs neck and targetPivot to exist, normally from Setup. A
	/// neckTargetPivot is inserted under the neck's parent and targetPivot moves under it, so the
	/// gaze rig follows whatever moves the neck's parent.
	/// </summary>
	public virtual void Awake() {
		attentionSettings.SetNonPlayerCharacterController( this );
		interfaceSettings.SetNonPlayerCharacterController( this );
		pathSettings.SetNonPlayerCharacterController( this );
		if( Application.isPlaying ) {
			if( neckTargetPivot == null ) {
				neckTargetPivot = new GameObject( "neckTargetPivot" ).transform;
				neckTargetPivot.transform.parent = targetPivot;
				neckTargetPivot.transform.localPosition = Vector3.zero;
				neckTargetPivot.transform.localRotation = Quaternion.identity;
			}
			neckTargetPivot.parent = neck.parent;
			targetPivot.parent = neckTargetPivot;
			// Closed lid rotation is the original with 30° subtracted from the z euler angle; an
			// original z of 10 gives -20. UpdateEyeLids lerps between the two.
			if( leftEyeLid != null ) {
				originalLeftEyeLidRotation = leftEyeLid.localRotation;
				closedLeftEyeLidRotation = Quaternion.Euler( leftEyeLid.localRotation.eulerAngles );
				var distance = closedLeftEyeLidRotation.eulerAngles.z - 30;
				float tempFloat;
				var angles = closedLeftEyeLidRotation.eulerAngles;
				angles.z = tempFloat = distance;
				Vector3 tempV3;
				closedLeftEyeLidRotation.eulerAngles = tempV3 = angles;
			}
			if( rightEyeLid != null ) {
				originalRightEyeLidRotation = rightEyeLid.localRotation;
				closedRightEyeLidRotation = Quaternion.Euler( rightEyeLid.localRotation.eulerAngles );
				var distance = closedRightEyeLidRotation.eulerAngles.z - 30;
				float tempFloat2;
				var angles2 = closedRightEyeLidRotation.eulerAngles;
				angles2.z = tempFloat2 = distance;
				Vector3 tempV32;
				closedRightEyeLidRotation.eulerAngles = tempV32 = angles2;
			}
			// localEyePivotParent is built under eyePivot at zero offset, then moved under
			// headBiped while keeping its world pose.
			if( eyePivot != null && headBiped != null ) {
				SetEyeHeight();
				if( localEyePivotParent == null ) {
					localEyePivotParent = new GameObject( "localEyePivotParent" ).transform;
					localEyePivotParent.transform.parent = eyePivot;
					localEyePivotParent.transform.localPosition = Vector3.zero;
					localEyePivotParent.transform.localEulerAngles = Vector3.zero;
					if( localEyePivot == null ) {
						localEyePivot = new GameObject( "localEyePivot" ).transform;
						localEyePivot.transform.parent = localEyePivotParent;
						localEyePivot.transform.localPosition = Vector3.zero;
						localEyePivot.transform.localEulerAngles = Vector3.zero;
					}
					localEyePivotParent.transform.parent = headBiped;
				}
			}
			attentionSettings.CreateResources();
			// gameObject.layer & 31 keeps the shift inside 0..31; layer 8 gives mask 256. The mask
			// is passed to the camera's SetIgnoreLayer.
			if( cameraFirstPerson == null && attentionSettings.characterCamera != null ) cameraFirstPerson = (kCameraFirstPerson)attentionSettings.characterCamera.gameObject.GetComponent( typeof( kCameraFirstPerson ) );
			if( cameraFirstPerson ) {
				LayerMask ignoreLayer = ( 1 << ( gameObject.layer & 31 ) );
				cameraFirstPerson.SetIgnoreLayer( ignoreLayer );
			}
		}
	}
	
	/// <summary>
	/// Plays the default clip of an Animation component when one is attached.
	/// </summary>
	public virtual void Start() {
		if( GetComponent< Animation >() != null ) GetComponent< Animation >().Play();
	}
	
	/// <summary>
	/// Shorthand for the four-argument overload with setRotaion set to true.
	/// </summary>
	public virtual Quaternion LookAt( Transform lookTransform, Transform targetTransform, float damping ) {
		return LookAt( lookTransform, targetTransform, damping, true );
	}
	
	/// <summary>
	/// Returns the full look rotation, using this character's up as the up vector. In the editor,
	/// or with damping 0, it snaps; otherwise it slerps by deltaTime × damping, so damping 30 at 60
	/// fps moves half-way per frame.
	/// </summary>
	public virtual Quaternion LookAt( Transform lookTransform, Transform targetTransform, float damping, bool setRotaion ) {
		Quaternion lookRotation = Quaternion.LookRotation( targetTransform.position - lookTransform.position, transform.up );
		if( Application.isPlaying && damping != 0 ) lookTransform.rotation = Quaternion.Slerp( lookTransform.rotation, lookRotation, Time.deltaTime * damping );
		else lookTransform.rotation = lookRotation;
		return lookRotation;
	}
	
	/// <summary>
	/// Puts targetPivot eyeHeight above the neck with no local rotation, and moves
	/// localEyePivotParent to the same point so both eye pivots share an origin.
	/// </summary>
	public virtual void SetTargetPivotPosition() {
		if( neck != null && targetPivot != null ) {
			targetPivot.transform.position = neck.position + ( Vector3.up * eyeHeight );
			if( localEyePivotParent != null ) localEyePivotParent.position = targetPivot.transform.position;
			targetPivot.transform.localRotation = Quaternion.identity;
		}
	}
	
	public virtual void UpdateInterfaceSettings() {
		interfaceSettings.Update();
	}
	
	/// <summary>
	/// Path state updates first; the path is rebuilt or interpolated only while those flags are
	/// set.
	/// </summary>
	public virtual void UpdatePathSettings() {
		pathSettings.Update();
		if( pathSettings.updatePath ) pathSettings.UpdatePath();
		if( pathSettings.interpolatePath ) pathSettings.InterpolatePath();
	}
	
	/// <summary>
	/// Passes the neck, its recorded rotation and the look target to the attention settings.
	/// </summary>
	public virtual void UpdateAttentionSettings() {
		attentionSettings.UpdateAttention( neck, originalNeckRotation, lookTarget );
	}
	
	/// <summary>
	/// Play-mode order matters. The neck eases toward neckTarget, the eyes re-aim, the pivot moves
	/// to the neck, the target angle is measured and split, the pivots are rotated, and only then
	/// do the interface, attention, screen and eyelid updates read the new state.
	/// </summary>
	public virtual void Update() {
		if( Application.isPlaying ) {
			if( neck != null ) {
				if( neckTarget != null ) {
					// Created once under the neck's parent, so after aiming, its localRotation is
					// directly comparable with neck.localRotation.
					if( tempNeckLookTarget == null ) {
						tempNeckLookTarget = new GameObject( "tempNeckLookTarget" ).transform;
						tempNeckLookTarget.parent = neck.parent;
						tempNeckLookTarget.localPosition = Vector3.zero;
						tempNeckLookTarget.rotation = neck.rotation;
					}
					if( tempNeckLookTarget != null ) {
						LookAt( tempNeckLookTarget, neckTarget, 0 );
						desiredNeckRotaion = tempNeckLookTarget.localRotation;
					}
					// A neck transition runs from the captured from-rotation to the captured
					// to-rotation with SmoothStep easing. It ends when progress reaches 1, one
					// frame after the last step is applied.
					if( desiredNeckRotaion != neck.localRotation ) {
						if( neckRotationInterpolation == -1 ) {
							neckRotationFrom = neck.localRotation;
							neckRotationTo = desiredNeckRotaion;
							neckRotationInterpolation = 0;
						}
						if( neckRotationInterpolation >= 0 ) {
							neck.localRotation = Quaternion.Slerp( neckRotationFrom, neckRotationTo, Mathf.SmoothStep( 0, 1, neckRotationInterpolation ) );
							if( neckRotationInterpolation >= 1 ) neckRotationInterpolation = -1;
							else neckRotationInterpolation += Time.deltaTime * neckDamping;
						}
					} else eyePivotAngleDeltaBase = eyePivotAngleDelta;
				} else originalNeckRotation = neck.rotation;
			}
			// Eyes are re-aimed only while the eye pivot's deviation from its baseline stays under
			// eyeRotationMinimum.x; without eye targets, their current rotations are only
			// recorded.
			if( eyePivotAngleDelta - eyePivotAngleDeltaBase < eyeRotationMinimum.x ) {
				if( leftEye != null )
					if( leftEyeTarget != null ) LookAt( leftEye, leftEyeTarget, eyeDamping );
					else originalLeftEyeRotation = leftEye.rotation;
				if( rightEye != null )
					if( rightEyeTarget != null ) LookAt( rightEye, rightEyeTarget, eyeDamping );
					else originalRightEyeRotation = rightEye.rotation;
			}
			// The pivot is repositioned before measuring, so the angles below are taken from this
			// frame's neck position.
			SetTargetPivotPosition();
			// tempLookTarget is created on the first frame and measuring starts on the next. Euler
			// y becomes yaw and euler x becomes pitch, and wrapping turns 350 into -10.
			if( lookTarget != null )
				if( tempLookTarget == null ) {
					tempLookTarget = new GameObject( "tempLookTarget" ).transform;
					tempLookTarget.parent = targetPivot;
					tempLookTarget.localPosition = Vector3.zero;
				} else {
					LookAt( tempLookTarget, lookTarget, 0 );
					targetRotation.x = tempLookTarget.localEulerAngles.y;
					targetRotation.y = tempLookTarget.localEulerAngles.x;
					while( targetRotation.x > 180 ) targetRotation.x = targetRotation.x - 360;
					while( targetRotation.x < -180 ) targetRotation.x = targetRotation.x + 360;
					while( targetRotation.y > 180 ) targetRotation.y = targetRotation.y - 360;
					while( targetRotation.y < -180 ) targetRotation.y = targetRotation.y + 360;
				}
			// Yaw is spent in four stages, each capped by a cumulative limit. With 60° and default
			// limits: the eyes take 10 (left 50), the neck 35 (left 15), the eyes 12 more to reach
			// 22 (left 3), and the neck 3 more to reach 38. Anything beyond 67° in total is left
			// over and unused.
			tempTargetRotation.x = targetRotation.x;
			previousNeckRotation = neckRotation;
			eyeRotation.x = 0;
			neckRotation.x = 0;
			if( targetRotation.x >= 0 ) targetRotationDirection.x = 1;
			else targetRotationDirection.x = -1;
			rotationLimit = eyeRotationMinimum.x - Mathf.Abs( eyeRotation.x ) - Mathf.Abs( neckRotation.x );
			if( Mathf.Abs( tempTargetRotation.x ) < rotationLimit ) rotationDelta = tempTargetRotation.x;
			else rotationDelta = rotationLimit * targetRotationDirection.x;
			eyeRotation.x += rotationDelta;
			tempTargetRotation.x -= rotationDelta;
			rotationLimit = eyeRotationMinimum.x + neckRotationMinimum.x - Mathf.Abs( eyeRotation.x ) - Mathf.Abs( neckRotation.x );
			if( Mathf.Abs( tempTargetRotation.x ) < rotationLimit ) rotationDelta = tempTargetRotation.x;
			else rotationDelta = rotationLimit * targetRotationDirection.x;
			neckRotation.x += rotationDelta;
			tempTargetRotation.x -= rotationDelta;
			rotationLimit = neckRotationMinimum.x + eyeRotationMaximum.x - Mathf.Abs( eyeRotation.x ) - Mathf.Abs( neckRotation.x );
			if( Mathf.Abs( tempTargetRotation.x ) < rotationLimit ) rotationDelta = tempTargetRotation.x;
			else rotationDelta = rotationLimit * targetRotationDirection.x;
			eyeRotation.x += rotationDelta;
			tempTargetRotation.x -= rotationDelta;
			rotationLimit = neckRotationMaximum.x + eyeRotationMaximum.x - Mathf.Abs( eyeRotation.x ) - Mathf.Abs( neckRotation.x );
			if( Mathf.Abs( tempTargetRotation.x ) < rotationLimit ) rotationDelta = tempTargetRotation.x;
			else rotationDelta = rotationLimit * targetRotationDirection.x;
			neckRotation.x += rotationDelta;
			tempTargetRotation.x -= rotationDelta;
			// rotationXScale uses the full target angle; the eye and neck scales use their shares.
			rotationXScale = Mathf.Abs( targetRotation.x ) / ( neckRotationMaximum.x + eyeRotationMaximum.x );
			eyeRotationXScale = Mathf.Abs( eyeRotation.x ) / eyeRotationMaximum.x;
			neckRotationXScale = Mathf.Abs( neckRotation.x ) / neckRotationMaximum.x;
			// Pitch uses the same four stages with the y limits. Eyes at 8 and neck at 8 cover a
			// 16° pitch, and larger angles spill into the eye and neck maxima.
			tempTargetRotation.y = targetRotation.y;
			eyeRotation.y = 0;
			neckRotation.y = 0;
			if( targetRotation.y >= 0 ) targetRotationDirection.y = 1;
			else targetRotationDirection.y = -1;
			rotationLimit = eyeRotationMinimum.y - Mathf.Abs( eyeRotation.y ) - Mathf.Abs( neckRotation.y );
			if( Mathf.Abs( tempTargetRotation.y ) < rotationLimit ) rotationDelta = tempTargetRotation.y;
			else rotationDelta = rotationLimit * targetRotationDirection.y;
			eyeRotation.y += rotationDelta;
			tempTargetRotation.y -= rotationDelta;
			rotationLimit = eyeRotationMinimum.y + neckRotationMinimum.y - Mathf.Abs( eyeRotation.y ) - Mathf.Abs( neckRotation.y );
			if( Mathf.Abs( tempTargetRotation.y ) < rotationLimit ) rotationDelta = tempTargetRotation.y;
			else rotationDelta = rotationLimit * targetRotationDirection.y;
			neckRotation.y += rotationDelta;
			tempTargetRotation.y -= rotationDelta;
			rotationLimit = neckRotationMinimum.y + eyeRotationMaximum.y - Mathf.Abs( eyeRotation.y ) - Mathf.Abs( neckRotation.y );
			if( Mathf.Abs( tempTargetRotation.y ) < rotationLimit ) rotationDelta = tempTargetRotation.y;
			else rotationDelta = rotationLimit * targetRotationDirection.y;
			eyeRotation.y += rotationDelta;
			tempTargetRotation.y -= rotationDelta;
			rotationLimit = neckRotationMaximum.y + eyeRotationMaximum.y - Mathf.Abs( eyeRotation.y ) - Mathf.Abs( neckRotation.y );
			if( Mathf.Abs( tempTargetRotation.y ) < rotationLimit ) rotationDelta = tempTargetRotation.y;
			else rotationDelta = rotationLimit * targetRotationDirection.y;
			neckRotation.y += rotationDelta;
			tempTargetRotation.y -= rotationDelta;
			// Because targetPivot is at eye height, part of the pitch is moved from neck to eyes:
			// atan(eyeHeight / distance) in degrees. Eye height 0.1 at distance 1 shifts about
			// 5.7°.
			neckRotationOffset = Mathf.Atan( eyeHeight / Vector3.Distance( tempLookTarget.position, lookTarget.position ) ) * Mathf.Rad2Deg;
			neckRotation.y -= neckRotationOffset;
			eyeRotation.y += neckRotationOffset;
			rotationYScale = Mathf.Abs( targetRotation.y ) / ( neckRotationMaximum.y + eyeRotationMaximum.y );
			eyeRotationYScale = Mathf.Abs( eyeRotation.y ) / eyeRotationMaximum.y;
			neckRotationYScale = Mathf.Abs( neckRotation.y ) / neckRotationMaximum.y;
			// The curve needs at least two keys. It is evaluated at the neck's remaining angle in
			// degrees, so with the default curve a 10° gap gives a rate between 1 and 3.
			if( dynamicNeckDamping && dynamicNeckDampingAnimationCurve.keys.Length > 1 ) {
				neckRotationDelta = Quaternion.Angle( desiredNeckRotaion, neck.rotation );
				neckDamping = dynamicNeckDampingAnimationCurve.Evaluate( neckRotationDelta );
			}
			// Yaw goes to the pivot's euler y and pitch to euler x, each clamped to ± the maximum.
			// The two separate read-modify-writes set each axis without touching the others.
			if( neckPivot != null ) {
				float tempFloat3;
				var angles3 = neckPivot.localEulerAngles;
				angles3.y = tempFloat3 = Mathf.Clamp( neckRotation.x, neckRotationMaximum.x * -1, neckRotationMaximum.x );
				Vector3 tempV33;
				neckPivot.localEulerAngles = tempV33 = angles3;
				float tempFloat4;
				var angles4 = neckPivot.localEulerAngles;
				angles4.x = tempFloat4 = Mathf.Clamp( neckRotation.y, neckRotationMaximum.y * -1, neckRotationMaximum.y );
				Vector3 tempV34;
				neckPivot.localEulerAngles = tempV34 = angles4;
			}
			if( eyePivot != null ) {
				float tempFloat5;
				var angles5 = eyePivot.localEulerAngles;
				angles5.y = tempFloat5 = Mathf.Clamp( eyeRotation.x, eyeRotationMaximum.x * -1, eyeRotationMaximum.x );
				Vector3 tempV35;
				eyePivot.localEulerAngles = tempV35 = angles5;
				float tempFloat6;
				var angles6 = eyePivot.localEulerAngles;
				angles6.x = tempFloat6 = Mathf.Clamp( eyeRotation.y, eyeRotationMaximum.y * -1, eyeRotationMaximum.y );
				Vector3 tempV36;
				eyePivot.localEulerAngles = tempV36 = angles6;
			}
			// Same local angles as eyePivot, but under the head bone. The angle between the two
			// therefore measures how far head animation has carried the eye frame away from the
			// computed one.
			if( localEyePivot != null ) {
				float tempFloat7;
				var angles7 = localEyePivot.localEulerAngles;
				angles7.y = tempFloat7 = Mathf.Clamp( eyeRotation.x, eyeRotationMaximum.x * -1, eyeRotationMaximum.x );
				Vector3 tempV37;
				localEyePivot.localEulerAngles = tempV37 = angles7;
				float tempFloat8;
				var angles8 = localEyePivot.localEulerAngles;
				angles8.x = tempFloat8 = Mathf.Clamp( eyeRotation.y, eyeRotationMaximum.y * -1, eyeRotationMaximum.y );
				Vector3 tempV38;
				localEyePivot.localEulerAngles = tempV38 = angles8;
			}
			eyePivotAngleDelta = Quaternion.Angle( eyePivot.rotation, localEyePivot.rotation );
			UpdateInterfaceSettings();
			UpdateAttentionSettings();
			UpdateVirtualScreen();
			UpdateTargetScreen();
			UpdateEyeLids();
		} else if( setup ) {
			Setup();
			setup = false;
		}
		// Path updates and debug lines run in both modes. Debug lines draw a cross at the feet, a
		// character-height vertical with a cross on top, lines from each eye to its target, and
		// green and yellow arcs for the attention angles.
		UpdatePathSettings();
		float distance2 = characterHeight * 0.05f;
		Debug.DrawLine( transform.position - Vector3.right * distance2, transform.position + Vector3.right * distance2, Color.green );
		Debug.DrawLine( transform.position - Vector3.forward * distance2, transform.position + Vector3.forward * distance2, Color.green );
		Debug.DrawLine( transform.position, transform.position + Vector3.up * characterHeight, Color.green );
		Debug.DrawLine( transform.position + Vector3.up * characterHeight - Vector3.right * distance2, transform.position + Vector3.up * characterHeight + Vector3.right * distance2, Color.green );
		Debug.DrawLine( transform.position + Vector3.up * characterHeight - Vector3.forward * distance2, transform.position + Vector3.up * characterHeight + Vector3.forward * distance2, Color.green );
		if( leftEye != null && leftEyeTarget != null ) Debug.DrawLine( leftEye.position, leftEyeTarget.position, new Color( 1, 1, 1, 0.50f ) );
		if( rightEye != null && rightEyeTarget != null ) Debug.DrawLine( rightEye.position, rightEyeTarget.position, new Color( 1, 1, 1, 0.50f ) );
		DrawArc( attentionSettings.minimumAngle, Color.green );
		DrawArc( attentionSettings.maximumAngle, Color.yellow );
	}
	
	/// <summary>
	/// Also decides interface visibility, since it computes the face's on-screen size. Needs
	/// characterCamera and headBiped to be set.
	/// </summary>
	public virtual void UpdateEyeLids() {
		if( blinkAnimationCurve.keys.Length == 0 ) {
			blinkAnimationCurve.AddKey( new Keyframe( 0, 0 ) );
			blinkAnimationCurve.AddKey( new Keyframe( blinkLength * 0.5f, 1 ) );
			blinkAnimationCurve.AddKey( new Keyframe( blinkLength, 0 ) );
		}
		// A head-driven eye deviation of more than 10° from the baseline forces a blink by zeroing
		// blinkTime, so the check below starts one this frame.
		if( Mathf.Abs( eyePivotAngleDelta - eyePivotAngleDeltaBase ) > eyePivotAngleDeltaThreshold ) doBlink = true;
		if( doBlink ) {
			blinkTime = 0;
			doBlink = false;
		}
		// When the scheduled time has passed, a blink starts now and the next is booked
		// blinkInterval seconds later, so blinks repeat every 6 s by default.
		if( blinkTime <= Time.time ) {
			blinkStartTime = Time.time;
			blinkEndTime = Time.time + blinkLength;
			blinkTime = Time.time + blinkInterval;
		}
		// Progress runs 0..1 across the blink and feeds the curve; outside a blink the lids stay
		// open.
		if( blinkEndTime > Time.time ) {
			blinkProgress = ( Time.time - blinkStartTime ) / ( blinkEndTime - blinkStartTime );
			eyeLidState = blinkAnimationCurve.Evaluate( blinkProgress );
		} else eyeLidState = 0;
		if( leftEyeLid != null ) leftEyeLid.localRotation = Quaternion.Lerp( originalLeftEyeLidRotation, closedLeftEyeLidRotation, eyeLidState );
		if( rightEyeLid != null ) rightEyeLid.localRotation = Quaternion.Lerp( originalRightEyeLidRotation, closedRightEyeLidRotation, eyeLidState );
		// Face size is the viewport distance between the top of the character and the head bone;
		// 0.25 counts as too near and 0.05 as too far.
		faceTopPosition = attentionSettings.characterCamera.WorldToViewportPoint( transform.position + Vector3.up * characterHeight );
		faceBottomPosition = attentionSettings.characterCamera.WorldToViewportPoint( headBiped.position );
		faceScaleToScreenHeight = Vector3.Distance( faceTopPosition, faceBottomPosition );
		// Only outside auto path interpolation. The interface shows when the face is large,
		// attention is above 0.1 and the head lies within 1.5 × the field of view of camera
		// forward (90° for 60°). It hides when the face is small or off to the side; between the
		// thresholds the previous state is kept.
		if( !pathSettings.autoInterpolation ) {
			angleToNPC = Vector3.Angle( attentionSettings.characterCamera.transform.forward, headBiped.transform.position - attentionSettings.characterCamera.transform.position );
			bool isWatchingNPC = angleToNPC < attentionSettings.characterCamera.fieldOfView * 1.5f;
			bool isWithinAttention = attentionSettings.attention > 0.1f;
			bool isTooNear = faceScaleToScreenHeight > faceScaleToScreenHeightThreshold.y;
			bool isTooFar = faceScaleToScreenHeight < faceScaleToScreenHeightThreshold.x;
			if( isTooNear ) {
				if( isWithinAttention ) {
					if( isWatchingNPC ) interfaceSettings.Show();
				}
			}
			if( isTooFar || !isWatchingNPC ) interfaceSettings.Hide();
		}
	}
	
	/// <summary>
	/// Returns the point computed by the latest UpdateVirtualScreen.
	/// </summary>
	public virtual Vector3 GetVirtualMousePosition() {
		return virtualMousePosition;
	}
	
	/// <summary>
	/// Only raises the one-shot flag; UpdateTargetScreen sends the rotation on its next run,
	/// provided a first-person camera is found.
	/// </summary>
	public virtual void ApplyCameraFirstPersonRotation() {
		Debug.Log( gameObject.name + " - ApplyCameraFirstPersonRotation" + string.Empty );
		applyCameraFirstPersonRotation = true;
	}
	
	/// <summary>
	/// Needs characterCamera and headBiped. The attention scale is angle-based: a 10° angle gives
	/// 1, 30° gives 0 and 20° gives 0.5. It is multiplied by the normalised attention, so attention
	/// 0.8 on a 0..1 range makes 0.5 × 0.8 = 0.4.
	/// </summary>
	public virtual void UpdateTargetScreen() {
		if( focusCamera ) {
			cameraAttentionAngle = Vector3.Angle( attentionSettings.characterCamera.transform.forward, headBiped.position - attentionSettings.characterCamera.transform.position );
			cameraAttentionAngle = Mathf.Clamp( cameraAttentionAngle, cameraAttentionAngleMin, cameraAttentionAngleMax );
			cameraAttentionScale = 1 - ( cameraAttentionAngle - cameraAttentionAngleMin ) / ( cameraAttentionAngleMax - cameraAttentionAngleMin );
			attentionScale = cameraAttentionScale * ( ( attentionSettings.attention - attentionSettings.attentionMinimum ) / ( attentionSettings.attentionMaximum - attentionSettings.attentionMinimum ) );
			// During auto interpolation, focus follows the smaller of attention and path progress,
			// and cameraFocusMin is reset to it. Otherwise cameraFocusMin can only fall, holding
			// the zoom at its lowest since then unless manualFocusCamera is set.
			if( pathSettings.autoInterpolation ) {
				cameraFocus = Mathf.Min( attentionScale, pathSettings.pathInterpolation );
				cameraFocusMin = cameraFocus;
			} else {
				cameraFocusMin = Mathf.Min( cameraFocusMin, attentionScale );
				if( manualFocusCamera ) cameraFocus = attentionScale;
				else cameraFocus = cameraFocusMin;
			}
			// The first focused frame captures the field of view and 70% of it (60 → 42). Later
			// frames lerp between them by focus, so a focus of 0.5 gives 51.
			if( focusFieldOfView == -1 ) {
				originalFieldOfView = attentionSettings.characterCamera.fieldOfView;
				focusFieldOfView = attentionSettings.characterCamera.fieldOfView * 0.7f;
			} else usedFieldOfView = Mathf.Lerp( originalFieldOfView, focusFieldOfView, cameraFocus );
			attentionSettings.characterCamera.GetComponent< Camera >().fieldOfView = usedFieldOfView;
		} else if( focusFieldOfView == -1 ) focusFieldOfView = attentionSettings.characterCamera.fieldOfView;
		// The plane's height is 2·tan(fov/2)·depth, and its width follows the screen aspect. With
		// fov 42 and depth 2, the height is about 1.54, and on 16:9 the width is about 2.73.
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		targetScreenDepth = Vector3.Distance( headBiped.position, attentionSettings.characterCamera.transform.position );
		targetScreenHeight = 2.0f * Mathf.Tan( focusFieldOfView * 0.5f * Mathf.PI / 180 ) * targetScreenDepth;
		targetScreenWidth = targetScreenHeight * screenSize.x / screenSize.y;
		targetScreenCenter = attentionSettings.characterCamera.transform.position + attentionSettings.characterCamera.transform.forward * targetScreenDepth;
		targetScreenCorner = targetScreenCenter - attentionSettings.characterCamera.transform.right * targetScreenWidth * 0.5f - attentionSettings.characterCamera.transform.up * targetScreenHeight * 0.5f;
		Debug.DrawLine( targetScreenCorner, targetScreenCorner + attentionSettings.characterCamera.transform.up * targetScreenHeight, Color.yellow );
		Debug.DrawLine( targetScreenCorner, targetScreenCorner + attentionSettings.characterCamera.transform.right * targetScreenWidth, Color.yellow );
		// Aim point on the plane: Left, Center and None alignment put it two thirds across from
		// the left edge, Right puts it one third across, both at half height.
		if( interfaceSettings.interfaceAlignment == HorizontalAlign.Left || interfaceSettings.interfaceAlignment == HorizontalAlign.Center || interfaceSettings.interfaceAlignment == HorizontalAlign.None ) characterTarget = targetScreenCorner + attentionSettings.characterCamera.transform.right * targetScreenWidth * 0.66f + attentionSettings.characterCamera.transform.up * targetScreenHeight * 0.5f;
		if( interfaceSettings.interfaceAlignment == HorizontalAlign.Right ) characterTarget = targetScreenCorner + attentionSettings.characterCamera.transform.right * targetScreenWidth * 0.33f + attentionSettings.characterCamera.transform.up * targetScreenHeight * 0.5f;
		// The head's viewport coordinates are mapped onto the same plane, so targetOffset is how
		// far the head sits from the aim point in world units.
		characterScreenPosition = attentionSettings.characterCamera.WorldToViewportPoint( headBiped.position );
		characterTargetPosition = targetScreenCorner + attentionSettings.characterCamera.transform.right * targetScreenWidth * characterScreenPosition.x + attentionSettings.characterCamera.transform.up * targetScreenHeight * characterScreenPosition.y;
		Debug.DrawLine( characterTargetPosition, characterTarget, Color.red );
		targetOffset = characterTargetPosition - characterTarget;
		if( cameraFirstPerson == null && attentionSettings.characterCamera != null ) cameraFirstPerson = (kCameraFirstPerson)attentionSettings.characterCamera.gameObject.GetComponent( typeof( kCameraFirstPerson ) );
		if( cameraFirstPerson != null ) {
			// A helper at the camera's local position, created on the first frame, is aimed at the
			// screen centre shifted by that offset. Its angles are the camera rotation that would
			// place the head on the aim point.
			if( tempCharacterLookTransform == null ) {
				tempCharacterLookTransform = new GameObject( "tempCharacterLookTransform" ).transform;
				tempCharacterLookTransform.transform.parent = cameraFirstPerson.transform.parent;
				tempCharacterLookTransform.transform.localPosition = cameraFirstPerson.transform.localPosition;
			} else {
				Debug.DrawLine( (Vector3)( targetScreenCenter + targetOffset ), (Vector3)targetScreenCenter, Color.blue );
				Debug.DrawLine( (Vector3)( targetScreenCenter + targetOffset ), (Vector3)tempCharacterLookTransform.position, Color.white );
				tempCharacterLookTransform.rotation = Quaternion.LookRotation( (Vector3)( targetScreenCenter + targetOffset - tempCharacterLookTransform.position ), Vector3.up );
			}
			// Both euler sets are wrapped to -180..180 before subtracting, so 350 and 10 differ by
			// 20, not 340. Pitch is taken as permanent minus look, because a positive euler x
			// tilts the view down.
			cameraPermanentEulerAngles = ( (kCameraControl)cameraFirstPerson ).GetPermanentOriginals().cameraTransform.localEulerAngles;
			while( cameraPermanentEulerAngles.x > 180 ) cameraPermanentEulerAngles.x = cameraPermanentEulerAngles.x - 360;
			while( cameraPermanentEulerAngles.x < -180 ) cameraPermanentEulerAngles.x = cameraPermanentEulerAngles.x + 360;
			while( cameraPermanentEulerAngles.y > 180 ) cameraPermanentEulerAngles.y = cameraPermanentEulerAngles.y - 360;
			while( cameraPermanentEulerAngles.y < -180 ) cameraPermanentEulerAngles.y = cameraPermanentEulerAngles.y + 360;
			tempCharacterLookEulerAngles = tempCharacterLookTransform.localEulerAngles;
			while( tempCharacterLookEulerAngles.x > 180 ) tempCharacterLookEulerAngles.x = tempCharacterLookEulerAngles.x - 360;
			while( tempCharacterLookEulerAngles.x < -180 ) tempCharacterLookEulerAngles.x = tempCharacterLookEulerAngles.x + 360;
			while( tempCharacterLookEulerAngles.y > 180 ) tempCharacterLookEulerAngles.y = tempCharacterLookEulerAngles.y - 360;
			while( tempCharacterLookEulerAngles.y < -180 ) tempCharacterLookEulerAngles.y = tempCharacterLookEulerAngles.y + 360;
			cameraFirstPersonRotation.y = cameraPermanentEulerAngles.x - tempCharacterLookEulerAngles.x;
			cameraFirstPersonRotation.x = tempCharacterLookEulerAngles.y - cameraPermanentEulerAngles.y;
			// In auto interpolation, the rotation blends from the path's starting rotation by path
			// progress. LerpAngle takes the short way around 180°.
			fromDesiredRotation = (Vector2)pathSettings.GetFromDesiredRotation();
			if( pathSettings.autoInterpolation ) {
				usedCameraFirstPersonRotation.x = Mathf.LerpAngle( fromDesiredRotation.x, cameraFirstPersonRotation.x, pathSettings.pathInterpolation );
				usedCameraFirstPersonRotation.y = Mathf.LerpAngle( fromDesiredRotation.y, cameraFirstPersonRotation.y, pathSettings.pathInterpolation );
			} else usedCameraFirstPersonRotation = (Vector3)cameraFirstPersonRotation;
			// Sent at most once per ApplyCameraFirstPersonRotation call, then the flag is cleared.
			if( applyCameraFirstPersonRotation ) {
				cameraFirstPerson.SetDesiredRotation( (Vector2)usedCameraFirstPersonRotation );
				Debug.Log( gameObject.name + " - cameraFirstPerson.SetDesiredRotation(" + usedCameraFirstPersonRotation.x + " " + usedCameraFirstPersonRotation.y + ");" + string.Empty );
				applyCameraFirstPersonRotation = false;
			}
		}
		Debug.DrawLine( targetScreenCenter - attentionSettings.characterCamera.transform.up * virtualMouseSize, targetScreenCenter + attentionSettings.characterCamera.transform.up * virtualMouseSize, Color.green );
		Debug.DrawLine( targetScreenCenter - attentionSettings.characterCamera.transform.right * virtualMouseSize, targetScreenCenter + attentionSettings.characterCamera.transform.right * virtualMouseSize, Color.green );
		Debug.DrawLine( characterTarget - attentionSettings.characterCamera.transform.up * virtualMouseSize, characterTarget + attentionSettings.characterCamera.transform.up * virtualMouseSize, Color.yellow );
		Debug.DrawLine( characterTarget - attentionSettings.characterCamera.transform.right * virtualMouseSize, characterTarget + attentionSettings.characterCamera.transform.right * virtualMouseSize, Color.yellow );
	}
	
	public virtual void OnCharacterMove() {}
	
	/// <summary>
	/// Forwards x and y and drops z. cameraFirstPerson must already have been found by Awake or
	/// UpdateTargetScreen.
	/// </summary>
	public virtual void SetCameraFirstPersonDesiredRotation( Vector3 _cameraFirstPersonRotation ) {
		cameraFirstPerson.SetDesiredRotation( new Vector2( _cameraFirstPersonRotation.x, _cameraFirstPersonRotation.y ) );
	}
	
	/// <summary>
	/// Reached through the click handler added in Setup. A path walk starts only while the
	/// interface is hidden.
	/// </summary>
	public virtual void WalkToNPC() {
		if( !interfaceSettings.IsShown() ) pathSettings.startInterpolation = true;
	}
	
	/// <summary>
	/// Projects the mouse onto a camera-facing plane at half the head distance. On 1920×1080, the
	/// mouse at (960, 540) normalises to (0.5, 0.5) and lands on the plane's centre. The debug
	/// cross is 5% of the plane height and turns red unless both k.input checks return true.
	/// </summary>
	public virtual void UpdateVirtualScreen() {
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		virtualScreenDepth = Vector3.Distance( headBiped.position, attentionSettings.characterCamera.transform.position ) * 0.5f;
		virtualScreenHeight = 2.0f * Mathf.Tan( focusFieldOfView * 0.5f * Mathf.PI / 180 ) * virtualScreenDepth;
		virtualScreenWidth = virtualScreenHeight * screenSize.x / screenSize.y;
		virtualScreenCenter = attentionSettings.characterCamera.transform.position + attentionSettings.characterCamera.transform.forward * virtualScreenDepth;
		virtualScreenCorner = virtualScreenCenter - attentionSettings.characterCamera.transform.right * virtualScreenWidth * 0.5f - attentionSettings.characterCamera.transform.up * virtualScreenHeight * 0.5f;
		virtualNormalizedMousePosition = new Vector2( Input.mousePosition.x / screenSize.x, Input.mousePosition.y / screenSize.y );
		Debug.DrawLine( virtualScreenCorner, virtualScreenCorner + attentionSettings.characterCamera.transform.up * virtualScreenHeight, Color.blue );
		Debug.DrawLine( virtualScreenCorner, virtualScreenCorner + attentionSettings.characterCamera.transform.right * virtualScreenWidth, Color.blue );
		virtualMousePosition = virtualScreenCorner + attentionSettings.characterCamera.transform.right * virtualScreenWidth * virtualNormalizedMousePosition.x + attentionSettings.characterCamera.transform.up * virtualScreenHeight * virtualNormalizedMousePosition.y;
		virtualMouseSize = virtualScreenHeight * 0.05f;
		Color tempColor;
		if( k.input.IsMouseFree() && k.input.IsTouchFree() ) tempColor = Color.white;
		else tempColor = Color.red;
		Debug.DrawLine( virtualMousePosition - attentionSettings.characterCamera.transform.up * virtualMouseSize, virtualMousePosition + attentionSettings.characterCamera.transform.up * virtualMouseSize, tempColor );
		Debug.DrawLine( virtualMousePosition - attentionSettings.characterCamera.transform.right * virtualMouseSize, virtualMousePosition + attentionSettings.characterCamera.transform.right * virtualMouseSize, tempColor );
	}
	
	/// <summary>
	/// Draws two arcs of segmentCount steps around the neck, at the minimum and maximum attention
	/// distances, with radial lines on the first and last steps. For 75°, each step is 150 / 32 =
	/// 4.6875°, starting at -75°.
	/// </summary>
	public virtual void DrawArc( float _angle, Color color ) {
		angleStep = _angle * 2 / segmentCount;
		angle = _angle * -1;
		int a = 0;
		if( neck != null ) {
			for( a = 0; a < segmentCount; a++ ) {
				if( a > 0 ) {
					angleRotation2 = Quaternion.Euler( 0, angle, 0 );
					point1 = neck.transform.position + angleRotation1 * transform.forward * attentionSettings.maximumDistance;
					point2 = neck.transform.position + angleRotation2 * transform.forward * attentionSettings.maximumDistance;
					Debug.DrawLine( point1, point2, color );
					point1 = neck.transform.position + angleRotation1 * transform.forward * attentionSettings.minimumDistance;
					point2 = neck.transform.position + angleRotation2 * transform.forward * attentionSettings.minimumDistance;
					Debug.DrawLine( point1, point2, color );
				}
				angleRotation1 = Quaternion.Euler( 0, angle, 0 );
				if( a == 0 || a == segmentCount - 1 ) {
					point1 = neck.transform.position + angleRotation1 * transform.forward * attentionSettings.minimumDistance;
					point2 = neck.transform.position + angleRotation1 * transform.forward * attentionSettings.maximumDistance;
					Debug.DrawLine( point1, point2, color );
				}
				angle += angleStep;
			}
		}
	}
}
