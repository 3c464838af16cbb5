/*
 * Records an asset bundle's version number, CRC and optional timestamp, and converts it to JSON
 * with LitJson and back. The parser accepts either JSON or two lines of plain text. It notes which
 * form was used, so IsBadBundleVersion can compare a cached record with a loaded one.
 */
using UnityEngine;
using System;
using LitJson;

[Serializable]
public class RenderPlayerBundleVersionData
{

	public int version;
	public uint crc;
	public DateTime timeStamp;

	public string mainAssetVersion;
	public string unityEditorVersion;

	private bool isJson;

	public RenderPlayerBundleVersionData()
	{
		mainAssetVersion = "Not available";
		unityEditorVersion = "Not available";
	}

	public RenderPlayerBundleVersionData(int version, uint crc)
	{
		mainAssetVersion = "Not available";
		unityEditorVersion = "Not available";
		Init(version, crc, DateTime.MinValue);
	}

	public RenderPlayerBundleVersionData(int version, uint crc, DateTime timeStamp)
	{
		mainAssetVersion = "Not available";
		unityEditorVersion = "Not available";
		Init(version, crc, timeStamp);
	}

	/// <summary>
	/// DateTime.MinValue stands for no timestamp. In that case the two version strings keep "Not
	/// available", which is always what the two-argument constructor produces.
	/// </summary>
	private void Init(int version, uint crc, DateTime timeStamp)
	{
		this.version = version;
		this.crc = crc;
		this.timeStamp = timeStamp;
		if (timeStamp != DateTime.MinValue)
		{
			mainAssetVersion = kService.ASSETS_VERSION;
			unityEditorVersion = Application.unityVersion;
		}
	}

	public static bool IsParseable(string json)
	{
		// These are substring checks for the braces and the five field names, not a JSON
		// validation.
		bool result = json.Contains("{");
		if (result)
			result = json.Contains("}");
		if (result)
			result = json.Contains("version");
		if (result)
			result = json.Contains("crc");
		if (result)
			result = json.Contains("timeStamp");
		if (result)
			result = json.Contains("mainAssetVersion");
		if (result)
			result = json.Contains("unityEditorVersion");
		return result;
	}

	public virtual string ToJson()
	{
		return JsonMapper.ToJson(this);
	}

	/// <summary>
	/// Any exception, including one from null text or a bad number, makes the result null. The JSON
	/// path sets isJson after mapping, and the text path leaves it false.
	/// </summary>
	public static RenderPlayerBundleVersionData ParseRenderPlayerBundleVersionData(string bundleVersionText)
	{
		try
		{
			RenderPlayerBundleVersionData bundleVersionData = null;
			if (IsParseable(bundleVersionText))
			{
				bundleVersionData = JsonMapper.ToObject<RenderPlayerBundleVersionData>(bundleVersionText);
				bundleVersionData.isJson = true;
				return bundleVersionData;
			}
			// For the plain form, "12\r\n3456" becomes version 12 and crc 3456 with no timestamp;
			// lines after the second are ignored.
			string[] vals = bundleVersionText.Replace("\r", string.Empty).Split('\n');
			int ver = int.Parse(vals[0]);
			uint crc = uint.Parse(vals[1]);
			return new RenderPlayerBundleVersionData(ver, crc);
		}
		catch (Exception)
		{
		}
		return null;
	}

	public static bool IsBadBundleVersion(RenderPlayerBundleVersionData cached, RenderPlayerBundleVersionData loaded)
	{
		// A message is logged only when both records exist, the loaded one came from JSON, and the
		// cached version is at least as high although its timestamp is earlier.
		if (cached != null && loaded != null)
			if (cached.version >= loaded.version && loaded.IsJson())
				if (cached.timeStamp <  loaded.timeStamp)
					BralaVel.Debug.Log("FIGYELEM!: Rossz bundle verzió fájl valami el lett kavarva a verziókkal!\nCached:" + cached.ToJson() + "\nLoaded:" + loaded.ToJson());
		return false;
	}

	public virtual bool IsJson()
	{
		return isJson;
	}
}
