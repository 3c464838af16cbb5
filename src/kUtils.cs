/*
 * Static helpers on a component derived from kAsset cover scene-object lookup, string and path or
 * URL handling, GUI text ellipsizing, sorting, array rebuilding and category lookup. A few
 * instance overrides handle protocol swapping, mail links and decimal separators. Most methods are
 * stateless. The shared inputs are the kConstants values and the current language, read from
 * k.data by the ellipsizing code and from kGlobals by the decimal-point code. Wildcard component
 * search runs through the private GetStringFindMode and IsStringMatching. The filename and
 * ellipsizing helpers build on ReverseString and the array-removal methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

using BralaVel;

using Hashtable = System.Collections.Hashtable;
using Debug = BralaVel.Debug;

/// <summary>
/// Static utilities sit on a component so it can be added from the component menu; the instance
/// overrides further down implement members of kAsset.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/Utils")]
public class kUtils : kAsset
{
	// ================================================
	// GENERAL
	// ================================================
	public static string GetObjectPath(GameObject _object)
	{
		// Builds the path from the leaf upward, putting each ancestor's name in front, so Hand
		// under Arm under Root gives "/Root/Arm/Hand". A null or destroyed object gives an empty
		// string.
		string path = String.Empty;
		if(_object)
		{
			path = "/" + _object.name;
			while (_object.transform.parent != null)
			{
				_object = _object.transform.parent.gameObject;
				path = "/" + _object.name + path;
			}
		}
		return path;
	}
	public static Vector3 GetObjectParentsScale(GameObject _object)
	{
		// Multiplies the local scale component by component with each ancestor's local scale, so
		// (2,2,2) under a parent of (1,3,1) gives (2,6,2). Rotation is not taken into account.
		Vector3 scale = _object.transform.localScale;
		GameObject p = _object;
		while(p.transform.parent != null)
		{
			p = p.transform.parent.gameObject;
			scale.Scale(p.transform.localScale);
		}
		return scale;
	}
	public static Vector3 GetObjectParentsScale(Transform _transform)
	{
		// Same product, walked directly through Transform parents.
		Vector3 scale = _transform.localScale;
		Transform p = _transform;
		while(p.parent != null)
		{
			p = p.parent;
			scale.Scale(p.localScale);
		}
		return scale;
	}
	public static Component[] GetObjectComponents(string objectName, Type type)
	{
		// The name picks the mode. A leading or trailing asterisk searches every object of the
		// type returned by FindObjectsOfType by name pattern. A leading all-child marker returns
		// components on the found object and its children. Any other name returns the components
		// of the one object GameObject.Find returns. A name that matches nothing gives an empty
		// array, not null.
		Component[] components = new Component[0];
		GameObject g = null;
	
		// Search all objects with match
		// -----------------------------
		if(GetStringFindMode(objectName) != StringFindMode.None)
		{
			UnityScript.Lang.Array _g = new UnityScript.Lang.Array();
			foreach(Component c1 in GameObject.FindObjectsOfType(type))
			{
				if(IsStringMatching(c1.name, objectName, false))
					_g.Push(c1);				
			}
			components = (Component[]) _g.ToBuiltin(typeof(Component));
		}
		else if(IsNameAppliedToAllChild(objectName))
		{
			// Every occurrence of the marker is removed, not only the leading one, before the
			// lookup.
			objectName = objectName.Replace(kConstants.CHARACTER_ALLCHILD, String.Empty);
			g = GameObject.Find(objectName);
			if(g)
				components = g.GetComponentsInChildren(type);
		}
		else
		{
			g = GameObject.Find(objectName);
			if(g)
				components = g.GetComponents(type);
		}
		return components;
	}	
	public static Component GetObjectComponent(string objectName, Type type)
	{
		Component c = null;
	
		// Strips the all-child marker so names written for GetObjectComponents still resolve, but
		// only the found object itself is searched.
		objectName = objectName.Replace(kConstants.CHARACTER_ALLCHILD, String.Empty);
		GameObject g = GameObject.Find(objectName);
		if(g)
			c = g.GetComponent(type);
	
		return c;
	}
	// https://docs.unity3d.com/ScriptReference/LayerMask.html
	public static bool IsLayerInLayerMask(int layer, int layerMask)
	{
		// Shifts the mask right by the layer index and tests the lowest bit: layer 3 in mask 8
		// gives (8 >> 3) & 1 = 1, so true.
		return ((layerMask >> layer) & 1) == 1;
	}
	public static int GetStringLength(string s)
	{
		// Length after trimming surrounding white space, so "  ab " gives 2.
		return s.Trim().Length;
	}
	public static bool StringEmpty(string s)
	{
		// Null, empty and white-space-only strings all count as empty.
		bool empty = true;
		// Includes all white space chars (tab, space, NBSP)
		if(!string.IsNullOrEmpty(s))
	        empty = s.Trim().Length == 0;
		return empty;
	}
	public static bool StringsEqual(string s1, string s2, bool caseSensitive)
	{
		// Surrounding white space is always ignored, and case as well when caseSensitive is false,
		// so " Abc" equals "abc ".
		if(!caseSensitive)
		{
			s1 = s1.ToLower();
			s2 = s2.ToLower();
		}
		return s1.Trim() == s2.Trim();
	}
	public static bool StringsEqual(string s1, string s2)
	{
		// Defaults to a comparison that ignores case.
		return StringsEqual(s1, s2, false);
	}
	// http://wiki.unity3d.com/index.php?title=RemoveLastClone
	public static bool StringContains(string s, string subStr, bool caseSensitive)
	{
		// An empty subStr is found at index 0, so it returns true.
		if(!caseSensitive)
		{
			s = s.ToLower();
			subStr = subStr.ToLower();
		}
		return (s.IndexOf(subStr)) > -1;
	}
	public static string TrimEnd(string source, string value)
	{
		// Removes one trailing occurrence. LastIndexOf lands on that trailing copy, so "a.txt.txt"
		// with ".txt" gives "a.txt".
		string res = source;
		if(source.EndsWith(value))
			res = source.Remove(source.LastIndexOf(value));
		return res;
	}
	public static int GetLineCount(string s)
	{
		// Counts the pieces split on '\n', so "a\nb\n" gives 3 because the trailing newline adds
		// an empty piece. Blank text or text without a newline reports 1.
		int lineCount = 1;
		if(!StringEmpty(s) && (s.IndexOf("\n") > -1))
		{
			lineCount = s.Split("\n"[0]).Length;
		}
		return lineCount;
	}
	public static string GetLongestLine(string s)
	{
		// Without a newline the input comes back unchanged. Otherwise the first of the longest
		// pieces wins, since only a strictly longer piece replaces it.
		string longestLine = s;
		if(!StringEmpty(s) && (s.IndexOf("\n") > -1))
		{
			string[] lines = s.Split("\n"[0]);
			longestLine = String.Empty;
			for(int i = 0; i < lines.Length; i ++)
			{
				if(lines[i].Length > longestLine.Length)
					longestLine = lines[i];
			}
		}
		return longestLine;
	}
	public static int GetLongestLineLength(string s)
	{
		return GetLongestLine(s).Length;
	}

	// http://forum.unity3d.com/threads/detecting-when-textmesh-text-will-extend-beyond-the-viewed-area-and-stop-adding-new-lines-or-characters.299115/#post-1973950
	public static string RemoveNewlines(string s)
	{
		// Each '\n' becomes one space; a '\r' before it stays.
		return s.Replace("\n"," ");
	}
	/*
	 * http://stackoverflow.com/questions/4560421/how-to-reverse-a-string-in-c-sharp
	 */
	public static string ReverseString(string s)
	{
		// Reverses by UTF-16 code unit, appending characters from the last one back to the first.
		string reversed = string.Empty;
		for (int i = s.Length - 1; i >= 0; i--)
		{
			reversed += s[i];
		}
		return reversed;
	}
	public static bool IsStringInArray(string s, string[] a, bool caseSensitive)
	{
		// Matches through StringsEqual, so trimming applies and case is ignored unless
		// caseSensitive is set. Stops at the first match, and an empty array gives false.
		bool found = false;
		for(int i = 0; i < a.Length; i ++)
			if(StringsEqual(s, a[i], caseSensitive))
			{
				found = true;
				break;
			}
		return found;
	}
	public static bool IsIntInArray(int s, int[] a)
	{
		bool found = false;
		for(int i = 0; i < a.Length; i ++)
			if(a[i] == s)
			{
				found = true;
				break;
			}
		return found;
	}
	/*
	Truncates the end of the string and replaces it with "..." if the string being passed in
	has a width of greater than the available width specified.
	*/
	public static string EllipsizeString(string _text, float _maxWidth, GUIStyle style)
	{
		// If the full text is wider than _maxWidth, a prefix grows one character at a time, each
		// followed by the dots constant. Growth stops at the first candidate whose measured width
		// reaches _maxWidth, or when the prefix is one character short of the text. A null style
		// returns the text unchanged.
		string result = _text;
		string s = string.Empty;
		bool rtlLanguage = k.data.IsRightToLeft();
		if(style != null)
		{
			int size = (int)style.CalcSize(new GUIContent(_text)).x;
			if(size > _maxWidth)
			{
				// For right-to-left text the string is reversed before trimming and reversed back
				// afterwards. The kept part is then the end of the original, with the reversed
				// dots constant in front of it.
				if(rtlLanguage)
					_text = ReverseString(_text);

				size = 0;
				// A one-character text that is too wide never enters the loop, so the result is an
				// empty string.
				for (int i=1; ((size < _maxWidth) && (i < _text.Length)); i++)
				{
					s = _text.Substring(0, i) + kConstants.STRING_TRIPLE_DOTS;
					size = (int)style.CalcSize(new GUIContent(s)).x;
				}
				if(rtlLanguage)
					s = ReverseString(s);
				result = s;
			}
		}
		return result;
	}
	/*
	Truncates the end of the string and replaces it with "..." if the string being passed in
	has a height of greater than the available height specified.
	It does it in a intelligent way to size the given string to the given size (height)
	*/
	public static string EllipsizeString(string _text, int _maxWidth, int _maxHeight, GUIStyle style)
	{
		string result = _text;
		if(style != null)
		{
			bool rtlLanguage = k.data.IsRightToLeft();
			
			// Padding each newline with spaces makes the break its own token so the removal pass
			// can find it. The second Replace merges the double spaces this adds.
			if(rtlLanguage)
				_text = _text.Replace("\n", " \n ").Replace("  " , " ");

			string[] lines = _text.Split(" "[0]);
			// For Japanese and Chinese the word split is replaced. A separator follows every
			// character, giving one token per character plus a trailing empty token. For "ABC"
			// that is A, B, C and "", so the first pass only drops the empty token.
			if((k.data.languageId == kConstants.LANGUAGE_JA) || (k.data.languageId == kConstants.LANGUAGE_ZH))
			{
				string zerospacetext = String.Empty;
				for (int i = 0; i < _text.Length; i ++)
					zerospacetext = zerospacetext + _text[i] + kConstants.CONVERTER_CHAR_ZWSP;
				lines = zerospacetext.Split(kConstants.CONVERTER_CHAR_ZWSP[0]);
			}
			
			int height = (int)style.CalcHeight(new GUIContent(_text), _maxWidth);
			// Drops one token per pass until the text fits the height or only the dots or nothing remain.
			while(height > _maxHeight && !StringsEqual(_text, "...") && !StringEmpty(_text))
			{
				// By default the last token is dropped. For right-to-left text, j points just
				// after the last token containing a newline, or to that token if it is last. This
				// removes the first word of the last line instead of the final word.
				int j = lines.Length-1;
				if(rtlLanguage)
				{
					for (int i = 0; i < lines.Length; i ++)
						if(lines[i].IndexOf("\n") > -1)
							if(i < lines.Length-1)
								j = i+1;
							else
								j = i;
				}
				// Remove the last line from array
				lines = RemoveItemFromArrayAtIndex(lines, j);
				
				// Tokens are rejoined with a space after each one, or with nothing for Japanese
				// and Chinese. The trailing space is removed by the Trim in the branch below.
				_text = String.Empty;
				for (int i = 0; i < lines.Length; i ++)
					_text = _text + lines[i]
						+ ((!((k.data.languageId == kConstants.LANGUAGE_JA) || (k.data.languageId == kConstants.LANGUAGE_ZH))) ? " " :
						String.Empty);
				
				// Clean new lines
				if(rtlLanguage)
				{
					// Rebuilds line by line: blank lines before the last are dropped, others keep
					// their newline, and the dots go at the start of the last line.
					string[] newLines = _text.Split("\n"[0]);
					_text = String.Empty;
					for (int i = 0; i < newLines.Length; i ++)
						if(i < newLines.Length-1)
						{
							if(StringEmpty(newLines[i]))
								_text += String.Empty;
							else if(!StringEmpty(newLines[i]))
								_text += newLines[i] + "\n";
						}
						else
							_text += "..." + newLines[i].Replace("\n", String.Empty);
				}
				else
					if(!StringEmpty(_text))
						_text = _text.Trim()+"...";
				
				height = (int)style.CalcHeight(new GUIContent(_text), _maxWidth);
			}
			// Only trailing newline characters are removed from the final text.
			result = _text.TrimEnd(Environment.NewLine.ToCharArray());
		}
		return result;
	}
	/*
	 * http://stackoverflow.com/questions/2580527/how-can-i-remove-embedded-spaces-and-trailing-whitespace-from-a-url-in-java
	 */
	public static string ClearUrlParameterListFromEnd(string path)
	{
		// Cuts at whichever of the last '?' and last '#' comes first, so "a/b?x=1#top" becomes
		// "a/b". With only one of them, it cuts there; with neither, the path is unchanged.
		int lastPara = path.LastIndexOf("?"[0]);
		int lastAnchor = path.LastIndexOf("#"[0]);
		if(lastPara > -1)
			if(lastAnchor > -1)
			{
				if(lastPara < lastAnchor)
					path = path.Substring(0, lastPara);
				else
					path = path.Substring(0, lastAnchor);
			}
			else
				path = path.Substring(0, lastPara);
		else
			if(lastAnchor > -1)
				path = path.Substring(0, lastAnchor);
		return path;
	}
	public static string ExtractDirectory(string path)
	{
		// Drops everything from the last '/' on. The string is reversed so that IndexOf finds that
		// slash, so "a/b/c.png" gives "a/b". A path without '/' gives an empty string.
		string directory = path;
		int i = directory.IndexOf("/");
		if(i > -1)
		{
			directory = ReverseString(directory);
			i = directory.IndexOf("/");
			directory = directory.Substring(i+1, directory.Length-i-1);
			directory = ReverseString(directory);
		}
		else
			directory = String.Empty;
		return directory;
	}
	// https://stackoverflow.com/questions/10406094/i-want-to-extract-specific-8-characters-after-a-question-mark-in-url-in-c-shar
	public static string ExtractFileName(string path)
	{
		// After query and fragment are removed, keeps what follows the last '/', so
		// "x/y/pic.png?v=2" gives "pic.png". A path ending in '/' gives an empty string.
		string name = ClearUrlParameterListFromEnd(path);
		int i = name.IndexOf("/");
		if(i > -1)
		{
			name = ReverseString(name);
			i = name.IndexOf("/");
			name = name.Substring(0, i);
			name = ReverseString(name);
		}
		return name;
	}
	// https://stackoverflow.com/questions/6540702/substring-extraction-in-c-sharp
	public static string ExtractName(string path)
	{
		// Drops the last extension of the file name, so "dir/a.b.png" gives "a.b". The dot test
		// looks at the whole path, so a path with no dot at all comes back whole, directory
		// included.
		string name = path;
		int i = name.IndexOf(".");
		if(i > -1)
		{
			name = ReverseString(ExtractFileName(name));
			i = name.IndexOf(".");
			name = name.Substring(name.IndexOf(".")+1, name.Length-name.IndexOf(".")-1);
			name = ReverseString(name);
		}
		return name;
	}
	public static string ExtractExtension(string path)
	{
		// Returns the text after the last dot of the file name, without the dot, so "x/pic.tar.gz"
		// gives "gz". Null, empty, or a file name without a dot gives an empty string.
		string extension = String.Empty;
		if(!String.IsNullOrEmpty(path))
		{
			extension = path;
			int i = extension.IndexOf(".");
			if(i > -1)
			{
				extension = ReverseString(ExtractFileName(extension));
				i = extension.IndexOf(".");
				if(i > -1)
				{
					extension = extension.Substring(0, i);
					extension = ReverseString(extension);
				}
				else
					extension = String.Empty;
			}
		}
		return extension;
	}
	public static bool HasExtension(string path)
	{
		// Source
		// https://stackoverflow.com/questions/30031135/check-if-url-has-an-extension
		bool result = false;
		// Looks for a dot only in the file name after query and fragment removal, so "a.b/page" is
		// false and "x/page.html?a.b" is true.
		string fileName = ExtractFileName(path);
		result = fileName.IndexOf(".") > -1;
		return result;
	}
	public static bool HasProtocol(string path)
	{
		// An occurrence of any of the three protocol constants anywhere in the trimmed text
		// counts, not only at the start.
		bool result = path.Trim().IndexOf(kConstants.PROTOCOL_HTTP) > -1;
		if(!result)
			result = path.Trim().IndexOf(kConstants.PROTOCOL_HTTPS) > -1;
		if(!result)
			result = path.Trim().IndexOf(kConstants.PROTOCOL_FILE) > -1;
		return result;
	}
	public static string RemoveProtocol(string path)
	{
		// Only a leading "http://" or "https://" is removed; the rest of the address stays as it is.
		string s = path.Trim();
		if(s.StartsWith(kConstants.PROTOCOL_HTTPS))
			s = s.Substring(kConstants.PROTOCOL_HTTPS.Length);
		else if(s.StartsWith(kConstants.PROTOCOL_HTTP))
			s = s.Substring(kConstants.PROTOCOL_HTTP.Length);
		return s;
	}
	public static string AddHttpProtocol(string path)
	{
		// Trims the path, and adds PROTOCOL_HTTP in front only when no protocol constant appears
		// anywhere in it.
		string s = path.Trim();
		if(!HasProtocol(s))
			s = kConstants.PROTOCOL_HTTP + s;
		return s;
	}

	public static string ForceSecureProtocol(string path)
	{
		string result = path;
		
		// The host is the first '/'-separated piece after "///" is collapsed and every protocol
		// constant is stripped. Only if it contains one of the two listed fragments, and the path
		// is not the excluded address, is every PROTOCOL_HTTP occurrence replaced with
		// PROTOCOL_HTTPS.
		string cleanPath = result.Replace("///", "//").Replace(kConstants.PROTOCOL_HTTP, String.Empty).Replace(kConstants.PROTOCOL_HTTPS, String.Empty).Replace(kConstants.PROTOCOL_FILE, String.Empty);
			
		string[] domains = cleanPath.Split("/"[0]);
		if(domains[0].IndexOf("elnono") > -1 || domains[0].IndexOf("galvodex") > -1)
			if(path != "http://text2speech.quanovex.example/")
				result = result.Replace(kConstants.PROTOCOL_HTTP, kConstants.PROTOCOL_HTTPS);

		return result;
	}
	public static string ForceNonSecureProtocol(string path)
	{
		string result = path;
		
		// Same host test and exclusion as ForceSecureProtocol, but replacing PROTOCOL_HTTPS with
		// PROTOCOL_HTTP.
		string cleanPath = result.Replace("///", "//").Replace(kConstants.PROTOCOL_HTTP, String.Empty).Replace(kConstants.PROTOCOL_HTTPS, String.Empty).Replace(kConstants.PROTOCOL_FILE, String.Empty);
		
		string[] domains = cleanPath.Split("/"[0]);
		if(domains[0].IndexOf("elnono") > -1 || domains[0].IndexOf("galvodex") > -1)
			if(result != "http://text2speech.quanovex.example/")
				result = result.Replace(kConstants.PROTOCOL_HTTPS, kConstants.PROTOCOL_HTTP);
		return result;
	}
	public static float GetMinimumValue(float[] values)
	{
		// An empty array gives 0.
		float min = 0;
		if(values.Length > 0)
		{
			min = values[0];
			for(int i = 0; i < values.Length; i ++)
				if(values[i] < min)
					min = values[i];
		}
		return min;
	}
	public static float GetMaximumValue(float[] values)
	{
		// An empty array gives 0.
		float max = 0;
		if(values.Length > 0)
		{
			max = values[0];
			for(int i = 0; i < values.Length; i ++)
				if(values[i] > max)
					max = values[i];
		}
		return max;
	}
	public static float NormalizeMinMax(float value, float min, float max)
	{
		// Maps value into 0..1 within the range and clamps, so 15 in 10..20 gives 0.5 and 25 gives
		// 1.
		return Mathf.Clamp((value - min) / (max - min), 0, 1);
	}
	public static float IncreaseByPercent(float value, float percent)
	{	
		// Adds percent percent of value, so 200 with 15 gives 230; a negative percent lowers it.
		return value + ( (value / 100.0f) * percent);
	}
	// ================================================
	// SORTING
	// ================================================
	public static void SelectionSort(object[] o, ICallable compareFunction)
	{
		// Sorts in place in ascending order. Each pass finds the smallest remaining item and swaps
		// it to i; an item replaces the current smallest when compareFunction(item, smallest) is
		// below 0. The comparer's result is unboxed as Int32, so it must return an int.
		for(int i = 0; i < o.Length - 1; i++)
		{
			int smallestIndex = i;
			for(int j = (i + 1); j < o.Length; j++)
			{
			    int result = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(compareFunction.Call(new object[]{o[j], o[smallestIndex]}));
				if (result < 0)
					smallestIndex = j;
			}
			if (smallestIndex != i)
			{
				object copy = o[i];
				o[i] = o[smallestIndex];
				o[smallestIndex] = copy;
			}
		}
	}
	/// <summary>
	/// The same sort for a comparer given as a delegate (a Func, a Comparison or an anonymous
	/// method), which C# cannot pass as an ICallable.
	/// </summary>
	public static void SelectionSort(object[] o, Delegate compareFunction)
	{
		SelectionSort(o, new DelegateCallable(compareFunction));
	}
	/// <summary>
	/// Adapts a delegate to Boo's ICallable by passing the argument array to DynamicInvoke, so the
	/// delegate's parameters must accept the elements in order.
	/// </summary>
	private class DelegateCallable : ICallable
	{
		private Delegate function;
		public DelegateCallable(Delegate _function)
		{
			function = _function;
		}
		public object Call(object[] args)
		{
			return function.DynamicInvoke(args);
		}
	}
	/// <summary>
	/// Sorts the given array in place in ascending order and returns that same array instance.
	/// </summary>
	public static int[] BubbleSort(int[] o)
	{
        int i = 0;
        int j = 0;
        int n = o.Length;
     
        for (i = 0; (i < (n - 1)); i++)
        {
            for (j = 0; (j < (n - i - 1)); j++)
            {
                if (o[j] > o[j + 1])
                {
                    int copy = o[j];
                    o[j] = o[j + 1];
                    o[j + 1] = copy;
                }
            }
        }
		return o;
	}
	/// <summary>
	/// Orders strings by their integer value through UnityBuiltins.parseInt. If a comparison
	/// throws, that pair stays as it is, a message is logged, and sorting goes on.
	/// </summary>
	public static string[] BubbleSort(string[] o)
	{
        int i = 0;
        int j = 0;
        int n = o.Length;
     
        for (i = 0; (i < (n - 1)); i++)
        {
            for (j = 0; (j < (n - i - 1)); j++)
            {
              try {
                if (UnityBuiltins.parseInt(o[j]) > UnityBuiltins.parseInt(o[j + 1]))
                {
                    string copy = o[j];
                    o[j] = o[j + 1];
                    o[j + 1] = copy;
                }
              }
              catch (Exception) {
                Debug.Log("<color=#AA0000>Baj van!</color>");
              }
            }
        }
		return o;
	}
	
	public static string[] QuickSortString(string[] s)
	{
		// Sorts in place with string.Compare. An empty array is stopped by QuickSort's length
		// check.
		QuickSort(s, 0, s.Length - 1, new StringCompareCallable());
		return s;
	}
	public static int StringCompare(string s1, string s2)
	{
		return string.Compare(s1, s2);
	}
	private class StringCompareCallable : ICallable
	{
		public object Call(object[] args)
		{
			return StringCompare((string)args[0], (string)args[1]);
		}
	}
	// http://www.joe-stevens.com/2010/05/24/implementing-a-quick-sort-in-c/
	public static void QuickSort(object[] o, int leftIndex, int rightIndex, ICallable compareFunction)
	{
		if(o.Length > 0)
		{
			var i = leftIndex;
	        var j = rightIndex;
	        // The middle element's value is the pivot. i and j move toward it and out-of-place
	        // pairs are swapped; then the ranges left of j and right of i are sorted. For [3,1,2]
	        // on 0..2 the pivot is 1, the first swap gives [1,3,2], and the right part then
	        // becomes [2,3].
	        var pivot = o[(int)Mathf.Floor((leftIndex + rightIndex) * .5f)];
	 
	        while (i <= j)
	        {
	            // The comparer is always called as (item, pivot) and its result must be an int.
	            while(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(compareFunction.Call(new object[]{o[i], pivot})) < 0)
	                i++;
	 
	            while (Boo.Lang.Runtime.RuntimeServices.UnboxInt32(compareFunction.Call(new object[]{o[j], pivot})) > 0)
	                j--;
	  
	            if (i <= j)
	            {
					var temp = o[i];
					o[i] = o[j];
					o[j] = temp;
	                i++;
	                j--;
	            }
	        }
	 
	        if (leftIndex < j)
				QuickSort(o, leftIndex, j, compareFunction);
	        if (i < rightIndex)
				QuickSort(o, i, rightIndex, compareFunction);
		}
	}
	/// <summary>
	/// The same sort for a comparer given as a delegate or a method group.
	/// </summary>
	public static void QuickSort(object[] o, int leftIndex, int rightIndex, Delegate compareFunction)
	{
		QuickSort(o, leftIndex, rightIndex, new DelegateCallable(compareFunction));
	}
	// ================================================
	// For plugins drawing
	// ================================================
	public static Vector3 ReverseY(Vector3 v)
	{
		// Flips between Unity's bottom-left screen origin and a top-left origin, so y 100 on a
		// 1080-pixel screen becomes 980.
		v.y = Screen.height - v.y;
		return v;
	}
	public static Vector2 ReverseY(Vector2 v)
	{
		v.y = Screen.height - v.y;
		return v;
	}
	public static Rect ReverseY(Rect r)
	{
		r.y = Screen.height - r.y;
		return r;
	}
	public static Rect ReverseYAndHeight(Rect r)
	{
		// Also subtracts the height so the whole rectangle flips, so y 100 with height 50 on 1080
		// pixels gives 930.
		r.y = Screen.height - r.y - r.height;
		return r;
	}
	public static float ReverseY(float f)
	{
		return Screen.height - f;
	}
	public static float Difference(float v1, float v2)
	{
		return Mathf.Abs(v1-v2);
	}
	// ================================================
	// 3D
	// ================================================
	public static Vector3 AveragePosition(Component[] a)
	{
		// Sums world positions and divides by the count. An empty array divides zero by zero, so
		// each coordinate comes out NaN.
		Vector3 p = Vector3.zero;
		for(int i = 0; i < a.Length; i ++)
			p += a[i].transform.position;
		return p/a.Length;
	}
	public override string GetAlternativeProtocolURL(string url)
	{
		// A URL starting with PROTOCOL_HTTPS gets PROTOCOL_HTTP, one starting with PROTOCOL_HTTP
		// gets PROTOCOL_HTTPS, and anything else is unchanged. Replace acts on every occurrence,
		// not only the prefix.
		return (url.IndexOf(kConstants.PROTOCOL_HTTPS) != 0) ?
            // Original url is not https so we used an alternative https protocol
			((url.IndexOf(kConstants.PROTOCOL_HTTP) != 0) ? url :
			url.Replace(kConstants.PROTOCOL_HTTP, kConstants.PROTOCOL_HTTPS)) :
            // Original url is https so we used an alternative http protocol
			url.Replace(kConstants.PROTOCOL_HTTPS, kConstants.PROTOCOL_HTTP);
	}
	// ================================================
	// ARRAYS
	// ================================================
	public static object[] RemoveItemFromArrayAtIndex(object[] _array, int _index)
	{
		// Returns a new array without the item at _index, appending each kept item through
		// AddArrays. The input array is left as it is, and an out-of-range index gives a copy of
		// every item.
		object[] newArray = new object[0];
        int i;
		for (i = 0; (i < _array.Length); i++)
		{
			if(i != _index)
				newArray = (object[]) (RuntimeServices.AddArrays(typeof(object), newArray, new object[]{_array[i]}));
		}
		return newArray;
	}
	public static object[] RemoveItemFromArray(object[] _array, object _item)
	{
		object[] newArray = new object[0];
        int i;
		for (i = 0; (i < _array.Length); i++)
		{
			// Uses Boo's EqualityOperator, and every matching item is removed, not only the first.
			if(!RuntimeServices.EqualityOperator(_array[i], _item))
				newArray = (object[]) (RuntimeServices.AddArrays(typeof(object), newArray, new object[]{_array[i]}));
		}
		return newArray;
	}
	public static string[] RemoveItemFromArray(string[] _array, string _item)
	{
		string[] newArray = new string[0];
        int i;
		for (i = 0; (i < _array.Length); i++)
		{
			// Uses StringsEqual, so every item equal after trimming and ignoring case is removed.
			if(!StringsEqual(_array[i], _item))
				newArray = (string[]) (RuntimeServices.AddArrays(typeof(string), newArray, new string[]{_array[i]}));
		}
		return newArray;
	}
	public static int[] RemoveItemFromArray(int[] _array, int _item)
	{
		int[] newArray = new int[0];
        int i;
		for (i = 0; (i < _array.Length); i++)
		{
			if(_array[i] != _item)
				newArray = (int[]) (RuntimeServices.AddArrays(typeof(int), newArray, new int[]{_array[i]}));
		}
		return newArray;
	}
	public static float[] RemoveItemFromArray(float[] _array, float _item)
	{
		float[] newArray = new float[0];
        int i;
		for (i = 0; (i < _array.Length); i++)
		{
			if(_array[i] != _item)
				newArray = (float[]) (RuntimeServices.AddArrays(typeof(float), newArray, new float[]{_array[i]}));
		}
		return newArray;
	}
	public static string[] RemoveItemFromArrayAtIndex(string[] _array, int _index)
	{
		string[] newArray = new string[0];
        int i;
		for (i = 0; (i < _array.Length); i++)
		{
			if(i != _index)
				newArray = (string[]) (RuntimeServices.AddArrays(typeof(string), newArray, new string[]{_array[i]}));
		}
		return newArray;
	}
	public static string[] RemoveItemFromArrayAtIndexes(string[] _array, int[] _indexes)
	{
		string[] newArray = new string[0];
        int i;
        int j;
		for (i = 0; (i < _array.Length); i++)
		{
			bool found = false;
			// Each position is checked against the whole index list, so repeated or out-of-range
			// indexes do no harm.
			for(j = 0; j < _indexes.Length; j ++)
				if(i == _indexes[j])
					found = true;
			if(!found)
				newArray = (string[]) (RuntimeServices.AddArrays(typeof(string), newArray, new string[]{_array[i]}));
		}
		return newArray;
	}
	public static int[] RemoveItemFromArrayAtIndex(int[] _array, int _index)
	{
		int[] newArray = new int[0];
        int i;
		for (i = 0; (i < _array.Length); i++)
		{
			if(i != _index)
				newArray = (int[]) (RuntimeServices.AddArrays(typeof(int), newArray, new int[]{_array[i]}));
		}
		return newArray;
	}
	public static string[] SubArray(string[] _array, int _fromIndex, int _length)
	{
		string[] newArray = new string[0];
        int i;
		for (i = 0; (i < _array.Length); i++)
		{
			// Keeps items whose index lies in _fromIndex.._fromIndex+_length-1, so from 1 with
			// length 2 on [a,b,c,d] gives [b,c]. Ranges past the end are cut short, and a length
			// of 0 or less gives an empty array.
			if(i >= _fromIndex && i <= _fromIndex + _length - 1)
				newArray = (string[]) (RuntimeServices.AddArrays(typeof(string), newArray, new string[]{_array[i]}));
		}
		return newArray;
	}
	
	/// <summary>
	/// A new array with the items of _a followed by those of _b; null counts as empty.
	/// </summary>
	public static T[] ArrayConcat<T>(T[] _a, T[] _b)
	{
		T[] newArray = new T[(_a == null ? 0 : _a.Length) + (_b == null ? 0 : _b.Length)];
		if(_a != null) _a.CopyTo(newArray, 0);
		if(_b != null) _b.CopyTo(newArray, newArray.Length - _b.Length);
		return newArray;
	}
	
	public static System.Array AddArrays(Type _type, params System.Array[] _arrays)
	{
		// Hands the arrays straight to Boo's RuntimeServices.AddArrays, the same concatenation the
		// removal helpers use.
		return RuntimeServices.AddArrays(_type, _arrays);
	}
	
	public static string ConcatArrayElements(string[] _a, string _separator)
	{
		string s = String.Empty;
		for(int i = 0; i < _a.Length; i ++)
		{
			// The separator goes only between items, so [a,b,c] with ", " gives "a, b, c"; an
			// empty array gives an empty string.
			s = s + _a[i] + (i >= _a.Length - 1 ? String.Empty : _separator);
		}
		return s;
	}
	
	// https://unity3d.com/fr/learn/tutorials/modules/beginner/live-training-archive/editor-scripting-techniques?playlist=17141
	public static void CopyTextToClipboard(string _text)
	{
		if(!StringEmpty(_text))
		{
			// A temporary TextEditor is filled, fully selected and copied, which puts the text on
			// the system clipboard. Blank text is skipped.
			TextEditor te = new TextEditor();
			te.content = new GUIContent(_text);
			te.SelectAll();
			te.Copy();
		}
	}
	// ================================================
	// TELTATIX SPECIFIC
	// ================================================
	public static string GetCategoriesFromPath(string _path)
	{
	    int i;
	    string c1 = String.Empty;
	    string c2 = String.Empty;
		// Scans neighbouring path pieces for the first main category directly followed by one of
		// its subcategories, returned as "main/sub", or kConstants.STRING_EMPTY if none is found.
		// The main-category test ignores case, but the subcategory list is looked up with the
		// piece exactly as written.
		string[] a = GetAllMainCategories();
		string[] p = _path.Split("/"[0]);
		if(p.Length > 1)
		{
			for (i = 0; (i < p.Length-1); i++)
			{
				if(IsStringInArray(p[i], a, false) && IsStringInArray(p[i+1], GetFilteredSubCategories(p[i]), false))
				{
					c1 = p[i];
					c2 = p[i+1];
					break;
				}
			}
		}
		return (StringEmpty(c1) || StringEmpty(c2)) ? kConstants.STRING_EMPTY : c1 + "/" + c2;
	}
	// For Upload
	public static string[] FindProjectNetworkInfo(string basePath, string project)
	{
		// Search in each categories
		string[] categories = GetAllMainCategories();
		// Tries each main and sub category pair in CATEGORIES order. It returns {c1, c2, project}
		// for the first basePath/c1/c2/project directory that exists, or else a one-item array
		// holding "notfound".
		foreach(string c1 in categories)
		{
			string[] subCategories = GetFilteredSubCategories(c1);
			foreach(string c2 in subCategories)
			{
				if(System.IO.Directory.Exists(basePath + "/" + c1 + "/" + c2 + "/" + project))
					return new string[]{c1, c2, project};
			}
		}
		return new string[]{"notfound"};
	}
	public static string[] GetAllMainCategories()
	{
		// Each CATEGORIES entry is a comma-separated list: the first item is the main category and
		// the rest are its subcategories. This keeps the trimmed first item of each entry.
		string[] categories = kConstants.CATEGORIES;
		string[] result = new string[0];

		for (int i = 0; (i < categories.Length); i++)
		{
			string[] s = categories[i].Split(","[0]);
			result = (string[]) RuntimeServices.AddArrays(typeof(string), result, new string[]{s[0].Trim()});
		}
		return result;
	}
	public static string[] GetAllSubCategories()
	{
		string[] categories = kConstants.CATEGORIES;
		string[] result = new string[0];

		// Collects every item after the first in each entry, in order; duplicates across entries
		// are kept.
		for (int i = 0; (i < categories.Length); i++)
		{
			string[] s = categories[i].Split(","[0]);
			for (int j = 1; j < s.Length; j++)
				result = (string[]) RuntimeServices.AddArrays(typeof(string), result, new string[]{s[j].Trim()});
		}
		return result;
	}
	public static string[] GetFilteredSubCategories(string cat)
	{
		string[] categories = kConstants.CATEGORIES;
		string[] result = new string[0];

		for (int i = 0; (i < categories.Length); i++)
		{
			string[] s = categories[i].Split(","[0]);
			// The entry's first item is compared exactly and untrimmed, while subcategories are
			// trimmed. Entries sharing a head add their lists together.
			if (cat == s[0])
			{
				for (int j = 1; j < s.Length; j++)
					result = (string[]) RuntimeServices.AddArrays(typeof(string), result, new string[]{s[j].Trim()});
			}
		}
		return result;
	}
	
	// ================================================
	// Search
	// PRIVATE 
	// ================================================
	private static StringFindMode GetStringFindMode(string str)
	{
		// "*" alone is All, "*abc" is Begin, "abc*" is End, "*abc*" is Both, and no edge asterisk
		// or an empty string is None. Begin and End tell where the asterisk sits, not which end
		// must match.
		StringFindMode mode = StringFindMode.None;
		int length = str.Length;
		if(length > 0)
			if(str == kConstants.CHARACTER_ASTERISK)
				mode = StringFindMode.All;
			else 
				if(str.Substring(0, 1) != kConstants.CHARACTER_ASTERISK && str.Substring(length - 1) != kConstants.CHARACTER_ASTERISK)
					mode = StringFindMode.None;
				else 
					if(str.Substring(0, 1) == kConstants.CHARACTER_ASTERISK && str.Substring(length - 1) != kConstants.CHARACTER_ASTERISK)
						mode = StringFindMode.Begin;
					else 
						if(str.Substring(0, 1) != kConstants.CHARACTER_ASTERISK && str.Substring(length - 1) == kConstants.CHARACTER_ASTERISK)
							mode = StringFindMode.End;
						else
							if(str.Substring(0, 1) == kConstants.CHARACTER_ASTERISK && str.Substring(length - 1) == kConstants.CHARACTER_ASTERISK)
								mode = StringFindMode.Both;
		return mode;
	}
	private static bool IsStringMatching(string str, string expression, bool caseSensitive)
	{
		bool match = false;
		str = str.Trim();
		expression = expression.Trim();
		if(!caseSensitive)
		{
			str = str.ToLower();
			expression = expression.ToLower();
		}
		StringFindMode mode = GetStringFindMode(expression);
		// Every asterisk is removed, inner ones too, so an inner asterisk is not a wildcard.
		expression = expression.Replace(kConstants.CHARACTER_ASTERISK, String.Empty);
		
		switch(mode) {
			case StringFindMode.All:
				match = true;
				break;
			case StringFindMode.None:
				match = (str == expression);
				break;
			case StringFindMode.Begin:
				// A leading asterisk means the name must end with the expression, so "*arm"
				// matches "leftarm".
				match = str.EndsWith(expression);
				break;
			case StringFindMode.End:
				// A trailing asterisk means the name must start with the expression.
				match = (str.IndexOf(expression)) == 0;
				break;
			case StringFindMode.Both:
				match = (str.IndexOf(expression)) >= 0;
				break;
		}
		return match;
	}
	private static bool IsNameAppliedToAllChild(string objectName)
	{
		bool result = false;
		if(!StringEmpty(objectName))
		{
			// Only the first character is compared with the marker; blank names are never treated
			// as all-child.
			if(objectName.Substring(0, 1) == kConstants.CHARACTER_ALLCHILD)
				result = true;
		}
		return result;
	}
	public static IEnumerator WaitFrames(int _frameNumber)
	{
		// Meant to run as a coroutine: each null yield resumes on the next frame, so 3 waits three
		// frames and zero or less returns at once.
		for(int i = 0; i < _frameNumber; ++i)
			yield return null;
	}
	public override void SendMail(string _address, string _subject)
	{
		try
		{
			// Builds a mailto address with an optional subject query and opens it with
			// Application.OpenURL. Any exception is logged against this component.
			_address = "mailto:" + _address;
		   	Application.OpenURL(_address + (!StringEmpty(_subject) ? "?subject=" + _subject : String.Empty));
		}
		catch (Exception)
		{
       		Debug.LogError(kLogMessages.ERR_URL_CANNOT_OPEN, this);
		}
	}
	/*
	 * Changer le séparateur en fonction de la langue du navigateur
	 * http://www.edg.fr/tutoriels/php/formater-les-montants-en-php
	 **/
	public override string GetDecimalPoint()
	{
		// en 3 021.88
		// zh_Hans_CN 3,021.88
		// ja_JP-dummy-variant 3,021.88
		// ko_KR 3,021.88
		// es 3.021,88
		// es_CL 3.021,88
		// cl 3.021,88
		// ar ٣٫٠٢١٫٨٨
		
		string[] decimalPointEn = new string[]{"en", "zh", "ja", "ko"};
		// Arabic gets the Arabic separator, the four listed codes get '.', and every other
		// language gets ','. The code comes from kGlobals, not k.data, and is matched trimmed and
		// ignoring case.
		string decimalPointAr = "٫";
		string decimalPointOthers = ",";

		return kGlobals.languageId == "ar" ?
			decimalPointAr
		 : 
			IsStringInArray(kGlobals.languageId, decimalPointEn, false) ? 
				"." : 
				decimalPointOthers;
	}
	public override string ConvertDecimalPoint(float number)
	{
		// Formats the number with the default conversion, then replaces a '.' with the language's
		// separator. If that gives 3.5, a language outside the listed codes gets "3,5". No group
		// separators are added.
		string _n = number + String.Empty;
		if(_n.IndexOf(".") > -1)
			_n = _n.Replace(".", GetDecimalPoint());
		return _n;
	}
	/// <summary>
	/// Left empty; all the work here is done by the static helpers and the overrides above.
	/// </summary>
	public override void Main () 
	{

	}
}
