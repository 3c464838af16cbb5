/*
 * Keeps the scene's 2D texts, 3D texts and connector lines in step with language data, text mode,
 * camera and mouse input. Awake fills the text2Ds, text3Ds and lines registries from the scene,
 * and almost every method loops over them. The Add/Remove reference methods keep those registries
 * current afterwards. Initialize then loads content once through GetTextData, which reads JSON or
 * XML nodes. LateUpdate runs the per-frame work: it applies mode changes made elsewhere, turns
 * presses into single or double clicks routed to 2D hit tests before 3D raycasts, and recomputes
 * line offsets. Selection is shared across both text kinds, so at most one text is selected at a
 * time.
 */
using RenderSharp;
using System;

[System.Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Service/System/TextManager")]
public class kTextManager : kAsset
{
	[UnityEngine.HideInInspector]
	public TextResourcesStruct text2DResources = new TextResourcesStruct();

	[UnityEngine.HideInInspector]
	public TextResourcesStruct text3DResources = new TextResourcesStruct();

	[UnityEngine.HideInInspector]
	public kText2D[] text2Ds = new kText2D[0];

	[UnityEngine.HideInInspector]
	public kText3D[] text3Ds = new kText3D[0];

	[UnityEngine.HideInInspector]
	public kLine[] lines = new kLine[0];

	[UnityEngine.HideInInspector]
	public UnityEngine.Color screenshotLineColor = new UnityEngine.Color(0f, 0f, 0f, 1f);

	[UnityEngine.HideInInspector]
	public UnityEngine.Color screenshotTextColor = new UnityEngine.Color(0f, 0f, 0f, 1f);

	/// <summary>
	/// Time window in seconds measured from the first press. A second press inside it makes a
	/// double click. If it runs out with no second press, the single click fires, so single clicks
	/// arrive at least this late.
	/// </summary>
	public float clickDelay = 0.3f;

	/// <summary>
	/// Pixel radius the pointer may drift from the first press before the pending click is dropped;
	/// SetClickDistance overwrites the inspector value in Awake and on resize.
	/// </summary>
	public float clickDistance = 10f;

	/// <summary>
	/// Renderers treated like texts for visibility; Activate/DeactivateObjects toggle their enabled
	/// flag and skip null entries.
	/// </summary>
	public UnityEngine.Renderer[] objectsAsText = new UnityEngine.Renderer[0];

	/// <summary>
	/// May be changed from outside, for example in the inspector; LateUpdate notices the difference
	/// from lastTextMode and applies it through SetTextMode.
	/// </summary>
	public TextMode textMode = TextMode.Common;

	/// <summary>
	/// When true, LateUpdate recomputes every active line's base offset each frame.
	/// </summary>
	public bool dynamicLineOffset = true;

	/// <summary>
	/// Pixel inset subtracted from a 2D text's half extents in CalculateLineOffset when that text
	/// shows a background.
	/// </summary>
	public UnityEngine.RectOffset backgroundRectOffset;

	/// <summary>
	/// Set in Awake to (-6,-6,-2,-2). Because the values are negative, subtracting them enlarges
	/// the edge distance: a half width of 50 becomes 56.
	/// </summary>
	private UnityEngine.RectOffset backgroundRectOffset3D;

	/// <summary>
	/// Lines listed here never enter activeLines, so their offsets are left alone.
	/// </summary>
	public kLine[] excludedLines = new kLine[0];

	public float fadeSpeed = 5f;

	/// <summary>
	/// clicked marks a first press waiting out clickDelay; doubleClicked marks a second press
	/// inside the window. LateUpdate clears both whenever it resolves or abandons a click.
	/// </summary>
	private bool clicked;

	private bool doubleClicked;

	/// <summary>
	/// Time of the first press only; the second press does not reset it, so the double-click window
	/// is measured from the first press.
	/// </summary>
	private float clickTime;

	/// <summary>
	/// Screen position of the first press, used to measure drift in LateUpdate.
	/// </summary>
	private UnityEngine.Vector2 clickPosition = UnityEngine.Vector2.zero;

	private UnityEngine.Vector2 touchBeganPosition = UnityEngine.Vector2.zero;

	private UnityEngine.Vector2 touchEndedPosition = UnityEngine.Vector2.zero;

	/// <summary>
	/// Mode last applied to the texts; comparing it with textMode is how LateUpdate detects outside
	/// changes.
	/// </summary>
	private TextMode lastTextMode = TextMode.Common;

	/// <summary>
	/// With selectedText3D, this holds the single current selection. SetSelected* clears both
	/// before setting one, so they are never both non-null through those paths.
	/// </summary>
	private kText2D selectedText2D;

	private kText3D selectedText3D;

	private UnityEngine.GUITexture guiSelectionComponent;

	/// <summary>
	/// Cached filter of lines, rebuilt by UpdateActiveLines, so the per-frame offset loop does not
	/// re-filter.
	/// </summary>
	private kLine[] activeLines = new kLine[0];

	/// <summary>
	/// Last seen value of kGlobals.texts; a change triggers an activeLines rebuild before offsets
	/// are computed.
	/// </summary>
	private bool globalTextState;

	/// <summary>
	/// Guards SetScreenshotColors so visibility is stored only once until SetOriginalColors clears
	/// it; a second store would record the already hidden state.
	/// </summary>
	private bool hasScreenshotColors;

	/// <summary>
	/// Filled by UpdateOrderForOverlapFade and null until its first call.
	/// </summary>
	private kText2D[] text2DOrderForOverlapFade;

	/// <summary>
	/// Keeps a held Ctrl+C from copying again on each repeated key event.
	/// </summary>
	private bool textCopiedToClipboard;

	private Text2DStickAreaManager text2DStickAreaManager;

	// Line offset variables for custom calculation
	private float worldDistance;
	/// <summary>
	/// These working values are overwritten for each line during CalculateLineOffset and mean
	/// nothing between calls.
	/// </summary>
	private float lineAngle;
	private float virtualDistance;
	private float virtualOffset;
	private float pixelDistanceToEdge;
	private float distanceToEdgeScale;
	private float angleCam;
	private float angleLine;
	private float angleText;
	private float angleUnknown;
	private float textDistance;
	private float centerPointDistance;
	private UnityEngine.Vector3 centerPointDirection;
	private UnityEngine.Vector3 centerPoint;
	private UnityEngine.Vector3 intersectionPoint;
	private UnityEngine.Vector3 tempVector;

	#region Built-in Methods

	public override void Awake()
	{
		// The 3D inset is fixed here rather than exposed, so it is always (-6,-6,-2,-2) once Awake
		// has run.
		backgroundRectOffset3D = new UnityEngine.RectOffset(-6, -6, -2, -2);

		// Syncing first keeps the first LateUpdate from calling SetTextMode before Initialize has
		// applied the mode.
		lastTextMode = textMode;

		// Finds only objects that exist at Awake; texts created later must register through
		// AddText2DReference or AddText3DReference.
		text2Ds = (kText2D[])FindObjectsOfType(typeof(kText2D));
		text3Ds = (kText3D[])FindObjectsOfType(typeof(kText3D));

		lines = (kLine[])FindObjectsOfType(typeof(kLine));

		SetClickDistance();

		// Reuses a stick area manager already on this object and adds one only when none exists,
		// so there is never more than one here.
		text2DStickAreaManager = (Text2DStickAreaManager)gameObject.GetComponent(typeof(Text2DStickAreaManager));
		if (text2DStickAreaManager == null)
		{
			text2DStickAreaManager = (Text2DStickAreaManager)gameObject.AddComponent(typeof(Text2DStickAreaManager));
		}
	}

	public override void Start()
	{
		// Creates the shared selection overlay; it is returned by GetGUISelectionComponent.
		CreateGUISelectionComponent();
	}

	public override void FixedUpdate()
	{

	}

	/// <summary>
	/// Handles Ctrl+C copying of the hint or of the selected text.
	/// </summary>
	public override void OnGUI()
	{
		UnityEngine.Event current;

		// Copying is considered only while a text is selected or a hint object exists.
		if (selectedText2D != null || selectedText3D != null || k.textHint.GetHint() != null)
		{
			current = UnityEngine.Event.current;
			if (current != null && current.type == UnityEngine.EventType.KeyDown && current.control && current.keyCode == UnityEngine.KeyCode.C)
			{
				// Only the first matching KeyDown copies. Any other event reaching the else branch
				// clears the flag, which re-arms the copy.
				if (!textCopiedToClipboard)
				{
					textCopiedToClipboard = true;

					// An enabled hint takes priority over any selected text, and its unwrapped
					// text is copied.
					if (k.textHint.enabled == true)
					{
						kUtils.CopyTextToClipboard(k.textHint.GetHint().textNowrap);
					}
					else
					{
						// Skips the 2D copy when the info page has its own selected text, and on
						// the export page.
						if (k.pageManager.GetCurrentPage() != k.infoPage || (k.pageManager.GetCurrentPage() == k.infoPage && k.infoPage.GetSelectedText() == string.Empty))
						{
							if (k.pageManager.GetCurrentPage() != k.exportPage)
							{
								if (selectedText2D != null)
								{
									// Right-to-left data copies the raw text rather than the
									// displayed string. Newlines become spaces, and the return
									// makes a 2D selection win over a 3D one.
									kUtils.CopyTextToClipboard((!k.data.IsRightToLeft() ? selectedText2D.text : selectedText2D.GetRawText()).Replace("\n", " "));
									return;
								}
							}
						}

						if (k.pageManager.GetCurrentPage() != k.infoPage || (k.pageManager.GetCurrentPage() == k.infoPage && k.infoPage.GetSelectedText() == string.Empty))
						{
							if (k.pageManager.GetCurrentPage() != k.exportPage)
							{
								if (selectedText3D != null)
								{
									// Same page rules as the 2D branch; 3D texts copy the TextMesh
									// string, or the raw text for right-to-left data.
									kUtils.CopyTextToClipboard((!k.data.IsRightToLeft() ? selectedText3D.GetTextMesh().text : selectedText3D.GetRawText()).Replace("\n", " "));
								}
							}
						}
					}
				}
			}
			else
			{
				textCopiedToClipboard = false;
			}
		}
	}

	/// <summary>
	/// Applies outside mode changes, runs the click state machine and updates line offsets, in that
	/// order, once per frame.
	/// </summary>
	public override void LateUpdate()
	{
		float distance;

		if (lastTextMode != textMode)
		{
			SetTextMode(textMode);
		}

		distance = 0f;

		// Presses that k.input.IsMouseFree rejects, given the listed FreeExclude values, are
		// ignored entirely and start no click.
		if (UnityEngine.Input.GetButtonDown("Fire1") && k.input.IsMouseFree(new FreeExclude[] { FreeExclude.GUIElement, FreeExclude.Text2D, FreeExclude.Text3D, FreeExclude.ZoomBar, FreeExclude.ContrastBar }))
		{
			// A press while a click is pending upgrades it to a double click. Otherwise this press
			// starts a new pending click at the current position and time.
			if (clicked)
			{
				clicked = false;
				doubleClicked = true;
			}
			else
			{
				clicked = true;
				doubleClicked = false;
				clickPosition = UnityEngine.Input.mousePosition;
				clickTime = UnityEngine.Time.time;
			}
		}

		if (clicked || doubleClicked)
		{
			// Measures drift from the first press to the current pointer; the Vector3 mouse
			// position converts to Vector2 and drops z.
			distance = UnityEngine.Vector2.Distance(UnityEngine.Input.mousePosition, clickPosition);

			// Moving clickDistance or more cancels any pending click, so a drag never fires a
			// click.
			if (distance >= clickDistance)
			{
				clicked = false;
				doubleClicked = false;
			}
			else if (doubleClicked && distance < clickDistance && UnityEngine.Time.time - clickTime <= clickDelay)
			{
				clicked = false;
				doubleClicked = false;
				DoDoubleClick(UnityEngine.Input.mousePosition);
			}
			else if (distance < clickDistance && UnityEngine.Time.time - clickTime > clickDelay)
			{
				clicked = false;
				doubleClicked = false;
				DoClick(UnityEngine.Input.mousePosition);
			}
		}
		
		if (dynamicLineOffset)
		{
			UpdateLineOffsets();
		}
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Reorders the scene's 2D texts, found fresh rather than from text2Ds, and caches the result
	/// for GetText2DOrderForOverlapFade.
	/// </summary>
	public override void UpdateOrderForOverlapFade()
	{
		int i;
		int j;
		kText2D tempVar;
		kText2D[] objects = (kText2D[])FindObjectsOfType<kText2D>();

		for (i = 0; i < objects.Length - 1; i++)
		{
			for (j = i + 1; j < objects.Length; j++)
			{
				// A later entry moves to slot i when it is farther and visible, or when slot i is
				// invisible. This pushes nearer and invisible texts toward the end.
				if ((GetText2DDistanceFromCamera(objects[i]) < GetText2DDistanceFromCamera(objects[j]) && objects[j].visible) || !objects[i].visible)
				{
					// The swap is skipped when slot i is more opaque. Example: A at 5 units and B
					// at 10 units, both visible with alpha 1, become the order B, A.
					if (!(objects[i].textColor.a > objects[j].textColor.a))
					{
						// Swap
						tempVar = objects[i];
						objects[i] = objects[j];
						objects[j] = tempVar;
					}
				}
			}
		}

		text2DOrderForOverlapFade = objects;
	}

	/// <summary>
	/// Stuck texts are measured from their stuck position instead of their transform.
	/// </summary>
	public override float GetText2DDistanceFromCamera(kText2D t)
	{
		UnityEngine.Vector3 p;
		p = t.transform.position;
		if (t.IsStuck())
		{
			p = t.GetStuckPosition();
		}

		return UnityEngine.Vector3.Distance(p, k.cameraManager.GetCurrentCamera().transform.position);
	}

	/// <summary>
	/// Rebuilds activeLines from lines, keeping those whose own active flag is set and that are not
	/// in excludedLines. Each append allocates a new array.
	/// </summary>
	public override void UpdateActiveLines()
	{
		int i;

		activeLines = new kLine[0];

		for (i = 0; i < lines.Length; i++)
		{
			if (lines[i].gameObject.activeSelf && !IsLineInArray(lines[i], excludedLines))
			{
				activeLines = (kLine[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kLine), activeLines, new kLine[] { lines[i] });
			}
		}
	}

	/// <summary>
	/// Linear scan using Unity object equality; an empty array returns false.
	/// </summary>
	public override bool IsLineInArray(kLine line, kLine[] array)
	{
		int i;

		for (i = 0; i < array.Length; i++)
		{
			if (line == array[i])
			{
				return true;
			}
		}

		return false;
	}

	public override void UpdateLineOffsets()
	{
		int i;

		// When kGlobals.texts toggles, the cache is rebuilt first so it reflects lines changed
		// while texts were off.
		if (globalTextState != kGlobals.texts)
		{
			UpdateActiveLines();
			globalTextState = kGlobals.texts;
		}

		// Offsets are computed only while texts are globally on.
		if (kGlobals.texts == true)
		{
			for (i = 0; i < activeLines.Length; i++)
			{
				CalculateLineOffset(activeLines[i]);
			}
		}
	}

	private void CalculateLineOffset(kLine line)
	{
		kCameraControl camera;
		kText2D text2D;
		kText3D text3D;
		UnityEngine.TextMesh textMesh;
		UnityEngine.Rect bounds;
		UnityEngine.GUITexture background;
		UnityEngine.Vector3 lp1;
		UnityEngine.Vector3 lp2;
		float matching, ratio;
		float HFactor;
		float VFactor;
		UnityEngine.RectOffset rectOffset;
		float rat1;
		float rat2;		
		
		if (line != null)
		{
			if (line.gameObject.activeSelf)
			{
				camera = k.cameraManager.GetCurrentCamera();
				if (line.@base.@object)
				{
					text2D = (kText2D)line.@base.@object.GetComponent(typeof(kText2D));
					text3D = (kText3D)line.@base.@object.GetComponent(typeof(kText3D));
					textMesh = (UnityEngine.TextMesh)line.@base.@object.GetComponent(typeof(UnityEngine.TextMesh));

					// Other texts leave the offset untouched.
					if (text2D || (text3D && text3D.Has2DBehavior()))
					{
						bounds = new UnityEngine.Rect();
						background = null;
						if (text2D)
						{
							background = text2D.GetGUIBackgroundComponent();
						}
						if (background || (text3D && text3D.Has2DBehavior()))
						{
							if (text3D && text3D.Has2DBehavior())
							{
								if (textMesh && textMesh.GetComponent<UnityEngine.BoxCollider>())
								{
									// Projects the two opposite half-size corners of the box
									// collider to the screen. Their difference gives the text's
									// on-screen width and height.
									tempVector = camera.GetComponent<UnityEngine.Camera>().WorldToScreenPoint(text3D.transform.position + text3D.transform.TransformVector(textMesh.GetComponent<UnityEngine.BoxCollider>().size * 0.5f)) - camera.GetComponent<UnityEngine.Camera>().WorldToScreenPoint(text3D.transform.position + text3D.transform.TransformVector(-textMesh.GetComponent<UnityEngine.BoxCollider>().size * 0.5f));
									// Absolute values make the size independent of how the text is
									// rotated relative to the camera.
									tempVector = new UnityEngine.Vector3(UnityEngine.Mathf.Abs(tempVector.x), UnityEngine.Mathf.Abs(tempVector.y), UnityEngine.Mathf.Abs(tempVector.z));

									// Builds a centred rect so that |x| and |y| are half width and
									// half height, the same form read from pixelInset below.
									bounds = new UnityEngine.Rect(tempVector.x*-0.5f, tempVector.y*-0.5f, tempVector.x, tempVector.y);
								}
							}
							else if (background)
							{
								bounds = background.pixelInset;
							}

							// lp1 is the line's own end; lp2 is the text end attached to the base.
							lp1 = line.transform.position;
							lp2 = line.@base.@object.transform.position;

							worldDistance = UnityEngine.Vector3.Distance(lp1, lp2);
							lineAngle = UnityEngine.Vector3.Angle(camera.transform.position - lp1, lp2 - lp1);
							// worldDistance times the sine of the angle at lp1 is the distance
							// from lp2 to the line running from lp1 toward the camera.
							virtualDistance = worldDistance * UnityEngine.Mathf.Sin(lineAngle * UnityEngine.Mathf.PI / 180);

							UnityEngine.Vector3 sp1 = camera.GetComponent<UnityEngine.Camera>().WorldToScreenPoint(lp1);
							UnityEngine.Vector3 sp2 = camera.GetComponent<UnityEngine.Camera>().WorldToScreenPoint(lp2);

							matching = 0f;
							ratio = 0f;
							HFactor = 0f;
							VFactor = 0f;
							pixelDistanceToEdge = 0f;
							distanceToEdgeScale = 0f;
							// 2D texts without a background use a zero inset; a background applies
							// backgroundRectOffset.
							rectOffset = ((text2D && text2D.background) ? backgroundRectOffset : new UnityEngine.RectOffset(0, 0, 0, 0));

							if (text3D && text3D.Has2DBehavior())
							{
								// A 3D text with 2D behaviour uses the 3D inset when it has a
								// background or any selection state.
								if (text3D.background || text3D.GetSelectedState() != TextSelectedState.None)
								{
									rectOffset = backgroundRectOffset3D;
								}
							}

							rat1 = (bounds.width + 0) / (bounds.height + 0);
							rat2 = UnityEngine.Mathf.Abs(sp1.x - sp2.x) / UnityEngine.Mathf.Abs(sp1.y - sp2.y);
							matching = UnityEngine.Mathf.Abs(sp1.x - sp2.x);
							ratio = UnityEngine.Mathf.Abs(sp1.y - sp2.y);

							// Intersection with a vertical edge: the inset side is chosen by the
							// line's horizontal direction on screen. The vertical rise at that
							// edge is HFactor scaled by dy/dx.
							if (sp1.x <= sp2.x)
							{
								HFactor = UnityEngine.Mathf.Abs(bounds.x) - rectOffset.left;
							}
							else
							{
								HFactor = UnityEngine.Mathf.Abs(bounds.x) - rectOffset.right;
							}

							VFactor = (HFactor / matching) * ratio;

							// Example: half size 50x10, zero inset, screen dx=100 and dy=50. This
							// edge gives H=50 and V=25, a length of about 55.9.
							pixelDistanceToEdge = UnityEngine.Mathf.Sqrt((HFactor * HFactor) + (VFactor * VFactor));

							matching = UnityEngine.Mathf.Abs(sp1.y - sp2.y);
							ratio = UnityEngine.Mathf.Abs(sp1.x - sp2.x);

							// Same test against a horizontal edge, with the axes swapped. In the
							// example H=10 and V=10*100/50=20, a length of about 22.4.
							if (sp1.y <= sp2.y)
							{
								HFactor = UnityEngine.Mathf.Abs(bounds.y) - rectOffset.bottom;
							}
							else
							{
								HFactor = UnityEngine.Mathf.Abs(bounds.y) - rectOffset.top;
							}

							VFactor = (HFactor / matching) * ratio;

							// The nearer edge is where the line actually leaves the rect; in the
							// example the minimum is 22.4.
							pixelDistanceToEdge = UnityEngine.Mathf.Min(pixelDistanceToEdge, UnityEngine.Mathf.Sqrt((HFactor * HFactor) + (VFactor * VFactor)));

							// Example continued: 22.4 divided by the screen length of about 111.8
							// gives 0.2 of the line.
							distanceToEdgeScale = pixelDistanceToEdge / UnityEngine.Vector2.Distance(sp1, sp2);
							virtualOffset = virtualDistance * distanceToEdgeScale;
							angleLine = UnityEngine.Vector3.Angle(camera.transform.position - lp1, lp2 - lp1);
							angleText = UnityEngine.Vector3.Angle(camera.transform.position - lp2, lp1 - lp2);
							// By Pythagoras this is the distance from lp1 to the foot of the
							// perpendicular from lp2 on the lp1–camera line.
							centerPointDistance = UnityEngine.Mathf.Sqrt(UnityEngine.Mathf.Pow(worldDistance, 2) - UnityEngine.Mathf.Pow(virtualDistance, 2));
							
							// Places the foot toward the camera when the angle at lp1 is smaller
							// than the angle at lp2, and away from it otherwise.
							if (angleLine < angleText)
							{
								centerPointDirection = (camera.transform.position - lp1).normalized;
							}
							else
							{
								centerPointDirection = (lp1 - camera.transform.position).normalized;
							}

							centerPoint = lp1 + centerPointDirection * centerPointDistance;
							// Moves from the text toward that foot by the screen fraction of the
							// perpendicular distance, giving a point whose view ray marks the
							// edge.
							intersectionPoint = lp2 + (centerPoint - lp2).normalized * virtualOffset;
							angleCam = UnityEngine.Vector3.Angle(intersectionPoint - camera.transform.position, lp2 - camera.transform.position);
							// Third angle of the triangle formed by the camera, lp2 and the point
							// where that view ray crosses the line.
							angleUnknown = 180 - angleCam - angleText;
							textDistance = UnityEngine.Vector3.Distance(lp2, camera.transform.position);

							// Law of sines: textDistance * sin(angleCam) / sin(angleUnknown) is
							// the length from lp2 to the crossing. It is negated so the offset
							// points back along the line.
							line.@base.offset = UnityEngine.Mathf.Sin(angleCam * UnityEngine.Mathf.PI / 180) * (textDistance / UnityEngine.Mathf.Sin(angleUnknown * UnityEngine.Mathf.PI / 180)) * -1;

							// Positive results are clamped to zero, so the base end is never
							// pushed past the text.
							if (line.@base.offset > 0)
							{
								line.@base.offset = 0;
							}
						}
					}
				}
			}
			else
			{
				// A line that went inactive while cached triggers a rebuild; the new list takes
				// effect from the next call.
				UpdateActiveLines();
			}
		}
	}

	/// <summary>
	/// Runs the base initialization first. The content setup then runs once, guarded by
	/// initialized: apply the mode to both text kinds, load texts, then fonts and textures.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		if (!initialized)
		{
			SetTextModeText2D(textMode);
			SetTextModeText3D(textMode);
			lastTextMode = textMode;
			UpdateTexts();
			UpdateFonts();
			UpdateTextures();

			initialized = true;
		}
	}

	/// <summary>
	/// Duplicates are ignored, and a new array replaces the old one.
	/// </summary>
	public override void AddText2DReference(kText2D text2D)
	{
		if (!Boo.Lang.Runtime.RuntimeServices.op_Member(text2D, text2Ds))
		{
			text2Ds = (kText2D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText2D), text2Ds, new kText2D[] { text2D });
		}
	}

	/// <summary>
	/// Rebuilds the registry without every entry equal to the argument. An unknown text leaves the
	/// contents unchanged but still swaps in a new array.
	/// </summary>
	public override void RemoveText2DReference(kText2D text2D)
	{
		int i;
		kText2D[] newTexts;

		newTexts = new kText2D[0];

		for (i = 0; i < text2Ds.Length; i++)
		{
			if (text2D != text2Ds[i])
			{
				newTexts = (kText2D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText2D), newTexts, new kText2D[] { text2Ds[i] });
			}
		}

		text2Ds = newTexts;
	}

	public override void AddText3DReference(kText3D text3D)
	{
		if (!Boo.Lang.Runtime.RuntimeServices.op_Member(text3D, text3Ds))
		{
			text3Ds = (kText3D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText3D), text3Ds, new kText3D[] { text3D });
		}
	}

	public override void RemoveText3DReference(kText3D text3D)
	{
		int i;
		kText3D[] newTexts;

		newTexts = new kText3D[0];

		for (i = 0; i < text3Ds.Length; i++)
		{
			if (text3D != text3Ds[i])
			{
				newTexts = (kText3D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText3D), newTexts, new kText3D[] { text3Ds[i] });
			}
		}

		text3Ds = newTexts;
	}

	public override void AddLineReference(kLine line)
	{
		if (!Boo.Lang.Runtime.RuntimeServices.op_Member(line, lines))
		{
			lines = (kLine[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kLine), lines, new kLine[] { line });
		}
	}

	public override void RemoveLineReference(kLine line)
	{
		int i;
		kLine[] newLines;

		newLines = new kLine[0];

		for (i = 0; i < lines.Length; i++)
		{
			if (line != lines[i])
			{
				newLines = (kLine[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kLine), newLines, new kLine[] { lines[i] });
			}
		}

		lines = newLines;
	}

	/// <summary>
	/// Reads texts[group][id]. A missing key throws inside the indexer, gets logged as a warning
	/// and yields an empty TextData. A null source returns an empty TextData with no warning. The
	/// result is never null.
	/// </summary>
	public override TextData GetTextData(LitJson.JsonData jsonData, string dataGroupId, string dataId)
	{
		TextData textData;

		textData = new TextData();

		if (jsonData != null)
		{
			try
			{
				textData.JsonToObject(jsonData["texts"][dataGroupId][dataId]);
			}
			catch (Exception)
			{
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (" + dataGroupId + "/" + dataId + ")", this);
			}
		}

		return textData;
	}

	/// <summary>
	/// Same as above with a numeric position inside the group; an index out of range is caught the
	/// same way.
	/// </summary>
	public override TextData GetTextData(LitJson.JsonData jsonData, string dataGroupId, int dataIndex)
	{
		TextData textData;

		textData = new TextData();

		if (jsonData != null)
		{
			try
			{
				textData.JsonToObject(jsonData["texts"][dataGroupId][dataIndex]);
			}
			catch (Exception)
			{
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (" + dataGroupId + "/" + dataIndex + ")", this);
			}
		}

		return textData;
	}

	/// <summary>
	/// Ungrouped lookup texts[id], with the same empty-result fallback.
	/// </summary>
	public override TextData GetTextData(LitJson.JsonData jsonData, string dataId)
	{
		TextData textData;

		textData = new TextData();

		if (jsonData != null)
		{
			try
			{
				textData.JsonToObject(jsonData["texts"][dataId]);
			}
			catch (Exception)
			{
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (" + dataId + ")", this);
			}
		}

		return textData;
	}

	/// <summary>
	/// Ungrouped lookup by index into texts.
	/// </summary>
	public override TextData GetTextData(LitJson.JsonData jsonData, int dataIndex)
	{
		TextData textData;

		textData = new TextData();

		if (jsonData != null)
		{
			try
			{
				textData.JsonToObject(jsonData["texts"][dataIndex]);
			}
			catch (Exception)
			{
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGKEY + " (" + dataIndex + ")", this);
			}
		}

		return textData;
	}

	/// <summary>
	/// Chooses the overload by which keys are set: group plus id, group plus index, id alone, or
	/// index alone. For example, an empty group and empty id read texts[dataIndex].
	/// </summary>
	public override TextData GetTextData(LitJson.JsonData jsonData, string dataGroupId, string dataId, int dataIndex)
	{
		TextData textData;

		textData = null;

		if (!kUtils.StringEmpty(dataGroupId))
		{
			if (!kUtils.StringEmpty(dataId))
			{
				textData = GetTextData(jsonData, dataGroupId, dataId);
			}
			else
			{
				textData = GetTextData(jsonData, dataGroupId, dataIndex);
			}
		}
		else
		{
			if (!kUtils.StringEmpty(dataId))
			{
				textData = GetTextData(jsonData, dataId);
			}
			else
			{
				textData = GetTextData(jsonData, dataIndex);
			}
		}

		return (textData != null ? textData : new TextData());
	}

	/// <summary>
	/// Reads children[parentIndex].children[childIndex]. A bad index is caught and logged, and an
	/// empty TextData is returned.
	/// </summary>
	public override TextData GetTextData(XMLNode xmlNode, int parentIndex, int childIndex)
	{
		TextData textData;

		textData = new TextData();

		if (xmlNode != null)
		{
			try
			{
				textData.XMLToObject(xmlNode.children[parentIndex].children[childIndex]);
			}
			catch (Exception)
			{
				Debug.LogWarning(kLogMessages.WRN_TEXT_DATA_MISSINGATTR + " (" + parentIndex + ", " + childIndex + ")", this);
			}
		}

		return textData;
	}

	/// <summary>
	/// Checks bounds at each level instead of relying on exceptions. It returns an empty string
	/// when the language XML, either child or the translation_id attribute is absent.
	/// </summary>
	public override string GetTranslationId(int parentIndex, int childIndex)
	{
		string translationId;
		XMLNode dataXML;

		translationId = string.Empty;

		if (kData.language.dataXML != null)
		{
			dataXML = kData.language.dataXML;

			if (dataXML != null)
			{
				if (dataXML.children.Length > parentIndex)
				{
					XMLNode parentNode = dataXML.children[parentIndex];

					if (parentNode != null)
					{
						if (parentNode.children.Length > childIndex)
						{
							XMLNode childNode = parentNode.children[childIndex];

							if (childNode.HasAttribute("translation_id"))
							{
								translationId = childNode.attributes["translation_id"];
							}
						}
					}
				}
			}
		}

		return translationId;
	}

	/// <summary>
	/// Returns false only for grey shades darker than 0.51 with equal channels. For example,
	/// (0.5,0.5,0.5) is false, while (0.6,0.6,0.6) and (0.2,0.3,0.2) are true.
	/// </summary>
	public override bool IsBackgroundColored(UnityEngine.Color bgColor)
	{
		return (!(bgColor.r < 0.51f && bgColor.g < 0.51f && bgColor.b < 0.51f && bgColor.r == bgColor.g && bgColor.r == bgColor.b && bgColor.b == bgColor.g));
	}

	public override void ClearTexts()
	{
		ClearText2DTexts();
		ClearText3DTexts();
	}

	public override void UpdateTexts()
	{
		UpdateText2DTexts();
		UpdateText3DTexts();
	}

	public override UnityEngine.GUITexture GetGUISelectionComponent()
	{
		return guiSelectionComponent;
	}

	public override void SetRelativeFontSize(float relativeFontSize)
	{
		kText2D text2D;
		kText3D text3D;
		int i;
		kText2D[] textList2D;
		int textLength2D;
		kText3D[] textList3D;
		int textLength3D;

		i = 0;
		textList2D = text2Ds;
		textLength2D = textList2D.Length;

		while (i < textLength2D)
		{
			text2D = textList2D[i];
			// Texts receive the size truncated to an int, so 1.9 becomes 1. The control and the
			// event below still get the float.
			text2D.SetRelativeFontSize((int)relativeFontSize);
			i++;
		}

		i = 0;
		textList3D = text3Ds;
		textLength3D = textList3D.Length;

		while (i < textLength3D)
		{
			text3D = textList3D[i];
			text3D.SetRelativeFontSize((int)relativeFontSize);
			i++;
		}

		k.control.SetFontSize(relativeFontSize, SenderType.Value);
		k.events.DoRelativeFontSizeChanged(relativeFontSize);
	}

	/// <summary>
	/// Applies a mode to all texts, reloads their content and broadcasts the change.
	/// </summary>
	public override void SetTextMode(TextMode _textMode, bool resetTextGame)
	{
		// Game mode is refused when the game cannot play. Reverting textMode to lastTextMode stops
		// LateUpdate from retrying every frame.
		if (_textMode == TextMode.Game && k.textGame.CanPlay() == false)
		{
			textMode = lastTextMode;
		}
		else
		{
			// Leaving Game, or re-entering it, stops the running game only when resetTextGame is
			// set.
			if (lastTextMode == TextMode.Game)
			{
				if (resetTextGame)
				{
					k.textGame.Stop(false);
				}
			}

			SetTextModeText2D(_textMode);
			SetTextModeText3D(_textMode);

			textMode = _textMode;
			lastTextMode = _textMode;

			// Texts are switched and reloaded before the game starts, so it starts on current
			// content.
			UpdateTexts();

			if (_textMode == TextMode.Game && k.textGame.CanPlay())
			{
				if (resetTextGame)
				{
					k.textGame.Play();
				}
			}

			k.control.SetTextMode(_textMode, SenderType.Value);
			k.events.DoTextModeChanged(_textMode);
		}
	}

	/// <summary>
	/// The default path resets the text game.
	/// </summary>
	public override void SetTextMode(TextMode _textMode)
	{
		SetTextMode(_textMode, true);
	}

	public override kText2D GetText2DByGUIElement(UnityEngine.GUIElement guiElement)
	{
		kText2D result;
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text;

		result = null;

		// Inactive texts are skipped; the first text owning any of its six GUI parts wins.
		if (guiElement)
		{
			i = 0;
			textList = text2Ds;
			textLength = textList.Length;
			
			while (i < textLength)
			{
				text = textList[i];
				if (text.gameObject.activeInHierarchy)
				{
					if (guiElement == text.GetGUITextComponent() || guiElement == text.GetGUIBackgroundComponent() || guiElement == text.GetGUISelectionComponent() || guiElement == text.GetGUIFlagComponent() || guiElement == text.GetGUIHintComponent() || guiElement == text.GetGUILinkComponent())
					{
						result = text;
						break;
					}
				}

				i++;
			}
		}

		return result;
	}

	/// <summary>
	/// Searches inactive texts too and returns the first match, or null.
	/// </summary>
	public override kText2D GetText2DByTranslationId(string _translationId)
	{
		kText2D result;
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text;

		result = null;

		i = 0;
		textList = text2Ds;
		textLength = textList.Length;
		
		while (i < textLength)
		{
			text = textList[i];
			if (kUtils.StringsEqual(text.GetTranslationId(), _translationId))
			{
				result = text;
				break;
			}

			i++;
		}

		return result;
	}

	public override kText3D GetText3DByTranslationId(string _translationId)
	{
		kText3D result;
		int i;
		kText3D[] textList;
		int textLength;
		kText3D text;

		result = null;

		i = 0;
		textList = text3Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text = textList[i];
			if (kUtils.StringsEqual(text.GetTranslationId(), _translationId))
			{
				result = text;
				break;
			}

			i++;
		}

		return result;
	}

	/// <summary>
	/// Matches the text's own collider or the collider of its flag, hint or link object; inactive
	/// texts are skipped.
	/// </summary>
	public override kText3D GetText3DByCollider(UnityEngine.Collider _collider)
	{
		kText3D result;
		int i;
		kText3D[] textList;
		int textLength;
		kText3D text;
		UnityEngine.GameObject flag;
		UnityEngine.GameObject hint;
		UnityEngine.GameObject link;
		
		result = null;

		if (_collider)
		{
			i = 0;
			textList = text3Ds;
			textLength = textList.Length;
			
			while (i < textLength)
			{
				text = textList[i];
				if (text.gameObject.activeInHierarchy)
				{
					flag = text.GetFlagObject();
					hint = text.GetHintObject();
					link = text.GetLinkObject();
					
					if (_collider == text.GetComponent<UnityEngine.Collider>() || (flag && _collider == flag.GetComponent<UnityEngine.Collider>()) || (hint && _collider == hint.GetComponent<UnityEngine.Collider>()) || (link && _collider == link.GetComponent<UnityEngine.Collider>()))
					{
						result = text;
						break;
					}
				}

				i++;
			}
		}

		return result;
	}

	public override bool IsText2D(UnityEngine.Component component)
	{
		// Exact type comparison, so a subclass of kText2D returns false.
		return (component ? component.GetType() == typeof(kText2D) == true : false);
	}

	public override bool IsText3D(UnityEngine.Component component)
	{
		return (component ? component.GetType() == typeof(kText3D) == true : false);
	}

	public override void ClearSelected()
	{
		ClearSelectedText2D();
		ClearSelectedText3D();
	}

	public override TextMode TextModeStringToEnum(string modeString)
	{
		TextMode mode;
		string textMode;

		mode = TextMode.Common;
		// Trimmed and lower-cased before comparing with the constants. Anything unrecognised
		// becomes Common, and no string maps to Game.
		textMode = modeString.Trim().ToLower();

		if (textMode == kConstants.TEXTMODE_EXTRAVISIBLE)
		{
			mode = TextMode.ExtraVisible;
		}
		else if (textMode == kConstants.TEXTMODE_EXTRAHIDDEN)
		{
			mode = TextMode.ExtraHidden;
		}
		else
		{
			mode = TextMode.Common;
		}

		return mode;
	}

	/// <summary>
	/// Game and every other unlisted mode map to the common string, so Game does not survive a
	/// round trip through the two converters.
	/// </summary>
	public override string TextModeEnumToString(TextMode modeEnum)
	{
		string mode;
		TextMode textMode;

		mode = kConstants.TEXTMODE_COMMON;
		textMode = modeEnum;

		if (textMode == TextMode.ExtraVisible)
		{
			mode = kConstants.TEXTMODE_EXTRAVISIBLE;
		}
		else if (textMode == TextMode.ExtraHidden)
		{
			mode = kConstants.TEXTMODE_EXTRAHIDDEN;
		}
		else
		{
			mode = kConstants.TEXTMODE_COMMON;
		}

		return mode;
	}

	public override void DeactivateTexts()
	{
		// Defaults to animated rather than immediate deactivation.
		DeactivateTexts(false);
	}

	public override void DeactivateTexts(bool setImmediately)
	{
		DeactivateText2Ds(setImmediately);
		DeactivateText3Ds(setImmediately);
	}

	public override void DeactivateText2Ds()
	{
		DeactivateText2Ds(false);
	}

	public override void DeactivateText2Ds(bool setImmediately)
	{
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text;

		i = 0;
		textList = text2Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text = textList[i];
			text.SetActive(false, setImmediately);
			i++;
		}
	}

	public override void DeactivateText3Ds()
	{
		DeactivateText3Ds(false);
	}

	public override void DeactivateText3Ds(bool setImmediately)
	{
		int i;
		kText3D[] textList;
		int textLength;
		kText3D text;

		i = 0;
		textList = text3Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text = textList[i];
			text.SetActive(false, setImmediately);
			i++;
		}
	}

	public override void DeactivateLines()
	{
		int i;
		kLine[] lineList;
		int lineLength;
		kLine line;

		i = 0;
		lineList = lines;
		lineLength = lineList.Length;

		while (i < lineLength)
		{
			line = lineList[i];
			line.SetActive(false);
			i++;
		}

		// Refreshes the cache because every line's active state has just changed.
		UpdateActiveLines();
	}

	public override void DeactivateObjects()
	{
		int i;

		for (i = 0; i < objectsAsText.Length; i++)
		{
			if (objectsAsText[i])
			{
				objectsAsText[i].enabled = false;
			}
		}
	}

	public override void ActivateTexts()
	{
		ActivateText2Ds();
		ActivateText3Ds();
	}

	public override void ActivateTexts(kCameraControl cam)
	{
		ActivateTexts(cam, false);
	}

	public override void ActivateTexts(kCameraControl cam, bool setImmediately)
	{
		ActivateText2Ds(cam, setImmediately);
		ActivateText3Ds(cam, setImmediately);
	}

	/// <summary>
	/// Switches at once when the current camera transition changes the layer mask; otherwise the
	/// change animates.
	/// </summary>
	public override void ActivateText2Ds(kCameraControl cam)
	{
		bool setImmediately = false;

		TransitionStruct transition = k.cameraManager.GetCurrentTransition();
		if (transition != null && transition.transitionType == TransitionType.LayerMaskChange)
		{
			setImmediately = true;
		}

		ActivateText2Ds(cam, setImmediately);
	}

	/// <summary>
	/// Shows texts on layers in the mask and hides the rest. SetActive is called only when the
	/// state actually changes.
	/// </summary>
	public override void ActivateText2Ds(kCameraControl cam, bool setImmediately)
	{
		int layerMask = cam.GetComponent<UnityEngine.Camera>().cullingMask;
		TransitionStruct transition = k.cameraManager.GetCurrentTransition();
		// A non-zero layer mask on the current transition overrides the camera's culling mask.
		if (transition != null && transition.layerMask != 0)
		{
			layerMask = transition.layerMask;
		}
		
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text;

		i = 0;
		textList = text2Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text = textList[i];
			if (cam != null && kUtils.IsLayerInLayerMask(text.gameObject.layer, layerMask))
			{
				if (!text.gameObject.activeInHierarchy)
				{
					text.SetActive(true, setImmediately);
				}
			}
			else
			{
				if (text.gameObject.activeInHierarchy)
				{
					text.SetActive(false, setImmediately);
				}
			}

			i++;
		}
	}

	public override void ActivateText2Ds()
	{
		kCameraControl cam;

		cam = k.cameraManager.GetCurrentCamera();

		if (cam)
		{
			ActivateText2Ds(cam);
		}
	}

	/// <summary>
	/// Unlike the 2D version, this only activates matching texts: texts outside the mask keep their
	/// state, and no transition mask is consulted.
	/// </summary>
	public override void ActivateText3Ds(kCameraControl cam)
	{
		int i;
		kText3D[] textList;
		int textLength;
		kText3D text;

		i = 0;
		textList = text3Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text = textList[i];
			if (cam != null && kUtils.IsLayerInLayerMask(text.gameObject.layer, cam.GetComponent<UnityEngine.Camera>().cullingMask))
			{
				if (!text.gameObject.activeInHierarchy)
				{
					text.SetActive(true);
				}
			}
			i++;
		}
	}

	public override void ActivateText3Ds(kCameraControl cam, bool setImmediately)
	{
		int i;
		kText3D[] textList;
		int textLength;
		kText3D text;
		
		i = 0;
		textList = text3Ds;
		textLength = textList.Length;
		
		while (i < textLength)
		{
			text = textList[i];
			if (cam != null && kUtils.IsLayerInLayerMask(text.gameObject.layer, cam.GetComponent<UnityEngine.Camera>().cullingMask))
			{
				if (!text.gameObject.activeInHierarchy)
				{
					text.SetActive(true, setImmediately);
				}
			}
			i++;
		}
	}

	public override void ActivateText3Ds()
	{
		kCameraControl cam;

		cam = k.cameraManager.GetCurrentCamera();

		if (cam)
		{
			ActivateText3Ds(cam);
		}
	}

	public override void ActivateLines(kCameraControl cam)
	{
		int i;
		kLine[] lineList;
		int lineLength;
		kLine line;

		i = 0;
		lineList = lines;
		lineLength = lineList.Length;

		while (i < lineLength)
		{
			line = lineList[i];
			if (cam != null && kUtils.IsLayerInLayerMask(line.gameObject.layer, cam.GetComponent<UnityEngine.Camera>().cullingMask))
			{
				if (!line.gameObject.activeInHierarchy)
				{
					line.SetActive(true);
				}
			}
			i++;
		}

		// Refreshes the cache after lines were switched on.
		UpdateActiveLines();
	}

	public override void ActivateLines()
	{
		kCameraControl cam;
		
		cam = k.cameraManager.GetCurrentCamera();
		
		if (cam)
		{
			ActivateLines(cam);
		}
	}

	/// <summary>
	/// Enables renderers whose layer is in the camera mask; the rest keep their state.
	/// </summary>
	public override void ActivateObjects(kCameraControl cam)
	{
		int i;

		for (i = 0; i < objectsAsText.Length; i++)
		{
			if (objectsAsText[i] && cam)
			{
				if (kUtils.IsLayerInLayerMask(objectsAsText[i].gameObject.layer, cam.GetComponent<UnityEngine.Camera>().cullingMask))
				{
					if (objectsAsText[i].enabled == false)
					{
						objectsAsText[i].enabled = true;
					}
				}
			}
		}
	}

	public override void ActivateObjects()
	{
		kCameraControl cam;

		cam = kService.cameraManager.GetCurrentCamera();

		if (cam)
		{
			ActivateObjects(cam);
		}
	}

	/// <summary>
	/// Hides texts and lines for an image capture, storing each one's previous visibility first.
	/// Text type hides all texts. Quiz also hides every registered line. Other types only set the
	/// flag and raise the event.
	/// </summary>
	public override void SetScreenshotColors(ImageDropType type)
	{
		UnityEngine.Vector3 p;
		int j, lineIndex;
		kText2D[] textList2D;
		int textLength2D;
		kText2D text2D;
		kLine[] lineList2;
		int lineLength2;
		kLine line2;
		kText3D[] textList3D;
		int textLength3D;
		kText3D text3D;
		kText2D[] textList3;
		int textLength3;
		kText2D text3;
		kLine[] lineList3;
		int lineLength3;
		kLine line3;
		kText3D[] textList4;
		int textLength4;
		kText3D text4;
		object[] args;

		if (!hasScreenshotColors)
		{
			hasScreenshotColors = true;

			if (type == ImageDropType.Text)
			{
				j = 0;
				textList3 = text2Ds;
				textLength3 = textList3.Length;

				while (j < textLength3)
				{
					text3 = textList3[j];
					text3.StoreVisible();
					text3.visible = false;
					p = text3.GetGUITextComponent().transform.position;

					// For an on-screen, non-fixed, sufficiently opaque 2D text, only lines whose
					// base is attached to this text are hidden. Viewport coordinates run from 0 to
					// 1.
					if (!text3.@fixed && text3.GetGUITextComponent().material.color.a > kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD && p.x >= 0f && p.x <= 1f && p.y >= 0f && p.y <= 1f)
					{
						lineIndex = 0;
						lineList3 = text3.lines;
						lineLength3 = lineList3.Length;

						while (lineIndex < lineLength3)
						{
							line3 = lineList3[lineIndex];
							if (line3 && line3.@base.@object == text3.gameObject)
							{
								line3.StoreVisible();
								line3.visible = false;
							}

							lineIndex++;
						}

						j++;
						continue;
					}

					// Every other 2D text hides all lines in its list.
					lineIndex = 0;
					lineList3 = text3.lines;
					lineLength3 = lineList3.Length;

					while (lineIndex < lineLength3)
					{
						line3 = lineList3[lineIndex];
						if (line3)
						{
							line3.StoreVisible();
							line3.visible = false;
						}

						lineIndex++;
					}

					j++;
				}

				j = 0;
				textList4 = text3Ds;
				textLength4 = textList4.Length;

				while (j < textLength4)
				{
					text4 = textList4[j];
					text4.StoreVisible();
					text4.visible = false;
					j++;
				}
			}
			else if (type == ImageDropType.Quiz)
			{
				j = 0;
				textList2D = text2Ds;
				textLength2D = textList2D.Length;

				while (j < textLength2D)
				{
					text2D = textList2D[j];
					text2D.StoreVisible();
					text2D.visible = false;
					j++;
				}

				j = 0;
				lineList2 = lines;
				lineLength2 = lineList2.Length;

				while (j < lineLength2)
				{
					line2 = lineList2[j];
					line2.StoreVisible();
					line2.visible = false;
					j++;
				}

				j = 0;
				textList3D = text3Ds;
				textLength3D = textList3D.Length;

				while (j < textLength3D)
				{
					text3D = textList3D[j];
					text3D.StoreVisible();
					text3D.visible = false;
					j++;
				}
			}

			args = new object[] { type, null };

			k.events.DoCustomEvent("OnScreenshotModeEnabled", args);
		}
	}

	/// <summary>
	/// Undoes SetScreenshotColors. Screenshot, Hint and Info restore original text colours,
	/// backgrounds and line colours, while Text and Quiz restore stored visibility. Every path
	/// clears the flag and raises the disabled event.
	/// </summary>
	public override void SetOriginalColors(ImageDropType type)
	{
		if (type == ImageDropType.Screenshot || type == ImageDropType.Hint || type == ImageDropType.Info)
		{
			int i;
			kText2D[] textList;
			int textLength;
			kText2D text;
			kLine[] lineList;
			int lineLength;
			kLine line;
			UnityEngine.LineRenderer lineRenderer;

			i = 0;
			textList = text2Ds;
			textLength = textList.Length;

			while (i < textLength)
			{
				text = textList[i];
				text.textColor = text.GetOriginalTextColor();
				text.background = text.GetOriginalBackground();
				i++;
			}

			i = 0;
			lineList = lines;
			lineLength = lineList.Length;
			
			while (i < lineLength)
			{
				line = lineList[i];
				lineRenderer = null;
				lineRenderer = ((UnityEngine.Component)line.GetComponent(typeof(UnityEngine.LineRenderer))) as UnityEngine.LineRenderer;
				// Line colours run from the peak colour to the base colour, matching the symbols
				// on the next line.
				lineRenderer.SetColors(line.peak.color, line.@base.color);
				line.SetSymbolsColor(line.peak.color, line.@base.color);
				i++;
			}
		}
		else if (type == ImageDropType.Text)
		{
			kText2D text2D;
			int i3;
			kText2D[] textList3;
			int textLength3;
			UnityEngine.Vector3 p;
			int j;
			kLine[] lineList;
			int lineLength;
			kLine line;
			kText3D[] textList4;
			int textLength4;
			kText3D text3D;
			int lineIndex;

			i3 = 0;
			textList3 = text2Ds;
			textLength3 = textList3.Length;
			
			while (i3 < textLength3)
			{
				text2D = textList3[i3];
				text2D.visible = text2D.GetStoredVisible();
				p = text2D.GetGUITextComponent().transform.position;

				// This test must match the one in SetScreenshotColors so that each line restores
				// the visibility stored for it.
				if (!text2D.@fixed && text2D.GetGUITextComponent().material.color.a > kConstants.TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD && p.x >= 0f && p.x <= 1f && p.y >= 0f && p.y <= 1f)
				{
					j = 0;
					lineList = text2D.lines;
					lineLength = lineList.Length;

					while (j < lineLength)
					{
						line = lineList[j];
						if (line && line.@base.@object == text2D.gameObject)
						{
							line.visible = line.GetStoredVisible();
						}

						j++;
					}

					i3++;
					continue;
				}

				lineIndex = 0;
				lineList = text2D.lines;
				lineLength = lineList.Length;

				while (lineIndex < lineLength)
				{
					line = lineList[lineIndex];
					if (line)
					{
						line.visible = line.GetStoredVisible();
					}

					lineIndex++;
				}

				i3++;
			}

			j = 0;
			textList4 = text3Ds;
			textLength4 = textList4.Length;

			while (j < textLength4)
			{
				text3D = textList4[j];
				text3D.visible = text3D.GetStoredVisible();

				j++;
			}
		}
		else if (type == ImageDropType.Quiz)
		{
			int i2;
			kText2D[] textList2;
			int textLength2;
			kText2D text2;
			int j;
			kLine[] lineList2;
			int lineLength2;
			kLine line2;
			int textIndex3D;
			kText3D[] textList3;
			int textLength3;
			kText3D text3;

			i2 = 0;
			textList2 = text2Ds;
			textLength2 = textList2.Length;
			
			while (i2 < textLength2)
			{
				text2 = textList2[i2];
				text2.visible = text2.GetStoredVisible();
				i2++;
			}

			j = 0;
			lineList2 = lines;
			lineLength2 = lineList2.Length;
			
			while (j < lineLength2)
			{
				line2 = lineList2[j];
				line2.visible = line2.GetStoredVisible();
				j++;
			}

			textIndex3D = 0;
			textList3 = text3Ds;
			textLength3 = textList3.Length;

			while (textIndex3D < textLength3)
			{
				text3 = textList3[textIndex3D];
				text3.visible = text3.GetStoredVisible();
				textIndex3D++;
			}
		}

		k.events.DoCustomEvent("OnScreenshotModeDisabled", new object[1]);

		hasScreenshotColors = false;
	}

	public override void RemoveTextReference(kText2D textToRemove)
	{
		RemoveTextReference(new kText2D[] { textToRemove });
	}

	/// <summary>
	/// Removes every registry entry found in textsToRemove; the order of the rest is kept.
	/// </summary>
	public override void RemoveTextReference(kText2D[] textsToRemove)
	{
		kText2D[] newTexts;
		System.Collections.IEnumerator enumerator;
		kText2D text;

		newTexts = new kText2D[0];

		enumerator = text2Ds.GetEnumerator();

		while (enumerator.MoveNext())
		{
			object objectRef = enumerator.Current;

			// Entries that are not already kText2D are converted with Coerce before the cast.
			if (!(objectRef is kText2D)) objectRef = Boo.Lang.Runtime.RuntimeServices.Coerce(objectRef, typeof(kText2D));
			text = (kText2D)objectRef;

			if (!IsText2DInArray(text, textsToRemove))
			{
				newTexts = (kText2D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText2D), newTexts, new kText2D[] { text });
			}
		}

		text2Ds = newTexts;
	}

	public override bool IsText2DInArray(kText2D text, kText2D[] array)
	{
		System.Collections.IEnumerator enumerator;
		kText2D candidate;

		enumerator = array.GetEnumerator();

		while (enumerator.MoveNext())
		{
			object objectRef = enumerator.Current;

			if (!(objectRef is kText2D)) objectRef = Boo.Lang.Runtime.RuntimeServices.Coerce(objectRef, typeof(kText2D));
			candidate = (kText2D)objectRef;

			if (candidate == text)
			{
				return true;
			}
		}

		return false;
	}

	public override void RemoveTextReference(kText3D textToRemove)
	{
		RemoveTextReference(new kText3D[] { textToRemove });
	}

	public override void RemoveTextReference(kText3D[] textsToRemove)
	{
		kText3D[] newTexts;
		System.Collections.IEnumerator enumerator;
		kText3D text;

		newTexts = new kText3D[0];

		enumerator = text3Ds.GetEnumerator();

		while (enumerator.MoveNext())
		{
			object objectRef = enumerator.Current;

			if (!(objectRef is kText3D)) objectRef = Boo.Lang.Runtime.RuntimeServices.Coerce(objectRef, typeof(kText3D));
			text = (kText3D)objectRef;

			if (!IsText3DInArray(text, textsToRemove))
			{
				newTexts = (kText3D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText3D), newTexts, new kText3D[] { text });
			}
		}

		text3Ds = newTexts;
	}
	
	public override bool IsText3DInArray(kText3D text, kText3D[] array)
	{
		System.Collections.IEnumerator enumerator;
		kText3D candidate;

		enumerator = array.GetEnumerator();

		while (enumerator.MoveNext())
		{
			object objectRef = enumerator.Current;

			if (!(objectRef is kText3D)) objectRef = Boo.Lang.Runtime.RuntimeServices.Coerce(objectRef, typeof(kText3D));
			candidate = (kText3D)objectRef;

			if (candidate == text)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns true once more than one text is on screen on a visible layer, or once any 2D text on
	/// a visible layer has a hint. One counter spans both loops, so one 2D and one 3D text together
	/// also count.
	/// </summary>
	public override bool HasExerciseForTexts()
	{
		int i, j;
		kCameraControl cam;
		UnityEngine.Vector3 viewportPosition;
		int layerMask;

		j = 0;
		cam = k.cameraManager.GetCurrentCamera();
		if (cam)
		{
			viewportPosition = new UnityEngine.Vector3();
			layerMask = cam.GetComponent<UnityEngine.Camera>().cullingMask;

			for(i = 0; i < text2Ds.Length; i++)
			{
				if (text2Ds[i] && text2Ds[i].GetGUITextComponent())
				{
					viewportPosition = text2Ds[i].GetGUITextComponent().transform.position;
					bool hasHint = false;

					// Inline layer test: layer 8 gives bit 1<<8 = 256, which must be set in the
					// culling mask.
					if ((layerMask & (1 << (text2Ds[i].gameObject.layer & 31))) != 0)
					{
						// Fixed 2D texts never count toward the total.
						if (!text2Ds[i].@fixed && viewportPosition.x >= 0 && viewportPosition.x <= 1 && viewportPosition.y >= 0 && viewportPosition.y <= 1)
						{
							j++;
						}

						hasHint = !kUtils.StringEmpty(text2Ds[i].hint);
					}

					if (j > 1 || hasHint)
					{
						return true;
					}
				}
			}

			for(i = 0; i < text3Ds.Length; i++)
			{
				if (text3Ds[i])
				{
					viewportPosition = k.cameraManager.GetCurrentCamera().camera.WorldToViewportPoint(text3Ds[i].transform.position);

					if ((layerMask & (1 << (text3Ds[i].gameObject.layer & 31))) != 0 && viewportPosition.x >= 0 && viewportPosition.x <= 1 && viewportPosition.y >= 0 && viewportPosition.y <= 1)
					{
						j++;
					}

					if (j > 1)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	public override kText2D[] GetText2DOrderForOverlapFade()
	{
		return text2DOrderForOverlapFade;
	}

	#endregion

	#region Private Methods

	private void CreateGUISelectionComponent()
	{
		UnityEngine.GameObject selection;

		// Loads and instantiates the selection prefab. It is attached under kService.temporary and
		// left hidden and inactive until needed.
		selection = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.GameObject)UnityEngine.Resources.Load(kConstants.TEXT2D_PREFAB_SELECTION, typeof(UnityEngine.GameObject))));
		if (selection)
		{
			selection.name = kConstants.TEXT2D_OBJECT_SELECTION + " (" + this.gameObject.name + ")";
			kService.temporary.Attach(selection);
			guiSelectionComponent = (UnityEngine.GUITexture)selection.GetComponent(typeof(UnityEngine.GUITexture));
			guiSelectionComponent.texture = text2DResources.backgroundSelectedNormal;
			guiSelectionComponent.enabled = false;
			selection.SetActive(false);
		}

		// Logs an error when the object or its GUITexture could not be obtained.
		if (!selection || !guiSelectionComponent)
		{
			Debug.LogError(kLogMessages.ERR_TEXT2D_SELECTION_CREATE_FAILED, this);
		}
	}

	/// <summary>
	/// Hit-tests the GUI layer of the current camera. The region is resolved in the order flag,
	/// hint, link; any other part of the text, such as its background, counts as Text.
	/// </summary>
	private TextClickStruct HitTestText2D(UnityEngine.Vector3 position)
	{
		TextClickStruct clicked;
		kCameraControl cam;
		UnityEngine.GUILayer guiLayer;
		UnityEngine.GUIElement guiElement;

		clicked = new TextClickStruct();

		cam = k.cameraManager.GetCurrentCamera();

		if (cam)
		{
			guiLayer = (UnityEngine.GUILayer)cam.GetComponent(typeof(UnityEngine.GUILayer));

			if (guiLayer)
			{
				guiElement = guiLayer.HitTest(position);
				if (guiElement)
				{
					clicked.text2D = GetText2DByGUIElement(guiElement);

					if (clicked.text2D != null)
					{
						if (guiElement == clicked.text2D.GetGUIFlagComponent())
						{
							clicked.region = TextRegion.Flag;
						}
						else if (guiElement == clicked.text2D.GetGUIHintComponent())
						{
							clicked.region = TextRegion.Hint;
						}
						else if (guiElement == clicked.text2D.GetGUILinkComponent())
						{
							clicked.region = TextRegion.Link;
						}
						else
						{
							clicked.region = TextRegion.Text;
						}
					}
				}
			}
		}

		return clicked;
	}

	/// <summary>
	/// Tests each active 3D text in registry order: flag, hint, link, then the text body. The first
	/// hit in list order wins, not the nearest one.
	/// </summary>
	private TextClickStruct RaycastText3D(UnityEngine.Vector3 position)
	{
		TextClickStruct clicked;
		kCameraControl cam;
		UnityEngine.Ray ray;
		UnityEngine.RaycastHit hit;
		bool success;
		int i;
		kText3D[] textList;
		int textLength;
		kText3D text;
		UnityEngine.GameObject flag;
		UnityEngine.GameObject hint;
		UnityEngine.GameObject link;

		clicked = new TextClickStruct();

		cam = k.cameraManager.GetCurrentCamera();

		if (cam)
		{
			ray = cam.GetComponent<UnityEngine.Camera>().ScreenPointToRay(position);
			hit = new UnityEngine.RaycastHit();
			success = false;

			i = 0;
			textList = text3Ds;
			textLength = textList.Length;

			while (i < textLength)
			{
				text = textList[i];
				if (text.gameObject.activeInHierarchy)
				{
					flag = text.GetFlagObject();
					hint = text.GetHintObject();
					link = text.GetLinkObject();

					if (flag && flag.GetComponent<UnityEngine.Collider>() && (((UnityEngine.BoxCollider)flag.GetComponent<UnityEngine.Collider>())).Raycast(ray, out hit, UnityEngine.Mathf.Infinity) && success == false)
					{
						clicked.text3D = GetText3DByCollider(flag.GetComponent<UnityEngine.Collider>());
						clicked.region = TextRegion.Flag;
						success = true;
						break;
					}

					if (hint && hint.GetComponent<UnityEngine.Collider>() && (((UnityEngine.BoxCollider)hint.GetComponent<UnityEngine.Collider>())).Raycast(ray, out hit, UnityEngine.Mathf.Infinity) && success == false)
					{
						clicked.text3D = GetText3DByCollider(hint.GetComponent<UnityEngine.Collider>());
						clicked.region = TextRegion.Hint;
						success = true;
						break;
					}

					if (link && link.GetComponent<UnityEngine.Collider>() && (((UnityEngine.BoxCollider)link.GetComponent<UnityEngine.Collider>())).Raycast(ray, out hit, UnityEngine.Mathf.Infinity) && success == false)
					{
						clicked.text3D = GetText3DByCollider(link.GetComponent<UnityEngine.Collider>());
						clicked.region = TextRegion.Link;
						success = true;
						break;
					}

					if (text.GetComponent<UnityEngine.Collider>() && (((UnityEngine.BoxCollider)text.GetComponent<UnityEngine.Collider>())).Raycast(ray, out hit, UnityEngine.Mathf.Infinity) && success == false)
					{
						clicked.text3D = text;
						clicked.region = TextRegion.Text;
						success = true;
						break;
					}
				}

				i++;
			}
		}

		return clicked;
	}
	
	/// <summary>
	/// 2D texts take priority: the 3D raycast runs only when no 2D text was hit.
	/// </summary>
	public override void DoClick(UnityEngine.Vector3 position)
	{
		TextClickStruct clicked;

		clicked = HitTestText2D(position);

		if (clicked.text2D)
		{
			DoText2DClick(clicked);
		}
		else
		{
			clicked = RaycastText3D(position);
			
			if (clicked.text3D)
			{
				DoText3DClick(clicked);
			}
		}
	}

	private void DoDoubleClick(UnityEngine.Vector3 position)
	{
		TextClickStruct clicked;
		
		clicked = HitTestText2D(position);
		
		if (clicked.text2D)
		{
			DoText2DDoubleClick(clicked);
		}
		else
		{
			clicked = RaycastText3D(position);
			
			if (clicked.text3D)
			{
				DoText3DDoubleClick(clicked);
			}
		}	
	}
	
	/// <summary>
	/// The effect depends on the region clicked. Text toggles selection, flag swaps language, hint
	/// opens the hint and link opens the link. The click event is raised for every region.
	/// </summary>
	private void DoText2DClick(TextClickStruct clicked)
	{
		TextData newData;
		DataType type;

		if (clicked.text2D)
		{
			kText2D textClicked;
			TextRegion regionClicked;

			textClicked = clicked.text2D;
			regionClicked = clicked.region;

			if (regionClicked == TextRegion.Text)
			{
				if (textClicked.excludedFrom != TextModeExclusion.AllModes)
				{
					SetSelectedText2D(textClicked);
				}
			}
			else if (regionClicked == TextRegion.Flag)
			{
				TextLanguageMode languageMode = textClicked.GetLanguageMode();
				newData = null;

				// Flipping the mode and loading from the other language's source swaps the
				// displayed text and hint between the primary and secondary language.
				if (languageMode == TextLanguageMode.Primary)
				{
					textClicked.SetLanguageMode(TextLanguageMode.Secondary);

					type = textClicked.dataType;
					if (type == DataType.Json)
					{
						newData = GetTextData(kData.secondaryLanguage.dbinit, textClicked.jsonDataGroupId, textClicked.jsonDataId, textClicked.jsonDataIndex);
					}
					else if (type == DataType.XML)
					{
						newData = GetTextData(kData.secondaryLanguage.dataXML, textClicked.xmlParentIndex, textClicked.xmlChildIndex);
					}
				}
				else if (languageMode == TextLanguageMode.Secondary)
				{
					textClicked.SetLanguageMode(TextLanguageMode.Primary);

					type = textClicked.dataType;
					if (type == DataType.Json)
					{
						newData = GetTextData(kData.language.dbinit, textClicked.jsonDataGroupId, textClicked.jsonDataId, textClicked.jsonDataIndex);
					}
					else if (type == DataType.XML)
					{
						newData = GetTextData(kData.language.dataXML, textClicked.xmlParentIndex, textClicked.xmlChildIndex);
					}
				}

				textClicked.SetText(newData.text);
				textClicked.SetHint(newData.hint);
			}
			else if (regionClicked == TextRegion.Hint)
			{
				if (!kUtils.StringEmpty(textClicked.hint))
				{
					HintStruct _data = new HintStruct();
					_data.parent = textClicked;
					_data.rawText = textClicked.hint;
					_data.uptime = textClicked.hintUptime;
					_data.maxWidth = textClicked.hintMaxWidth;
					_data.languageMode = textClicked.GetLanguageMode();

					// A text's own hint component, when set, is used instead of the global
					// k.textHint.
					if (textClicked.customHint)
					{
						textClicked.customHint.Show(_data);
					}
					else
					{
						k.textHint.Show(_data);
					}
				}
			}
			else if (regionClicked == TextRegion.Link)
			{
				// The link key is the text's translation id.
				k.links.OpenLink(textClicked.GetTranslationId());
			}

			k.events.DoText2DClick(textClicked, clicked.region);
		}
	}
	
	private void DoText3DClick(TextClickStruct clicked)
	{
		TextData newData;
		DataType textDataSourceType;

		if (clicked.text3D)
		{
			kText3D textClicked;
			TextRegion regionClicked;

			textClicked = clicked.text3D;
			regionClicked = clicked.region;

			if (regionClicked == TextRegion.Text)
			{
				if (textClicked.excludedFrom != TextModeExclusion.AllModes)
				{
					SetSelectedText3D(textClicked);
				}
			}
			else if (regionClicked == TextRegion.Flag)
			{
				TextLanguageMode languageMode = textClicked.GetLanguageMode();
				newData = null;

				if (languageMode == TextLanguageMode.Primary)
				{
					textClicked.SetLanguageMode(TextLanguageMode.Secondary);

					textDataSourceType = textClicked.dataType;
					if (textDataSourceType == DataType.Json)
					{
						newData = GetTextData(kData.secondaryLanguage.dbinit, textClicked.jsonDataGroupId, textClicked.jsonDataId, textClicked.jsonDataIndex);
					}
					else if (textDataSourceType == DataType.XML)
					{
						newData = GetTextData(kData.secondaryLanguage.dataXML, textClicked.xmlParentIndex, textClicked.xmlChildIndex);
					}
				}
				else if (languageMode == TextLanguageMode.Secondary)
				{
					textClicked.SetLanguageMode(TextLanguageMode.Primary);

					textDataSourceType = textClicked.dataType;
					if (textDataSourceType == DataType.Json)
					{
						newData = GetTextData(kData.language.dbinit, textClicked.jsonDataGroupId, textClicked.jsonDataId, textClicked.jsonDataIndex);
					}
					else if (textDataSourceType == DataType.XML)
					{
						newData = GetTextData(kData.language.dataXML, textClicked.xmlParentIndex, textClicked.xmlChildIndex);
					}
				}

				textClicked.SetText(newData.text);
				textClicked.SetHint(newData.hint);
			}
			else if (regionClicked == TextRegion.Hint)
			{
				if (!kUtils.StringEmpty(textClicked.hint))
				{
					HintStruct _data = new HintStruct();
					_data.parent = textClicked;
					_data.rawText = textClicked.hint;
					_data.maxWidth = textClicked.hintMaxWidth;
					_data.uptime = textClicked.hintUptime;
					_data.languageMode = textClicked.GetLanguageMode();

					if (textClicked.customHint)
					{
						textClicked.customHint.Show(_data);
					}
					else
					{
						k.textHint.Show(_data);
					}
				}
			}
			else if (regionClicked == TextRegion.Link)
			{
				k.links.OpenLink(textClicked.GetTranslationId());
			}

			k.events.DoText3DClick(textClicked, clicked.region);
		}
	}

	private void DoText2DDoubleClick(TextClickStruct clicked)
	{
		if (clicked.text2D)
		{
			TextRegion region;
			
			region = clicked.region;
			
			// Hidden state toggles only in ExtraVisible or ExtraHidden mode; revealing a text also
			// selects it.
			if (region == TextRegion.Text)
			{
				if (clicked.text2D.excludedFrom != TextModeExclusion.AllModes)
				{
					TextHiddenState status;
					
					status = clicked.text2D.GetHiddenState();

					if (textMode == TextMode.ExtraVisible || textMode == TextMode.ExtraHidden)
					{
						if (status == TextHiddenState.Visible)
						{
							clicked.text2D.SetHiddenState(TextHiddenState.Hidden);
						}
						else
						{
							clicked.text2D.SetHiddenState(TextHiddenState.Visible);

							if (clicked.text2D != selectedText2D)
							{
								SetSelectedText2D(clicked.text2D);
							}
						}
					}
				}
			}

			kService.events.DoText2DDoubleClick(clicked.text2D, clicked.region);
		}
	}

	private void DoText3DDoubleClick(TextClickStruct clicked)
	{
		if (clicked.text3D)
		{
			TextRegion region;
			
			region = clicked.region;
			
			if (region == TextRegion.Text)
			{
				if (clicked.text3D.excludedFrom != TextModeExclusion.AllModes)
				{
					TextHiddenState status;
					
					status = clicked.text3D.GetHiddenState();

					if (textMode == TextMode.ExtraVisible || textMode == TextMode.ExtraHidden)
					{
						if (status == TextHiddenState.Visible)
						{
							clicked.text3D.SetHiddenState(TextHiddenState.Hidden);
						}
						else
						{
							clicked.text3D.SetHiddenState(TextHiddenState.Visible);

							if (clicked.text3D != selectedText3D)
							{
								SetSelectedText3D(clicked.text3D);
							}
						}

						// The collider is refreshed after the hidden state changes, so raycasts
						// match the text's new appearance.
						clicked.text3D.UpdateCollider();
					}
				}
			}

			k.events.DoText3DDoubleClick(clicked.text3D, clicked.region);
		}
	}

	private void ClearText2DTexts()
	{
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text;

		i = 0;
		textList = text2Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text = textList[i];

			// Only texts loaded from data are cleared; text set by hand is kept.
			if (text.loadFromDataFile)
			{
				text.SetText(string.Empty);
				text.SetHint(string.Empty);
			}

			i++;
		}
	}

	private void ClearText3DTexts()
	{
		int i;
		kText3D[] textList;
		int textLength;
		kText3D text;
		
		i = 0;
		textList = text3Ds;
		textLength = textList.Length;
		
		while (i < textLength)
		{
			text = textList[i];
			
			if (text.loadFromDataFile)
			{
				text.SetText(string.Empty);
				text.SetHint(string.Empty);
			}
			
			i++;
		}
	}

	private void SkinSizeMultiplyText3D()
	{
		int i;
		kText3D[] textList3D;
		int textLength3D;
		kText3D text3D;

		i = 0;
		textList3D = text3Ds;
		textLength3D = textList3D.Length;
		
		// Called on every skin change, including before initialization.
		while (i < textLength3D)
		{
			text3D = textList3D[i];
			
			text3D.SkinSizeMultiply();
			
			i++;
		}
	}

	private void SkinSizeMultiplyText2D()
	{
		
		int i;
		kText2D[] textList2D;
		int textLength2D;
		kText2D text2D;
		
		i = 0;
		textList2D = text2Ds;
		textLength2D = textList2D.Length;
		
		while (i < textLength2D)
		{
			text2D = textList2D[i];
			
			text2D.SkinSizeMultiply();
			
			i++;
		}
	}

	private void UpdateText2DTexts()
	{
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text;
		TextData newData;
		DataType type;
		
		i = 0;
		textList = text2Ds;
		textLength = textList.Length;
		
		while (i < textLength)
		{
			text = textList[i];
			// Reloads from the primary language. The translation id comes from the XML indices
			// even for JSON texts, and CheckLinks runs after the new text is set.
			if (text.loadFromDataFile)
			{
				newData = null;

				type = text.dataType;
				if (type == DataType.Json)
				{
					newData = GetTextData(kData.language.dbinit, text.jsonDataGroupId, text.jsonDataId, text.jsonDataIndex);
				}
				else if (type == DataType.XML)
				{
					newData = GetTextData(kData.language.dataXML, text.xmlParentIndex, text.xmlChildIndex);
				}

				text.SetText(newData.text);
				text.SetHint(newData.hint);
				text.SetTranslationId(GetTranslationId(text.xmlParentIndex, text.xmlChildIndex));
				text.CheckLinks();
			}
			
			i++;
		}
	}
	
	private void UpdateText3DTexts()
	{
		int i;
		kText3D[] textList;
		int textLength;
		kText3D text;
		TextData newData;
		DataType type;

		i = 0;
		textList = text3Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text = textList[i];
			if (text.loadFromDataFile)
			{
				newData = null;

				type = text.dataType;
				if (type == DataType.Json)
				{
					newData = GetTextData(kData.language.dbinit, text.jsonDataGroupId, text.jsonDataId, text.jsonDataIndex);
				}
				else if (type == DataType.XML)
				{
					newData = GetTextData(kData.language.dataXML, text.xmlParentIndex, text.xmlChildIndex);
				}

				text.SetText(newData.text);
				text.SetHint(newData.hint);
				text.SetTranslationId(GetTranslationId(text.xmlParentIndex, text.xmlChildIndex));
				text.CheckLinks();
			}

			i++;
		}
	}

	private void SetTextModeText2D(TextMode _textMode)
	{
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text;

		// Clears any selection first, since a mode change could otherwise leave a selected text in
		// a new mode. Texts excluded from all modes keep their current mode.
		ClearSelected();

		i = 0;
		textList = text2Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text = textList[i];
			if (text.excludedFrom != TextModeExclusion.AllModes)
			{
				text.SetMode(_textMode);
			}

			i++;
		}
	}

	private void SetTextModeText3D(TextMode _textMode)
	{
		int i;
		kText3D[] textList;
		int textLength;
		kText3D text;

		ClearSelected();

		i = 0;
		textList = text3Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text = textList[i];
			if (text.excludedFrom != TextModeExclusion.AllModes)
			{
				text.SetMode(_textMode);
			}

			i++;
		}
	}

	/// <summary>
	/// Acts as a toggle: selecting the already selected text clears it. For example, clicking A
	/// twice selects A and then clears it.
	/// </summary>
	private void SetSelectedText2D(kText2D text2D)
	{
		var previousSelection = selectedText2D;

		ClearSelected();

		if (text2D && text2D != previousSelection)
		{
			if (text2D.excludedFrom != TextModeExclusion.AllModes)
			{
				text2D.SetSelectedState(TextSelectedState.Normal);
				selectedText2D = text2D;
			}
		}
	}

	private void SetSelectedText3D(kText3D text3D)
	{
		kText3D previousSelection = selectedText3D;

		ClearSelected();

		if (text3D && text3D != previousSelection)
		{
			if (text3D.excludedFrom != TextModeExclusion.AllModes)
			{
				text3D.SetSelectedState(TextSelectedState.Normal);
				selectedText3D = text3D;
			}
		}
	}

	public override kText2D GetSelectedText2D()
	{
		return selectedText2D;
	}

	public override kText3D GetSelectedText3D()
	{
		return selectedText3D;
	}

	private void ClearSelectedText2D()
	{
		if (selectedText2D)
		{
			selectedText2D.SetSelectedState(TextSelectedState.None);
			selectedText2D = null;
		}
	}

	private void ClearSelectedText3D()
	{
		if (selectedText3D)
		{
			selectedText3D.SetSelectedState(TextSelectedState.None);
			selectedText3D = null;
		}
	}

	private void ResetLanguageMode()
	{
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text2D;
		kText3D[] textList3D;
		int textLength3D;
		kText3D text3D;

		i = 0;
		textList = text2Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text2D = textList[i];
			text2D.SetLanguageMode(TextLanguageMode.Primary);
			i++;
		}

		i = 0;
		textList3D = text3Ds;
		textLength3D = textList3D.Length;
		
		while (i < textLength3D)
		{
			text3D = textList3D[i];
			text3D.SetLanguageMode(TextLanguageMode.Primary);
			i++;
		}
	}

	private void UpdateTextures()
	{
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text2D;
		kText3D[] textList3D;
		int textLength3D;
		kText3D text3D;

		// Resources load first so each text picks up the new textures.
		text2DResources.Load2DTextures();
		text3DResources.Load3DTextures();

		i = 0;
		textList = text2Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text2D = textList[i];
			text2D.UpdateTextures();
			i++;
		}

		i = 0;
		textList3D = text3Ds;
		textLength3D = textList3D.Length;
		
		while (i < textLength3D)
		{
			text3D = textList3D[i];
			text3D.UpdateTextures();
			i++;
		}
	}

	private void UpdateFonts()
	{
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text2D;
		kText3D[] textList3D;
		int textLength3D;
		kText3D text3D;

		i = 0;
		textList = text2Ds;
		textLength = textList.Length;

		while (i < textLength)
		{
			text2D = textList[i];
			text2D.UpdateFont();
			i++;
		}

		i = 0;
		textList3D = text3Ds;
		textLength3D = textList3D.Length;
		
		while (i < textLength3D)
		{
			text3D = textList3D[i];
			text3D.UpdateFont();
			i++;
		}
	}

	private void SetClickDistance()
	{
		// Scales with screen height against a 610 pixel reference, with a floor of 10. For
		// example, 1220 pixels gives 20, and 480 pixels gives about 7.9, which becomes 10.
		clickDistance = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.height) / 610f) * 10f;

		if (clickDistance < 10f)
		{
			clickDistance = 10f;
		}
	}

	#endregion

	#region Event Callbacks

	/// <summary>
	/// Coroutine run when the language changes. It stops the game, re-applies the mode, reloads
	/// textures and texts, then restarts the game after a one-second wait.
	/// </summary>
	public virtual System.Collections.IEnumerator OnLanguageChanged(object[] @params)
	{
		if (textMode == TextMode.Game)
		{
			k.textGame.Stop(true);
		}
		
		SetTextModeText2D(textMode);
		SetTextModeText3D(textMode);
		UpdateTextures();
		UpdateTexts();
		
		if (textMode == TextMode.Game)
		{
			yield return new UnityEngine.WaitForSeconds(1f);
			k.textGame.Play();
		}
	}

	/// <summary>
	/// Every text returns to the primary language. Content is reloaded only in Common mode.
	/// </summary>
	public override void OnSecondaryLanguageChanged(object[] @params)
	{
		ResetLanguageMode();

		if (textMode == TextMode.Common)
		{
			UpdateTexts();
		}
	}

	/// <summary>
	/// Fonts, textures and mode are re-applied only after initialization, without resetting the
	/// text game; the size multiply always runs.
	/// </summary>
	public override void OnSkinChanged(object[] @params)
	{
		if (initialized)
		{
			UpdateFonts();
			UpdateTextures();
			SetTextMode(textMode, false);
		}

		SkinSizeMultiplyText2D();
		SkinSizeMultiplyText3D();
	}
		
	public override void OnCameraChanged(object[] @params)
	{
		var temp = @params[0];
		if (!(temp is kCameraControl)) temp = Boo.Lang.Runtime.RuntimeServices.Coerce(temp, typeof(kCameraControl));
		kCameraControl newCamera = (kCameraControl)temp;
		var temp2 = @params[1];
		if (!(temp2 is kCameraControl)) temp2 = Boo.Lang.Runtime.RuntimeServices.Coerce(temp2, typeof(kCameraControl));
		kCameraControl oldCamera = (kCameraControl)temp2;
		TextData newData;
		int i;
		kText2D[] textList;
		int textLength;
		kText2D text2D;
		DataType type;
		kText3D[] textList3D;
		int textLength3D;
		kText3D text3D;

		newData = null;

		if (newCamera != oldCamera)
		{
			i = 0;
			textList = k.textManager.text2Ds;
			textLength = textList.Length;

			while (i < textLength)
			{
				text2D = textList[i];
				if (newCamera && kUtils.IsLayerInLayerMask(text2D.gameObject.layer, newCamera.GetComponent<UnityEngine.Camera>().cullingMask))
				{
					if (text2D.loadFromDataFile)
					{
						newData = new TextData();

						type = text2D.dataType;
						if (type == DataType.Json)
						{
							newData = GetTextData(kData.language.dbinit, text2D.jsonDataGroupId, text2D.jsonDataId, text2D.jsonDataIndex);
						}
						else if (type == DataType.XML)
						{
							newData = GetTextData(kData.language.dataXML, text2D.xmlParentIndex, text2D.xmlChildIndex);
						}

						text2D.SetText(newData.text);
						text2D.SetHint(newData.hint);
					}
				}

				i++;
			}

			i = 0;
			textList3D = k.textManager.text3Ds;
			textLength3D = textList3D.Length;

			while (i < textLength3D)
			{
				text3D = textList3D[i];
				if (newCamera && kUtils.IsLayerInLayerMask(text3D.gameObject.layer, newCamera.GetComponent<UnityEngine.Camera>().cullingMask))
				{
					if (text3D.loadFromDataFile)
					{
						newData = new TextData();

						type = text3D.dataType;
						if (type == DataType.Json)
						{
							newData = GetTextData(kData.language.dbinit, text3D.jsonDataGroupId, text3D.jsonDataId, text3D.jsonDataIndex);
						}
						else if (type == DataType.XML)
						{
							newData = GetTextData(kData.language.dataXML, text3D.xmlParentIndex, text3D.xmlChildIndex);
						}

						text3D.SetText(newData.text);
						text3D.SetHint(newData.hint);
					}
				}

				i++;
			}
		}
	}

	public override void OnScreenResize(object[] @params)
	{
		// The screen height changed, so the click radius is recomputed.
		SetClickDistance();
	}

	public override void OnScreenOrientationChanged(object[] @params)
	{
		SetClickDistance();
	}

	public override void OnReady()
	{
		// Reloads the texture resources and refreshes the textures of every registered text.
		UpdateTextures();
	}

    #endregion

    public override void Main()
    {
    }

}
