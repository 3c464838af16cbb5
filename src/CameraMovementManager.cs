/*
 * Handles camera switches between cameras grouped by "fields", the transforms that cameras view.
 * Inspector arrays set which fields match, which cameras belong to each field, collider sets, held
 * animation times, fade timings and smoothing curves. In play mode, Awake prepares colliders,
 * layers and camera groups, and OnReady creates one virtual camera per field. SwitchCamera decides
 * between a plain match, a fade, or a fade through virtual cameras posed in the other field. While
 * that transition runs, Update realigns the virtual cameras and drives animation times. In edit
 * mode, Update only rebuilds the inspector labels.
 */
using System;
using System.Linq;

[Serializable]
[UnityEngine.ExecuteInEditMode()]
public class CameraMovementManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Each entry lists field transforms whose cameras may be switched through virtual cameras;
	/// FieldMatch and GetFieldMatchData look for an entry that holds both fields.
	/// </summary>
	public CameraMovementManagerFieldMatchStruct[] fieldMatchData = new CameraMovementManagerFieldMatchStruct[0];
	/// <summary>
	/// The array index is the field index stored in fromFieldIndex/toFieldIndex; each entry links a
	/// field transform to its cameras and to the virtual camera made in CreateVirtualCameras.
	/// </summary>
	public CameraMovementManagerFieldCameraStruct[] fieldCameraData = new CameraMovementManagerFieldCameraStruct[0];
	/// <summary>
	/// Cameras in one group are merged into every field entry that lists any of them, by
	/// UpdateFieldCameraGroups at Awake.
	/// </summary>
	public CameraMovementManagerFieldCameraGroupStruct[] fieldCameraGroupData = new CameraMovementManagerFieldCameraGroupStruct[0];
	/// <summary>
	/// GetSpaceToFly switches these collider sets on and off so a linecast only hits the sets that
	/// belong to the from camera.
	/// </summary>
	public CameraMovementManagerCameraColliderStruct[] cameraColliderData = new CameraMovementManagerCameraColliderStruct[0];
	/// <summary>
	/// For each camera, animation states are held at fixed times; UpdateParallelAnimation blends
	/// from-camera times into to-camera times during a transition.
	/// </summary>
	public CameraMovementManagerParallelAnimationStruct[] parallelAnimationData = new CameraMovementManagerParallelAnimationStruct[0];
	/// <summary>
	/// Explicit fade position and length per from→to camera pair; GetFadeTiming also serves the
	/// reversed pair with a mirrored position.
	/// </summary>
	public CameraMovementManagerFadeTimingStruct[] fadeTimingData = new CameraMovementManagerFadeTimingStruct[0];
	/// <summary>
	/// Smoothing curves per camera pair; GetSmoothCurve mirrors the curve for the reversed pair.
	/// </summary>
	public CameraMovementManagerSmoothTimeStruct[] smoothTimeData = new CameraMovementManagerSmoothTimeStruct[0];
	/// <summary>
	/// GetFadeParameters writes its computed result here and returns this same instance, so each
	/// computed call overwrites the values a caller got from the previous call.
	/// </summary>
	private TransitionFadeSettings fadeSettings = new TransitionFadeSettings();
	/// <summary>
	/// Indexes into fieldCameraData; -1 when GetFieldMatch finds no matching pair.
	/// </summary>
	private int fromFieldIndex;
	private int toFieldIndex;
	private kCameraControl fromVirtualCamera;
	private kCameraControl toVirtualCamera;
	private kCameraControl fromCamera;
	private kCameraControl toCamera;
	private CameraChangeMethod method;
	private FlyingStruct flyingStruct;
	private FadingStruct fadingStruct;
	private UnityEngine.Transform fromTransform;
	private UnityEngine.Transform toTransform;
	private FlyingStruct fromFlyingStruct;
	private FlyingStruct toFlyingStruct;
	private UnityEngine.Collider[] allColliders = new UnityEngine.Collider[0];
	/// <summary>
	/// Stays -1 until GetColliderFreeLayer finds a layer between 8 and 31 with no non-camera
	/// collider on it.
	/// </summary>
	private int colliderFreeLayer = -1;
	private CameraMovementManagerDebugLine[] debugLines = new CameraMovementManagerDebugLine[0];
	/// <summary>
	/// The distinct layers that held a renderer when GetRendererLayers ran; CullingMasksIdentical
	/// ignores every other layer.
	/// </summary>
	private int[] rendererLayers = new int[0];
	private UnityEngine.Renderer[] allRenderers = new UnityEngine.Renderer[0];
	/// <summary>
	/// Set by SwitchCamera on the matched-field path, and overwritten from
	/// k.cameraManager.GetCurrentTransition in UpdateParallelAnimation when both cameras have
	/// animation data.
	/// </summary>
	private TransitionStruct currentTransition;
	/// <summary>
	/// Prefix for virtual camera object names, giving for example "virtual_camera_FieldA" and
	/// "virtual_camera_FieldA_target".
	/// </summary>
	private string VIRTUAL_CAMERA_NAME = "virtual_camera";
	private string VIRTUAL_CAMERA_TARGET_NAME = "target";
	/// <summary>
	/// When set, OnGUI lists the flying, fading and rendering cameras inside onGuiRect, drawn in
	/// onGuiColor.
	/// </summary>
	public bool debug;
	public UnityEngine.Rect onGuiRect = new UnityEngine.Rect(100f, 100f, 1000f, 1000f);
	public UnityEngine.Color onGuiColor = UnityEngine.Color.white;
	
	// constructor
	public CameraMovementManager()
	{
		
	}

	// custom functions
	public virtual kCameraFixed CreateVirtualCamera(string name)
	{
		// Two bare objects are made: the camera itself and a separate object used as its target.
		UnityEngine.GameObject parentCamera = new UnityEngine.GameObject(VIRTUAL_CAMERA_NAME + "_" + name);
		UnityEngine.GameObject cameraTarget = new UnityEngine.GameObject(VIRTUAL_CAMERA_NAME + "_" + name + "_" + VIRTUAL_CAMERA_TARGET_NAME);
		
		// If the object at this path is missing, both new objects stay at the scene root.
		UnityEngine.GameObject root = UnityEngine.GameObject.Find(kConstants.MAIN_SERVICE + "/" + kConstants.MAIN_TEMPORARY + "");
		
		if(root)
		{
			parentCamera.transform.parent = root.transform;
			cameraTarget.transform.parent = root.transform;
		}
		
		// Adds a Camera, a GUILayer and a kCameraFixed; the kCameraFixed is fetched right back to
		// set it up.
		parentCamera.AddComponent(typeof(UnityEngine.Camera));
		parentCamera.AddComponent(typeof(UnityEngine.GUILayer));
		parentCamera.AddComponent(typeof(kCameraFixed));
		kCameraFixed cameraParams = (kCameraFixed)parentCamera.GetComponent(typeof(kCameraFixed));
		if(cameraParams)
		{
			// The target is the object made above; the look-at flags and resetOnChange are cleared
			// before the camera is passed to k.cameraManager.AttachCamera.
			cameraParams.target = cameraTarget.transform;
			cameraParams.looksAtTargetInPlayMode = false;
			cameraParams.looksAtTargetInEditorMode = false;
			cameraParams.resetOnChange = false;
			
			k.cameraManager.AttachCamera(cameraParams);
		}
		return cameraParams;
	}
	
	/// <summary>
	/// Runs only in play mode. GetCameraColliders must run before GetColliderFreeLayer, because
	/// IsCameraCollider reads the collected sets and keeps camera colliders from marking a layer as
	/// taken.
	/// </summary>
	public virtual void Awake()
	{
		if(UnityEngine.Application.isPlaying)
		{
			this.GetCameraColliders();
			this.GetColliderFreeLayer();
			this.GetRendererLayers();
			
			// Changes the serialized field camera arrays at runtime by merging in group members,
			// so later lookups by camera name also see grouped cameras.
			this.UpdateFieldCameraGroups();
		}
	}
	
	/// <summary>
	/// Switches that take the matched-field path need the virtual cameras made here, because they
	/// align and fly through GetVirtualCamera.
	/// </summary>
	public virtual void OnReady()
	{
		this.CreateVirtualCameras();
	}
	
	/// <summary>
	/// In play mode, the transition realignment runs before the animation update in each frame; the
	/// animation update may replace currentTransition for the frames that follow.
	/// </summary>
	public virtual void Update()
	{
		if(UnityEngine.Application.isPlaying)
		{
			this.UpdateDebugLines();
			this.UpdateCurrentTransition();
			this.UpdateParallelAnimation();
		}
		else
		{
			// Builds inspector labels; for example, transforms A and B give "A - B". The separator
			// test uses the array length, so [A, null] gives "A - ".
			int i;
			for(i = 0; i < this.fieldMatchData.Length; i++)
			{
				this.fieldMatchData[i].name = string.Empty;
				int j;
				for(j = 0; j < this.fieldMatchData[i].matchingFieldTransforms.Length; j++)
				{
					if(this.fieldMatchData[i].matchingFieldTransforms[j])
					{
						this.fieldMatchData[i].name += this.fieldMatchData[i].matchingFieldTransforms[j].name;
						if(j < this.fieldMatchData[i].matchingFieldTransforms.Length - 1)
							this.fieldMatchData[i].name += " - ";
					}
				}
			}
			
			// Label "Field -> CamA, CamB"; an entry with no field transform keeps its old name.
			for(i = 0; i < this.fieldCameraData.Length; i++)
			{
				if(this.fieldCameraData[i] != null && this.fieldCameraData[i].fieldTransform)
				{
					this.fieldCameraData[i].name = this.fieldCameraData[i].fieldTransform.name + " -> ";
					int j;
					for(j = 0; j < this.fieldCameraData[i].cameras.Length; j++)
					{
						if(this.fieldCameraData[i].cameras[j])
						{
							this.fieldCameraData[i].name += this.fieldCameraData[i].cameras[j].name;
							if(j < this.fieldCameraData[i].cameras.Length - 1)
								this.fieldCameraData[i].name += ", ";
						}
					}
				}
			}
			
			// Label "ParentA, ParentB -> Cam1", built from the collider parents followed by the
			// cameras.
			for(i = 0; i < this.cameraColliderData.Length; i++)
			{
				if(this.cameraColliderData[i] != null)
				{
					this.cameraColliderData[i].name = string.Empty;
					int j;
					for(j = 0; j < this.cameraColliderData[i].fieldColliderParents.Length; j++)
					{
						if(this.cameraColliderData[i].fieldColliderParents[j])
						{
							this.cameraColliderData[i].name += this.cameraColliderData[i].fieldColliderParents[j].name;
							if(j < this.cameraColliderData[i].fieldColliderParents.Length - 1)
								this.cameraColliderData[i].name += ", ";
						}
					}
					this.cameraColliderData[i].name += " -> ";
					for(j = 0; j < this.cameraColliderData[i].cameras.Length; j++)
					{
						if(this.cameraColliderData[i].cameras[j])
						{
							this.cameraColliderData[i].name += this.cameraColliderData[i].cameras[j].name;
							if(j < this.cameraColliderData[i].cameras.Length - 1)
								this.cameraColliderData[i].name += ", ";
						}
					}
				}
			}
			
			// Each animation entry reads like "Door (Open) : 0.5 " and is left empty when no
			// Animation is set.
			for(i = 0; i < this.parallelAnimationData.Length; i++)
			{
				this.parallelAnimationData[i].name = string.Empty;
				
				if(this.parallelAnimationData[i].camera)
					this.parallelAnimationData[i].name += this.parallelAnimationData[i].camera.name;
				
				int j;
				for(j = 0; j < this.parallelAnimationData[i].animationData.Length; j++)
				{
					this.parallelAnimationData[i].animationData[j].name = string.Empty;
					
					if(this.parallelAnimationData[i].animationData[j].anim)
					{
						this.parallelAnimationData[i].animationData[j].name += this.parallelAnimationData[i].animationData[j].anim.name;
						if(this.parallelAnimationData[i].animationData[j].clip)
							this.parallelAnimationData[i].animationData[j].name += " (" + this.parallelAnimationData[i].animationData[j].clip.name + ") ";
						this.parallelAnimationData[i].animationData[j].name += ": " + this.parallelAnimationData[i].animationData[j].time + " ";
					}
				}
			}
			
			// Label "[CamA,CamB] -> [CamC] : 0.5 - 1", made of the from cameras, the to cameras,
			// then fade position and length.
			for(i = 0; i < this.fadeTimingData.Length; i++)
			{
				this.fadeTimingData[i].name = string.Empty;
				
				this.fadeTimingData[i].name += "[";
				int j;
				for(j = 0; j < this.fadeTimingData[i].fromCameras.Length; j++)
				{
					if(this.fadeTimingData[i].fromCameras[j])
					{
						this.fadeTimingData[i].name += this.fadeTimingData[i].fromCameras[j].name;
						if(j < this.fadeTimingData[i].fromCameras.Length - 1)
							this.fadeTimingData[i].name += ",";
					}
				}
				this.fadeTimingData[i].name += "]";
				
				this.fadeTimingData[i].name += " -> ";
				
				this.fadeTimingData[i].name += "[";
				for(j = 0; j < this.fadeTimingData[i].toCameras.Length; j++)
				{
					if(this.fadeTimingData[i].toCameras[j])
					{
						this.fadeTimingData[i].name += this.fadeTimingData[i].toCameras[j].name;
						if(j < this.fadeTimingData[i].toCameras.Length - 1)
							this.fadeTimingData[i].name += ",";
					}
				}
				this.fadeTimingData[i].name += "] : " + this.fadeTimingData[i].fadeSettings.fadePosition + " - " + this.fadeTimingData[i].fadeSettings.fadeLength;
			}
			
			// Label "[CamA] -> [CamB]"; the curve itself is not shown in the label.
			for(i = 0; i < this.smoothTimeData.Length; i++)
			{
				this.smoothTimeData[i].name = string.Empty;
				
				this.smoothTimeData[i].name += "[";
				int j;
				for(j = 0; j < this.smoothTimeData[i].fromCameras.Length; j++)
				{
					if(this.smoothTimeData[i].fromCameras[j])
					{
						this.smoothTimeData[i].name += this.smoothTimeData[i].fromCameras[j].name;
						if(j < this.smoothTimeData[i].fromCameras.Length - 1)
							this.smoothTimeData[i].name += ",";
					}
				}
				this.smoothTimeData[i].name += "]";
				
				this.smoothTimeData[i].name += " -> ";
				
				this.smoothTimeData[i].name += "[";
				for(j = 0; j < this.smoothTimeData[i].toCameras.Length; j++)
				{
					if(this.smoothTimeData[i].toCameras[j])
					{
						this.smoothTimeData[i].name += this.smoothTimeData[i].toCameras[j].name;
						if(j < this.smoothTimeData[i].toCameras.Length - 1)
							this.smoothTimeData[i].name += ",";
					}
				}
				this.smoothTimeData[i].name += "]";
			}
			
			// Runs only in edit mode, after the labels, and calls UpdateFadeTiming on each fade
			// timing entry.
			this.UpdateFadeTiming();
		}
	}
	
	public virtual void UpdateFadeTiming()
	{
		int i;
		for(i = 0; i < this.fadeTimingData.Length; i++)
			this.fadeTimingData[i].UpdateFadeTiming();
	}
	
	/// <summary>
	/// Draws three stacked lists inside onGuiRect. Each header row is 24 px high, and each name row
	/// takes the height CalcHeight gives for that width, so long wrapped names push later rows
	/// down.
	/// </summary>
	public virtual void OnGUI()
	{
		if(this.debug)
		{
			// on gui layout
			int x = 0;
			int ySpace = 24;
			int guiRectX = 0;
			int guiRectY = 0;
			UnityEngine.GUIStyle s = new UnityEngine.GUIStyle((UnityEngine.GUIStyle)"label");
			UnityEngine.Rect rect = new UnityEngine.Rect();
			UnityEngine.GUI.color = this.onGuiColor;
			
			// parse cameras
			kCameraControl[] flyingCameras = new kCameraControl[ 0 ];
			kCameraControl[] fadingCameras = new kCameraControl[ 0 ];
			kCameraControl[] renderingCameras = new kCameraControl[ 0 ];
			// A camera can appear in more than one list, for example when it is flying and still
			// rendering.
			for(x = 0; x < k.cameraManager.cameras.Length; x++)
			{
				if(k.cameraManager.cameras[x].IsFlying())
					flyingCameras = global::System.Linq.Enumerable.Concat<kCameraControl>(flyingCameras, global::System.Linq.Enumerable.Repeat<kCameraControl>(k.cameraManager.cameras[x], 1)).ToArray();
				if(k.cameraManager.cameras[x].IsFading())
					fadingCameras = global::System.Linq.Enumerable.Concat<kCameraControl>(fadingCameras, global::System.Linq.Enumerable.Repeat<kCameraControl>(k.cameraManager.cameras[x], 1)).ToArray();
				if(k.cameraManager.cameras[x].GetComponent<UnityEngine.Camera>().enabled)
					renderingCameras = global::System.Linq.Enumerable.Concat<kCameraControl>(renderingCameras, global::System.Linq.Enumerable.Repeat<kCameraControl>(k.cameraManager.cameras[x], 1)).ToArray();
			}
			
			UnityEngine.GUI.BeginGroup(this.onGuiRect);
			rect = new UnityEngine.Rect((float)guiRectX, (float)guiRectY, this.onGuiRect.width, (float)ySpace);
			UnityEngine.GUI.Label(rect, "*flying: ");
			guiRectY += ySpace;
			for(x = 0; x < flyingCameras.Length; x++)
			{
				string labelName = flyingCameras[x].name;
				float ySpaceMulti = UnityEngine.GUI.skin.label.CalcHeight(new UnityEngine.GUIContent(labelName), this.onGuiRect.width);
				rect = new UnityEngine.Rect((float)(guiRectX + 20), (float)guiRectY, this.onGuiRect.width, ySpaceMulti);
				UnityEngine.GUI.Label(rect, labelName);
				guiRectY += (int)ySpaceMulti;
			}
			
			rect = new UnityEngine.Rect((float)guiRectX, (float)guiRectY, this.onGuiRect.width, (float)ySpace);
			UnityEngine.GUI.Label(rect, "*fading: ");
			guiRectY += ySpace;
			for(x = 0; x < fadingCameras.Length; x++)
			{
				string labelName = fadingCameras[x].name;
				float ySpaceMulti = UnityEngine.GUI.skin.label.CalcHeight(new UnityEngine.GUIContent(labelName), this.onGuiRect.width);
				rect = new UnityEngine.Rect((float)(guiRectX + 20), (float)guiRectY, this.onGuiRect.width, ySpaceMulti);
				UnityEngine.GUI.Label(rect, labelName);
				guiRectY += (int)ySpaceMulti;
			}
			
			rect = new UnityEngine.Rect((float)guiRectX, (float)guiRectY, this.onGuiRect.width, (float)ySpace);
			UnityEngine.GUI.Label(rect, "*rendering: ");
			guiRectY += ySpace;
			for(x = 0; x < renderingCameras.Length; x++)
			{
				string labelName = renderingCameras[x].name;
				float ySpaceMulti = UnityEngine.GUI.skin.label.CalcHeight(new UnityEngine.GUIContent(labelName), this.onGuiRect.width);
				rect = new UnityEngine.Rect((float)(guiRectX + 20), (float)guiRectY, this.onGuiRect.width, ySpaceMulti);
				UnityEngine.GUI.Label(rect, labelName);
				guiRectY += (int)ySpaceMulti;
			}
			
			rect = new UnityEngine.Rect((float)guiRectX, (float)guiRectY, this.onGuiRect.width, (float)ySpace);
			// The last row shows the overall flying state reported by k.cameraManager.
			UnityEngine.GUI.Label(rect, "flying - " + k.cameraManager.IsFlying());
			guiRectY += ySpace;
			UnityEngine.GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// A field with no transform gets no virtual camera, so GetVirtualCamera returns null for it.
	/// </summary>
	public virtual void CreateVirtualCameras()
	{
		int i;
		for(i = 0; i < this.fieldCameraData.Length; i++)
		{
			if(this.fieldCameraData[i].fieldTransform)
			{
				this.fieldCameraData[i].SetVirtualCamera(this.CreateVirtualCamera(this.fieldCameraData[i].fieldTransform.name));
			}
		}
	}
	
	public virtual void GetCameraColliders()
	{
		int i;
		for(i = 0; i < this.cameraColliderData.Length; i++)
			this.cameraColliderData[i].GetCameraColliders();
	}
	
	public virtual void SetCollidersActive(bool active)
	{
		int i;
		for(i = 0; i < this.cameraColliderData.Length; i++)
			this.cameraColliderData[i].SetCollidersActive(active);
	}
	
	/// <summary>
	/// True as soon as any collider set claims the collider; false when there are no sets.
	/// </summary>
	public virtual bool IsCameraCollider(UnityEngine.Collider collider)
	{
		int i;
		for(i = 0; i < this.cameraColliderData.Length; i++)
			if(this.cameraColliderData[i].IsCameraCollider(collider))
				return true;
		return false;
	}
	
	/// <summary>
	/// Stores the layer for GetColliderDistance's linecast mask and passes it on to every collider
	/// set.
	/// </summary>
	public virtual void UseColliderFreeLayer(int _colliderFreeLayer)
	{
		this.colliderFreeLayer = _colliderFreeLayer;
		
		int i;
		for(i = 0; i < this.cameraColliderData.Length; i++)
			this.cameraColliderData[i].UseColliderFreeLayer(_colliderFreeLayer);
	}
	
	/// <summary>
	/// Picks the lowest layer from 8 to 31 that holds no non-camera collider. If non-camera
	/// colliders sit on layers 8 and 9, layer 10 is used. If every layer is taken,
	/// colliderFreeLayer keeps its earlier value. Colliders come from a scene-wide search made at
	/// call time.
	/// </summary>
	public virtual void GetColliderFreeLayer()
	{
		this.allColliders = (UnityEngine.Collider[])UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Collider));
		int j;
		for(j = 8; j < 32; j++)
		{
			bool layerOccupied = false;
			if(j != 2)
			{
				int i;
				for(i = 0; i < this.allColliders.Length; i++)
				{
					// The cost grows as layers × colliders × collider sets, since IsCameraCollider
					// scans every set for each collider.
					if(!this.IsCameraCollider(this.allColliders[i]) && this.allColliders[i].gameObject.layer == j)
					{
						layerOccupied = true;
						break;
					}
				}
				if(!layerOccupied)
				{
					this.UseColliderFreeLayer(j);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// For each camera of each field, the first group that contains it has all its cameras appended
	/// without duplicates. The loop reads the array length again after each append, so added
	/// cameras are checked too, and groups chain. If G1 = {A, X} and G2 = {X, Y}, a field with A
	/// ends up with A, X and Y.
	/// </summary>
	public virtual void UpdateFieldCameraGroups()
	{
		int i;
		for(i = 0; i < this.fieldCameraData.Length; i++)
		{
			int j;
			for(j = 0; j < this.fieldCameraData[i].cameras.Length; j++)
			{
				int k;
				for(k = 0; k < this.fieldCameraGroupData.Length; k++)
				{
					if(this.IsCameraInArray(this.fieldCameraData[i].cameras[j], this.fieldCameraGroupData[k].cameras))
					{
						int l;
						for(l = 0; l < this.fieldCameraGroupData[k].cameras.Length; l++)
						{
							this.fieldCameraData[i].cameras = this.AddCamera(this.fieldCameraGroupData[k].cameras[l], this.fieldCameraData[i].cameras);
						}
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Despite the name, this searches fieldCameraData entries, which already hold group members
	/// after Awake. It is true when one entry lists cameras with both names, and true for equal
	/// names as soon as one camera with that name is found.
	/// </summary>
	public virtual bool CamerasInSameGroup(string fromCameraName, string toCameraName)
	{
		int i;
		for(i = 0; i < this.fieldCameraData.Length; i++)
		{
			bool fromExist = false;
			bool toExist = false;
			int j;
			for(j = 0; j < this.fieldCameraData[i].cameras.Length; j++)
			{
				if(this.fieldCameraData[i].cameras[j].name == fromCameraName)
					fromExist = true;
				if(this.fieldCameraData[i].cameras[j].name == toCameraName)
					toExist = true;
				
				if(fromExist && toExist)
					return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns a new array with the camera appended, or the same array if the camera is already
	/// there, so callers must assign the result.
	/// </summary>
	public virtual kCameraControl[] AddCamera(kCameraControl cameraControl, kCameraControl[] array)
	{
		if(!this.IsCameraInArray(cameraControl, array))
			array = global::System.Linq.Enumerable.Concat<kCameraControl>(array, global::System.Linq.Enumerable.Repeat<kCameraControl>(cameraControl, 1)).ToArray();
		return array;
	}
	
	/// <summary>
	/// Only renderers present when this runs are counted; a layer that gains its first renderer
	/// later is ignored by CullingMasksIdentical.
	/// </summary>
	public virtual void GetRendererLayers()
	{
		this.rendererLayers = new int[ 0 ];
		this.allRenderers = (UnityEngine.Renderer[])UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Renderer));
		int i;
		for(i = 0; i < this.allRenderers.Length; i++)
		{
			if(!this.IsIntInArray(this.allRenderers[i].gameObject.layer, this.rendererLayers))
				this.rendererLayers = global::System.Linq.Enumerable.Concat<int>(this.rendererLayers, global::System.Linq.Enumerable.Repeat<int>(this.allRenderers[i].gameObject.layer, 1)).ToArray();
		}
	}
	
	/// <summary>
	/// Two masks count as identical when they differ only on layers that have no renderer. For
	/// example, masks 0b100 and 0 differ at layer 2, but the result is true if no renderer sits on
	/// layer 2.
	/// </summary>
	public virtual bool CullingMasksIdentical(int mask1, int mask2)
	{
		int i = 0;
		for(i = 0; i < 32; i++)
		{
			if((this.IsLayerOnCullingMask(i, mask1) != this.IsLayerOnCullingMask(i, mask2)) && this.IsIntInArray(i, this.rendererLayers))
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Returns the masked bit itself, either 0 or 1 &lt;&lt; layer; for layer 3 and mask 0b1000
	/// that is 8. CullingMasksIdentical only compares these values for equality.
	/// </summary>
	public virtual int IsLayerOnCullingMask(int layer, int cullingMask)
	{
		return cullingMask & (1 << layer);
	}
	
	/// <summary>
	/// The linecast only hits colliders on colliderFreeLayer. It returns the distance from the from
	/// camera to the first hit, or 0 when nothing is in the way, and GetSpaceToFly reads 0 as a
	/// clear path.
	/// </summary>
	public virtual float GetColliderDistance(kCameraControl fromCamera, kCameraControl toCamera)
	{
		float distance = 0f;
		UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
		UnityEngine.Vector3 fromPosition = fromCamera.transform.position;
		UnityEngine.Vector3 toPosition = toCamera.transform.position;
		if(UnityEngine.Physics.Linecast(fromPosition, toPosition, out hit, 1 << this.colliderFreeLayer))
			distance = hit.distance;
		return distance;
	}
	
	/// <summary>
	/// Fields without a virtual camera are skipped; for the others,
	/// k.cameraManager.DestroyTargetTexture is called and the camera is disabled.
	/// </summary>
	public virtual void DisableVirtualCameras()
	{
		int i;
		for(i = 0; i < this.fieldCameraData.Length; i++)
		{
			kCameraControl camera = this.fieldCameraData[i].GetVirtualCamera();
			if(camera)
			{
				k.cameraManager.DestroyTargetTexture(camera);
				camera.SetEnabled(false);
			}
		}
	}
	
	public virtual void UpdateDebugLines()
	{
	}
	
	public virtual void ResetDebugLines()
	{
	}
	
	public virtual void AddDebugLine(UnityEngine.Vector3 from, UnityEngine.Vector3 to, UnityEngine.Color color)
	{
	}
	
	/// <summary>
	/// These overloads all end in the five-argument version. This one fills in the current camera
	/// and then that camera's own flying settings.
	/// </summary>
	public virtual void SwitchCamera(string toCameraName)
	{
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		this.SwitchCamera(currentCamera.name, toCameraName);
	}
	
	public virtual void SwitchCamera(string fromCameraName, string toCameraName)
	{
		kCameraControl fromCamera = k.cameraManager.GetCamera(fromCameraName);
		this.SwitchCamera(fromCamera.name, toCameraName, fromCamera.flyingInterpolation, fromCamera.flyingReversed, fromCamera.flyingSpeed);
	}
	
	/// <summary>
	/// Uses the current camera's flying speed with the given interpolation and reversed flag.
	/// </summary>
	public virtual void SwitchCamera(string toCameraName, FlyingInterpolation interpolation, bool reversed)
	{
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		this.SwitchCamera(currentCamera.name, toCameraName, interpolation, reversed, currentCamera.flyingSpeed);
	}
	
	public virtual void SwitchCamera(string toCameraName, FlyingInterpolation interpolation, bool reversed, float flyingSpeed)
	{
		kCameraControl currentCamera = k.cameraManager.GetCurrentCamera();
		this.SwitchCamera(currentCamera.name, toCameraName, interpolation, reversed, flyingSpeed);
	}
	
	/// <summary>
	/// A field index pair of (-1,-1) from GetFieldMatch means the cameras share a group or no field
	/// pair matches. The interpolation and reversed arguments only reach Match; the fading branches
	/// use other interpolation values.
	/// </summary>
	public virtual void SwitchCamera(string fromCameraName, string toCameraName, FlyingInterpolation interpolation, bool reversed, float flyingSpeed)
	{
		UnityEngine.Vector2 fieldMatch = this.GetFieldMatch(fromCameraName, toCameraName);
		this.fromFieldIndex = (int)fieldMatch.x;
		this.toFieldIndex = (int)fieldMatch.y;
		this.fromCamera = k.cameraManager.GetCamera(fromCameraName);
		this.toCamera = k.cameraManager.GetCamera(toCameraName);
		
		// Fading is used only when the two culling masks differ on a layer that has renderers;
		// otherwise the switch is handed to k.cameraManager.Match.
		if(!this.CullingMasksIdentical(this.fromCamera.GetComponent<UnityEngine.Camera>().cullingMask, this.toCamera.GetComponent<UnityEngine.Camera>().cullingMask))
		{
			TransitionFadeSettings fadeParams = null;
			UnityEngine.AnimationCurve smoothCurve = this.GetSmoothCurve(this.fromCamera, this.toCamera);
			if(this.FieldMatch(this.fromFieldIndex, this.toFieldIndex))
			{
				// use different positioned cameras
				this.fieldCameraData[this.fromFieldIndex].SetVirtualCameraPosfix(this.VIRTUAL_CAMERA_NAME, this.VIRTUAL_CAMERA_TARGET_NAME, this.toCamera.name);
				this.fieldCameraData[this.toFieldIndex].SetVirtualCameraPosfix(this.VIRTUAL_CAMERA_NAME, this.VIRTUAL_CAMERA_TARGET_NAME, this.fromCamera.name);
				
				this.fromTransform = this.fieldCameraData[this.fromFieldIndex].fieldTransform;
				this.toTransform = this.fieldCameraData[this.toFieldIndex].fieldTransform;
				this.fromVirtualCamera = this.fieldCameraData[this.fromFieldIndex].GetVirtualCamera();
				this.toVirtualCamera = this.fieldCameraData[this.toFieldIndex].GetVirtualCamera();
				
				// reset values in virtual cameras
				this.AlignCameraRenderSettings(this.toCamera, this.toVirtualCamera);
				this.AlignCameraRenderSettings(this.fromCamera, this.fromVirtualCamera);
				this.AlignCameraSettings(this.fromCamera, this.toVirtualCamera);
				this.AlignCameraSettings(this.toCamera, this.fromVirtualCamera);
				
				// re-align with to camera into reset transform - otherwise will be double change and may wait for last values
				this.toCamera.ResetCamera();
				
				// align virtual camera and transform with to camera
				this.AlignCamera(this.toTransform, this.fromTransform, this.toCamera, this.fromVirtualCamera);
				this.AlignCamera(this.fromTransform, this.toTransform, this.fromCamera, this.toVirtualCamera);
				
				// update settings
				this.fromVirtualCamera.UpdateCameraOriginals();
				this.fromVirtualCamera.UpdateTargetOriginals();
				this.toVirtualCamera.UpdateCameraOriginals();
				this.toVirtualCamera.UpdateTargetOriginals();
				
				// The matched path always uses linear interpolation and the from camera's flying
				// method, whatever interpolation was passed in.
				FlyingInterpolation inter = FlyingInterpolation.Linear;
				FlyingMethod method2 = this.fromCamera.flyingMethod;
				
				// Obstacles are measured on the two short legs: fromCamera to fromVirtualCamera,
				// and toVirtualCamera to toCamera.
				fadeParams = this.GetFadeParameters(this.fromCamera, this.fromVirtualCamera, this.toCamera, this.toVirtualCamera);
				
				// create flying struct
				this.fromFlyingStruct = k.cameraManager.CreateFlyingStruct(this.fromCamera, this.fromVirtualCamera, flyingSpeed, inter, method2, false);
				this.toFlyingStruct = k.cameraManager.CreateFlyingStruct(this.toVirtualCamera, this.toCamera, flyingSpeed, inter, method2, false);
				this.flyingStruct = k.cameraManager.CreateFlyingStruct(this.fromCamera, this.toCamera, flyingSpeed, inter, method2, false);
				
				// create fading struct
				this.fadingStruct = k.cameraManager.CreateFadingStruct(this.fromCamera, this.toVirtualCamera, FadingMethod.CameraView, flyingSpeed, null);
				
				// flying structs into bundle
				FlyingStruct[] flyingStructBundle = new FlyingStruct[0];
				flyingStructBundle = global::System.Linq.Enumerable.Concat<FlyingStruct>(flyingStructBundle, global::System.Linq.Enumerable.Repeat<FlyingStruct>(this.fromFlyingStruct, 1)).ToArray();
				flyingStructBundle = global::System.Linq.Enumerable.Concat<FlyingStruct>(flyingStructBundle, global::System.Linq.Enumerable.Repeat<FlyingStruct>(this.toFlyingStruct, 1)).ToArray();
				
				// create transition struct
				this.currentTransition = k.cameraManager.CreateTransitionStruct(this.fromCamera, this.toCamera, TransitionType.TransformedFadingMatch, this.fadingStruct, this.flyingStruct, flyingStructBundle, fadeParams, smoothCurve);
			}
			else
			{
				// The two-camera overload passes (from, to, to, from), so both space checks
				// measure the same pair of cameras, once in each direction.
				fadeParams = this.GetFadeParameters(this.fromCamera, this.toCamera);
				
				// create fading struct
				this.fadingStruct = k.cameraManager.CreateFadingStruct(this.fromCamera, this.toCamera, FadingMethod.CameraView, this.fromCamera.fadingSpeed, null);
				this.flyingStruct = k.cameraManager.CreateFlyingStruct(this.fromCamera, this.toCamera, flyingSpeed, this.fromCamera.flyingInterpolation, this.fromCamera.flyingMethod, true);

				// create transition struct
				k.cameraManager.CreateTransitionStruct(this.fromCamera, this.toCamera, TransitionType.FadingMatch, this.fadingStruct, this.flyingStruct, null, fadeParams, smoothCurve);
			}
		}
		else
		{
			k.cameraManager.Match(toCameraName, flyingSpeed, interpolation, reversed);
		}
	}
	
	/// <summary>
	/// Returns the first entry for the camera, or null if there is none. A null argument matches an
	/// entry whose camera is unset, since Unity's == treats them as equal.
	/// </summary>
	public virtual CameraMovementManagerParallelAnimationStruct GetParallelAnimationData(kCameraControl camera)
	{
		int i;
		for(i = 0; i < this.parallelAnimationData.Length; i++)
		{
			if(this.parallelAnimationData[i].camera == camera)
				return this.parallelAnimationData[i];
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first entry that contains both transforms, or null if no entry has both.
	/// </summary>
	public virtual CameraMovementManagerFieldMatchStruct GetFieldMatchData(UnityEngine.Transform fromTransform, UnityEngine.Transform toTransform)
	{
		int i;
		for(i = 0; i < this.fieldMatchData.Length; i++)
		{
			bool fromExist = false;
			bool toExist = false;
			int j;
			for(j = 0; j < this.fieldMatchData[i].matchingFieldTransforms.Length; j++)
			{
				if(this.fieldMatchData[i].matchingFieldTransforms[j] == fromTransform)
					fromExist = true;
				if(this.fieldMatchData[i].matchingFieldTransforms[j] == toTransform)
					toExist = true;
			}
			if(fromExist && toExist)
				return this.fieldMatchData[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// Runs only when the current field pair is in a match entry with updateAlignment set and the
	/// transition has not ended. Re-aligning each frame lets the virtual cameras follow fields or
	/// cameras that move during the switch.
	/// </summary>
	public virtual void UpdateCurrentTransition()
	{
		CameraMovementManagerFieldMatchStruct matchData = this.GetFieldMatchData(this.fromTransform, this.toTransform);
		if(matchData != null && matchData.updateAlignment && this.currentTransition != null && !this.currentTransition.transitionEnded)
		{
			if(this.fromCamera && this.toCamera)
			{
				this.AlignCamera(this.toTransform, this.fromTransform, this.toCamera, this.fromVirtualCamera);
				this.AlignCamera(this.fromTransform, this.toTransform, this.fromCamera, this.toVirtualCamera);
				
				int i;
				for(i = 0; i < this.currentTransition.flyingStructBundle.Length; i++)
				{
					// Each bundled flight gets fresh world endpoints for the ends that are not its
					// interpolatedCamera, so the moving end is left to the flight itself.
					if(this.currentTransition.flyingStructBundle[i].fromCamera != this.currentTransition.flyingStructBundle[i].interpolatedCamera)
					{
						this.currentTransition.flyingStructBundle[i].fromCameraPosition = this.currentTransition.flyingStructBundle[i].fromCamera.transform.position;
						this.currentTransition.flyingStructBundle[i].fromCameraRotation = this.currentTransition.flyingStructBundle[i].fromCamera.transform.rotation;
						if(this.currentTransition.flyingStructBundle[i].fromCamera.target)
							this.currentTransition.flyingStructBundle[i].fromTargetPosition = this.currentTransition.flyingStructBundle[i].fromCamera.target.position;
					}
					if(this.currentTransition.flyingStructBundle[i].toCamera != this.currentTransition.flyingStructBundle[i].interpolatedCamera)
					{
						this.currentTransition.flyingStructBundle[i].toCameraPosition = this.currentTransition.flyingStructBundle[i].toCamera.transform.position;
						this.currentTransition.flyingStructBundle[i].toCameraRotation = this.currentTransition.flyingStructBundle[i].toCamera.transform.rotation;
						if(this.currentTransition.flyingStructBundle[i].toCamera.target)
							this.currentTransition.flyingStructBundle[i].toTargetPosition = this.currentTransition.flyingStructBundle[i].toCamera.target.position;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// During a transition between two cameras that both have entries, each to-camera animation is
	/// held at a time blended from the from-camera time. With no transition pair, the current
	/// camera's animations are held at their stored times.
	/// </summary>
	public virtual void UpdateParallelAnimation()
	{
		UnityEngine.Animation anim = null;
		CameraMovementManagerParallelAnimationStruct fromData = this.GetParallelAnimationData(this.fromCamera);
		CameraMovementManagerParallelAnimationStruct toData = this.GetParallelAnimationData(this.toCamera);
		if(fromData != null && toData != null)
		{
			// This overwrites the field that SwitchCamera set, so UpdateCurrentTransition follows
			// the manager's transition from the next frame on.
			this.currentTransition = k.cameraManager.GetCurrentTransition();
			if(this.currentTransition != null && !this.currentTransition.transitionEnded)
			{
				// handle to anim
				int t;
				for(t = 0; t < toData.animationData.Length; t++)
				{
					bool handled = false;
					
					// to interpolate from get correct from timing
					int f;
					for(f = 0; f < fromData.animationData.Length; f++)
					{
						// A partner entry needs the same Animation and clip but a different time.
						// Entries with equal times fall through to the direct set below, which
						// gives the same result.
						if(fromData.animationData[f].anim == toData.animationData[t].anim
							&& fromData.animationData[f].clip == toData.animationData[t].clip
							&& fromData.animationData[f].time != toData.animationData[t].time)
						{
							handled = true;
							anim = fromData.animationData[f].anim;
							if(fromData.animationData[f].clip && anim.clip != fromData.animationData[f].clip)
								anim.clip = fromData.animationData[f].clip;
							anim.Play();
							// Speed 0 freezes the state so that only the time written here decides
							// the pose.
							anim[anim.clip.name].speed = 0f;
							float value;
							
							// For Switch transitions with SolidColor or Texture fading, the time
							// jumps at smoothTime 0.5 rather than blending. Otherwise, from 0, to
							// 2 and smoothTime 0.25 give 0.5.
							if(this.currentTransition.transitionType == TransitionType.Switch)
							{
								if(this.currentTransition.fadingStruct.method == FadingMethod.SolidColor || this.currentTransition.fadingStruct.method == FadingMethod.Texture)
									value = (this.currentTransition.smoothTime >= 0.5f ? 1f : 0f);
								else
									value = this.currentTransition.smoothTime;
							}
							else
								value = this.currentTransition.smoothTime;
							
							anim[anim.clip.name].time = UnityEngine.Mathf.Lerp(fromData.animationData[f].time, toData.animationData[t].time, value);
						}
					}
					
					// Animations with no blending partner jump straight to the to-camera time.
					if(!handled)
					{
						anim = toData.animationData[t].anim;
						if(toData.animationData[t].clip && anim.clip != toData.animationData[t].clip)
							anim.clip = toData.animationData[t].clip;
						anim.Play();
						anim[anim.clip.name].speed = 0f;
						anim[anim.clip.name].time = toData.animationData[t].time;
					}
				}
			}
		}
		else
		{
			CameraMovementManagerParallelAnimationStruct camData = this.GetParallelAnimationData(k.cameraManager.GetCurrentCamera());
			if(camData != null)
			{
				int a;
				for(a = 0; a < camData.animationData.Length; a++)
				{
					anim = camData.animationData[a].anim;
					// Here the clip is only played if the Animation already holds the entry's
					// clip; the transition branch assigns the clip instead.
					if(camData.animationData[a].clip && anim.clip == camData.animationData[a].clip)
					{
						anim.Play();
						anim[anim.clip.name].speed = 0f;
						anim[anim.clip.name].time = camData.animationData[a].time;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Uses Unity's == for each element; an empty array gives false.
	/// </summary>
	public virtual bool IsCameraInArray(UnityEngine.Camera camera, UnityEngine.Camera[] array)
	{
		int i;
		for(i = 0; i < array.Length; i++)
			if(camera == array[i])
				return true;
		return false;
	}
	
	public virtual bool IsCameraInArray(kCameraControl camera, kCameraControl[] array)
	{
		int i;
		for(i = 0; i < array.Length; i++)
			if(camera == array[i])
				return true;
		return false;
	}
	
	/// <summary>
	/// Only the collider sets of fromCamera are switched on for the linecast, and afterwards every
	/// set is switched off. The result is the share of the straight path before the first hit:
	/// cameras 10 apart with a hit at 4 give 0.4, and a clear path gives 0.
	/// </summary>
	public virtual float GetSpaceToFly(kCameraControl fromCamera, kCameraControl toCamera)
	{
		int i;
		float space = 0;
		for(i = 0; i < this.cameraColliderData.Length; i++)
		{
			this.cameraColliderData[i].SetCollidersActive(this.IsCameraInArray(fromCamera, this.cameraColliderData[i].cameras));
		}
		float distance = this.GetColliderDistance(fromCamera, toCamera);
		float directDistance = UnityEngine.Vector3.Distance(fromCamera.transform.position, toCamera.transform.position);
		for(i = 0; i < this.cameraColliderData.Length; i++)
		{
			this.cameraColliderData[i].SetCollidersActive(false);
		}
		if(distance > 0f)
			space = distance/directDistance;
		return space;
	}
	
	/// <summary>
	/// A forward pair returns the stored settings object itself, so changes the caller makes reach
	/// the configuration. A reversed pair gets a new object with a mirrored position (0.3 becomes
	/// 0.7) and the same length. With no entry, the result is null.
	/// </summary>
	public virtual TransitionFadeSettings GetFadeTiming(kCameraControl fromCamera, kCameraControl toCamera)
	{
		int i;
		for(i = 0; i < this.fadeTimingData.Length; i++)
		{
			if(this.IsCameraInArray(fromCamera, this.fadeTimingData[i].fromCameras) && this.IsCameraInArray(toCamera, this.fadeTimingData[i].toCameras))
				return this.fadeTimingData[i].fadeSettings;
		}
		for(i = 0; i < this.fadeTimingData.Length; i++)
		{
			if(this.IsCameraInArray(fromCamera, this.fadeTimingData[i].toCameras) && this.IsCameraInArray(toCamera, this.fadeTimingData[i].fromCameras))
			{
				TransitionFadeSettings setting = new TransitionFadeSettings();
				setting.fadeLength = this.fadeTimingData[i].fadeSettings.fadeLength;
				setting.fadePosition = 1 - this.fadeTimingData[i].fadeSettings.fadePosition;
				return setting;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// A forward pair returns the stored curve. A reversed pair gets a new curve with each key (t,
	/// v) turned into (1−t, 1−v), for example (0.2, 0.1) into (0.8, 0.9), with the tangents copied
	/// unchanged. With no entry, the result is null.
	/// </summary>
	public virtual UnityEngine.AnimationCurve GetSmoothCurve(kCameraControl fromCamera, kCameraControl toCamera)
	{
		int i;
		for(i = 0; i < this.smoothTimeData.Length; i++)
		{
			if(this.IsCameraInArray(fromCamera, this.smoothTimeData[i].fromCameras) && this.IsCameraInArray(toCamera, this.smoothTimeData[i].toCameras))
				return this.smoothTimeData[i].smoothCurve;
		}
		for(i = 0; i < this.smoothTimeData.Length; i++)
		{
			if(this.IsCameraInArray(fromCamera, this.smoothTimeData[i].toCameras) && this.IsCameraInArray(toCamera, this.smoothTimeData[i].fromCameras))
			{
				UnityEngine.AnimationCurve smoothCurve = new UnityEngine.AnimationCurve();
				int j;
				for(j = 0; j < this.smoothTimeData[i].smoothCurve.keys.Length; j++)
				{
					// Keys are added one at a time by assigning a lengthened copy of the keys
					// array back to the curve.
					smoothCurve.keys = global::System.Linq.Enumerable.Concat<UnityEngine.Keyframe>(smoothCurve.keys, global::System.Linq.Enumerable.Repeat<UnityEngine.Keyframe>(new UnityEngine.Keyframe(1 - this.smoothTimeData[i].smoothCurve.keys[j].time, 1 - this.smoothTimeData[i].smoothCurve.keys[j].value, this.smoothTimeData[i].smoothCurve.keys[j].inTangent, this.smoothTimeData[i].smoothCurve.keys[j].outTangent), 1)).ToArray();
				}
				return smoothCurve;
			}
		}
		
		return null;
	}
	
	public virtual TransitionFadeSettings GetFadeParameters(kCameraControl fromCamera, kCameraControl toCamera)
	{
		return this.GetFadeParameters(fromCamera, toCamera, toCamera, fromCamera);
	}
	
	/// <summary>
	/// Explicit fade timing always wins. Otherwise the fade is placed from the obstacle fractions,
	/// and the length is always 1.
	/// </summary>
	public virtual TransitionFadeSettings GetFadeParameters(kCameraControl fromCamera, kCameraControl fromVirtualCamera, kCameraControl toCamera, kCameraControl toVirtualCamera)
	{
		TransitionFadeSettings fadeTiming = this.GetFadeTiming(fromCamera, toCamera);
		if(fadeTiming != null)
			return fadeTiming;
		
		this.ResetDebugLines();
		
		this.fadeSettings.fadePosition = 0.5f;
		this.fadeSettings.fadeLength = 1f;
		
		// check if align is possible
		float fromSpace = this.GetSpaceToFly(fromCamera, fromVirtualCamera);
		float toSpace = this.GetSpaceToFly(toCamera, toVirtualCamera);
		
		if(fromSpace == 0f && toSpace == 0f)
		{
			this.fadeSettings.fadePosition = 0.5f;
			this.fadeSettings.fadeLength = 1f;
		}
		else if(fromSpace > 0f && toSpace > 0f)
		{
			// With from 0.2 and to 0.4, the position is (0.2 + 0.6) / 2 = 0.4, halfway between the
			// first obstacle on the out leg and the last clear point on the in leg.
			this.fadeSettings.fadePosition = (fromSpace + (1f - toSpace))/2;
			if(fromSpace + toSpace <= 1f)
			{
				this.fadeSettings.fadePosition = (fromSpace + (1f - toSpace))/2;
				this.fadeSettings.fadeLength = 1f;
			}
			else
			{
				this.fadeSettings.fadePosition = (fromSpace + (1f - toSpace)) * 0.5f;
				this.fadeSettings.fadeLength = 1f;
			}
		}
		else if(fromSpace > 0f && toSpace == 0f)
		{
			// Only the out leg is blocked: from 0.6 gives a position of 0.3.
			this.fadeSettings.fadePosition = fromSpace * 0.5f;
			this.fadeSettings.fadeLength = 1f;
		}
		else if(fromSpace == 0f && toSpace > 0f)
		{
			// Only the in leg is blocked: this equals 1 − toSpace/2, so to 0.4 gives 0.8.
			this.fadeSettings.fadePosition = (1f - toSpace) + toSpace * 0.5f;
			this.fadeSettings.fadeLength = 1f;
		}
		else
		{
			this.fadeSettings.fadePosition = 0.5f;
			this.fadeSettings.fadeLength = 1f;
		}
		
		// debug parameters
		
		float towardsDistance = UnityEngine.Vector3.Distance(fromCamera.transform.position, fromVirtualCamera.transform.position);
		// Each leg's lines are shifted up or down by 1% of the out leg's length so that the two
		// legs do not overlap.
		UnityEngine.Vector3 cameraAdjustPosition = UnityEngine.Vector3.up * towardsDistance * 0.01f;
		
		UnityEngine.Vector3 currentPosition = new UnityEngine.Vector3(0, 0, 0);
		UnityEngine.Vector3 targetPosition = new UnityEngine.Vector3(0, 0, 0);
		UnityEngine.Vector3 centerPosition;
		
		currentPosition = fromCamera.transform.position + cameraAdjustPosition;
		targetPosition = fromVirtualCamera.transform.position + cameraAdjustPosition;
		centerPosition = UnityEngine.Vector3.Lerp(currentPosition, targetPosition, fromSpace);
		if(fromSpace > 0f)
		{
			this.AddDebugLine(currentPosition, centerPosition, UnityEngine.Color.green);
			this.AddDebugLine(centerPosition, targetPosition, UnityEngine.Color.red);
			
			UnityEngine.Vector3 ss;
			UnityEngine.Vector3 tt;
			ss = UnityEngine.Vector3.Lerp(currentPosition, targetPosition, this.fadeSettings.fadePosition - this.fadeSettings.fadeLength * 0.5f);
			tt = UnityEngine.Vector3.Lerp(currentPosition, targetPosition, this.fadeSettings.fadePosition + this.fadeSettings.fadeLength * 0.5f);
			this.AddDebugLine(ss, tt + cameraAdjustPosition, UnityEngine.Color.white);
			this.AddDebugLine(tt, tt + cameraAdjustPosition, UnityEngine.Color.white);
		}
		else
		{
			this.AddDebugLine(currentPosition, targetPosition, new UnityEngine.Color(1f, 1f, 1f, 0.33f));
			this.AddDebugLine(currentPosition, targetPosition + cameraAdjustPosition, new UnityEngine.Color(1f, 1f, 1f, 0.33f));
		}
		
		currentPosition = toVirtualCamera.transform.position - cameraAdjustPosition;
		targetPosition = toCamera.transform.position - cameraAdjustPosition;
		centerPosition = UnityEngine.Vector3.Lerp(currentPosition, targetPosition, 1f - toSpace);
		if(toSpace > 0f)
		{
			this.AddDebugLine(currentPosition, centerPosition, UnityEngine.Color.green);
			this.AddDebugLine(centerPosition, targetPosition, UnityEngine.Color.red);
			
			UnityEngine.Vector3 ss;
			UnityEngine.Vector3 tt;
			ss = UnityEngine.Vector3.Lerp(currentPosition, targetPosition, this.fadeSettings.fadePosition - this.fadeSettings.fadeLength * 0.5f);
			tt = UnityEngine.Vector3.Lerp(currentPosition, targetPosition, this.fadeSettings.fadePosition + this.fadeSettings.fadeLength * 0.5f);
			this.AddDebugLine(ss, tt - cameraAdjustPosition, UnityEngine.Color.white);
			this.AddDebugLine(tt, tt - cameraAdjustPosition, UnityEngine.Color.white);
		}
		else
		{
			this.AddDebugLine(currentPosition, targetPosition, new UnityEngine.Color(1f, 1f, 1f, 0.33f));
			this.AddDebugLine(currentPosition, targetPosition - cameraAdjustPosition, new UnityEngine.Color(1f, 1f, 1f, 0.33f));
		}
		
		return this.fadeSettings;
	}
	
	/// <summary>
	/// Returns the index of each field that lists a camera with this name; each field appears at
	/// most once, and null slots are skipped.
	/// </summary>
	public virtual int[] GetFieldIndexes(string cameraName)
	{
		int[] indexes = new int[0];
		int i;
		
		for(i = 0; i < this.fieldCameraData.Length; i++)
		{
			int j;
			for(j = 0; j < this.fieldCameraData[i].cameras.Length; j++)
			{
				if(this.fieldCameraData[i].cameras[j] && cameraName == this.fieldCameraData[i].cameras[j].name)
				{
					indexes = global::System.Linq.Enumerable.Concat<int>(indexes, global::System.Linq.Enumerable.Repeat<int>(i, 1)).ToArray();
					break;
				}
			}
		}
		
		return indexes;
	}
	
	/// <summary>
	/// Needs two valid, different field indexes whose field transforms both appear in one match
	/// entry. Indexes 0 and 0, or -1 with anything, give false.
	/// </summary>
	public virtual bool FieldMatch(int fromFieldIndex, int toFieldIndex)
	{
		if(fromFieldIndex > -1 && toFieldIndex > -1 && fromFieldIndex != toFieldIndex)
		{
			int i;
			UnityEngine.Transform fromFieldTransform = this.fieldCameraData[fromFieldIndex].fieldTransform;
			UnityEngine.Transform toFieldTransform = this.fieldCameraData[toFieldIndex].fieldTransform;
			for(i = 0; i < this.fieldMatchData.Length; i++)
			{
				if(this.IsTransformInArray(fromFieldTransform, this.fieldMatchData[i].matchingFieldTransforms) && this.IsTransformInArray(toFieldTransform, this.fieldMatchData[i].matchingFieldTransforms))
					return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The group check comes first, so grouped cameras never use virtual cameras. After that, the
	/// first matching pair is returned, scanning from-fields in the outer loop and to-fields in the
	/// inner loop.
	/// </summary>
	public virtual UnityEngine.Vector2 GetFieldMatch(string fromCameraName, string toCameraName)
	{
		int i;
		int j;
		
		// if the match is in a group, ignore everything
		if(this.CamerasInSameGroup(fromCameraName, toCameraName))
			return new UnityEngine.Vector2(-1f, -1f);
		
		int[] fromFieldIndex = this.GetFieldIndexes(fromCameraName);
		int[] toFieldIndex = this.GetFieldIndexes(toCameraName);
		
		for(i = 0; i < fromFieldIndex.Length; i++)
		{
			for(j = 0; j < toFieldIndex.Length; j++)
			{
				if(this.FieldMatch(fromFieldIndex[i], toFieldIndex[j]))
					return new UnityEngine.Vector2((float)fromFieldIndex[i], (float)toFieldIndex[j]);
			}
		}
		
		return new UnityEngine.Vector2(-1f, -1f);
	}
	
	public virtual bool IsTransformInArray(UnityEngine.Transform t, UnityEngine.Transform[] array)
	{
		int i;
		for(i = 0; i < array.Length; i++)
			if(array[i] == t)
				return true;
		return false;
	}
	
	public virtual bool IsIntInArray(int num, int[] array)
	{
		int i;
		for(i = 0; i < array.Length; i++)
			if(array[i] == num)
				return true;
		return false;
	}
	
	/// <summary>
	/// Copies the pose first, then the lens and fog settings from the reference camera.
	/// </summary>
	public virtual void AlignCamera(UnityEngine.Transform referenceTransform, UnityEngine.Transform alignTransform, kCameraControl referenceCamera, kCameraControl alignCamera)
	{
		this.AlignCamera(referenceTransform, alignTransform, referenceCamera.transform, referenceCamera.target, alignCamera.transform, alignCamera.target);
		this.AlignCameraSettings(referenceCamera, alignCamera);
	}
	
	/// <summary>
	/// Moves the align camera to the pose that the reference camera has relative to
	/// referenceTransform, measured relative to alignTransform instead. A camera 2 m in front of
	/// field A ends up 2 m in front of field B, turned with B. Setting Transform.parent keeps the
	/// world pose, so reparenting for a moment reads or writes the local pose without moving
	/// anything else.
	/// </summary>
	public virtual void AlignCamera(UnityEngine.Transform referenceTransform, UnityEngine.Transform alignTransform, UnityEngine.Transform referenceCameraTransform, UnityEngine.Transform referenceCameraTargetTransform, UnityEngine.Transform alignCameraTransform, UnityEngine.Transform alignCameraTargetTransform)
	{
		UnityEngine.Transform referenceCameraParentTransform;
		UnityEngine.Transform referenceCameraTargetParentTransform;
		UnityEngine.Transform alignCameraParentTransform;
		UnityEngine.Transform alignCameraTargetParentTransform;
		
		UnityEngine.Vector3 cameraPos;
		UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(0f, 0f, 0f);
		UnityEngine.Vector3 alignTransformScale;
		
		UnityEngine.Quaternion cameraRot;
		
		// get referenceCamera specific values
		referenceCameraParentTransform = referenceCameraTransform.parent;
		referenceCameraTransform.parent = referenceTransform;
		cameraPos = referenceCameraTransform.localPosition;
		cameraRot = referenceCameraTransform.localRotation;
		referenceCameraTransform.parent = referenceCameraParentTransform;
		// Reparenting changes localScale to keep the world scale, so the scale is reset to one
		// after each move.
		referenceCameraTransform.localScale = UnityEngine.Vector3.one;
		
		// get referenceCameraTarget specific values
		if(referenceCameraTargetTransform && alignCameraTargetTransform)
		{
			referenceCameraTargetParentTransform = referenceCameraTargetTransform.parent;
			referenceCameraTargetTransform.parent = referenceTransform;
			targetPos = referenceCameraTargetTransform.localPosition;
			referenceCameraTargetTransform.parent = referenceCameraTargetParentTransform;
			referenceCameraTargetTransform.localScale = UnityEngine.Vector3.one;
		}
		
		// store parent data
		alignCameraParentTransform = alignCameraTransform.parent;
		alignCameraTargetParentTransform = alignCameraTargetTransform.parent;
		alignTransformScale = alignTransform.localScale;
		// alignTransform takes referenceTransform's scale for the moment, so the copied local
		// offsets cover the same world distance. Its own scale is restored at the end.
		alignTransform.localScale = referenceTransform.localScale;		

		// move alignCamera to alignTransform and use camera values
		alignCameraTransform.parent = alignTransform;
		alignCameraTransform.localPosition = cameraPos;
		alignCameraTransform.localRotation = cameraRot;
		
		// move alignCameraTarget to alignTransform and use camera target values
		if(referenceCameraTargetTransform && alignCameraTargetTransform)
		{
			alignCameraTargetTransform.parent = alignTransform;
			alignCameraTargetTransform.localPosition = targetPos;
		}
		
		// reset parent data
		alignCameraTransform.parent = alignCameraParentTransform;
		alignCameraTransform.localScale = UnityEngine.Vector3.one;
		if(referenceCameraTargetTransform && alignCameraTargetTransform)
		{
			alignCameraTargetTransform.parent = alignCameraTargetParentTransform;
			alignCameraTargetTransform.localScale = UnityEngine.Vector3.one;
		}
		alignTransform.localScale = alignTransformScale;
	}
	
	/// <summary>
	/// Copies only the world position and rotation stored in the originals, with no lens settings.
	/// </summary>
	public virtual void AlignCameraPosition(CameraOriginalsStruct referenceOriginals, kCameraControl alignCamera)
	{
		alignCamera.transform.position = referenceOriginals.cameraTransform.position;
		alignCamera.transform.rotation = referenceOriginals.cameraTransform.rotation;
	}
	
	/// <summary>
	/// Copies only the world position and rotation, with no lens settings.
	/// </summary>
	public virtual void AlignCameraPosition(kCameraControl referenceCamera, kCameraControl alignCamera)
	{
		alignCamera.transform.position = referenceCamera.transform.position;
		alignCamera.transform.rotation = referenceCamera.transform.rotation;
	}
	
	/// <summary>
	/// Lens, shadow, anaglyph and fog values only; clear flags, background and culling mask are
	/// copied by AlignCameraRenderSettings.
	/// </summary>
	public virtual void AlignCameraSettings(kCameraControl referenceCamera, kCameraControl alignCamera)
	{
		alignCamera.GetComponent<UnityEngine.Camera>().fieldOfView = referenceCamera.GetComponent<UnityEngine.Camera>().fieldOfView;
                alignCamera.GetComponent<UnityEngine.Camera>().nearClipPlane = referenceCamera.GetComponent<UnityEngine.Camera>().nearClipPlane;
                alignCamera.GetComponent<UnityEngine.Camera>().farClipPlane = referenceCamera.GetComponent<UnityEngine.Camera>().farClipPlane;
                alignCamera.GetComponent<UnityEngine.Camera>().orthographic = referenceCamera.GetComponent<UnityEngine.Camera>().orthographic;
                alignCamera.GetComponent<UnityEngine.Camera>().orthographicSize = referenceCamera.GetComponent<UnityEngine.Camera>().orthographicSize;
		alignCamera.shadowDistance = referenceCamera.shadowDistance;
		alignCamera.anaglyphSettings.eyeDistance = referenceCamera.anaglyphSettings.eyeDistance;
		alignCamera.anaglyphSettings.focalPointDistance = referenceCamera.anaglyphSettings.focalPointDistance;
		alignCamera.fogSettings.fog = referenceCamera.fogSettings.fog;
		alignCamera.fogSettings.fogDensity = referenceCamera.fogSettings.fogDensity;
		alignCamera.fogSettings.fogColor = referenceCamera.fogSettings.fogColor;
		alignCamera.fogSettings.linearFogStart = referenceCamera.fogSettings.linearFogStart;
		alignCamera.fogSettings.linearFogEnd = referenceCamera.fogSettings.linearFogEnd;
	}
	
	public virtual void AlignCameraRenderSettings(kCameraControl referenceCamera, kCameraControl alignCamera)
	{
		alignCamera.GetComponent<UnityEngine.Camera>().clearFlags = referenceCamera.GetComponent<UnityEngine.Camera>().clearFlags;
		alignCamera.GetComponent<UnityEngine.Camera>().backgroundColor = referenceCamera.GetComponent<UnityEngine.Camera>().backgroundColor;
		alignCamera.GetComponent<UnityEngine.Camera>().cullingMask = referenceCamera.GetComponent<UnityEngine.Camera>().cullingMask;
		alignCamera.backgroundTexture = referenceCamera.backgroundTexture;
	}
	
	/// <summary>
	/// Expects from camera, to camera, method, flying struct, fading struct, in that order. Index 2
	/// is cast directly and throws if it has another type, while the others become null when their
	/// type does not match.
	/// </summary>
	public virtual void OnBeforeCameraChange(params object[] @params)
	{
		this.fromCamera = (@params[(0)]) as kCameraControl;
		this.toCamera = (@params[(1)]) as kCameraControl;
		this.method = (CameraChangeMethod)@params[(2)];
		this.flyingStruct = (@params[(3)]) as FlyingStruct;
		this.fadingStruct = (@params[(4)]) as FadingStruct;
	}
	
	/// <summary>
	/// With both cameras cleared, UpdateParallelAnimation looks up no transition pair and holds the
	/// current camera's animations instead.
	/// </summary>
	public virtual void OnCameraChanged(params object[] @params)
	{
		this.fromCamera = null;
		this.toCamera = null;
		this.flyingStruct = null;
		this.fadingStruct = null;
	}
}
