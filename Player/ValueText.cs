using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Converts a command's text to a field's or parameter's type: text, numbers, bool, enums, Vector2/3 and
	/// Color as "x,y,z", a GameObject or component by its path, null.
	/// </summary>
	internal static class ValueText
	{
		internal static bool TryConvert(string text, Type type, out object value, out string error)
		{
			value = null;
			error = null;
			CultureInfo inv = CultureInfo.InvariantCulture;
			try
			{
				if (text == "null" && !type.IsValueType)
				{
					return true;
				}
				if (type == typeof(string) || type == typeof(object))
				{
					value = text;
					return true;
				}
				if (type.IsEnum)
				{
					value = Enum.Parse(type, text, true);
					return true;
				}
				if (type == typeof(bool))
				{
					value = bool.Parse(text);
					return true;
				}
				if (type.IsPrimitive || type == typeof(decimal))
				{
					value = Convert.ChangeType(double.Parse(text, inv), type, inv);
					if (type != typeof(float) && type != typeof(double) && type != typeof(decimal))
					{
						value = Convert.ChangeType(long.Parse(text, inv), type, inv);
					}
					return true;
				}
				if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
				{
					string[] parts = text.Split(',');
					float[] n = new float[4];
					n[3] = 1f;
					for (int i = 0; i < parts.Length && i < 4; i++)
					{
						n[i] = float.Parse(parts[i].Trim(), inv);
					}
					if (type == typeof(Vector2))
					{
						value = new Vector2(n[0], n[1]);
					}
					else if (type == typeof(Vector3))
					{
						value = new Vector3(n[0], n[1], n[2]);
					}
					else
					{
						value = new Color(n[0], n[1], n[2], n[3]);
					}
					return true;
				}
				if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				{
					GameObject go = ScenePath.Find(text);
					if (go == null)
					{
						error = "no GameObject " + text;
						return false;
					}
					value = type == typeof(GameObject) ? (object)go : go.GetComponent(type);
					if (value == null)
					{
						error = text + " has no " + type.Name;
						return false;
					}
					return true;
				}
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}
			catch (ArgumentException)
			{
			}
			catch (InvalidCastException)
			{
			}
			error = "cannot read '" + text + "' as " + type.Name;
			return false;
		}
	}
}
