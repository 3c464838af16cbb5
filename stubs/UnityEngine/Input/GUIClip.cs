// Stand-in for the engine's GUI clipping: the GUI matrix and the stack of groups (offsets and clip rects). Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The GUI matrix (kept as a 2D affine map) and the groups' offsets and clip rects, to map points between a group's coordinates and the screen's.</summary>
	internal static class GUIClip
	{
		// x' = a x + b y + tx ; y' = c x + d y + ty
		internal static float a = 1f, b, c, d = 1f, tx, ty;

		private struct Clip
		{
			public Vector2 offset;
			public Rect rect;
		}

		private static readonly List<Clip> stack = new List<Clip>();

		internal static void Reset()
		{
			a = 1f;
			b = 0f;
			c = 0f;
			d = 1f;
			tx = 0f;
			ty = 0f;
			stack.Clear();
		}

		internal static Vector2 Offset
		{
			get { return stack.Count == 0 ? Vector2.zero : stack[stack.Count - 1].offset; }
		}

		/// <summary>Enters a group: its children are placed from rect's corner minus scroll, and clipped to rect.</summary>
		internal static void Push(Rect rect, Vector2 scroll)
		{
			Vector2 offset = Offset;
			Rect abs = new Rect(rect.x + offset.x, rect.y + offset.y, rect.width, rect.height);
			if (stack.Count > 0)
			{
				Rect parent = stack[stack.Count - 1].rect;
				float xMin = Math.Max(abs.x, parent.x);
				float yMin = Math.Max(abs.y, parent.y);
				float xMax = Math.Min(abs.x + abs.width, parent.x + parent.width);
				float yMax = Math.Min(abs.y + abs.height, parent.y + parent.height);
				abs = new Rect(xMin, yMin, Math.Max(0f, xMax - xMin), Math.Max(0f, yMax - yMin));
			}
			Clip clip = new Clip();
			clip.offset = new Vector2(rect.x + offset.x - scroll.x, rect.y + offset.y - scroll.y);
			clip.rect = abs;
			stack.Add(clip);
		}

		internal static void Pop()
		{
			if (stack.Count == 0)
			{
				throw new ArgumentException("EndGroup: You are popping more groups than you have pushed. Make sure they are balanced.");
			}
			stack.RemoveAt(stack.Count - 1);
		}

		internal static int Depth
		{
			get { return stack.Count; }
		}

		/// <summary>A GUI screen point (y down) in the current group's coordinates.</summary>
		internal static Vector2 ToLocal(Vector2 screen)
		{
			float det = a * d - b * c;
			float x = screen.x - tx;
			float y = screen.y - ty;
			Vector2 p = det == 0f ? Vector2.zero : new Vector2((d * x - b * y) / det, (-c * x + a * y) / det);
			return p - Offset;
		}

		/// <summary>A point of the current group in GUI screen coordinates.</summary>
		internal static Vector2 ToScreen(Vector2 local)
		{
			Vector2 p = local + Offset;
			return new Vector2(a * p.x + b * p.y + tx, c * p.x + d * p.y + ty);
		}

		/// <summary>A rect of the current group as the screen rect that bounds it.</summary>
		internal static Rect ToScreen(Rect local)
		{
			Vector2 p1 = ToScreen(new Vector2(local.x, local.y));
			Vector2 p2 = ToScreen(new Vector2(local.x + local.width, local.y + local.height));
			Vector2 p3 = ToScreen(new Vector2(local.x + local.width, local.y));
			Vector2 p4 = ToScreen(new Vector2(local.x, local.y + local.height));
			float xMin = Math.Min(Math.Min(p1.x, p2.x), Math.Min(p3.x, p4.x));
			float yMin = Math.Min(Math.Min(p1.y, p2.y), Math.Min(p3.y, p4.y));
			float xMax = Math.Max(Math.Max(p1.x, p2.x), Math.Max(p3.x, p4.x));
			float yMax = Math.Max(Math.Max(p1.y, p2.y), Math.Max(p3.y, p4.y));
			return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
		}

		/// <summary>Whether a point of the current group lies in the rect and inside every enclosing group.</summary>
		internal static bool Hit(Rect rect, Vector2 local)
		{
			if (!(local.x >= rect.x && local.x < rect.x + rect.width && local.y >= rect.y && local.y < rect.y + rect.height))
			{
				return false;
			}
			if (stack.Count == 0)
			{
				return true;
			}
			Rect clip = stack[stack.Count - 1].rect;
			Vector2 p = local + Offset;
			return p.x >= clip.x && p.x < clip.x + clip.width && p.y >= clip.y && p.y < clip.y + clip.height;
		}

		/// <summary>Multiplies the matrix from the left by the affine map (pa, pb, pc, pd, ptx, pty).</summary>
		internal static void PreMultiply(float pa, float pb, float pc, float pd, float ptx, float pty)
		{
			float na = pa * a + pb * c;
			float nb = pa * b + pb * d;
			float nc = pc * a + pd * c;
			float nd = pc * b + pd * d;
			float ntx = pa * tx + pb * ty + ptx;
			float nty = pc * tx + pd * ty + pty;
			a = na;
			b = nb;
			c = nc;
			d = nd;
			tx = ntx;
			ty = nty;
		}

		internal static Matrix4x4 Matrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.identity;
				m.m00 = a;
				m.m01 = b;
				m.m03 = tx;
				m.m10 = c;
				m.m11 = d;
				m.m13 = ty;
				return m;
			}
			set
			{
				a = value.m00;
				b = value.m01;
				tx = value.m03;
				c = value.m10;
				d = value.m11;
				ty = value.m13;
			}
		}
	}
}
