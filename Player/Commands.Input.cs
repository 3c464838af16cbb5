using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
	/// <summary>
	/// The input commands: mouse, click, key, type, gui. Each queues its input for the coming frames and runs
	/// those frames (with the frames command), so the code sees it as the engine would deliver it.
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
		/// click X Y: moves the pointer there, presses the left button in one frame and releases it in the next.
		/// click PATH: sends a uGUI click to the object at that path (pointer down, a frame, pointer up and click).
		/// </summary>
		private void Click(string arg)
		{
			Vector2 p;
			if (TryPoint(arg, out p))
			{
				Input.QueueMouseMove(p, 0);
				Input.QueueMouseButton(0, true, 0);
				Input.QueueMouseButton(0, false, 1);
				Frames("2");
				return;
			}
			GameObject target = arg.Length > 0 ? GameObject.Find(arg) : null;
			if (target == null)
			{
				output.WriteLine("click: no object at " + arg);
				return;
			}
			ClickObject(target);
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
