using UnityEngine;
using Xunit;

/// <summary>
/// The rules of kConverter (right-to-left text and its cache, Base64, colours, word wrap, URLs),
/// m3DStatic's checks and the project's array helpers.
/// </summary>
public class ConverterTests
{
	[Fact]
	public void RightToLeftTextIsShapedAndPutInVisualOrder()
	{
		// seen + lam-alef + meem: seen initial, lam-alef ligature in final form, meem alone; then reversed.
		Assert.Equal("\uFEE1\uFEFC\uFEB3", kConverter.TextToRTL("\u0633\u0644\u0627\u0645"));
		// Hebrew is reversed, numbers and Latin words keep their order, brackets stay visually right.
		Assert.Equal("123 \u05D1\u05D0", kConverter.TextToRTL("\u05D0\u05D1 123"));
		Assert.Equal("Unity 5 \u05D1\u05D0", kConverter.TextToRTL("\u05D0\u05D1 Unity 5"));
		Assert.Equal("(\u05D1\u05D0)", kConverter.TextToRTL("(\u05D0\u05D1)"));
		Assert.Equal("<b>\u05D1\u05D0</b> \u05D2", kConverter.TextToRTL("\u05D2 <b>\u05D0\u05D1</b>"));
		// Vowel marks are dropped unless asked for; digits become Arabic-Indic on request.
		Assert.Equal("\uFE8F", kConverter.TextToRTL("\u0628\u064E", false, false, false, (object)null));
		Assert.Equal("\u0661\u0662", kConverter.TextToRTL("12", false, true, false, (object)null));
	}

	[Fact]
	public void RightToLeftCacheFollowsTheTextAndIsCleared()
	{
		object owner = new object();
		Assert.Equal("\u05D1\u05D0", kConverter.TextToRTL("\u05D0\u05D1", owner));
		// A new text for the same owner is converted again, not served from the cache.
		Assert.Equal("\u05D3\u05D2", kConverter.TextToRTL("\u05D2\u05D3", owner));
		Assert.Equal("\u05D5\u05D4", kConverter.TextToRTL("\u05D4\u05D5", new object()));
		GUIStyle style = new GUIStyle();
		float width = style.CalcSize(new GUIContent("\u05D0\u05D0 \u05D1\u05D1")).x;
		// Wrapped in reading order first, then each line reversed; a changed width is not a cache hit.
		Assert.Equal("\u05D1\u05D1 \u05D0\u05D0\n\u05D2\u05D2", kConverter.TextToRTL("\u05D0\u05D0 \u05D1\u05D1 \u05D2\u05D2", width, style, owner));
		Assert.Equal("\u05D2\u05D2 \u05D1\u05D1 \u05D0\u05D0", kConverter.TextToRTL("\u05D0\u05D0 \u05D1\u05D1 \u05D2\u05D2", width * 10f, style, owner));
		kConverter.ClearRTLCache();
		Assert.Equal("\u05D1\u05D0", kConverter.TextToRTL("\u05D0\u05D1", owner));
	}

	[Fact]
	public void Base64AndColoursRoundTrip()
	{
		string text = "{\"title\":\"Árvíztűrő tükörfúrógép\"}";
		Assert.Equal(text, kConverter.DecodeBase64(kConverter.EncodeBase64(text)));
		Assert.Equal("w6k=", kConverter.EncodeBase64("é"));
		Assert.Equal(string.Empty, kConverter.DecodeBase64("not base64!"));

		Color orange = kConverter.HexToColor("#FF8000");
		Assert.Equal(new Color(1f, 128f / 255f, 0f, 1f), orange);
		Assert.Equal("#FF8000", kConverter.ColorToHex(orange));
		Assert.Equal("#11223344", kConverter.ColorToHex(kConverter.HexToColor("11223344")));
		Assert.Equal(Color.white, kConverter.HexToColor("#12345"));
	}

	[Fact]
	public void WordWrapBreaksBetweenWordsAtTheWidth()
	{
		GUIStyle style = new GUIStyle();
		float width = style.CalcSize(new GUIContent("aaa bbb")).x;
		Assert.Equal("aaa bbb\nccc", kConverter.WordWrap("aaa bbb ccc", width, style));
		// A word wider than the width keeps its own line; existing breaks stay.
		Assert.Equal("aaaaaaaaaaaa\nbb\ncc", kConverter.WordWrap("aaaaaaaaaaaa bb\ncc", width / 2f, style));
	}

	[Fact]
	public void UrlsAreCleanedInTheOrderKDataSourceUses()
	{
		Assert.Equal("file:///C:/game/Service/x.json", kConverter.ApplyParentsInUrl("file:///C:/game/Data/../Service/x.json"));
		Assert.Equal("http://host/c", kConverter.ApplyParentsInUrl("http://host/a/b/../../c"));
		Assert.Equal("http://host/c", kConverter.ApplyParentsInUrl("http://host/../c"));
		Assert.Equal("../a/c?back=../x", kConverter.ApplyParentsInUrl("../a/b/../c?back=../x"));
		Assert.Equal("/a", kConverter.ApplyParentsInUrl("/../a"));
		Assert.Equal("http://h/a/b", kConverter.RemoveDoubleSlashes("http://h//a///b"));
		Assert.Equal("http://h/S%C3%A9jt/%20x", kConverter.SpecialCharactersToASCII("http://h/Séjt/ x"));
		Assert.Equal("http://h/b", kConverter.ApplyParentsInUrl(kConverter.RemoveDoubleSlashes("http://h/a//../b")));
	}

	[Fact]
	public void TextRulesOfTheConverter()
	{
		Assert.Equal("<b>x</b> <color=#f00>y</color>", kConverter.BBCodesToHTML("[b]x[/b] [color=#f00]y[/color]"));
		Assert.Equal("a < b & \u00e9", kConverter.HTMLEntitiesToChar("a &lt; b &amp; &#233;"));
		Assert.Equal("<b>ab</b>", kConverter.RecoupMissingTags("ab</b>"));
		Assert.Equal("<i>ab</i>", kConverter.RecoupMissingTags("<i>ab"));
		Assert.Equal("Ljubav NJEGOŠ džem", kConverter.SerbianCyrillicToLatin("Љубав ЊЕГОШ џем"));
		Assert.Equal("a \\\"b\\\"", kConverter.ReplaceQuoteMarks("a \"b\""));
		Assert.True(kConverter.StringToBoolean(" TRUE ") && kConverter.StringToBoolean("1") && !kConverter.StringToBoolean("yes"));
		Assert.Equal(0, kConverter.StringToInt("12a"));
	}

	[Fact]
	public void StoredIdsAndAddressesAreChecked()
	{
		Assert.True(m3D.m3DStatic.ValidateFullId("12#345"));
		Assert.False(m3D.m3DStatic.ValidateFullId("12"));
		Assert.False(m3D.m3DStatic.ValidateFullId("#345"));
		Assert.False(m3D.m3DStatic.ValidateFullId("1#2#3"));
		Assert.Equal("1#2 3#4", m3D.m3DStatic.TrimExtraSpaces("  1#2   3#4 "));
		Assert.True(m3D.m3DStatic.ValidateEmail("a.b@example.org"));
		Assert.False(m3D.m3DStatic.ValidateEmail("a b@example.org"));
		Assert.False(m3D.m3DStatic.ValidateEmail("ab@example"));
		Assert.Equal("2024.05.31.", m3D.m3DStatic.FormatDate("2024-05-31", true));
	}

	[Fact]
	public void ArrayHelpersGrowShrinkAndSort()
	{
		string[] words = new string[] { "b" };
		Assert.Equal(new string[] { "b", "a" }, words.Add("a"));
		Assert.Equal(new string[] { "b", "c", "d" }, words.AddArrays(new string[] { "c", "d" }));
		Assert.Equal(new string[] { "x" }, ((string[])null).Add("x"));
		string[] grown = (string[])ArrayUtility.AddInArray(words, "z");
		Assert.Equal(new string[] { "b", "z" }, grown);

		Assert.Equal(new string[] { "a", "c" }, m3D.m3DStatic.RemoveFromArray(new string[] { "a", "b", "c", "b" }, "b"));
		Assert.Equal(new string[] { "a", "c" }, m3D.m3DStatic.CleanArray(new string[] { null, "a", null, "c" }));
		Assert.Equal(new int[] { 3, 2, 1 }, m3D.m3DStatic.ReverseArray(new int[] { 1, 2, 3 }));
		Assert.True(m3D.m3DStatic.ArrayContains(new string[] { "a" }, "a") && !m3D.m3DStatic.ArrayContains((string[])null, "a"));

		object[] items = new object[] { 3, 1, 2 };
		kUtils.SelectionSort(items, new CompilerGenerated.adk(delegate(object a, object b) { return ((int)a).CompareTo((int)b); }));
		Assert.Equal(new object[] { 1, 2, 3 }, items);
		kUtils.SelectionSort(items, delegate(object a, object b) { return ((int)b).CompareTo((int)a); });
		Assert.Equal(new object[] { 3, 2, 1 }, items);
	}
}
