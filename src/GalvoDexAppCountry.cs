/*
 * Loads a country table from a text resource into countryList and uses it to fill the registration
 * country field and a scrollable picker. SetupCountryPicker starts LoadCountryData only on its
 * first call, guarded by countryDataLoaded. The coroutine does all its parsing before its only
 * yield, so the list is already filled when the picker is built in that same call. The picker
 * reuses existing rows, destroying or adding rows until their count equals the country count, and
 * then writes one name per row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GalvoDexAppCountry : MonoBehaviour
{
	public CountryInfo[] countryList = new CountryInfo[0];
	private bool countryDataLoaded = false;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	/// <summary>
	/// Shows the first entry's name; with an empty list the field is left untouched.
	/// </summary>
	public virtual void SetRegisterPanelCountry ()
	{
		GameObject target = m3DStatic.FindObject(gameObject, "RCountryInput");
		if(target != null && countryList.Length > 0)
		{
			target.GetComponent<Text>().text = countryList[0].countryName;
		}
	}
	
	/// <summary>
	/// Matches the name exactly and case-sensitively; the first hit wins and an unknown name yields
	/// an empty string.
	/// </summary>
	public virtual string GetCountryCode (string country)
	{
		var result = string.Empty;
		for(var i = 0; i < countryList.Length; i++)
		{
			if(countryList[i].countryName == country)
			{
				result = countryList[i].countryID;
				break;
			}
		}
		return result;
	}
	
	public virtual IEnumerator LoadCountryData ()
	{
		string[] temp;
		
		var countryData = (TextAsset)Resources.Load("Data/country", typeof(TextAsset));
		var countryString = countryData.text;
		var lines = countryString.Split("\n"[0]);
		var names = new string[0];
		var codes = new string[0];
		
		for(int i = 0; i < lines.Length; i++)
		{
			// Lines are classified by substring, and a line containing both words counts only as a
			// code. The value is the second-to-last quote-delimited piece: a line "code": "HU",
			// splits into five pieces, and temp[Length-2] is HU.
			if(lines[i].Contains("code"))
			{
				temp = lines[i].Split("\""[0]);
				var _code = temp[temp.Length-2];
				codes = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), codes, new string[] { _code });
			} else if (lines[i].Contains("name")) {
				var _temp = lines[i].Split("\""[0]);
				var _name = _temp[_temp.Length-2];
				names = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), names, new string[] { _name });
			}
		}
		
		// Codes and names are paired by position, so entries are appended only when both counts
		// match; otherwise nothing is added.
		if(codes.Length == names.Length)
		{
			// add countries to library
			for(int j = 0; j < codes.Length; j++)
			{
				countryList = (CountryInfo[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(CountryInfo), countryList, new CountryInfo[] { new CountryInfo(codes[j], names[j])});
			}
		}
		yield return null;
	}
	
	public virtual void SetupCountryPicker ()
	{
		if(!countryDataLoaded)
		{
			countryDataLoaded = true;
			StartCoroutine_Auto (LoadCountryData());
		}
		
		var countries = new string[0];
		
		if(countries.Length == 0)
		{
			for(var i = 0; i < countryList.Length; i++)
			{
				countries = (string[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(string), countries, new string[] { countryList[i].countryName });
			}
		}
		
		var scrollObject = app.om.GetObject("Country Picker Scroll");
		var picker = app.om.GetObject("PickerHolderCountry");
		if(picker == null && scrollObject)
		{
			var pickerHolder = (GameObject)Resources.Load("Prefabs/Picker/PickerHolderCountry", typeof(GameObject));
			picker = (GameObject)Object.Instantiate(pickerHolder);
			picker.transform.SetParent(scrollObject.transform, false);
			scrollObject.GetComponent<ScrollRect>().content = picker.GetComponent<RectTransform>();
		}
		
		
		if(picker)
		{
			var children = m3DStatic.GetChildGameObjects(picker);
			if(children.Length > countries.Length)
			{
				// we need to remove some
				for(var i = countries.Length; i < children.Length; i++)
				{
					// Destroy takes effect at the end of the frame, so the row is detached first
					// to leave the holder's hierarchy at once.
					children[i].transform.SetParent(null, false);
					Object.Destroy(children[i]);
				}
			}
			if(children.Length < countries.Length)
			{
				// we need to add some
				var picker_prefab = (GameObject)Resources.Load("Prefabs/PickerPrefab", typeof(GameObject));
				for(var i = children.Length; i < countries.Length; i++)
				{
					var newPicker = (GameObject)Object.Instantiate(picker_prefab);
					newPicker.transform.SetParent(picker.transform, false);
				}
			}
			children = m3DStatic.GetChildGameObjects(picker);
			// Labels are written only if the counts now agree: 3 rows and 5 countries give 2 new
			// rows, a recount of 5, and then names 0 to 4.
			if(children.Length == countries.Length)
			{
				for(var i = 0; i < countries.Length; i++)
				{
					m3DStatic.FindObject(children[i], "picker_text").GetComponent<Text>().text = countries[i];
				}
			}
		}
	}
}
