// Stand-in for the engine's RectOffset (plain values; renders nothing).
using System;

namespace UnityEngine
{
	/// <summary>Offsets of a rectangle's four edges, used for borders, margins and padding.</summary>
	[Serializable]
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }

		/// <summary>The rect grown by these offsets.</summary>
		public Rect Add(Rect rect)
		{
			return new Rect(rect.x - left, rect.y - top, rect.width + horizontal, rect.height + vertical);
		}

		/// <summary>The rect shrunk by these offsets.</summary>
		public Rect Remove(Rect rect)
		{
			return new Rect(rect.x + left, rect.y + top, rect.width - horizontal, rect.height - vertical);
		}

		public override string ToString()
		{
			return "RectOffset (l:" + left + " r:" + right + " t:" + top + " b:" + bottom + ")";
		}
	}
}
