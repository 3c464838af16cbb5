using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Text and data conversions of the framework, all static; the component on the Utils object only
/// makes the service findable (k.converter). Right-to-left text: Arabic letters are reshaped into
/// their joined presentation forms and every line is put into visual order (right-to-left runs
/// reversed, Latin words and numbers kept readable), wrapped to a width measured with a GUIStyle,
/// and cached by a key or owner object until ClearRTLCache (a language change) empties the cache.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/Converter")]
public class kConverter : MonoBehaviour
{
	/// <summary>
	/// One cached conversion: the result is reused while the source text and settings are the same.
	/// </summary>
	private class RTLCacheEntry
	{
		public string source;
		public float maxWidth;
		public GUIStyle style;
		public int flags;
		public string result;
	}

	private static Dictionary<object, RTLCacheEntry> rtlCache = new Dictionary<object, RTLCacheEntry>();

	// ================================================
	// RIGHT TO LEFT
	// ================================================
	public static string TextToRTL(string text)
	{
		return TextToRTL(text, 0f, null, false, false, false, null, false);
	}

	/// <summary>
	/// Cached by <paramref name="owner"/>: a game object or component, or a string key (the callers
	/// join their type name and the text).
	/// </summary>
	public static string TextToRTL(string text, object owner)
	{
		return TextToRTL(text, 0f, null, false, false, false, owner, true);
	}

	/// <summary>
	/// Wrapped to <paramref name="maxWidth"/> as <paramref name="style"/> measures it.
	/// </summary>
	public static string TextToRTL(string text, float maxWidth, GUIStyle style)
	{
		return TextToRTL(text, maxWidth, style, false, false, true, null, false);
	}

	public static string TextToRTL(string text, float maxWidth, GUIStyle style, object owner)
	{
		return TextToRTL(text, maxWidth, style, false, false, true, owner, true);
	}

	public static string TextToRTL(string text, bool showTashkeel, bool hinduNumbers, bool wrap, object owner)
	{
		return TextToRTL(text, 0f, null, showTashkeel, hinduNumbers, wrap, owner, true);
	}

	public static string TextToRTL(string text, float maxWidth, GUIStyle style, bool showTashkeel, bool hinduNumbers, bool wrap, object owner)
	{
		return TextToRTL(text, maxWidth, style, showTashkeel, hinduNumbers, wrap, owner, true);
	}

	/// <summary>
	/// The full form. Arabic vowel marks (tashkeel) are dropped unless <paramref name="showTashkeel"/>;
	/// <paramref name="hinduNumbers"/> writes digits as Arabic-Indic digits; <paramref name="wrap"/>
	/// breaks lines between words so that none is wider than <paramref name="maxWidth"/> (a word
	/// wider than that keeps a line of its own). A null owner, or useCache false, skips the cache.
	/// </summary>
	public static string TextToRTL(string text, float maxWidth, GUIStyle style, bool showTashkeel, bool hinduNumbers, bool wrap, object owner, bool useCache)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		bool wrapping = wrap && style != null && maxWidth > 0f;
		int flags = (showTashkeel ? 1 : 0) | (hinduNumbers ? 2 : 0) | (wrapping ? 4 : 0);
		useCache = useCache && owner != null;
		RTLCacheEntry entry = null;
		if (useCache && rtlCache.TryGetValue(owner, out entry) && entry.source == text && entry.flags == flags
			&& (!wrapping || (entry.maxWidth == maxWidth && entry.style == style)))
			return entry.result;

		string shaped = ShapeArabic(text, showTashkeel, hinduNumbers);
		string[] paragraphs = shaped.Replace("\r\n", "\n").Split('\n');
		List<string> lines = new List<string>();
		for (int i = 0; i < paragraphs.Length; i++)
		{
			if (wrapping)
				lines.AddRange(BreakLine(paragraphs[i], maxWidth, style));
			else
				lines.Add(paragraphs[i]);
		}
		for (int i = 0; i < lines.Count; i++)
			lines[i] = ToVisualOrder(lines[i]);
		string result = string.Join("\n", lines.ToArray());

		if (useCache)
		{
			if (entry == null)
			{
				entry = new RTLCacheEntry();
				rtlCache[owner] = entry;
			}
			entry.source = text;
			entry.flags = flags;
			entry.maxWidth = maxWidth;
			entry.style = style;
			entry.result = result;
		}
		return result;
	}

	/// <summary>
	/// Forgets every cached conversion (the language changed).
	/// </summary>
	public static void ClearRTLCache()
	{
		rtlCache.Clear();
	}

	// Letters of the Arabic script: isolated, final, initial and medial presentation forms; a letter
	// with no initial form joins only to the letter before it (alef, dal, reh, waw...).
	private static Dictionary<char, char[]> arabicForms = new Dictionary<char, char[]>
	{
		{ '\u0621', new char[] { '\uFE80' } },
		{ '\u0622', new char[] { '\uFE81', '\uFE82' } },
		{ '\u0623', new char[] { '\uFE83', '\uFE84' } },
		{ '\u0624', new char[] { '\uFE85', '\uFE86' } },
		{ '\u0625', new char[] { '\uFE87', '\uFE88' } },
		{ '\u0626', new char[] { '\uFE89', '\uFE8A', '\uFE8B', '\uFE8C' } },
		{ '\u0627', new char[] { '\uFE8D', '\uFE8E' } },
		{ '\u0628', new char[] { '\uFE8F', '\uFE90', '\uFE91', '\uFE92' } },
		{ '\u0629', new char[] { '\uFE93', '\uFE94' } },
		{ '\u062A', new char[] { '\uFE95', '\uFE96', '\uFE97', '\uFE98' } },
		{ '\u062B', new char[] { '\uFE99', '\uFE9A', '\uFE9B', '\uFE9C' } },
		{ '\u062C', new char[] { '\uFE9D', '\uFE9E', '\uFE9F', '\uFEA0' } },
		{ '\u062D', new char[] { '\uFEA1', '\uFEA2', '\uFEA3', '\uFEA4' } },
		{ '\u062E', new char[] { '\uFEA5', '\uFEA6', '\uFEA7', '\uFEA8' } },
		{ '\u062F', new char[] { '\uFEA9', '\uFEAA' } },
		{ '\u0630', new char[] { '\uFEAB', '\uFEAC' } },
		{ '\u0631', new char[] { '\uFEAD', '\uFEAE' } },
		{ '\u0632', new char[] { '\uFEAF', '\uFEB0' } },
		{ '\u0633', new char[] { '\uFEB1', '\uFEB2', '\uFEB3', '\uFEB4' } },
		{ '\u0634', new char[] { '\uFEB5', '\uFEB6', '\uFEB7', '\uFEB8' } },
		{ '\u0635', new char[] { '\uFEB9', '\uFEBA', '\uFEBB', '\uFEBC' } },
		{ '\u0636', new char[] { '\uFEBD', '\uFEBE', '\uFEBF', '\uFEC0' } },
		{ '\u0637', new char[] { '\uFEC1', '\uFEC2', '\uFEC3', '\uFEC4' } },
		{ '\u0638', new char[] { '\uFEC5', '\uFEC6', '\uFEC7', '\uFEC8' } },
		{ '\u0639', new char[] { '\uFEC9', '\uFECA', '\uFECB', '\uFECC' } },
		{ '\u063A', new char[] { '\uFECD', '\uFECE', '\uFECF', '\uFED0' } },
		{ '\u0641', new char[] { '\uFED1', '\uFED2', '\uFED3', '\uFED4' } },
		{ '\u0642', new char[] { '\uFED5', '\uFED6', '\uFED7', '\uFED8' } },
		{ '\u0643', new char[] { '\uFED9', '\uFEDA', '\uFEDB', '\uFEDC' } },
		{ '\u0644', new char[] { '\uFEDD', '\uFEDE', '\uFEDF', '\uFEE0' } },
		{ '\u0645', new char[] { '\uFEE1', '\uFEE2', '\uFEE3', '\uFEE4' } },
		{ '\u0646', new char[] { '\uFEE5', '\uFEE6', '\uFEE7', '\uFEE8' } },
		{ '\u0647', new char[] { '\uFEE9', '\uFEEA', '\uFEEB', '\uFEEC' } },
		{ '\u0648', new char[] { '\uFEED', '\uFEEE' } },
		{ '\u0649', new char[] { '\uFEEF', '\uFEF0' } },
		{ '\u064A', new char[] { '\uFEF1', '\uFEF2', '\uFEF3', '\uFEF4' } },
		{ '\u067E', new char[] { '\uFB56', '\uFB57', '\uFB58', '\uFB59' } },
		{ '\u0686', new char[] { '\uFB7A', '\uFB7B', '\uFB7C', '\uFB7D' } },
		{ '\u0698', new char[] { '\uFB8A', '\uFB8B' } },
		{ '\u06A9', new char[] { '\uFB8E', '\uFB8F', '\uFB90', '\uFB91' } },
		{ '\u06AF', new char[] { '\uFB92', '\uFB93', '\uFB94', '\uFB95' } },
		{ '\u06CC', new char[] { '\uFBFC', '\uFBFD', '\uFBFE', '\uFBFF' } },
	};

	// Lam followed by one of these alefs becomes one ligature: isolated and final forms.
	private static Dictionary<char, char[]> lamAlefForms = new Dictionary<char, char[]>
	{
		{ '\u0622', new char[] { '\uFEF5', '\uFEF6' } },
		{ '\u0623', new char[] { '\uFEF7', '\uFEF8' } },
		{ '\u0625', new char[] { '\uFEF9', '\uFEFA' } },
		{ '\u0627', new char[] { '\uFEFB', '\uFEFC' } },
	};

	private const char TATWEEL = '\u0640';
	private const char LAM = '\u0644';

	private static bool IsTashkeel(char c)
	{
		return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
	}

	// Can the letter join the letter after it?
	private static bool JoinsForward(char c)
	{
		char[] forms;
		return c == TATWEEL || (arabicForms.TryGetValue(c, out forms) && forms.Length == 4);
	}

	// Can the letter join the letter before it?
	private static bool JoinsBackward(char c)
	{
		char[] forms;
		return c == TATWEEL || (arabicForms.TryGetValue(c, out forms) && forms.Length > 1);
	}

	/// <summary>
	/// Replaces each Arabic letter with the presentation form that its neighbours call for, and
	/// lam-alef pairs with their ligature. Marks between letters do not break the joining.
	/// </summary>
	private static string ShapeArabic(string text, bool showTashkeel, bool hinduNumbers)
	{
		StringBuilder letters = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (!showTashkeel && IsTashkeel(c))
				continue;
			if (hinduNumbers && c >= '0' && c <= '9')
				c = (char)('\u0660' + (c - '0'));
			letters.Append(c);
		}
		string s = letters.ToString();
		StringBuilder result = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			char[] forms;
			if (!arabicForms.TryGetValue(c, out forms))
			{
				result.Append(c);
				continue;
			}
			int prev = i - 1;
			while (prev >= 0 && IsTashkeel(s[prev]))
				prev--;
			int next = i + 1;
			while (next < s.Length && IsTashkeel(s[next]))
				next++;
			bool joinPrev = prev >= 0 && JoinsForward(s[prev]) && forms.Length > 1;
			char[] ligature;
			if (c == LAM && next < s.Length && lamAlefForms.TryGetValue(s[next], out ligature))
			{
				result.Append(ligature[joinPrev ? 1 : 0]);
				for (int m = i + 1; m < next; m++)
					result.Append(s[m]);
				i = next;
				continue;
			}
			bool joinNext = next < s.Length && forms.Length == 4 && JoinsBackward(s[next]);
			if (joinPrev && joinNext)
				result.Append(forms[3]);
			else if (joinPrev)
				result.Append(forms[1]);
			else if (joinNext)
				result.Append(forms[2]);
			else
				result.Append(forms[0]);
		}
		return result.ToString();
	}

	private static bool IsArabicDigit(char c)
	{
		return (c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9');
	}

	// Hebrew and Arabic letters, marks and presentation forms (the Arabic digits excepted).
	private static bool IsRTLChar(char c)
	{
		return ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF')) && !IsArabicDigit(c);
	}

	// Latin (and other left-to-right) letters and all digits keep their reading order.
	private static bool IsLTRChar(char c)
	{
		return IsArabicDigit(c) || (char.IsLetterOrDigit(c) && !IsRTLChar(c));
	}

	private static Regex tagRegex = new Regex(@"^</?([a-zA-Z]+)(=[^<>]*)?>");

	/// <summary>
	/// One line from logical to visual (left-to-right display) order in a right-to-left paragraph:
	/// the order of the pieces is reversed, right-to-left letters and neutral characters one by one
	/// (brackets mirrored), while runs of left-to-right words and numbers stay as written.
	/// Rich-text tags are kept whole and each opening tag trades places with its closing tag.
	/// </summary>
	private static string ToVisualOrder(string line)
	{
		List<string> pieces = new List<string>();
		List<bool> isTag = new List<bool>();
		int i = 0;
		while (i < line.Length)
		{
			char c = line[i];
			if (c == '<')
			{
				Match m = tagRegex.Match(line.Substring(i));
				if (m.Success)
				{
					pieces.Add(m.Value);
					isTag.Add(true);
					i += m.Length;
					continue;
				}
			}
			if (IsLTRChar(c))
			{
				// A left-to-right run goes on over neutral characters only when more
				// left-to-right text follows them.
				int end = i + 1;
				int scan = end;
				while (scan < line.Length && line[scan] != '<' && !IsRTLChar(line[scan]))
				{
					scan++;
					if (IsLTRChar(line[scan - 1]))
						end = scan;
				}
				pieces.Add(line.Substring(i, end - i));
				isTag.Add(false);
				i = end;
				continue;
			}
			pieces.Add(MirrorBracket(c).ToString());
			isTag.Add(false);
			i++;
		}
		// Pair opening and closing tags and swap their texts, so that after the reversal each
		// opening tag still comes first.
		Stack<int> open = new Stack<int>();
		for (int p = 0; p < pieces.Count; p++)
		{
			if (!isTag[p])
				continue;
			string name = tagRegex.Match(pieces[p]).Groups[1].Value;
			if (!pieces[p].StartsWith("</"))
				open.Push(p);
			else if (open.Count > 0 && tagRegex.Match(pieces[open.Peek()]).Groups[1].Value == name)
			{
				int o = open.Pop();
				string swap = pieces[o];
				pieces[o] = pieces[p];
				pieces[p] = swap;
			}
		}
		pieces.Reverse();
		return string.Concat(pieces.ToArray());
	}

	private static char MirrorBracket(char c)
	{
		switch (c)
		{
			case '(': return ')';
			case ')': return '(';
			case '[': return ']';
			case ']': return '[';
			case '{': return '}';
			case '}': return '{';
			case '<': return '>';
			case '>': return '<';
			default: return c;
		}
	}

	private static float TextWidth(string text, GUIStyle style)
	{
		return style.CalcSize(new GUIContent(text)).x;
	}

	/// <summary>
	/// Breaks one paragraph between words into lines no wider than maxWidth.
	/// </summary>
	private static List<string> BreakLine(string paragraph, float maxWidth, GUIStyle style)
	{
		List<string> lines = new List<string>();
		string[] words = paragraph.Split(' ');
		string line = null;
		for (int i = 0; i < words.Length; i++)
		{
			if (line == null)
			{
				line = words[i];
				continue;
			}
			string longer = line + " " + words[i];
			if (TextWidth(longer, style) > maxWidth)
			{
				lines.Add(line);
				line = words[i];
			}
			else
				line = longer;
		}
		lines.Add(line ?? string.Empty);
		return lines;
	}

	// ================================================
	// TEXT
	// ================================================
	/// <summary>
	/// Breaks left-to-right text into lines ("\n") between words so that no line is wider than
	/// <paramref name="maxWidth"/> as <paramref name="style"/> measures it; existing line breaks
	/// stay. A word wider than the width keeps a line of its own.
	/// </summary>
	public static string WordWrap(string text, float maxWidth, GUIStyle style)
	{
		if (string.IsNullOrEmpty(text) || style == null || maxWidth <= 0f)
			return text;
		string[] paragraphs = text.Replace("\r\n", "\n").Split('\n');
		List<string> lines = new List<string>();
		for (int i = 0; i < paragraphs.Length; i++)
			lines.AddRange(BreakLine(paragraphs[i], maxWidth, style));
		return string.Join("\n", lines.ToArray());
	}

	/// <summary>
	/// The same for a hint in the primary or the secondary language: both break the same way.
	/// </summary>
	public static string WordWrap(string text, float maxWidth, GUIStyle style, bool isSecondaryLanguage)
	{
		return WordWrap(text, maxWidth, style);
	}

	/// <summary>
	/// Makes text safe inside a hand-built JSON string: each quote mark becomes an escaped one.
	/// </summary>
	public static string ReplaceQuoteMarks(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		return text.Replace("\"", "\\\"");
	}

	/// <summary>
	/// Each bracket becomes its mirror image: ( and ), [ and ], { and }, &lt; and &gt; change places.
	/// </summary>
	public static string SwapBrackets(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		char[] chars = text.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
			chars[i] = MirrorBracket(chars[i]);
		return new string(chars);
	}

	private static Regex anyTagRegex = new Regex("<[^<>]*>");

	/// <summary>
	/// The text without its rich-text or HTML tags.
	/// </summary>
	public static string RemoveTags(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		return anyTagRegex.Replace(text, string.Empty);
	}

	private static Regex bbCodeRegex = new Regex(@"\[(/?)(b|i|u|s|color|size|sub|sup)(=[^\[\]]*)?\]", RegexOptions.IgnoreCase);

	/// <summary>
	/// BBCode formatting to the engine's rich-text tags: [b]x[/b] to &lt;b&gt;x&lt;/b&gt;,
	/// [color=#f00] to &lt;color=#f00&gt; and so on for i, u, s, size, sub and sup.
	/// </summary>
	public static string BBCodesToHTML(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		return bbCodeRegex.Replace(text, delegate(Match m) { return "<" + m.Groups[1].Value + m.Groups[2].Value.ToLowerInvariant() + m.Groups[3].Value + ">"; });
	}

	/// <summary>
	/// HTML character references (&amp;amp;, &amp;lt;, &amp;nbsp;, &amp;#233;, &amp;#xE9;...) to the
	/// characters they stand for.
	/// </summary>
	public static string HTMLEntitiesToChar(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		return System.Net.WebUtility.HtmlDecode(text);
	}

	/// <summary>
	/// A plain one-line label from marked-up text: BBCode and tags removed, character references
	/// decoded, line breaks and runs of spaces turned into one space.
	/// </summary>
	public static string SimpleText(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		string result = HTMLEntitiesToChar(RemoveTags(BBCodesToHTML(text)));
		return Regex.Replace(result, @"\s+", " ").Trim();
	}

	/// <summary>
	/// Balances the rich-text tags of one line cut out of a longer text: a closing tag with no
	/// opening gets its opening tag put at the start, and tags left open are closed at the end.
	/// </summary>
	public static string RecoupMissingTags(string line)
	{
		if (string.IsNullOrEmpty(line))
			return line;
		List<string> open = new List<string>();
		string prefix = string.Empty;
		MatchCollection tags = Regex.Matches(line, "<(/?)([a-zA-Z]+)(=[^<>]*)?>");
		foreach (Match m in tags)
		{
			string name = m.Groups[2].Value;
			if (m.Groups[1].Value == string.Empty)
				open.Add(name);
			else
			{
				int index = open.LastIndexOf(name);
				if (index > -1)
					open.RemoveAt(index);
				else
					prefix = "<" + name + ">" + prefix;
			}
		}
		string suffix = string.Empty;
		for (int i = open.Count - 1; i >= 0; i--)
			suffix += "</" + open[i] + ">";
		return prefix + line + suffix;
	}

	private static string[,] serbianLetters = new string[,]
	{
		{ "А", "A" }, { "Б", "B" }, { "В", "V" }, { "Г", "G" }, { "Д", "D" }, { "Ђ", "Đ" }, { "Е", "E" },
		{ "Ж", "Ž" }, { "З", "Z" }, { "И", "I" }, { "Ј", "J" }, { "К", "K" }, { "Л", "L" }, { "Љ", "Lj" },
		{ "М", "M" }, { "Н", "N" }, { "Њ", "Nj" }, { "О", "O" }, { "П", "P" }, { "Р", "R" }, { "С", "S" },
		{ "Т", "T" }, { "Ћ", "Ć" }, { "У", "U" }, { "Ф", "F" }, { "Х", "H" }, { "Ц", "C" }, { "Ч", "Č" },
		{ "Џ", "Dž" }, { "Ш", "Š" },
		{ "а", "a" }, { "б", "b" }, { "в", "v" }, { "г", "g" }, { "д", "d" }, { "ђ", "đ" }, { "е", "e" },
		{ "ж", "ž" }, { "з", "z" }, { "и", "i" }, { "ј", "j" }, { "к", "k" }, { "л", "l" }, { "љ", "lj" },
		{ "м", "m" }, { "н", "n" }, { "њ", "nj" }, { "о", "o" }, { "п", "p" }, { "р", "r" }, { "с", "s" },
		{ "т", "t" }, { "ћ", "ć" }, { "у", "u" }, { "ф", "f" }, { "х", "h" }, { "ц", "c" }, { "ч", "č" },
		{ "џ", "dž" }, { "ш", "š" },
	};

	private static Dictionary<char, string> serbianMap;

	/// <summary>
	/// Serbian Cyrillic to the Latin alphabet, letter by letter (Љ to Lj, Њ to Nj, Џ to Dž; all in
	/// capitals when the next letter is a capital too). Other characters stay.
	/// </summary>
	public static string SerbianCyrillicToLatin(string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		if (serbianMap == null)
		{
			Dictionary<char, string> map = new Dictionary<char, string>();
			for (int i = 0; i < serbianLetters.GetLength(0); i++)
				map[serbianLetters[i, 0][0]] = serbianLetters[i, 1];
			serbianMap = map;
		}
		StringBuilder result = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			string latin;
			if (!serbianMap.TryGetValue(text[i], out latin))
			{
				result.Append(text[i]);
				continue;
			}
			if (latin.Length > 1 && i + 1 < text.Length && char.IsUpper(text[i + 1]))
				latin = latin.ToUpperInvariant();
			result.Append(latin);
		}
		return result.ToString();
	}

	// ================================================
	// URL
	// ================================================
	/// <summary>
	/// Makes an address plain ASCII: spaces and non-ASCII characters are percent-encoded as UTF-8
	/// ("é" to "%C3%A9"); everything else, "%" included, stays.
	/// </summary>
	public static string SpecialCharactersToASCII(string url)
	{
		if (string.IsNullOrEmpty(url))
			return url;
		StringBuilder result = new StringBuilder(url.Length);
		for (int i = 0; i < url.Length; i++)
		{
			char c = url[i];
			if (c > ' ' && c < 127)
			{
				result.Append(c);
				continue;
			}
			int count = (char.IsHighSurrogate(c) && i + 1 < url.Length) ? 2 : 1;
			byte[] bytes = Encoding.UTF8.GetBytes(url.Substring(i, count));
			for (int b = 0; b < bytes.Length; b++)
				result.Append('%').Append(bytes[b].ToString("X2"));
			i += count - 1;
		}
		return result.ToString();
	}

	private static Regex protocolRegex = new Regex("^[a-zA-Z][a-zA-Z0-9+.-]*://");

	/// <summary>
	/// Collapses repeated slashes into one, except the ones after the protocol ("http://",
	/// "file:///").
	/// </summary>
	public static string RemoveDoubleSlashes(string url)
	{
		if (string.IsNullOrEmpty(url))
			return url;
		Match protocol = protocolRegex.Match(url);
		int start = protocol.Success ? protocol.Length : 0;
		while (protocol.Success && start < url.Length && url[start] == '/')
			start++;
		return url.Substring(0, start) + Regex.Replace(url.Substring(start), "/{2,}", "/");
	}

	/// <summary>
	/// Resolves the parent references of a path or address: "a/b/../c" gives "a/c". A ".." that has
	/// nothing to go up from is kept in a relative path and dropped at the root (the host of an
	/// address, or a leading "/"); the protocol and the query are left alone.
	/// </summary>
	public static string ApplyParentsInUrl(string url)
	{
		if (string.IsNullOrEmpty(url))
			return url;
		Match protocol = protocolRegex.Match(url);
		string head = protocol.Success ? protocol.Value : string.Empty;
		string path = url.Substring(head.Length);
		string query = string.Empty;
		int queryIndex = path.IndexOfAny(new char[] { '?', '#' });
		if (queryIndex > -1)
		{
			query = path.Substring(queryIndex);
			path = path.Substring(0, queryIndex);
		}
		string[] segments = path.Split('/');
		// The host of an address, or the empty segment before a leading "/", is the root.
		bool rooted = head.Length > 0 || path.StartsWith("/");
		List<string> result = new List<string>();
		for (int i = 0; i < segments.Length; i++)
		{
			if (segments[i] != ".." || (rooted && i == 0))
			{
				result.Add(segments[i]);
				continue;
			}
			int last = result.Count - 1;
			if (last >= (rooted ? 1 : 0) && result[last] != "..")
				result.RemoveAt(last);
			else if (!rooted)
				result.Add("..");
		}
		return head + string.Join("/", result.ToArray()) + query;
	}

	// ================================================
	// DATA
	// ================================================
	/// <summary>
	/// Base64 of the text's UTF-8 bytes. Null gives an empty string.
	/// </summary>
	public static string EncodeBase64(string text)
	{
		if (text == null)
			return string.Empty;
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	/// <summary>
	/// The UTF-8 text that Base64 data holds; empty for an empty or malformed input.
	/// </summary>
	public static string DecodeBase64(string data)
	{
		if (string.IsNullOrEmpty(data))
			return string.Empty;
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(data));
		}
		catch (FormatException)
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// A colour from "RRGGBB" or "RRGGBBAA" hexadecimal, with or without "#"; white when the text is
	/// not such a colour.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		if (hex == null)
			return Color.white;
		hex = hex.Trim().TrimStart('#');
		uint value;
		if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
			return Color.white;
		if (hex.Length == 6)
			value = (value << 8) | 0xFF;
		return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
	}

	/// <summary>
	/// "#RRGGBB" for an opaque colour, "#RRGGBBAA" otherwise; HexToColor reads both back.
	/// </summary>
	public static string ColorToHex(Color color)
	{
		string result = "#" + ToHexByte(color.r) + ToHexByte(color.g) + ToHexByte(color.b);
		if (ToHexByte(color.a) != "FF")
			result += ToHexByte(color.a);
		return result;
	}

	private static string ToHexByte(float channel)
	{
		return ((int)Math.Round(Math.Max(0f, Math.Min(1f, channel)) * 255f)).ToString("X2");
	}

	/// <summary>
	/// True for "true" or "1" (any case, spaces ignored), false for anything else.
	/// </summary>
	public static bool StringToBoolean(string text)
	{
		if (text == null)
			return false;
		text = text.Trim();
		return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// The integer the text holds, 0 when it holds none.
	/// </summary>
	public static int StringToInt(string text)
	{
		int result;
		if (text == null || !int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			return 0;
		return result;
	}
}
