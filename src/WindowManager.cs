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
	/// <summary>
	/// Static, so every manager instance shares one list; AttachWindowsAutomatically replaces it
	/// outright.
	/// </summary>
	[NonSerialized]
	public static kCustomWindow[] windows = new kCustomWindow[0];
	/// <summary>
	/// Extra screen rects registered per GameObject through SetWindowRect, reported by
	/// GetWindowRects alongside the window rects.
	/// </summary>
	private WindowManagerRectData[] rectData;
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
		kWindowManager kWindowManager2;
		kWindowManager2 = this;
		// Order matters: ids are the window indexes, so they are taken after the name sort.
		kWindowManager2.AttachWindowsAutomatically();
		kWindowManager2.SetWindowIds();
	}

	public override void Initialize()
	{
		base.Initialize();
		// Runs only once; later calls still reach base.Initialize but skip the window setup.
		if (!initialized)
		{
			kCustomWindow[] array;
			int num;
			kCustomWindow kCustomWindow2;
			int i;
			array = windows;
			i = 0;
			num = array.Length;
			for (; i < num; i++)
			{
				kCustomWindow2 = array[i];
				kCustomWindow2.Initialize();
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
			windows[i].UpdatePendingShow();
			i = i + 1;
		}
		return;
	}

	public override void AddWindow(kCustomWindow window)
	{
		// Before initialization, or when window is null, the call does nothing and the window is
		// not registered.
		if (initialized && window != null)
		{
			windows = (kCustomWindow[])RuntimeServices.AddArrays(typeof(kCustomWindow), windows, new kCustomWindow[] { window });
			// The id is the window's position before UpdateWindowDepths re-sorts the array, so it
			// may stop matching the index afterwards.
			window.internalId = windows.Length - 1;
			// Puts the new window above all others: with 3 existing windows it gets
			// GUI_DEPTH_WINDOW + 4, then the depths are renumbered.
			window.depth = (int)(kConstants.GUI_DEPTH_WINDOW + windows.Length);
			UpdateWindowDepths();
		}
		return;
	}

	public override kCustomWindow GetWindow(string id)
	{
		kCustomWindow kCustomWindow2;
		kCustomWindow[] array;
		int num;
		kCustomWindow kCustomWindow3;
		int num3;

		kCustomWindow2 = null;
		array = windows;
		num3 = 0;
		num = array.Length;
		while (num3 < num)
		{
			kCustomWindow3 = array[num3];
			// The third argument is passed as true. Ids come from class names, and the first match
			// wins.
			if (kUtils.StringsEqual(id, kCustomWindow3.id, true))
			{
				kCustomWindow2 = kCustomWindow3;
				break;
			}
			num3 = num3 + 1;
		}
		return kCustomWindow2;
	}

	public override Rect[] GetWindowRects()
	{
		Rect[] rectArray;
		int i;
		int i2;
		// Disabled windows add no rect. Rects from SetWindowRect come after the window rects and
		// are always included.
		rectArray = new Rect[] { };
		i = 0;
		while (i < windows.Length)
		{
			if (windows[i].enabled)
			{
				rectArray = (Rect[])RuntimeServices.AddArrays(typeof(Rect), rectArray, new Rect[] { windows[i].GetWindowRect() });
			}
			i = i + 1;
		}
		i2 = 0;
		while (i2 < rectData.Length)
		{
			rectArray = (Rect[])RuntimeServices.AddArrays(typeof(Rect), rectArray, new Rect[] { rectData[i2].rect });
			i2 = i2 + 1;
		}
		return rectArray;
	}

	public override void SetWindowRect(GameObject go, Rect rect)
	{
		int i;
		bool add;
		i = 0;
		add = false;
		while (i < rectData.Length)
		{
			// Each GameObject keeps one entry: a match updates it in place, and only an unknown
			// object adds a new one.
			if (rectData[i].gameObject == go)
			{
				rectData[i].rect = rect;
				add = true;
				break;
			}
			i = i + 1;
		}
		if (!add)
		{
			rectData = (WindowManagerRectData[])RuntimeServices.AddArrays(typeof(WindowManagerRectData), rectData, new WindowManagerRectData[] { new WindowManagerRectData(go, rect) });
		}
		return;
	}

	public override void UpdateWindowDepths()
	{
		// The first sort keeps the current relative order. The depths are then packed into
		// consecutive integers from GUI_DEPTH_WINDOW, so ties and gaps go away.
		float depth;
		int i;
		kUtils.SelectionSort(windows, CompareWindowDepths);
		depth = kConstants.GUI_DEPTH_WINDOW;
		i = 0;
		while (i < windows.Length)
		{
			windows[i].depth = (int)depth;
			depth = depth + 1;
			i = i + 1;
		}
		// The renumbering follows the sorted order, so this second sort leaves the order
		// unchanged.
		kUtils.SelectionSort(windows, CompareWindowDepths);
		return;
	}

	public override kCustomWindow[] GetActiveWindows()
	{
		kCustomWindow[] kCustomWindowArray;
		kCustomWindow[] array;
		int num;
		kCustomWindow kCustomWindow2;
		int num3;

		kCustomWindowArray = new kCustomWindow[] { };
		array = windows;
		num3 = 0;
		num = array.Length;
		while (num3 < num)
		{
			kCustomWindow2 = array[num3];
			if (kCustomWindow2.enabled)
			{
				kCustomWindowArray = (kCustomWindow[])RuntimeServices.AddArrays(typeof(kCustomWindow), kCustomWindowArray, new kCustomWindow[] { kCustomWindow2 });
			}
			num3 = num3 + 1;
		}
		return kCustomWindowArray;
	}

	/// <summary>
	/// The windows are collected before hiding, so the result lists the windows that were enabled
	/// and can be used to show them again.
	/// </summary>
	public override kCustomWindow[] HideActiveWindows()
	{
		kCustomWindow[] kCustomWindowArray;
		kCustomWindow[] array;
		int num;
		kCustomWindow kCustomWindow2;
		int num3;

		kCustomWindowArray = GetActiveWindows();
		array = windows;
		num3 = 0;
		num = array.Length;
		while (num3 < num)
		{
			kCustomWindow2 = array[num3];
			// Every window is hidden, including ones that were already disabled.
			StartCoroutine_Auto(kCustomWindow2.CheckIfForceHidden());
			kCustomWindow2.HideImmediate();
			num3 = num3 + 1;
		}
		return kCustomWindowArray;
	}

	public override kCustomWindow[] HideActiveWindowsForDrawing()
	{
		kCustomWindow[] kCustomWindowArray;
		kCustomWindow[] array;
		int num;
		kCustomWindow kCustomWindow2;
		int num3;

		kCustomWindowArray = GetActiveWindows();
		array = windows;
		num3 = 0;
		num = array.Length;
		while (num3 < num)
		{
			kCustomWindow2 = array[num3];
			StartCoroutine_Auto(kCustomWindow2.CheckIfForceHidden());
			// Same as HideActiveWindows, except that windows whose GameObject has a kPlayer
			// component stay visible.
			if (kCustomWindow2.gameObject.GetComponent(typeof(kPlayer)) == null)
			{
				kCustomWindow2.HideImmediate();
			}
			num3 = num3 + 1;
		}
		return kCustomWindowArray;
	}

	public override bool IsMouseOverAnyWindow()
	{
		bool res;
		res = false;
		kCustomWindow[] array = windows;
		int i;
		kCustomWindow kCustomWindow2;
		int num;

		i = 0;
		num = array.Length;
		while (i < num)
		{
			kCustomWindow2 = array[i];
			if (kCustomWindow2.IsMouseOverWindow())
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
		kCustomWindow[] array = windows;
		int i;
		kCustomWindow kCustomWindow2;
		int num;

		i = 0;
		num = array.Length;
		while (i < num)
		{
			kCustomWindow2 = array[i];
			if (kCustomWindow2.IsTouchOverWindow())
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
		kCustomWindow[] array = windows;
		int i;
		kCustomWindow kCustomWindow2;
		int num;

		i = 0;
		num = array.Length;
		while (i < num)
		{
			kCustomWindow2 = array[i];
			// Only matches windows whose direct base type is kPlayer; a deeper subclass of kPlayer
			// is not counted.
			if (RuntimeServices.EqualityOperator(kCustomWindow2.GetType().BaseType, typeof(kPlayer)) && kCustomWindow2.IsMouseOverWindow())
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
		kCustomWindow[] array = windows;
		int i;
		kCustomWindow kCustomWindow2;
		int num;

		i = 0;
		num = array.Length;
		while (i < num)
		{
			kCustomWindow2 = array[i];
			if (RuntimeServices.EqualityOperator(kCustomWindow2.GetType().BaseType, typeof(kPlayer)) && kCustomWindow2.IsTouchOverWindow())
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
		windows = new kCustomWindow[] { };
		UnityEngine.Object[] array;
		int num;
		kCustomWindow kCustomWindow2;
		int i;

		// Finds every kCustomWindow in the scene and sorts them by class name, ignoring case, so
		// the order and internal ids do not depend on scene order.
		array = FindObjectsOfType(typeof(kCustomWindow));
		i = 0;
		num = array.Length;
		while (i < num)
		{
			kCustomWindow2 = (kCustomWindow)array[i];
			windows = (kCustomWindow[])RuntimeServices.AddArrays(typeof(kCustomWindow), windows, new kCustomWindow[] { kCustomWindow2 });
			i = i + 1;
		}
		if (windows.Length > 0)
		{
			kUtils.SelectionSort(windows, CompareWindowNames);
		}
		return;
	}

	private void SetWindowIds()
	{
		int i;
		kCustomWindow kCustomWindow2;
		i = 0;
		while (i < windows.Length)
		{
			kCustomWindow2 = windows[i];
			if (kCustomWindow2 != null)
			{
				kCustomWindow2.id = kCustomWindow2.GetClassName();
				kCustomWindow2.internalId = i;
			}
			i = i + 1;
		}
		return;
	}

	private void SetWindowSizes()
	{
		int i;
		kCustomWindow kCustomWindow2;
		i = 0;
		while (i < windows.Length)
		{
			kCustomWindow2 = windows[i];
			if (kCustomWindow2 != null)
			{
				kCustomWindow2.SkinSizeMultiply();
			}
			i = i + 1;
		}
		return;
	}

	public override void OnSkinChanged()
	{
		kWindowManager kWindowManager2;
		kWindowManager2 = this;
		kWindowManager2.SetWindowSizes();
	}

	public override void Main()
	{
		return;
	}

	internal int CompareDepths(object item1, object item2)
	{
		// Ascending depth: the lowest value comes first. Items that are not kCustomWindow make the
		// cast give null and throw.
		return ((item1 as kCustomWindow).depth < (item2 as kCustomWindow).depth ? -1 : ((item1 as kCustomWindow).depth > (item2 as kCustomWindow).depth ? 1 : 0));
	}

	internal int CompareClassNames(object item1, object item2)
	{
		return string.Compare((item1 as kCustomWindow).GetClassName(), (item2 as kCustomWindow).GetClassName(), true);
	}
}
