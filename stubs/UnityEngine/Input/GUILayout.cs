// Stand-in for the engine's GUILayout: the GUI controls placed in rows and columns by GUILayoutUtility. Nothing is drawn.
using System;

namespace UnityEngine
{
	/// <summary>GUI controls placed automatically in rows, columns and areas.</summary>
	public class GUILayout
	{
		// ---- Options.

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.FixedWidth, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.FixedHeight, height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MaxWidth, maxWidth); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.StretchWidth, expand ? 1 : 0); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.StretchHeight, expand ? 1 : 0); }

		// ---- Shown only.

		public static void Label(string text, params GUILayoutOption[] options) { Label(GUIContent.Temp(text), GUI.skin.label, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(GUIContent.Temp(image), GUI.skin.label, options); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(GUIContent.Temp(text), style, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(GUIContent.Temp(image), style, options); }

		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Label(GUILayoutUtility.GetRect(content, style, options), content, style);
		}

		public static void Box(string text, params GUILayoutOption[] options) { Box(GUIContent.Temp(text), GUI.skin.box, options); }
		public static void Box(Texture image, params GUILayoutOption[] options) { Box(GUIContent.Temp(image), GUI.skin.box, options); }
		public static void Box(GUIContent content, params GUILayoutOption[] options) { Box(content, GUI.skin.box, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(GUIContent.Temp(text), style, options); }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { Box(GUIContent.Temp(image), style, options); }

		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Box(GUILayoutUtility.GetRect(content, style, options), content, style);
		}

		// ---- Controls.

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(GUIContent.Temp(text), GUI.skin.button, options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(GUIContent.Temp(image), GUI.skin.button, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(GUIContent.Temp(text), style, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(GUIContent.Temp(image), style, options); }

		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return GUI.Button(GUILayoutUtility.GetRect(content, style, options), content, style);
		}

		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, -1, GUI.skin.textField, options); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return TextField(text, maxLength, GUI.skin.textField, options); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return TextField(text, -1, style, options); }

		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			Rect rect = GUILayoutUtility.GetRect(GUIContent.Temp(text ?? string.Empty), style, options);
			return GUI.DoText("TextField", rect, text, maxLength, style, false, '\0');
		}

		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return PasswordField(password, maskChar, -1, GUI.skin.textField, options); }
		public static string PasswordField(string password, char maskChar, int maxLength, params GUILayoutOption[] options) { return PasswordField(password, maskChar, maxLength, GUI.skin.textField, options); }
		public static string PasswordField(string password, char maskChar, GUIStyle style, params GUILayoutOption[] options) { return PasswordField(password, maskChar, -1, style, options); }

		public static string PasswordField(string password, char maskChar, int maxLength, GUIStyle style, params GUILayoutOption[] options)
		{
			string masked = new string(maskChar, (password ?? string.Empty).Length);
			Rect rect = GUILayoutUtility.GetRect(GUIContent.Temp(masked), style, options);
			return GUI.DoText("PasswordField", rect, password, maxLength, style, false, maskChar);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return HorizontalSlider(value, leftValue, rightValue, GUI.skin.horizontalSlider, GUI.skin.horizontalSliderThumb, options); }

		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options)
		{
			Rect rect = GUILayoutUtility.GetRect(GUIContent.Temp("mmmm"), slider, options);
			return GUI.HorizontalSlider(rect, value, leftValue, rightValue, slider, thumb);
		}

		public static float VerticalScrollbar(float value, float size, float topValue, float bottomValue, params GUILayoutOption[] options) { return VerticalScrollbar(value, size, topValue, bottomValue, GUI.skin.verticalScrollbar, options); }

		public static float VerticalScrollbar(float value, float size, float topValue, float bottomValue, GUIStyle style, params GUILayoutOption[] options)
		{
			Rect rect = GUILayoutUtility.GetRect(GUIContent.Temp("\n\n\n"), style, options);
			return GUI.VerticalScrollbar(rect, value, size, topValue, bottomValue, style);
		}

		// ---- Spacing.

		/// <summary>A gap of the given size along the current row or column.</summary>
		public static void Space(float pixels)
		{
			// Unity marks a space entry as left out of margin handling, so the margins on either
			// side of it still merge into one gap. Here the empty entry goes through Gap like any
			// other entry, so the margins before and after it are counted separately.
			if (GUILayoutUtility.Current.isVertical)
			{
				GUILayoutUtility.GetRect(0f, pixels, GUIStyle.none, Height(pixels), ExpandWidth(false));
			}
			else
			{
				GUILayoutUtility.GetRect(pixels, 0f, GUIStyle.none, Width(pixels), ExpandHeight(false));
			}
		}

		/// <summary>A gap that takes the room left in the current row or column (outweighing other stretching controls).</summary>
		public static void FlexibleSpace()
		{
			if (GUILayoutUtility.Current.isVertical)
			{
				GUILayoutUtility.GetRect(0f, 0f, GUIStyle.none, new GUILayoutOption(GUILayoutOption.Kind.StretchHeight, 10000), ExpandWidth(false));
			}
			else
			{
				GUILayoutUtility.GetRect(0f, 0f, GUIStyle.none, new GUILayoutOption(GUILayoutOption.Kind.StretchWidth, 10000), ExpandHeight(false));
			}
		}

		// ---- Groups.

		public static void BeginHorizontal(params GUILayoutOption[] options) { BeginHorizontal(GUIContent.none, GUIStyle.none, options); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { BeginHorizontal(GUIContent.none, style, options); }
		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { BeginHorizontal(GUIContent.Temp(text), style, options); }
		public static void BeginHorizontal(Texture image, GUIStyle style, params GUILayoutOption[] options) { BeginHorizontal(GUIContent.Temp(image), style, options); }

		/// <summary>Starts a row: the controls until EndHorizontal are placed side by side.</summary>
		public static void BeginHorizontal(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUILayoutGroup g = GUILayoutUtility.BeginGroup(false, style, options, false);
			ShowGroup(g, content, style);
		}

		public static void EndHorizontal()
		{
			GUILayoutUtility.EndGroup();
		}

		public static void BeginVertical(params GUILayoutOption[] options) { BeginVertical(GUIContent.none, GUIStyle.none, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { BeginVertical(GUIContent.none, style, options); }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { BeginVertical(GUIContent.Temp(text), style, options); }
		public static void BeginVertical(Texture image, GUIStyle style, params GUILayoutOption[] options) { BeginVertical(GUIContent.Temp(image), style, options); }

		/// <summary>Starts a column: the controls until EndVertical are placed one under another.</summary>
		public static void BeginVertical(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUILayoutGroup g = GUILayoutUtility.BeginGroup(true, style, options, false);
			ShowGroup(g, content, style);
		}

		public static void EndVertical()
		{
			GUILayoutUtility.EndGroup();
		}

		private static void ShowGroup(GUILayoutGroup g, GUIContent content, GUIStyle style)
		{
			// Unity draws this box whenever the style is not GUIStyle.none or the content is any
			// object other than GUIContent.none. This stub tests the text length instead, so with
			// GUIStyle.none it draws nothing for content that has only an image or a tooltip.
			if (style != GUIStyle.none || (content != null && content.text.Length > 0))
			{
				GUI.Box(g.rect, content, style);
			}
		}

		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIContent.none, GUIStyle.none); }
		public static void BeginArea(Rect screenRect, string text) { BeginArea(screenRect, GUIContent.Temp(text), GUIStyle.none); }
		public static void BeginArea(Rect screenRect, Texture image) { BeginArea(screenRect, GUIContent.Temp(image), GUIStyle.none); }
		public static void BeginArea(Rect screenRect, GUIContent content) { BeginArea(screenRect, content, GUIStyle.none); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { BeginArea(screenRect, GUIContent.none, style); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { BeginArea(screenRect, GUIContent.Temp(text), style); }
		public static void BeginArea(Rect screenRect, Texture image, GUIStyle style) { BeginArea(screenRect, GUIContent.Temp(image), style); }

		/// <summary>Starts a fixed area of the screen: the controls until EndArea are laid out in a column inside it.</summary>
		public static void BeginArea(Rect screenRect, GUIContent content, GUIStyle style)
		{
			GUILayoutUtility.BeginFixedRoot(screenRect, style);
			GUI.BeginGroup(screenRect, content, style);
		}

		public static void EndArea()
		{
			GUI.EndGroup();
			GUILayoutUtility.EndFixedRoot();
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, false, false, GUI.skin.horizontalScrollbar, GUI.skin.verticalScrollbar, GUI.skin.scrollView, options); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, GUI.skin.horizontalScrollbar, GUI.skin.verticalScrollbar, GUI.skin.scrollView, options); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, false, false, horizontalScrollbar, verticalScrollbar, GUI.skin.scrollView, options); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, false, false, GUI.skin.horizontalScrollbar, GUI.skin.verticalScrollbar, style, options); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar, GUI.skin.scrollView, options); }

		/// <summary>Starts a scroll view that stretches in the current group; its content is a column as wide as the view.</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, GUIStyle background, params GUILayoutOption[] options)
		{
			// Unity casts the group straight to GUIScrollGroup and throws if it is another type.
			// This stub falls back to a new scroll group that belongs to no layout, and its rect
			// and content size are not set by any pass.
			GUIScrollGroup g = GUILayoutUtility.BeginGroup(true, background ?? GUIStyle.none, options, true) as GUIScrollGroup ?? new GUIScrollGroup(GUIStyle.none, null);
			// Unity's scroll group also makes the content narrower or shorter by a scrollbar's
			// size whenever that scrollbar is needed or always shown. Here the content rect is
			// only the laid-out content size, and the two alwaysShow flags reach
			// GUI.BeginScrollView alone.
			return GUI.BeginScrollView(g.rect, scrollPosition, new Rect(0f, 0f, g.contentWidth, g.contentHeight), alwaysShowHorizontal, alwaysShowVertical, horizontalScrollbar, verticalScrollbar);
		}

		public static void EndScrollView()
		{
			GUILayoutUtility.EndGroup();
			GUI.EndScrollView();
		}
	}
}
