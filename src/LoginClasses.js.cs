/// <summary>
/// Login state and subscription details for the current user. Credentials are stored URL-escaped
/// and are decoded back through the GetOriginal methods. Newly built and cleared instances start as
/// "guest" in the authenticating state, and the Is methods report the current subscription type.
/// </summary>
[System.Serializable]
public class GalvodexLoginInfo {
    public LitJson.JsonData loginJSON;
    public string username;
    public string password;
    public SubscriptionType subscriptionType;
    public string loginToken;
    public bool isLicenseAccepted;
    public SubscriptionMethod subscriptionMethod;
    public string subscriptionExpirationDateText;
    public System.DateTime subscriptionExpirationDate;
    
    public GalvodexLoginInfo() {
        // Password stays null here, whereas Clear sets it to an empty string.
        username = "guest";
        subscriptionType = SubscriptionType.authenticating;
        subscriptionMethod = SubscriptionMethod.none;
        subscriptionExpirationDateText = string.Empty;
    }
    
    public GalvodexLoginInfo(string u, string p) {
        username = UnityEngine.WWW.EscapeURL(u);
        password = UnityEngine.WWW.EscapeURL(p);
        subscriptionType = SubscriptionType.authenticating;
        subscriptionMethod = SubscriptionMethod.none;
        subscriptionExpirationDateText = string.Empty;
    }
    
    /// <summary>
    /// Copies every field except subscriptionMethod, which is reset to none and must be set again
    /// afterward.
    /// </summary>
    public GalvodexLoginInfo(GalvodexLoginInfo m) {
        loginJSON = m.loginJSON;
        username = m.username;
        password = m.password;
        subscriptionType = m.subscriptionType;
        loginToken = m.loginToken;
        isLicenseAccepted = m.isLicenseAccepted;
        subscriptionExpirationDate = m.subscriptionExpirationDate;
        subscriptionExpirationDateText = m.subscriptionExpirationDateText;
        subscriptionMethod = SubscriptionMethod.none;
    }
    
    public virtual string GetOriginalUsername() {
        return UnityEngine.WWW.UnEscapeURL(username);
    }
    
    public virtual string GetOriginalPassword() {
        return UnityEngine.WWW.UnEscapeURL(password);
    }
    
    /// <summary>
    /// Resets to the guest state. loginJSON, isLicenseAccepted and subscriptionExpirationDate keep
    /// their values.
    /// </summary>
    public virtual void Clear() {
        username = "guest";
        password = string.Empty;
        subscriptionType = SubscriptionType.authenticating;
        subscriptionMethod = SubscriptionMethod.none;
        subscriptionExpirationDateText = string.Empty;
        loginToken = string.Empty;
    }
    
    public virtual bool IsAuthenticating() {
        return subscriptionType == SubscriptionType.authenticating;
    }
    
    public virtual bool IsFreeUser() {
        return subscriptionType == SubscriptionType.freeUser;
    }
    
    public virtual bool IsPremiumUser() {
        return subscriptionType == SubscriptionType.premiumUser;
    }
    
    /// <summary>
    /// Maps a server method string to an enum value without storing it. Either of the two yearly
    /// strings gives yearly, and "monthly_subscription" gives monthly. Any other string, including
    /// null or empty, gives none.
    /// </summary>
    public virtual SubscriptionMethod DeterminateSubscriptionMethod(string method) {
        SubscriptionMethod mp = SubscriptionMethod.none;
        if( method == "yearly_license" || method == "yearly_licece" ) mp = SubscriptionMethod.yearly; else if( method == "monthly_subscription" ) mp = SubscriptionMethod.monthly;
        return mp;
    }
}
