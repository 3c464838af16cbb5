/*
 * Runs the app's options screen. On Start it reads the stored user data, copies the stay-logged-in
 * and save-energy flags into fields, then seeds the configured toggles and subscribes each to one
 * shared callback. A toggle change reaches ToggleCallback, which finds the option key bound to
 * that toggle and sends it through SetOption's string switch to a handler that updates the field,
 * writes the user data back through app.prefs and may show a toast. CacheSizeSlider opens a
 * dialog, and CacheCallback stores tempCacheSize. _Panel holds per-panel animation and behaviour
 * settings taken from a GameObject.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Option
{
    public string name = null;
    public AppToggle toggle = null;
    public string optionToSet;
}

[System.Serializable]
public class GalvoDexAppOptions : MonoBehaviour
{
    /// <summary>
    /// These defaults only last until InitOptions overwrites both flags from the stored user data.
    /// </summary>
    public bool isStayLoggedIn = true;
    public bool isSaveEnergy = false;

    GalvoDexAppController appController = null;

    /// <summary>
    /// CacheCallback stores this value, but CacheSizeSlider never sets it, so it must already hold
    /// the slider's value when the dialog closes.
    /// </summary>
    public int tempCacheSize;
    public Option[] options;

    /// <summary>
    /// Fills the references in Awake so they are ready before Start reads preferences.
    /// </summary>
    public virtual void Awake()
    {
        app.manager = GetComponent<GalvoDexFreeViewManager>();
        appController = GetComponent<GalvoDexAppController>();
    }

    public virtual void Start()
    {
        UserData userData = app.prefs.GetData();

        InitOptions(userData);
    }

    public virtual void InitOptions(UserData userData)
    {
        if (userData.stayLoggedIn)
        {
            isStayLoggedIn = true;
        }
        else
        {
            isStayLoggedIn = false;
        }


        if (userData.isSaveEnergy)
        {
            isSaveEnergy = true;
        }
        else
        {
            isSaveEnergy = false;
        }

        // Entries whose toggle is null are skipped and get no subscription.
        foreach (Option option in options)
        {
            if (option.toggle != null)
            {
                // Only the stay-logged-in toggle gets its initial state from the stored data;
                // other toggles keep whatever initialStatus they already had.
                if (option.optionToSet == "isStayLoggedIn")
                {
                    option.toggle.initialStatus = isStayLoggedIn;
                }
                // Each call to InitOptions subscribes again, so calling it twice on the same
                // toggles adds a second subscription.
                option.toggle.Subscribe(new ToggleCallable(ToggleCallback));
            }
        }
    }

    void ToggleCallback(bool value, AppToggle toggle)
    {
        for (int i = 0; i < options.Length; i++)
        {
            // Toggles are matched by reference, and every entry bound to that toggle fires; for
            // example, true from the toggle of an "isSaveEnergy" entry becomes
            // SetOption("isSaveEnergy", 1).
            if (options[i].toggle == toggle)
            {
                SetOption(options[i].optionToSet, value == true ? 1 : 0);
            }
        }
    }

    /// <summary>
    /// Wraps the delegate in the ICallable shape that AppToggle.Subscribe takes; Call casts args[0]
    /// to bool and args[1] to AppToggle, and it throws if either cast fails.
    /// </summary>
    class ToggleCallable : Boo.Lang.ICallable
    {
        readonly Action<bool, AppToggle> callback;

        public ToggleCallable(Action<bool, AppToggle> _callback)
        {
            callback = _callback;
        }

        public object Call(object[] args)
        {
            callback((bool)args[0], (AppToggle)args[1]);
            return null;
        }
    }

    public virtual bool GetOptionValue(string _option)
    {
        bool optionValue = new bool();
        // Any key other than the two flags returns false.
        if (_option == "isStayLoggedIn")
        {
            optionValue = isStayLoggedIn;
        }

        else if (_option == "isSaveEnergy")
        {
            optionValue = isSaveEnergy;

        }
        return optionValue;
    }

    public virtual void SetOption(string key)
    {
        // Meant for action keys such as "deleteFavorites" that ignore the value; for a flag key, 0
        // turns it off.
        SetOption(key, 0);
    }

    public virtual void SetOption(string key, int value)
    {
        // Keys are compared case-sensitively, and an unknown key falls through without any effect.
        switch (key)
        {
            case "deleteFavorites":
                DeleteFavorites();
                break;

            case "deleteRecent":
                DeleteRecent();
                break;
  
            case "isStayLoggedIn":
                StayLoggedIn(value);
                break;

            case "premiumExpiration":
                PremiumExpiration(value);
                break;

            case "restrictData":
                RestrictData(value);
                break;

            case "language":
                ChangeLanguage(value);
                break;
                
            case "isSaveEnergy":
                SaveEnergy(value);
                break;
        }
    }

    void SaveEnergy(int value)
    {
        UserData userData = app.prefs.GetData();

        // Only exactly 1 turns the flag on; any other value, such as 2 or -1, turns it off.
        if (value == 1)
        {
            isSaveEnergy = true;
            userData.isSaveEnergy = true;
            app.prefs.SetData(userData);
            app.utilities.PopToast("options_energy_enabled", 3);
        }
        else
        {
            isSaveEnergy = false;
            userData.isSaveEnergy = false;
            app.prefs.SetData(userData);
            app.utilities.PopToast("options_energy_disabled", 3);
        }
    }

    void DeleteFavorites()
    {
        UserData userData = app.prefs.GetData();

        userData.favorites = String.Empty;
        app.prefs.SetData(userData);

        // The stored list is cleared first, so it ends up empty even when the in-memory step below
        // is skipped.
        DoDeleteFavorites();

        // The toast appears only if the in-memory list is actually empty afterwards.
        if (app.controller.favorites == String.Empty)
        {
            app.utilities.PopToast("favorite_deleted", 3);
        }
    }

    public virtual void DoDeleteFavorites()
    {
        // Both references must exist, and Unity's bool conversion is also false for destroyed
        // objects.
        if (app.controller && app.details)
        {
            app.controller.favorites = String.Empty;
            GalvoDexAppUtils.CheckFavorites();

            // The list UI is emptied only while the favorites category is showing.
            if (app.category.currentCategory == CatType.FAV)
            {
                m3DStatic.DestroyAllChildren(m3DStatic.FindObject(gameObject, "PageHolder_list"));
            }
        }
    }

    public virtual void DeleteRecent()
    {
        UserData userData = app.prefs.GetData();

        userData.played = String.Empty;
        app.prefs.SetData(userData);

        DoDeleteRecent();

        // The toast depends on the in-memory list, just as in DeleteFavorites.
        if (app.controller.played == String.Empty)
        {
            app.utilities.PopToast("recent_deleted", 3);
        }
    }

    public virtual void DoDeleteRecent ()
    {
        if (app.controller && app.details)
        {
            app.controller.played = String.Empty;
            GalvoDexAppUtils.CheckRecent();

            if (app.category.currentCategory == CatType.REC)
            {
                m3DStatic.DestroyAllChildren(m3DStatic.FindObject(gameObject, "PageHolder_list"));
            }
        }
    }

    void StayLoggedIn(int _value)
    {
        // Uses the same rule as SaveEnergy: only 1 means stay logged in.
        if (_value == 1)
        {
            isStayLoggedIn = true;
        }
        else
        {
            isStayLoggedIn = false;
        }

        UserData userData = app.prefs.GetData();

        if (!isStayLoggedIn)
        {
             userData.stayLoggedIn = false;
        }
        else
        {
            userData.stayLoggedIn = true;
        }
        app.prefs.SetData(userData);

        // Copies the saved flag into the profile info so that it matches the stored data.
        app.manager.galvodexProfileInfo.isStayLoggedIn = userData.stayLoggedIn;
    }

    void PremiumExpiration(int value)
    {

    }

    void RestrictData(int value)
    {

    }

    void ChangeLanguage(int value)
    {

    }

    public virtual void CacheSizeSlider()
    {
        DialogBoxButton[] buttons = new DialogBoxButton[0];
        // Appends a single positive "Ok" button to an empty array, which leaves a one-element
        // button list.
        buttons = (DialogBoxButton[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(DialogBoxButton), buttons, new DialogBoxButton[] { new DialogBoxButton("ok", "Ok", ButtonValue.positive) });

        // The prefab path picks the slider layout used for this dialog.
        GalvoDexAppDialog.CreateDialog("Cache", "options_cache_size", String.Empty, DialogStyle.custom, buttons, false, "Prefabs/Dialog/Dialog_Prefab_Cache_Slider");
    }

    public virtual void CacheCallback(ButtonValue _b)
    {
        // The button value is ignored, so any button that closes the dialog saves tempCacheSize.
        UserData userData = app.prefs.GetData();
        userData.cacheSize = tempCacheSize;
        app.prefs.SetData(userData);

        // The same value goes straight to the render player as its bundle cache size in megabytes.
        RenderPlayer.renderPlayer.bundleCacheSizeInMB = tempCacheSize;
    }
}

[System.Serializable]
public class _Panel
{
    public string id;
    public GameObject @object;
    public GameObject object_Tablet;
    public AnimType animType = AnimType.None;
    public AnimDirection direction = AnimDirection.None;
    public Vector3 startingPosition;
    public float animationTimeOverride = 0f;
    public GalvoDexAppAnimation anim = null;
    public bool ignorePanelBehaviour = false;
    public bool hasItsOwnAnim;
    public int priority;
    public bool fastChange = false;

    public bool overrideDefaultBehaviour = false;
    public float lastSetPanelSize;

    public float divider = 1f;

    [Space(10)]
    public bool hasInit = false;
    public bool hasClose = false;
    public bool hasTransitionFinishedCallback = false;

    [Space(10)]
    public bool enableInputFields = false;
    public bool disableInputFields = false;

    [Space(10)]
    public PanelAccessLevel accessLevel;

    [Space(10)]
    public bool inputFieldClearOnHide = false;

    public bool scrollResetOnHide = false;

    [Space(10)]
    public bool setPanel = false;

    public float buttonSize;

    [Space(10)]
    public bool setLayout = false;

    [Space(10)]
    public bool init = false;
    public GameObject callbackObject;

    public _Panel(GameObject _object, AnimType _animType, AnimDirection _direction, float _animationTimeOverride, bool _ignorePanelBehaviour, bool _hasItsOwnAnim, int _priority)
    {
        // The id is taken from the object's name, and any field not passed in keeps its default.
        id = _object.name;
        @object = _object;
        animType = _animType;
        direction = _direction;
        animationTimeOverride = _animationTimeOverride;
        ignorePanelBehaviour = _ignorePanelBehaviour;
        hasItsOwnAnim = _hasItsOwnAnim;
        priority = _priority;
        // Records the local position at construction time, so the object should be in its resting
        // place when the panel is created.
        startingPosition = _object.transform.localPosition;
        divider = 1f;
    }
}
