// Stand-in for the UnityScript runtime (UnityScript.Lang.UnityBuiltins and Extensions): parseInt, parseFloat and the length extension.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
	/// <summary>
	/// UnityScript's global functions. Text is parsed strictly (invariant culture): text that is not a
	/// whole number throws a FormatException. Numbers are truncated toward zero.
	/// </summary>
	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		public static int parseInt(int value)
		{
			return value;
		}

		public static int parseInt(float value)
		{
			return (int)value;
		}

		public static int parseInt(double value)
		{
			return (int)value;
		}

		public static float parseFloat(string value)
		{
			return float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float parseFloat(int value)
		{
			return value;
		}

		public static float parseFloat(float value)
		{
			return value;
		}

		public static float parseFloat(double value)
		{
			return (float)value;
		}
	}

	/// <summary>
	/// UnityScript's length property on built-in arrays and strings.
	/// </summary>
	public static class Extensions
	{
		public static int get_length(this System.Array array)
		{
			return array.Length;
		}

		public static int get_length(this string text)
		{
			return text.Length;
		}
	}
}
