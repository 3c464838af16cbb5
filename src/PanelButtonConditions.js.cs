/// <summary>
/// Conditions for showing a panel button. The platform and user-type flags default to allowed, and
/// the hidden, requirement and dev flags default to off.
/// </summary>
[System.Serializable]
public class PanelButtonConditions {
    public bool free = true;
    public bool user = true;
    public bool premium = true;
    public bool monthly = true;
    public bool ios = true;
    public bool android = true;
    public bool hidden;
    public bool needAllowedSubscription;
    public bool needAllowedPlayStore;
    public bool dev;
    
    /// <summary>
    /// Sets the same values as the field initializers, so both ways of creating the object give
    /// identical defaults.
    /// </summary>
    public PanelButtonConditions() {
        free = true;
        user = true;
        premium = true;
        monthly = true;
        ios = true;
        android = true;
        hidden = false;
        needAllowedSubscription = false;
        needAllowedPlayStore = false;
        dev = false;
    }
}
