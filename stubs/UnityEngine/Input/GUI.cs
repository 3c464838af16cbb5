// Stand-in for the engine's GUI (immediate-mode controls): nothing is drawn; each control answers the current event and is recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The immediate-mode GUI: each control answers Event.current as the engine's does and is recorded in the Repaint pass.</summary>
	public class GUI
	{
		/// <summary>The function a window calls to draw its contents.</summary>
		public delegate void WindowFunction(int id);

		private static GUISkin currentSkin;
		private static readonly Dictionary<int, Vector2> scrollTargets = new Dictionary<int, Vector2>();
		private static readonly List<ScrollState> scrolls = new List<ScrollState>();
		private static readonly Dictionary<int, Vector2> windowMoves = new Dictionary<int, Vector2>();
		private static readonly List<WindowState> windows = new List<WindowState>();
		private static readonly List<PendingWindow> pendingWindows = new List<PendingWindow>();

		private class ScrollState
		{
			public int id;
			public Rect position;
			public Rect view;
			public Vector2 scroll;
		}

		private class PendingWindow
		{
			public int id;
			public Rect rect;
			public WindowFunction func;
			public GUIStyle style;
			public GUISkin skin;
			public Color color;
			public Color contentColor;
			public bool enabled;
			public Matrix4x4 matrix;
		}

		private class WindowState
		{
			public int id;
			public Rect rect;
		}

		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		/// <summary>
		/// Only stored: nothing in this stub orders controls or scripts by depth. In Unity, depth
		/// sets the drawing order of OnGUI scripts.
		/// </summary>
		public static int depth { get; set; }

		public static GUISkin skin
		{
			get { return currentSkin != null ? currentSkin : GUISkin.Builtin; }
			set { currentSkin = value; }
		}

		public static Matrix4x4 matrix
		{
			get { return GUIClip.Matrix; }
			set { GUIClip.Matrix = value; }
		}

		internal static void ResetState()
		{
			currentSkin = null;
			color = Color.white;
			contentColor = Color.white;
			enabled = true;
			changed = false;
			depth = 0;
			scrolls.Clear();
			windows.Clear();
			GUIClip.a = 1f;
			GUIClip.b = 0f;
			GUIClip.c = 0f;
			GUIClip.d = 1f;
			GUIClip.tx = 0f;
			GUIClip.ty = 0f;
		}

		// ---- Labels, boxes, textures: shown only.

		public static void Label(Rect position, string text) { Label(position, GUIContent.Temp(text), skin.label); }
		public static void Label(Rect position, Texture image) { Label(position, GUIContent.Temp(image), skin.label); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, GUIContent.Temp(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, GUIContent.Temp(image), style); }

		/// <summary>
		/// The style is ignored and nothing is drawn; the label is only recorded, where Unity draws
		/// the content with the style.
		/// </summary>
		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Show("Label", position, content);
		}

		public static void Box(Rect position, string text) { Box(position, GUIContent.Temp(text), skin.box); }
		public static void Box(Rect position, Texture image) { Box(position, GUIContent.Temp(image), skin.box); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, GUIContent.Temp(text), style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, GUIContent.Temp(image), style); }

		/// <summary>
		/// The style is ignored; Box only takes a control id and records itself, and Unity draws
		/// it.
		/// </summary>
		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			GUIUtility.GetControlID();
			Show("Box", position, content);
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }

		/// <summary>
		/// scaleMode, alphaBlend and imageAspect are ignored; only the rect and the texture's name
		/// are recorded.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			if (image == null)
			{
				Debug.LogError("Texture is null");
				return;
			}
			GUIUtility.Record("DrawTexture", position, image.name);
		}

		// ---- Buttons.

		public static bool Button(Rect position, string text) { return Button(position, GUIContent.Temp(text), skin.button); }
		public static bool Button(Rect position, Texture image) { return Button(position, GUIContent.Temp(image), skin.button); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, GUIContent.Temp(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, GUIContent.Temp(image), style); }

		/// <summary>True on the mouse up that ends a press begun inside the rect, when the pointer is still inside.</summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			int id = GUIUtility.GetControlID();
			Show("Button", position, content);
			return DoButton(id, position);
		}

		private static bool DoButton(int id, Rect position)
		{
			Event e = Event.current;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && GUIClip.Hit(position, e.mousePosition))
					{
						GUIUtility.hotControl = id;
						e.Use();
					}
					return false;
				case EventType.MouseDrag:
					if (GUIUtility.hotControl == id)
					{
						e.Use();
					}
					return false;
				case EventType.MouseUp:
					if (GUIUtility.hotControl == id)
					{
						GUIUtility.hotControl = 0;
						e.Use();
						return GUIClip.Hit(position, e.mousePosition);
					}
					return false;
				default:
					return false;
			}
		}

		// ---- Toggles, toolbars, grids.

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, GUIContent.Temp(text), skin.toggle); }
		public static bool Toggle(Rect position, bool value, Texture image) { return Toggle(position, value, GUIContent.Temp(image), skin.toggle); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content, skin.toggle); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, GUIContent.Temp(text), style); }
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return Toggle(position, value, GUIContent.Temp(image), style); }

		/// <summary>Flips the value on a click (as Button), setting GUI.changed.</summary>
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			int id = GUIUtility.GetControlID();
			Show(value ? "Toggle(on)" : "Toggle", position, content);
			if (DoButton(id, position))
			{
				changed = true;
				return !value;
			}
			return value;
		}

		public static int Toolbar(Rect position, int selected, string[] texts) { return Toolbar(position, selected, Contents(texts), skin.button); }
		public static int Toolbar(Rect position, int selected, Texture[] images) { return Toolbar(position, selected, Contents(images), skin.button); }
		public static int Toolbar(Rect position, int selected, GUIContent[] contents) { return Toolbar(position, selected, contents, skin.button); }
		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return Toolbar(position, selected, Contents(texts), style); }
		public static int Toolbar(Rect position, int selected, Texture[] images, GUIStyle style) { return Toolbar(position, selected, Contents(images), style); }

		/// <summary>A row of buttons splitting the rect; the one clicked becomes the selection.</summary>
		public static int Toolbar(Rect position, int selected, GUIContent[] contents, GUIStyle style)
		{
			return SelectionGrid(position, selected, contents, contents.Length, style);
		}

		/// <summary>A grid of buttons, xCount to a row, splitting the rect; the one clicked becomes the selection.</summary>
		private static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			int id = GUIUtility.GetControlID();
			int count = contents.Length;
			if (count == 0)
			{
				return selected;
			}
			xCount = Math.Max(1, Math.Min(xCount, count));
			int rows = (count + xCount - 1) / xCount;
			float w = position.width / xCount;
			float h = position.height / rows;
			Rect[] cells = new Rect[count];
			for (int i = 0; i < count; i++)
			{
				cells[i] = new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h);
				Show(i == selected ? "Toolbar(on)" : "Toolbar", cells[i], contents[i]);
			}
			Event e = Event.current;
			if (e.type == EventType.MouseDown && enabled && GUIClip.Hit(position, e.mousePosition))
			{
				GUIUtility.hotControl = id;
				e.Use();
			}
			else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id)
			{
				GUIUtility.hotControl = 0;
				e.Use();
				for (int i = 0; i < count; i++)
				{
					if (GUIClip.Hit(cells[i], e.mousePosition) && i != selected)
					{
						changed = true;
						return i;
					}
				}
			}
			return selected;
		}

		// ---- Sliders and scrollbars.

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb); }

		/// <summary>Dragging inside the rect sets the value from the pointer's place between the ends.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			// The slider and thumb styles are ignored, so in this stub the thumb's size plays no
			// part in turning the pointer's place into a value.
			GUIUtility.Record("HorizontalSlider", position, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			return DoSlider(position, value, leftValue, rightValue, true);
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) { return VerticalScrollbar(position, value, size, topValue, bottomValue, skin.verticalScrollbar); }

		/// <summary>
		/// The style is ignored and there are no step buttons: a press or drag sets the value
		/// straight from the pointer's place. Unity's scrollbar also has up and down buttons that
		/// step the value.
		/// </summary>
		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue, GUIStyle style)
		{
			GUIUtility.Record("VerticalScrollbar", position, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			return DoSlider(position, value, topValue, bottomValue - size, false);
		}

		private static float DoSlider(Rect position, float value, float start, float end, bool horizontal)
		{
			int id = GUIUtility.GetControlID();
			Event e = Event.current;
			bool set = false;
			if (e.type == EventType.MouseDown && enabled && GUIClip.Hit(position, e.mousePosition))
			{
				GUIUtility.hotControl = id;
				set = true;
			}
			else if (e.type == EventType.MouseDrag && GUIUtility.hotControl == id)
			{
				set = true;
			}
			else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id)
			{
				GUIUtility.hotControl = 0;
				e.Use();
			}
			if (!set)
			{
				return value;
			}
			e.Use();
			Vector2 p = e.mousePosition;
			float t = horizontal ? (p.x - position.x) / Math.Max(1f, position.width) : (p.y - position.y) / Math.Max(1f, position.height);
			t = Math.Max(0f, Math.Min(1f, t));
			float result = start + (end - start) * t;
			if (result != value)
			{
				changed = true;
			}
			return result;
		}

		// ---- Text.

		public static string TextField(Rect position, string text) { return DoText("TextField", position, text, -1, skin.textField, false, '\0'); }
		public static string TextField(Rect position, string text, int maxLength) { return DoText("TextField", position, text, maxLength, skin.textField, false, '\0'); }
		public static string TextField(Rect position, string text, GUIStyle style) { return DoText("TextField", position, text, -1, style, false, '\0'); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return DoText("TextField", position, text, maxLength, style, false, '\0'); }

		/// <summary>A press inside gives the field the keyboard focus; while focused it takes typed characters (Backspace deletes the last), setting GUI.changed.</summary>
		internal static string DoText(string kind, Rect position, string text, int maxLength, GUIStyle style, bool multiline, char mask)
		{
			int id = GUIUtility.GetControlID(true);
			text = text ?? string.Empty;
			Event e = Event.current;
			if (e.type == EventType.MouseDown && enabled && GUIClip.Hit(position, e.mousePosition))
			{
				GUIUtility.keyboardControl = id;
				GUIUtility.hotControl = id;
				e.Use();
			}
			else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id)
			{
				GUIUtility.hotControl = 0;
				e.Use();
			}
			else if (e.type == EventType.KeyDown && enabled && GUIUtility.keyboardControl == id)
			{
				// Typing only appends at the end and Backspace only removes the last character.
				// Unlike Unity's text editing, there is no cursor, selection, clipboard or
				// arrow-key handling.
				string before = text;
				char ch = e.character;
				if (e.keyCode == KeyCode.Backspace || ch == '\b')
				{
					if (text.Length > 0)
					{
						text = text.Substring(0, text.Length - 1);
					}
					e.Use();
				}
				else if (ch == '\n' || ch == '\r' || e.keyCode == KeyCode.Return || e.keyCode == KeyCode.KeypadEnter)
				{
					if (multiline && ch != '\0')
					{
						text += "\n";
						e.Use();
					}
				}
				else if (ch != '\0' && ch != '\t' && !char.IsControl(ch))
				{
					text += ch;
					e.Use();
				}
				if (maxLength >= 0 && text.Length > maxLength)
				{
					text = text.Substring(0, maxLength);
				}
				if (text != before)
				{
					changed = true;
				}
			}
			GUIUtility.Record(GUIUtility.keyboardControl == id ? kind + "(focused)" : kind, position, mask != '\0' ? new string(mask, text.Length) : text);
			return text;
		}

		public static void SetNextControlName(string name)
		{
			GUIUtility.SetNextControlName(name);
		}

		public static string GetNameOfFocusedControl()
		{
			return GUIUtility.NameOfId(GUIUtility.keyboardControl);
		}

		public static void FocusControl(string name)
		{
			GUIUtility.keyboardControl = GUIUtility.IdOfName(name);
		}

		// ---- Groups, scroll views, windows.

		public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent.none, GUIStyle.none); }
		public static void BeginGroup(Rect position, string text) { BeginGroup(position, GUIContent.Temp(text), GUIStyle.none); }
		public static void BeginGroup(Rect position, Texture image) { BeginGroup(position, GUIContent.Temp(image), GUIStyle.none); }
		public static void BeginGroup(Rect position, GUIContent content) { BeginGroup(position, content, GUIStyle.none); }
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position, GUIContent.none, style); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, GUIContent.Temp(text), style); }
		public static void BeginGroup(Rect position, Texture image, GUIStyle style) { BeginGroup(position, GUIContent.Temp(image), style); }

		/// <summary>Children are placed from the rect's corner and clipped to it, until EndGroup.</summary>
		public static void BeginGroup(Rect position, GUIContent content, GUIStyle style)
		{
			GUIUtility.GetControlID();
			// The style is ignored, and the group is recorded only when its content has text or an
			// image. Unity draws the style behind the group either way.
			if (content != null && (content.text.Length > 0 || content.image != null))
			{
				Show("Group", position, content);
			}
			GUIClip.Push(position, Vector2.zero);
		}

		public static void EndGroup()
		{
			GUIClip.Pop();
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return BeginScrollView(position, scrollPosition, viewRect, false, false, skin.horizontalScrollbar, skin.verticalScrollbar); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return BeginScrollView(position, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, skin.horizontalScrollbar, skin.verticalScrollbar); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return BeginScrollView(position, scrollPosition, viewRect, false, false, horizontalScrollbar, verticalScrollbar); }

		/// <summary>A view of viewRect through position, scrolled by scrollPosition: the wheel over it scrolls it, clamped to the content.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			// The alwaysShow flags and scrollbar styles are ignored and no scrollbars are drawn or
			// dragged, so only the wheel scrolls the view. The clamp below uses the full rect,
			// which Unity narrows by any scrollbar it shows.
			int id = GUIUtility.GetControlID();
			Vector2 target;
			if (scrollTargets.TryGetValue(id, out target))
			{
				scrollPosition = target;
				scrollTargets.Remove(id);
			}
			Event e = Event.current;
			if (e.type == EventType.ScrollWheel && enabled && GUIClip.Hit(position, e.mousePosition))
			{
				scrollPosition += e.delta * 20f;
				e.Use();
			}
			float maxX = Math.Max(0f, viewRect.width - position.width);
			float maxY = Math.Max(0f, viewRect.height - position.height);
			scrollPosition = new Vector2(Math.Max(0f, Math.Min(maxX, scrollPosition.x)), Math.Max(0f, Math.Min(maxY, scrollPosition.y)));
			GUIUtility.Record("ScrollView", position, string.Empty);
			ScrollState state = new ScrollState();
			state.id = id;
			state.position = position;
			state.view = viewRect;
			state.scroll = scrollPosition;
			scrolls.Add(state);
			GUIClip.Push(position, new Vector2(scrollPosition.x + viewRect.x, scrollPosition.y + viewRect.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			EndScrollView(true);
		}

		/// <summary>
		/// handleScrollWheel is ignored, since the wheel is always handled in BeginScrollView.
		/// Unity handles the wheel here when the flag is true.
		/// </summary>
		public static void EndScrollView(bool handleScrollWheel)
		{
			if (scrolls.Count > 0)
			{
				scrolls.RemoveAt(scrolls.Count - 1);
			}
			GUIClip.Pop();
		}

		/// <summary>Scrolls the innermost scroll view (from the next pass on) so that the rect, in its content's coordinates, is in view.</summary>
		public static void ScrollTo(Rect position)
		{
			if (scrolls.Count == 0)
			{
				return;
			}
			ScrollState s = scrolls[scrolls.Count - 1];
			Vector2 scroll = s.scroll;
			float x = position.x - s.view.x;
			float y = position.y - s.view.y;
			if (x < scroll.x)
			{
				scroll.x = x;
			}
			else if (x + position.width > scroll.x + s.position.width)
			{
				scroll.x = x + position.width - s.position.width;
			}
			if (y < scroll.y)
			{
				scroll.y = y;
			}
			else if (y + position.height > scroll.y + s.position.height)
			{
				scroll.y = y + position.height - s.position.height;
			}
			scrollTargets[s.id] = scroll;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, GUIContent.Temp(text), skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return Window(id, clientRect, func, GUIContent.Temp(image), skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, content, skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, GUIContent.Temp(text), style); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return Window(id, clientRect, func, GUIContent.Temp(image), style); }

		/// <summary>Draws the window's contents (func) in a group at the rect; returns the rect, moved when DragWindow was dragged.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
		{
			Vector2 move;
			if (windowMoves.TryGetValue(id, out move))
			{
				clientRect = new Rect(clientRect.x + move.x, clientRect.y + move.y, clientRect.width, clientRect.height);
				windowMoves.Remove(id);
			}
			// In this stub a click does not focus a window or bring it forward. Pending window
			// functions run in the order their windows were drawn.
			Show("Window", clientRect, content);
			// As in Unity, the Layout and Repaint passes run the window's function after the OnGUI code (GUI.EndWindows), with the
			// skin, colours and matrix of this call, so what the function changes (a window resizing itself) outlasts this return.
			if (Event.current != null && (Event.current.type == EventType.Layout || Event.current.type == EventType.Repaint))
			{
				PendingWindow pending = new PendingWindow();
				pending.id = id;
				pending.rect = clientRect;
				pending.func = func;
				pending.style = style;
				pending.skin = currentSkin;
				pending.color = color;
				pending.contentColor = contentColor;
				pending.enabled = enabled;
				pending.matrix = GUIClip.Matrix;
				pendingWindows.Add(pending);
				return clientRect;
			}
			CallWindow(id, clientRect, func, style);
			return clientRect;
		}

		private static void CallWindow(int id, Rect clientRect, WindowFunction func, GUIStyle style)
		{
			WindowState state = new WindowState();
			state.id = id;
			state.rect = clientRect;
			windows.Add(state);
			GUIClip.Push(clientRect, Vector2.zero);
			GUILayoutUtility.BeginWindow(id, clientRect, style);
			int ids = GUIUtility.BeginWindowIds(id);
			try
			{
				func(id);
			}
			finally
			{
				GUIUtility.EndWindowIds(ids);
				GUILayoutUtility.EndWindow();
				GUIClip.Pop();
				windows.RemoveAt(windows.Count - 1);
			}
		}

		/// <summary>At the end of a Layout or Repaint pass: runs the functions of the windows drawn in it, each with its call's GUI state.</summary>
		internal static void EndWindows()
		{
			try
			{
				for (int i = 0; i < pendingWindows.Count; i++)
				{
					PendingWindow p = pendingWindows[i];
					GUIClip.Reset();
					GUIClip.Matrix = p.matrix;
					currentSkin = p.skin;
					color = p.color;
					contentColor = p.contentColor;
					enabled = p.enabled;
					try
					{
						CallWindow(p.id, p.rect, p.func, p.style);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
			finally
			{
				pendingWindows.Clear();
			}
		}

		public static void DragWindow()
		{
			DragWindow(new Rect(0f, 0f, 10000f, 10000f));
		}

		/// <summary>Inside a window function: pressing in the rect and dragging moves the window.</summary>
		public static void DragWindow(Rect position)
		{
			if (windows.Count == 0)
			{
				return;
			}
			WindowState w = windows[windows.Count - 1];
			int id = GUIUtility.GetControlID();
			Event e = Event.current;
			if (e.type == EventType.MouseDown && GUIClip.Hit(position, e.mousePosition))
			{
				GUIUtility.hotControl = id;
				e.Use();
			}
			else if (e.type == EventType.MouseDrag && GUIUtility.hotControl == id)
			{
				Vector2 sum;
				windowMoves.TryGetValue(w.id, out sum);
				windowMoves[w.id] = sum + e.delta;
				e.Use();
			}
			else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id)
			{
				GUIUtility.hotControl = 0;
				e.Use();
			}
		}

		// ---- Helpers.

		/// <summary>Records a shown control.</summary>
		private static void Show(string kind, Rect position, GUIContent content)
		{
			string text = content == null ? string.Empty : content.text;
			if (content != null && text.Length == 0 && content.image != null)
			{
				text = "[" + content.image.name + "]";
			}
			GUIUtility.Record(kind, position, text);
		}

		private static GUIContent[] Contents(string[] texts)
		{
			GUIContent[] result = new GUIContent[texts.Length];
			for (int i = 0; i < texts.Length; i++)
			{
				result[i] = new GUIContent(texts[i]);
			}
			return result;
		}

		private static GUIContent[] Contents(Texture[] images)
		{
			GUIContent[] result = new GUIContent[images.Length];
			for (int i = 0; i < images.Length; i++)
			{
				result[i] = new GUIContent(images[i]);
			}
			return result;
		}
	}
}
