using System;

/// <summary>
/// Array helper of the 3D menu (not the editor's ArrayUtility).
/// </summary>
public static class ArrayUtility
{
	/// <summary>
	/// Returns a new array of the same element type, one longer, with <paramref name="item"/>
	/// appended; the caller casts it back, e.g. <c>(Menu3DScene[]) AddInArray(scenes, scene)</c>.
	/// A null array counts as empty.
	/// </summary>
	public static Array AddInArray(Array array, object item)
	{
		Type elementType = array != null ? array.GetType().GetElementType() : (item != null ? item.GetType() : typeof(object));
		int length = array != null ? array.Length : 0;
		Array result = Array.CreateInstance(elementType, length + 1);
		if (length > 0)
			Array.Copy(array, result, length);
		result.SetValue(item, length);
		return result;
	}
}
