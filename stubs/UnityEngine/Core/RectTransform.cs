// Stand-in for the engine's RectTransform: the rectangle layout of uGUI elements (nothing is rendered).
using System;

namespace UnityEngine
{
	/// <summary>
	/// A Transform laid out as a rectangle in its parent's rectangle: anchors, pivot, anchored position and size delta.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		/// <summary>The axis a size is set on.</summary>
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1
		}

		private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		private Vector2 pivotValue = new Vector2(0.5f, 0.5f);
		private Vector2 anchoredPositionValue = Vector2.zero;
		private float z;

		public Vector2 sizeDelta = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		private Rect ParentRect
		{
			get
			{
				RectTransform p = parentTransform as RectTransform;
				return p == null ? new Rect(0f, 0f, 0f, 0f) : p.rect;
			}
		}

		/// <summary>The anchor reference point of the pivot, in the parent's local space.</summary>
		private Vector2 AnchorReference
		{
			get
			{
				Rect p = ParentRect;
				float ax = anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivotValue.x;
				float ay = anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivotValue.y;
				return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
			}
		}

		internal override Vector3 GetLocalPosition()
		{
			Vector2 reference = AnchorReference;
			return new Vector3(reference.x + anchoredPositionValue.x, reference.y + anchoredPositionValue.y, z);
		}

		internal override void SetLocalPosition(Vector3 value)
		{
			Vector2 reference = AnchorReference;
			anchoredPositionValue = new Vector2(value.x - reference.x, value.y - reference.y);
			z = value.z;
		}

		public Vector2 anchoredPosition
		{
			get { return anchoredPositionValue; }
			set { anchoredPositionValue = value; }
		}

		public Vector2 anchorMin
		{
			get { return anchorMinValue; }
			set { anchorMinValue = value; }
		}

		public Vector2 anchorMax
		{
			get { return anchorMaxValue; }
			set { anchorMaxValue = value; }
		}

		public Vector2 pivot
		{
			get { return pivotValue; }
			set { pivotValue = value; }
		}

		/// <summary>The rectangle in local space: its size from the parent's and the anchors plus sizeDelta, placed by the pivot.</summary>
		public Rect rect
		{
			get
			{
				Rect p = ParentRect;
				float w = p.width * (anchorMaxValue.x - anchorMinValue.x) + sizeDelta.x;
				float h = p.height * (anchorMaxValue.y - anchorMinValue.y) + sizeDelta.y;
				return new Rect(-pivotValue.x * w, -pivotValue.y * h, w, h);
			}
		}

		public Vector2 offsetMin
		{
			get { return new Vector2(anchoredPositionValue.x - sizeDelta.x * pivotValue.x, anchoredPositionValue.y - sizeDelta.y * pivotValue.y); }
			set
			{
				Vector2 current = offsetMin;
				Vector2 d = new Vector2(value.x - current.x, value.y - current.y);
				sizeDelta = new Vector2(sizeDelta.x - d.x, sizeDelta.y - d.y);
				anchoredPositionValue = new Vector2(anchoredPositionValue.x + d.x * (1f - pivotValue.x), anchoredPositionValue.y + d.y * (1f - pivotValue.y));
			}
		}

		public Vector2 offsetMax
		{
			get { return new Vector2(anchoredPositionValue.x + sizeDelta.x * (1f - pivotValue.x), anchoredPositionValue.y + sizeDelta.y * (1f - pivotValue.y)); }
			set
			{
				Vector2 current = offsetMax;
				Vector2 d = new Vector2(value.x - current.x, value.y - current.y);
				sizeDelta = new Vector2(sizeDelta.x + d.x, sizeDelta.y + d.y);
				anchoredPositionValue = new Vector2(anchoredPositionValue.x + d.x * pivotValue.x, anchoredPositionValue.y + d.y * pivotValue.y);
			}
		}

		/// <summary>Sets the size on the axis, keeping the anchors.</summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Rect p = ParentRect;
			if (axis == Axis.Horizontal)
			{
				sizeDelta = new Vector2(size - p.width * (anchorMaxValue.x - anchorMinValue.x), sizeDelta.y);
			}
			else
			{
				sizeDelta = new Vector2(sizeDelta.x, size - p.height * (anchorMaxValue.y - anchorMinValue.y));
			}
		}

		/// <summary>The corners of the rect in world space: bottom left, top left, top right, bottom right.</summary>
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
				return;
			}
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
		}
	}
}
