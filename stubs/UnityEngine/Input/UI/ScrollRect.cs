// Stand-in for the engine's UI ScrollRect (moves its content's RectTransform by drags, the wheel and the velocity a drag leaves; nothing is rendered).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>A view onto a larger content anchored at the view's top left: the content moves by drags, the wheel and the velocity a drag leaves, kept inside the view.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		private const float DecelerationRate = 0.135f;

		private bool dragging;

		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Vector2 velocity { get; set; }

		/// <summary>How far the content can move: its size beyond the view's.</summary>
		private Vector2 Range
		{
			get
			{
				RectTransform view = transform as RectTransform;
				if (content == null || view == null)
				{
					return Vector2.zero;
				}
				Rect c = content.rect;
				Rect v = view.rect;
				return new Vector2(Math.Max(0f, c.width - v.width), Math.Max(0f, c.height - v.height));
			}
		}

		/// <summary>0 at the left end, 1 at the right end.</summary>
		public float horizontalNormalizedPosition
		{
			get
			{
				float range = Range.x;
				return range <= 0f ? 0f : -content.anchoredPosition.x / range;
			}
			set
			{
				if (content != null)
				{
					Move(new Vector2(-value * Range.x, content.anchoredPosition.y));
				}
			}
		}

		/// <summary>1 at the top, 0 at the bottom.</summary>
		public float verticalNormalizedPosition
		{
			get
			{
				float range = Range.y;
				return range <= 0f ? 1f : 1f - content.anchoredPosition.y / range;
			}
			set
			{
				if (content != null)
				{
					Move(new Vector2(content.anchoredPosition.x, (1f - value) * Range.y));
				}
			}
		}

		/// <summary>Puts the content at p, kept inside the view.</summary>
		private void Move(Vector2 p)
		{
			Vector2 range = Range;
			content.anchoredPosition = new Vector2(Mathf.Clamp(p.x, -range.x, 0f), Mathf.Clamp(p.y, 0f, range.y));
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			dragging = true;
			velocity = Vector2.zero;
		}

		/// <summary>The content follows the pointer; the speed of the last move is kept as the velocity.</summary>
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (content == null || !IsActive())
			{
				return;
			}
			Vector2 d = new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
			Move(content.anchoredPosition + d);
			if (Time.deltaTime > 0f)
			{
				velocity = d / Time.deltaTime;
			}
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			dragging = false;
		}

		/// <summary>The wheel moves the content (up shows the top).</summary>
		public virtual void OnScroll(PointerEventData data)
		{
			if (content == null || !IsActive())
			{
				return;
			}
			Vector2 d = new Vector2(horizontal ? data.scrollDelta.x : 0f, vertical ? -data.scrollDelta.y : 0f);
			Move(content.anchoredPosition + d);
		}

		/// <summary>After a drag the content glides on with the velocity, which slows by the deceleration rate each second.</summary>
		protected virtual void LateUpdate()
		{
			float dt = Time.deltaTime;
			if (content == null || dragging || velocity == Vector2.zero || dt <= 0f)
			{
				return;
			}
			Move(content.anchoredPosition + velocity * dt);
			velocity *= (float)Math.Pow(DecelerationRate, dt);
			if (velocity.magnitude < 1f)
			{
				velocity = Vector2.zero;
			}
		}
	}
}
