/*
 * Models one on-screen text label anchored at a 3D point, with any number of leader-line endpoints
 * placed by pointing at scene geometry. DrawLabels runs in the IMGUI pass. It moves whatever is
 * being placed to follow the mouse, applies queued add and remove requests, and draws the text
 * field, depth slider and buttons, which only set flags. Update runs each frame. It builds or
 * refreshes a LineRenderer from the label to its endpoints, and ends placement once Fire1 is held.
 * The owning view supplies the saved camera, which is restored when the depth changes.
 */
using UnityEngine;
using Boo.Lang.Runtime;


[System.Serializable]
public class TextStructureManagerTextData
{
	public string text = string.Empty;
	public Vector3 text2DPosition;
	[Range (0.2f, 1f)]
	public float textDepth = 1;
	public Vector3 text3DPosition;
	public Vector3 line3DPosition;
	/// <summary>
	/// Leader-line endpoints. An entry equal to Vector3.zero counts as unset, and its line
	/// collapses onto the label.
	/// </summary>
	public Vector3[] line3DPositions = new Vector3[0];
	public bool setTextPosition = false;
	public bool setLinePosition = false;
	/// <summary>
	/// One placement flag per endpoint. DrawLabels resizes it to match line3DPositions.
	/// </summary>
	public bool[] setLinePositions = new bool[0];
	public bool addLinePosition = false;
	public bool removeLinePosition = false;
	public int setLinePositionIndex = 0;
	public bool remove = false;
	public LineRenderer lineRenderer;
	public LineRenderer[] lineRenderers = new LineRenderer[0];
	public bool lineRendererVisible = false;

	private Vector3[] tempLine3DPositions = new Vector3[0];

	private Vector3 lineFrom;
	private Vector3 lineTo;
	private Vector3 line2DPosition;
	private float peakDistance;
	private float baseDistance;
	private float peakLineWidth;
	private float baseLineWidth;
	/// <summary>
	/// Width per unit of distance from the camera, so lines keep a similar on-screen thickness. At
	/// 10 units the width is 0.015.
	/// </summary>
	private float lineWidth = 0.0015f;
	/// <summary>
	/// -1 means no depth has been recorded yet. DrawLabels seeds it on its first call so that call
	/// is not treated as a depth change.
	/// </summary>
	private float lastTextDepth = -1;

	private TextStructureManager textStructureManager;
	private kCameraControl cameraControl;
	private TextStructureManagerViewData view;

	public TextStructureManagerTextData ()
	{
		// A new label starts out following the mouse and has one unset endpoint.
		text = "[new text]";
		setTextPosition = true;
		textDepth = 1;
		line3DPositions = new Vector3[1];
	}

	public virtual void SetTextStructureManager () { SetTextStructureManager (textStructureManager); }
	public virtual void SetTextStructureManager (TextStructureManager _textStructureManager) { textStructureManager = _textStructureManager; }
	/// <summary>
	/// For example, a camera 10 units from its target with textDepth 0.5 gives a depth of 5.
	/// </summary>
	public virtual float GetTargetDistance (kCameraControl _cameraControl) { return Vector3.Distance(_cameraControl.target.position, _cameraControl.transform.position) * textDepth; }

	/// <summary>
	/// Returns the nearest point where a ray through the screen position hits a collider on the
	/// layers the camera renders. If nothing is hit, it unprojects the position instead, taking z
	/// as the depth from the camera.
	/// </summary>
	public virtual Vector3 GetHit (Vector3 position)
	{
		// Find match with collision thingy
		kCameraControl kCamera = k.cameraManager.GetCurrentCamera();
		RaycastHit[] hits = null;
		hits = Physics.RaycastAll(kCamera.GetComponent<Camera>().ScreenPointToRay(position), Mathf.Infinity, kCamera.GetComponent<Camera>().cullingMask);
		float smallestDistance = Mathf.Infinity;
		int smallestDistanceI = -1;
		for (var i = 0; i < hits.Length; ++i)
			if (hits[i].collider && hits[i].distance < smallestDistance) { smallestDistance = hits[i].distance; smallestDistanceI = i; }
		if (smallestDistanceI > -1)
			return hits[smallestDistanceI].point;
		return kCamera.GetComponent<Camera>().ScreenToWorldPoint(position);
	}

	public virtual void DrawLabels (kCameraControl _cameraControl)
	{
		// Kept so that UpdateText3DPosition can reproject later without being passed a camera.
		cameraControl = _cameraControl;

		if (lastTextDepth == -1)
			lastTextDepth = textDepth;

		Vector2 size = new Vector2(30f, 20f);
		Vector2 sizeText = GUI.skin.button.CalcSize(new GUIContent(text));

		// While placing, the label floats under the mouse at GetTargetDistance rather than
		// sticking to geometry.
		if (setTextPosition)
			text3DPosition = _cameraControl.GetComponent<Camera>().ScreenToWorldPoint (new Vector3(Input.mousePosition.x, Input.mousePosition.y, GetTargetDistance(_cameraControl)));
		// Recomputed on every call so the label follows camera movement.
		text2DPosition = _cameraControl.GetComponent<Camera>().WorldToScreenPoint (text3DPosition);
		// A depth change restores the view's camera and re-raycasts the label from its screen
		// position. lastTextDepth is updated afterwards, so this runs once per change.
		if (textDepth != lastTextDepth)
		{
			if (!(view == null))
				view.PlaceCamera();
			UpdateText3DPosition();
			lastTextDepth = textDepth;
		}

		if (setLinePosition)
			line3DPosition = GetHit (new Vector3(Input.mousePosition.x, Input.mousePosition.y, GetTargetDistance(_cameraControl)));
		// Add and remove requests come from button presses in an earlier pass. They are applied
		// here, before the button rects are built, so the layout matches the new count.
		if (addLinePosition)
		{
			line3DPositions = (Vector3[])RuntimeServices.AddArrays(typeof(Vector3), line3DPositions, new Vector3[] { Vector3.zero });
			addLinePosition = false;
		}
		// Removal always drops the last endpoint and never leaves fewer than one.
		if (removeLinePosition && line3DPositions.Length > 1)
		{
			tempLine3DPositions = new Vector3[line3DPositions.Length-1];
			for (var i = 0; i < line3DPositions.Length-1; ++i)
				tempLine3DPositions[i] = line3DPositions[i];
			line3DPositions = tempLine3DPositions;
			removeLinePosition = false;
		}
		// Each flagged endpoint snaps to the geometry under the mouse.
		for (var i = 0; i < setLinePositions.Length; ++i)
			if (setLinePositions[i])
				line3DPositions[i] = GetHit (new Vector3(Input.mousePosition.x, Input.mousePosition.y, GetTargetDistance(_cameraControl)));

		line2DPosition = _cameraControl.GetComponent<Camera>().WorldToScreenPoint (line3DPosition);

		// GUI coordinates grow downward, so screen y is flipped against Screen.height. The field
		// is centred on the label and sized to fit its text.
		Rect field = new Rect (text2DPosition.x - sizeText.x * 0.5f, Screen.height - text2DPosition.y - sizeText.y * 0.5f, sizeText.x, sizeText.y);
		Rect posButton = new Rect (field.x, field.y + field.height, size.x, size.y);
		Rect lineButton = new Rect (posButton.x + size.x, posButton.y, size.x, size.y);
		Rect[] lineButtons = new Rect[line3DPositions.Length];
		for (var i = 0; i < lineButtons.Length; ++i)
			lineButtons[i] = new Rect (posButton.x + size.x, posButton.y + i * size.y, size.x, size.y);
		Rect lineAddButton = new Rect (lineButton.x + size.x, lineButton.y, size.x * 0.5f, size.y);
		Rect lineRemoveButton = new Rect (0, 0, 0, 0);
		// The remove-endpoint button sits beside the last line button.
		if (lineButtons.Length > 0) lineRemoveButton = new Rect (lineButtons[lineButtons.Length-1].x + size.x, lineButtons[lineButtons.Length-1].y, size.x * 0.5f, size.y);
		Rect removeButton = new Rect (lineAddButton.x + lineAddButton.width, lineAddButton.y, size.x, size.y);

		GUIContent posButtonText = new GUIContent();
		GUIContent lineButtonText = new GUIContent();
		GUIContent lineAddButtonText = new GUIContent();
		lineAddButtonText.text = "+";
		GUIContent lineRemoveButtonText = new GUIContent();
		lineRemoveButtonText.text = "-";
		GUIContent removeButtonText = new GUIContent();

		// With a manager the buttons show its icons; without one they fall back to short text.
		if (textStructureManager != null)
		{
			posButtonText.image = textStructureManager.resources.textIcon;
			lineButtonText.image = textStructureManager.resources.lineIcon;
			removeButtonText.image = textStructureManager.resources.removeIcon;
		}
		else
		{
			posButtonText.text = "[...]";
			lineButtonText.text = "<-";
			removeButtonText.text = "X";
		}

		if (textStructureManager != null && textStructureManager.IsDepthSliderVisible())
		{
			Rect textDepthField = new Rect (field.x, field.y - field.height * 0.5f, 60, field.height * 0.5f);
			textDepth = GUI.HorizontalSlider (textDepthField, textDepth, 0.2f, 1);
			textStructureManager.FreezeCamOnHover(textDepthField);
			// On repaint, while the pointer is over the slider, the view's saved camera is
			// restored.
			if (Event.current.type == EventType.Repaint && textDepthField.Contains (Event.current.mousePosition))
				view.PlaceCamera();
		}
		// The pixel width of the current text, floored, is passed as the maximum character count.
		text = GUI.TextField (field, text, Mathf.FloorToInt(sizeText.x));
		if (textStructureManager != null) textStructureManager.FreezeCamOnHover(field);

		if (GUI.Button (posButton, posButtonText))
			setTextPosition = true;
		if (textStructureManager != null) textStructureManager.FreezeCamOnHover(posButton);

		// The flags are rebuilt whenever the endpoint count changes, which drops any placement in
		// progress.
		if (setLinePositions.Length != lineButtons.Length)
			setLinePositions = new bool[lineButtons.Length];
		for (var i = 0; i < lineButtons.Length; ++i)
		{
			if (GUI.Button (lineButtons[i], lineButtonText))
				setLinePositions[i] = true;
			if (textStructureManager != null) textStructureManager.FreezeCamOnHover(lineButtons[i]);
		}

		if (GUI.Button (lineAddButton, lineAddButtonText))
			addLinePosition = true;
		if (textStructureManager != null) textStructureManager.FreezeCamOnHover(lineAddButton);
		// The "-" button is drawn only when there is more than one endpoint, matching the removal
		// guard above.
		if (line3DPositions.Length > 1 && GUI.Button (lineRemoveButton, lineRemoveButtonText))
			removeLinePosition = true;
		if (textStructureManager != null) textStructureManager.FreezeCamOnHover(lineRemoveButton);

		if (GUI.Button (removeButton, removeButtonText))
			remove = true;
		if (textStructureManager != null) textStructureManager.FreezeCamOnHover(removeButton);
	}

	/// <summary>
	/// Reuses an object named "line_" plus the manager's postfix for this label if it is parented
	/// to the manager. Otherwise it creates one with a single line-shader material under the
	/// manager. Without a manager, lineRenderer is left unchanged.
	/// </summary>
	public virtual void CreateLineRenderer ()
	{
		GameObject line = textStructureManager != null ? GameObject.Find ("line_"+textStructureManager.GetPostfix(this)) : null;
		if (line != null && line.transform.parent == textStructureManager.transform)
			lineRenderer = (LineRenderer)line.GetComponent(typeof(LineRenderer));
		else if (textStructureManager != null)
		{
			lineRenderer = (LineRenderer)new GameObject("line_"+textStructureManager.GetPostfix(this)).AddComponent(typeof(LineRenderer));
			lineRenderer.materials = new Material[0];
			lineRenderer.materials = (Material[])RuntimeServices.AddArrays(typeof(Material), lineRenderer.materials, new Material[] { new Material(Shader.Find(kConstants.SHADER_LINE)) });
			lineRenderer.gameObject.transform.parent = textStructureManager.transform;
		}
	}

	public virtual void Update (kCameraControl _cameraControl)
	{
		if (lineRenderer != null)
		{
			// The lines are drawn as pairs of vertices, label then endpoint; pairs for unset
			// endpoints collapse onto the label.
			lineRenderer.SetVertexCount (line3DPositions.Length*2);
			for (var i = 0; i < line3DPositions.Length; ++i)
				if (line3DPositions[i] != Vector3.zero)
				{
					lineRenderer.SetPosition (i*2, text3DPosition);
					lineRenderer.SetPosition (i*2+1, line3DPositions[i]);
				}
				else
				{
					lineRenderer.SetPosition (i*2, text3DPosition);
					lineRenderer.SetPosition (i*2+1, text3DPosition);
				}

			// The width tapers in proportion to distance. The label end uses text3DPosition, while
			// the far end uses the single line3DPosition field, not the list.
			peakDistance = Vector3.Distance(_cameraControl.transform.position, text3DPosition);
			baseDistance = Vector3.Distance(_cameraControl.transform.position, line3DPosition);
			peakLineWidth = peakDistance * lineWidth;
			baseLineWidth = baseDistance * lineWidth;
			lineRenderer.SetWidth( peakLineWidth, baseLineWidth );

			// Takes the first layer from 8 to 31 that the camera renders. If none match, the layer
			// is left unchanged.
			for (var i = 8; i < 32; ++i)
				if (k.cameraManager.IsLayerOnLayerMask(i, _cameraControl.GetComponent<Camera>().cullingMask))
				{
					lineRenderer.gameObject.layer = i;
					break;
				}
			
			// Visibility is controlled only by lineRendererVisible.
			lineRenderer.enabled = lineRendererVisible;
		}
		else if (text3DPosition != Vector3.zero && line3DPositions.Length > 0 && line3DPositions[0] != Vector3.zero)     
			CreateLineRenderer();

		// Holding Fire1 ends placement and stores the mouse as the screen position. DrawLabels has
		// already set the 3D points.
		if (setTextPosition)
			if (Input.GetButton("Fire1"))
			{
				text2DPosition.x = Input.mousePosition.x;
				text2DPosition.y = Input.mousePosition.y;
				setTextPosition = false;
			}
		if (setLinePosition)
			if (Input.GetButton("Fire1"))
			{
				line2DPosition.x = Input.mousePosition.x;
				line2DPosition.y = Input.mousePosition.y;
				setLinePosition = false;
			}
		for (var i = 0; i < setLinePositions.Length; ++i)
			if (setLinePositions[i])
				if (Input.GetButton("Fire1"))
				{
					line2DPosition.x = Input.mousePosition.x;
					line2DPosition.y = Input.mousePosition.y;
					setLinePositions[i] = false;
				}

		// Editor-only debug lines, drawn at the target distance from the stored screen positions.
		if (line3DPosition != Vector3.zero)
		{
			lineFrom = _cameraControl.GetComponent<Camera>().ScreenToWorldPoint (new Vector3(text2DPosition.x, text2DPosition.y, Vector3.Distance (_cameraControl.target.position, _cameraControl.transform.position))*1);
			lineTo = _cameraControl.GetComponent<Camera>().ScreenToWorldPoint (new Vector3(line2DPosition.x, line2DPosition.y, Vector3.Distance (_cameraControl.target.position, _cameraControl.transform.position))*1);
			Debug.DrawLine (lineFrom, lineTo, Color.white);
		}
		for (var i = 0; i < line3DPositions.Length; ++i)
			if (line3DPositions[i] != Vector3.zero)
			{
				lineFrom = _cameraControl.camera.ScreenToWorldPoint (new Vector3(text2DPosition.x, text2DPosition.y, Vector3.Distance (_cameraControl.target.position, _cameraControl.transform.position))*1);
				lineTo = _cameraControl.camera.ScreenToWorldPoint (new Vector3(line2DPosition.x, line2DPosition.y, Vector3.Distance (_cameraControl.target.position, _cameraControl.transform.position))*1);
				Debug.DrawLine (lineFrom, lineTo, Color.white);
			}
	}

	public virtual void SetView (TextStructureManagerViewData _view)
	{
		view = _view;
	}
	/// <summary>
	/// Re-raycasts from the stored screen position. It does nothing until DrawLabels has supplied a
	/// camera.
	/// </summary>
	public virtual void UpdateText3DPosition ()
	{
		if (cameraControl != null)
			text3DPosition = GetHit (new Vector3(text2DPosition.x, text2DPosition.y, GetTargetDistance(cameraControl)));
	}
}
