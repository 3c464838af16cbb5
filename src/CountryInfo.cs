/*
 * Holds a serializable country record with an id, a local name and an English name. The one- and
 * three-argument constructors uppercase the id, while the two-argument one stores it as given and
 * uses the name for both name fields.
 */
using System;

[Serializable]
public class CountryInfo
{
    public string countryID;
    public string countryName;
    public string countryNameEnglish;

    public CountryInfo(string _id)
    {
        countryID = _id.ToUpper();
        countryName = countryID;
        countryNameEnglish = countryID;
    }

    public CountryInfo(string _id, string _name)
    {
        countryID = _id;
        countryName = _name;
        countryNameEnglish = _name;
    }

    public CountryInfo(string _id, string _name, string _nameEN)
    {
        countryID = _id.ToUpper();
        countryName = _name;
        countryNameEnglish = _nameEN;
    }
}
