/*
 * Builds screen regions around blocking rects and moves each stuck 2D text so its label rectangle
 * meets the nearest collider between the text's first line and the text. The owner calls
 * UpdateRects after setting blockingRects, then UpdateRaycast, then UpdateDebugLines; the raycast
 * pass rebuilds the point arrays that UpdateDebugLines draws. SetColliderParent must run first,
 * because screen positions are turned into world positions through helper transforms under that
 * parent. Each text receives either a computed stuck position with true, or a zero position with
 * false.
 */
using System;

[Serializable]
public class Text2DStickAreaManagerRectData
{
	/// <summary>
	/// Screen rects with y counted from the top. Rects with zero or negative width or height are
	/// ignored by UpdateRects.
	/// </summary>
	public UnityEngine.Rect[] blockingRects;
	public kText2D[] text2Ds;
	/// <summary>
	/// Regions are filled by ExpandRect and emptied at the start of each UpdateRects. When several
	/// blocking rects fall into the same region, the last one wins.
	/// </summary>
	public UnityEngine.Rect leftTopRect;
	public UnityEngine.Rect leftBottomRect;
	public UnityEngine.Rect rightTopRect;
	public UnityEngine.Rect rightBottomRect;
	public UnityEngine.Rect leftRect;
	public UnityEngine.Rect rightRect;
	public UnityEngine.Rect topRect;
	public UnityEngine.Rect bottomRect;
	private bool rectOnLeft;
	private bool rectOnRight;
	private bool rectOnTop;
	private bool rectOnBottom;
	private float offsetX;
	private float offsetY;
	private UnityEngine.Transform colliderParent;
	private UnityEngine.Transform lineTransform;
	private UnityEngine.Transform textTransform;
	private UnityEngine.Vector3 textScreenPosition;
	private UnityEngine.Vector3 lineScreenPosition;
	private UnityEngine.Vector3 raycastFromPosition;
	private UnityEngine.Vector3 raycastToPosition;
	private UnityEngine.Vector3 raycastDirection;
	/// <summary>
	/// Entry i of each array forms one debug segment. Every ray cast appends two pairs: the ray
	/// itself and the offset leg.
	/// </summary>
	private UnityEngine.Vector3[] debugFromPositions;
	private UnityEngine.Vector3[] debugToPositions;
	private kCameraControl activeCamera;
	private UnityEngine.Vector3 textRectOffset;

	public Text2DStickAreaManagerRectData() : base()
	{
		this.blockingRects = new UnityEngine.Rect[0];
		this.text2Ds = new kText2D[0];
		this.debugFromPositions = new UnityEngine.Vector3[0];
		this.debugToPositions = new UnityEngine.Vector3[0];
		this.textRectOffset = UnityEngine.Vector3.zero;
	}

	public virtual void SetColliderParent(UnityEngine.Transform _colliderParent)
	{
		this.colliderParent = _colliderParent;
	}

	public virtual void UpdateRaycast()
	{
		int i;
		// Rebuilt on every call, one element at a time, from the active texts that are flagged as
		// stuck.
		this.text2Ds = new kText2D[0];
		for (i = 0; i < k.textManager.text2Ds.Length; i++)
		{
			if (k.textManager.text2Ds[i].gameObject.activeSelf && k.textManager.text2Ds[i].stuck)
			{
				this.text2Ds = (kText2D[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(kText2D), this.text2Ds, new kText2D[] { k.textManager.text2Ds[i] });
			}
		}
		this.UpdateRaycast(this.text2Ds);
	}

	public virtual void UpdateRaycast(kText2D[] _texts)
	{
		int i;
		this.activeCamera = k.cameraManager.GetCurrentCamera();
		// Cleared here so the arrays hold only segments from this pass.
		this.debugFromPositions = new UnityEngine.Vector3[0];
		this.debugToPositions = new UnityEngine.Vector3[0];
		for (i = 0; i < _texts.Length; i++)
		{
			// Texts without a first line object are skipped, because the ray starts at that line.
			if (_texts[i].lines.Length > 0 && _texts[i].lines[0] != null)
			{
				this.UpdateRaycast(_texts[i]);
			}
		}
	}

	public virtual void UpdateDebugLines()
	{
		int i;
		for (i = 0; i < this.debugFromPositions.Length && i < this.debugToPositions.Length; i++)
		{
			UnityEngine.Debug.DrawLine(this.debugFromPositions[i], this.debugToPositions[i], UnityEngine.Color.white);
		}
	}

	public virtual void UpdateRaycast(kText2D text)
	{
		UnityEngine.Rect textScreenRect;
		textScreenRect = text.GetScreenRect();
		this.textScreenPosition = this.activeCamera.camera.WorldToScreenPoint(text.transform.position);
		// WorldToScreenPoint measures y from the bottom. Flipping y to top-down and zeroing z puts
		// both points in the space the helper transforms use locally under the mirrored parent.
		this.textScreenPosition.y = UnityEngine.Screen.height - this.textScreenPosition.y;
		this.textScreenPosition.z = 0;
		this.lineScreenPosition = this.activeCamera.camera.WorldToScreenPoint(text.lines[0].transform.position);
		this.lineScreenPosition.y = (UnityEngine.Screen.height - this.lineScreenPosition.y);
		this.lineScreenPosition.z = 0;
		// The helper transforms are created once and reused for every text. Without a collider
		// parent they are never made and no text is moved.
		if (this.colliderParent != null)
		{
			if (this.lineTransform == null)
			{
				this.lineTransform = new UnityEngine.GameObject("lineTransform").transform;
				this.lineTransform.SetParent(this.colliderParent);
			}
			if (this.textTransform == null)
			{
				this.textTransform = new UnityEngine.GameObject("textTransform").transform;
				this.textTransform.SetParent(this.colliderParent);
			}
		}
		if (this.lineTransform != null && this.textTransform != null)
		{
			this.textTransform.localPosition = this.textScreenPosition;
			this.lineTransform.localPosition = this.lineScreenPosition;
			this.raycastToPosition = this.textTransform.position;
			this.raycastFromPosition = this.lineTransform.position;
			this.textRectOffset = UnityEngine.Vector3.zero;
			// The offset is half the text's screen rect, pointed along the ray on each axis.
			// Example: a 200 by 40 rect with a ray going negative in x and y gives an offset of
			// (-100, -20). A zero component counts as positive.
			this.raycastDirection = this.raycastToPosition - this.raycastFromPosition;
			if (this.raycastDirection.x < 0)
			{
				this.textRectOffset.x = textScreenRect.width * -0.5f;
			}
			else
			{
				this.textRectOffset.x = textScreenRect.width * 0.5f;
			}
			if (this.raycastDirection.y < 0)
			{
				this.textRectOffset.y = textScreenRect.height * -0.5f;
			}
			else
			{
				this.textRectOffset.y = textScreenRect.height * 0.5f;
			}
			this.UpdateRaycast(text, this.raycastFromPosition, this.raycastToPosition, this.textRectOffset);
		}
	}

	public virtual bool UpdateRaycast(kText2D text, UnityEngine.Vector3 raycastFromPosition, UnityEngine.Vector3 raycastToPosition, UnityEngine.Vector3 offset)
	{
		int i;
		UnityEngine.RaycastHit[] raycastHits;
		this.activeCamera = k.cameraManager.GetCurrentCamera();
		// The ray reaches the offset corner, so only colliders between the line and the far edge
		// of the text rect count. The mask is a single bit for the parent's layer; masking with 31
		// keeps the shift between 0 and 31.
		this.raycastDirection = raycastToPosition + offset - raycastFromPosition;
		raycastHits = UnityEngine.Physics.RaycastAll(raycastFromPosition, this.raycastDirection, this.raycastDirection.magnitude, 1 << (this.colliderParent.gameObject.layer & 31));
		float maxDistance = 0;
		int maxDistanceIndex = -1;
		float minDistance = System.Single.PositiveInfinity;
		int minDistanceIndex = -1;
		// Hits without a collider are ignored, and the smallest distance picks the nearest hit.
		for (i = 0; i < raycastHits.Length; i++)
		{
			if (raycastHits[i].collider)
			{
				if (raycastHits[i].distance > maxDistance)
				{
					maxDistance = raycastHits[i].distance;
					maxDistanceIndex = i;
				}
				if (raycastHits[i].distance < minDistance)
				{
					minDistance = raycastHits[i].distance;
					minDistanceIndex = i;
				}
			}
		}
		if (minDistanceIndex > -1)
		{
			this.debugFromPositions = (UnityEngine.Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), this.debugFromPositions, new UnityEngine.Vector3[] { raycastFromPosition });
			this.debugToPositions = (UnityEngine.Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), this.debugToPositions, new UnityEngine.Vector3[] { raycastHits[minDistanceIndex].point });
			this.debugFromPositions = (UnityEngine.Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), this.debugFromPositions, new UnityEngine.Vector3[] { raycastHits[minDistanceIndex].point });
			this.debugToPositions = (UnityEngine.Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), this.debugToPositions, new UnityEngine.Vector3[] { raycastHits[minDistanceIndex].point + offset });
			// Undoes the helper mapping. Subtracting the parent position and negating x and y
			// reverses the mirrored scale, and the y flip returns bottom-up screen coordinates.
			// Example: with parent (0,-10000,0), hit (-300,-10200), zero offset and height 1080,
			// the result is (300, 880). Subtracting the offset first pulls the text centre back
			// half a rect, so the rect's edge rests on the hit.
			UnityEngine.Vector3 newTextPosition = raycastHits[minDistanceIndex].point - offset - this.colliderParent.position;
			newTextPosition.x = newTextPosition.x * -1;
			newTextPosition.y = newTextPosition.y * -1;
			newTextPosition.y = UnityEngine.Screen.height - newTextPosition.y;
			// Depth is the camera-to-text distance, so the text keeps its current depth from the
			// camera.
			newTextPosition.z = UnityEngine.Vector3.Distance(this.activeCamera.transform.position, text.transform.position);
			text.SetExternalStuckHandling(true);
			text.SetStuckPosition(newTextPosition, true);
			return true;
		}
		else
		{
			// With no hit, the debug segments show the whole ray and the offset leg from its end
			// point.
			this.debugFromPositions = (UnityEngine.Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), this.debugFromPositions, new UnityEngine.Vector3[] { raycastFromPosition });
			this.debugToPositions = (UnityEngine.Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), this.debugToPositions, new UnityEngine.Vector3[] { raycastToPosition });
			this.debugFromPositions = (UnityEngine.Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), this.debugFromPositions, new UnityEngine.Vector3[] { raycastToPosition });
			this.debugToPositions = (UnityEngine.Vector3[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Vector3), this.debugToPositions, new UnityEngine.Vector3[] { raycastToPosition + offset });
			text.SetExternalStuckHandling(true);
			text.SetStuckPosition(UnityEngine.Vector3.zero, false);
			return false;
		}
	}

	/// <summary>
	/// Classifies a rect by its centre against the 40% and 60% marks of the screen and stretches it
	/// to the nearest edges. Example on 1920 by 1080: x 100, y 50, size 200 by 100 has its centre
	/// at (200, 100), so it counts as left and top. It becomes x 0, y 0, width 300, height 150 and
	/// is stored in leftTopRect.
	/// </summary>
	public virtual void ExpandRect(UnityEngine.Rect _rect)
	{
		UnityEngine.Rect rect;
		rect = new UnityEngine.Rect(_rect.x, _rect.y, _rect.width, _rect.height);
		if (rect.x + rect.width * 0.5f < UnityEngine.Screen.width * 0.4f)
		{
			this.rectOnLeft = true;
			this.rectOnRight = false;
		}
		else if (rect.x + rect.width * 0.5f > UnityEngine.Screen.width * 0.6f)
		{
			this.rectOnLeft = false;
			this.rectOnRight = true;
		}
		else
		{
			this.rectOnLeft = false;
			this.rectOnRight = false;
		}
		if (rect.y + rect.height * 0.5f < UnityEngine.Screen.height * 0.4f)
		{
			this.rectOnTop = true;
			this.rectOnBottom = false;
		}
		else if (rect.y + rect.height * 0.5f > UnityEngine.Screen.height * 0.6f)
		{
			this.rectOnTop = false;
			this.rectOnBottom = true;
		}
		else
		{
			this.rectOnTop = false;
			this.rectOnBottom = false;
		}
		if (this.rectOnLeft)
		{
			this.offsetX = rect.x;
			rect.x = 0;
			rect.width = rect.width + this.offsetX;
		}
		else if (this.rectOnRight)
		{
			// A right-side rect keeps its x and widens until it reaches the screen's right edge.
			this.offsetX = UnityEngine.Screen.width - (rect.x + rect.width);
			rect.width = rect.width + this.offsetX;
		}
		else
		{
			// A rect centred horizontally is stretched across the full width.
			rect.x = 0;
			rect.width = UnityEngine.Screen.width;
		}
		if (this.rectOnTop)
		{
			this.offsetY = rect.y;
			rect.y = 0;
			rect.height = rect.height + this.offsetY;
		}
		else if (this.rectOnBottom)
		{
			this.offsetY = UnityEngine.Screen.height - (rect.y + rect.height);
			rect.height = rect.height + this.offsetY;
		}
		else
		{
			rect.y = 0;
			rect.height = UnityEngine.Screen.height;
		}
		// A rect centred on both axes covers the whole screen but is stored in no field.
		if (this.rectOnLeft)
		{
			if (this.rectOnTop)
			{
				this.leftTopRect = rect;
			}
			else if (this.rectOnBottom)
			{
				this.leftBottomRect = rect;
			}
			else
			{
				this.leftRect = rect;
			}
		}
		else if (this.rectOnRight)
		{
			if (this.rectOnTop)
			{
				this.rightTopRect = rect;
			}
			else if (this.rectOnBottom)
			{
				this.rightBottomRect = rect;
			}
			else
			{
				this.rightRect = rect;
			}
		}
		else if (this.rectOnTop)
		{
			this.topRect = rect;
		}
		else if (this.rectOnBottom)
		{
			this.bottomRect = rect;
		}
	}

	public virtual void UpdateRects()
	{
		int i;
		this.leftTopRect = new UnityEngine.Rect(0, 0, 0, 0);
		this.leftBottomRect = new UnityEngine.Rect(0, 0, 0, 0);
		this.rightTopRect = new UnityEngine.Rect(0, 0, 0, 0);
		this.rightBottomRect = new UnityEngine.Rect(0, 0, 0, 0);
		this.leftRect = new UnityEngine.Rect(0, 0, 0, 0);
		this.rightRect = new UnityEngine.Rect(0, 0, 0, 0);
		this.topRect = new UnityEngine.Rect(0, 0, 0, 0);
		this.bottomRect = new UnityEngine.Rect(0, 0, 0, 0);
		for (i = 0; i < this.blockingRects.Length; i++)
		{
			// Rects with zero or negative width or height are skipped.
			if (this.blockingRects[i].width > 0 && this.blockingRects[i].height > 0)
			{
				this.ExpandRect(this.blockingRects[i]);
			}
		}
	}
}
