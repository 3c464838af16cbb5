// Stand-in for the engine's Input: no device is read; the start queues the input of each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The state of the mouse, the keys and the typed text for the current frame. The start queues input with
	/// the Queue* methods; the frame loop applies the next frame's share in BeginFrame.
	/// </summary>
	public static class Input
	{
		private static Vector3 position;
		private static Vector2 mouseDelta;
		private static Vector2 scrollDelta;
		private static readonly bool[] buttonsHeld = new bool[3];
		private static readonly bool[] buttonsDown = new bool[3];
		private static readonly bool[] buttonsUp = new bool[3];
		private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		private static string typed = string.Empty;
		private static bool axesReset;
		private static readonly List<List<Action>> pending = new List<List<Action>>();
		private static readonly List<Event> frameEvents = new List<Event>();
		private static readonly Touch[] noTouches = new Touch[0];

		private static readonly Dictionary<string, KeyCode> keyNames = CreateKeyNames();

		/// <summary>The pointer in screen coordinates, y up.</summary>
		public static Vector3 mousePosition
		{
			get { return position; }
		}

		public static string inputString
		{
			get { return typed; }
		}

		/// <summary>No touch device: no finger is ever on the screen.</summary>
		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch[] touches
		{
			get { return noTouches; }
		}

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButton(int button)
		{
			return !axesReset && button >= 0 && button < 3 && buttonsHeld[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && button < 3 && buttonsDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button >= 0 && button < 3 && buttonsUp[button];
		}

		public static bool GetKey(KeyCode key)
		{
			int button = MouseButtonOf(key);
			return button >= 0 ? GetMouseButton(button) : !axesReset && keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			int button = MouseButtonOf(key);
			return button >= 0 ? GetMouseButtonDown(button) : keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			int button = MouseButtonOf(key);
			return button >= 0 ? GetMouseButtonUp(button) : keysUp.Contains(key);
		}

		public static bool GetKey(string name)
		{
			return GetKey(KeyFromName(name));
		}

		public static bool GetKeyDown(string name)
		{
			return GetKeyDown(KeyFromName(name));
		}

		public static bool GetKeyUp(string name)
		{
			return GetKeyUp(KeyFromName(name));
		}

		/// <summary>The default virtual buttons: Fire1 (left button, left ctrl), Fire2 (right button, left alt), Fire3 (middle button, left shift), Jump (space). Others are not set up and stay off.</summary>
		public static bool GetButton(string buttonName)
		{
			return ButtonState(buttonName, 0);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return ButtonState(buttonName, 1);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return ButtonState(buttonName, 2);
		}

		/// <summary>The default axes: "Mouse X"/"Mouse Y" (the pointer's move this frame times 0.1), "Mouse ScrollWheel" (the wheel's move this frame times 0.1), "Horizontal"/"Vertical" (arrows and A/D, W/S). Others are not set up and stay 0.</summary>
		public static float GetAxis(string axisName)
		{
			return GetAxisRaw(axisName);
		}

		private static float GetAxisRaw(string axisName)
		{
			if (axesReset)
			{
				return 0f;
			}
			switch (axisName)
			{
				case "Mouse X":
					return mouseDelta.x * 0.1f;
				case "Mouse Y":
					return mouseDelta.y * 0.1f;
				case "Mouse ScrollWheel":
					return scrollDelta.y * 0.1f;
				case "Horizontal":
					return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical":
					return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
				default:
					return 0f;
			}
		}

		/// <summary>Zeroes the axes and the buttons and keys until the next frame; what is held stays held, so its release still comes.</summary>
		public static void ResetInputAxes()
		{
			axesReset = true;
			keysDown.Clear();
			keysUp.Clear();
			Array.Clear(buttonsDown, 0, 3);
			Array.Clear(buttonsUp, 0, 3);
		}

		/// <summary>The start: moves the pointer (screen coordinates, y up) in the given frame from now (0: the next frame).</summary>
		public static void QueueMouseMove(Vector2 screenPosition, int frame = 0)
		{
			At(frame).Add(delegate
			{
				Vector2 delta = screenPosition - new Vector2(position.x, position.y);
				mouseDelta += delta;
				position = new Vector3(screenPosition.x, screenPosition.y, 0f);
				if (buttonsHeld[0] || buttonsHeld[1] || buttonsHeld[2])
				{
					Event e = MouseEvent(EventType.MouseDrag, buttonsHeld[0] ? 0 : (buttonsHeld[1] ? 1 : 2));
					e.delta = new Vector2(delta.x, -delta.y);
					frameEvents.Add(e);
				}
			});
		}

		/// <summary>The start: presses (down) or releases a mouse button (0 left, 1 right, 2 middle) in the given frame from now.</summary>
		public static void QueueMouseButton(int button, bool down, int frame = 0)
		{
			At(frame).Add(delegate
			{
				if (buttonsHeld[button] == down)
				{
					return;
				}
				buttonsHeld[button] = down;
				(down ? buttonsDown : buttonsUp)[button] = true;
				Event e = MouseEvent(down ? EventType.MouseDown : EventType.MouseUp, button);
				frameEvents.Add(e);
			});
		}

		/// <summary>The start: turns the mouse wheel (positive: up, away from the user) in the given frame from now.</summary>
		public static void QueueScroll(float amount, int frame = 0)
		{
			At(frame).Add(delegate
			{
				scrollDelta += new Vector2(0f, amount);
				Event e = MouseEvent(EventType.ScrollWheel, 0);
				e.delta = new Vector2(0f, -amount * 3f);
				frameEvents.Add(e);
			});
		}

		/// <summary>The start: presses or releases a key in the given frame from now.</summary>
		public static void QueueKey(KeyCode key, bool down, int frame = 0)
		{
			At(frame).Add(delegate
			{
				if (keysHeld.Contains(key) == down)
				{
					return;
				}
				if (down)
				{
					keysHeld.Add(key);
					keysDown.Add(key);
				}
				else
				{
					keysHeld.Remove(key);
					keysUp.Add(key);
				}
				Event e = new Event();
				e.type = down ? EventType.KeyDown : EventType.KeyUp;
				e.keyCode = key;
				e.control = ControlHeld();
				e.rawMousePosition = GuiPoint(position);
				frameEvents.Add(e);
				if (down && (key == KeyCode.Backspace || key == KeyCode.Return || key == KeyCode.KeypadEnter))
				{
					typed += key == KeyCode.Backspace ? "\b" : "\n";
				}
			});
		}

		/// <summary>The start: types text in the given frame from now: it is the frame's inputString, and each character is a KeyDown event.</summary>
		public static void QueueText(string text, int frame = 0)
		{
			At(frame).Add(delegate
			{
				typed += text;
				foreach (char c in text)
				{
					Event e = new Event();
					e.type = EventType.KeyDown;
					e.character = c;
					KeyCode key;
					e.keyCode = keyNames.TryGetValue(char.ToLowerInvariant(c).ToString(), out key) ? key : KeyCode.None;
					e.control = ControlHeld();
					e.rawMousePosition = GuiPoint(position);
					frameEvents.Add(e);
				}
			});
		}

		/// <summary>A key by its name in the engine's spelling ("a", "left shift", "[+]", "up", "f1"...), or by the KeyCode's name.</summary>
		public static KeyCode KeyFromName(string name)
		{
			KeyCode key;
			if (name != null && keyNames.TryGetValue(name.ToLowerInvariant(), out key))
			{
				return key;
			}
			if (name != null && Enum.TryParse(name, true, out key) && !char.IsDigit(name[0]))
			{
				return key;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		/// <summary>Called by the frame loop at the start of each frame, before Update: clears last frame's down and up flags and applies the input queued for this frame.</summary>
		internal static void BeginFrame()
		{
			Array.Clear(buttonsDown, 0, 3);
			Array.Clear(buttonsUp, 0, 3);
			keysDown.Clear();
			keysUp.Clear();
			typed = string.Empty;
			mouseDelta = Vector2.zero;
			scrollDelta = Vector2.zero;
			axesReset = false;
			frameEvents.Clear();
			if (pending.Count > 0)
			{
				List<Action> actions = pending[0];
				pending.RemoveAt(0);
				foreach (Action action in actions)
				{
					action();
				}
			}
		}

		/// <summary>The input events of this frame, for the OnGUI passes.</summary>
		internal static List<Event> FrameEvents
		{
			get { return frameEvents; }
		}

		/// <summary>A screen point (y up) in GUI coordinates (y down).</summary>
		internal static Vector2 GuiPoint(Vector3 screen)
		{
			return new Vector2(screen.x, Screen.height - screen.y);
		}

		private static List<Action> At(int frame)
		{
			while (pending.Count <= frame)
			{
				pending.Add(new List<Action>());
			}
			return pending[frame];
		}

		private static Event MouseEvent(EventType type, int button)
		{
			Event e = new Event();
			e.type = type;
			e.button = button;
			e.control = ControlHeld();
			e.rawMousePosition = GuiPoint(position);
			return e;
		}

		private static bool ControlHeld()
		{
			return keysHeld.Contains(KeyCode.LeftControl) || keysHeld.Contains(KeyCode.RightControl);
		}

		private static int MouseButtonOf(KeyCode key)
		{
			return key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2 ? key - KeyCode.Mouse0 : -1;
		}

		private static float KeyAxis(KeyCode a, KeyCode b)
		{
			return keysHeld.Contains(a) || keysHeld.Contains(b) ? 1f : 0f;
		}

		private static bool ButtonState(string buttonName, int which)
		{
			switch (buttonName)
			{
				case "Fire1":
					return State(0, KeyCode.LeftControl, which);
				case "Fire2":
					return State(1, KeyCode.LeftAlt, which);
				case "Fire3":
					return State(2, KeyCode.LeftShift, which);
				case "Jump":
					return State(-1, KeyCode.Space, which);
				default:
					return false;
			}
		}

		private static bool State(int button, KeyCode key, int which)
		{
			if (which == 0)
			{
				return !axesReset && ((button >= 0 && buttonsHeld[button]) || keysHeld.Contains(key));
			}
			if (which == 1)
			{
				return (button >= 0 && buttonsDown[button]) || keysDown.Contains(key);
			}
			return (button >= 0 && buttonsUp[button]) || keysUp.Contains(key);
		}

		private static Dictionary<string, KeyCode> CreateKeyNames()
		{
			Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>();
			for (char c = 'a'; c <= 'z'; c++)
			{
				names[c.ToString()] = KeyCode.A + (c - 'a');
			}
			for (int i = 0; i <= 9; i++)
			{
				names[i.ToString()] = KeyCode.Alpha0 + i;
				names["[" + i + "]"] = KeyCode.Keypad0 + i;
			}
			for (int i = 1; i <= 12; i++)
			{
				names["f" + i] = KeyCode.F1 + (i - 1);
			}
			names["[+]"] = KeyCode.KeypadPlus;
			names["[-]"] = KeyCode.KeypadMinus;
			names["[*]"] = KeyCode.KeypadMultiply;
			names["[/]"] = KeyCode.KeypadDivide;
			names["[.]"] = KeyCode.KeypadPeriod;
			names["enter"] = KeyCode.KeypadEnter;
			names["up"] = KeyCode.UpArrow;
			names["down"] = KeyCode.DownArrow;
			names["left"] = KeyCode.LeftArrow;
			names["right"] = KeyCode.RightArrow;
			names["space"] = KeyCode.Space;
			names[" "] = KeyCode.Space;
			names["backspace"] = KeyCode.Backspace;
			names["tab"] = KeyCode.Tab;
			names["return"] = KeyCode.Return;
			names["escape"] = KeyCode.Escape;
			names["delete"] = KeyCode.Delete;
			names["insert"] = KeyCode.Insert;
			names["home"] = KeyCode.Home;
			names["end"] = KeyCode.End;
			names["page up"] = KeyCode.PageUp;
			names["page down"] = KeyCode.PageDown;
			names["left shift"] = KeyCode.LeftShift;
			names["right shift"] = KeyCode.RightShift;
			names["left ctrl"] = KeyCode.LeftControl;
			names["right ctrl"] = KeyCode.RightControl;
			names["left alt"] = KeyCode.LeftAlt;
			names["right alt"] = KeyCode.RightAlt;
			names["left cmd"] = KeyCode.LeftCommand;
			names["right cmd"] = KeyCode.RightCommand;
			names["-"] = KeyCode.Minus;
			names["="] = KeyCode.Equals;
			names[","] = KeyCode.Comma;
			names["."] = KeyCode.Period;
			names["/"] = KeyCode.Slash;
			names[";"] = KeyCode.Semicolon;
			names["'"] = KeyCode.Quote;
			names["["] = KeyCode.LeftBracket;
			names["]"] = KeyCode.RightBracket;
			names["\\"] = KeyCode.Backslash;
			names["`"] = KeyCode.BackQuote;
			names["mouse 0"] = KeyCode.Mouse0;
			names["mouse 1"] = KeyCode.Mouse1;
			names["mouse 2"] = KeyCode.Mouse2;
			return names;
		}
	}
}
