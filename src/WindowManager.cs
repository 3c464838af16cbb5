/*
 * Keeps a static registry of kCustomWindow components that every manager instance shares, and
 * answers queries over it. Awake gathers the windows found by FindObjectsOfType and sorts them by
 * class name, ignoring case. It then gives each window its class name as id and its array index as
 * internalId. Initialize initializes each window once and renumbers their depths. AddWindow
 * appends later windows only after that. SetWindowRect records extra rectangles keyed by
 * GameObject, and GetWindowRects returns these after the rectangles of the enabled windows.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WindowManagerRectData
{
	public GameObject gameObject;
	public Rect rect;

	public WindowManagerRectData(GameObject _gameObject, Rect _rect)
	{
		gameObject = _gameObject;
		rect = _rect;
		return;
	}
}

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/WindowManager")]
public class kWindowManager : kAsset
{
	[NonSerialized]
	public static kCustomWindow[] windows = new kCustomWindow[0];
	/// <summary>
	/// Holds one entry per GameObject passed to SetWindowRect; entries are updated in place and
	/// none is ever removed.
	/// </summary>
	private WindowManagerRectData[] rectData;
	/// <summary>
	/// Comparers handed to kUtils.SelectionSort: one orders by class name, the other by ascending
	/// depth.
	/// </summary>
	private System.Comparison<object> CompareWindowNames;
	private System.Comparison<object> CompareWindowDepths;

	public kWindowManager()
	{
		rectData = new WindowManagerRectData[0];
		CompareWindowNames = new System.Comparison<object>(CompareClassNames);
		CompareWindowDepths = new System.Comparison<object>(CompareDepths);
	}

	public override void Awake()
	{
		AttachWindowsAutomatically();
		SetWindowIds();
	}

	public override void Initialize()
	{
		base.Initialize();
		// The guard runs window initialization and depth renumbering only once per manager.
		if (!initialized)
		{
			kCustomWindow[] allWindows;
			int count;
			kCustomWindow window;
			int i;
			allWindows = windows;
			i = 0;
			count = allWindows.Length;
			for (; i < count; i++)
			{
				window = allWindows[i];
				window.Initialize();
			}
			UpdateWindowDepths();
			initialized = true;
		}
		return;
	}

	public override void Update()
	{
		int i;
		i = 0;
		while (i < windows.Length)
		{
			// Each window is polled every frame for a pending show.
			windows[i].UpdatePendingShow();
			i = i + 1;
		}
		return;
	}

	public override void AddWindow(kCustomWindow window)
	{
		// A null window, or one added before Initialize has run, is dropped without notice.
		if (initialized && window != null)
		{
			windows = (kCustomWindow[])RuntimeServices.AddArrays(typeof(kCustomWindow), windows, new kCustomWindow[] { window });
			window.internalId = windows.Length - 1;
			// The new window gets a depth one past the last slot. With three windows after adding,
			// its depth is GUI_DEPTH_WINDOW + 3, so the renumbering below places it last.
			window.depth = (int)(kConstants.GUI_DEPTH_WINDOW + windows.Length);
			UpdateWindowDepths();
		}
		return;
	}

	public override kCustomWindow GetWindow(string id)
	{
		kCustomWindow found;
		kCustomWindow[] allWindows;
		int count;
		kCustomWindow window;
		int i;

		found = null;
		allWindows = windows;
		i = 0;
		count = allWindows.Length;
		while (i < count)
		{
			window = allWindows[i];
			// Returns the first window whose id matches, or null if none does.
			if (kUtils.StringsEqual(id, window.id, true))
			{
				found = window;
				break;
			}
			i = i + 1;
		}
		return found;
	}

	public override Rect[] GetWindowRects()
	{
		Rect[] rects;
		int i;
		int i2;
		rects = new Rect[] { };
		i = 0;
		// Only enabled windows contribute a rectangle, in registry order; every recorded extra
		// rectangle follows, whatever its GameObject's state.
		while (i < windows.Length)
		{
			if (windows[i].enabled)
			{
				rects = (Rect[])RuntimeServices.AddArrays(typeof(Rect), rects, new Rect[] { windows[i].GetWindowRect() });
			}
			i = i + 1;
		}
		i2 = 0;
		while (i2 < rectData.Length)
		{
			rects = (Rect[])RuntimeServices.AddArrays(typeof(Rect), rects, new Rect[] { rectData[i2].rect });
			i2 = i2 + 1;
		}
		return rects;
	}

	public override void SetWindowRect(GameObject go, Rect rect)
	{
		int i;
		bool found;
		i = 0;
		found = false;
		while (i < rectData.Length)
		{
			// Match on the GameObject reference; an unknown object gets a new entry appended.
			if (rectData[i].gameObject == go)
			{
				rectData[i].rect = rect;
				found = true;
				break;
			}
			i = i + 1;
		}
		if (!found)
		{
			rectData = (WindowManagerRectData[])RuntimeServices.AddArrays(typeof(WindowManagerRectData), rectData, new WindowManagerRectData[] { new WindowManagerRectData(go, rect) });
		}
		return;
	}

	public override void UpdateWindowDepths()
	{
		float depth;
		int i;
		// Sorts by current depth and then renumbers from GUI_DEPTH_WINDOW without gaps, keeping
		// the relative order. For example, depths 12, 5, 7 become base, base+1 and base+2 for the
		// windows that had 5, 7 and 12.
		kUtils.SelectionSort(windows, CompareWindowDepths);
		depth = kConstants.GUI_DEPTH_WINDOW;
		i = 0;
		while (i < windows.Length)
		{
			windows[i].depth = (int)depth;
			depth = depth + 1;
			i = i + 1;
		}
		// After renumbering, the depths are already strictly ascending.
		kUtils.SelectionSort(windows, CompareWindowDepths);
		return;
	}

	public override kCustomWindow[] GetActiveWindows()
	{
		kCustomWindow[] activeWindows;
		kCustomWindow[] allWindows;
		int count;
		kCustomWindow window;
		int i;

		activeWindows = new kCustomWindow[] { };
		allWindows = windows;
		i = 0;
		count = allWindows.Length;
		while (i < count)
		{
			window = allWindows[i];
			if (window.enabled)
			{
				activeWindows = (kCustomWindow[])RuntimeServices.AddArrays(typeof(kCustomWindow), activeWindows, new kCustomWindow[] { window });
			}
			i = i + 1;
		}
		return activeWindows;
	}

	public override kCustomWindow[] HideActiveWindows()
	{
		kCustomWindow[] activeWindows;
		kCustomWindow[] allWindows;
		int count;
		kCustomWindow window;
		int i;

		// The set of windows that were enabled is captured before hiding, so the caller can
		// restore it.
		activeWindows = GetActiveWindows();
		allWindows = windows;
		i = 0;
		count = allWindows.Length;
		while (i < count)
		{
			window = allWindows[i];
			// Every window, enabled or not, gets a CheckIfForceHidden coroutine started on this
			// manager and is then hidden.
			StartCoroutine_Auto(window.CheckIfForceHidden());
			window.HideImmediate();
			i = i + 1;
		}
		return activeWindows;
	}

	public override kCustomWindow[] HideActiveWindowsForDrawing()
	{
		kCustomWindow[] activeWindows;
		kCustomWindow[] allWindows;
		int count;
		kCustomWindow window;
		int i;

		activeWindows = GetActiveWindows();
		allWindows = windows;
		i = 0;
		count = allWindows.Length;
		while (i < count)
		{
			window = allWindows[i];
			StartCoroutine_Auto(window.CheckIfForceHidden());
			// Windows whose GameObject carries a kPlayer component stay visible.
			if (window.gameObject.GetComponent(typeof(kPlayer)) == null)
			{
				window.HideImmediate();
			}
			i = i + 1;
		}
		return activeWindows;
	}

	public override bool IsMouseOverAnyWindow()
	{
		bool res;
		res = false;
		kCustomWindow[] allWindows = windows;
		int i;
		kCustomWindow window;
		int count;

		i = 0;
		count = allWindows.Length;
		while (i < count)
		{
			window = allWindows[i];
			if (window.IsMouseOverWindow())
			{
				res = true;
				break;
			}
			i = i + 1;
		}
		return res;
	}

	public override bool IsTouchOverAnyWindow()
	{
		bool res;
		res = false;
		kCustomWindow[] allWindows = windows;
		int i;
		kCustomWindow window;
		int count;

		i = 0;
		count = allWindows.Length;
		while (i < count)
		{
			window = allWindows[i];
			if (window.IsTouchOverWindow())
			{
				res = true;
				break;
			}
			i = i + 1;
		}
		return res;
	}

	public override bool IsMouseOverAnyPlayer()
	{
		bool res;
		res = false;
		kCustomWindow[] allWindows = windows;
		int i;
		kCustomWindow window;
		int count;

		i = 0;
		count = allWindows.Length;
		while (i < count)
		{
			window = allWindows[i];
			// The type must derive directly from kPlayer: kPlayer itself and deeper subclasses do
			// not match.
			if (RuntimeServices.EqualityOperator(window.GetType().BaseType, typeof(kPlayer)) && window.IsMouseOverWindow())
			{
				res = true;
				break;
			}
			i = i + 1;
		}
		return res;
	}

	public override bool IsTouchOverAnyPlayer()
	{
		bool res;
		res = false;
		kCustomWindow[] allWindows = windows;
		int i;
		kCustomWindow window;
		int count;

		i = 0;
		count = allWindows.Length;
		while (i < count)
		{
			window = allWindows[i];
			if (RuntimeServices.EqualityOperator(window.GetType().BaseType, typeof(kPlayer)) && window.IsTouchOverWindow())
			{
				res = true;
				break;
			}
			i = i + 1;
		}
		return res;
	}

	private void AttachWindowsAutomatically()
	{
		// Resetting first makes a repeat scan replace the registry rather than extend it.
		windows = new kCustomWindow[] { };
		UnityEngine.Object[] found;
		int count;
		kCustomWindow window;
		int i;

		found = FindObjectsOfType(typeof(kCustomWindow));
		i = 0;
		count = found.Length;
		while (i < count)
		{
			window = (kCustomWindow)found[i];
			windows = (kCustomWindow[])RuntimeServices.AddArrays(typeof(kCustomWindow), windows, new kCustomWindow[] { window });
			i = i + 1;
		}
		if (windows.Length > 0)
		{
			// Sorting by class name means ids and internalIds follow alphabetical order.
			kUtils.SelectionSort(windows, CompareWindowNames);
		}
		return;
	}

	private void SetWindowIds()
	{
		int i;
		kCustomWindow window;
		i = 0;
		while (i < windows.Length)
		{
			window = windows[i];
			if (window != null)
			{
				window.id = window.GetClassName();
				window.internalId = i;
			}
			i = i + 1;
		}
		return;
	}

	private void SetWindowSizes()
	{
		int i;
		kCustomWindow window;
		i = 0;
		while (i < windows.Length)
		{
			window = windows[i];
			if (window != null)
			{
				window.SkinSizeMultiply();
			}
			i = i + 1;
		}
		return;
	}

	public override void OnSkinChanged()
	{
		// On a skin change, each window rescales through SkinSizeMultiply.
		SetWindowSizes();
	}

	public override void Main()
	{
		return;
	}

	internal int CompareDepths(object item1, object item2)
	{
		// Returns -1, 0 or 1 by ascending depth; equal depths compare as 0.
		return ((item1 as kCustomWindow).depth < (item2 as kCustomWindow).depth ? -1 : ((item1 as kCustomWindow).depth > (item2 as kCustomWindow).depth ? 1 : 0));
	}

	internal int CompareClassNames(object item1, object item2)
	{
		return string.Compare((item1 as kCustomWindow).GetClassName(), (item2 as kCustomWindow).GetClassName(), true);
	}
}
