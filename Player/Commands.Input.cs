using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
	/// <summary>
	/// The input commands: mouse, click, press, move, release, key, scroll, type, gui. Each queues its input for the
	/// coming frames and runs those frames (with the frames command), so the code sees it as the engine would deliver it.
	/// </summary>
	public partial class Commands
	{
		/// <summary>mouse X Y: moves the pointer (screen coordinates, y up) and runs one frame.</summary>
		private void Mouse(string arg)
		{
			Vector2 p;
			if (!TryPoint(arg, out p))
			{
				output.WriteLine("usage: mouse X Y");
				return;
			}
			Input.QueueMouseMove(p, 0);
			Frames("1");
		}

		/// <summary>
		/// click X Y: moves the pointer there (in a frame of its own when it is elsewhere), presses the left button in one
		/// frame and releases it in the next.
		/// click PATH: sends a uGUI click to the active object at that path (pointer down, a frame, pointer up and click).
		/// </summary>
		private void Click(string arg)
		{
			Vector2 p;
			if (TryPoint(arg, out p))
			{
				Reach(p);
				Input.QueueMouseButton(0, true, 0);
				Input.QueueMouseButton(0, false, 1);
				Frames("2");
				return;
			}
			GameObject target = arg.Length > 0 ? ScenePath.Find(Words(arg, 1)[0]) : null;
			if (target == null || !target.activeInHierarchy)
			{
				output.WriteLine("click: no object at " + arg);
				return;
			}
			ClickObject(target);
		}

		/// <summary>Moves the pointer to the point in a frame of its own when it is elsewhere, as a pointer comes to a place before a button is pressed there.</summary>
		private void Reach(Vector2 p)
		{
			if (new Vector2(Input.mousePosition.x, Input.mousePosition.y) != p)
			{
				Input.QueueMouseMove(p, 0);
				Frames("1");
			}
		}

		/// <summary>The events the engine's input module sends for a click on a UI object, each to the nearest handler up the hierarchy: enter and down, a frame, then up and click.</summary>
		private void ClickObject(GameObject target)
		{
			PointerEventData data = new PointerEventData(EventSystem.current);
			data.button = PointerEventData.InputButton.Left;
			data.position = Input.mousePosition;
			data.pressPosition = data.position;
			ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerEnterHandler);
			GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
			GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			if (pressed == null)
			{
				pressed = clickHandler;
			}
			GameObject dragHandler = ExecuteEvents.GetEventHandler<IInitializePotentialDragHandler>(target);
			if (dragHandler != null)
			{
				ExecuteEvents.Execute(dragHandler, data, ExecuteEvents.initializePotentialDrag);
			}
			Frames("1");
			if (pressed != null)
			{
				ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
			}
			if (clickHandler != null && pressed == clickHandler)
			{
				ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
			}
			Frames("1");
		}

		/// <summary>The uGUI pointer while a button is held (press to release): its event data, the object pressed and the object dragged.</summary>
		private PointerEventData pointer;
		private GameObject pointerPressed;
		private GameObject pointerDrag;
		private bool dragging;

		/// <summary>
		/// press X Y [left|right|middle]: moves the pointer there (as click does) and presses the button (left when left out),
		/// which stays held until release; the uGUI object under the pointer gets pointer down, and its drag handler is readied.
		/// </summary>
		private void Press(string arg)
		{
			string[] words = arg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int button = words.Length > 2 ? Array.IndexOf(new string[] { "left", "right", "middle" }, words[2]) : 0;
			Vector2 p;
			if (words.Length > 3 || button < 0 || !TryPoint(words.Length > 2 ? words[0] + " " + words[1] : arg, out p))
			{
				output.WriteLine("usage: press X Y [left|right|middle]");
				return;
			}
			Reach(p);
			Input.QueueMouseButton(button, true, 0);
			pointer = new PointerEventData(EventSystem.current);
			pointer.button = (PointerEventData.InputButton)button;
			pointer.position = p;
			pointer.pressPosition = p;
			dragging = false;
			GameObject target = UiObjectAt(p);
			pointerPressed = target == null ? null : ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			pointerDrag = target == null ? null : ExecuteEvents.GetEventHandler<IDragHandler>(target);
			if (pointerDrag != null)
			{
				ExecuteEvents.Execute(pointerDrag, pointer, ExecuteEvents.initializePotentialDrag);
			}
			Frames("1");
		}

		/// <summary>move X Y: moves the pointer there in one frame; with a button held, the move is a drag (the IMGUI MouseDrag event, and the uGUI drag of the object pressed: begin drag on the first move, then drag).</summary>
		private void Move(string arg)
		{
			Vector2 p;
			if (!TryPoint(arg, out p))
			{
				output.WriteLine("usage: move X Y");
				return;
			}
			Input.QueueMouseMove(p, 0);
			if (pointer != null)
			{
				pointer.delta = p - pointer.position;
				pointer.position = p;
				if (pointerDrag != null)
				{
					if (!dragging)
					{
						dragging = true;
						ExecuteEvents.Execute(pointerDrag, pointer, ExecuteEvents.beginDragHandler);
					}
					ExecuteEvents.Execute(pointerDrag, pointer, ExecuteEvents.dragHandler);
				}
			}
			Frames("1");
		}

		/// <summary>release X Y: moves the pointer there (as move does, when it is elsewhere), then releases the held button in a frame; the uGUI object pressed gets pointer up, the dragged one end drag, and an undragged press released over its own object a click.</summary>
		private void Release(string arg)
		{
			Vector2 p;
			if (!TryPoint(arg, out p))
			{
				output.WriteLine("usage: release X Y");
				return;
			}
			if (new Vector2(Input.mousePosition.x, Input.mousePosition.y) != p)
			{
				Move(arg);
			}
			int button = pointer != null ? (int)pointer.button : 0;
			Input.QueueMouseButton(button, false, 0);
			if (pointer != null)
			{
				pointer.delta = Vector2.zero;
				GameObject target = UiObjectAt(p);
				if (pointerPressed != null)
				{
					ExecuteEvents.Execute(pointerPressed, pointer, ExecuteEvents.pointerUpHandler);
				}
				if (dragging)
				{
					ExecuteEvents.Execute(pointerDrag, pointer, ExecuteEvents.endDragHandler);
				}
				else if (pointerPressed != null && target != null && ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) == pointerPressed)
				{
					ExecuteEvents.Execute(pointerPressed, pointer, ExecuteEvents.pointerClickHandler);
				}
				pointer = null;
				pointerPressed = null;
				pointerDrag = null;
			}
			Frames("1");
		}

		/// <summary>
		/// The uGUI object under the screen point: of the active, enabled graphics whose rectangle (its world corners, taken as
		/// screen coordinates, as on a screen-space canvas) holds the point, the one drawn last (last in the hierarchy).
		/// </summary>
		private static GameObject UiObjectAt(Vector2 point)
		{
			GameObject found = null;
			Vector3[] corners = new Vector3[4];
			foreach (GameObject root in EngineLoop.RootGameObjects())
			{
				foreach (UnityEngine.UI.Graphic graphic in root.GetComponentsInChildren<UnityEngine.UI.Graphic>())
				{
					if (graphic.enabled && graphic.rectTransform != null)
					{
						graphic.rectTransform.GetWorldCorners(corners);
						if (point.x >= corners[0].x && point.x <= corners[2].x && point.y >= corners[0].y && point.y <= corners[2].y)
						{
							found = graphic.gameObject;
						}
					}
				}
			}
			return found;
		}

		/// <summary>key KEYCODE[+KEYCODE...]: presses the keys (KeyCode names or the engine's key names, e.g. LeftControl+C) in one frame and releases them in the next.</summary>
		private void Key(string arg)
		{
			string[] names = arg.Split('+');
			KeyCode[] keys = new KeyCode[names.Length];
			try
			{
				for (int i = 0; i < names.Length; i++)
				{
					keys[i] = Input.KeyFromName(names[i].Trim());
				}
			}
			catch (ArgumentException e)
			{
				output.WriteLine("key: " + e.Message);
				return;
			}
			foreach (KeyCode key in keys)
			{
				Input.QueueKey(key, true, 0);
				Input.QueueKey(key, false, 1);
			}
			Frames("2");
		}

		/// <summary>scroll N: turns the mouse wheel by N (positive: up, away from the user) at the pointer and runs one frame.</summary>
		private void Scroll(string arg)
		{
			float amount;
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out amount))
			{
				output.WriteLine("usage: scroll N");
				return;
			}
			Input.QueueScroll(amount, 0);
			Frames("1");
		}

		/// <summary>type TEXT: types the text in one frame (Input.inputString and a KeyDown event per character).</summary>
		private void TypeText(string arg)
		{
			Input.QueueText(arg, 0);
			Frames("1");
		}

		/// <summary>gui: the controls drawn in the last frame, one a line.</summary>
		private void Gui()
		{
			foreach (GUIUtility.RecordedControl control in GUIUtility.LastFrameControls)
			{
				output.WriteLine(control.ToString());
			}
		}

		private static bool TryPoint(string arg, out Vector2 point)
		{
			point = Vector2.zero;
			string[] parts = arg.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			float x, y;
			if (parts.Length != 2 || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				return false;
			}
			point = new Vector2(x, y);
			return true;
		}
	}
}
