using System;

public partial class LogicTangram
{
	/// <summary>
	/// Builds the mirror of a double layout, as QuadMirror does for a quad one: cells swap places
	/// by GetDoubleMirrorIndex and triangle values flip by GetDoubleMirrorValue; a slot no index
	/// maps onto keeps the original character.
	/// </summary>
	public virtual string DoubleMirror(string combination)
	{
		string[] temp = new string[combination.Length];
		int i;
		for (i = 0; i < combination.Length; i++)
			temp[GetDoubleMirrorIndex(i)] = GetDoubleMirrorValue(combination, i);
		for (i = 0; i < temp.Length; i++)
			if (string.IsNullOrEmpty(temp[i]))
				temp[i] = combination.Substring(i, 1);
		return string.Concat(temp);
	}
}
