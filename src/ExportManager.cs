/*
 * Switches the scene between its normal look and a drag-and-drop ghost look, driven by static
 * flags that other code sets through the SetDragDropEnabled overloads. Each Update derives
 * dragDropState from whether drag-and-drop is active and whether the current camera can show drag
 * objects. When the active flag flips, a screenshot of the last frame fades out over the scene
 * while ChangeMats or RevertMats swaps shaders, camera backgrounds and colliders. Start must run
 * InitDrags before CollectDragsMats, since both index by the same drags array, and ChangeMats must
 * run before RevertMats, which replays the shaders ChangeMats recorded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ExportManager : MonoBehaviour
{
	/// <summary>
	/// True while the ghost shaders and background are applied; Update compares it with
	/// isDragDropActive so each swap runs once per switch.
	/// </summary>
	private bool ghostMode;
	private Renderer[] rens;
	/// <summary>
	/// Original shaders of each renderer in rens, indexed [renderer, material], with room for 64
	/// materials per renderer; RevertMats writes them back.
	/// </summary>
	private Shader[,] tempShaders;
	/// <summary>
	/// Original shaders of drag objects, indexed [drag, child renderer, material], with room for
	/// 300 renderers of 20 materials each; filled once by CollectDragsMats.
	/// </summary>
	private Shader[,,] highlightedTempShaders;
	private Texture2D renderTex;
	private DragComponent[] drags;
	/// <summary>
	/// Background colours and clear flags the cameras had before ghost mode, indexed like
	/// k.cameraManager.cameras; SwitchCameraBackground(false) restores them.
	/// </summary>
	private Color[] tempBGColor;
	private CameraClearFlags[] tempFlags;
	private Camera oldCam;
	private bool modeSwitch;
	/// <summary>
	/// Set when SwitchCameraBackground turns anaglyph off; the next Update turns anaglyph back on
	/// and clears this flag.
	/// </summary>
	private bool anaglyphDirty;
	/// <summary>
	/// True while ghost mode is on but suspended because the current camera cannot show drag
	/// objects; materials and backgrounds are reverted without changing isDragDropActive.
	/// </summary>
	private bool temporaryDisabled;
	private bool displayExportObjects;
	private bool displayNormalObjects = true;
	/// <summary>
	/// Availability from the previous FixedUpdate, so a broadcast happens only when it changes.
	/// </summary>
	private bool tempCheckAvailability;
	
	[System.NonSerialized] public static bool isDragDropActive;
	[System.NonSerialized] public static bool isDragDropAvailable;
	[System.NonSerialized] public static bool isImmediate;
	[System.NonSerialized] public static DragDropState dragDropState = DragDropState.disabled;
	[System.NonSerialized] public static ExportManager pubs;
	[System.NonSerialized] public static bool forceEnabled;
	[System.NonSerialized] public static bool isFading;
	
	public bool useCustomProjectName;
	public string customProjectName;

	public Shader ghostShader;
	public Shader nullShader;
	public Texture2D ghostRamp;
	public Color bgColor;
	public Color ghostColor;
	public Color outlineColor;
	public float outline = 0.08f;
	public float fadeSpeed = 1f;
	public Camera[] excludedCameras;
	public GameObject[] nullObjects;
	public GameObject[] disableColliders;
	public Renderer[] renderersToTerminate;
	public GUITexture[] guiTexturesToTerminate;
	
	public virtual bool GetExportObjectsDisplay() { return displayExportObjects; }
	public virtual bool GetNormalObjectsDisplay() { return displayNormalObjects; }
	
	public virtual void SetExportObjectsDisplay (bool d) { displayExportObjects = d; }
	public virtual void SetNormalObjectsDisplay (bool d) { displayNormalObjects = d; }
	
	public virtual void Awake()
	{
		// Static flags outlive a scene, so each load starts from the disabled state.
		isDragDropActive = false;
		isDragDropAvailable = false;
		isImmediate = false;
		dragDropState = DragDropState.disabled;
		forceEnabled = false;
		isFading = false;

		pubs = (ExportManager)((ExportManager)FindObjectOfType(typeof(ExportManager))).GetComponent(typeof(ExportManager));
		
		// Resources.FindObjectsOfTypeAll also returns components on inactive objects; activating
		// their parents lets InitDrags, whose FindObjectsOfType sees only active objects, pick
		// them up in Start.
		foreach(DragComponent _dragObject in Resources.FindObjectsOfTypeAll(typeof(DragComponent)))
		{
			if(_dragObject.transform.parent != null && !_dragObject.transform.parent.gameObject.activeSelf)
				_dragObject.transform.parent.gameObject.SetActive(true);
		}
	}
	
	public virtual void Start ()
	{
		// Each camera's clear flags and background colour are recorded so leaving ghost mode can
		// restore them; slots for missing cameras keep default values.
		tempFlags = new CameraClearFlags[k.cameraManager.cameras.Length];
		tempBGColor = new Color[k.cameraManager.cameras.Length];
		if((bool)k.cameraManager && k.cameraManager.cameras != null && k.cameraManager.cameras.Length > 0)
		{
			for(int i = 0; i < k.cameraManager.cameras.Length; i++)
			{
				if((bool)k.cameraManager.cameras[i])
				{
					tempFlags[i] = k.cameraManager.cameras[i].camera.clearFlags;
					tempBGColor[i] = k.cameraManager.cameras[i].camera.backgroundColor;
				}
			}
		}
		
		// InitDrags fills drags, DisableDrags turns them off, and CollectDragsMats records their
		// shaders and hides them with nullShader until ghost mode.
		InitDrags();
		DisableDrags();
		CollectDragsMats();
		Shader.SetGlobalTexture("_GhostRamp", ghostRamp);
		Shader.SetGlobalColor("_GhostColor", ghostColor);
		Shader.SetGlobalColor("_DragOutlineColor", outlineColor);
		// The outline value is scaled by 0.01 before reaching shaders, so the default 0.08 becomes
		// 0.0008.
		Shader.SetGlobalFloat("_DragOutline", outline * 0.01f);
	}
	
	/// <summary>
	/// Acts once per change of isDragDropActive: a non-immediate switch starts the screenshot fade,
	/// which sets isFading when ready; an immediate one sets isFading at once so Update swaps
	/// materials without a fade.
	/// </summary>
	public virtual void ModeSwitch()
	{
		if(modeSwitch != isDragDropActive)
		{
			if(!isImmediate)
				StartCoroutine(StartFade());
			else
				isFading = true;
			modeSwitch = isDragDropActive;
		}
	}

	public virtual void FixedUpdate()
	{
		// Broadcasts availability for the current camera only when it differs from the last
		// physics step.
		if(CheckAvailability() != tempCheckAvailability)
			GetDragDropAvailableOnCamera(new object[]{k.cameraManager.GetCurrentCamera()});
		tempCheckAvailability = CheckAvailability();
	}
	
	public virtual void Update ()
	{
		// Outside drag-and-drop mode the state is reset every frame, any leftover dragIkon object
		// is destroyed and the current camera and camera manager are re-enabled.
		if(!isDragDropActive)
		{
			dragDropState = DragDropState.disabled;
			
			temporaryDisabled = false;
			
			GameObject toDie = GameObject.Find("dragIkon");
			if(toDie)
				DestroyImmediate(toDie);
			
			k.cameraManager.GetCurrentCamera().enabled = true;
			k.cameraManager.enabled = true;
		}
		
		// Together these two checks give enabled when drag objects are available or forceEnabled
		// is set, and hidden otherwise.
		if(isDragDropActive)
			if(!isDragDropAvailable || !forceEnabled)
				dragDropState = DragDropState.hidden;
		
		if(isDragDropActive)
			if(isDragDropAvailable || forceEnabled)
				dragDropState = DragDropState.enabled;
		
		// Drag components and their colliders are re-asserted every frame: off while suspended, on
		// while active.
		if(temporaryDisabled)
			DisableDrags();
		else
			if(isDragDropActive)
				EnableDrags();
		
		// When the camera changed and the new one cannot show drag objects, ghost mode is
		// suspended; the else branch resumes it when moving from an unavailable camera to an
		// available one.
		if(!temporaryDisabled && oldCam != k.cameraManager.GetCurrentCamera() && dragDropState == DragDropState.enabled && !CheckAvailability())
		{
			temporaryDisabled = true;
			RevertMats();
			SwitchCameraBackground(false);
		}
		else if(temporaryDisabled && oldCam != k.cameraManager.GetCurrentCamera() && dragDropState == DragDropState.hidden && !CheckAvailability(oldCam) && CheckAvailability())
		{
			temporaryDisabled = false;
			ChangeMats();
			SwitchCameraBackground(true);
		}
		
		if(anaglyphDirty)
		{
			anaglyphDirty = false;
			k.anaglyph.activated = true;
		}
		
		// Test-mode shortcut: holding Left Shift, Left Control and Q flips the active flag, but
		// only while drag-and-drop is available or forced.
		if(isDragDropAvailable || forceEnabled)
			if(k.testMode.enabled)
				if(Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.Q))
					isDragDropActive = !isDragDropActive;

		if(k.cameraManager.GetCurrentCamera())
		{
			ModeSwitch();
			
			// CheckAvailability also switches each DragComponent on or off by layer as a side
			// effect.
			isDragDropAvailable = CheckAvailability();
			
			// Same suspend and resume rule as above, triggered here by availability changing on
			// the same camera rather than by a camera change.
			if(!temporaryDisabled && isDragDropActive && !isDragDropAvailable && !forceEnabled && !temporaryDisabled)
			{
				temporaryDisabled = true;
				RevertMats();
				SwitchCameraBackground(false);
			}
			else if(temporaryDisabled && isDragDropActive)
				if(isDragDropAvailable || forceEnabled)
					if(temporaryDisabled)
					{
						temporaryDisabled = false;
						ChangeMats();
						SwitchCameraBackground(true);
					}
			
			// Remembered for the camera-change checks on the next Update.
			oldCam = k.cameraManager.GetCurrentCamera().camera;

			// The swap is tested on every frame of a fade but runs once per switch thanks to
			// ghostMode; with a fade, the snapshot taken before the swap hides the change and then
			// fades out over the new look.
			if(isFading)
			{
				Fade();

				if(isDragDropActive && !ghostMode)
				{
					SwitchCameraBackground(true);
					ghostMode = true;
					ChangeMats();
					EnableDrags();
				}
				else if(!isDragDropActive && ghostMode)
				{
					SwitchCameraBackground(false);
					ghostMode = false;
					RevertMats();
					DisableDrags();
				}
			}
		}
	}
	
	/// <summary>
	/// Turns every collider under the disableColliders objects on or off, skipping null entries;
	/// ghost mode turns them off and leaving it turns them back on.
	/// </summary>
	public virtual void SetColliders(bool b)
	{
		foreach(GameObject _collidersObject in disableColliders)
			if((bool)_collidersObject)
				if(_collidersObject.GetComponentsInChildren(typeof(Collider)) != null)
					foreach(Collider _collider in (_collidersObject.GetComponentsInChildren(typeof(Collider)) as Collider[]))
						_collider.enabled = b;
	}
	
	public virtual void ChangeMats()
	{
		// Only the renderers found here are recorded, so RevertMats restores exactly this set.
		rens = (Renderer[])FindObjectsOfType(typeof(Renderer));
		
		tempShaders = (Shader[,])Array.CreateInstance(typeof(Shader),rens.Length,64);

		SetColliders(false);

		for(int i = 0; i < rens.Length; i++)
		{
			/* The "line" component should always be rendered "normally" */
			if(rens[i] != null)
			{
				// Every original shader is recorded, kLine ones included, so the revert loop can
				// write all slots back without checks.
				for(int y = 0; y < rens[i].materials.Length; y++)
				{
					tempShaders[i,y] = rens[i].materials[y].shader;
					if(!(kLine)rens[i].gameObject.GetComponent(typeof(kLine)))
					{
						rens[i].materials[y].shader = ghostShader;
					}
				}
			}
		}
		
		/* This will set null-shader on objects you want to be invisible */
		foreach(GameObject _nullObject in nullObjects)
			if(_nullObject != null)
				foreach(Renderer _nullRen in (_nullObject.GetComponentsInChildren(typeof(Renderer)) as Renderer[]))
					foreach(Material _nullMat in _nullRen.materials)
						_nullMat.shader = nullShader;
		
		// Runs after the ghost pass, which also caught the drag objects, so they end up with their
		// own recorded shaders and stand out among the ghosts; the nullObjects pass above likewise
		// overrides the ghost shader.
		for(int i = 0; i < drags.Length; i++)
			if(drags[i] != null)
			{
				Renderer[] _dragRenderers = drags[i].gameObject.GetComponentsInChildren<Renderer>();
				for(int x = 0; x < _dragRenderers.Length; x++)
					for(int y = 0; y < _dragRenderers[x].materials.Length; y++)
						_dragRenderers[x].materials[y].shader = highlightedTempShaders[i,x,y];
			}
	}
	
	public virtual void RevertMats()
	{
		SetColliders(true);
		
		// Writing back the recorded shaders also undoes the nullObjects pass, because those
		// renderers were recorded before it ran.
		for(int i = 0; i < rens.Length; i++)
			if(rens[i] != null)
				for(int y = 0; y < rens[i].materials.Length; y++)
					rens[i].materials[y].shader = tempShaders[i,y];
		
		// Drag objects go back to nullShader, hiding them outside ghost mode.
		for(int i = 0; i < drags.Length; i++)
		{
			Renderer[] _dragRenderers = drags[i].gameObject.GetComponentsInChildren<Renderer>();
			for(int x = 0; x < _dragRenderers.Length; x++)
				for(int y = 0; y < _dragRenderers[x].materials.Length; y++)
					_dragRenderers[x].materials[y].shader = nullShader;
		}
	}
	
	/// <summary>
	/// Child renderers are indexed in the order GetComponentsInChildren returns them, the same
	/// order ChangeMats uses when reading highlightedTempShaders back.
	/// </summary>
	public virtual void CollectDragsMats()
	{
		highlightedTempShaders = (Shader[,,])Array.CreateInstance(typeof(Shader),drags.Length,300,20);
		for(int i = 0; i < drags.Length; i++)
		{
			Renderer[] _dragRenderers = drags[i].gameObject.GetComponentsInChildren<Renderer>();
			for(int x = 0; x < _dragRenderers.Length; x++)
				for(int y = 0; y < _dragRenderers[x].materials.Length; y++)
				{
					highlightedTempShaders[i,x,y] = _dragRenderers[x].materials[y].shader;
					_dragRenderers[x].materials[y].shader = nullShader;
				}
		}
	}
	
	public virtual IEnumerator StartFade ()
	{
		// Waiting for end of frame lets ReadPixels copy the fully rendered frame before any
		// material changes.
		yield return new WaitForEndOfFrame();
		
		// Any older fade overlay is removed first, so only one exists.
		if(GameObject.Find("FadeObject"))
			DestroyImmediate(GameObject.Find("FadeObject"));
		
		int width = Screen.width;
		int height = Screen.height;
		if(renderTex)
			Destroy(renderTex);
		renderTex = new Texture2D(width,height,TextureFormat.RGB24,false);
		renderTex.ReadPixels(new Rect(0,0,width,height),0,0);
		renderTex.Apply();
		
		GameObject fo = new GameObject("FadeObject");
		// The overlay goes on the current camera's first culling layer so that camera draws it.
		fo.layer = k.cameraManager.GetCurrentCamera().GetFirstCullingLayer();
		fo.AddComponent(typeof(GUITexture));
		
		// Zero scale with a full-screen pixelInset makes the GUITexture cover the screen in
		// pixels.
		fo.transform.localScale = new Vector3(0, 0, 1);
		fo.transform.position = new Vector3(0, 0, 0);
		
		((GUITexture)fo.GetComponent(typeof(GUITexture))).texture = renderTex;
		((GUITexture)fo.GetComponent(typeof(GUITexture))).pixelInset = new Rect(0,0,Screen.width,Screen.height);
		
		// Set last, so Update swaps materials only once the snapshot overlay is in place.
		isFading = true;
	}
	
	/// <summary>
	/// Lowers the overlay alpha by fadeSpeed per second, e.g. fadeSpeed 1 at 50 frames per second
	/// removes 0.02 per frame; once alpha drops below zero the overlay is destroyed and fading
	/// ends. An immediate switch ends fading at once.
	/// </summary>
	private void Fade()
	{
		if(!isImmediate)
		{
			GameObject fadeObject = GameObject.Find("FadeObject");
			if(fadeObject)
			{
				((GUITexture)fadeObject.GetComponent(typeof(GUITexture))).color = new Color(((GUITexture)fadeObject.GetComponent(typeof(GUITexture))).color.r,((GUITexture)fadeObject.GetComponent(typeof(GUITexture))).color.g,((GUITexture)fadeObject.GetComponent(typeof(GUITexture))).color.b, ((GUITexture)fadeObject.GetComponent(typeof(GUITexture))).color.a - fadeSpeed * Time.deltaTime);
				if(((GUITexture)fadeObject.GetComponent(typeof(GUITexture))).color.a < 0)
				{
					DestroyImmediate(fadeObject);
					isFading = false;
				}
			}
		}
		else
			isFading = false;
	}
	
	public virtual DragComponent[] FindDrags()
	{
		return (DragComponent[])FindObjectsOfType(typeof(DragComponent));
	}
	
	public virtual DragComponent[] GetDragsArray()
	{
		return drags;
	}
	
	/// <summary>
	/// For each DragComponent, collects child Transforms or child Renderers according to
	/// colliderPlace, gives each collected object that has no collider a box or sphere collider
	/// scaled by colliderScale, and attaches a DragChild pointing back to the DragComponent.
	/// </summary>
	public virtual void InitDrags()
	{
		drags = (DragComponent[])FindObjectsOfType(typeof(DragComponent));
		
		foreach(DragComponent _draggable in drags)
		{	
			Component[] _childRenderers = null;
			if(_draggable.colliderPlace == ColliderPlace.Transforms)
				_childRenderers = _draggable.gameObject.GetComponentsInChildren<Transform>();
			else if(_draggable.colliderPlace == ColliderPlace.Renderers)
				_childRenderers = _draggable.gameObject.GetComponentsInChildren<Renderer>();
				
			foreach(Component _R in _childRenderers)
			{
				/* Add collider */
				if(!_R.gameObject.collider)
					if(_draggable.colliderType == ColliderType.Box)
					{
						_R.gameObject.AddComponent("BoxCollider");
						// The size the new box starts with is multiplied on each axis by
						// colliderScale, e.g. 2 with scale 1.5 becomes 3.
						Vector3 _size = ((BoxCollider)_R.gameObject.GetComponent(typeof(BoxCollider))).size;
						_size.x = _size.x * _draggable.colliderScale;
						_size.y = _size.y * _draggable.colliderScale;
						_size.z = _size.z * _draggable.colliderScale;
						((BoxCollider)_R.gameObject.GetComponent(typeof(BoxCollider))).size = _size;
					}
					else if(_draggable.colliderType == ColliderType.Sphere)
					{
						_R.gameObject.AddComponent("SphereCollider");
						((SphereCollider)_R.gameObject.GetComponent(typeof(SphereCollider))).radius = ((SphereCollider)_R.gameObject.GetComponent(typeof(SphereCollider))).radius * _draggable.colliderScale;
					}
				
				/* Add script */
				_R.gameObject.AddComponent("DragChild");
				_R.gameObject.GetComponent<DragChild>().dragParent = _draggable;
			}
		}
	}
	
	/// <summary>
	/// Turns on each DragComponent, its DragChild scripts and all its colliders, inactive ones
	/// included, while the disableColliders set is switched off.
	/// </summary>
	public virtual void EnableDrags()
	{
		foreach(DragComponent _dragObject in drags)
		{
			_dragObject.enabled = true;
			foreach(DragChild _dChild in _dragObject.gameObject.GetComponentsInChildren<DragChild>())
				_dChild.enabled = true;
			foreach(Collider _collider in _dragObject.gameObject.GetComponentsInChildren<Collider>(true))
				_collider.enabled = true;
			SetColliders(false);
		}
	}
	
	/// <summary>
	/// Mirror of EnableDrags: drag scripts and colliders off, the disableColliders set back on.
	/// </summary>
	public virtual void DisableDrags()
	{
		foreach(DragComponent _dragObject in drags)
		{
			_dragObject.enabled = false;
			foreach(DragChild _dChild in _dragObject.gameObject.GetComponentsInChildren<DragChild>())
				_dChild.enabled = false;
			foreach(Collider _collider in _dragObject.gameObject.GetComponentsInChildren<Collider>(true))
				_collider.enabled = false;
			SetColliders(true);
		}
	}
	
	public virtual bool CheckAvailability () { return CheckAvailability(k.cameraManager.GetCurrentCamera().camera); }
	public virtual bool CheckAvailability (kCameraControl camC) { return CheckAvailability(camC.camera); }
	/// <summary>
	/// Returns false while any listed renderer or GUI texture is enabled, or when the camera is
	/// excluded; otherwise true if at least one drag lies on a layer in the camera's culling mask
	/// and, for a camera with kCameraControl, it is not flying.
	/// </summary>
	public virtual bool CheckAvailability (Camera camObj)
	{
		/* Dynamically search for all objects which wants termination */
		foreach(Renderer _ren in renderersToTerminate)
			if(_ren.enabled)
				return false;
		
		foreach(GUITexture _guiTex in guiTexturesToTerminate)
			if(_guiTex.enabled)
				return false;
		
		bool x = false;
		int camMask = camObj.cullingMask;
		kCameraControl camC = (kCameraControl)camObj.GetComponent(typeof(kCameraControl));
		
		bool availability = true;
		foreach(Camera exCam in excludedCameras)
			if(camObj == exCam)
				availability = false;
		
		if(availability)
		{
			// Each drag is left enabled only when its layer is visible to this camera, so checking
			// another camera changes which drags respond.
			foreach(DragComponent _drag in drags)
			{
				_drag.enabled = false;
				if(kUtils.IsLayerInLayerMask(_drag.gameObject.layer, camMask))
				{
					x = true;
					_drag.enabled = true;
				}
			}
		}
		/* Check for flight */
		if(camC)
			return (x && !camC.IsFlying());
		else
			return x;
	}
	
	public virtual void SwitchCameraBackground(bool on)
	{
		/* Check anaglyph */
		if(k.anaglyph.activated)
		{
			k.anaglyph.activated = false;
			anaglyphDirty = true;
		}
		
		if(on)
		{
			// Ghost mode clears every camera to the solid bgColor.
			for(int i = 0; i < k.cameraManager.cameras.Length; i++)
			{
				k.cameraManager.cameras[i].camera.clearFlags = CameraClearFlags.Color;
				k.cameraManager.cameras[i].camera.backgroundColor = bgColor;
			}
		}
		else
		{
			for(int i = 0; i < k.cameraManager.cameras.Length; i++)
			{
				// Cameras added after Start have no saved values; their current settings are
				// appended so the restore loop has an entry for each camera.
				if(i >= tempFlags.Length)
					tempFlags = new List<CameraClearFlags>(tempFlags){k.cameraManager.cameras[i].camera.clearFlags}.ToArray();
				if(i >= tempBGColor.Length)
					tempBGColor = new List<Color>(tempBGColor){k.cameraManager.cameras[i].camera.backgroundColor}.ToArray();
			}
			
			for(int i = 0; i < k.cameraManager.cameras.Length; i++)
			{
				k.cameraManager.cameras[i].camera.clearFlags = tempFlags[i];
				k.cameraManager.cameras[i].camera.backgroundColor = tempBGColor[i];
			}
		}
	}
	
	/// <summary>
	/// Toggle for callers: refused while hidden or when neither available nor forced, and always
	/// uses the fade.
	/// </summary>
	public static bool SetDragDropEnabled()
	{
		if(dragDropState != DragDropState.hidden)
			if(isDragDropAvailable || forceEnabled)
			{
				isImmediate = false;
				isDragDropActive = !isDragDropActive;
				return true;
			}
		return false;
	}
	
	public static bool SetDragDropEnabled(bool s, bool imm)
	{
		// && binds tighter than ||: allowed when available or forced and not hidden, or when
		// hidden and the request is to turn off; hidden with s true is refused, hidden with s
		// false succeeds.
		if((isDragDropAvailable || forceEnabled) && dragDropState != DragDropState.hidden || (dragDropState == DragDropState.hidden && !s))
		{
			isImmediate = imm;
			isDragDropActive = s;
			return true;
		}
		return false;
	}
	
	public virtual void GetDragDropInformation ()
	{
		k.events.BroadcastMsg(kService.self.gameObject,"OnDragDropInformation",isDragDropActive,isDragDropAvailable,isImmediate,dragDropState,forceEnabled,isFading);
	}
	
	public virtual void GetDragDropAvailable ()
	{
		k.events.BroadcastMsg(kService.self.gameObject,"OnDragDropAvailable",CheckAvailability());
	}
	
	public virtual void GetDragDropAvailableOnCamera (object[] @params)
	{
		// Accepts a Camera or a type derived directly from kCameraControl; anything else
		// broadcasts nothing.
		if(@params[0].GetType() == typeof(Camera))
		{
			Camera _cam = @params[0] as Camera;
			if(_cam)
				k.events.BroadcastMsg(kService.self.gameObject,"OnDragDropAvailableOnCamera",CheckAvailability(_cam));
		}
		else if(@params[0].GetType().BaseType == typeof(kCameraControl))
		{
			kCameraControl _camC = @params[0] as kCameraControl;
			if(_camC)
				k.events.BroadcastMsg(kService.self.gameObject,"OnDragDropAvailableOnCamera",CheckAvailability(_camC));
		}
	}
	
	/// <summary>
	/// Message-style entry taking the requested state at index 0 and the immediate flag at index 1;
	/// the static call's result is dropped.
	/// </summary>
	public virtual void SetDragDropEnabled (object[] @params)
	{
		bool _input = (bool)@params[0];
		bool _imm = (bool)@params[1];
		SetDragDropEnabled(_input,_imm);
	}
	
}
