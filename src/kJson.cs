using System;
using LitJson;
using RenderSharp;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// <para>Class for representing an Json parser.</para>
/// <remarks>Use this object to solve json strings
/// and convert them to containers of useful values.</remarks>
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/Json")]
public partial class kJson : kAsset {

	/// <summary>
	/// <para>Selects a value from a Json string
	/// by specifying its path name using a key.</para>
	/// <remarks>To use this method, it's necessary to
	/// pass a valid key object, like the example above.</remarks>
	/// <example>var json_value : JsonData = kJson.JsonGetData(json_data, "key");</example>
	/// </summary>
	/// <param name="key">The path name of the Json data.</param>
	/// <seealso cref='Service/Utils/kJson.cs'/>
	public static JsonData JsonGetData(JsonData jsonData, string key) {
		JsonData result = null;
		if (!kUtils.StringEmpty(key)) {
	  	// The key is a path: each part but the last steps one level into the data.
	  	string[] keys = JsonSplitKeyString(key);
	  	try {
		   	// A missing key or a wrong type at any level throws; the error is logged and null is
		   	// returned.
		   	if (keys.Length > 0) {
			  	JsonData current = jsonData;
			  	for (int i=0; i<keys.Length; i++)
			  		if (i < keys.Length - 1)
				  		current = current[keys[i]];
				  	else
				  		result = current[keys[i]];
			  }
	  	} catch (Exception ex) {
	  		RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY + key);
	  	}
	  }
  	// This is null for an empty key as well as a missing one.
  	return result;
	}

	/// <summary>
	/// <para>Sets a value in a Json string
	/// by specifying its path name using a key.</para>
	/// <remarks>To use this method, it's necessary to
	/// pass a valid key object, like the example above.</remarks>
	/// <example>json_data = kJson.JsonSetData(json_data, "key", "value");</example>
	/// </summary>
	/// <param name="key">The path name of the Json data.</param>
	/// <seealso cref='Service/Utils/kJson.cs'/>
	public static JsonData JsonSetData(JsonData jsonData, string key, string newValue) {
		if (!kUtils.StringEmpty(key)) {
	  	string[] keys = JsonSplitKeyString(key);
	  	try {
		  	if (keys.Length > 0) {
			  	JsonData current = jsonData;
			  	// Only the last key is assigned, so all the parent objects must already exist; a
			  	// missing one throws, is logged and leaves the data unchanged.
			  	for (int i=0; i<keys.Length; i++)
			  		if (i < keys.Length - 1)
				  		current = current[keys[i]];
				  	else
				  		current[keys[i]] = newValue;
			  }
	  	} catch (Exception ex) {
	  		RenderSharp.Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY + key);
	  	}
  	}
  	// The same object is returned, changed in place, so callers can chain calls or assign the
  	// result.
  	return jsonData;
	}

	/// <summary>
	/// <para>Verifies if the json string contains a certain key.</para>
	/// </summary>
	/// <param name="key">The path name of the Json data.</param>
	/// <seealso cref='Service/Utils/kJson.cs'/>
	public static bool JsonContainsKey(JsonData jsonData, string key) {
		bool result = false;
		if (!kUtils.StringEmpty(key)) {
	  	string[] keys = JsonSplitKeyString(key);
	  	try {
		  	if (keys.Length > 0) {
			  	JsonData current = jsonData;
			  	for (int i=0; i<keys.Length; i++)
			  		if (i < keys.Length - 1)
				  		current = current[keys[i]];
				  	else
				  		if ((object)current[keys[i]] != null)
				  			result = true;
			  }
	  	} catch (Exception ex) {
	  		// Any failed lookup means the key is not there, so nothing is logged.
	  		result = false;
	  	}
	  }
  	return result;
	}

	/// <summary>
	/// <para>Converts the Json value to a string.</para>
	/// </summary>
	/// <param name="jsonData">The Json value to be converted.</param>
	/// <seealso cref='Service/Utils/kJson.cs'/>
	public static string JsonToString(JsonData jsonData) {
		string result = string.Empty;
    // A value of any other type gives an empty string instead of its text.
    if (jsonData != null)
      if (jsonData.IsString)
        result = kConverter.HTMLEntitiesToChar(kConverter.BBCodesToHTML(jsonData.ToString().Trim()));
    return result;
	}

	/// <summary>
	/// <para>Converts the Json value to an int value.</para>
	/// </summary>
	/// <param name="jsonData">The Json value to be converted.</param>
	/// <seealso cref='Service/Utils/kJson.cs'/>
	public static int JsonToInt(JsonData jsonData) {
		int result = 0;
    if (jsonData != null)
      if (jsonData.IsInt || jsonData.IsLong)
        result = UnityBuiltins.parseInt(jsonData.ToString().Trim());
    return result;
	}

	/// <summary>
	/// <para>Converts the Json value to a float value.</para>
	/// </summary>
	/// <param name="jsonData">The Json value to be converted.</param>
	/// <seealso cref='Service/Utils/kJson.cs'/>
	public static float JsonToFloat(JsonData jsonData) {
		float result = 0;
    if (jsonData != null)
      if (jsonData.IsDouble || jsonData.IsInt || jsonData.IsLong)
        result = UnityBuiltins.parseFloat(jsonData.ToString().Trim());
    return result;
	}

	/// <summary>
	/// <para>Converts the Json value to a boolean value.</para>
	/// </summary>
	/// <param name="jsonData">The Json value to be converted.</param>
	/// <seealso cref='Service/Utils/kJson.cs'/>
	public static bool JsonToBoolean(JsonData jsonData) {
		bool result = false;
    if (jsonData != null)
      if (jsonData.IsBoolean)
        result = jsonData.ToString().ToLower().Trim() == "true";
    return result;
	}

	/// <summary>
	/// <para>Convenience method. Converts the Json value
	/// to a boolean value.</para>
	/// <seealso cref='Service/Utils/kJson.cs'/>
	/// </summary>
	/// <param name="jsonData">The Json value to be converted.</param>
	public static bool JsonToBool(JsonData jsonData) {
		return JsonToBoolean(jsonData);
	}

	/// <summary>
	/// <para>Alias method to perform starting/stopping of Json responses
	/// when something is wrong.</para>
	/// </summary>
	/// <seealso cref='Service/Utils/kJson.cs'/>
	public static string CleanJsonDataString(string dataString) {
		string cleanedJsonDataString = dataString;

		if (!kUtils.StringEmpty(cleanedJsonDataString)) {
			// Text before the first '{' and after the last '}' is removed, so a JSON object
			// wrapped in other output can still be parsed.
			if (cleanedJsonDataString.IndexOf("{") > -1)
				cleanedJsonDataString = cleanedJsonDataString.Remove(0,
				       cleanedJsonDataString.IndexOf("{"));
			if (cleanedJsonDataString.LastIndexOf("}") > -1) {
				// The count of characters after the last brace, e.g. "{}xy" has length 4 and the
				// brace is at 1, so 2 are removed.
				int trailingCharsToRemove = cleanedJsonDataString.Length - 1 -
				       cleanedJsonDataString.LastIndexOf("}");
				cleanedJsonDataString = cleanedJsonDataString
				       .Remove(cleanedJsonDataString.LastIndexOf("}") + 1, trailingCharsToRemove);
			}
		}
		return cleanedJsonDataString;
	}

  public override void Main() {
	}

}
