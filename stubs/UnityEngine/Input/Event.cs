// Stand-in for the engine's Event and EventType (the GUI events the start's input makes).
namespace UnityEngine
{
	/// <summary>The kinds of GUI event, with the engine's numbering (the lower-case names are the old spellings).</summary>
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		DragUpdated = 9,
		DragPerform = 10,
		Ignore = 11,
		Used = 12,
		ValidateCommand = 13,
		ExecuteCommand = 14,
		DragExited = 15,
		ContextClick = 16,
		mouseDown = 0,
		mouseUp = 1,
		mouseMove = 2,
		mouseDrag = 3,
		keyDown = 4,
		keyUp = 5,
		scrollWheel = 6,
		repaint = 7,
		layout = 8,
		used = 12
	}

	/// <summary>One GUI event: the one being handled by OnGUI is Event.current.</summary>
	public class Event
	{
		private EventType eventType;
		private EventType raw;

		/// <summary>The event OnGUI is handling now; null outside OnGUI.</summary>
		public static Event current { get; set; }

		public Event()
		{
		}

		public EventType type
		{
			get { return eventType; }
			set
			{
				eventType = value;
				if (value != EventType.Used)
				{
					raw = value;
				}
			}
		}

		/// <summary>The type even after Use().</summary>
		internal EventType rawType
		{
			get { return raw; }
		}

		/// <summary>The pointer in GUI coordinates (y down), without the GUI matrix and groups.</summary>
		internal Vector2 rawMousePosition { get; set; }

		/// <summary>The pointer in the coordinates of the current GUI group and matrix.</summary>
		public Vector2 mousePosition
		{
			get { return GUIClip.ToLocal(rawMousePosition); }
			set { rawMousePosition = GUIClip.ToScreen(value); }
		}

		public Vector2 delta { get; set; }
		public int button { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }

		/// <summary>Whether Control was held.</summary>
		public bool control { get; set; }

		/// <summary>Marks the event as handled: its type becomes Used.</summary>
		public void Use()
		{
			if (eventType == EventType.Repaint || eventType == EventType.Layout)
			{
				Debug.LogWarning("Event.Use() should not be called for events of type " + eventType);
			}
			eventType = EventType.Used;
		}

		public override string ToString()
		{
			return "Event:" + eventType;
		}
	}
}
