// Stand-in for the engine's GUILayoutUtility: builds the layout in the Layout pass and hands out the same rects in the other passes. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The layout of GUILayout controls: entries are collected in the Layout pass, placed at its end, and given back in the same order in the next pass.</summary>
	public class GUILayoutUtility
	{
		private static readonly Rect dummyRect = new Rect(0f, 0f, 1f, 1f);
		private static readonly List<GUILayoutGroup> roots = new List<GUILayoutGroup>();
		private static readonly List<GUILayoutGroup> stack = new List<GUILayoutGroup>();
		private static readonly Dictionary<int, GUILayoutGroup> windowRoots = new Dictionary<int, GUILayoutGroup>();
		private static readonly Dictionary<int, List<GUILayoutGroup>> windowAreas = new Dictionary<int, List<GUILayoutGroup>>();
		private static readonly Stack<KeyValuePair<List<GUILayoutGroup>, int>> outerAreas = new Stack<KeyValuePair<List<GUILayoutGroup>, int>>();
		private static List<GUILayoutGroup> areas = roots;
		private static int rootCursor;
		private static Rect lastRect = dummyRect;

		private static bool IsLayout
		{
			get { return Event.current != null && Event.current.type == EventType.Layout; }
		}

		internal static GUILayoutGroup Current
		{
			get { return stack[stack.Count - 1]; }
		}

		/// <summary>Before a frame's Layout pass: forgets the last layout.</summary>
		internal static void BeginLayoutFrame()
		{
			roots.Clear();
			windowRoots.Clear();
			windowAreas.Clear();
		}

		/// <summary>After the Layout pass: places every root (the screen's and each area's and window's).</summary>
		internal static void EndLayoutFrame()
		{
			List<GUILayoutGroup> all = new List<GUILayoutGroup>(roots);
			all.AddRange(windowRoots.Values);
			foreach (List<GUILayoutGroup> list in windowAreas.Values)
			{
				all.AddRange(list);
			}
			foreach (GUILayoutGroup root in all)
			{
				root.CalcWidth();
				float width = root.fixedRect ? root.minWidth : Math.Min(Screen.width, root.maxWidth);
				root.SetHorizontal(root.fixedRect ? 0f : 0f, root.fixedRect ? width : Screen.width);
				root.CalcHeight();
				root.SetVertical(0f, root.fixedRect ? root.minHeight : Screen.height);
			}
		}

		/// <summary>At the start of each pass: the screen's root group is the current group.</summary>
		internal static void BeginPass()
		{
			stack.Clear();
			outerAreas.Clear();
			areas = roots;
			rootCursor = 0;
			lastRect = dummyRect;
			stack.Add(NextRoot(false, GUIStyle.none));
		}

		/// <summary>Before each script's OnGUI (when the frame loop says so): the script gets a root of its own.</summary>
		internal static void BeginScript()
		{
			stack.Clear();
			stack.Add(NextRoot(false, GUIStyle.none));
		}

		private static GUILayoutGroup NextRoot(bool fixedRect, GUIStyle style)
		{
			GUILayoutGroup root;
			if (IsLayout || rootCursor >= areas.Count)
			{
				root = new GUILayoutGroup(style, null);
				root.fixedRect = fixedRect;
				root.resetCoords = true;
				if (IsLayout)
				{
					areas.Add(root);
				}
				rootCursor = areas.Count;
			}
			else
			{
				root = areas[rootCursor++];
			}
			root.cursor = 0;
			return root;
		}

		/// <summary>A root of fixed size (an area or a window), laid out from (0,0).</summary>
		internal static void BeginFixedRoot(Rect rect, GUIStyle style)
		{
			GUILayoutGroup root = NextRoot(true, style);
			if (IsLayout)
			{
				root.minWidth = root.maxWidth = rect.width;
				root.minHeight = root.maxHeight = rect.height;
			}
			stack.Add(root);
		}

		internal static void EndFixedRoot()
		{
			if (stack.Count > 1)
			{
				stack.RemoveAt(stack.Count - 1);
			}
		}

		/// <summary>A window's root, kept by its id (its function may run at another point of a pass than in the Layout pass).</summary>
		internal static void BeginWindow(int id, Rect rect, GUIStyle style)
		{
			GUILayoutGroup root;
			if (IsLayout || !windowRoots.TryGetValue(id, out root))
			{
				root = new GUILayoutGroup(style, null);
				root.fixedRect = true;
				root.resetCoords = true;
				if (IsLayout)
				{
					windowRoots[id] = root;
					root.minWidth = root.maxWidth = rect.width;
					root.minHeight = root.maxHeight = rect.height;
				}
			}
			root.cursor = 0;
			stack.Add(root);
			// The areas inside the window are the window's own, in the order its function opens them.
			List<GUILayoutGroup> own;
			if (!windowAreas.TryGetValue(id, out own))
			{
				own = new List<GUILayoutGroup>();
				if (IsLayout)
				{
					windowAreas[id] = own;
				}
			}
			outerAreas.Push(new KeyValuePair<List<GUILayoutGroup>, int>(areas, rootCursor));
			areas = own;
			rootCursor = 0;
		}

		internal static void EndWindow()
		{
			EndFixedRoot();
			if (outerAreas.Count > 0)
			{
				KeyValuePair<List<GUILayoutGroup>, int> outer = outerAreas.Pop();
				areas = outer.Key;
				rootCursor = outer.Value;
			}
		}

		/// <summary>Opens a row or column (or a scroll view's column) inside the current group.</summary>
		internal static GUILayoutGroup BeginGroup(bool vertical, GUIStyle style, GUILayoutOption[] options, bool scroll)
		{
			GUILayoutGroup group;
			if (IsLayout)
			{
				group = scroll ? new GUIScrollGroup(style, options) : new GUILayoutGroup(style, options);
				group.isVertical = vertical;
				Current.entries.Add(group);
			}
			else
			{
				group = Current.GetNext() as GUILayoutGroup;
				if (group == null || (scroll && !(group is GUIScrollGroup)))
				{
					group = scroll ? new GUIScrollGroup(style, options) : new GUILayoutGroup(style, options);
					group.isVertical = vertical;
				}
			}
			group.cursor = 0;
			stack.Add(group);
			return group;
		}

		internal static void EndGroup()
		{
			if (stack.Count <= 1)
			{
				throw new ArgumentException("You are pushing more GUIClips than you are popping. Make sure they are balanced.");
			}
			GUILayoutGroup group = Current;
			stack.RemoveAt(stack.Count - 1);
			lastRect = IsLayout ? dummyRect : group.rect;
		}

		internal static Rect DoGetRect(GUILayoutEntry entry)
		{
			if (IsLayout)
			{
				Current.entries.Add(entry);
				lastRect = dummyRect;
				return dummyRect;
			}
			GUILayoutEntry placed = Current.GetNext();
			lastRect = placed == null ? dummyRect : placed.rect;
			return lastRect;
		}

		/// <summary>The rect of a control showing the content in the style (wrapping its text when the style wraps).</summary>
		internal static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			style = style ?? GUIStyle.none;
			GUILayoutEntry entry = null;
			if (IsLayout)
			{
				Vector2 size = style.CalcSize(content);
				size.x = (float)Math.Ceiling(size.x);
				size.y = (float)Math.Ceiling(size.y);
				entry = new GUILayoutEntry(size.x, size.x, size.y, size.y, style, options);
				if (style.isHeightDependantOnWidth)
				{
					entry.wrapContent = content;
				}
			}
			return DoGetRect(entry);
		}

		internal static Rect GetRect(GUIContent content, GUIStyle style)
		{
			return GetRect(content, style, null);
		}

		internal static Rect GetRect(float width, float height)
		{
			return GetRect(width, width, height, height, GUIStyle.none, null);
		}

		internal static Rect GetRect(float width, float height, params GUILayoutOption[] options)
		{
			return GetRect(width, width, height, height, GUIStyle.none, options);
		}

		internal static Rect GetRect(float width, float height, GUIStyle style, params GUILayoutOption[] options)
		{
			return GetRect(width, width, height, height, style, options);
		}

		internal static Rect GetRect(float minWidth, float maxWidth, float minHeight, float maxHeight, params GUILayoutOption[] options)
		{
			return GetRect(minWidth, maxWidth, minHeight, maxHeight, GUIStyle.none, options);
		}

		internal static Rect GetRect(float minWidth, float maxWidth, float minHeight, float maxHeight, GUIStyle style, params GUILayoutOption[] options)
		{
			GUILayoutEntry entry = IsLayout ? new GUILayoutEntry(minWidth, maxWidth, minHeight, maxHeight, style, options) : null;
			return DoGetRect(entry);
		}

		/// <summary>The rect of the last control or group; a dummy rect in the Layout pass.</summary>
		public static Rect GetLastRect()
		{
			return lastRect;
		}
	}
}
