/*
 * Builds per-camera depth masks by casting a spherical grid of rays around each camera or its
 * target, then storing the normalized hit distances as alpha-only textures. In edit mode,
 * inspector booleans act as one-shot buttons that Update polls. Scan runs InitCameraData,
 * CreateScanColliders, CreateDepthImage and DestroyScanColliders in that order, and the order
 * matters because each step reads arrays the previous step filled. Raycasts hit only hidden
 * mesh-collider clones of the scene's renderers, because every other enabled collider is switched
 * off while a capture runs. At play start, entries without textures are dropped and the remaining
 * entries get their pixel buffers rebuilt.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
[ExecuteInEditMode]
public class CameraDepthMaskManager : MonoBehaviour
{
	/// <summary>
	/// When set, meshes judged transparent get no scan collider, and rays that hit a transparent
	/// submesh continue past it.
	/// </summary>
	public bool ignoreTransparent;
	/// <summary>
	/// Makes IsMeshTransparent use the all-materials test instead of the any-material test, so a
	/// mesh with mixed materials keeps its collider and is resolved per submesh when a ray hits it.
	/// </summary>
	public bool preciseTransparencyCheck;
	/// <summary>
	/// Width and height set both the ray grid and the texture size; width spans 360 degrees of yaw
	/// and height spans 180 degrees of pitch.
	/// </summary>
	public int depthImageWidth;
	public int depthImageHeight;
	/// <summary>
	/// These five flags act as edit-mode buttons: Update runs the matching step once and then
	/// clears the flag.
	/// </summary>
	public bool scan;
	public bool initCameraData;
	public bool createScanColliders;
	public bool createDepthImage;
	public bool destroyScanColliders;
	[NonSerialized]
	public static string version = "1.0.3";
	public CameraDepthMaskData[] cameraData;
	[HideInInspector]
	public Collider[] scanColliders;
	[HideInInspector]
	public Collider[] otherColliders;
	[HideInInspector]
	public Renderer[] allRenderers;
	CameraDepthMaskData currentCameraData;
	kCameraManager cameraManager;
	/// <summary>
	/// Name of the child object that parents every collider clone; both creation and destruction
	/// look it up by this name.
	/// </summary>
	string scanColliderName;
	Vector3 lastCameraPosition;
	Vector3 lastCameraTargetPosition;
	float closestColliderDistance;
	float desiredminimumInteraxialScale;
	float cameraPositionDeltaMagnitude;
	object groupRenderSwitcher;
	/// <summary>
	/// The default grid is 512 by 384, and the arrays start empty rather than null, so loops over
	/// them never meet null.
	/// </summary>
	public CameraDepthMaskManager() : base()
	{
		this.depthImageWidth = 512;
		this.depthImageHeight = 384;
		this.cameraData = new CameraDepthMaskData[0];
		this.scanColliders = new Collider[0];
		this.otherColliders = new Collider[0];
		this.allRenderers = new Renderer[0];
		this.scanColliderName = "scanColliders";
		this.cameraPositionDeltaMagnitude = 10f;
	}
	/// <summary>
	/// Reset only has an effect during play, because Awake does nothing outside play mode.
	/// </summary>
	public virtual void Reset()
	{
		this.Awake();
		return;
	}
	public virtual void Awake()
	{
		if (Application.isPlaying)
		{
			// Trimming runs first so that InitPixels only visits entries that hold a texture.
			this.TrimMissingData();
			this.InitPixels(this.depthImageWidth, this.depthImageHeight);
		}
		return;
	}
	public virtual void Start()
	{
		if (!Application.isPlaying)
		{
			// Removes any collider container still parented to this object when the component
			// starts in the editor.
			this.DestroyScanColliders();
		}
		return;
	}
	public virtual void Update()
	{
		if (!Application.isPlaying)
		{
			if (this.initCameraData)
			{
				this.InitCameraData();
				this.initCameraData = false;
			}
			if (this.createScanColliders)
			{
				this.CreateScanColliders();
				this.createScanColliders = false;
			}
			if (this.createDepthImage)
			{
				this.CreateDepthImage();
				this.createDepthImage = false;
			}
			if (this.destroyScanColliders)
			{
				this.DestroyScanColliders();
				this.destroyScanColliders = false;
			}
			if (this.scan)
			{
				this.Scan();
				this.scan = false;
			}
			// Each camera entry also has its own one-shot flag, which re-renders only that
			// camera's image.
			for (int i = 0; i < this.cameraData.Length; i++)
			{
				CameraDepthMaskData data = this.cameraData[i];
				if (data.createDepthImage)
				{
					this.CreateDepthImage(data);
					data.createDepthImage = false;
				}
			}
		}
		return;
	}
	/// <summary>
	/// Keeps only entries that have a depth image or an inside-out image; order is preserved, and
	/// the result is an empty array if no entry qualifies.
	/// </summary>
	public virtual void TrimMissingData()
	{
		int i;
		CameraDepthMaskData[] cmdd = new CameraDepthMaskData[0];
		for (i = 0; i < this.cameraData.Length; i++)
		{
			if (this.cameraData[i].depthImage != null || this.cameraData[i].insideOutDepthImage != null)
			{
				cmdd = (CameraDepthMaskData[])RuntimeServices.AddArrays(typeof(CameraDepthMaskData), cmdd, new CameraDepthMaskData[]
				{
					this.cameraData[i]
				});
			}
		}
		this.cameraData = cmdd;
		return;
	}
	public virtual void InitPixels(int width, int height)
	{
		int i;
		for (i = 0; i < this.cameraData.Length; i++)
		{
			this.cameraData[i].InitPixels(width, height);
		}
		return;
	}
	/// <summary>
	/// Selects the entry whose camera matches and records the camera and target positions. The loop
	/// does not stop early, so with duplicates the last match is kept, and with no match the
	/// previous selection stays.
	/// </summary>
	public virtual void GetCurrentCameraData(kCameraControl camera)
	{
		int i;
		for (i = 0; i < this.cameraData.Length; i++)
		{
			if (this.cameraData[i].camera == camera)
			{
				this.currentCameraData = this.cameraData[i];
				this.lastCameraPosition = this.currentCameraData.camera.transform.position;
				if (this.currentCameraData.camera.target)
				{
					this.lastCameraTargetPosition = this.currentCameraData.camera.target.position;
				}
			}
		}
		return;
	}
	public virtual void Scan()
	{
		this.InitCameraData();
		this.CreateScanColliders();
		this.CreateDepthImage();
		this.DestroyScanColliders();
		return;
	}
	/// <summary>
	/// Rebuilds cameraData from scratch, so earlier textures are dropped. It requires a
	/// kCameraManager in the scene, and it skips cameras that carry kCameraAnimated or
	/// kCameraFirstPerson.
	/// </summary>
	public virtual void InitCameraData()
	{
		int i;
		int j;
		this.cameraManager = (kCameraManager)UnityEngine.Object.FindObjectOfType(typeof(kCameraManager));
		this.allRenderers = (Renderer[])UnityEngine.Object.FindObjectsOfType(typeof(Renderer));
		this.cameraData = new CameraDepthMaskData[0];
		for (i = 0; i < this.cameraManager.cameras.Length; i++)
		{
			bool isAnimatedCamera = false;
			if ((kCameraAnimated)this.cameraManager.cameras[i].gameObject.GetComponent(typeof(kCameraAnimated)) || (kCameraFirstPerson)this.cameraManager.cameras[i].gameObject.GetComponent(typeof(kCameraFirstPerson)))
			{
				isAnimatedCamera = true;
			}
			if (!isAnimatedCamera)
			{
				CameraDepthMaskData cameraDepthMaskData = new CameraDepthMaskData();
				cameraDepthMaskData.name = this.cameraManager.cameras[i].name;
				cameraDepthMaskData.camera = this.cameraManager.cameras[i];
				cameraDepthMaskData.visibleRenderers = new Renderer[0];
				for (j = 0; j < this.allRenderers.Length; j++)
				{
					// A renderer counts as visible when the bit for its layer is set in the
					// camera's culling mask.
					if (this.IsLayerOnCullingMask(this.allRenderers[j].gameObject.layer, cameraDepthMaskData.camera.GetComponent<Camera>().cullingMask) != 0)
					{
						cameraDepthMaskData.visibleRenderers = (Renderer[])RuntimeServices.AddArrays(typeof(Renderer), cameraDepthMaskData.visibleRenderers, new Renderer[]
						{
							this.allRenderers[j]
						});
					}
				}
				this.cameraData = (CameraDepthMaskData[])RuntimeServices.AddArrays(typeof(CameraDepthMaskData), this.cameraData, new CameraDepthMaskData[]
				{
					cameraDepthMaskData
				});
			}
		}
		return;
	}
	public virtual void CreateDepthImage()
	{
		int i;
		for (i = 0; i < this.cameraData.Length; i++)
		{
			this.CreateDepthImage(this.cameraData[i]);
		}
		return;
	}
	/// <summary>
	/// Collects every enabled collider that is not a scan clone; these are the colliders switched
	/// off during capture.
	/// </summary>
	public virtual void GetOtherColliders()
	{
		int i;
		Collider[] colliders = (Collider[])UnityEngine.Object.FindObjectsOfType(typeof(Collider));
		this.otherColliders = new Collider[0];
		for (i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].enabled && !this.IsColliderInArray(colliders[i], this.scanColliders))
			{
				this.otherColliders = (Collider[])RuntimeServices.AddArrays(typeof(Collider), this.otherColliders, new Collider[]
				{
					colliders[i]
				});
			}
		}
		return;
	}
	public virtual void SetCollidersEnabled(Collider[] colliders, bool _enabled)
	{
		int i;
		for (i = 0; i < colliders.Length; i++)
		{
			colliders[i].enabled = _enabled;
		}
		return;
	}
	public virtual bool IsColliderInArray(Collider c, Collider[] array)
	{
		int i;
		for (i = 0; i < array.Length; i++)
		{
			if (c == array[i])
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Other colliders are disabled first so raycasts see only the scan clones, and both exit paths
	/// re-enable them.
	/// </summary>
	public virtual void CreateDepthImage(CameraDepthMaskData data)
	{
		this.GetOtherColliders();
		this.SetCollidersEnabled(this.otherColliders, false);
		Color[] depthImagePixels = null;
		depthImagePixels = this.GetDepthImage(data, false);
		// An empty array means the camera had no target, so nothing is written.
		if (depthImagePixels.Length == 0)
		{
			this.SetCollidersEnabled(this.otherColliders, true);
			return;
		}
		// The texture must be exactly depthImageWidth by depthImageHeight, because SetPixels
		// receives one color per grid cell; only alpha is kept.
		data.depthImage = new Texture2D(this.depthImageWidth, this.depthImageHeight, TextureFormat.Alpha8, false);
		data.depthImage.SetPixels(depthImagePixels);
		data.depthImage.Apply();
		data.SetDepthImagePixels(depthImagePixels);
		// GetDepthImage sets insideOutScan for fixed and freeview cameras, so this second pass
		// always runs for them.
		if (data.insideOutScan)
		{
			depthImagePixels = this.GetDepthImage(data, true);
			data.insideOutDepthImage = new Texture2D(this.depthImageWidth, this.depthImageHeight, TextureFormat.Alpha8, false);
			data.insideOutDepthImage.SetPixels(depthImagePixels);
			data.insideOutDepthImage.Apply();
			data.SetInsideOutDepthImagePixels(depthImagePixels);
		}
		this.SetCollidersEnabled(this.otherColliders, true);
		return;
	}
	/// <summary>
	/// Casts one ray per pixel, row by row, and returns alpha values in row-major order.
	/// Orbit-style cameras are scanned outside-in from a sphere around the target. Fixed and
	/// freeview cameras are scanned from the camera position and marked inside-out. Other
	/// inside-out scans start at the target.
	/// </summary>
	public virtual Color[] GetDepthImage(CameraDepthMaskData data, bool insideOutScan)
	{
		Color[] depthImagePixels = new Color[0];
		if (data.camera.target)
		{
			int i;
			int j;
			int p;
			int pixIndex = 0;
			Ray ray = default(Ray);
			float targetDistance = Vector3.Distance(data.camera.transform.position, data.camera.target.position);
			float geometryDistance = targetDistance;
			data.cameraOrbit = (kCameraOrbit)data.camera.gameObject.GetComponent(typeof(kCameraOrbit));
			data.cameraFixed = (kCameraFixed)data.camera.gameObject.GetComponent(typeof(kCameraFixed));
			data.cameraFreeview = (kCameraFreeview)data.camera.gameObject.GetComponent(typeof(kCameraFreeview));
			if (data.cameraFixed || data.cameraFreeview)
			{
				insideOutScan = true;
				data.insideOutScan = true;
				// A freeview camera without a target gets one: an empty object placed one unit
				// ahead of the camera, then moved under the camera's parent, which in Unity keeps
				// its world position.
				if (data.cameraFreeview && !data.cameraFreeview.target)
				{
					GameObject clone = new GameObject(data.cameraFreeview.name + "_target");
					clone.transform.parent = data.cameraFreeview.transform;
					clone.transform.localRotation = Quaternion.identity;
					clone.transform.localPosition = Vector3.forward;
					clone.transform.parent = data.cameraFreeview.transform.parent;
					data.cameraFreeview.target = clone.transform;
				}
			}
			bool rayToCamera = false;
			// For position-zoomed orbit cameras, the sphere radius is the maximum zoom distance,
			// so the mask covers every zoom level; other outside-in scans use the current
			// camera-to-target distance.
			if (!insideOutScan && data.cameraOrbit && data.cameraOrbit.zoomMethod == ZoomMethod.Position)
			{
				geometryDistance = data.cameraOrbit.zoomPositionMaximum;
			}
			else if (data.cameraFixed || data.cameraFreeview)
			{
				rayToCamera = true;
				geometryDistance = Mathf.Infinity;
			}
			else if (insideOutScan)
			{
				geometryDistance = Mathf.Infinity;
			}
			// Raw distances are kept so that infinite-range scans can be normalized once the true
			// maximum is known.
			float[] pixelDepth = new float[this.depthImageWidth * this.depthImageHeight];
			if (insideOutScan)
			{
				data.maximumInsideOutPixelDepth = 0;
			}
			else
			{
				data.maximumPixelDepth = geometryDistance;
			}
			depthImagePixels = new Color[this.depthImageWidth * this.depthImageHeight];
			for (j = 0; j < this.depthImageHeight; j++)
			{
				for (p = 0; p < this.depthImageWidth; p++)
				{
					float zOffset = 0;
					// Rows sweep pitch from 90 degrees toward -90, and columns sweep yaw from 0
					// toward 360. Example at 512 by 384: p 128, j 96 gives pitch -180 * (0.25 -
					// 0.5) = 45 and yaw 90.
					Vector3 rotationVector = new Vector3((-180) * (((float)j + (float)0) / this.depthImageHeight - 0.5f), 360 * ((float)p + (float)0) / this.depthImageWidth + zOffset, (float)0);
					RaycastHit hit = default(RaycastHit);
					if (rayToCamera)
					{
						if (insideOutScan)
						{
							ray.origin = data.camera.transform.position;
							ray.direction = Quaternion.Euler(rotationVector) * Vector3.forward;
						}
						else
						{
							ray.origin = data.camera.transform.position;
							ray.direction = Quaternion.Euler(rotationVector) * (-Vector3.forward);
						}
					}
					else if (insideOutScan)
					{
						ray.origin = data.camera.target.position;
						ray.direction = Quaternion.Euler(rotationVector) * Vector3.forward;
					}
					else
					{
						ray.direction = Quaternion.Euler(rotationVector) * (-Vector3.forward);
						// The origin sits geometryDistance out from the target, opposite the ray
						// direction, so each ray travels back toward the target and its hit
						// distance is measured from the sphere's surface.
						ray.origin = data.camera.target.position - ray.direction.normalized * geometryDistance;
					}
					// A ray that hits nothing records the full range.
					float pixelDist = geometryDistance;
					if (Physics.Raycast(ray, out hit, geometryDistance, data.camera.GetComponent<Camera>().cullingMask))
					{
						pixelDist = hit.distance;
						if (this.ignoreTransparent && this.IsHitTransparent(hit))
						{
							pixelDist = this.GetHitDistanceBeyond(ray, hit, data, geometryDistance, pixelDist);
						}
					}
					// First-pass alpha is distance over range; for an infinite range these values
					// are replaced below.
					depthImagePixels[pixIndex] = new Color(0, 0, 0, pixelDist / geometryDistance);
					if (insideOutScan)
					{
						if (pixelDist != Mathf.Infinity)
						{
							data.maximumInsideOutPixelDepth = Mathf.Max(data.maximumInsideOutPixelDepth, pixelDist);
						}
					}
					else
					{
						data.maximumPixelDepth = Mathf.Max(data.maximumPixelDepth, pixelDist);
					}
					pixelDepth[pixIndex] = pixelDist;
					pixIndex++;
				}
			}
			// With an infinite range, values are rescaled by the largest finite distance seen, and
			// inside-out values are inverted so near geometry gets high alpha. Example: with a
			// maximum of 20, a hit at 5 gives 1 - 5/20 = 0.75.
			if (geometryDistance == Mathf.Infinity)
			{
				pixIndex = 0;
				for (i = 0; i < pixelDepth.Length; i++)
				{
					if (insideOutScan)
					{
						depthImagePixels[i] = new Color(0, 0, 0, 1 - pixelDepth[i] / data.maximumInsideOutPixelDepth);
					}
					else
					{
						depthImagePixels[i] = new Color(0, 0, 0, pixelDepth[i] / data.maximumPixelDepth);
					}
				}
			}
		}
		else
		{
			// Falls through to return the empty array, which CreateDepthImage treats as nothing to
			// store.
			Debug.LogWarning(data.camera.name + " has no target!");
		}
		return depthImagePixels;
	}
	/// <summary>
	/// Recasts from just past a transparent hit, 0.001 along the ray, and returns the distance
	/// passed in plus the distance to the next opaque hit. Example: a transparent surface at 3 and
	/// an opaque one 2 beyond it give 5.
	/// </summary>
	public virtual float GetHitDistanceBeyond(Ray ray, RaycastHit hit, CameraDepthMaskData data, float maxTargetDistance, float geometryDistance)
	{
		ray.origin = hit.point + ray.direction * 0.001f;
		if (Physics.Raycast(ray, out hit, maxTargetDistance, data.camera.GetComponent<Camera>().cullingMask))
		{
			if (this.ignoreTransparent && this.IsHitTransparent(hit))
			{
				return this.GetHitDistanceBeyond(ray, hit, data, maxTargetDistance, geometryDistance);
			}
			else
			{
				return geometryDistance + hit.distance;
			}
		}
		else
		{
			// A ray that passes through transparency and then hits nothing reports the maximum
			// distance.
			return maxTargetDistance;
		}
	}
	/// <summary>
	/// Returns the first matching entry's depth image, or null when the camera has no entry.
	/// </summary>
	public virtual Texture2D GetDepthImage(kCameraControl camera)
	{
		int i;
		for (i = 0; i < this.cameraData.Length; i++)
		{
			if (this.cameraData[i].camera == camera)
			{
				return this.cameraData[i].depthImage;
			}
		}
		return null;
	}
	/// <summary>
	/// Destroys the container only when the object found by name is a direct child of this manager,
	/// so same-named objects elsewhere are left alone.
	/// </summary>
	public virtual void DestroyScanColliders()
	{
		GameObject scanColliders = GameObject.Find(this.scanColliderName);
		if (scanColliders && scanColliders.transform.parent == this.transform)
		{
			UnityEngine.Object.DestroyImmediate(scanColliders);
		}
		return;
	}
	/// <summary>
	/// Reuses or creates the container and destroys previously made clones. It then makes one clone
	/// per renderer that has a mesh: the MeshFilter's shared mesh, or a snapshot baked from a
	/// SkinnedMeshRenderer.
	/// </summary>
	public virtual void CreateScanColliders()
	{
		int i;
		int j;
		GameObject scanColliders = GameObject.Find(this.scanColliderName);
		if (!scanColliders)
		{
			scanColliders = new GameObject(this.scanColliderName);
			scanColliders.transform.parent = this.transform;
			scanColliders.transform.localPosition = Vector3.zero;
		}
		for (i = 0; i < this.scanColliders.Length; i++)
		{
			if (this.scanColliders[i])
			{
				UnityEngine.Object.DestroyImmediate(this.scanColliders[i].gameObject);
			}
		}
		for (i = 0; i < this.allRenderers.Length; i++)
		{
			GameObject colliderClone = null;
			Mesh sharedMesh = null;
			bool isMeshASkinnedClone = false;
			if (this.allRenderers[i] && (MeshFilter)this.allRenderers[i].gameObject.GetComponent(typeof(MeshFilter)))
			{
				sharedMesh = ((MeshFilter)this.allRenderers[i].gameObject.GetComponent(typeof(MeshFilter))).sharedMesh;
			}
			else if (this.allRenderers[i] && (SkinnedMeshRenderer)this.allRenderers[i].gameObject.GetComponent(typeof(SkinnedMeshRenderer)))
			{
				sharedMesh = new Mesh();
				((SkinnedMeshRenderer)this.allRenderers[i].gameObject.GetComponent(typeof(SkinnedMeshRenderer))).BakeMesh(sharedMesh);
				isMeshASkinnedClone = true;
			}
			bool createCollider = true;
			if (this.ignoreTransparent && this.IsMeshTransparent(this.allRenderers[i]))
			{
				createCollider = false;
			}
			if (sharedMesh)
			{
				if (createCollider)
				{
					colliderClone = new GameObject(this.allRenderers[i].name);
					colliderClone.transform.parent = scanColliders.transform;
					colliderClone.AddComponent(typeof(MeshFilter));
					MeshRenderer cloneMeshRenderer = (MeshRenderer)colliderClone.AddComponent(typeof(MeshRenderer));
					cloneMeshRenderer.enabled = false;
					// The clone's renderer is disabled but carries the source materials, so
					// IsHitTransparent can map a hit submesh back to its material.
					cloneMeshRenderer.sharedMaterials = new Material[0];
					for (j = 0; j < this.allRenderers[i].sharedMaterials.Length; j++)
					{
						cloneMeshRenderer.sharedMaterials = (Material[])RuntimeServices.AddArrays(typeof(Material), cloneMeshRenderer.sharedMaterials, new Material[]
						{
							this.allRenderers[i].sharedMaterials[j]
						});
					}
					((MeshFilter)colliderClone.GetComponent(typeof(MeshFilter))).sharedMesh = sharedMesh;
					// Baked skinned meshes take the source's local scale, while plain meshes take
					// its world scale.
					if (isMeshASkinnedClone)
					{
						colliderClone.transform.localScale = this.allRenderers[i].transform.localScale;
					}
					else
					{
						colliderClone.transform.localScale = this.allRenderers[i].transform.lossyScale;
					}
					colliderClone.transform.position = this.allRenderers[i].transform.position;
					colliderClone.transform.rotation = this.allRenderers[i].transform.rotation;
					// The MeshCollider is added after the mesh is assigned so it picks up that
					// mesh. The clone keeps the source layer, so the camera's culling mask applies
					// to raycasts against it.
					colliderClone.AddComponent(typeof(MeshCollider));
					colliderClone.layer = this.allRenderers[i].gameObject.layer;
					this.scanColliders = (Collider[])RuntimeServices.AddArrays(typeof(Collider), this.scanColliders, new Collider[]
					{
						colliderClone.GetComponent<Collider>()
					});
				}
			}
		}
		return;
	}
	public virtual bool IsMaterialTransparent(Material[] materials)
	{
		return this.IsMaterialTransparent(materials, false);
	}
	/// <summary>
	/// With allOfIt false, the first transparent material returns true; with it true, every
	/// material must be transparent. Example: three materials with one transparent give true and
	/// false respectively. An empty array gives false either way.
	/// </summary>
	public virtual bool IsMaterialTransparent(Material[] materials, bool allOfIt)
	{
		int i;
		int matCount = 0;
		for (i = 0; i < materials.Length; i++)
		{
			if (this.IsMaterialTransparent(materials[i]))
			{
				matCount++;
				if (!allOfIt)
				{
					return true;
				}
			}
		}
		return matCount == materials.Length && materials.Length > 0;
	}
	/// <summary>
	/// Transparency is decided by case-insensitive substring checks on the shader name; a null
	/// material or shader counts as opaque.
	/// </summary>
	public virtual bool IsMaterialTransparent(Material material)
	{
		return material
			&& material.shader
			&& (material.shader.name.ToLower().IndexOf("transparent") > -1
			|| material.shader.name.ToLower().IndexOf("refractive") > -1
			|| material.shader.name.ToLower().IndexOf("xray") > -1);
	}
	public virtual bool IsMeshTransparent(Renderer renderer)
	{
		// Play mode reads renderer.materials, while edit mode reads sharedMaterials.
		if (Application.isPlaying)
		{
			return this.IsMaterialTransparent(renderer.materials, this.preciseTransparencyCheck);
		}
		else
		{
			return this.IsMaterialTransparent(renderer.sharedMaterials, this.preciseTransparencyCheck);
		}
	}
	/// <summary>
	/// Only mesh-collider hits on objects whose renderer has at least two materials are checked per
	/// submesh. Every other hit counts as opaque, because single-material transparent meshes were
	/// already left without clones.
	/// </summary>
	public virtual bool IsHitTransparent(RaycastHit hit)
	{
		if (hit.collider)
		{
			MeshCollider meshCollider = (MeshCollider)hit.collider.gameObject.GetComponent(typeof(MeshCollider));
			Renderer hittingMeshRenderer = (Renderer)hit.collider.gameObject.GetComponent(typeof(Renderer));
			if (meshCollider && !(hittingMeshRenderer ? (hittingMeshRenderer.sharedMaterials.Length < 2) : true))
			{
				Mesh mesh = meshCollider.sharedMesh;
				if (mesh)
				{
					int subIndex = this.GetSubmeshIndex(mesh, hit.triangleIndex);
					if (subIndex > -1)
					{
						Renderer renderer = (Renderer)hit.collider.gameObject.GetComponent(typeof(Renderer));
						Material material = null;
						if (Application.isPlaying)
						{
							if (renderer && renderer.materials.Length > subIndex)
							{
								material = renderer.materials[subIndex];
							}
						}
						else if (renderer && renderer.sharedMaterials.Length > subIndex)
						{
							material = renderer.sharedMaterials[subIndex];
						}
						return this.IsMaterialTransparent(material);
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Reads the hit triangle's three vertex indices and searches each submesh for the same triple
	/// in the same order. It returns the first submesh that has it, or -1. Example: triangle 5
	/// reads entries 15, 16 and 17.
	/// </summary>
	public virtual int GetSubmeshIndex(Mesh mesh, int triangleIndex)
	{
		int i;
		int n;
		if (mesh)
		{
			int[] indices = new int[]
			{
				mesh.triangles[triangleIndex * 3],
				mesh.triangles[triangleIndex * 3 + 1],
				mesh.triangles[triangleIndex * 3 + 2]
			};
			for (i = 0; i < mesh.subMeshCount; i++)
			{
				int[] indices2 = mesh.GetTriangles(i);
				for (n = 0; n < indices2.Length; n += 3)
				{
					if (indices2[n] == indices[0] && indices2[n + 1] == indices[1] && indices2[n + 2] == indices[2])
					{
						return i;
					}
				}
			}
		}
		return -1;
	}
	/// <summary>
	/// Shift binds tighter than &amp;, so this is cullingMask &amp; (1 &lt;&lt; layer), which is
	/// nonzero exactly when the layer is in the mask. Example: layer 3 tests the value 8.
	/// </summary>
	public virtual int IsLayerOnCullingMask(int layer, int cullingMask)
	{
		return cullingMask & 1 << layer;
	}
	public virtual void Main()
	{
		return;
	}
}
