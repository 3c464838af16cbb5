// Stand-in for the Lean Touch asset (LeanTouch, LeanFinger): fingers read from Input's touches, or from the left mouse button when there are none.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	/// <summary>
	/// One finger on the screen, in screen coordinates with y up.
	/// </summary>
	public class LeanFinger
	{
		/// <summary>The touch's finger id (0 for the mouse).</summary>
		public int Index;

		/// <summary>Seconds since the finger went down.</summary>
		public float Age;

		/// <summary>Whether the finger is down this frame.</summary>
		public bool Set;

		/// <summary>Whether the finger was down last frame.</summary>
		public bool LastSet;

		public Vector2 StartScreenPosition;

		public Vector2 LastScreenPosition;

		public Vector2 ScreenPosition;

		/// <summary>Went down this frame.</summary>
		public bool Down
		{
			get { return Set && !LastSet; }
		}

		/// <summary>Went up this frame.</summary>
		public bool Up
		{
			get { return !Set && LastSet; }
		}
	}

	/// <summary>
	/// Tracks the fingers each frame and raises the static finger events. Put one in the scene.
	/// </summary>
	public class LeanTouch : MonoBehaviour
	{
		/// <summary>A finger lifted within this many seconds of going down, without moving far, taps.</summary>
		private const float TapThreshold = 0.2f;

		/// <summary>A tap moves less than this many pixels.</summary>
		private const float SwipeThreshold = 50f;

		/// <summary>A finger down this many seconds is held.</summary>
		private const float HeldThreshold = 1f;

		/// <summary>The fingers down this frame, and those that went up this frame.</summary>
		public static List<LeanFinger> Fingers = new List<LeanFinger>();

		public static event Action<LeanFinger> OnFingerDown;

		public static event Action<LeanFinger> OnFingerDrag;

		public static event Action<LeanFinger> OnFingerUp;

		public static event Action<LeanFinger> OnFingerTap;

		/// <summary>Raised every frame while a finger stays held.</summary>
		public static event Action<LeanFinger> OnFingerHeldSet;

		protected virtual void Update()
		{
			Fingers.RemoveAll(delegate(LeanFinger f) { return !f.Set; });
			foreach (LeanFinger finger in Fingers)
			{
				finger.LastSet = finger.Set;
				finger.LastScreenPosition = finger.ScreenPosition;
				finger.Set = false;
			}
			if (Input.touchCount > 0)
			{
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
					{
						SetFinger(touch.fingerId, touch.position);
					}
				}
			}
			else if (Input.GetMouseButton(0))
			{
				Vector3 mouse = Input.mousePosition;
				SetFinger(0, new Vector2(mouse.x, mouse.y));
			}
			// The list is copied: a handler may change the subscriptions or read Fingers.
			foreach (LeanFinger finger in Fingers.ToArray())
			{
				RaiseEvents(finger);
			}
		}

		private void SetFinger(int index, Vector2 position)
		{
			LeanFinger finger = Fingers.Find(delegate(LeanFinger f) { return f.Index == index; });
			if (finger == null)
			{
				finger = new LeanFinger();
				finger.Index = index;
				finger.StartScreenPosition = position;
				finger.LastScreenPosition = position;
				Fingers.Add(finger);
			}
			finger.Set = true;
			finger.ScreenPosition = position;
		}

		private static void RaiseEvents(LeanFinger finger)
		{
			if (finger.Down)
			{
				if (OnFingerDown != null)
				{
					OnFingerDown(finger);
				}
				return;
			}
			if (finger.Set)
			{
				finger.Age += Time.deltaTime;
				if (finger.ScreenPosition != finger.LastScreenPosition && OnFingerDrag != null)
				{
					OnFingerDrag(finger);
				}
				if (finger.Age >= HeldThreshold)
				{
					if (OnFingerHeldSet != null)
					{
						OnFingerHeldSet(finger);
					}
				}
				return;
			}
			if (finger.Up)
			{
				if (OnFingerUp != null)
				{
					OnFingerUp(finger);
				}
				Vector2 moved = finger.ScreenPosition - finger.StartScreenPosition;
				if (finger.Age <= TapThreshold && moved.magnitude < SwipeThreshold && OnFingerTap != null)
				{
					OnFingerTap(finger);
				}
			}
		}
	}
}
