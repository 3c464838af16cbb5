// Stand-in for the engine's GUILayout engine: the entries and groups laid out in rows and columns. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One laid-out rect: its size limits, its stretch weights and its margins.</summary>
	internal class GUILayoutEntry
	{
		internal const float Unlimited = 100000f;

		public float minWidth;
		public float maxWidth;
		public float minHeight;
		public float maxHeight;
		public int stretchWidth;
		public int stretchHeight;
		public bool fixedWidthSet;
		public bool fixedHeightSet;
		/// <summary>
		/// Unity starts an entry's rect at zero size. This stub starts it at 1 by 1, so a
		/// CalcHeight that runs before SetHorizontal wraps the content at a width of 1.
		/// </summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public GUIStyle style;
		public GUIContent wrapContent;

		public GUILayoutEntry(float minW, float maxW, float minH, float maxH, GUIStyle style, GUILayoutOption[] options)
		{
			minWidth = minW;
			maxWidth = maxW;
			minHeight = minH;
			maxHeight = maxH;
			this.style = style ?? GUIStyle.none;
			if (this.style.fixedWidth != 0f)
			{
				minWidth = maxWidth = this.style.fixedWidth;
				fixedWidthSet = true;
			}
			if (this.style.fixedHeight != 0f)
			{
				minHeight = maxHeight = this.style.fixedHeight;
				fixedHeightSet = true;
			}
			stretchWidth = this.style.stretchWidth && this.style.fixedWidth == 0f ? 1 : 0;
			stretchHeight = this.style.stretchHeight && this.style.fixedHeight == 0f ? 1 : 0;
			ApplyOptions(options);
		}

		public void ApplyOptions(GUILayoutOption[] options)
		{
			if (options == null)
			{
				return;
			}
			foreach (GUILayoutOption o in options)
			{
				if (o == null)
				{
					continue;
				}
				switch (o.kind)
				{
					case GUILayoutOption.Kind.FixedWidth:
						minWidth = maxWidth = o.value;
						stretchWidth = 0;
						fixedWidthSet = true;
						break;
					case GUILayoutOption.Kind.FixedHeight:
						minHeight = maxHeight = o.value;
						stretchHeight = 0;
						fixedHeightSet = true;
						break;
					case GUILayoutOption.Kind.MinWidth:
						minWidth = o.value;
						maxWidth = Math.Max(maxWidth, minWidth);
						break;
					case GUILayoutOption.Kind.MaxWidth:
						maxWidth = o.value;
						minWidth = Math.Min(minWidth, maxWidth);
						stretchWidth = 0;
						break;
					case GUILayoutOption.Kind.MinHeight:
						minHeight = o.value;
						maxHeight = Math.Max(maxHeight, minHeight);
						break;
					case GUILayoutOption.Kind.MaxHeight:
						maxHeight = o.value;
						minHeight = Math.Min(minHeight, maxHeight);
						stretchHeight = 0;
						break;
					case GUILayoutOption.Kind.StretchWidth:
						stretchWidth = (int)o.value;
						break;
					case GUILayoutOption.Kind.StretchHeight:
						stretchHeight = (int)o.value;
						break;
				}
			}
		}

		public virtual RectOffset Margin
		{
			get { return style.margin; }
		}

		public virtual void CalcWidth()
		{
			if (wrapContent != null && !fixedWidthSet)
			{
				float min, max;
				style.CalcMinMaxWidth(wrapContent, out min, out max);
				minWidth = Math.Max(minWidth, min);
				maxWidth = Math.Max(maxWidth, max);
			}
		}

		public virtual void CalcHeight()
		{
			if (wrapContent != null && !fixedHeightSet)
			{
				minHeight = maxHeight = style.CalcHeight(wrapContent, rect.width);
			}
		}

		public virtual void SetHorizontal(float x, float width)
		{
			rect = new Rect(x, rect.y, width, rect.height);
		}

		public virtual void SetVertical(float y, float height)
		{
			rect = new Rect(rect.x, y, rect.width, height);
		}
	}

	/// <summary>A row (horizontal) or column (vertical) of entries, placed one after another with their margins between.</summary>
	internal class GUILayoutGroup : GUILayoutEntry
	{
		public readonly List<GUILayoutEntry> entries = new List<GUILayoutEntry>();
		public bool isVertical = true;
		public bool resetCoords;
		public int cursor;
		public bool fixedRect;

		public GUILayoutGroup(GUIStyle style, GUILayoutOption[] options) : base(0f, 0f, 0f, 0f, style, options)
		{
		}

		public GUILayoutEntry GetNext()
		{
			if (cursor < entries.Count)
			{
				return entries[cursor++];
			}
			return null;
		}

		private static float Gap(GUILayoutEntry previous, GUILayoutEntry next, bool vertical)
		{
			if (previous == null)
			{
				return vertical ? next.Margin.top : next.Margin.left;
			}
			return vertical ? Math.Max(previous.Margin.bottom, next.Margin.top) : Math.Max(previous.Margin.right, next.Margin.left);
		}

		private static float EndGap(GUILayoutEntry last, bool vertical)
		{
			return last == null ? 0f : (vertical ? last.Margin.bottom : last.Margin.right);
		}

		public override void CalcWidth()
		{
			foreach (GUILayoutEntry e in entries)
			{
				e.CalcWidth();
			}
			if (fixedWidthSet || fixedRect)
			{
				return;
			}
			float min = 0f;
			float max = 0f;
			int stretch = 0;
			GUILayoutEntry previous = null;
			foreach (GUILayoutEntry e in entries)
			{
				if (isVertical)
				{
					float m = e.Margin.horizontal;
					min = Math.Max(min, e.minWidth + m);
					max = Math.Max(max, e.maxWidth + m);
				}
				else
				{
					float gap = Gap(previous, e, false);
					min += e.minWidth + gap;
					max += e.maxWidth + gap;
					previous = e;
				}
				stretch += e.stretchWidth;
			}
			if (!isVertical)
			{
				min += EndGap(previous, false);
				max += EndGap(previous, false);
			}
			float pad = style.padding.horizontal;
			minWidth = Math.Max(minWidth, min + pad);
			maxWidth = Math.Max(maxWidth, Math.Max(max + pad, minWidth));
		}

		public override void SetHorizontal(float x, float width)
		{
			base.SetHorizontal(x, width);
			float origin = resetCoords ? 0f : x;
			float inner = width - style.padding.horizontal;
			float left = origin + style.padding.left;
			if (isVertical)
			{
				foreach (GUILayoutEntry e in entries)
				{
					float avail = inner - e.Margin.horizontal;
					float w = e.stretchWidth > 0 ? Math.Max(avail, e.minWidth) : Clamp(avail, e.minWidth, e.maxWidth);
					e.SetHorizontal(left + e.Margin.left, w);
				}
				return;
			}
			PlaceAlong(entries, left, inner, false);
		}

		public override void CalcHeight()
		{
			foreach (GUILayoutEntry e in entries)
			{
				e.CalcHeight();
			}
			if (fixedHeightSet || fixedRect)
			{
				return;
			}
			float min = 0f;
			float max = 0f;
			GUILayoutEntry previous = null;
			foreach (GUILayoutEntry e in entries)
			{
				if (!isVertical)
				{
					float m = e.Margin.vertical;
					min = Math.Max(min, e.minHeight + m);
					max = Math.Max(max, e.maxHeight + m);
				}
				else
				{
					float gap = Gap(previous, e, true);
					min += e.minHeight + gap;
					max += e.maxHeight + gap;
					previous = e;
				}
			}
			if (isVertical)
			{
				min += EndGap(previous, true);
				max += EndGap(previous, true);
			}
			float pad = style.padding.vertical;
			minHeight = Math.Max(minHeight, min + pad);
			maxHeight = Math.Max(maxHeight, Math.Max(max + pad, minHeight));
		}

		public override void SetVertical(float y, float height)
		{
			base.SetVertical(y, height);
			float origin = resetCoords ? 0f : y;
			float inner = height - style.padding.vertical;
			float top = origin + style.padding.top;
			if (!isVertical)
			{
				foreach (GUILayoutEntry e in entries)
				{
					float avail = inner - e.Margin.vertical;
					float h = e.stretchHeight > 0 ? Math.Max(avail, e.minHeight) : Clamp(avail, e.minHeight, e.maxHeight);
					e.SetVertical(top + e.Margin.top, h);
				}
				return;
			}
			PlaceAlong(entries, top, inner, true);
		}

		/// <summary>Places the entries one after another along the axis, as the engine does: each goes from its least size toward its largest by the same share of the room, and only room beyond every largest size goes to the stretching ones by weight.</summary>
		private static void PlaceAlong(List<GUILayoutEntry> entries, float start, float length, bool vertical)
		{
			float minTotal = 0f;
			float maxTotal = 0f;
			int weights = 0;
			GUILayoutEntry previous = null;
			foreach (GUILayoutEntry e in entries)
			{
				float gap = Gap(previous, e, vertical);
				minTotal += gap + (vertical ? e.minHeight : e.minWidth);
				maxTotal += gap + (vertical ? e.maxHeight : e.maxWidth);
				weights += vertical ? e.stretchHeight : e.stretchWidth;
				previous = e;
			}
			minTotal += EndGap(previous, vertical);
			maxTotal += EndGap(previous, vertical);
			float extra = Math.Max(0f, length - minTotal);
			float t = maxTotal > minTotal ? Math.Min(1f, extra / (maxTotal - minTotal)) : 0f;
			float stretch = weights > 0 ? Math.Max(0f, length - maxTotal) / weights : 0f;
			float pos = start;
			previous = null;
			foreach (GUILayoutEntry e in entries)
			{
				pos += Gap(previous, e, vertical);
				float min = vertical ? e.minHeight : e.minWidth;
				float max = vertical ? e.maxHeight : e.maxWidth;
				int weight = vertical ? e.stretchHeight : e.stretchWidth;
				float size = min + (max - min) * t + stretch * weight;
				if (vertical)
				{
					e.SetVertical(pos, size);
				}
				else
				{
					e.SetHorizontal(pos, size);
				}
				pos += size;
				previous = e;
			}
		}

		private static float Clamp(float v, float min, float max)
		{
			return Math.Max(min, Math.Min(max, v));
		}
	}

	/// <summary>A scroll view: an entry in its parent that stretches, holding a column laid out in the content's own coordinates.</summary>
	internal class GUIScrollGroup : GUILayoutGroup
	{
		public float contentWidth;
		public float contentHeight;

		public GUIScrollGroup(GUIStyle style, GUILayoutOption[] options) : base(style, null)
		{
			resetCoords = true;
			stretchWidth = 1;
			stretchHeight = 1;
			ApplyOptions(options);
		}

		public override RectOffset Margin
		{
			get { return style.margin; }
		}

		public override void CalcWidth()
		{
			bool fixedW = fixedWidthSet;
			float userMin = minWidth;
			base.CalcWidth();
			contentWidth = minWidth;
			if (!fixedW)
			{
				minWidth = Math.Min(minWidth, Math.Max(userMin, 32f));
			}
		}

		/// <summary>
		/// Unity's scroll group takes the vertical scrollbar's width and margin off the content
		/// width when that scrollbar is shown. This stub never reserves that room, so the content
		/// takes the full view width or its own computed width.
		/// </summary>
		public override void SetHorizontal(float x, float width)
		{
			base.SetHorizontal(x, Math.Max(width, contentWidth));
			contentWidth = Math.Max(width, contentWidth);
			rect = new Rect(x, rect.y, width, rect.height);
		}

		public override void CalcHeight()
		{
			bool fixedH = fixedHeightSet;
			float userMin = minHeight;
			base.CalcHeight();
			contentHeight = minHeight;
			if (!fixedH)
			{
				minHeight = Math.Min(minHeight, Math.Max(userMin, 32f));
			}
		}

		public override void SetVertical(float y, float height)
		{
			base.SetVertical(y, contentHeight);
			rect = new Rect(rect.x, y, rect.width, height);
		}
	}
}
