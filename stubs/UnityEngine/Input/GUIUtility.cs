// Stand-in for the engine's GUIUtility: runs the OnGUI passes of a frame and records the controls (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Control ids, the hot and keyboard controls, the GUI matrix helpers, and the OnGUI passes of a frame.</summary>
	public class GUIUtility
	{
		/// <summary>One control drawn in a frame: its kind, its rect on the screen (GUI coordinates, y down) and its text.</summary>
		public class RecordedControl
		{
			public string kind;
			public Rect rect;
			public string text;

			public override string ToString()
			{
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ({1:0.#}, {2:0.#}, {3:0.#}, {4:0.#}) \"{5}\"", kind, rect.x, rect.y, rect.width, rect.height, text);
			}
		}

		private static int nextId;
		private static List<RecordedControl> recording = new List<RecordedControl>();
		private static List<RecordedControl> lastFrame = new List<RecordedControl>();
		private static readonly Dictionary<string, int> namedIds = new Dictionary<string, int>();
		private static string nextName;

		internal static int hotControl { get; set; }
		internal static int keyboardControl { get; set; }

		/// <summary>The system clipboard (kept in memory).</summary>
		internal static string systemCopyBuffer { get; set; } = string.Empty;

		/// <summary>The controls recorded in the Repaint pass of the last complete frame.</summary>
		public static IList<RecordedControl> LastFrameControls
		{
			get { return lastFrame.AsReadOnly(); }
		}

		/// <summary>The next control's id; the name set for the next control goes to a control that takes the keyboard focus (a text field), as the engine names only keyboard controls.</summary>
		internal static int GetControlID(bool keyboard = false)
		{
			int id = ++nextId;
			if (keyboard && nextName != null)
			{
				namedIds[nextName] = id;
				nextName = null;
			}
			return id;
		}

		/// <summary>
		/// Starts a window's own run of control ids, the same in every pass whether its function runs at once (input events)
		/// or after the OnGUI code (Layout, Repaint), so a field keeps its focus; returns the run to go back to.
		/// </summary>
		internal static int BeginWindowIds(int windowId)
		{
			int saved = nextId;
			nextId = 0x40000000 + (windowId & 0xFFFF) * 0x4000;
			return saved;
		}

		internal static void EndWindowIds(int saved)
		{
			nextId = saved;
		}

		/// <summary>Scales the GUI matrix around a pivot (a point of the current group, taken without the matrix, as the engine does).</summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector2 p = pivotPoint + GUIClip.Offset;
			GUIClip.PreMultiply(scale.x, 0f, 0f, scale.y, p.x - scale.x * p.x, p.y - scale.y * p.y);
		}

		/// <summary>Rotates the GUI matrix by angle degrees (clockwise on the screen) around a pivot.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 p = pivotPoint + GUIClip.Offset;
			double r = angle * Math.PI / 180.0;
			float cos = (float)Math.Cos(r);
			float sin = (float)Math.Sin(r);
			GUIClip.PreMultiply(cos, -sin, sin, cos, p.x - cos * p.x + sin * p.y, p.y - sin * p.x - cos * p.y);
		}

		internal static void SetNextControlName(string name)
		{
			nextName = name;
		}

		internal static int IdOfName(string name)
		{
			int id;
			return name != null && namedIds.TryGetValue(name, out id) ? id : 0;
		}

		internal static string NameOfId(int id)
		{
			foreach (KeyValuePair<string, int> pair in namedIds)
			{
				if (pair.Value == id)
				{
					return pair.Key;
				}
			}
			return string.Empty;
		}

		/// <summary>Records a control in the Repaint pass (rect in the current group's coordinates).</summary>
		internal static void Record(string kind, Rect rect, string text)
		{
			if (Event.current != null && Event.current.type == EventType.Repaint)
			{
				RecordedControl control = new RecordedControl();
				control.kind = kind;
				control.rect = GUIClip.ToScreen(rect);
				control.text = text ?? string.Empty;
				recording.Add(control);
			}
		}

		/// <summary>Called before each behaviour's OnGUI, when the frame loop does so: resets the GUI state a script starts with and gives it its own layout root.</summary>
		internal static void BeginScript()
		{
			GUI.ResetState();
			GUILayoutUtility.BeginScript();
		}

		/// <summary>Called by the frame loop once a frame, in the OnGUI phase: drawAll calls OnGUI on every enabled behaviour that has one. Runs a Layout pass before each input event of the frame and before the closing Repaint pass.</summary>
		internal static void RunOnGUI(System.Action drawAll)
		{
			recording = new List<RecordedControl>();
			List<Event> events = new List<Event>(Input.FrameEvents);
			foreach (Event e in events)
			{
				RunLayoutAndPass(e, drawAll);
				if (e.rawType == EventType.MouseDown && e.type != EventType.Used)
				{
					keyboardControl = 0;
				}
			}
			Event repaint = new Event();
			repaint.type = EventType.Repaint;
			repaint.rawMousePosition = Input.GuiPoint(Input.mousePosition);
			RunLayoutAndPass(repaint, drawAll);
			lastFrame = recording;
		}

		private static void RunLayoutAndPass(Event e, Action drawAll)
		{
			Event layout = new Event();
			layout.type = EventType.Layout;
			layout.rawMousePosition = e.rawMousePosition;
			GUILayoutUtility.BeginLayoutFrame();
			RunPass(layout, drawAll);
			GUILayoutUtility.EndLayoutFrame();
			RunPass(e, drawAll);
		}

		private static void RunPass(Event e, Action drawAll)
		{
			Event.current = e;
			nextId = 0;
			nextName = null;
			GUIClip.Reset();
			GUI.ResetState();
			GUILayoutUtility.BeginPass();
			try
			{
				drawAll();
				GUI.EndWindows();
			}
			finally
			{
				Event.current = null;
				GUIClip.Reset();
			}
		}
	}
}
