// Stand-in for the engine's EventSystems: the event system, the event data, the handler interfaces and ExecuteEvents. The start names the object an event goes to; nothing is raycast or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

	/// <summary>The base of the UI components.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}

	/// <summary>Data of an event sent through the event system.</summary>
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	/// <summary>Data of a pointer event: where the pointer is and was pressed, with which button, and how far it moved.</summary>
	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 scrollDelta { get; set; }
		public InputButton button { get; set; }
	}

	/// <summary>The scene's event system: the current one (the first enabled) and its selected object.</summary>
	public class EventSystem : UIBehaviour
	{
		private GameObject selected;

		public static EventSystem current { get; set; }

		public int pixelDragThreshold { get; set; } = 10;

		public GameObject currentSelectedGameObject
		{
			get { return selected; }
		}

		protected virtual void OnEnable()
		{
			if (current == null)
			{
				current = this;
			}
		}

		protected virtual void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			this.selected = selected;
		}
	}

	/// <summary>Sends an event to the handlers of an object (its components that implement the handler interface).</summary>
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		private static T Pointer<T>(BaseEventData data) where T : BaseEventData
		{
			T result = data as T;
			if (result == null)
			{
				throw new ArgumentException("Invalid type: " + data.GetType() + " passed to event expecting " + typeof(T));
			}
			return result;
		}

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(Pointer<PointerEventData>(d));
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(Pointer<PointerEventData>(d));
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(Pointer<PointerEventData>(d));
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(Pointer<PointerEventData>(d));
		public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag(Pointer<PointerEventData>(d));
		public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(Pointer<PointerEventData>(d));
		public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(Pointer<PointerEventData>(d));
		public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(Pointer<PointerEventData>(d));

		/// <summary>Calls the function on every enabled component of the object that implements T; true when there was one.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handlers.Count > 0;
		}

		/// <summary>Sends the event to the nearest object from the target up its parents that can handle it; returns that object or null.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			GameObject handler = GetEventHandler<T>(root);
			if (handler != null)
			{
				Execute(handler, eventData, callbackFunction);
			}
			return handler;
		}

		/// <summary>The nearest object from root up its parents with an enabled handler of T, or null.</summary>
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			Transform t = root != null ? root.transform : null;
			while (t != null)
			{
				if (CanHandleEvent<T>(t.gameObject))
				{
					return t.gameObject;
				}
				t = t.parent;
			}
			return null;
		}

		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			return Handlers<T>(go).Count > 0;
		}

		private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
		{
			List<T> result = new List<T>();
			if (go == null || !go.activeInHierarchy)
			{
				return result;
			}
			foreach (Component c in go.GetComponents<Component>())
			{
				Behaviour b = c as Behaviour;
				if (c is T && (b == null || b.enabled))
				{
					result.Add((T)(object)c);
				}
			}
			return result;
		}
	}
}
