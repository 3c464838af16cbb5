/// <summary>
/// Holds the signed-in user's profile, their stay-logged-in and logged-in state, and usage limit
/// data.
/// </summary>
[System.Serializable]
public class GalvodexProfileInfo {
    public string username;
    public string fullname;
    public string email;
    public string country;
    public UnityEngine.Texture2D avatar;
    public bool isStayLoggedIn = true;
    public bool isLoggedIn;
    public bool isTheOneLeft;
    public bool isLicenseAccepted;
    public int limitRemaining;
    public string limitResetDate = string.Empty;
    
    /// <summary>
    /// Building a profile marks the user as logged in and staying logged in.
    /// </summary>
    public GalvodexProfileInfo(string u, string f, string e, string c) {
        username = u;
        fullname = f;
        email = e;
        country = c;
        isStayLoggedIn = true;
        isLoggedIn = true;
    }
    
    /// <summary>
    /// Clears identity strings to empty and both login flags to false. Avatar, isTheOneLeft,
    /// isLicenseAccepted and the limit fields keep their values.
    /// </summary>
    public virtual void Clear() {
        username = string.Empty;
        fullname = string.Empty;
        email = string.Empty;
        country = string.Empty;
        isStayLoggedIn = false;
        isLoggedIn = false;
    }
}
