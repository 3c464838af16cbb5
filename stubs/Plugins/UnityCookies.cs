// Stand-in for the UnityCookies helper script: reads the cookies a WWW response set.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Cookies from HTTP responses.
/// </summary>
public static class UnityCookies
{
	/// <summary>
	/// The name and value of each cookie in the response's Set-Cookie headers (several cookies may come
	/// joined by commas or new lines; a later one of the same name wins). Attributes such as path and
	/// expires are dropped.
	/// </summary>
	public static Dictionary<string, string> ParseCookies(WWW www)
	{
		Dictionary<string, string> cookies = new Dictionary<string, string>();
		if (www.responseHeaders == null)
		{
			return cookies;
		}
		foreach (KeyValuePair<string, string> header in www.responseHeaders)
		{
			if (!string.Equals(header.Key, "Set-Cookie", StringComparison.OrdinalIgnoreCase) || header.Value == null)
			{
				continue;
			}
			// A comma separates two cookies only when a name= follows it; the one inside an expires date does not.
			foreach (string cookie in Regex.Split(header.Value, @"\r?\n|,(?=\s*[^;,=\s]+=)"))
			{
				string pair = cookie.Split(';')[0];
				int equals = pair.IndexOf('=');
				if (equals <= 0)
				{
					continue;
				}
				string name = pair.Substring(0, equals).Trim();
				if (name.Length > 0)
				{
					cookies[name] = pair.Substring(equals + 1).Trim();
				}
			}
		}
		return cookies;
	}
}
