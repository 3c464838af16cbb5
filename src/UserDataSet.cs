using System;
using System.Collections.Generic;

/// <summary>
/// Every stored UserData, as DataManager writes and reads it.
/// </summary>
[Serializable]
public class UserDataSet
{
	public List<UserData> dataSet = new List<UserData>();
}
