// Stand-in for the engine's Touch and TouchPhase (no touch device: the start feeds none).
namespace UnityEngine
{
	/// <summary>The phase of one finger's touch.</summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>One finger on the screen, in screen coordinates with y up.</summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}
}
