// Stand-in for the engine's mouse messages (OnMouseEnter, OnMouseDown...) to the collider under the pointer (nothing is rendered).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each frame, before Update, finds the collider under the mouse (a ray from each enabled camera holding the pointer, the deepest first)
	/// and sends its GameObject OnMouseEnter, OnMouseOver, OnMouseExit, OnMouseDown, OnMouseDrag, OnMouseUp and
	/// OnMouseUpAsButton, as Unity does for the left button.
	/// </summary>
	internal static class MouseEvents
	{
		private static GameObject over;
		private static GameObject pressed;

		internal static void Run()
		{
			GameObject hit = ObjectUnderMouse();
			if (!Object.IsAlive(over))
			{
				over = null;
			}
			if (!Object.IsAlive(pressed))
			{
				pressed = null;
			}
			if (hit != over)
			{
				if (over != null)
				{
					Send(over, "OnMouseExit");
				}
				if (hit != null)
				{
					Send(hit, "OnMouseEnter");
				}
				over = hit;
			}
			if (hit != null)
			{
				Send(hit, "OnMouseOver");
			}
			if (Input.GetMouseButtonDown(0))
			{
				pressed = hit;
				if (hit != null)
				{
					Send(hit, "OnMouseDown");
				}
			}
			else if (pressed != null && Input.GetMouseButton(0))
			{
				Send(pressed, "OnMouseDrag");
			}
			if (Input.GetMouseButtonUp(0) && pressed != null)
			{
				GameObject released = pressed;
				pressed = null;
				Send(released, "OnMouseUp");
				if (released == hit)
				{
					Send(released, "OnMouseUpAsButton");
				}
			}
		}

		private static void Send(GameObject go, string message)
		{
			if (Object.IsAlive(go))
			{
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}

		private static GameObject ObjectUnderMouse()
		{
			List<Camera> cameras = new List<Camera>();
			foreach (Object o in EngineLoop.FindObjects(typeof(Camera), false))
			{
				if (((Camera)o).enabled)
				{
					cameras.Add((Camera)o);
				}
			}
			cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
			Vector3 mouse = Input.mousePosition;
			foreach (Camera camera in cameras)
			{
				RaycastHit hit;
				if (!camera.pixelRect.Contains(new Vector2(mouse.x, mouse.y)))
				{
					continue;
				}
				if (Physics.Raycast(camera.ScreenPointToRay(mouse), out hit, camera.farClipPlane, camera.cullingMask) && hit.collider != null)
				{
					return hit.collider.gameObject;
				}
			}
			return null;
		}
	}
}
