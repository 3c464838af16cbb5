/*
 * Keeps per-user settings in the in-memory array data and stores them through DataManager. Awake
 * calls Load, which fills data from the stored set with duplicate lowercase usernames removed, or
 * seeds a single guest entry when the stored set is empty. Load then sets triedToLoad, which Save
 * needs before it writes anything. Changes reach storage through Save, called directly or through
 * SetData. Lookups lowercase the requested name, and GetData returns a fresh guest record when
 * nothing matches. LoadDataFromPlayerPrefs moves settings from older PlayerPrefs keys into the
 * current user's record.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using System.Collections.Generic;
using System.Collections;

[Serializable]
public class ValdatroPrefs : MonoBehaviour
{
    /// <summary>
    /// Working list of user entries. Lookups compare each entry's GetUsername() with the lowercased
    /// query.
    /// </summary>
    public UserData[] data = new UserData[0];
    /// <summary>
    /// Lowercased usernames that SetData will neither store nor save.
    /// </summary>
    public String[] exceptions = new String[0];
    /// <summary>
    /// Set by DataManager.Load. After a non-empty load it is replaced by a new set, so Save mostly
    /// writes what is in data.
    /// </summary>
    UserDataSet dataSets = new UserDataSet();
    GalvoDexAppController appController;
    /// <summary>
    /// Save does nothing while this is false, so the initial empty data array cannot overwrite
    /// storage before Load has run.
    /// </summary>
    bool triedToLoad;

    public virtual void SetException(String e)
    {
        // Appends by building a new array. The name is stored lowercased.
        exceptions = ((String[]) RuntimeServices.AddArrays(typeof(String), exceptions, new String[]{e.ToLower()}));
    }

    public virtual void Awake()
    {
        appController = ((GalvoDexAppController) GetComponent<GalvoDexAppController>());
        // Loading in Awake sets triedToLoad before callers that run at Start can reach Save.
        Load();
    }

    public virtual void SetData(UserData u)
    {
        // Usernames on the exceptions list are ignored, and nothing is saved for them.
        if(!m3DStatic.ArrayContains(exceptions, u.GetUsername()))
        {

            bool userDataAlreadyExist = DataExist(u.GetUsername());

            // A new user is appended. An existing user is replaced in its own slot, so the array
            // keeps its order.
            if (userDataAlreadyExist == false)
            {

                RenderSharp.Debug.Log(RuntimeServices.op_Addition("Setting data for ", u.GetUsername()));
                data = ((UserData[]) RuntimeServices.AddArrays(typeof(UserData), data, new UserData[]{u}));

            }

            else //userdata already exists

            {

                for (int i = 0; i < data.Length; i++)
                {

                    if (data[i].GetUsername() == u.GetUsername())
                    {

                        data[i] = u;
                        // The replacing entry's language is normalized to the uppercase id before
                        // it is saved.
                        data[i].language = LanguageData.GetUppercaseLanguageId(data[i].language);

                        break;

                    }

                }
            }

            Save();
        }
    }

    public virtual void Start()
    {
    }

    public virtual UserData GetData()
    {
        // The controller is fetched again when missing. Unity's bool conversion treats an
        // unassigned or destroyed component as false.
        if(!((bool) appController))
        {
            appController = ((GalvoDexAppController) GetComponent<GalvoDexAppController>());
        }
        // Falls back to the guest entry when no original username is set.
        String name = "guest";
        if(!String.IsNullOrEmpty(app.manager.galvodexLoginInfo.GetOriginalUsername()))
        {
            name = app.manager.galvodexLoginInfo.GetOriginalUsername();
        }
        return GetData(name);
    }

    public virtual UserData GetData(String _u)
    {


        String str = _u.ToLower();

        // On no match this default is returned, but it is a new object and is not added to data.
        // Changes to it last only if it is passed to SetData.
        UserData result = new UserData("guest", String.Empty, true, "eu", String.Empty);
        foreach(UserData u in data)
        {
            if(u.GetUsername() == str)
            {
                result = u;
                // A found entry is the stored object itself, so this normalization changes data in
                // place.
                result.language = LanguageData.GetUppercaseLanguageId(result.language);
                break;
            }
        }
        return result;
    }

    public virtual bool HasStayLoggedIn()
    {
        // True when any non-guest entry has stayLoggedIn set. GetHasStayLoggedIn returns the first
        // such entry, or null when there is none.
        bool result = false;
        foreach(UserData u in data)
        {
            if(u.stayLoggedIn && u.GetUsername() != "guest")
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public virtual UserData GetHasStayLoggedIn()
    {
        UserData result = null;
        foreach(UserData u in data)
        {
            if(u.stayLoggedIn && u.GetUsername() != "guest")
            {
                result = u;
                break;
            }
        }
        return result;
    }

    public virtual bool DataExist(String _u)
    {
        String str = _u.ToLower();
        bool result = false;
        foreach(UserData u in data)
        {
            if(u.GetUsername() == str)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    public virtual void DeleteUserData(String _u)
    {
        String str = _u.ToLower();
        int i = 0;
        int l = 0;
        foreach(UserData u in data)
        {
            if(u.GetUsername() == str)
            {
                // Only the first match is removed. Its slot is nulled, and CleanArray then
                // compacts the array.
                data[i] = null;
                data = CleanArray(data);
                break;
            }
            i += 1;
        }
        l = 0;
        while(l < dataSets.dataSet.Count)
        {
            // The stored set is searched without regard to case, so that copy is dropped too and
            // not written back by Save.
            if(dataSets.dataSet[l].username.ToLower() == _u.ToLower())
            {
                dataSets.dataSet.RemoveAt(l);
                break;
            }
            l++;
        }
        Save();
    }

    public virtual void DeleteCurrentUserData()
    {
        String userName = app.manager.galvodexLoginInfo.GetOriginalUsername();
        if(String.IsNullOrEmpty(userName))
        {
            userName = "guest";
        }
        foreach(UserData u in data)
        {
            if(u.GetUsername() == userName.ToLower())
            {
                // The entry is kept but reset to defaults, with cacheSize set back to 501 and
                // stayLoggedIn to true.
                u.played = String.Empty;
                u.favorites = String.Empty;
                u.stayLoggedIn = true;
                u.isSaveEnergy = false;
                u.language = String.Empty;
                u.serverId = String.Empty;
                u.cacheSize = 501;
                app.utilities.PopToast("options_delete_user_data_pop", 3);
                break;
            }
        }
        Save();
        // Recents and favorites are cleared through options, and the options are then rebuilt from
        // the reset entry.
        app.options.DoDeleteRecent();
        app.options.DoDeleteFavorites();
        app.options.InitOptions(app.prefs.GetData());
    }

    public virtual void DeleteAllData()
    {
        DataManager.Delete();
    }

    public virtual void Save()
    {
        if(triedToLoad)
        {
            // Storage is wiped first and then rewritten in full from the merged set.
            DeleteAllData();
            if(dataSets != null)
            {
                int i = 0;
                while(i < ((Array) data).Length)
                {
                    int l = 0;
                    while(l < dataSets.dataSet.Count)
                    {
                        // Stored entries that share a username with one in data are dropped, so
                        // the AddRange below does not duplicate them.
                        if(data[i].GetUsername() == dataSets.dataSet[l].GetUsername())
                        {
                            dataSets.dataSet.RemoveAt(l);
                        }
                        l++;
                    }
                    i++;
                }
            }
            if(dataSets != null)
            {
                dataSets.dataSet.AddRange(data);
            } else {
                dataSets = new UserDataSet();
                dataSets.dataSet = new List<UserData>();
                dataSets.dataSet.AddRange(data);
            }
            DataManager.Save(dataSets);
        }
    }

    public virtual void Load()
    {
        dataSets = DataManager.Load();
        // An empty stored set is seeded with one guest entry, using the active server id and the
        // current language.
        if(dataSets != null && dataSets.dataSet.Count < 1)
        {
            UserData guestData = new UserData("guest", String.Empty, true, app.server.GetActiveServer().id, app.manager.languageId);
            data = new UserData[0];
            data = ((UserData[]) RuntimeServices.AddArrays(typeof(UserData), data, new UserData[]{guestData}));
        }
        else if(dataSets != null && dataSets != null && dataSets.dataSet != null)
        {
            String[] usernames = new String[0];
            foreach(UserData u in dataSets.dataSet)
            {
                // Only the first entry for each lowercase username is kept, in stored order.
                if(!m3DStatic.ArrayContains(usernames, u.username.ToLower()))
                {
                    data = ((UserData[]) RuntimeServices.AddArrays(typeof(UserData), data, new UserData[]{u}));
                    usernames = ((String[]) RuntimeServices.AddArrays(typeof(String), usernames, new String[]{u.username.ToLower()}));
                }
            }
            // The loaded set is swapped for an empty one because data now holds the users, and
            // Save adds them back.
            dataSets = new UserDataSet();
        }
        // This is set even when DataManager.Load returned null, so later saves still write.
        triedToLoad = true;
    }

    public virtual UserData[] CleanArray(UserData[] dataSet)
    {
        // Builds a new array without null slots and keeps the order. For example, [a, null, b]
        // becomes [a, b].
        UserData[] result = new UserData[0];
        foreach(UserData u in dataSet)
        {
            if(u != null)
            {
                result = ((UserData[]) RuntimeServices.AddArrays(typeof(UserData), result, new UserData[]{u}));
            }
        }
        return result;
    }

    public virtual bool NullOrGuest(UserData u)
    {
        bool result = false;
        // A record without a username or password also counts as guest.
        if(u == null || u == null || String.IsNullOrEmpty(u.GetUsername()) || String.IsNullOrEmpty(u.password) || u.GetUsername() == "guest")
        {
            result = true;
        }
        return result;
    }

    public virtual void DialogCallbackTransferData(ButtonValue value)
    {
        // On confirmation, the guest's favorites and played ids are merged into the logged-in
        // user. The guest's language, server, energy and cache settings are then copied over.
        if(value == ButtonValue.positive)
        {
            UserData userData = GetData();
            UserData guest = GetData("guest");
            userData = AddFavorites(guest.favorites, userData);
            userData = AddPlayed(guest.played, userData);
            userData.language = guest.language;
            userData.serverId = guest.serverId;
            userData.isSaveEnergy = guest.isSaveEnergy;
            userData.cacheSize = guest.cacheSize;
            SetData(userData);
            // The merged record is saved first, and SetOptions then runs as a coroutine to apply
            // it.
            StartCoroutine_Auto(appController.SetOptions(userData));
        }
    }

    public virtual IEnumerator LoadDataFromPlayerPrefs()
    {
        // Each legacy key is read into the current user's record and then deleted, so the
        // migration happens once per key.
        UserData userData = GetData();
        if(PlayerPrefs.HasKey("serverId"))
        {
            // Server and language are copied only when they differ from the ones currently active.
            if(app.server.GetActiveServer().id != PlayerPrefs.GetString("serverId"))
            {
                userData.serverId = PlayerPrefs.GetString("serverId");
            }
            PlayerPrefs.DeleteKey("serverId");
        }
        if(PlayerPrefs.HasKey("languageId"))
        {
            if(app.manager.languageId != PlayerPrefs.GetString("languageId"))
            {
                userData.language = PlayerPrefs.GetString("languageId");
            }
            PlayerPrefs.DeleteKey("languageId");
        }
        if(PlayerPrefs.HasKey("isSaveEnergy"))
        {
            // Any value other than the exact strings true or false leaves isSaveEnergy unchanged,
            // but the key is still deleted.
            if(PlayerPrefs.GetString("isSaveEnergy") == "true")
            {
                userData.isSaveEnergy = true;
            } else if(PlayerPrefs.GetString("isSaveEnergy") == "false")
            {
                userData.isSaveEnergy = false;
            }
            PlayerPrefs.DeleteKey("isSaveEnergy");
        }
        if(PlayerPrefs.HasKey("Favorites"))
        {
            // These merges save through SetData on the record that GetData returns.
            AddFavorites(PlayerPrefs.GetString("Favorites"), GetData());
            RenderSharp.Debug.Log((object) PlayerPrefs.GetString("Favorites"));
            PlayerPrefs.DeleteKey("Favorites");
        }
        if(PlayerPrefs.HasKey("Played"))
        {
            AddPlayed(PlayerPrefs.GetString("Played"), GetData());
            RenderSharp.Debug.Log((object) PlayerPrefs.GetString("Played"));
            PlayerPrefs.DeleteKey("Played");
        }
        // Stored credentials are taken only when no real user is logged in and stay-logged-in was
        // saved as true.
        if(app.manager.galvodexLoginInfo.GetOriginalUsername().ToLower() == "guest" || String.IsNullOrEmpty(app.manager.galvodexLoginInfo.GetOriginalUsername()))
        {
            if(PlayerPrefs.HasKey("username") && PlayerPrefs.HasKey("password") && PlayerPrefs.HasKey("isStayLoggedIn") && PlayerPrefs.GetString("isStayLoggedIn") == "true")
            {
                userData.username = PlayerPrefs.GetString("username");
                userData.password = PlayerPrefs.GetString("password");
                userData.stayLoggedIn = true;
            }
        }
        // The credential keys are removed only when both username and password exist.
        if(PlayerPrefs.HasKey("username") && PlayerPrefs.HasKey("password"))
        {
            PlayerPrefs.DeleteKey("username");
            PlayerPrefs.DeleteKey("password");
            PlayerPrefs.DeleteKey("isStayLoggedIn");
        }
        // After the merged record is saved, the coroutine finishes after yielding a single frame.
        app.prefs.SetData(userData);
        yield return null;
    }

    public virtual UserData AddFavorites(String s, UserData userData)
    {
        // Ids are space-separated; an id counts as present only as a whole entry, and an empty id
        // from "" or doubled spaces is always skipped.
        String[] gameIds = s.Split(new char[]{' '});
        foreach(String g in gameIds)
        {
            if(g.Length > 0 && !m3DStatic.ArrayContains(userData.favorites.Split(' '), g))
            {
                // Each new id is appended with a leading space. For example, favorites "" and s "a
                // b" give " a b".
                userData.favorites = userData.favorites + " " + g;
            }
        }
        SetData(userData);
        return userData;
    }

    public virtual UserData AddPlayed(String s, UserData userData)
    {
        String[] gameIds = s.Split(new char[]{' '});
        foreach(String g in gameIds)
        {
            // Follows the same whole-entry rule as AddFavorites. For example, played " 7" and s "7
            // 9" give " 7 9", and SetData saves the result.
            if(g.Length > 0 && !m3DStatic.ArrayContains(userData.played.Split(' '), g))
            {
                userData.played = userData.played + " " + g;
            }
        }
        SetData(userData);
        return userData;
    }

    public virtual int FavoritesCount()
    {
        UserData userData = GetData();
        String fixedFav = m3DStatic.TrimExtraSpaces(userData.favorites);
        int result;
        // Ids are counted after TrimExtraSpaces. An empty result returns 0, because Split would
        // otherwise count one empty element.
        if(String.IsNullOrEmpty(fixedFav))
        {
            result = 0;
            return result;
        }
        String[] gameIds = fixedFav.Split(new char[]{' '});
        result = ((Array) gameIds).Length;
        return result;
    }

    public virtual int RecentsCount()
    {
        UserData userData = GetData();
        String fixedFav = m3DStatic.TrimExtraSpaces(userData.played);
        int result;
        // Counts played ids the same way FavoritesCount counts favorites.
        if(String.IsNullOrEmpty(fixedFav))
        {
            result = 0;
            return result;
        }
        String[] gameIds = fixedFav.Split(new char[]{' '});
        result = ((Array) gameIds).Length;
        return result;
    }

    public virtual bool IsThereMoreInSpecialCategory()
    {
        bool result = true;
        if(app.category.currentCategory != CatType.FAV && app.category.currentCategory != CatType.REC)
        {
            result = true;
        } else
        {
            // Only the favorites and recents categories can run out. For example, 10 containers
            // with 8 images loaded gives 10 - 9 = 1, so the result is true; with 9 loaded it gives
            // 0, so the result is false.
            result = ((Array) app.manager.containers).Length - (app.manager.imageLoadedCount + 1) > 0;
        }
        return result;
    }
}
