/*
 * Asks the server for the user's country code and then preselects that country in the registration
 * form. GetLocation runs the two steps in order: it waits for the download coroutine, which leaves
 * countryID set either to the code or to an empty string, and only then looks the code up in
 * GalvoDexAppCountry's list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

using Debug = RenderSharp.Debug;

[System.Serializable]
public class GalvoDexAppLocationServices : MonoBehaviour
{
	private Vector2 position = new Vector2(0, 0);
	
	// public
	public bool gotLocation;
	public string countryID = string.Empty;
	
	public virtual void Start ()
	{
	}
	
	public virtual IEnumerator GetLocation ()
	{
		yield return StartCoroutine_Auto (GetUserCountryFromGalvoDex());
		SetRegisterPanelCountry();
	}
	
	public virtual void SetRegisterPanelCountry ()
	{
		var target = m3DStatic.FindObject(gameObject, "RCountryInput");
		if(target != null)
		{
			Debug.Log ("Setting Country on registration" + countryID);
			// Requires a GalvoDexAppCountry in the scene with its list already loaded.
			var countryManager = (GalvoDexAppCountry)FindObjectOfType(typeof(GalvoDexAppCountry));
			for(var i = 0; i < countryManager.countryList.Length; i++)
			{
				// List IDs are upper-cased but countryID is compared as received, so only an
				// upper-case code can match; the first match sets the field.
				if(countryManager.countryList[i].countryID.ToUpper() == this.countryID)
				{
					target.GetComponent<Text>().text = countryManager.countryList[i].countryName;
					break;
				}
			}
		}
	}

	public virtual IEnumerator GetUserCountryFromGalvoDex ()
	{
		var manager = FindObjectOfType<GalvoDexFreeViewManager>();

		var countryData = RenderPlayer.downloadManager.CreateDownload(app.server.CreateUrl() + "/" + "User/api/countryCode");
		yield return StartCoroutine(countryData.WaitForDownload());
		// A download error, an empty body or a reply without country_code each reset countryID to
		// empty instead of keeping an earlier value.
		if(string.IsNullOrEmpty(countryData.error) && !kUtils.StringEmpty(countryData.text))
		{
			var json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(countryData.text));
			if(kJson.JsonContainsKey(json, "country_code"))
			{
				this.countryID = kJson.JsonToString(kJson.JsonGetData(json, "country_code"));
			}
			else
			{
				this.countryID = string.Empty;
			}
		}
		else
		{
			this.countryID = string.Empty;
		}
		
		yield return null;
	}

}
