// Stand-in for the engine's UI controls: Selectable, Button, Toggle, Slider (values kept, listeners invoked; nothing is rendered).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>A UI control that can be selected and made non-interactable.</summary>
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		/// <summary>Interactable, and no CanvasGroup above it forbids interaction.</summary>
		public virtual bool IsInteractable()
		{
			if (!interactable)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Makes this the event system's selected object.</summary>
		public virtual void Select()
		{
			if (EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject);
			}
		}
	}

	/// <summary>A button: a left click calls onClick.</summary>
	public class Button : Selectable, IPointerClickHandler
	{
		/// <summary>The event of a click.</summary>
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
			{
				return;
			}
			onClick.Invoke();
		}
	}

	/// <summary>An on/off switch; a left click flips it.</summary>
	public class Toggle : Selectable, IPointerClickHandler
	{
		/// <summary>The event of a change, with the new state.</summary>
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool on;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		/// <summary>Setting it calls onValueChanged when it changes.</summary>
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value)
				{
					return;
				}
				on = value;
				onValueChanged.Invoke(on);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
			{
				return;
			}
			isOn = !isOn;
		}
	}

	/// <summary>A value between minValue and maxValue.</summary>
	public class Slider : Selectable
	{
		/// <summary>The event of a change, with the new value.</summary>
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float min;
		private float max = 1f;
		private float current;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float minValue
		{
			get { return min; }
			set
			{
				min = value;
				this.value = current;
			}
		}

		public float maxValue
		{
			get { return max; }
			set
			{
				max = value;
				this.value = current;
			}
		}

		/// <summary>Clamped between the ends; a change calls onValueChanged.</summary>
		public virtual float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp(value, Math.Min(min, max), Math.Max(min, max));
				if (current == v)
				{
					return;
				}
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
