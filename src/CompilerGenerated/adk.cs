namespace CompilerGenerated
{
	/// <summary>
	/// The Boo callable type of a comparer: negative when <paramref name="a"/> sorts before
	/// <paramref name="b"/>, zero when equal, positive after. kUtils.SelectionSort takes it.
	/// </summary>
	public delegate int adk(object a, object b);
}
