// Stand-in for the engine's GUILayoutOption (a size rule given to a GUILayout control).
namespace UnityEngine
{
	/// <summary>One size rule of a GUILayout control: made by GUILayout.Width, MinWidth, ExpandWidth and the rest.</summary>
	public sealed class GUILayoutOption
	{
		internal enum Kind
		{
			FixedWidth,
			FixedHeight,
			MinWidth,
			MaxWidth,
			MinHeight,
			MaxHeight,
			StretchWidth,
			StretchHeight
		}

		internal readonly Kind kind;
		internal readonly float value;

		internal GUILayoutOption(Kind kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}
}
