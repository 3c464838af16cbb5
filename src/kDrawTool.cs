/*
 * Implements an in-scene freehand drawing overlay with an IMGUI toolbar for pen, colour, line
 * width, screenshot, undo, redo, delete and close. While draw mode is on, Update turns held-mouse
 * movement into strokes: each stroke gets its own mesh, grown one quad per DrawSection call from
 * smoothed cursor keypoints, plus round dot objects at the start, the pen tip and sharp corners.
 * Every stroke, and every bulk hide done by DeleteAll, becomes one undo entry; undo and redo only
 * toggle those objects active or inactive, and objects are destroyed only by
 * CleanUpAndEmptyUndoStack or DeleteAll(true). SetDrawMode and DoSettingDrawMode tie drawing to
 * full screen, Time.timeScale and the current camera's freeze flag, and leaving draw mode discards
 * the whole drawing. OnGUI rebuilds the toolbar and any open sub-panel every GUI event, mirroring
 * button order for right-to-left layouts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang; 
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Serializable]
public class kDrawTool : kGUIBase
{
	private Vector2 keypointDistance;

	/// <summary>
	/// Camera used to turn screen-space mouse positions into world positions; Start falls back to a
	/// Camera on this object when none is assigned.
	/// </summary>
	private Camera drawingCamera;

	private Color brushColor = Color.black;

	private float brushSize = 1f;

	private DrawToolLineRendererStruct line;

	private Vector3 mousePos;

	/// <summary>
	/// Height added to each new stroke and its dots; it grows by 0.03 per stroke, so later strokes
	/// sit above earlier ones.
	/// </summary>
	private float depthOffset;

	/// <summary>
	/// Cap on a stroke mesh's vertex count; once DrawSection sees more than this, the stroke ends.
	/// </summary>
	private int maxLineVertexCount = 20000;

	/// <summary>
	/// Stroke objects in creation order; the last entry is the stroke being drawn, paired by index
	/// with strokeMeshes.
	/// </summary>
	private GameObject[] strokes = new GameObject[0];

	/// <summary>
	/// Every dot created by DrawDot, across all strokes; DeleteAll walks this list.
	/// </summary>
	private GameObject[] dots = new GameObject[0];

	/// <summary>
	/// The second start dot of the current stroke, which Update moves to follow the smoothed
	/// cursor.
	/// </summary>
	private GameObject penTipDot;

	private Mesh[] strokeMeshes = new Mesh[0];

	private bool activeDrawMode;

	private bool drawingNow;

	/// <summary>
	/// Ring buffer of the last few cursor positions, averaged by GetSmoothMousePos to steady the
	/// line.
	/// </summary>
	private Vector3[] mousePosStack;

	private int mousePosStackPointer;

	/// <summary>
	/// Number of samples in the smoothing buffer; with 4, each smoothed point is the mean of the
	/// last four cursor samples.
	/// </summary>
	private int maxMousePosStackSize = 4;

	private Vector3 p1;

	private Vector3 p2;

	private Vector3 oldLineDirection;

	private float lineAngle;

	/// <summary>
	/// Turn angle in degrees between consecutive segments above which DrawSection starts a new quad
	/// pair and adds a corner dot.
	/// </summary>
	private float lineBreakLimit = 30f;

	/// <summary>
	/// Fraction of brush size the smoothed cursor must travel before a keypoint is added; with
	/// brushSize 1 the step is 0.25 units.
	/// </summary>
	public float brushSpacing = 0.25f;

	public Transform dotPrefab;

	[HideInInspector]
	public Transform sectionPrefab;

	[HideInInspector]
	public GameObject planePrefab;

	/// <summary>
	/// Palette shown in a colorsRowNumber by colorsColumnNumber grid, filled row by row; entries
	/// past the grid's 15 slots are not shown, and missing ones leave empty space.
	/// </summary>
	public Color[] colors;

	private int colorsRowNumber = 3;

	private int colorsColumnNumber = 5;

	/// <summary>
	/// Texture-name suffixes; index i matches brushSize (i + 1) * 0.5, so the five entries cover
	/// sizes 0.5 to 2.5.
	/// </summary>
	private string[] lineWidthSizes = new [] {
		"15",
		"25",
		"50",
		"75",
		"100"
	};

	private Texture2D[] lineWidthTextures = new Texture2D[0];

	private Texture2D[] lineWidthTexturesActive = new Texture2D[0];

	private Texture2D[] lineWidthPanelTextures = new Texture2D[0];

	private Texture2D[] lineWidthPanelTexturesActive = new Texture2D[0];

	private Texture2D pencilTextureEnabled;

	private Texture2D pencilTextureDisabled;

	private Texture2D colorTexture;

	private Texture2D paletteColorTexture;

	private Texture2D undoTextureEnabled;

	private Texture2D undoTextureDisabled;

	private Texture2D redoTextureEnabled;

	private Texture2D redoTextureDisabled;

	private Texture2D closeTextureEnabled;

	private Texture2D closeTextureDisabled;

	private Texture2D deleteTextureEnabled;

	private Texture2D deleteTextureDisabled;

	private Texture2D screenshotTextureEnabled;

	private Texture2D screenshotTextureDisabled;

	private Texture2D selectionTexture;

	private Texture2D separatorTexture;

	[Range(0f, 1f)]
	private float currentAlpha;

	private bool visible;

	/// <summary>
	/// Toolbar area; OnGUI recomputes its position every event and its size from the laid-out
	/// content on each Repaint.
	/// </summary>
	private Rect toolBarRect = new Rect((float)300, (float)300, (float)275, (float)44);

	private Rect colorPanelRect = new Rect((float)0, (float)0, (float)188, (float)107);

	private Rect lineWidthPanelRect = new Rect((float)0, (float)0, (float)144, (float)44);

	private Rect colorIconRect;

	private Rect lineWidthIconRect;

	private DrawToolSubPanelType subPanelType = DrawToolSubPanelType.None;

	private GUIFadingState fadingState = GUIFadingState.None;

	/// <summary>
	/// Entries at indices below positionInUndoStack are applied; entries from that index on can be
	/// redone.
	/// </summary>
	private DrawToolUndoStackEntity[] undoStack = new DrawToolUndoStackEntity[0];

	private int positionInUndoStack;

	private bool hasVisiblePlayer;

	private bool hasScreenshot;

	private bool takingScreenshot;

	[HideInInspector]
	public GUIStyle backgroundStyle = new GUIStyle();

	[HideInInspector]
	public GUIStyle iconStyle = new GUIStyle();

	[HideInInspector]
	public GUIStyle paletteBackgroundStyle = new GUIStyle();

	[HideInInspector]
	public GUIStyle paletteIconStyle = new GUIStyle();

	[HideInInspector]
	public GUIStyle lineWidthBackgroundStyle = new GUIStyle();

	[HideInInspector]
	public GUIStyle lineWidthIconStyle = new GUIStyle();

	public float fadeSpeed = 1f;

	/// <summary>
	/// Set when draw mode was requested outside full screen; OnControlBarHide consumes it once full
	/// screen has hidden the control bar.
	/// </summary>
	private bool queuedDrawMode;

	public override void Start()
	{
		// Subscribes this object to broadcast messages so that callbacks such as OnSkinChanged,
		// OnCameraChanged and OnScreenshotTaken can reach it.
		if (typeof(k) != null && k.events)
		{
			k.events.AddToReceivers(gameObject, MessageSendingMethod.Broadcast, false);
		}
		if (colors.Length > 0)
		{
			brushColor = colors[0];
		}
		// Strips Unity's "(Clone)" suffix so the object keeps its prefab name after instantiation.
		gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
		if (drawingCamera == null)
		{
			drawingCamera = (Camera)GetComponent(typeof(Camera));
		}
		// Uses the last '/'-separated segment of the prefab path as the scene object name to find
		// and hide.
		string[] helpPrefabPath = kConstants.VR_HELP_PREFAB.Split(new [] { "/"[0] });
		GameObject helpObject = GameObject.Find(helpPrefabPath[helpPrefabPath.Length - 1]);
		if (helpObject != null)
		{
			helpObject.SetActive(false);
		}
	}

	/// <summary>
	/// Input.mousePosition and this rect both use pixel coordinates with the origin at the bottom
	/// left, so no flip is needed here.
	/// </summary>
	public override bool IsDrawingInsideScreenRect()
	{
		Rect screenRect = new Rect((float)0, (float)0, (float)Screen.width, (float)Screen.height);
		return screenRect.Contains(Input.mousePosition);
	}

	/// <summary>
	/// Returns false when the cursor is over the toolbar, an open sub-panel, the current page, the
	/// control bar or the other toolbar; any single hit is enough. Positions are passed through
	/// kUtils.ReverseY before they are tested against GUI rects.
	/// </summary>
	public override bool IsDrawingOutsideToolbarRect()
	{
		bool result = true;
		if (visible && subPanelType == DrawToolSubPanelType.Color)
		{
			Rect colorRect = new Rect((!k.data.IsRightToLeft()) ? toolBarRect.xMin : (toolBarRect.xMin + toolBarRect.width - colorPanelRect.width), toolBarRect.yMin - colorPanelRect.height, colorPanelRect.width, colorPanelRect.height);
			if (colorRect.Contains(kUtils.ReverseY(Input.mousePosition)))
			{
				result = false;
			}
		}
		if (visible && subPanelType == DrawToolSubPanelType.LineWidth)
		{
			Rect lineWidthRect = new Rect((!k.data.IsRightToLeft()) ? toolBarRect.xMin : (toolBarRect.xMin + toolBarRect.width - lineWidthIconRect.width), toolBarRect.yMin - lineWidthPanelRect.height, lineWidthPanelRect.width, lineWidthPanelRect.height);
			if (lineWidthRect.Contains(kUtils.ReverseY(Input.mousePosition)))
			{
				result = false;
			}
		}
		if (visible && toolBarRect.Contains(kUtils.ReverseY(Input.mousePosition)))
		{
			result = false;
		}
		if (k.pageManager != null && k.pageManager.GetCurrentPage() != null && (k.pageManager.GetCurrentPage().IsMouseOverPage() || k.pageManager.GetCurrentPage().IsTouchOverPage()))
		{
			result = false;
		}
		if (k.controlBar != null && (k.controlBar.IsMouseOverBar() || k.controlBar.IsTouchOverBar()))
		{
			result = false;
		}
		if (k.toolBar != null && (k.toolBar.IsMouseOverBar() || k.toolBar.IsTouchOverBar()))
		{
			result = false;
		}
		return result;
	}

	public override void Update()
	{
		if (!activeDrawMode)
		{
			return;
		}
		// Projects the cursor into world space and zeroes y, so keypoints lie in one plane;
		// transform.position and depthOffset are added again when vertices and dots are placed.
		mousePos = Input.mousePosition;
		mousePos = drawingCamera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, 0f));
		mousePos.y = 0;
		float minDistance = brushSize * brushSpacing;
		// A press starts a stroke only inside the screen, away from all UI and when no screenshot
		// is in progress; a press on the toolbar therefore never creates an empty stroke.
		if (Input.GetMouseButtonDown(0) && IsDrawingInsideScreenRect() && IsDrawingOutsideToolbarRect() && !kGlobals.screenshot)
		{
			drawingNow = true;
			// Each stroke gets its own object, mesh and material, so colour is fixed per stroke
			// and undo can toggle a stroke by itself.
			GameObject stroke = new GameObject("newStroke", new Type[1] { typeof(MeshRenderer) });
			stroke.layer = 31;
			MeshFilter meshFilter = stroke.AddComponent<MeshFilter>();
			Mesh mesh = new Mesh();
			// The new mesh is appended last so DrawSection, which always edits the last mesh,
			// extends this stroke.
			strokeMeshes = (Mesh[])RuntimeServices.AddArrays(typeof(Mesh), strokeMeshes, new Mesh[]
			{
				mesh
			});
			strokes = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), strokes, new GameObject[]
			{
				stroke
			});
			stroke.transform.parent = transform;
			stroke.transform.position = stroke.transform.position + (transform.position + new Vector3((float)0, depthOffset, (float)0));
			// Raised after the stroke is placed, so this stroke's dots and pen tip, which read
			// depthOffset later, sit 0.03 above its mesh.
			depthOffset += 0.03f;
			Material material = new Material(Shader.Find("Hidden/SYDALIO | DrawTool/Line"));
			material.color = brushColor;
			stroke.GetComponent<Renderer>().material = material;
			meshFilter.sharedMesh = mesh;
			// A fresh keypoint list seeded with the press position; DrawSection needs at least two
			// keypoints, which the first accepted move supplies.
			line = new DrawToolLineRendererStruct();
			line.keypoints = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), line.keypoints, new Vector3[]
			{
				mousePos
			});
			// Stroke and two dots share one undo entry; DrawSection may append more dots to this
			// same entry, addressed as positionInUndoStack - 1.
			RegisterUndo(new GameObject[3]
			{
				stroke,
				DrawDot(mousePos),
				DrawDot(mousePos)
			}, DrawToolDrawingEventType.strokeCreated);
			// The second dot just appended by DrawDot becomes the moving pen tip, while the first
			// stays as the round start cap.
			penTipDot = dots[dots.Length - 1];
		}
		else if (drawingNow && Input.GetMouseButton(0) && !kGlobals.screenshot)
		{
			RecordMousePos(mousePos);
			// Smoothing lags the cursor; at the first held frame after the press the buffer holds
			// one sample, so the average equals that sample.
			Vector3 smoothMousePos = GetSmoothMousePos();
			float distance = 0f;
			if (line.keypoints.Length > 0)
			{
				distance = Vector3.Distance(line.keypoints[line.keypoints.Length - 1], smoothMousePos);
			}
			// Example: brushSize 1 and spacing 0.25 give minDistance 0.25, so a smoothed move of
			// 0.2 adds nothing until the total from the last keypoint exceeds 0.25.
			if (distance > minDistance)
			{
				line.keypoints = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), line.keypoints, new Vector3[]
				{
					smoothMousePos
				});
				DrawSection();
			}
			// The pen tip tracks every frame even when no keypoint was added, so the line end
			// looks attached to the cursor.
			penTipDot.transform.position = transform.position + smoothMousePos + new Vector3((float)0, depthOffset, (float)0);
		}
		else if (drawingNow && Input.GetMouseButtonUp(0))
		{
			drawingNow = false;
			// Clearing the buffer stops the next stroke from being averaged with this one's last
			// positions.
			ResetSmoothMousePos();
		}
	}

	/// <summary>
	/// Sums every stored sample and divides by the buffer length, giving a plain mean of up to
	/// maxMousePosStackSize recent positions.
	/// </summary>
	public override Vector3 GetSmoothMousePos()
	{
		Vector3 sum = default(Vector3);
		int i = 0;
		Vector3[] positions = mousePosStack;
		int count = positions.Length;
		while (i < count)
		{
			sum += positions[i];
			i++;
		}
		return sum / (float)mousePosStack.Length;
	}

	public override void ResetSmoothMousePos()
	{
		mousePosStack = new Vector3[0];
		mousePosStackPointer = 0;
	}

	/// <summary>
	/// Appends until the buffer is full, then overwrites the oldest slot in turn. Example with size
	/// 4: samples 1–4 fill slots 0–3, sample 5 goes to slot 0, sample 6 to slot 1.
	/// </summary>
	public override void RecordMousePos(Vector3 mousePos)
	{
		if (mousePosStack == null)
		{
			mousePosStack = new Vector3[0];
			mousePosStackPointer = 0;
		}
		if (mousePosStack.Length < maxMousePosStackSize)
		{
			mousePosStack = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), mousePosStack, new Vector3[]
			{
				mousePos
			});
		}
		else
		{
			if (mousePosStackPointer >= maxMousePosStackSize)
			{
				mousePosStackPointer = 0;
			}
			mousePosStack[mousePosStackPointer] = mousePos;
			mousePosStackPointer++;
		}
	}

	/// <summary>
	/// Places a dot of the current colour and size at p in the tool's space, raised by depthOffset,
	/// on layer 31 like the strokes, and records it in dots.
	/// </summary>
	public override GameObject DrawDot(Vector3 p)
	{
		Transform dot = (Transform)Object.Instantiate(dotPrefab, transform.position + p + new Vector3((float)0, depthOffset, (float)0), Quaternion.identity);
		dot.GetComponent<Renderer>().material.color = brushColor;
		dot.parent = transform;
		dot.localScale = new Vector3(brushSize, brushSize, brushSize);
		dot.gameObject.layer = 31;
		dots = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), dots, new GameObject[]
		{
			dot.gameObject
		});
		return dot.gameObject;
	}

	/// <summary>
	/// Extends the current stroke mesh with a quad from the second-to-last to the last keypoint;
	/// side is perpendicular to the segment within the plane, so the quad is brushSize wide.
	/// </summary>
	public override void DrawSection()
	{
		p1 = line.keypoints[line.keypoints.Length - 2];
		p2 = line.keypoints[line.keypoints.Length - 1];
		Vector3 direction = (p2 - p1).normalized;
		Vector3 side = Vector3.Cross(direction, Vector3.up).normalized;
		Mesh mesh = strokeMeshes[strokeMeshes.Length - 1];
		// Past the vertex cap the stroke stops as if the button were released, and a round cap dot
		// at p1 is added to the stroke's undo entry.
		if (mesh.vertices.Length > maxLineVertexCount)
		{
			drawingNow = false;
			undoStack[positionInUndoStack - 1].registeredObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), undoStack[positionInUndoStack - 1].registeredObjects, new GameObject[]
			{
				DrawDot(p1)
			});
			return;
		}
		// Angle between this segment and the previous one; for the stroke's first segment
		// oldLineDirection still holds the direction left by an earlier stroke, which is why the
		// keypoint count is also tested.
		lineAngle = Vector3.Angle(oldLineDirection, direction);
		// A new pair of vertices at p1 starts a separate quad for the first segment or after a
		// sharp turn; otherwise the quad reuses the previous segment's end pair.
		if (line.keypoints.Length < 3 || lineAngle > lineBreakLimit)
		{
			mesh.vertices = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), mesh.vertices, new Vector3[]
			{
				p1 + side * brushSize * 0.5f
			});
			mesh.vertices = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), mesh.vertices, new Vector3[]
			{
				p1 - side * brushSize * 0.5f
			});
		}
		else
		{
			ref Vector3 previousLeft = ref mesh.vertices[mesh.vertices.Length - 2];
			previousLeft = Vector3.Lerp(mesh.vertices[mesh.vertices.Length - 2], p1 + side * brushSize * 0.5f, 0.5f);
			ref Vector3 previousRight = ref mesh.vertices[mesh.vertices.Length - 1];
			previousRight = Vector3.Lerp(mesh.vertices[mesh.vertices.Length - 1], p1 - side * brushSize * 0.5f, 0.5f);
		}
		// The end pair at p2 is always added, so these become the two newest vertices that the
		// next continuing segment builds on.
		mesh.vertices = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), mesh.vertices, new Vector3[]
		{
			p2 - side * brushSize * 0.5f
		});
		mesh.vertices = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), mesh.vertices, new Vector3[]
		{
			p2 + side * brushSize * 0.5f
		});
		int vertexCount = mesh.vertices.Length;
		// With a new start pair the four newest vertices are p1+side, p1-side, p2-side, p2+side,
		// and the two triangles cover that quad; otherwise the previous end pair and the new end
		// pair form the quad.
		if (line.keypoints.Length < 3 || lineAngle > lineBreakLimit)
		{
			mesh.triangles = (int[])RuntimeServices.AddArrays(typeof(int), mesh.triangles, new int[]
			{
				vertexCount - 2,
				vertexCount - 3,
				vertexCount - 4,
				vertexCount - 1,
				vertexCount - 2,
				vertexCount - 4
			});
		}
		else
		{
			mesh.triangles = (int[])RuntimeServices.AddArrays(typeof(int), mesh.triangles, new int[]
			{
				vertexCount - 4,
				vertexCount - 3,
				vertexCount - 2,
				vertexCount - 1,
				vertexCount - 2,
				vertexCount - 3
			});
		}
		// A sharp turn leaves separate quads at the corner, so a dot at p1 rounds it off; it joins
		// the stroke's undo entry so undo hides it with the stroke.
		if (lineAngle > lineBreakLimit)
		{
			undoStack[positionInUndoStack - 1].registeredObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), undoStack[positionInUndoStack - 1].registeredObjects, new GameObject[]
			{
				DrawDot(p1)
			});
		}
		oldLineDirection = direction;
		// Reassigns the mesh to the stroke's filter so the vertex and triangle changes show.
		strokes[strokes.Length - 1].GetComponent<MeshFilter>().sharedMesh = mesh;
	}

	public override void DrawColorIcon()
	{
		// Tints the colour button with the current brush colour, restoring GUI.contentColor
		// afterward so later controls are not tinted.
		Color contentColor = GUI.contentColor;
		GUI.contentColor = brushColor;
		if (GUILayout.Button(colorTexture, iconStyle, new GUILayoutOption[0]))
		{
			ShowColorIconsPanel();
		}
		// GUILayoutUtility.GetLastRect is only meaningful during Repaint, so the rect is captured
		// then.
		if (Event.current.type == EventType.Repaint)
		{
			colorIconRect = GUILayoutUtility.GetLastRect();
		}
		GUI.contentColor = contentColor;
	}

	public override void DrawColorIcons()
	{
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		Color contentColor = GUI.contentColor;
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		for (int i = 0; i < colorsRowNumber; i++)
		{
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			for (int j = 0; j < colorsColumnNumber; j++)
			{
				// Row-major slot index; with 5 columns, row 1 column 2 is slot 7.
				int index = i * colorsColumnNumber + j;
				if (colors.Length > index)
				{
					GUI.contentColor = colors[index];
					if (GUILayout.Button(paletteColorTexture, paletteIconStyle, new GUILayoutOption[0]))
					{
						brushColor = colors[index];
						// Picking a colour closes whichever sub-panel is open.
						if (subPanelType != DrawToolSubPanelType.None)
						{
							subPanelType = DrawToolSubPanelType.None;
						}
					}
				}
				else
				{
					GUILayout.FlexibleSpace();
				}
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
		GUI.contentColor = contentColor;
		GUILayout.EndHorizontal();
	}

	public override void ShowColorIconsPanel()
	{
		// Toggles: a second click on the colour button closes its panel, and opening it replaces
		// the line-width panel.
		subPanelType = ((subPanelType != DrawToolSubPanelType.Color) ? DrawToolSubPanelType.Color : DrawToolSubPanelType.None);
	}

	public override void DrawLineWidthIcon()
	{
		// Maps brushSize to a texture index: 0.5 → 0, 1 → 1, 2.5 → 4.
		int index = (int)(brushSize * 2f - 1f);
		if (GUILayout.Button(lineWidthTexturesActive[index], iconStyle, new GUILayoutOption[0]))
		{
			ShowLineWidthIconsPanel();
		}
		if (Event.current.type == EventType.Repaint)
		{
			lineWidthIconRect = GUILayoutUtility.GetLastRect();
		}
	}

	public override void DrawLineWidthIcons()
	{
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		for (int i = 0; i < lineWidthPanelTextures.Length; i++)
		{
			// In right-to-left layouts the buttons are laid out in reverse order, so the largest
			// width appears first.
			int index = ((!k.data.IsRightToLeft()) ? i : (lineWidthPanelTextures.Length - 1 - i));
			// The active texture marks the button whose size equals the current brushSize exactly.
			if (GUILayout.Button((brushSize != (float)(index + 1) * 0.5f) ? lineWidthPanelTextures[index] : lineWidthPanelTexturesActive[index], lineWidthIconStyle, new GUILayoutOption[0]))
			{
				SetBrushSize((float)(index + 1) * 0.5f);
				if (subPanelType != DrawToolSubPanelType.None)
				{
					subPanelType = DrawToolSubPanelType.None;
				}
			}
		}
		GUILayout.EndHorizontal();
	}

	public override void ShowLineWidthIconsPanel()
	{
		subPanelType = ((subPanelType != DrawToolSubPanelType.LineWidth) ? DrawToolSubPanelType.LineWidth : DrawToolSubPanelType.None);
	}

	/// <summary>
	/// Runs as a coroutine so that, after a click, the toolbar can be hidden and three frames pass
	/// before the screenshot is requested, keeping the toolbar out of the image. The button itself
	/// is drawn in the first synchronous step, inside OnGUI's layout area.
	/// </summary>
	public override IEnumerator DrawScreenshotIcon()
	{
		if (kGlobals.telrilia && hasScreenshot)
		{
			if (GUILayout.Button(screenshotTextureDisabled, iconStyle, new GUILayoutOption[0]))
			{
				takingScreenshot = true;
				// Hides the toolbar while keeping draw mode on; OnScreenshotTaken shows it again.
				SetVisible(false, true);
				yield return StartCoroutine(kUtils.WaitFrames(3));
				k.control.SetScreenshot(true);
			}
		}
	}

	public override void DrawPencilIcon()
	{
		// Turning off goes straight to DoSettingDrawMode, while turning on goes through
		// SetDrawMode so full screen and the menus are handled.
		if (GUILayout.Button((!activeDrawMode) ? pencilTextureDisabled : pencilTextureEnabled, iconStyle, new GUILayoutOption[0]))
		{
			if (activeDrawMode)
			{
				DoSettingDrawMode(false);
			}
			else
			{
				SetDrawMode(true);
			}
		}
	}

	public override bool IsTakingScreenshot()
	{
		return takingScreenshot;
	}

	public override bool GetDrawMode()
	{
		return activeDrawMode;
	}

	public override bool GetQueuedDrawMode()
	{
		return queuedDrawMode;
	}

	/// <summary>
	/// Completes a queued request from SetDrawMode once the control bar has hidden.
	/// </summary>
	public override void OnControlBarHide()
	{
		if (queuedDrawMode)
		{
			queuedDrawMode = false;
			DoSettingDrawMode(true);
		}
	}

	/// <summary>
	/// In full screen, draw mode switches immediately. Otherwise full screen is requested first and
	/// drawing is queued until OnControlBarHide. With a false _state in windowed mode any queued
	/// request is cleared.
	/// </summary>
	public override void SetDrawMode(bool _state)
	{
		if (kGlobals.fullScreen)
		{
			if (k.menuButtonBar != null)
			{
				if (_state)
				{
					k.menuButtonBar.HideImmediate();
					k.windowManager.HideActiveWindowsForDrawing();
					k.pageManager.HidePageImmediate();
				}
				else
				{
					k.menuButtonBar.Show();
				}
			}
			DoSettingDrawMode(_state);
		}
		else
		{
			queuedDrawMode = _state;
			if (k.control != null)
			{
				k.control.SetFullScreen(_state);
			}
			if (k.menuButtonBar != null)
			{
				if (_state)
				{
					k.menuButtonBar.Hide();
					k.windowManager.HideActiveWindowsForDrawing();
					k.pageManager.HidePageImmediate();
				}
				else
				{
					k.menuButtonBar.Show();
				}
			}
		}
	}

	/// <summary>
	/// Defaults to freezing game time while drawing.
	/// </summary>
	public override void DoSettingDrawMode(bool _state)
	{
		DoSettingDrawMode(_state, true);
	}

	/// <summary>
	/// Acts only on a real change. Entering can pause time and freezes the current camera; leaving
	/// restores both, then hides all strokes and empties the undo stack, so the drawing is
	/// discarded.
	/// </summary>
	public override void DoSettingDrawMode(bool _state, bool _freeze)
	{
		if (activeDrawMode != _state)
		{
			activeDrawMode = _state;
			if (activeDrawMode)
			{
				if (_freeze)
				{
					Time.timeScale = 0;
				}
				if (k.cameraManager != null)
				{
					k.cameraManager.GetCurrentCamera().freezed = true;
				}
				if (k.events != null)
				{
					k.events.DoDrawToolPencilClick(true);
				}
			}
			else
			{
				if (_freeze)
				{
					Time.timeScale = 1;
				}
				if (k.cameraManager != null)
				{
					k.cameraManager.GetCurrentCamera().freezed = false;
				}
				if (k.events != null)
				{
					k.events.DoDrawToolPencilClick(false);
				}
				DeleteAll(false);
				CleanUpAndEmptyUndoStack();
			}
		}
	}

	public override void DrawUndoIcon()
	{
		// In right-to-left layouts the undo button shows redo textures and vice versa; the
		// disabled texture appears when nothing is left to undo.
		if (GUILayout.Button((positionInUndoStack <= 0) ? ((!k.data.IsRightToLeft()) ? undoTextureDisabled : redoTextureDisabled) : ((!k.data.IsRightToLeft()) ? undoTextureEnabled : redoTextureEnabled), iconStyle, new GUILayoutOption[0]))
		{
			DoUndo();
		}
	}

	public override void DrawRedoIcon()
	{
		// Redo is available while applied entries are fewer than stored ones.
		if (GUILayout.Button((positionInUndoStack >= undoStack.Length) ? ((!k.data.IsRightToLeft()) ? redoTextureDisabled : undoTextureDisabled) : ((!k.data.IsRightToLeft()) ? redoTextureEnabled : undoTextureEnabled), iconStyle, new GUILayoutOption[0]))
		{
			DoRedo();
		}
	}

	public override void DrawDeleteIcon()
	{
		if (GUILayout.Button(deleteTextureDisabled, iconStyle, new GUILayoutOption[0]))
		{
			// Hides strokes and dots as one undoable step instead of destroying them.
			DeleteAll(false);
		}
	}

	public override void DrawCloseIcon()
	{
		if (GUILayout.Button(closeTextureDisabled, iconStyle, new GUILayoutOption[0]))
		{
			// Closing goes through k.control rather than Hide.
			k.control.SetDrawing(false);
		}
	}

	public override void DrawSeparator()
	{
		GUILayout.Box(separatorTexture, iconStyle, new GUILayoutOption[0]);
	}

	public override void OnGUI()
	{
		// Fading advances even while hidden, so a fade-out continues after visible becomes false.
		// Example: with fadeSpeed 1 at 60 frames per second, alpha moves about 0.017 per frame,
		// about one second from 0 to 1.
		if (fadingState == GUIFadingState.FadingIn)
		{
			currentAlpha = Mathf.Clamp01(currentAlpha + fadeSpeed * Time.deltaTime);
		}
		if (fadingState == GUIFadingState.FadingOut)
		{
			currentAlpha = Mathf.Clamp01(currentAlpha - fadeSpeed * Time.deltaTime);
		}
		if (currentAlpha == 0f || currentAlpha == 1f)
		{
			fadingState = GUIFadingState.None;
		}
		if (!visible)
		{
			return;
		}
		// In VR the toolbar is drawn fully transparent.
		float alpha = ((!kGlobals.vr) ? currentAlpha : 0f);
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
		int width = (int)toolBarRect.width;
		int height = (int)toolBarRect.height;
		// Centres the toolbar in kScreen.rect when it fits, otherwise aligns it to the left edge.
		int x = (int)((toolBarRect.width <= kScreen.rect.width) ? (kScreen.rect.left + kScreen.rect.width * 0.5f - toolBarRect.width * 0.5f) : kScreen.rect.left);
		// Example: height 44 puts the top about 48 pixels above the bottom, or 99 when a visible
		// player needs the space below.
		int y = (int)(kScreen.rect.bottom - toolBarRect.height * ((!hasVisiblePlayer) ? 1.11f : 2.25f));
		toolBarRect = new Rect((float)x, (float)y, (float)width, (float)height);
		GUILayout.BeginArea(toolBarRect, backgroundStyle);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		if (k.data.IsRightToLeft())
		{
			DrawCloseIcon();
			DrawSeparator();
			DrawDeleteIcon();
			DrawRedoIcon();
			DrawUndoIcon();
			// Each OnGUI event starts a new coroutine for the screenshot button.
			StartCoroutine(DrawScreenshotIcon());
			DrawSeparator();
			DrawLineWidthIcon();
			DrawColorIcon();
			DrawPencilIcon();
		}
		else
		{
			DrawPencilIcon();
			DrawColorIcon();
			DrawLineWidthIcon();
			DrawSeparator();
			StartCoroutine(DrawScreenshotIcon());
			DrawUndoIcon();
			DrawRedoIcon();
			DrawDeleteIcon();
			DrawSeparator();
			DrawCloseIcon();
		}
		GUILayout.EndHorizontal();
		if (Event.current.type == EventType.Repaint)
		{
			// Shrinks the toolbar to its measured content plus padding; the new size takes effect
			// on the next event.
			toolBarRect.width = GUILayoutUtility.GetLastRect().width + (float)backgroundStyle.padding.horizontal;
			toolBarRect.height = GUILayoutUtility.GetLastRect().height + (float)backgroundStyle.padding.vertical;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		if (subPanelType != DrawToolSubPanelType.None)
		{
			if (subPanelType == DrawToolSubPanelType.Color)
			{
				// The colour panel sits directly above the toolbar, aligned to its left edge, or
				// to its right edge in right-to-left layouts.
				GUILayout.BeginArea(new Rect((!k.data.IsRightToLeft()) ? toolBarRect.xMin : (toolBarRect.xMin + toolBarRect.width - colorPanelRect.width), toolBarRect.yMin - colorPanelRect.height, colorPanelRect.width, colorPanelRect.height), paletteBackgroundStyle);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				DrawColorIcons();
				GUILayout.EndHorizontal();
				if (Event.current.type == EventType.Repaint)
				{
					colorPanelRect.width = GUILayoutUtility.GetLastRect().width + (float)paletteBackgroundStyle.padding.horizontal;
					colorPanelRect.height = GUILayoutUtility.GetLastRect().height + (float)paletteBackgroundStyle.padding.vertical;
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			}
			else
			{
				// Same placement rule as the colour panel, using the line-width panel's own size.
				GUILayout.BeginArea(new Rect((!k.data.IsRightToLeft()) ? toolBarRect.xMin : (toolBarRect.xMin + toolBarRect.width - lineWidthPanelRect.width), toolBarRect.yMin - lineWidthPanelRect.height, lineWidthPanelRect.width, lineWidthPanelRect.height), lineWidthBackgroundStyle);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				DrawLineWidthIcons();
				GUILayout.EndHorizontal();
				if (Event.current.type == EventType.Repaint)
				{
					// The panel size is measured on Repaint and used to place the panel on the
					// next event.
					lineWidthPanelRect = GUILayoutUtility.GetLastRect();
					lineWidthPanelRect.width = GUILayoutUtility.GetLastRect().width + (float)lineWidthBackgroundStyle.padding.horizontal;
					lineWidthPanelRect.height = GUILayoutUtility.GetLastRect().height + (float)lineWidthBackgroundStyle.padding.vertical;
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			}
		}
		// Restores full opacity so GUI drawn later by other components is not faded.
		Color restoredColor = GUI.color;
		restoredColor.a = 1f;
		GUI.color = restoredColor;
	}

	public override void SetBrushSize(float size)
	{
		brushSize = size;
	}

	/// <summary>
	/// Same index-to-size rule as the panel: id 0 → 0.5, id 4 → 2.5.
	/// </summary>
	public override void SetBrushSizeByLineWidthIndex(int _id)
	{
		SetBrushSize((float)(_id + 1) * 0.5f);
	}

	public override void SetBrushColor(Color _color)
	{
		brushColor = _color;
	}

	/// <summary>
	/// Out-of-range ids leave the colour unchanged.
	/// </summary>
	public override void SetBrushColorByColorIndex(int _id)
	{
		if (colors.Length > _id)
		{
			brushColor = colors[_id];
		}
	}

	/// <summary>
	/// Drops every entry at or past positionInUndoStack; RegisterUndo calls it after incrementing,
	/// so the slot for the new entry may survive and is then overwritten.
	/// </summary>
	public override void RemoveUnnecessaryUndoItems()
	{
		if (undoStack.Length > positionInUndoStack)
		{
			DrawToolUndoStackEntity[] keptItems = new DrawToolUndoStackEntity[0];
			for (int i = 0; i < positionInUndoStack; i++)
			{
				keptItems = (DrawToolUndoStackEntity[])RuntimeServices.AddArrays(typeof(DrawToolUndoStackEntity), keptItems, new DrawToolUndoStackEntity[]
				{
					undoStack[i]
				});
			}
			undoStack = keptItems;
		}
	}

	/// <summary>
	/// Registering a new action discards redo history. Example: with 3 entries and position 1,
	/// position becomes 2, entries 0 and 1 are kept and entry 1 is replaced by the new one.
	/// </summary>
	public override void RegisterUndo(GameObject[] o, DrawToolDrawingEventType e)
	{
		positionInUndoStack++;
		RemoveUnnecessaryUndoItems();
		if (e == DrawToolDrawingEventType.allDeleted && undoStack.Length > 0 && undoStack[undoStack.Length - 1].registeredEvent == DrawToolDrawingEventType.allDeleted)
		{
			return;
		}
		// At the end of the stack the entry is appended; otherwise it overwrites the current slot
		// and later slots are nulled.
		if (positionInUndoStack > undoStack.Length)
		{
			undoStack = (DrawToolUndoStackEntity[])RuntimeServices.AddArrays(typeof(DrawToolUndoStackEntity), undoStack, new DrawToolUndoStackEntity[]
			{
				new DrawToolUndoStackEntity(o, e)
			});
			return;
		}
		undoStack[positionInUndoStack - 1] = new DrawToolUndoStackEntity(o, e);
		for (int i = positionInUndoStack; i < undoStack.Length; i++)
		{
			undoStack[i] = null;
		}
	}

	/// <summary>
	/// Destroys all stroke objects and resets the undo stack, so nothing recorded can be restored
	/// afterward.
	/// </summary>
	public override void CleanUpAndEmptyUndoStack()
	{
		int i = 0;
		GameObject[] strokeObjects = strokes;
		int count = strokeObjects.Length;
		while (i < count)
		{
			Object.DestroyImmediate(strokeObjects[i]);
			i++;
		}
		strokes = new GameObject[0];
		positionInUndoStack = 0;
		undoStack = new DrawToolUndoStackEntity[0];
	}

	/// <summary>
	/// Steps back one entry: undoing a stroke hides its stroke and dots, undoing a delete shows the
	/// hidden objects again.
	/// </summary>
	public override void DoUndo()
	{
		if (positionInUndoStack <= 0)
		{
			return;
		}
		positionInUndoStack--;
		if (undoStack[positionInUndoStack].registeredEvent == DrawToolDrawingEventType.strokeCreated)
		{
			int i = 0;
			GameObject[] objects = undoStack[positionInUndoStack].registeredObjects;
			int count = objects.Length;
			while (i < count)
			{
				objects[i].SetActive(false);
				i++;
			}
		}
		else if (undoStack[positionInUndoStack].registeredEvent == DrawToolDrawingEventType.allDeleted)
		{
			int j = 0;
			GameObject[] deletedObjects = undoStack[positionInUndoStack].registeredObjects;
			int deletedCount = deletedObjects.Length;
			while (j < deletedCount)
			{
				deletedObjects[j].SetActive(true);
				j++;
			}
		}
	}

	/// <summary>
	/// Applies the entry at the current position, the reverse of DoUndo, then advances past it.
	/// </summary>
	public override void DoRedo()
	{
		if (positionInUndoStack >= undoStack.Length)
		{
			return;
		}
		if (undoStack[positionInUndoStack].registeredEvent == DrawToolDrawingEventType.strokeCreated)
		{
			int i = 0;
			GameObject[] objects = undoStack[positionInUndoStack].registeredObjects;
			int count = objects.Length;
			while (i < count)
			{
				objects[i].SetActive(true);
				i++;
			}
		}
		else if (undoStack[positionInUndoStack].registeredEvent == DrawToolDrawingEventType.allDeleted)
		{
			int j = 0;
			GameObject[] deletedObjects = undoStack[positionInUndoStack].registeredObjects;
			int deletedCount = deletedObjects.Length;
			while (j < deletedCount)
			{
				deletedObjects[j].SetActive(false);
				j++;
			}
		}
		positionInUndoStack++;
	}

	/// <summary>
	/// With p true, strokes, dots and their meshes are destroyed and the lists cleared, with no
	/// undo entry. With p false only currently active objects are hidden and collected, so an undo
	/// of the delete restores exactly what was visible.
	/// </summary>
	public override void DeleteAll(bool p)
	{
		GameObject[] hiddenObjects = new GameObject[0];
		int i = 0;
		GameObject[] strokeObjects = strokes;
		int strokeCount = strokeObjects.Length;
		while (i < strokeCount)
		{
			if (p)
			{
				strokeObjects[i].GetComponent<MeshFilter>().mesh = null;
				strokeObjects[i].GetComponent<MeshFilter>().sharedMesh = null;
				Object.DestroyImmediate(strokeObjects[i]);
			}
			else if (strokeObjects[i].activeSelf)
			{
				hiddenObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), hiddenObjects, new GameObject[]
				{
					strokeObjects[i]
				});
				strokeObjects[i].SetActive(false);
			}
			i++;
		}
		int j = 0;
		GameObject[] dotObjects = dots;
		int dotCount = dotObjects.Length;
		while (j < dotCount)
		{
			if (p)
			{
				dotObjects[j].GetComponent<MeshFilter>().mesh = null;
				dotObjects[j].GetComponent<MeshFilter>().sharedMesh = null;
				Object.DestroyImmediate(dotObjects[j]);
			}
			else if (dotObjects[j].activeSelf)
			{
				hiddenObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), hiddenObjects, new GameObject[]
				{
					dotObjects[j]
				});
				dotObjects[j].SetActive(false);
			}
			j++;
		}
		// Stroke meshes are separate Mesh assets, not children, so they are cleared and destroyed
		// explicitly.
		if (p)
		{
			for (int m = 0; m < strokeMeshes.Length; m++)
			{
				strokeMeshes[m].Clear();
				Object.DestroyImmediate(strokeMeshes[m]);
			}
			strokeMeshes = new Mesh[0];
			strokes = new GameObject[0];
			dots = new GameObject[0];
		}
		// A delete that hid nothing records no undo step.
		if (hiddenObjects.Length > 0)
		{
			RegisterUndo(hiddenObjects, DrawToolDrawingEventType.allDeleted);
		}
	}

	/// <summary>
	/// Destroys all drawing first, so the following draw-mode change has nothing left to hide, then
	/// leaves full screen.
	/// </summary>
	public override void Close()
	{
		DeleteAll(true);
		CleanUpAndEmptyUndoStack();
		DoSettingDrawMode(false);
		if (k.control != null)
		{
			k.control.SetFullScreen(false);
		}
	}

	public override void Show()
	{
		// In full screen the toolbar appears at full opacity at once; otherwise it fades in from
		// its current alpha.
		if (kGlobals.fullScreen)
		{
			if (k.popupMenu != null)
			{
				k.popupMenu.HideImmediate();
			}
			currentAlpha = 1f;
		}
		else if (k.popupMenu != null)
		{
			k.popupMenu.Hide();
		}
		fadingState = GUIFadingState.FadingIn;
		visible = true;
		SetDrawMode(true);
	}

	/// <summary>
	/// Starts a fade-out, but visible is false at once, so OnGUI stops drawing before the fade
	/// shows.
	/// </summary>
	public override void Hide()
	{
		fadingState = GUIFadingState.FadingOut;
		visible = false;
		Close();
	}

	/// <summary>
	/// Hiding without _keepEnabled also turns draw mode off; the screenshot flow keeps it on.
	/// </summary>
	public override void SetVisible(bool _visible, bool _keepEnabled)
	{
		visible = _visible;
		if (!_visible && !_keepEnabled)
		{
			SetDrawMode(false);
		}
	}

	public override void SetVisible(bool _visible)
	{
		SetVisible(_visible, false);
	}

	public override bool GetVisible()
	{
		return visible;
	}

	public override void SetHasVisiblePlayer(bool _visible)
	{
		hasVisiblePlayer = _visible;
	}

	public override void UseScreenshot()
	{
		hasScreenshot = true;
	}

	/// <summary>
	/// Restores normal time so a paused game is not left frozen when the tool goes away.
	/// </summary>
	public override void OnDisable()
	{
		Time.timeScale = 1;
	}

	public override void OnDestroy()
	{
		Time.timeScale = 1;
	}

	/// <summary>
	/// Rebuilds every icon texture and style from the current skin. Textures that fail to load are
	/// skipped, so a line-width array can be shorter than five and its indices shift.
	/// </summary>
	public override void UpdateIconsAndStyles()
	{
		Texture2D texture = null;
		lineWidthTextures = new Texture2D[0];
		lineWidthTexturesActive = new Texture2D[0];
		lineWidthPanelTextures = new Texture2D[0];
		lineWidthPanelTexturesActive = new Texture2D[0];
		for (int i = 0; i < lineWidthSizes.Length; i++)
		{
			texture = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Line Width "), lineWidthSizes[i]), " Disable"));
			if (texture != null)
			{
				lineWidthTextures = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), lineWidthTextures, new Texture2D[]
				{
					texture
				});
			}
			texture = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Line Width "), lineWidthSizes[i]), " Enable"));
			if (texture != null)
			{
				lineWidthTexturesActive = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), lineWidthTexturesActive, new Texture2D[]
				{
					texture
				});
			}
			texture = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Line Width Panel "), lineWidthSizes[i]), " Disable"));
			if (texture != null)
			{
				lineWidthPanelTextures = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), lineWidthPanelTextures, new Texture2D[]
				{
					texture
				});
			}
			texture = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Line Width Panel "), lineWidthSizes[i]), " Enable"));
			if (texture != null)
			{
				lineWidthPanelTexturesActive = (Texture2D[])RuntimeServices.AddArrays(typeof(Texture2D), lineWidthPanelTexturesActive, new Texture2D[]
				{
					texture
				});
			}
		}
		colorTexture = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Color"));
		paletteColorTexture = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Palette Color"));
		selectionTexture = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Selection"));
		separatorTexture = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Separator"));
		undoTextureEnabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Undo Disable"));
		undoTextureDisabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Undo Inactive Disable"));
		redoTextureEnabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Redo Disable"));
		redoTextureDisabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Redo Inactive Disable"));
		closeTextureDisabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Close Disable"));
		deleteTextureDisabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Delete Disable"));
		pencilTextureEnabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Pencil Enable"));
		pencilTextureDisabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Pencil Disable"));
		screenshotTextureEnabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Screenshot Enable"));
		screenshotTextureDisabled = k.skinManager.LoadTextureFromSkin(RuntimeServices.op_Addition(kConstants.DRW_TEXTURE_PREFIX, " Screenshot Disable"));
		iconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Icon");
		backgroundStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Background");
		paletteIconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Palette Icon");
		paletteBackgroundStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Palette Background");
		lineWidthIconStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Line Width Icon");
		lineWidthBackgroundStyle = k.skinManager.GetCurrentGUISkin().GetStyle("Draw Tool Line Width Background");
	}

	public override void OnSkinChanged()
	{
		UpdateIconsAndStyles();
	}

	/// <summary>
	/// While drawing, the outgoing camera in _params[0] is unfrozen before the switch, and
	/// OnCameraChanged freezes the incoming one, so only the active camera stays frozen.
	/// </summary>
	public override void OnBeforeCameraChange(object[] _params)
	{
		object param = _params[0];
		// Parameters arrive untyped; Boo's RuntimeServices.Coerce converts them when they are not
		// already camera controls.
		if (!(param is kCameraControl))
		{
			param = RuntimeServices.Coerce(param, typeof(kCameraControl));
		}
		kCameraControl cameraControl = (kCameraControl)param;
		if (activeDrawMode)
		{
			cameraControl.freezed = false;
		}
	}

	public override void OnCameraChanged(object[] _params)
	{
		// The new camera is the second parameter.
		object param = _params[1];
		if (!(param is kCameraControl))
		{
			param = RuntimeServices.Coerce(param, typeof(kCameraControl));
		}
		kCameraControl cameraControl = (kCameraControl)param;
		if (activeDrawMode)
		{
			cameraControl.freezed = true;
		}
	}

	public override void OnScreenshotTaken(object[] _params)
	{
		// Reacts only to screenshots started from this toolbar, showing it again after the
		// capture.
		if (hasScreenshot && takingScreenshot)
		{
			takingScreenshot = false;
			SetVisible(true);
		}
	}
}
