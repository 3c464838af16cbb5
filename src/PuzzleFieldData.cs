/*
 * Sets up a shadow puzzle scene in the Unity editor and at runtime, and holds the settings classes
 * that go with it. PuzzleFieldData watches its size each Update: on a change it resizes the
 * orthographic cameras and grid texture tiling. In play mode it also re-aims the game camera; in
 * edit mode it rebuilds a size-by-size point grid on gridPuzzleElement. PuzzleLayoutData wraps its
 * child renderers as PuzzleElements, appends the field's grid element and groups them by
 * GameObject name. PuzzlePiecesData shows one chosen layout, pushes that layout's size into the
 * field, and applies the matching projection textures and grid materials. SetLogic must run before
 * most Update work takes effect.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class PuzzleFieldData : MonoBehaviour
{
	/// <summary>
	/// Cells per side. Update raises it to at least 1 and compares it with lastSize to decide
	/// whether anything needs rebuilding.
	/// </summary>
	public int size;

	/// <summary>
	/// Walked in step with gridObjects using the same index up to cameras.Length, so gridObjects
	/// needs at least as many entries.
	/// </summary>
	public Camera[] cameras;

	public GameObject[] gridObjects;

	public PuzzleElement gridPuzzleElement;

	public bool reduceGridSurface;

	public GameObject scatterPoint;

	public bool scaleField;

	public GameObject rotateSolutionOrigo;

	public Vector3 rotateSolutionAxisVector;

	public GameObject trayLayoutParent;

	/// <summary>
	/// Filled in Awake from trayLayoutParent's descendants when that parent is assigned; otherwise
	/// it keeps its serialized contents.
	/// </summary>
	public GameObject[] trayLayout;

	/// <summary>
	/// Not serialized, so it restarts at 10 on each load. A saved size other than 10 is therefore
	/// applied on the first Update, while a size of exactly 10 is not.
	/// </summary>
	int lastSize;

	ShadowPuzzleLogic logic;

	public PuzzleFieldData()
	{
		this.size = 10;
		this.reduceGridSurface = true;
		this.scaleField = true;
		this.rotateSolutionAxisVector = new Vector3((float)0, (float)1, (float)0);
		this.trayLayout = new GameObject[0];
		this.lastSize = 10;
	}

	/// <summary>
	/// Until this is set, Update still resizes cameras and grids but skips both the camera setup
	/// and the grid rebuild.
	/// </summary>
	public virtual void SetLogic(ShadowPuzzleLogic l)
	{
		this.logic = l;
	}

	public virtual void Awake()
	{
		// GetComponentsInChildren also returns the parent's own Transform, which the check below
		// excludes. Every other descendant is appended in the order Unity returns them.
		if (this.trayLayoutParent) {
			Array components = this.trayLayoutParent.GetComponentsInChildren(typeof(Transform));
			this.trayLayout = new GameObject[0];
			int index = 0;
			int count = components.Length;
			while (index < count) {
				if ((Transform)components.GetValue(index) != this.trayLayoutParent.transform) {
					// AddArrays builds a new array one element longer on each match.
					this.trayLayout = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.trayLayout, new GameObject[] { ((Transform)components.GetValue(index)).gameObject });
				}
				index++;
			}
		}
	}

	public virtual void Update()
	{
		// Clamping first keeps the size*size arrays and the scale from reaching zero or going
		// negative.
		if (this.size < 1) {
			this.size = 1;
		}
		if (this.lastSize != this.size) {
			if (Application.isPlaying) {
				int i = 0;
				for (; i < this.cameras.Length; i++) {
					if (this.cameras[i]) {
						// orthographicSize is half the visible height, so each camera shows
						// exactly size units. For size 10 it gets 5.
						this.cameras[i].orthographicSize = (float)this.size * 0.5f;
					}
					if (this.gridObjects[i]) {
						// In play mode, .material gives this renderer its own material instance.
						// Tiling of size by size repeats the texture once per cell.
						this.gridObjects[i].GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2((float)(this.size), (float)(this.size)));
					}
				}
				if (this.logic && this.logic.gameCamera) {
					CameraControl controls = (CameraControl)(this.logic.gameCamera.GetComponent(typeof(CameraControl)));
					controls.freeze = true;
					controls.cameraMode = CameraModes.Animated;
					// Target sits at the centre of a size-sided cube from the field's position.
					// For size 10 the offset is (5,5,5).
					controls.target.transform.position = this.transform.position + Vector3.one * (float)(this.size) * 0.5f;
					// For size 10 the camera offset is (1,0.5,1)*40 = (40,20,40), so it looks
					// along (-35,-15,-35) at the target.
					controls.transform.position = this.transform.position + new Vector3((float)1, 0.5f, (float)1) * (float)(this.size) * 4f;
					controls.transform.rotation = Quaternion.LookRotation(controls.target.transform.position - controls.transform.position);
					controls.controls.panRadius = (float)(this.size) * 0.3f;
					controls.controls.panSpeed = (float)(this.size) * 0.05f;
					// Zoom and orbit limits are cleared before controls.Awake() runs and
					// recomputed afterwards from the new pose.
					controls.zoom.minDistance = 0;
					controls.zoom.maxDistance = 0;
					controls.controls.xMinLimit = 0;
					controls.controls.xMaxLimit = 0;
					controls.controls.yMinLimit = 0;
					controls.controls.yMaxLimit = 0;
					controls.Awake();
					// Zoom range is 0.25x to 2x the current distance. For size 10 that distance is
					// sqrt(35²+15²+35²) ≈ 51.7, giving about 12.9 to 103.4.
					controls.zoom.minDistance = Vector3.Distance(controls.target.transform.position, controls.transform.position) * 0.25f;
					controls.zoom.maxDistance = Vector3.Distance(controls.target.transform.position, controls.transform.position) * 2f;
					// Orbit limits are the logic's offsets added to the camera's current yaw (y
					// euler) and pitch (x euler).
					controls.controls.xMinLimit = controls.transform.eulerAngles.y + this.logic.gameCamXMinLimit;
					controls.controls.xMaxLimit = controls.transform.eulerAngles.y + this.logic.gameCamXMaxLimit;
					controls.controls.yMinLimit = controls.transform.eulerAngles.x + this.logic.gameCamYMinLimit;
					controls.controls.yMaxLimit = controls.transform.eulerAngles.x + this.logic.gameCamYMaxLimit;
					controls.cameraMode = CameraModes.Controllable;
					controls.freeze = false;
					controls.target.transform.position = this.transform.position + Vector3.one * (float)(this.size) * 0.5f;
					k.cameraManager.Switch((this.logic.gameCamera).name);
				}
				// Recorded even when the camera block was skipped for lack of logic, so that
				// change is not retried.
				this.lastSize = this.size;
			} else {
				int i = 0;
				for (; i < this.cameras.Length; i++) {
					if (this.cameras[i]) {
						this.cameras[i].orthographicSize = (float)this.size * 0.5f;
					}
					if (this.gridObjects[i]) {
						// In the editor, sharedMaterial is changed rather than creating a
						// per-renderer instance, so the edit lands on the material asset.
						this.gridObjects[i].GetComponent<Renderer>().sharedMaterial.SetTextureScale("_MainTex", new Vector2((float)(this.size), (float)(this.size)));
					}
				}
				// Needs logic.editor, whose stick distance sets the spacing between grid points.
				if (this.logic) {
					ShadowPuzzleElementSurface surface = new ShadowPuzzleElementSurface();
					// Points are stored row by row, so index j = row*size + column. upperIsUsed
					// starts all false.
					surface.upper = new Vector3[this.size * this.size];
					surface.upperIsUsed = new bool[this.size * this.size];
					int j = 0;
					float stepX = 0;
					float stepZ = 0;
					int column;
					// i is reused as the row counter, which moves z; column moves x.
					for (i = 0; i < this.size; i++) {
						stepX = 0;
						for (column = 0; column < this.size; column++) {
							surface.upper[j] = new Vector3(stepX, (float)0, stepZ);
							// Spacing is 4 × puzzleElementStickDistance. With the default 0.25
							// that is 1 unit, so size 3 gives x and z in {0,1,2}.
							stepX += this.logic.editor.puzzleElementStickDistance * 4;
							j++;
						}
						stepZ += this.logic.editor.puzzleElementStickDistance * 4;
					}
					gridPuzzleElement.surfaces = surface;
				}
				this.lastSize = this.size;
			}
			// Runs in both modes after the rebuild, so the field's uniform scale equals its cell
			// count.
			if (this.scaleField)
				this.transform.localScale = Vector3.one * (float)this.size;
		}
	}

	public virtual void Main()
	{
	}
}

[Serializable]
public class LayoutElementClass
{
	public string name;

	public PuzzleElement[] puzzleElements;

	public LayoutElementClass()
	{
		this.puzzleElements = new PuzzleElement[0];
	}
}

[Serializable]
[ExecuteInEditMode()]
public class PuzzleLayoutData : MonoBehaviour
{
	/// <summary>
	/// Set by SetLogic and cleared once Update has rebuilt the element lists. Ticking it in the
	/// inspector forces another rebuild when logic is present.
	/// </summary>
	public bool update;

	public PuzzleElement[] puzzleElements;

	public LayoutElementClass[] puzzleElementClasses;

	/// <summary>
	/// Stays -1 until PuzzlePiecesData selects this layout and writes its slot number here.
	/// </summary>
	public int index;

	/// <summary>
	/// Copied into the field's size when selected. It also indexes the FOV and grid material tables
	/// in PuzzlePiecesData.
	/// </summary>
	public int size;

	public int difficulty;

	ShadowPuzzleLogic logic;

	public PuzzleLayoutData()
	{
		this.puzzleElements = new PuzzleElement[0];
		this.puzzleElementClasses = new LayoutElementClass[0];
		this.index = -1;
		this.size = 10;
	}

	/// <summary>
	/// Forwards the logic to elements already listed, skipping empty slots, then schedules a full
	/// rebuild on the next Update.
	/// </summary>
	public virtual void SetLogic(ShadowPuzzleLogic l)
	{
		this.logic = l;
		for (int i = 0; i < this.puzzleElements.Length; i++) {
			if (this.puzzleElements[i]) {
				this.puzzleElements[i].SetLogic(this.logic);
			}
		}
		this.update = true;
	}

	public virtual void Update()
	{
		if (this.update && this.logic) {
			// Every Renderer under this object, its own included, becomes a PuzzleElement. A
			// component is added where one is missing.
			Array renderers = this.gameObject.GetComponentsInChildren(typeof(Renderer));
			// One extra slot holds the field's grid element, so it belongs to every layout. With 4
			// renderers the array has 5 entries and the grid sits at index 4.
			this.puzzleElements = new PuzzleElement[renderers.Length + 1];
			int i = 0;
			int count = renderers.Length;
			int index = 0;
			while (index < count) {
				PuzzleElement p = (PuzzleElement)(((Renderer)renderers.GetValue(index)).gameObject.GetComponent(typeof(PuzzleElement)));
				if (!p) {
					p = (PuzzleElement)(((Renderer)renderers.GetValue(index)).gameObject.AddComponent(typeof(PuzzleElement)));
				}
				p.puzzleLayoutData = this;
				this.puzzleElements[i] = p;
				i++;
				index++;
			}
			// Requires logic.field. The grid element's puzzleLayoutData is set by
			// PuzzlePiecesData, not here.
			this.puzzleElements[i] = this.logic.field.gridPuzzleElement;
			// Groups are rebuilt from scratch by linear name search, in order of first appearance.
			// For names A, B, A the result is A with two elements and B with one.
			this.puzzleElementClasses = new LayoutElementClass[0];
			int j;
			for (j = 0; j < this.puzzleElements.Length; j++) {
				int k = 0;
				bool found = false;
				for (; k < this.puzzleElementClasses.Length; k++) {
					found = false;
					if (this.puzzleElements[j].gameObject.name == this.puzzleElementClasses[k].name) {
						this.puzzleElementClasses[k].puzzleElements = (PuzzleElement[])(RuntimeServices.AddArrays(typeof(PuzzleElement), this.puzzleElementClasses[k].puzzleElements, new PuzzleElement[] { this.puzzleElements[j] }));
						found = true;
						break;
					}
				}
				if (!found) {
					LayoutElementClass c = new LayoutElementClass();
					c.name = (this.puzzleElements[j].gameObject).name;
					c.puzzleElements = new PuzzleElement[1];
					c.puzzleElements[0] = this.puzzleElements[j];
					this.puzzleElementClasses = (LayoutElementClass[])(RuntimeServices.AddArrays(typeof(LayoutElementClass), this.puzzleElementClasses, new LayoutElementClass[] { c }));
				}
			}
			this.update = false;
		}
	}

	public virtual void Main()
	{
	}
}

[Serializable]
public class LayoutProjection
{
	public string name;

	public Texture2D projectionX;

	public Texture2D projectionY;

	public Texture2D projectionZ;

	public LayoutProjection()
	{
		this.name = string.Empty;
	}
}


[Serializable]
[ExecuteInEditMode()]
public class PuzzlePiecesData : MonoBehaviour
{
	/// <summary>
	/// Update clamps this into [0, layoutParents.Length-1]. With no layouts it ends at -1, which
	/// matches lastLayoutIndex's start value, so nothing is applied.
	/// </summary>
	public int currentLayoutIndex;

	public PuzzleElement[] puzzleElements;

	public PuzzleLayoutData[] layoutParents;

	public GameObject projectionPlaneX;

	public GameObject projectionPlaneY;

	public GameObject projectionPlaneZ;

	public GameObject gridPlaneX;

	public GameObject gridPlaneY;

	public GameObject gridPlaneZ;

	public LayoutProjection[] layoutProjections;

	public Material[] gridMaterialsBySize;

	public float[] gameCameraFOVBySize;

	/// <summary>
	/// Starts at -1, so the first valid index triggers a full apply.
	/// </summary>
	int lastLayoutIndex;

	ShadowPuzzleLogic logic;

	public PuzzlePiecesData()
	{
		this.currentLayoutIndex = -1;
		this.puzzleElements = new PuzzleElement[0];
		this.layoutParents = new PuzzleLayoutData[0];
		this.layoutProjections = new LayoutProjection[0];
		this.gridMaterialsBySize = new Material[0];
		this.gameCameraFOVBySize = new float[0];
		this.lastLayoutIndex = -1;
	}

	/// <summary>
	/// Layouts get the logic first, and each schedules its own rebuild. Then every child renderer
	/// is wrapped as a free piece with no layout.
	/// </summary>
	public virtual void SetLogic(ShadowPuzzleLogic l)
	{
		this.logic = l;
		for (int j = 0; j < this.layoutParents.Length; j++) {
			this.layoutParents[j].SetLogic(this.logic);
		}
		Array renderers = this.gameObject.GetComponentsInChildren(typeof(Renderer));
		this.puzzleElements = new PuzzleElement[renderers.Length];
		int i = 0;
		int count = renderers.Length;
		int index = 0;
		while (index < count) {
			PuzzleElement p = (PuzzleElement)(((Renderer)renderers.GetValue(index)).gameObject.GetComponent(typeof(PuzzleElement)));
			if (!p) {
				p = (PuzzleElement)(((Renderer)renderers.GetValue(index)).gameObject.AddComponent(typeof(PuzzleElement)));
			}
			p.SetLogic(this.logic);
			p.puzzleLayoutData = null;
			// A piece with rotated > 0 gets "_r" plus the value appended, so "piece" with rotated
			// 2 becomes "piece_r2". The IndexOf check stops repeated SetLogic calls from appending
			// again, and any "_r" already in the name also blocks it.
			if (p.rotated > 0 && (p.gameObject).name.IndexOf("_r") == -1) {
				(p.gameObject).name = RuntimeServices.op_Addition((p.gameObject).name, RuntimeServices.op_Addition("_r", p.rotated));
			}
			this.puzzleElements[i] = p;
			// The PuzzleElement components are disabled during play and enabled in the editor.
			if (Application.isPlaying) {
				p.enabled = false;
			} else {
				p.enabled = true;
			}
			i++;
			index++;
		}
	}

	public virtual void Update()
	{
		if (this.currentLayoutIndex < 0) {
			this.currentLayoutIndex = 0;
		}
		if (this.currentLayoutIndex >= this.layoutParents.Length) {
			this.currentLayoutIndex = this.layoutParents.Length - 1;
		}
		if (this.currentLayoutIndex != this.lastLayoutIndex) {
			// The FOV table is indexed by layout size, so size 10 needs at least 11 entries;
			// otherwise the desired FOV is left unchanged.
			if (this.gameCameraFOVBySize.Length > this.layoutParents[this.currentLayoutIndex].size) {
				this.logic.desiredGameCameraFOV = this.gameCameraFOVBySize[this.layoutParents[this.currentLayoutIndex].size];
			}
			// Renderers of the chosen layout are shown and renderers of every other layout are
			// hidden. Elements without a Renderer are skipped.
			for (int i = 0; i < this.layoutParents.Length; i++) {
				if (i != this.currentLayoutIndex) {
					int j = 0;
					for (; j < this.layoutParents[i].puzzleElements.Length; j++) {
						if ((this.layoutParents[i].puzzleElements[j]).GetComponent<Renderer>()) {
							(this.layoutParents[i].puzzleElements[j]).GetComponent<Renderer>().enabled = false;
						}
					}
				} else {
					int j = 0;
					for (; j < this.layoutParents[i].puzzleElements.Length; j++) {
						if ((this.layoutParents[i].puzzleElements[j]).GetComponent<Renderer>()) {
							(this.layoutParents[i].puzzleElements[j]).GetComponent<Renderer>().enabled = true;
						}
					}
				}
			}
			// The layout learns its index and is renamed, so index 2 becomes "layout2".
			this.layoutParents[this.currentLayoutIndex].index = this.currentLayoutIndex;
			(this.layoutParents[this.currentLayoutIndex].gameObject).name = RuntimeServices.op_Addition("layout", this.currentLayoutIndex);
			// The field's own Update then sees size differ from lastSize and rebuilds cameras,
			// grid and scale.
			this.logic.field.size = this.layoutParents[this.currentLayoutIndex].size;
			this.logic.field.gridPuzzleElement.puzzleLayoutData = this.layoutParents[this.currentLayoutIndex];
			this.lastLayoutIndex = this.currentLayoutIndex;
			// Runs only when the projection table covers this index. At its end the entry's name
			// becomes the three file names joined by spaces.
			if (this.layoutProjections.Length > this.currentLayoutIndex) {
				// The name is read after the rename above, so size 10 at index 2 gives
				// "10_layout2_render_cam_x.png".
				string px = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.layoutParents[this.currentLayoutIndex].size, "_"), this.layoutParents[this.currentLayoutIndex].name), "_render_cam_x.png");
				string py = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.layoutParents[this.currentLayoutIndex].size, "_"), this.layoutParents[this.currentLayoutIndex].name), "_render_cam_y.png");
				string pz = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.layoutParents[this.currentLayoutIndex].size, "_"), this.layoutParents[this.currentLayoutIndex].name), "_render_cam_z.png");
				// Fills an empty slot so the name can be assigned below.
				if (RuntimeServices.EqualityOperator(this.layoutProjections[this.currentLayoutIndex], null)) {
					this.layoutProjections[this.currentLayoutIndex] = new LayoutProjection();
				}
				// Each axis needs both its planes and a grid material for this size. Play mode
				// uses per-renderer instances, while the editor changes shared materials.
				if (this.projectionPlaneX && this.gridPlaneX && this.gridMaterialsBySize.Length > this.layoutParents[this.currentLayoutIndex].size) {
					if (Application.isPlaying) {
						projectionPlaneX.GetComponent<Renderer>().material.mainTexture = this.layoutProjections[this.currentLayoutIndex].projectionX;
						gridPlaneX.GetComponent<Renderer>().material = gridMaterialsBySize[this.layoutParents[this.currentLayoutIndex].size];
					} else {
						projectionPlaneX.GetComponent<Renderer>().sharedMaterial.mainTexture = this.layoutProjections[this.currentLayoutIndex].projectionX;
						gridPlaneX.GetComponent<Renderer>().sharedMaterial = gridMaterialsBySize[this.layoutParents[this.currentLayoutIndex].size];
					}
				}
				if (this.projectionPlaneY && this.gridPlaneY && this.gridMaterialsBySize.Length > this.layoutParents[this.currentLayoutIndex].size) {
					if (Application.isPlaying) {
						projectionPlaneY.GetComponent<Renderer>().material.mainTexture = this.layoutProjections[this.currentLayoutIndex].projectionY;
						gridPlaneY.GetComponent<Renderer>().material = gridMaterialsBySize[this.layoutParents[this.currentLayoutIndex].size];
					} else {
						projectionPlaneY.GetComponent<Renderer>().sharedMaterial.mainTexture = this.layoutProjections[this.currentLayoutIndex].projectionY;
						gridPlaneY.GetComponent<Renderer>().sharedMaterial = gridMaterialsBySize[this.layoutParents[this.currentLayoutIndex].size];
					}
				}
				if (this.projectionPlaneZ && this.gridPlaneZ && this.gridMaterialsBySize.Length > this.layoutParents[this.currentLayoutIndex].size) {
					if (Application.isPlaying) {
						projectionPlaneZ.GetComponent<Renderer>().material.mainTexture = this.layoutProjections[this.currentLayoutIndex].projectionZ;
						gridPlaneZ.GetComponent<Renderer>().material = gridMaterialsBySize[this.layoutParents[this.currentLayoutIndex].size];
					} else {
						projectionPlaneZ.GetComponent<Renderer>().sharedMaterial.mainTexture = (this.layoutProjections[this.currentLayoutIndex]).projectionZ;
						gridPlaneZ.GetComponent<Renderer>().sharedMaterial = gridMaterialsBySize[this.layoutParents[this.currentLayoutIndex].size];
					}
				}
				((LayoutProjection)(this.layoutProjections[this.currentLayoutIndex])).name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(px, " "), py), " "), pz);
			}
		}
	}

	public virtual void Main()
	{
	}
}
[Serializable]
public class ShadowPuzzleGameSettings
{
	public int difficulty;

	public int environmentIndex;

	[HideInInspector()]
	public int lastEnvironmentIndex;

	public GameObject[] environments;

	public ShadowPuzzleGameSettings()
	{
		this.environments = new GameObject[0];
	}
}

[Serializable]
public class PuzzleLogicControl
{
	public bool play;

	public bool stop;

	public bool reset;

	public bool showSolution;

	public bool doNext;

	public bool isPlaying;

	public PuzzleLogicControl()
	{
	}
}

[Serializable]
public class ShadowPuzzleEditor
{
	/// <summary>
	/// PuzzleFieldData spaces its grid points at four times this value.
	/// </summary>
	public float puzzleElementStickDistance;

	/// <summary>
	/// Left at 0 by the constructor.
	/// </summary>
	public float puzzleElementStickTimeInterval;

	public float puzzleElementSurfaceOffsetUnit;

	public Color upperSurfaceColor;

	public Color lowerSurfaceColor;

	public bool editableRotationValues;

	public bool gizmoGL;

	public bool drawSurfaceGizmos;

	public ShadowPuzzleEditor()
	{
		this.puzzleElementStickDistance = 0.25f;
		this.puzzleElementSurfaceOffsetUnit = 0.5f;
		this.upperSurfaceColor = Color.blue;
		this.lowerSurfaceColor = Color.red;
	}
}

[Serializable]
public class ShadowPuzzleGameMaterial
{
	public string name;

	public GameObject[] types;

	public Material material;

	public ShadowPuzzleGameMaterial()
	{
		this.name = string.Empty;
		this.types = new GameObject[0];
	}
}

[Serializable]
public class LerpColorData
{
	public GameObject @object;

	public Color targetColor;

	public bool select;

	public float startTime;

	public Color originalColor;

	public LerpColorData(GameObject _object, Color _targetColor, bool _select)
	{
		this.@object = _object;
		this.targetColor = _targetColor;
		this.select = _select;
		this.startTime = Time.time;
		// The start colour comes from the renderer's material when one exists. Otherwise it stays
		// the default all-zero Color.
		if (_object && _object.GetComponent<Renderer>() && _object.GetComponent<Renderer>().material) {
			this.originalColor = (_object.GetComponent<Renderer>().material.color);
		}
	}
}

[Serializable]
public class SelectionSettingsData
{
	public bool changeColor;

	public Color selectedColor;

	public Color stableColor;

	public Color originalColor;

	public bool changeColorLightness;

	public AnimationCurve[] curves;

	public AnimationCurve selectCurve;

	public AnimationCurve deselectCurve;

	public float lightnessOffsetVolume;

	public AudioSource selectSound;

	public AudioSource stableSound;

	[HideInInspector()]
	public LerpColorData[] lerpColors;

	public SelectionSettingsData()
	{
		this.changeColor = true;
		this.curves = new AnimationCurve[3];
		this.lightnessOffsetVolume = 0.5f;
		this.lerpColors = new LerpColorData[0];
	}

	/// <summary>
	/// Advances every queued fade once per call. A later entry for the same object clears earlier
	/// ones, so only the newest fade drives that object.
	/// </summary>
	public virtual void LerpColor()
	{
		// Counts entries that were non-null on arrival, including ones cleared during this pass.
		// The array is therefore emptied only on a call that finds every slot already null.
		int elementCount = 0;
		for (int i = 0; i < this.lerpColors.Length; i++) {
			if (!RuntimeServices.EqualityOperator(this.lerpColors[i], null)) {
				elementCount++;
				if (!RuntimeServices.EqualityOperator(this.lerpColors[i], null) && this.lerpColors[i].@object && (this.lerpColors[i].@object.GetComponent<Renderer>()) && (this.lerpColors[i].@object.GetComponent<Renderer>().material)) {
					int j = i;
					for (; j >= 0; j--) {
						if (j < i && !RuntimeServices.EqualityOperator(this.lerpColors[j], null) && this.lerpColors[i].@object == this.lerpColors[j].@object) {
							this.lerpColors[j] = null;
						}
					}
					float durationTime = 0f;
					if (!this.lerpColors[i].select) {
						// Duration is the time of the last key of the curve for that direction.
						durationTime = this.deselectCurve.keys[this.deselectCurve.length - 1].time;
					} else {
						durationTime = this.selectCurve.keys[this.selectCurve.length - 1].time;
					}
					// Inside the window the colour is lerped by the curve value at the elapsed
					// time. For example, start 10.0, now 10.2 and a 0.5 s curve evaluate at 0.2.
					// On the exact frame the fade starts, nothing changes yet.
					if (this.lerpColors[i].startTime + durationTime > Time.time && this.lerpColors[i].startTime < Time.time) {
						float timePassed = Time.time - this.lerpColors[i].startTime;
						this.lerpColors[i].@object.GetComponent<Renderer>().material.color = Color.Lerp(this.lerpColors[i].originalColor, this.lerpColors[i].targetColor, ((!this.lerpColors[i].select) ? this.deselectCurve : this.selectCurve).Evaluate(timePassed));
					}
					else if (this.lerpColors[i].startTime + durationTime < Time.time) {
						// Once past the window the colour snaps to the target and the slot is
						// freed.
						this.lerpColors[i].@object.GetComponent<Renderer>().material.color = this.lerpColors[i].targetColor;
						this.lerpColors[i] = null;
					}
				}
				else {
					// Entries whose object, renderer or material is gone are dropped.
					this.lerpColors[i] = null;
				}
			}
		}
		if (elementCount == 0) {
			this.lerpColors = new LerpColorData[0];
		}
	}
}

[Serializable]
public class ShadowPuzzleClickHandler
{
	public bool buttonDown;

	public bool dragSelected;

	public bool pointerOnSelected;

	public GameObject selectedElement;

	[HideInInspector()]
	public GameObject lastSelectedElement;

	public RaycastHit[] hits;

	public RaycastHit objectHit;

	public RaycastHit hitplaneHit;

	public int selectedElementClassIndex;

	public CommonClickHandler commonClickHandler;

	public ShadowPuzzleClickHandler()
	{
		this.hits = new RaycastHit[0];
		this.objectHit = default(RaycastHit);
		this.hitplaneHit = default(RaycastHit);
		this.commonClickHandler = new CommonClickHandler();
	}
}
