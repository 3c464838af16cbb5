global using m3D;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace m3D
{
	using Text = UnityEngine.UI.Text;

	/// <summary>
	/// Static helpers of the GalvoDex catalog's uGUI: finding objects in the canvas, fitting texts to
	/// their rects, mirroring alignment for right-to-left languages, small array helpers, checks of
	/// the stored ids and of e-mail addresses, and the share, rate and feedback actions. Not a
	/// static class only because app keeps a (never set) field of this type.
	/// </summary>
	public class m3DStatic
	{
		// ================================================
		// OBJECTS
		// ================================================
		/// <summary>
		/// The first object named <paramref name="name"/> below <paramref name="parent"/>, searched
		/// depth first through all descendants, inactive ones too; null when there is none.
		/// </summary>
		public static GameObject FindObject(GameObject parent, string name)
		{
			if (parent == null)
				return null;
			Transform parentTransform = parent.transform;
			for (int i = 0; i < parentTransform.childCount; i++)
			{
				GameObject child = parentTransform.GetChild(i).gameObject;
				if (child.name == name)
					return child;
				GameObject found = FindObject(child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// The active object named <paramref name="name"/> anywhere in the scene, as GameObject.Find.
		/// </summary>
		public static GameObject FindObject(string name)
		{
			return GameObject.Find(name);
		}

		/// <summary>
		/// The first object of the array with that name, or null.
		/// </summary>
		public static GameObject GetObjectFromArrayByName(GameObject[] objects, string name)
		{
			if (objects == null)
				return null;
			for (int i = 0; i < objects.Length; i++)
			{
				if (objects[i] != null && objects[i].name == name)
					return objects[i];
			}
			return null;
		}

		/// <summary>
		/// The direct children of <paramref name="parent"/>, in hierarchy order.
		/// </summary>
		public static GameObject[] GetChildGameObjects(GameObject parent)
		{
			List<GameObject> result = new List<GameObject>();
			if (parent != null)
			{
				for (int i = 0; i < parent.transform.childCount; i++)
					result.Add(parent.transform.GetChild(i).gameObject);
			}
			return result.ToArray();
		}

		/// <summary>
		/// The children whose name contains <paramref name="namePart"/> ("Data" finds "typeData" and
		/// "emailData"), in hierarchy order; with <paramref name="recursive"/> all descendants are
		/// searched, otherwise the direct children only.
		/// </summary>
		public static GameObject[] GetChildGameObjectsByName(GameObject parent, string namePart, bool recursive)
		{
			List<GameObject> result = new List<GameObject>();
			if (parent != null)
				CollectChildrenByName(parent.transform, namePart, recursive, result);
			return result.ToArray();
		}

		private static void CollectChildrenByName(Transform parent, string namePart, bool recursive, List<GameObject> result)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				Transform child = parent.GetChild(i);
				if (child.gameObject.name.Contains(namePart))
					result.Add(child.gameObject);
				if (recursive)
					CollectChildrenByName(child, namePart, true, result);
			}
		}

		public static void DestroyAllChildren(GameObject parent)
		{
			DestroyAllChildren(parent, 0, 0);
		}

		/// <summary>
		/// Destroys the children of <paramref name="parent"/> except the first
		/// <paramref name="keepFirst"/> and the last <paramref name="keepLast"/> (a view's head and
		/// tail). Destroy takes effect at the end of the frame, as the engine's Destroy does.
		/// </summary>
		public static void DestroyAllChildren(GameObject parent, int keepFirst, int keepLast)
		{
			if (parent == null)
				return;
			Transform parentTransform = parent.transform;
			int end = parentTransform.childCount - Math.Max(0, keepLast);
			for (int i = Math.Max(0, keepFirst); i < end; i++)
				Object.Destroy(parentTransform.GetChild(i).gameObject);
		}

		/// <summary>
		/// A new object named <paramref name="name"/> that carries a GalvoDexAppAnimation, to run one
		/// fade or float on another object.
		/// </summary>
		public static GalvoDexAppAnimation CreateAnimationObject(string name)
		{
			GameObject animationObject = new GameObject(name);
			return animationObject.AddComponent<GalvoDexAppAnimation>();
		}

		/// <summary>
		/// Turns the rect's offsets into anchors: the anchors move to the rect's corners inside its
		/// parent and the offsets become zero, so the rect keeps its place and scales with the parent.
		/// </summary>
		public static void AnchorsToCorners(RectTransform rectTransform)
		{
			if (rectTransform == null)
				return;
			RectTransform parent = rectTransform.parent as RectTransform;
			if (parent == null || parent.rect.width == 0f || parent.rect.height == 0f)
				return;
			Vector2 anchorMin = new Vector2(
				rectTransform.anchorMin.x + rectTransform.offsetMin.x / parent.rect.width,
				rectTransform.anchorMin.y + rectTransform.offsetMin.y / parent.rect.height);
			Vector2 anchorMax = new Vector2(
				rectTransform.anchorMax.x + rectTransform.offsetMax.x / parent.rect.width,
				rectTransform.anchorMax.y + rectTransform.offsetMax.y / parent.rect.height);
			rectTransform.anchorMin = anchorMin;
			rectTransform.anchorMax = anchorMax;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
		}

		// ================================================
		// TEXTS
		// ================================================
		/// <summary>
		/// A GUIStyle that measures as the Text draws: its font, size, style, alignment and rich-text
		/// setting (for kConverter.TextToRTL's wrapping).
		/// </summary>
		public static GUIStyle GetDefaultStyle(Text text)
		{
			GUIStyle style = new GUIStyle();
			if (text != null)
			{
				style.font = text.font;
				style.fontSize = text.fontSize;
				style.fontStyle = text.fontStyle;
				style.alignment = text.alignment;
				style.richText = text.supportRichText;
			}
			return style;
		}

		/// <summary>
		/// Sets the horizontal alignment by the reading direction of the app's language: right for a
		/// right-to-left language, left otherwise (a centred text stays centred), so it can be called
		/// whichever way the text stood before.
		/// </summary>
		public static void RevereseTextAlignment(Text text)
		{
			if (text == null)
				return;
			bool rightToLeft = app.language != null && app.language.isRTL;
			switch (text.alignment)
			{
				case TextAnchor.UpperLeft:
				case TextAnchor.UpperRight:
					text.alignment = rightToLeft ? TextAnchor.UpperRight : TextAnchor.UpperLeft;
					break;
				case TextAnchor.MiddleLeft:
				case TextAnchor.MiddleRight:
					text.alignment = rightToLeft ? TextAnchor.MiddleRight : TextAnchor.MiddleLeft;
					break;
				case TextAnchor.LowerLeft:
				case TextAnchor.LowerRight:
					text.alignment = rightToLeft ? TextAnchor.LowerRight : TextAnchor.LowerLeft;
					break;
			}
		}

		private static bool Overflows(Text field)
		{
			Rect rect = field.rectTransform.rect;
			return rect.width < field.preferredWidth || rect.height < field.preferredHeight;
		}

		/// <summary>
		/// Writes the text into the field and lowers the field's font size until the text fits its
		/// rect (or the size reaches 1); returns the text.
		/// </summary>
		public static string FitTextToRectWithSize(string text, Text field)
		{
			if (field == null)
				return text;
			field.text = text;
			while (field.fontSize > 1 && Overflows(field))
				field.fontSize--;
			return text;
		}

		/// <summary>
		/// The text as it fits the field's rect at the field's size: cut at the end and closed with
		/// "..." when it is too long. The field is left holding the returned text.
		/// </summary>
		public static string FitTextToRectWithDots(string text, Text field)
		{
			if (field == null || string.IsNullOrEmpty(text))
				return text;
			field.text = text;
			if (!Overflows(field))
				return text;
			string result = "...";
			for (int length = text.Length - 1; length >= 0; length--)
			{
				result = text.Substring(0, length).TrimEnd() + "...";
				field.text = result;
				if (!Overflows(field))
					break;
			}
			return result;
		}

		/// <summary>
		/// The text without spaces at its ends and with each run of spaces made one; null stays null.
		/// </summary>
		public static string TrimExtraSpaces(string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			return Regex.Replace(text.Trim(), " {2,}", " ");
		}

		/// <summary>
		/// True for "true" or "1", as kConverter.StringToBoolean.
		/// </summary>
		public static bool StringToBoolean(string text)
		{
			return kConverter.StringToBoolean(text);
		}

		/// <summary>
		/// A date of the API ("2024-05-31", a time may follow) in the display form "2024.05.31.";
		/// with <paramref name="dateOnly"/> false the time follows as "HH:mm". Text that is not a date
		/// is returned as it came.
		/// </summary>
		public static string FormatDate(string date, bool dateOnly)
		{
			DateTime value;
			if (string.IsNullOrEmpty(date) || !DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
				return date;
			return value.ToString(dateOnly ? "yyyy'.'MM'.'dd'.'" : "yyyy'.'MM'.'dd'. 'HH':'mm", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Checks one stored favourite or recent entry: "sceneId#lexikonID", both parts present and
		/// neither holding a space or a second "#".
		/// </summary>
		public static bool ValidateFullId(string fullId)
		{
			if (string.IsNullOrEmpty(fullId) || fullId.IndexOf(' ') > -1)
				return false;
			string[] parts = fullId.Split('#');
			return parts.Length == 2 && parts[0].Length > 0 && parts[1].Length > 0;
		}

		private static Regex emailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

		/// <summary>
		/// An address of the form name@domain.tld, without spaces.
		/// </summary>
		public static bool ValidateEmail(string email)
		{
			return !string.IsNullOrEmpty(email) && emailRegex.IsMatch(email.Trim());
		}

		// ================================================
		// ARRAYS
		// ================================================
		public static bool ArrayContains<T>(T[] array, T item)
		{
			return array != null && Array.IndexOf(array, item) > -1;
		}

		/// <summary>
		/// A copy without the entries equal to <paramref name="item"/>.
		/// </summary>
		public static T[] RemoveFromArray<T>(T[] array, T item)
		{
			List<T> result = new List<T>();
			if (array != null)
			{
				EqualityComparer<T> comparer = EqualityComparer<T>.Default;
				for (int i = 0; i < array.Length; i++)
				{
					if (!comparer.Equals(array[i], item))
						result.Add(array[i]);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// A copy in the same order without null entries (and without destroyed engine objects).
		/// </summary>
		public static T[] CleanArray<T>(T[] array)
		{
			List<T> result = new List<T>();
			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					object entry = array[i];
					if (entry == null || (entry is Object && (Object)entry == null))
						continue;
					result.Add(array[i]);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// A copy in reverse order.
		/// </summary>
		public static T[] ReverseArray<T>(T[] array)
		{
			if (array == null)
				return null;
			T[] result = (T[])array.Clone();
			Array.Reverse(result);
			return result;
		}

		/// <summary>
		/// The stack with its containers shuffled (every order equally likely).
		/// </summary>
		public static GalvoDex3DContainerStack RandomizeContainerStack(GalvoDex3DContainerStack stack)
		{
			if (stack == null || stack.containers == null)
				return stack;
			GalvoDex3DContainer[] containers = stack.containers;
			for (int i = containers.Length - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				GalvoDex3DContainer swap = containers[i];
				containers[i] = containers[j];
				containers[j] = swap;
			}
			return stack;
		}

		// ================================================
		// SHARE, RATE, FEEDBACK
		// ================================================
		private static string LanguageItem(string id)
		{
			return app.language != null ? app.language.GetLanguageItem(id) : id;
		}

		/// <summary>
		/// Shares the app: a new mail whose body is the catalog's web address.
		/// </summary>
		public static void ShareApp()
		{
			string address = app.server != null ? app.server.CreateUrl() : string.Empty;
			Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(LanguageItem("details_share")) + "&body=" + Uri.EscapeDataString(address));
		}

		/// <summary>
		/// Opens this app's page in the platform's store: the store app on Android, its web page
		/// elsewhere.
		/// </summary>
		public static void RateUsPlatformDependent()
		{
			if (Application.platform == RuntimePlatform.Android)
				Application.OpenURL("market://details?id=" + Application.identifier);
			else
				Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
		}

		/// <summary>
		/// A new mail to the address of the service's links ("links/email"), when the service data
		/// has one, with the feedback title as subject.
		/// </summary>
		public static void SendFeedback()
		{
			string address = string.Empty;
			if (kData.service != null && kJson.JsonContainsKey(kData.service, "links/email"))
				address = kJson.JsonToString(kData.service["links"]["email"]);
			Application.OpenURL("mailto:" + address + "?subject=" + Uri.EscapeDataString(LanguageItem("about_send_feedback")));
		}
	}
}
