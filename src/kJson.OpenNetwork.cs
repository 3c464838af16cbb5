using System;
using LitJson;

/// <summary>
/// The key path helper of kJson, and the values of a server's OPEN_NETWORK response header
/// (RenderPlayer reads it with new kJson(headerText)).
/// </summary>
public partial class kJson {

	public bool openIsDenied;
	public int pingPeriod;
	public string manualBaseUrl = string.Empty;
	public string playerId = string.Empty;

	public kJson () {
	}

	/// <summary>
	/// Reads openIsDenied, pingPeriod, manualBaseUrl and playerId from a JSON object; a missing key
	/// keeps its default, text that is not JSON throws.
	/// </summary>
	public kJson (string json) {
		JsonData data = JsonMapper.ToObject(CleanJsonDataString(json));
		if (JsonContainsKey(data, "openIsDenied")) openIsDenied = JsonToBoolean(data["openIsDenied"]);
		if (JsonContainsKey(data, "pingPeriod")) pingPeriod = JsonToInt(data["pingPeriod"]);
		if (JsonContainsKey(data, "manualBaseUrl")) manualBaseUrl = JsonToString(data["manualBaseUrl"]);
		if (JsonContainsKey(data, "playerId")) playerId = JsonToString(data["playerId"]);
	}

	/// <summary>
	/// Splits a key path such as "settings/baseUrl" into its keys; empty parts are dropped, so
	/// "a//b/" gives "a" and "b".
	/// </summary>
	public static string[] JsonSplitKeyString(string key) {
		return key.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
	}
}
