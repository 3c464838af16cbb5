using System;

/// <summary>
/// One user's saved preferences and, when stay-logged-in is on, the credentials for auto-login.
/// Usernames keep the case they were typed in; GetUsername gives the lower-cased form that
/// every lookup compares.
/// </summary>
[Serializable]
public class UserData
{
	public string username = String.Empty;
	public string password = String.Empty;
	public bool stayLoggedIn;
	public string serverId = String.Empty;
	public string language = String.Empty;
	/// <summary>
	/// Space-separated "sceneId#lexikonID" entries.
	/// </summary>
	public string favorites = String.Empty;
	public string played = String.Empty;
	public bool isSaveEnergy;
	/// <summary>
	/// Bundle cache size in MB; 501 means not set, and the player keeps its own size.
	/// </summary>
	public int cacheSize = 501;
	public RateStatus rateStatus = RateStatus.noRate;

	/// <summary>
	/// For the JSON reader.
	/// </summary>
	public UserData()
	{
	}

	public UserData(string _username, string _password, bool _stayLoggedIn, string _serverId, string _language)
	{
		username = _username ?? String.Empty;
		password = _password ?? String.Empty;
		stayLoggedIn = _stayLoggedIn;
		serverId = _serverId ?? String.Empty;
		language = _language ?? String.Empty;
	}

	/// <summary>
	/// The username lower-cased, so "Anna" and "anna" are one user.
	/// </summary>
	public virtual string GetUsername()
	{
		return String.IsNullOrEmpty(username) ? String.Empty : username.ToLower();
	}

	/// <summary>
	/// True when the record names no user, so there is nothing to log in or prefill with.
	/// </summary>
	public virtual bool IsNull()
	{
		return String.IsNullOrEmpty(username);
	}
}
