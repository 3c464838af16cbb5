using System;

/// <summary>
/// Growing arrays in place of lists: <c>events = events.Add(e)</c>, <c>ids = ids.AddArrays(more)</c>.
/// Each call returns a new array; a null array counts as empty.
/// </summary>
public static class ArrayExtensions
{
	/// <summary>
	/// A copy of <paramref name="array"/> with <paramref name="item"/> appended.
	/// </summary>
	public static T[] Add<T>(this T[] array, T item)
	{
		int length = array != null ? array.Length : 0;
		T[] result = new T[length + 1];
		if (length > 0)
			Array.Copy(array, result, length);
		result[length] = item;
		return result;
	}

	/// <summary>
	/// A copy of <paramref name="array"/> with <paramref name="items"/> appended in order; takes one
	/// element or a whole array.
	/// </summary>
	public static T[] AddArrays<T>(this T[] array, params T[] items)
	{
		int length = array != null ? array.Length : 0;
		int added = items != null ? items.Length : 0;
		T[] result = new T[length + added];
		if (length > 0)
			Array.Copy(array, result, length);
		if (added > 0)
			Array.Copy(items, 0, result, length, added);
		return result;
	}
}
