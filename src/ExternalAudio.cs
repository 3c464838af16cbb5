/*
 * Gives the AudioSource on this GameObject a clip and tracks whether that clip was found. Awake
 * turns fileName and type into a relative path and installs a silent placeholder clip. Load then
 * takes one of three routes: it reuses a clip already cached for the language, reads the clip from
 * internal per-language file sets, or starts an asynchronous external load. The external load ends
 * in OnExternalLoaded or OnExternalLoadError, which act only when the message carries the same
 * url. Clips are kept per language in languageData, and Update swaps in any active cached clip and
 * runs a deferred load. External music that fails to load falls back once to category music.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("Accessories/Misc/ExternalAudio")]
public class ExternalAudio : MonoBehaviour
{
    /// <summary>
    /// Awake strips any extension from this value and appends the desktop audio extension unless it
    /// is empty, so at load time it always holds the normalized name.
    /// </summary>
    public string fileName = string.Empty;
    /// <summary>
    /// When false, every language shares one languageData entry keyed by NOLANG_ID, and URLs and
    /// lookups are built without a language id.
    /// </summary>
    public bool multilanguage = true;
    /// <summary>
    /// The load is not done in Awake; Update runs it once, after k.service reports it is
    /// initialized.
    /// </summary>
    public bool loadOnAwake;
    /// <summary>
    /// Awake switches off the AudioSource's own playOnAwake, so this flag takes its place: playback
    /// starts only after a real clip has been assigned.
    /// </summary>
    public bool playOnAwake;
    public ExternalAudioType type = ExternalAudioType.Audio;
    public bool sound3D;
    /// <summary>
    /// True only when an actual clip was obtained; stays false after a miss or error.
    /// </summary>
    private bool loaded;
    /// <summary>
    /// True once a load attempt has finished, whether or not it succeeded, so callers can tell
    /// "missing" apart from "still loading".
    /// </summary>
    private bool completed;
    private string relativePath = string.Empty;
    /// <summary>
    /// External URL of the pending or last load; the load callbacks compare incoming URLs against
    /// it.
    /// </summary>
    private string url = string.Empty;
    /// <summary>
    /// Loop setting captured before InitDummyClip forces looping on the placeholder; SetAudioClip
    /// restores it when a real clip replaces the placeholder.
    /// </summary>
    private bool originalLoop;
    /// <summary>
    /// Set once the category-music fallback has started, so any later load error for this component
    /// is ignored.
    /// </summary>
    private bool categoryMusic;
    private AudioClip dummyClip;
    /// <summary>
    /// Per-language cache; GetLanguageData appends one entry the first time an id is seen.
    /// </summary>
    private ExternalAudioLanguageData[] languageData = new ExternalAudioLanguageData[0];
    /// <summary>
    /// With waitBundleLoad set, internal loads are skipped until wasBundleLoad is also set.
    /// </summary>
    private bool waitBundleLoad;
    private bool wasBundleLoad;
    private bool isLoadedOnAwake;
    private string NOLANG_ID = "_nolang_";
    public virtual void Awake()
    {
        // Stops the AudioSource from playing the placeholder or a half-set clip on its own.
        if (gameObject.GetComponent<AudioSource>())
        {
            gameObject.GetComponent<AudioSource>().playOnAwake = false;
        }
        // RefreshAudioHandler repeats this registration later.
        k.events.AddToReceivers(gameObject, MessageSendingMethod.Send, false);
        // Example: "intro.wav" becomes "intro" and then "intro." plus the desktop extension; an
        // empty name stays empty and gets no extension.
        if (kUtils.HasExtension(fileName))
        {
            fileName = kUtils.ExtractName(fileName);
        }
        if (!kUtils.StringEmpty(fileName))
        {
            fileName = RuntimeServices.op_Addition(fileName, RuntimeServices.op_Addition(".", kConstants.EXTENSION_AUDIO_DESKTOP));
        }
        // Music is compared after the extension is appended, so only a name that then equals
        // music.ogg goes to the external music directory. Other music goes under the modified
        // service music directory.
        if (type == ExternalAudioType.Music)
        {
            if (kUtils.StringsEqual(fileName, "music.ogg"))
            {
                relativePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DIRECTORY_EXTERNAL_MUSIC, "/"), fileName);
            }
            else
            {
                relativePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DIRECTORY_SERVICE_MODIFIED, "/"), kConstants.DIRECTORY_SERVICE_MUSIC), "/"), fileName);
            }
        }
        else
        {
            relativePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DIRECTORY_EXTERNAL_AUDIO, "/"), fileName);
        }
        // Runs last so the AudioSource holds a looping silent clip until a real one arrives.
        InitDummyClip();
    }

    /// <summary>
    /// Replaces relativePath for category music. Example: _path "sports/soccer" gives
    /// "&lt;dir&gt;/music/sports/soccer/music.&lt;ext&gt;". Here &lt;dir&gt; is the relative
    /// service directory when a bundle path is set, and the modified one otherwise.
    /// </summary>
    public virtual void Load(string _path)
    {
        string extension;
        extension = kConstants.EXTENSION_AUDIO_DESKTOP;
        relativePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(!kUtils.StringEmpty(k.dataSource.GetBundlePath()) ? kConstants.DIRECTORY_SERVICE_RELATIVE : kConstants.DIRECTORY_SERVICE_MODIFIED, "/music/"), _path), "/music."), extension);
        Load();
    }

    public virtual void Load()
    {
        // Only music asks for its clip to be fetched immediately by default.
        Load(type == ExternalAudioType.Music);
    }

    public virtual void Load(bool getAudioClipImmediately)
    {
        Load(getAudioClipImmediately, kData.language.id);
    }

    /// <summary>
    /// Does nothing when the GameObject has no AudioSource or when kGlobals.runsWithoutExternalData
    /// is set. The loaded and completed flags are reset first, so callers polling them see the new
    /// attempt.
    /// </summary>
    public virtual void Load(bool getAudioClipImmediately, string languageId)
    {
        var self = this;
        loaded = false;
        if (gameObject.GetComponent<AudioSource>() && !kGlobals.runsWithoutExternalData)
        {
            ExternalAudioLanguageData langData;
            langData = GetLanguageData(languageId);
            // A cached entry is reused only when it reports itself available; otherwise the clip
            // is fetched again.
            if (langData == null || !langData.available)
            {
                loaded = false;
                completed = false;
                DataAccessMode accessMode;
                accessMode = k.dataSource.accessMode;
                if (accessMode == DataAccessMode.External)
                {
                    if (multilanguage)
                    {
                        // With multilanguage on, the language id is part of the URL, so each
                        // language gets its own URL and cache entry.
                        url = k.dataSource.GetProjectRelativeFileUrl(relativePath, languageId);
                    }
                    else
                    {
                        url = k.dataSource.GetProjectRelativeFileUrl(relativePath);
                    }
                    // see if the file is loaded already
                    string containerId;
                    // The URL doubles as the container key for the external cache, so the same
                    // file requested twice is fetched once.
                    containerId = url;
                    if (k.external.IsLoaded(containerId))
                    {
                        // GetAudioClip(type) is called before audioClip is read, so the clip is
                        // taken from the cached container.
                        kExternal.files[containerId].GetAudioClip(type);
                        SetAudioClip(kExternal.files[containerId].audioClip);
                        loaded = true;
                        completed = true;
                        if (type == ExternalAudioType.Music)
                        {
                            self.SetMusicVisibleFromExternalFile();
                        }
                    }
                    else
                    {
                        if (multilanguage)
                        {
                            // The flags stay false here. OnExternalLoaded or OnExternalLoadError
                            // set them later when a message carries a matching url.
                            StartCoroutine_Auto(k.external.LoadAudio(containerId, relativePath, languageId, false, sound3D, getAudioClipImmediately, type));
                        }
                        else
                        {
                            StartCoroutine_Auto(k.external.LoadAudio(containerId, relativePath, string.Empty, false, sound3D, getAudioClipImmediately, type));
                        }
                    }
                }
                else
                {
                    if (accessMode == DataAccessMode.Internal)
                    {
                        // Internal clips are read only when no bundle is awaited or the awaited
                        // bundle has arrived.
                        if (!waitBundleLoad || wasBundleLoad)
                        {
                            AudioClip clip;
                            clip = null;
                            string audioName;
                            // Internal file sets are looked up by name without the extension.
                            audioName = kUtils.ExtractName(fileName);
                            if (multilanguage)
                            {
                                InternalFileLanguageStruct languageFiles;
                                // Tries the uppercase form of the language id first, then the id
                                // exactly as given.
                                languageFiles = k.dataSource.GetInternalLanguageFiles(LanguageData.GetUppercaseLanguageId(languageId));
                                if (RuntimeServices.EqualityOperator(languageFiles, null))
                                {
                                    languageFiles = k.dataSource.GetInternalLanguageFiles(languageId);
                                }
                                if (languageFiles != null)
                                {
                                    if (type == ExternalAudioType.Music)
                                    {
                                        clip = languageFiles.GetMusic(audioName);
                                    }
                                    else
                                    {
                                        clip = languageFiles.GetAudio(audioName);
                                    }
                                }
                                // Runs only when the language's own files gave no clip.
                                if (clip == null)
                                {
                                    // fall back to the alternate narration languages
                                    if (k.data && ((object)kData.service != null) && kJson.JsonContainsKey(kData.service, "alternateNarrationLanguages"))
                                    {
                                        IEnumerator enumerator;
                                        // alternateNarrationLanguages maps a language id to an
                                        // ordered list of substitutes. For example, with {"de":
                                        // ["en", "fr"]} and languageId "de", en is tried and then
                                        // fr, stopping at the first clip found.
                                        enumerator = UnityRuntimeServices.GetEnumerator(kData.service["alternateNarrationLanguages"]);
                                        while (enumerator.MoveNext())
                                        {
                                            KeyValuePair<string, JsonData> pair;
                                            pair = ((KeyValuePair<string, JsonData>)(enumerator.Current));
                                            string fromLan;
                                            fromLan = pair.Key;
                                            UnityRuntimeServices.Update(enumerator, pair);
                                            JsonData toLans;
                                            toLans = pair.Value;
                                            UnityRuntimeServices.Update(enumerator, pair);
                                            if (kUtils.StringsEqual(fromLan, languageId))
                                            {
                                                for (var b = 0; b < toLans.Count; b++)
                                                {
                                                    string lan;
                                                    lan = kJson.JsonToString(toLans[b]);
                                                    InternalFileLanguageStruct altLanguageFiles;
                                                    altLanguageFiles = k.dataSource.GetInternalLanguageFiles(lan);
                                                    if (altLanguageFiles != null)
                                                    {
                                                        if (type == ExternalAudioType.Music)
                                                        {
                                                            clip = altLanguageFiles.GetMusic(audioName);
                                                        }
                                                        else
                                                        {
                                                            clip = altLanguageFiles.GetAudio(audioName);
                                                        }
                                                    }
                                                    if (clip != null)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (type == ExternalAudioType.Music)
                                {
                                    clip = kService.dataSource.internalFiles.GetMusic(audioName);
                                }
                                else
                                {
                                    clip = kService.dataSource.internalFiles.GetAudio(audioName);
                                }
                            }
                            // A null clip makes SetAudioClip fall back to the placeholder;
                            // completed is still set, so a miss counts as finished.
                            SetAudioClip(clip);
                            loaded = clip != null;
                            completed = true;
                            if ((type == ExternalAudioType.Music && loaded))
                            {
                                self.SetMusicVisibleFromExternalFile();
                            }
                            if (gameObject.GetComponent<AudioSource>() && gameObject.GetComponent<AudioSource>().clip && playOnAwake)
                            {
                                gameObject.GetComponent<AudioSource>().Play();
                            }
                        }
                    }
                }
            }
            else
            {
                // The cached clip is applied directly, with no lookup or download.
                loaded = true;
                SetAudioClip(langData.clip);
            }
        }
    }

    /// <summary>
    /// Registers again with the current event service, which a newly loaded bundle replaces, so
    /// the audio keeps receiving its ready and language messages.
    /// </summary>
    public virtual void RefreshAudioHandler()
    {
        if (k.events) k.events.AddToReceivers(gameObject, MessageSendingMethod.Send, false);
    }

    public virtual void SetWaitBundleLoad(bool waitBundleLoad)
    {
        this.waitBundleLoad = waitBundleLoad;
    }

    public virtual void SetWasBundleLoad(bool wasBundleLoad)
    {
        this.wasBundleLoad = wasBundleLoad;
    }

    public virtual bool IsLoaded()
    {
        return loaded;
    }

    public virtual bool IsCompleted()
    {
        return completed;
    }

    public virtual AudioSource GetAudioSource()
    {
        return gameObject.GetComponent<AudioSource>();
    }

    public virtual string GetURL()
    {
        return url;
    }

    /// <summary>
    /// Swaps the clip while keeping the playback position and the playing state. Example: if the
    /// source was playing at 3.2 s, the new clip is set, time is set to 3.2, and Play resumes it.
    /// </summary>
    public virtual void SetAudioClip(AudioClip clip)
    {
        if (gameObject.GetComponent<AudioSource>())
        {
            if (clip)
            {
                bool wasPlaying;
                wasPlaying = gameObject.GetComponent<AudioSource>().isPlaying;
                float timePlaying;
                timePlaying = gameObject.GetComponent<AudioSource>().time;
                // Leaving the placeholder means its forced loop must be undone by restoring the
                // saved setting.
                if ((gameObject.GetComponent<AudioSource>().clip != null && gameObject.GetComponent<AudioSource>().clip.name == kConstants.DUMMY_AUDIO_CLIP_NAME))
                {
                    gameObject.GetComponent<AudioSource>().loop = originalLoop;
                }
                gameObject.GetComponent<AudioSource>().clip = clip;
                gameObject.GetComponent<AudioSource>().time = timePlaying;
                if (wasPlaying)
                {
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }
            else
            {
                // A null clip installs the placeholder through one recursive call; the source is
                // cleared only if no placeholder exists.
                if (dummyClip != null)
                {
                    SetAudioClip(dummyClip);
                }
                else
                {
                    gameObject.GetComponent<AudioSource>().clip = null;
                }
            }
        }
    }

    /// <summary>
    /// Used only in External mode.
    /// </summary>
    public virtual IEnumerator LoadExternalCategoryMusic()
    {
        if (k.dataSource.accessMode == DataAccessMode.External)
        {
            // Without a bundle path, the category database is downloaded and its body is only
            // checked for being non-empty. The host page is then called with the scene id from
            // dbinit, when that id is present.
            if (kUtils.StringEmpty(k.dataSource.GetBundlePath()))
            {
                var url = k.dataSource.GetFileUrl(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DIRECTORY_SERVICE_MODIFIED, "/"), kConstants.DIRECTORY_SERVICE_JS), "/"), kConstants.FILENAME_CATEGORY_DB));
                var www = k.downloadManager.CreateDownload(url);
                yield return StartCoroutine(www.WaitForDownload());
                if (string.IsNullOrEmpty(www.error) && !kUtils.StringEmpty(www.text))
                {
                    try
                    {
                        if (kJson.JsonContainsKey(kData.dbinit, "id"))
                        {
                            var sceneId = kJson.JsonToString(kData.dbinit["id"]);
                            Application.ExternalCall("OnRequestForLoadingCategoryMusic", sceneId);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            else
            {
                // With a bundle path, categories come from that path. If the path yields none,
                // "category/subcategory" from k.dataSource is used, but only when both are set and
                // neither still holds the placeholder text "CATEGORY" or "subcategory".
                var categories = kUtils.GetCategoriesFromPath(k.dataSource.GetBundlePath());
                if (!kUtils.StringEmpty(categories))
                {
                    Load(categories);
                }
                else
                {
                    if ((!kUtils.StringEmpty(k.dataSource.category) && !kUtils.StringEmpty(k.dataSource.subcategory) && !kUtils.StringsEqual(k.dataSource.category, "CATEGORY") && !kUtils.StringsEqual(k.dataSource.subcategory, "subcategory")))
                    {
                        Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition(k.dataSource.category, "/"), k.dataSource.subcategory));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Expects the URL in params[0], converted to text if needed, and the loaded file structure in
    /// params[3]. Messages for other URLs are ignored, so many instances can share one broadcast.
    /// </summary>
    public virtual void OnExternalLoaded(object[] @params)
    {
        var self = this;
        object firstParam;
        firstParam = @params[0];
        string firstParamText;
        firstParamText = (firstParam is string) ? (string)firstParam : (string)(RuntimeServices.Coerce(firstParam, typeof(string)));
        string _url;
        _url = firstParamText;
        ExternalFileStruct eFileStruct;
        eFileStruct = @params[3] as ExternalFileStruct;
        if (kUtils.StringsEqual(url, _url, true))
        {
            SetAudioClip(eFileStruct.audioClip);
            // Caches the clip under the current global language id, not the languageId that was
            // passed to Load.
            GetLanguageData(kData.language.id).SetClip(eFileStruct.audioClip);
            // store clip
            loaded = true;
            completed = true;
            if ((gameObject.GetComponent<AudioSource>() && gameObject.GetComponent<AudioSource>().clip && playOnAwake))
            {
                gameObject.GetComponent<AudioSource>().Play();
            }
            if (type == ExternalAudioType.Music)
            {
                self.SetMusicVisibleFromExternalFile();
            }
        }
    }

    public virtual void OnExternalLoadError(object[] @params)
    {
        object firstParam;
        firstParam = @params[0];
        string firstParamText;
        firstParamText = (firstParam is string) ? (string)firstParam : (string)(RuntimeServices.Coerce(firstParam, typeof(string)));
        string _url;
        _url = firstParamText;
        // Handled only while no category fallback has started. A second failure for music, such as
        // the fallback itself failing, is ignored. Non-music errors are always handled because
        // categoryMusic is set only for music.
        if (kUtils.StringsEqual(url, _url, true) && !categoryMusic)
        {
            // A failed load leaves the placeholder in place and still marks the attempt completed.
            SetAudioClip(null);
            loaded = false;
            completed = true;
            if (type == ExternalAudioType.Music)
            {
                // The flag is set before the coroutine starts, so the fallback is tried at most
                // once.
                categoryMusic = true;
                StartCoroutine_Auto(LoadExternalCategoryMusic());
            }
        }
    }

    public virtual void OnReady()
    {
    }

    /// <summary>
    /// Runs every frame: it first applies any active cached language clip, then runs a pending
    /// loadOnAwake load once.
    /// </summary>
    public virtual void Update()
    {
        UpdateLanguageData();
        if (loadOnAwake && !isLoadedOnAwake && k.service.IsInitialized())
        {
            Load();
            isLoadedOnAwake = true;
        }
    }

    /// <summary>
    /// The first active entry whose clip is not already on the source wins; every other entry is
    /// deactivated and the scan stops. Example: if en (active, clip A) and fr (active, clip B)
    /// exist while B is playing, A is set and fr is made inactive.
    /// </summary>
    public virtual void UpdateLanguageData()
    {
        for (var i = 0; i < languageData.Length; i++)
        {
            if (languageData[i].active && languageData[i].clip != null && gameObject.GetComponent<AudioSource>().clip != languageData[i].clip)
            {
                SetAudioClip(languageData[i].clip);
                for (var j = 0; j < languageData.Length; j++)
                {
                    if (j != i)
                    {
                        languageData[j].active = false;
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// One channel times a sample rate of 440 gives 440 samples, that is one second of audio. The
    /// source's loop setting is saved before looping is forced on.
    /// </summary>
    public virtual void InitDummyClip()
    {
        var channels = 1;
        var sampleRate = 440;
        dummyClip = AudioClip.Create(kConstants.DUMMY_AUDIO_CLIP_NAME, channels * sampleRate, 1, sampleRate, false, false);
        gameObject.GetComponent<AudioSource>().clip = dummyClip;
        originalLoop = gameObject.GetComponent<AudioSource>().loop;
        gameObject.GetComponent<AudioSource>().loop = true;
    }

    /// <summary>
    /// Linear search by id. A missing id gets a new entry that is appended and returned, so the
    /// result is never null. With multilanguage off, every id maps to the single NOLANG_ID entry.
    /// </summary>
    public virtual ExternalAudioLanguageData GetLanguageData(string id)
    {
        string lang;
        lang = multilanguage ? id : NOLANG_ID;
        for (var i = 0; i < languageData.Length; i++)
        {
            if (languageData[i].id == lang)
            {
                return languageData[i];
            }
        }
        ExternalAudioLanguageData newLanguageData;
        newLanguageData = new ExternalAudioLanguageData(lang);
        languageData = (ExternalAudioLanguageData[]) RuntimeServices.AddArrays(typeof(ExternalAudioLanguageData), (System.Array) languageData, (System.Array) new ExternalAudioLanguageData[] { newLanguageData });
        return newLanguageData;
    }

    /// <summary>
    /// The service setting applies only when dbinit has no controls/music of its own. A dbinit
    /// value is applied afterwards and so takes precedence. Each step sits in its own try block, so
    /// a failure in the first does not skip the second.
    /// </summary>
    private void SetMusicVisibleFromExternalFile()
    {
        try
        {
            if (kJson.JsonContainsKey(kData.service, "controls/music") && !kJson.JsonContainsKey(kData.dbinit, "controls/music"))
            {
                k.control.SetMusicVisible(kJson.JsonToBoolean((kData.service["controls"])["music"]));
            }
        }
        catch (Exception ex)
        {
        }
        try
        {
            if (kJson.JsonContainsKey(kData.dbinit, "controls/music"))
            {
                k.control.SetMusicVisible(kJson.JsonToBoolean((kData.dbinit["controls"])["music"]));
            }
        }
        catch (Exception ex)
        {
        }
    }
}
