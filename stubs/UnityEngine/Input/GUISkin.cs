// Stand-in for the engine's GUISkin (a set of named styles; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The styles the GUI controls use, and custom styles found by name.</summary>
	public class GUISkin : ScriptableObject
	{
		private static GUISkin builtin;
		private readonly HashSet<string> missingWarned = new HashSet<string>();
		private GUIStyle error;

		public GUISkin()
		{
			font = null;
			box = Make("box", 4, 4, 4, 4, 4, TextAnchor.UpperCenter, true);
			label = Make("label", 4, 2, 2, 1, 2, TextAnchor.UpperLeft, true);
			label.wordWrap = true;
			textField = Make("textfield", 4, 3, 3, 3, 3, TextAnchor.UpperLeft, true);
			button = Make("button", 4, 6, 6, 3, 3, TextAnchor.MiddleCenter, true);
			toggle = Make("toggle", 4, 15, 0, 3, 0, TextAnchor.UpperLeft, true);
			window = Make("window", 0, 8, 8, 18, 3, TextAnchor.UpperCenter, true);
			horizontalSlider = Make("horizontalslider", 4, 0, 0, 0, 0, TextAnchor.UpperLeft, true);
			horizontalSlider.fixedHeight = 12f;
			horizontalSliderThumb = Make("horizontalsliderthumb", 0, 7, 7, 0, 0, TextAnchor.UpperLeft, false);
			horizontalSliderThumb.fixedHeight = 12f;
			horizontalScrollbar = Make("horizontalscrollbar", 4, 0, 0, 0, 0, TextAnchor.UpperLeft, true);
			horizontalScrollbar.fixedHeight = 15f;
			verticalScrollbar = Make("verticalscrollbar", 4, 0, 0, 0, 0, TextAnchor.UpperLeft, false);
			verticalScrollbar.fixedWidth = 15f;
			verticalScrollbar.stretchHeight = true;
			verticalScrollbarThumb = Make("verticalscrollbarthumb", 0, 0, 0, 6, 6, TextAnchor.UpperLeft, false);
			scrollView = Make("scrollview", 0, 0, 0, 0, 0, TextAnchor.UpperLeft, true);
			customStyles = new GUIStyle[0];
			settings = new GUISettings();
		}

		/// <summary>The skin used when none is set.</summary>
		internal static GUISkin Builtin
		{
			get
			{
				if (builtin == null)
				{
					builtin = new GUISkin();
					builtin.name = "Builtin Skin";
				}
				return builtin;
			}
		}

		public Font font { get; set; }
		public GUIStyle box { get; set; }
		public GUIStyle label { get; set; }
		public GUIStyle textField { get; set; }
		public GUIStyle button { get; set; }
		public GUIStyle toggle { get; set; }
		public GUIStyle window { get; set; }
		public GUIStyle horizontalSlider { get; set; }
		public GUIStyle horizontalSliderThumb { get; set; }
		public GUIStyle horizontalScrollbar { get; set; }
		public GUIStyle verticalScrollbar { get; set; }
		public GUIStyle verticalScrollbarThumb { get; set; }
		public GUIStyle scrollView { get; set; }
		public GUIStyle[] customStyles { get; set; }
		public GUISettings settings { get; private set; }

		/// <summary>The style of that name (built-in or custom, case ignored), or null.</summary>
		public GUIStyle FindStyle(string styleName)
		{
			// Unity looks the name up in a case-insensitive dictionary, so a null name throws
			// there. This stub just compares the names one by one and returns null.
			foreach (GUIStyle style in AllStyles())
			{
				if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
				{
					return style;
				}
			}
			return null;
		}

		/// <summary>The style of that name; the skin's error style (an empty one) when there is none, with a warning (once per name and skin, not every pass).</summary>
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style = FindStyle(styleName);
			if (style != null)
			{
				return style;
			}
			if (error == null)
			{
				error = new GUIStyle();
				error.name = "error";
			}
			// Unity logs this warning on every call and returns the shared GUIStyle.error. This
			// stub warns only once per name in each skin and returns an error style that belongs
			// to this skin.
			if (!missingWarned.Add(styleName ?? string.Empty))
			{
				return error;
			}
			Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' " + (Event.current != null ? Event.current.type.ToString() : "<called outside OnGUI>"));
			return error;
		}

		private IEnumerable<GUIStyle> AllStyles()
		{
			yield return box;
			yield return label;
			yield return textField;
			yield return button;
			yield return toggle;
			yield return window;
			yield return horizontalSlider;
			yield return horizontalSliderThumb;
			yield return horizontalScrollbar;
			yield return verticalScrollbar;
			yield return verticalScrollbarThumb;
			yield return scrollView;
			if (customStyles != null)
			{
				foreach (GUIStyle style in customStyles)
				{
					yield return style;
				}
			}
		}

		private static GUIStyle Make(string name, int margin, int left, int right, int top, int bottom, TextAnchor alignment, bool stretchWidth)
		{
			GUIStyle style = new GUIStyle();
			style.name = name;
			style.margin = new RectOffset(margin, margin, margin, margin);
			style.padding = new RectOffset(left, right, top, bottom);
			style.alignment = alignment;
			style.stretchWidth = stretchWidth;
			style.normal.textColor = Color.white;
			return style;
		}
	}
}
