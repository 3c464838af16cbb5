/*
 * Drives the enlarged image that travels from a clicked preview into the camera view and back.
 * StartTravel queues previews. Each frame, UpdateStartTravelQueue starts the first queued one when
 * idle, or sends the current image away when it is staying. UpdateTravel steps a state machine
 * (None, Incoming, Staying, Leaving) that interpolates position, scale and rotation between the
 * preview and the camera's travel dummy, using a 0..1 travel time shaped by an optional curve.
 * Fades change the active camera's layer mask through the camera manager. Language and icon quads
 * are created in edit mode, shown per scene or project, and stacked along a pivot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
[ExecuteInEditMode()]
public class Menu3DImage : Menu3DImageBase
{
	public GameObject startButton;

	public Menu3DImageBorder border;
	public Transform languagePivot;
	public GameObject languageParent;
	public Renderer[] languagePlanes;
	public Transform iconPivot;
	public GameObject iconParent;
	public Renderer[] iconPlanes;

	/// <summary>
	/// UpdateTravel compares this with lastTravelState to run one-off setup when the phase changes.
	/// </summary>
	public Menu3DImageTravelState travelState;

	public AnimationCurve travelSmoothCurve;
	/// <summary>
	/// Runs from 0 to just over 1 on the way in, and from 1 down to just below 0 on the way out.
	/// </summary>
	public float travelTime;
	/// <summary>
	/// The curve-shaped travel time used as the lerp factor; it is also sent to the camera each
	/// frame.
	/// </summary>
	public float smoothTime;
	public float travelSpeed;

	public Transform travelStart;
	public Transform travelEnd;

	/// <summary>
	/// Horizontal viewport distance from 0.5 beyond which a staying image counts as out of view.
	/// With 0.25, the image leaves once its x drops below 0.25 or rises above 0.75.
	/// </summary>
	public float centerViewThreshold; // 0 being center

	public bool initPlanes;
	/// <summary>
	/// Pending previews. Entries are set to null when started, and the array is emptied once every
	/// entry is null.
	/// </summary>
	public Menu3DImagePreview[] startTravelQueue;

	private Menu3DImagePreview currentStartTravel;

	public bool fadeInImage;

	/// <summary>
	/// Stays zero until Start runs, and UpdatePlanes skips all planes while it is zero.
	/// </summary>
	private Vector3 originalLocalScale;
	/// <summary>
	/// Leave(bool) passes this back in as the speed, which undoes any speed given to Leave(bool,
	/// float).
	/// </summary>
	private float originalTravelSpeed;

	public float languageOffsetScale; // distance between each language plane
	public float iconOffsetScale; // distance between each icon plane

	private Vector3 travelStartPosition;
	private Vector3 travelEndPosition;
	private Quaternion travelStartRotation;
	private Quaternion travelEndRotation;

	/// <summary>
	/// The last state that was acted on, so the setup for each state runs once per change.
	/// </summary>
	private Menu3DImageTravelState lastTravelState;

	private Menu3DScene scene;
	private Menu3DScene lastScene;
	private RenderPlayerMenuProjectData lastProjectdata;
	private TransitionStruct currentTransition;
	
	public Menu3DImage ()
	{
		border = new Menu3DImageBorder();

		languagePlanes = new Renderer[0];
		iconPlanes = new Renderer[0];

		travelState = Menu3DImageTravelState.None;
		travelSmoothCurve = new AnimationCurve();
		travelSpeed = 1.0f;
		centerViewThreshold = 0.25f;
		startTravelQueue = new Menu3DImagePreview[0];

		languageOffsetScale = 0.375f;
		iconOffsetScale = 0.5f;

		lastTravelState = Menu3DImageTravelState.None;
	}

	public override void Start ()
	{
		base.Start();

		if (Application.isPlaying)
			if (!fadeInImage)
				SetObjectsLayer(gameObject.layer);

		// The startup scale is the reference that UpdatePlanes divides by, so plane spacing grows
		// and shrinks with the image.
		originalLocalScale = transform.localScale;
		originalTravelSpeed = travelSpeed;
	}

	public override void SetObjectsLayer(int layer){
		Component[] ChildTransforms = gameObject.GetComponentsInChildren(typeof(Transform));

		foreach (Transform childTransform in ChildTransforms){
			childTransform.gameObject.layer = gameObject.layer;
		}
	}

	public override void Update ()
	{
		base.Update ();

		border.Update();
		
		if (Application.isPlaying){
			UpdateTravel();
		}
		else{
			// In edit mode, initPlanes works as a one-shot trigger: setting it builds any missing
			// planes and then clears itself.
			if (initPlanes){
				InitPlanes();
				initPlanes = false;
			}
		}

		// Planes, loading and the queue run in both play mode and edit mode. The queue only acts
		// once a Menu3DCamera has been found.
		UpdatePlanes();
		UpdateImageLoading ();

		UpdateStartTravelQueue ();

		if (activeMenu3DCamera != null){
			activeMenu3DCamera.SetImageSceneProgress(smoothTime);
		}
	}

	public override void UpdateImageLoading ()
	{
		UpdateImagePlane();
	}

	public override void UpdateTravel (){
		// The current camera is looked up every frame, so travel follows camera switches.
		activeCamera = k.cameraManager.GetCurrentCamera();
		if (activeCamera)
			activeMenu3DCamera = activeCamera.GetComponent(typeof(Menu3DCamera)) as Menu3DCamera;

		if (travelState != Menu3DImageTravelState.None && travelState != Menu3DImageTravelState.Staying){
			activeCamera.shadowDistance = activeCamera.shadowDistance + UnityEngine.Random.Range(-0.1f, 0.1f);
		}

		if (activeMenu3DCamera && activeMenu3DCamera.imageSceneTravelDummy)
			travelEnd = activeMenu3DCamera.imageSceneTravelDummy;

		// Nothing moves until both ends of the trip are known.
		if (travelStart && travelEnd){
			if (lastTravelState != travelState){
				// On entering Incoming, the preview is hidden, the start and end poses are
				// captured, travel time restarts at 0, and the anaglyph focal point moves to this
				// image.
				if (travelState == Menu3DImageTravelState.Incoming){
					if (activeMenu3DCamera)
						activeMenu3DCamera.ResetPointerDrag();

					Show ();
				
					if (travelStart)
						travelStart.gameObject.SetActive(false);

					travelStartPosition = travelStart.position;
					travelStartRotation = travelStart.rotation;

					travelEndPosition = travelEnd.position;
					travelEndRotation = travelEnd.rotation;

					travelTime = 0;

					activeCamera.anaglyphSettings.focalPointTransform = transform;
				}

				// Leaving counts travel time down from 1. The end pose is frozen at the image's
				// current pose, so the trip runs backwards from wherever the image is now.
				if (travelState == Menu3DImageTravelState.Leaving){
					travelStartPosition = travelStart.position;
					travelStartRotation = travelStart.rotation;

					travelEndPosition = transform.position;
					travelEndRotation = transform.rotation;

					travelTime = 1.0f;

					activeCamera.anaglyphSettings.focalPointTransform = transform;
				}

				// Only None clears the focal point; Staying keeps it on the image.
				if (travelState == Menu3DImageTravelState.None || travelState == Menu3DImageTravelState.Staying){
					if (travelState == Menu3DImageTravelState.None)
						activeCamera.anaglyphSettings.focalPointTransform = null;
				}

				lastTravelState = travelState;
			}

			if (travelState == Menu3DImageTravelState.Incoming){
				// Incoming ends once travel time passes 1. Until then the end pose is re-read
				// every frame, so the image keeps up with a moving dummy.
				if (travelTime > 1.0f){
					travelState = Menu3DImageTravelState.Staying;
				}
				else{
					travelEndPosition = travelEnd.position;
					travelEndRotation = travelEnd.rotation;

					// Under calculated control the trip takes twice as long: with travelSpeed 1 it
					// lasts about 2 seconds instead of 1.
					if (activeMenu3DCamera && activeMenu3DCamera.UsingCalculatedControl()){
						travelTime = travelTime + Time.deltaTime * travelSpeed * 0.5f;
						smoothTime = SmoothTime(travelTime);
					}
					else{
						travelTime = travelTime + Time.deltaTime * travelSpeed;
						smoothTime = SmoothTime(travelTime);
					}
				}
			}

			if (travelState == Menu3DImageTravelState.Leaving){
				// Once travel time is below 0, the image hides, the preview reappears and the
				// state returns to None.
				if (travelTime < 0){
					travelState = Menu3DImageTravelState.None;

					Hide ();

					if (travelStart)
						travelStart.gameObject.SetActive(true);
				}
				else{
					// The start pose follows the preview while leaving, so the image lands on the
					// preview's current position.
					travelStartPosition = travelStart.position;
					travelStartRotation = travelStart.rotation;

					travelTime = travelTime - Time.deltaTime * travelSpeed;
					smoothTime = SmoothTime(travelTime);
				}
			}

			// The state is switched here, so the next frame's change handling captures the Leaving
			// poses.
			if (travelState == Menu3DImageTravelState.Staying && ImageOutOfView()){ // if moves outside view then fade out
				FadeOutImage();
				travelState = Menu3DImageTravelState.Leaving;
			}

			transform.position = Vector3.Lerp(travelStartPosition, travelEndPosition, smoothTime);
			// Scale is lerped between the live scales of both ends, while position and rotation
			// use the captured poses.
			transform.localScale = Vector3.Lerp(travelStart.localScale, travelEnd.localScale, smoothTime);
			transform.rotation = Quaternion.Lerp(travelStartRotation, travelEndRotation, smoothTime);

			currentTransition = k.cameraManager.GetCurrentTransition();
			if (currentTransition != null){
				// During a layer-mask-change transition, this travel drives the fader's progress:
				// smoothTime on the way in and 1 - smoothTime on the way out. The temporary
				// camera's own updating is switched off.
				if (currentTransition.transitionType == TransitionType.LayerMaskChange){
					Menu3DCamera temporaryMenu3DCamera = (currentTransition.fader.GetTemporaryCamera().GetComponent(typeof(Menu3DCamera)) as Menu3DCamera);
					temporaryMenu3DCamera.SetCameraUpdate(false);

					currentTransition.fader.followSourceCamera = true;
					currentTransition.fader.freeInterpolation = false;
					if (travelState == Menu3DImageTravelState.Incoming)
						currentTransition.fader.smoothTime = smoothTime;

					if (travelState == Menu3DImageTravelState.Leaving)
						currentTransition.fader.smoothTime = 1.0f - smoothTime;
				}
			}
		}
	}

	public override float SmoothTime (float travelTime){
		// Without curve keys, travel time is clamped to 0..1. With keys, the curve is sampled at
		// the raw travel time, so values past its ends follow the curve's wrap modes. The
		// smoothTime field is overwritten as well as returned.
		smoothTime = Mathf.Clamp(travelTime, 0, 1); // default, linear
		
		if (travelSmoothCurve.keys.Length > 0){
			smoothTime = travelSmoothCurve.Evaluate(travelTime);
		}

		return smoothTime;
	}

	public override void UpdateStartTravelQueue(){
		int i;

		if (startTravelQueue.Length > 0 && activeMenu3DCamera != null){
			bool allNull = true;
			// Only the first non-null entry is handled per frame. When the state is None it starts
			// and its slot is cleared. When Staying, the current image is sent away and the entry
			// waits. In Incoming or Leaving it simply waits. For a queue [A, B], A starts at once;
			// once A is Staying, B triggers Leave, and B starts after the return reaches None.
			for(i=0; i < startTravelQueue.Length; i++){
				if (startTravelQueue[i] != null){
					if (travelState == Menu3DImageTravelState.None){
						DoStartTravel(startTravelQueue[i]);
						startTravelQueue[i] = null;
					}
					else if (travelState == Menu3DImageTravelState.Staying){
						Leave ();
					}

					allNull = false;

					break; // always do the first element
				}
			}

			// Reached only when every slot is null, and resets the queue to an empty array.
			if (allNull){
				startTravelQueue = new Menu3DImagePreview[0];
			}
		}
	}

	public override void StartTravel(Menu3DImagePreview hitMenu3DImagePreview){
		startTravelQueue = AddItemToArray(startTravelQueue, hitMenu3DImagePreview);
	}

	public override void DoStartTravel(Menu3DImagePreview hitMenu3DImagePreview){
		travelStart = hitMenu3DImagePreview.transform;
		element = hitMenu3DImagePreview.element;
		data = hitMenu3DImagePreview.data;

		// The image snaps onto the preview's pose, so travel starts exactly where the preview
		// sits.
		transform.position = hitMenu3DImagePreview.transform.position;
		transform.rotation = hitMenu3DImagePreview.transform.rotation;
		transform.localScale = hitMenu3DImagePreview.transform.localScale;

		travelState = Menu3DImageTravelState.Incoming;
		if (fadeInImage)
			FadeInImage();
	}

	public override void FadeInImage(){
		FadeInImage(true);
	}

	public override void FadeInImage(bool useFade){
		// The mask combines the current wall's layer bit, bit 0 (the Default layer) and the start
		// button's layer bit. The & 31 keeps each shift within an int's 32 bits. For example, a
		// wall on layer 8 and a button on layer 9 give 256 | 1 | 512 = 769.
		int mask = 1 << (((manager.currentWall.gameObject.layer) & 31)) | 1 | 1 << (startButton.layer & 31);

		FadeImage(mask, useFade);
	}

	public override void FadeOutImage(){
		FadeOutImage(true);
	}

	public override void FadeOutImage(bool useFade){
		// The same mask without the start button's layer, so a wall on layer 8 gives 257.
		int mask = 1 << (((manager.currentWall.gameObject.layer) & 31)) | 1;

		FadeImage(mask, useFade);
	}

	public override void FadeImage(int layerMask){
		FadeImage(layerMask, true);
	}

	public override void FadeImage(int layerMask, bool useFade){
		// The camera is looked up again here, so fades work even before UpdateTravel has run. If
		// no Menu3DCamera has been found, the mask is left as it is.
		activeCamera = k.cameraManager.GetCurrentCamera();
		if (activeCamera)
			activeMenu3DCamera = activeCamera.GetComponent(typeof(Menu3DCamera)) as Menu3DCamera;
		
		if (activeMenu3DCamera)
			k.cameraManager.SetCameraLayerMask(activeMenu3DCamera, layerMask, useFade);
	}

	public override void Leave(){
		Leave(true);
	}

	public override void Leave(bool fadeOutImage){ // return travel to menu
		Leave(fadeOutImage, originalTravelSpeed);
	}

	/// <summary>
	/// Only sets speed and state; UpdateTravel performs the return on its following runs.
	/// </summary>
	public override void Leave(bool fadeOutImage, float _travelSpeed){ // return travel to menu
		travelSpeed = _travelSpeed;
		travelState = Menu3DImageTravelState.Leaving;

		if (fadeOutImage)
			FadeOutImage();
	}

	public override bool ImageOutOfView(){
		bool isOutOfView = false;

		activeCamera = k.cameraManager.GetCurrentCamera();
		if (activeCamera)
			activeMenu3DCamera = activeCamera.GetComponent(typeof(Menu3DCamera)) as Menu3DCamera;

		// Checked only when the camera is not under calculated control. It measures the image
		// centre's horizontal viewport position, where 0.5 is the middle of the screen.
		if (activeMenu3DCamera && !activeMenu3DCamera.UsingCalculatedControl())
			if (Mathf.Abs(activeCamera.GetComponent<Camera>().WorldToViewportPoint(transform.position).x - 0.5f) > centerViewThreshold)
				isOutOfView = true;
		
		return isOutOfView;
	}

	public override void InitPlanes ()
	{
		int i;

		if (manager){
			// Planes are matched to language and icon ids by name, so existing planes are kept and
			// only missing ids get a new quad.
			for (i=0; i < manager.languages.Length; i++){
				if (GetLanguagePlane(manager.languages[i].id) == null){
					AddLanguagePlane(manager.languages[i]);
				}
			}

			for (i=0; i < manager.icons.Length; i++){
				if (GetIconPlane(manager.icons[i].id) == null){
					AddIconPlane(manager.icons[i]);
				}
			}
		}
	}

	public override void AddLanguagePlane (Menu3DManagerLanguageStruct language)
	{
		if (languageParent){
			// Without languageParent no plane is created, and a later initPlanes trigger will try
			// again.
			GameObject planeGO = GameObject.CreatePrimitive(PrimitiveType.Quad);

			planeGO.name = language.id;

			planeGO.transform.parent = languageParent.transform;

			languagePlanes = AddItemToArray(languagePlanes, planeGO.GetComponent<Renderer>());
		}
	}

	public override void AddIconPlane (Menu3DManagerIconStruct icon)
	{
		if (iconParent){
			GameObject planeGO = GameObject.CreatePrimitive(PrimitiveType.Quad);

			planeGO.name = icon.id;

			planeGO.transform.parent = iconParent.transform;

			iconPlanes = AddItemToArray(iconPlanes, planeGO.GetComponent<Renderer>());
		}
	}

	public override void UpdateScene ()
	{
		UpdateImagePlane();
		UpdatePlaneVisibility();
	}

	public override void UpdatePlaneVisibility ()
	{
		int i;

		Menu3DScene menu3DScene = element as Menu3DScene;
		RenderPlayerMenuProjectData renderPlayerMenuProjectData = data as RenderPlayerMenuProjectData;

		string title = null;

		// A scene element takes priority over project data; when there is neither, every plane is
		// shown.
		if (menu3DScene){
			title = menu3DScene.GetTitle();

			if (text3D && !String.IsNullOrEmpty(title))
				text3D.SetText(title);

			for (i=0; i < languagePlanes.Length; i++){
				// Plane names serve as the ids, as set when the planes were created.
				languagePlanes[i].gameObject.SetActive(menu3DScene.HasLanguage(languagePlanes[i].name)); 
			}

			for (i=0; i < iconPlanes.Length; i++){
				iconPlanes[i].gameObject.SetActive(menu3DScene.HasIcon(iconPlanes[i].name));
			}

			lastScene = menu3DScene;
		}
		else if (renderPlayerMenuProjectData){
			title = renderPlayerMenuProjectData.GetTitleText();

			if (text3D && !String.IsNullOrEmpty(title))
				text3D.SetText(title);

			for (i=0; i < languagePlanes.Length; i++){
				languagePlanes[i].gameObject.SetActive(renderPlayerMenuProjectData.HasLanguage(languagePlanes[i].name)); 
			}

			for (i=0; i < iconPlanes.Length; i++){
				iconPlanes[i].gameObject.SetActive(renderPlayerMenuProjectData.HasIcon(iconPlanes[i].name));
			}

			lastProjectdata = renderPlayerMenuProjectData;
		}
		else{
			for (i=0; i < languagePlanes.Length; i++){
				languagePlanes[i].gameObject.SetActive(true); 
			}
			
			for (i=0; i < iconPlanes.Length; i++){
				iconPlanes[i].gameObject.SetActive(true);
			}
		}

		UpdateText3D();
	}

	public override void UpdatePlanes ()
	{
		UpdatePlanes(languagePlanes, languagePivot, languageOffsetScale);
		UpdatePlanes(iconPlanes, iconPivot, iconOffsetScale);
	}

	public override void UpdatePlanes (Renderer[] planes, Transform pivot, float offsetScale)
	{
		int i;
		int visiblePitch = 0;

		// Planes are stacked along the pivot's forward axis, and only active ones advance the
		// slot, so hidden planes leave no gap. Each step is plane width times offsetScale, scaled
		// by the current y scale over the startup y scale. For example, planes of width 1 with
		// offset 0.375 at double scale put the third visible plane 1.5 units along. Both lists
		// take their rotation from languageParent.
		for (i=0; i < planes.Length; i++){
			if (planes[i] && originalLocalScale != Vector3.zero){
				planes[i].transform.position = pivot.transform.position + (pivot.forward * ((planes[i].transform.localScale.x * offsetScale) * visiblePitch) * (transform.localScale.y) / ((originalLocalScale.y)));
				planes[i].transform.rotation = languageParent.transform.rotation;

				if (planes[i].GetComponent<Renderer>() && planes[i].gameObject.activeSelf)
					visiblePitch += 1;
			}
		}
	}

	public override Renderer GetIconPlane(string id){
		int i;
		
		// A linear search by name: the first match wins, and null is returned when nothing
		// matches.
		for (i=0; i < iconPlanes.Length; i++){
			if (iconPlanes[i].name == id){
				return iconPlanes[i];
			}
		}

		return null;
	}
	
	public override Renderer GetLanguagePlane(string id){
		int i;
		
		for (i=0; i < languagePlanes.Length; i++){
			if (languagePlanes[i].name == id){
				return languagePlanes[i];
			}
		}
		
		return null;
	}

	public override void SetManager (Menu3DManager _manager){
		manager = _manager;
	}

	public override void Main ()
	{
	}

	private static T[] AddItemToArray<T> (T[] array, T item)
	{
		T[] result = new T[array.Length + 1];
		array.CopyTo(result, 0);
		result[array.Length] = item;
		return result;
	}
}

[Serializable]
public class Menu3DImageBorder
{
	public Transform center;

	public Transform leftPivot;
	public Transform rightPivot;

	public Transform upperLeft;
	public Transform upperRight;
	public Transform bottomLeft;
	public Transform bottomRight;

	/// <summary>
	/// Every frame, the four corner quads are pinned to the quarter points at half size. The side
	/// pivots are placed on the centre's left and right edges and stretched to its height. For
	/// example, a centre 2 wide and 1 tall puts leftPivot at x = -1 with a y scale of 1.
	/// </summary>
	public virtual void Update(){
		if (upperRight){
			upperRight.transform.localPosition = new Vector3(0.25f, 0.25f, 0.0f);
			upperRight.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		}
		
		if (bottomRight){
			bottomRight.transform.localPosition = new Vector3(0.25f, -0.25f, 0.0f);
			bottomRight.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		}
		
		if (upperLeft){
			upperLeft.transform.localPosition = new Vector3(-0.25f, 0.25f, 0.0f);
			upperLeft.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		}
		
		if (bottomLeft){
			bottomLeft.transform.localPosition = new Vector3(-0.25f, -0.25f, 0.0f);
			bottomLeft.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		}

		if (center){
			if (leftPivot){
				leftPivot.transform.localPosition = new Vector3(center.localScale.x * -0.5f, 0, 0);
				leftPivot.transform.localScale = new Vector3(1, center.localScale.y, 1);
			}

			if (rightPivot){
				rightPivot.transform.localPosition = new Vector3(center.localScale.x * 0.5f, 0, 0);
				rightPivot.transform.localScale = new Vector3(1, center.localScale.y, 1);
			}
		}
	}
}
