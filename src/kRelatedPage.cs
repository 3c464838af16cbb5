/*
 * A page that lists items related to the current content, grouped per language. `UpdateRelated`
 * first looks for a cached list for the active language in `relatedLangs`. If none is cached,
 * `GetRelatedData` builds a request URL from the settings in `kData.dbinit` or `kData.service`,
 * downloads JSON, fills `related` through `ParseRelatedData` and caches the result under that
 * language. `LoadExternalImages` then fetches one thumbnail per item. `Content` draws each item as
 * a row of thumbnail, type icon, title and description, records each row's rect on repaint, and
 * turns a press and release over the same row into an open action. `Update` re-shortens
 * descriptions whose available area `Content` has measured again.
 */
using System.Collections;
using System.Collections.Generic;

using Boo.Lang.Runtime;

using LitJson;

using UnityEngine;

using UnityScript.Lang;

using RenderSharp;

using Debug = RenderSharp.Debug;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/RelatedPage")]
public class kRelatedPage : kPage
{
    /// <summary>
    /// Items shown for the active language; this array is either freshly parsed or shared with an
    /// entry of `relatedLangs`.
    /// </summary>
    RelatedStruct[] related = new RelatedStruct[0];
    /// <summary>
    /// Per-language cache of parsed item lists, appended to after each finished download so that
    /// switching back to a language skips the request.
    /// </summary>
    LanguageRelatedStruct[] relatedLangs = new LanguageRelatedStruct[0];

    /// <summary>
    /// Set only when a download finished without error; `Content` draws nothing until this,
    /// `initialized` and `completed` are all true.
    /// </summary>
    bool loaded = false;
    /// <summary>
    /// Set once thumbnails have been fetched; a later fetch for another language then reloads
    /// thumbnails even when the window is not being shown.
    /// </summary>
    bool externalImagesLoaded = false;

    /// <summary>
    /// Marks that a fetch attempt ended, whether it succeeded or stopped on missing settings or a
    /// failed download.
    /// </summary>
    bool completed = false;

    /// <summary>
    /// Row pressed with the left button; `Content` opens an item only when the release lands on
    /// this same row, so a press on one row and a release on another does nothing.
    /// </summary>
    RelatedStruct clickedRelated;

    /// <summary>
    /// Download in flight; non-null only while `GetRelatedData` is waiting on it, and it also
    /// serves as the guard against a second overlapping fetch.
    /// </summary>
    DownloadStruct wwwRelatedData;

    /// <summary>
    /// One-shot flag read and cleared by `DoShow`, so the immediate variant applies to a single
    /// show only.
    /// </summary>
    bool showImmediate = false;

    /// <summary>
    /// Sent as the `version` query parameter of the request URL.
    /// </summary>
    private string relatedApiVersion = "2.0";

    RelatedStruct[] relatedMedia = new RelatedStruct[0];

    /// <summary>
    /// Type icons and their backing strip, filled by `LoadTextures` on a skin change; each may be
    /// null, and the drawing code then skips it.
    /// </summary>
    Texture2D imageRelatedTypeBackground;
    Texture2D imageRelatedType3D;
    Texture2D imageRelatedTypeVideo;
    Texture2D imageRelatedTypeMicrocurriculum;
    Texture2D imageRelatedTypeClip;
    Texture2D imageRelatedTypeImage;
    Texture2D imageRelatedTypeSound;
    Texture2D imageRelatedTypeTool;

    /// <summary>
    /// Created again on every item in `Content`; `Update` uses `relatedDescriptionStyle` to measure
    /// when it shortens text.
    /// </summary>
    GUIStyle pageRelatedStyle;
    GUIStyle pageContentStyle;
    GUIStyle relatedTitleStyle;
    GUIStyle relatedDescriptionStyle;

    /// <summary>
    /// The base setup runs first, and then the page id is overwritten with the related-page
    /// constant.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        id = kConstants.PAGE_ID_RELATED;
    }

    /// <summary>
    /// Shortening is deferred to here because `Content` only learns each description's box during a
    /// repaint. Only items that have a measured rect and are flagged as changed are processed, so
    /// each resize costs one shortening call.
    /// </summary>
    public override void Update()
    {
        base.Update();

        for (int i = 0; i < related.Length; i++)
            if (related[i].descriptionRect != kConstants.NULLRECT && related[i].descriptionUpdated == true)
            {
                // Shortens the untouched `rawDescription` rather than the current `description`,
                // so a larger box can show more text again.
                related[i].description = kUtils.EllipsizeString(related[i].rawDescription,
                                                                (int)related[i].descriptionRect.width,
                                                                (int)related[i].descriptionRect.height,
                                                                relatedDescriptionStyle);
                related[i].descriptionUpdated = false;
            }
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// Resets the fetch state; `related` becomes a new empty array, so any cached language list it
    /// was shared with stays intact.
    /// </summary>
    public override void ClearRelated()
    {
        loaded = false;
        completed = false;
        clickedRelated = null;
        related = new RelatedStruct[0];
    }

    public override void UpdateRelated()
    {
        UpdateRelated(false);
    }

    /// <summary>
    /// Resets the scroll position first. If the active language is cached, its list is reused and
    /// nothing is downloaded. Otherwise the state is cleared and an asynchronous fetch starts.
    /// `_showWindow` makes the fetch open the page and load thumbnails when it finishes.
    /// </summary>
    public override void UpdateRelated(bool _showWindow)
    {
        ResetScrollPosition();

        // Language ids are compared with `kUtils.StringsEqual`; the first matching cache entry
        // wins.
        for (int i = 0; i < relatedLangs.Length; i++)
            if (kUtils.StringsEqual(relatedLangs[i].langId, kData.language.id))
            {
                related = relatedLangs[i].related;

                return;
            }

        // Must run before the fetch, because `ParseRelatedData` appends to `related` instead of
        // replacing it.
        ClearRelated();

        StartCoroutine(GetRelatedData(_showWindow));
    }

    public override bool HasRelated()
    {
        return related.Length > 0;
    }

    /// <summary>
    /// Starts showing the page at once, then either fetches the data (with `_showWindow` true) or,
    /// if it is already loaded, only fetches thumbnails. It returns an empty enumerator, so callers
    /// that yield on it do not wait for any of this work.
    /// </summary>
    public override IEnumerator Show()
    {
        DoShow();

        if (!loaded)
            UpdateRelated(true);
        else
            StartCoroutine(LoadExternalImages());

        return UnityRuntimeServices.EmptyEnumerator;
    }

    /// <summary>
    /// Sets the flag that `DoShow` reads when `Show` calls it, so the base page uses its immediate
    /// path.
    /// </summary>
    public override void ShowImmediate()
    {
        showImmediate = true;

        StartCoroutine(Show());
    }

    /// <summary>
    /// Picks the base show variant from `showImmediate` and then clears the flag, so later calls
    /// from `GetRelatedData` use the regular base `Show` coroutine.
    /// </summary>
    public override void DoShow()
    {
        if (showImmediate)
            base.ShowImmediate();
        else
            StartCoroutine(base.Show());

        showImmediate = false;
    }

    /// <summary>
    /// Returns the related address from settings, taken from `kData.dbinit` if present and
    /// otherwise from `kData.service`; a value without a protocol gets `k.dataSource.GetBaseUrl()`
    /// prepended.
    /// </summary>
    public override string GetBaseRelatedUrl()
    {
        string relatedUrl = string.Empty;
        string baseUrl = string.Empty;

        if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedAddress"))
            relatedUrl = kJson.JsonToString(kData.dbinit["settings"]["relatedAddress"]);
        else if (kJson.JsonContainsKey(kData.service, "settings/relatedAddress"))
            relatedUrl = kJson.JsonToString(kData.service["settings"]["relatedAddress"]);

        baseUrl = k.dataSource.GetBaseUrl();

        if (!kUtils.HasProtocol(relatedUrl))
            relatedUrl = baseUrl + relatedUrl;

        return relatedUrl;
    }

    public override void ResetRects()
    {
        for (int i = 0; i < related.Length; i++)
            related[i].ResetRect();
    }

    /// <summary>
    /// Coroutine that builds the request URL, downloads it (retrying once on failure), parses the
    /// reply, caches it under the current language and optionally shows the page. Every early exit
    /// on missing settings or on a second download failure sets `completed` and leaves `loaded`
    /// false.
    /// </summary>
    IEnumerator GetRelatedData(bool _showWindow)
    {
        bool hasRelated = false;
        string url = string.Empty;

        // The address comes from `kData.dbinit` first, then from `kData.service`, but the item id
        // is always read from `kData.dbinit`. Both branches build the same query.
        if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedAddress"))
        {
            url = kJson.JsonToString(kData.dbinit["settings"]["relatedAddress"]);

            if (kJson.JsonContainsKey(kData.dbinit, "id"))
            {
                // If the postfix is non-empty it is appended and the command is added with `&`, so
                // the postfix is expected to start the query string itself; with no postfix the
                // command opens the query with `?`.
                if (!kUtils.StringEmpty(k.dataSource.GetBundleUrlPostFix()))
                {
                    url += k.dataSource.GetBundleUrlPostFix();

                    url += "&acmd=related_json";
                }
                else
                    url += "?acmd=related_json";

                // Example with an empty postfix and address `/rel`:
                // `/rel?acmd=related_json&azon=ID&lang_id=LANG&version=2.0`, where LANG is the
                // uppercased alternate id of the active language.
                url += "&azon=" + kJson.JsonToString(kData.dbinit["id"]);
                url += "&lang_id=" + LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(kData.language.id));
                url += "&version=" + relatedApiVersion;
            }
            else
            {
                Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT, this);
                completed = true;
                yield break;
            }
        }
        else if (kJson.JsonContainsKey(kData.service, "settings/relatedAddress"))
        {
            // Same URL construction as above, using the address from `kData.service`.
            url = kJson.JsonToString(kData.service["settings"]["relatedAddress"]);

            if (kJson.JsonContainsKey(kData.dbinit, "id"))
            {
                if (!kUtils.StringEmpty(k.dataSource.GetBundleUrlPostFix()))
                {
                    url += k.dataSource.GetBundleUrlPostFix();

                    url += "&acmd=related_json";
                }
                else
                    url += "?acmd=related_json";

                url += "&azon=" + kJson.JsonToString(kData.dbinit["id"]);
                url += "&lang_id=" + LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(kData.language.id));
                url += "&version=" + relatedApiVersion;
            }
            else
            {
                Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT, this);
                completed = true;
                yield break;
            }
        }
        else
        {
            // Neither settings object has an address, so no fetch is possible.
            Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, this);
            completed = true;
            yield break;
        }

        // The `controls/related` switch is read with the same `dbinit`-over-`service` priority. If
        // it is absent or false, nothing is downloaded, cached or shown, and `loaded` and
        // `completed` keep their values.
        if (kJson.JsonContainsKey(kData.dbinit, "controls/related"))
            hasRelated = kJson.JsonToBoolean(kData.dbinit["controls"]["related"]);
        else if (kJson.JsonContainsKey(kData.service, "controls/related"))
            hasRelated = kJson.JsonToBoolean(kData.service["controls"]["related"]);

        if (hasRelated == true)
        {
            string relatedUrl = url;

            // Relative addresses are resolved against the data source's base URL for the first
            // attempt.
            if (!kUtils.HasProtocol(url))
                relatedUrl = k.dataSource.GetBaseUrl() + relatedUrl;

            // While a download is in progress, wwwRelatedData is non-null and this fetch is
            // skipped. The download already in progress caches its own result.
            if (wwwRelatedData == null)
            {
                wwwRelatedData = k.downloadManager.CreateDownload(relatedUrl);
                yield return StartCoroutine(wwwRelatedData.WaitForDownload());

                // The first failure falls through to a second attempt instead of stopping.
                if (wwwRelatedData.error == null)
                    loaded = true;
                else
                {
                    // The retry prefixes a fixed host only when the configured address was
                    // relative; an absolute address is simply requested again. On this retry
                    // `relatedUrl` already carries the base URL from the first attempt, so for a
                    // relative address the fixed host goes in front of it.
                    if (!kUtils.HasProtocol(url))
                        relatedUrl = "http://www.galvodex.example" + relatedUrl;

                    wwwRelatedData = k.downloadManager.CreateDownload(relatedUrl);
                    yield return StartCoroutine(wwwRelatedData.WaitForDownload());

                    if (wwwRelatedData.error == null)
                        loaded = true;
                    else
                    {
                        // Clearing `wwwRelatedData` on this failure path lets a later
                        // `UpdateRelated` try again. No cache entry is written, so the next call
                        // for this language downloads once more.
                        Debug.LogError(kLogMessages.ERR_RELATED_DOWNLOAD_ERROR, this);
                        completed = true;
                        wwwRelatedData = null;
                        yield break;
                    }
                }

                // An empty body counts as success but adds no items.
                if (loaded == true && !kUtils.StringEmpty(wwwRelatedData.text))
                    ParseRelatedData(wwwRelatedData.text);

                completed = true;

                // The event is raised here only when the list came back empty, and it carries
                // `false`.
                if (HasRelated() == false)
                    k.events.DoRelatedUpdated(HasRelated());

                wwwRelatedData = null;
            }
            else
                yield break;

            // The list is cached even when it is empty, so an empty answer for a language is not
            // requested again.
            LanguageRelatedStruct tempRelatedLang = new LanguageRelatedStruct();
            tempRelatedLang.related = related;
            tempRelatedLang.langId = kData.language.id;
            relatedLangs = (LanguageRelatedStruct[])RuntimeServices.AddArrays(typeof(LanguageRelatedStruct), relatedLangs, new LanguageRelatedStruct[] { tempRelatedLang });

            // `DoShow` runs before thumbnails are loaded, so rows appear first and their images
            // fill in as downloads finish.
            if (_showWindow == true)
                DoShow();

            if (_showWindow == true || externalImagesLoaded == true)
                StartCoroutine(LoadExternalImages());
        }
    }

    /// <summary>
    /// Turns the reply into `RelatedStruct` items appended to `related`, passing each title and
    /// description through `GetAlternateLanguageText`. Any exception is swallowed, and items
    /// appended before it stay in the list.
    /// </summary>
    void ParseRelatedData(string _relatedText)
    {
        try
        {
            KeyValuePair<string, JsonData> entry;
            JsonData old = null;

            RelatedStruct relatedItem;

            // The raw text goes through `kJson.CleanJsonDataString` before LitJson parses it.
            JsonData json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(_relatedText));

            //backwards compatibility to format without types
            if (!kJson.JsonContainsKey(json, "TOOL")
                && !kJson.JsonContainsKey(json, "3D")
                && !kJson.JsonContainsKey(json, "VIDEO")
                && !kJson.JsonContainsKey(json, "CLIP")
                && !kJson.JsonContainsKey(json, "IMAGE")
                && !kJson.JsonContainsKey(json, "SOUND")
                && !kJson.JsonContainsKey(json, "MICROCURRICULUM"))
            {
                // In the untyped layout every top-level key is one item, all of them treated as
                // scenes, kept in reply order with no weighting.
                foreach (KeyValuePair<string, JsonData> item in json)
                {
                    entry = item;
                    old = entry.Value;

                    relatedItem = new RelatedStruct();
                    relatedItem.JsonToObject(entry.Key, entry.Value, RelatedType.Scene);

                    relatedItem.title = k.languageData.GetAlternateLanguageText(relatedItem.title);
                    relatedItem.rawDescription = k.languageData.GetAlternateLanguageText(relatedItem.rawDescription);

                    related = (RelatedStruct[])RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedItem });
                }
            }
            else
            {
                // Tools come first and are kept in reply order regardless of weight.
                if (kJson.JsonContainsKey(json, "TOOL"))
                {
                    foreach (KeyValuePair<string, JsonData> item in json["TOOL"])
                    {
                        entry = item;
                        old = entry.Value;

                        relatedItem = new RelatedStruct();
                        relatedItem.JsonToObject(entry.Key, entry.Value, RelatedType.Tool);

                        relatedItem.title = k.languageData.GetAlternateLanguageText(relatedItem.title);
                        relatedItem.rawDescription = k.languageData.GetAlternateLanguageText(relatedItem.rawDescription);

                        related = (RelatedStruct[])RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedItem });
                    }
                }

                // Ranks the other types by weight from 5 down to 1. Each pass walks every section
                // again and keeps only the entries whose weight equals the pass number. Example: a
                // video of weight 5 comes before a 3D item of weight 4. Within one weight the
                // order is 3D, microcurriculum, video, clip, sound, image. Entries whose weight is
                // outside 1 to 5 are never added.
                for (int i = 5; i > 0; i--)
                {
                    if (kJson.JsonContainsKey(json, "3D"))
                        foreach (KeyValuePair<string, JsonData> item in json["3D"])
                        {
                            entry = item;
                            old = entry.Value;

                            relatedItem = new RelatedStruct();
                            relatedItem.JsonToObject(entry.Key, entry.Value, RelatedType.Scene);

                            relatedItem.title = k.languageData.GetAlternateLanguageText(relatedItem.title);
                            relatedItem.rawDescription = k.languageData.GetAlternateLanguageText(relatedItem.rawDescription);

                            // Every entry is built and translated on each of the five passes; only
                            // the matching pass appends it.
                            if (relatedItem.GetWeight() == i)
                                related = (RelatedStruct[])RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedItem });
                        }

                    if (kJson.JsonContainsKey(json, "MICROCURRICULUM"))
                        foreach (KeyValuePair<string, JsonData> item in json["MICROCURRICULUM"])
                        {
                            entry = item;
                            old = entry.Value;

                            relatedItem = new RelatedStruct();
                            relatedItem.JsonToObject(entry.Key, entry.Value, RelatedType.Microcurriculum);

                            relatedItem.title = k.languageData.GetAlternateLanguageText(relatedItem.title);
                            relatedItem.rawDescription = k.languageData.GetAlternateLanguageText(relatedItem.rawDescription);

                            if (relatedItem.GetWeight() == i)
                                related =
                                    (RelatedStruct[])RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedItem });
                        }

                    if (kJson.JsonContainsKey(json, "VIDEO"))

                        foreach (KeyValuePair<string, JsonData> item in json["VIDEO"])
                        {
                            entry = item;
                            old = entry.Value;

                            relatedItem = new RelatedStruct();
                            relatedItem.JsonToObject(entry.Key, entry.Value, RelatedType.Video);

                            relatedItem.title = k.languageData.GetAlternateLanguageText(relatedItem.title);
                            relatedItem.rawDescription = k.languageData.GetAlternateLanguageText(relatedItem.rawDescription);

                            if (relatedItem.GetWeight() == i)
                                related = (RelatedStruct[])RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedItem });
                        }

                    if (kJson.JsonContainsKey(json, "CLIP"))
                        foreach (KeyValuePair<string, JsonData> item in json["CLIP"])
                        {
                            entry = item;
                            old = entry.Value;

                            relatedItem = new RelatedStruct();
                            relatedItem.JsonToObject(entry.Key, entry.Value, RelatedType.Clip);

                            relatedItem.title = k.languageData.GetAlternateLanguageText(relatedItem.title);
                            relatedItem.rawDescription = k.languageData.GetAlternateLanguageText(relatedItem.rawDescription);

                            if (relatedItem.GetWeight() == i)
                                related = (RelatedStruct[])RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedItem });
                        }

                    if (kJson.JsonContainsKey(json, "SOUND"))
                        foreach (KeyValuePair<string, JsonData> item in json["SOUND"])
                        {
                            entry = item;
                            old = entry.Value;

                            relatedItem = new RelatedStruct();
                            relatedItem.JsonToObject(entry.Key, entry.Value, RelatedType.Sound);

                            relatedItem.title = k.languageData.GetAlternateLanguageText(relatedItem.title);
                            relatedItem.rawDescription = k.languageData.GetAlternateLanguageText(relatedItem.rawDescription);

                            if (relatedItem.GetWeight() == i)
                                related = (RelatedStruct[])RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedItem });
                        }

                    if (kJson.JsonContainsKey(json, "IMAGE"))
                        foreach (KeyValuePair<string, JsonData> item in json["IMAGE"])
                        {
                            entry = item;
                            old = entry.Value;

                            relatedItem = new RelatedStruct();
                            relatedItem.JsonToObject(entry.Key, entry.Value, RelatedType.Image);

                            relatedItem.title = k.languageData.GetAlternateLanguageText(relatedItem.title);
                            relatedItem.rawDescription = k.languageData.GetAlternateLanguageText(relatedItem.rawDescription);

                            if (relatedItem.GetWeight() == i)
                                related = (RelatedStruct[])RuntimeServices.AddArrays(typeof(RelatedStruct), related, new RelatedStruct[] { relatedItem });
                        }
                }
            }
        }

        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Downloads one thumbnail per item in turn from its `imageUrl`, waiting for each before the
    /// next, and stores the resulting texture on the item. It runs only if
    /// `settings/relatedImgAddress` exists; here `kData.service` is checked before `kData.dbinit`,
    /// the reverse of the other lookups.
    /// </summary>
    IEnumerator LoadExternalImages()
    {
        if (kJson.JsonContainsKey(kData.service, "settings/relatedImgAddress"))
        {
            if (related.Length > 0)
                for (int i = 0; i < related.Length; i++)
                    if (!RuntimeServices.EqualityOperator(related[i], null))
                    {
                        // Items are copied into a local before the download starts; the result is
                        // still written back through `related[i]`.
                        RelatedStruct _thumb = related[i];
                        DownloadStruct www_thumb = null;

                        www_thumb = k.downloadManager.CreateDownload(_thumb.imageUrl);
                        yield return StartCoroutine(www_thumb.WaitForDownload());
                        // If `related` is replaced while this coroutine waits, this index refers
                        // to the new array.
                        related[i].image = www_thumb.GetTexture();
                    }

            externalImagesLoaded = true;
        }

        else if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedImgAddress"))
        {
            // Same loop as above, used when only `kData.dbinit` names the image address.
            if (related.Length > 0)
                for (int i = 0; i < related.Length; i++)
                    if (!RuntimeServices.EqualityOperator(related[i], null))
                    {
                        RelatedStruct _thumb = related[i];
                        DownloadStruct www_thumb = null;

                        www_thumb = k.downloadManager.CreateDownload(_thumb.imageUrl);
                        yield return StartCoroutine(www_thumb.WaitForDownload());
                        related[i].image = www_thumb.GetTexture();
                    }

            externalImagesLoaded = true;
        }
        else
            Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, this);
    }

    /// <summary>
    /// Looks up each type icon and the shared background by skin name; it is called only from
    /// `OnSkinChanged` here.
    /// </summary>
    void LoadTextures()
    {
        imageRelatedType3D = k.skinManager.LoadTextureFromSkin("GUI Related Type 3D");
        imageRelatedTypeTool = k.skinManager.LoadTextureFromSkin("GUI Related Type Tool");
        imageRelatedTypeClip = k.skinManager.LoadTextureFromSkin("GUI Related Type Clip");
        imageRelatedTypeImage = k.skinManager.LoadTextureFromSkin("GUI Related Type Image");
        imageRelatedTypeSound = k.skinManager.LoadTextureFromSkin("GUI Related Type Sound");
        imageRelatedTypeVideo = k.skinManager.LoadTextureFromSkin("GUI Related Type Video");
        imageRelatedTypeMicrocurriculum = k.skinManager.LoadTextureFromSkin("GUI Related Type Microcurriculum");
        imageRelatedTypeBackground = k.skinManager.LoadTextureFromSkin("GUI Related Type Background");
    }

    /// <summary>
    /// Draws the list only after initialization, a successful download and completion. Each item
    /// becomes a horizontal row; with `isRTL` the text column comes before the thumbnail. The same
    /// pass handles clicks and records each row's rect for hit testing.
    /// </summary>
    override protected void Content(bool isRTL, Event _event)
    {
        base.Content(isRTL, _event);

        if (initialized && loaded && completed)
        {
            // A fixed height on this style also sets the height left for the description below the
            // title.
            GUIStyle imageStyle = GUI.skin.GetStyle("Related Image");

            for (int i = 0; i < related.Length; i++)
            {
                RelatedStruct relatedStruct = related[i];
                Texture2D typeTexture = null;

                // Chooses the overlay icon for the item type; a type with no case leaves it null,
                // and then no icon is drawn.
                switch (relatedStruct.type)
                {
                    case RelatedType.Scene:
                        typeTexture = imageRelatedType3D;
                        break;
                    case RelatedType.Tool:
                        typeTexture = imageRelatedTypeTool;
                        break;
                    case RelatedType.Microcurriculum:
                        typeTexture = imageRelatedTypeMicrocurriculum;
                        break;
                    case RelatedType.Video:
                        typeTexture = imageRelatedTypeVideo;
                        break;
                    case RelatedType.Clip:
                        typeTexture = imageRelatedTypeClip;
                        break;
                    case RelatedType.Image:
                        typeTexture = imageRelatedTypeImage;
                        break;
                    case RelatedType.Sound:
                        typeTexture = imageRelatedTypeSound;
                        break;
                }

                // These are assigned before the labels are laid out, so `relatedDescriptionStyle`
                // is set by the time `Update` needs it.
                pageRelatedStyle = new GUIStyle("Page Light");
                pageContentStyle = new GUIStyle("Page Light Content");
                relatedTitleStyle = new GUIStyle("Related Label");
                relatedDescriptionStyle = new GUIStyle("Related Label Description");

                GUILayout.BeginHorizontal(string.Empty, "Related");
                {
                    if (isRTL)
                    {
                        GUILayout.BeginVertical(string.Empty, "Related Title");
                        {
                            GUILayout.Label(relatedStruct.title, relatedTitleStyle);

                            if (_event.type == EventType.Repaint)
                            {
                                // Runs only on repaint, where layout rects are valid. The area
                                // under the title is the image height minus the title height.
                                // Example: a fixed height of 100 and a title of 20 leave a box of
                                // 80. A changed size flags the item so `Update` shortens its text
                                // again.
                                Rect tmp = GUILayoutUtility.GetLastRect();

                                tmp.height = imageStyle.fixedHeight - tmp.height;

                                if (relatedStruct.descriptionRect.width != tmp.width
                                    || relatedStruct.descriptionRect.height != tmp.height)
                                {
                                    // The local refers to the same item object as `related[i]`,
                                    // because the type can be set to null, so this write is seen
                                    // by `Update`.
                                    relatedStruct.descriptionRect = tmp;
                                    relatedStruct.descriptionUpdated = true;
                                }
                            }

                            GUILayout.Label(relatedStruct.description, relatedDescriptionStyle);
                            GUILayout.FlexibleSpace();

                            // A separator follows every item except the last. The last one gets
                            // one only when `contentScrollRect.height` is at most
                            // `contentEntireRect.height`.
                            if ((contentScrollRect.height <= contentEntireRect.height && i == related.Length - 1)
                                || i < related.Length - 1)
                                GUILayout.Box(string.Empty, "Related Separator");
                        }
                        GUILayout.EndVertical();

                        if (relatedStruct.image != null)
                        {
                            // The empty box reserves the thumbnail's layout space; the texture is
                            // then drawn inside its padding.
                            GUILayout.Box(string.Empty, imageStyle);
                            Rect tmp = GUILayoutUtility.GetLastRect();
                            GUI.DrawTexture(new Rect(tmp.x + imageStyle.padding.left,
                                                     tmp.y + imageStyle.padding.top,
                                                     tmp.width - imageStyle.padding.left - imageStyle.padding.right,
                                                     tmp.height - imageStyle.padding.top - imageStyle.padding.bottom),
                                            relatedStruct.image);

                            // The background strip and the type icon sit at the bottom-left of the
                            // padded area. Example: box y 10, height 100, bottom padding 5, icon
                            // 20 high gives y = 10 + 100 - 25 = 85.
                            if (imageRelatedTypeBackground != null)
                                GUI.DrawTexture(new Rect(tmp.x + imageStyle.padding.left,
                                                         tmp.y + tmp.height - (imageStyle.padding.bottom + imageRelatedTypeBackground.height),
                                                         imageRelatedTypeBackground.width,
                                                         imageRelatedTypeBackground.height),
                                                imageRelatedTypeBackground);

                            if (typeTexture != null)
                                GUI.DrawTexture(new Rect(tmp.x + imageStyle.padding.left,
                                                         tmp.y + tmp.height - (imageStyle.padding.bottom + typeTexture.height),
                                                         typeTexture.width,
                                                         typeTexture.height),
                                                typeTexture);
                        }
                    }
                    else
                    {
                        // Left-to-right order: thumbnail first, then the text column, with the
                        // same drawing and measuring as the mirrored branch.
                        if (relatedStruct.image != null)
                        {
                            GUILayout.Box(string.Empty, imageStyle);
                            Rect rect = GUILayoutUtility.GetLastRect();
                            GUI.DrawTexture(new Rect(rect.x + imageStyle.padding.left,
                                                     rect.y + imageStyle.padding.top,
                                                     rect.width - imageStyle.padding.left - imageStyle.padding.right,
                                                     rect.height - imageStyle.padding.top - imageStyle.padding.bottom),
                                            relatedStruct.image);

                            if (imageRelatedTypeBackground != null)
                                GUI.DrawTexture(new Rect(rect.x + imageStyle.padding.left,
                                                         rect.y + rect.height - (imageStyle.padding.bottom + imageRelatedTypeBackground.height),
                                                         imageRelatedTypeBackground.width,
                                                         imageRelatedTypeBackground.height),
                                                imageRelatedTypeBackground);

                            if (typeTexture != null)
                                GUI.DrawTexture(new Rect(rect.x + imageStyle.padding.left,
                                                         rect.y + rect.height - (imageStyle.padding.bottom + typeTexture.height),
                                                         typeTexture.width,
                                                         typeTexture.height),
                                                typeTexture);
                        }

                        GUILayout.BeginVertical(string.Empty, "Related Title");
                        {
                            GUILayout.Label(relatedStruct.title, relatedTitleStyle);

                            if (_event.type == EventType.Repaint)
                            {
                                Rect tmp = GUILayoutUtility.GetLastRect();

                                tmp.height = imageStyle.fixedHeight - tmp.height;

                                if (relatedStruct.descriptionRect.width != tmp.width
                                    || relatedStruct.descriptionRect.height != tmp.height)
                                {
                                    relatedStruct.descriptionRect = tmp;
                                    relatedStruct.descriptionUpdated = true;
                                }
                            }

                            GUILayout.Label(relatedStruct.description, relatedDescriptionStyle);
                            GUILayout.FlexibleSpace();

                            if ((contentScrollRect.height <= contentEntireRect.height && i == related.Length - 1)
                                || i < related.Length - 1)
                                GUILayout.Box(string.Empty, "Related Separator");
                        }
                        GUILayout.EndVertical();
                    }
                }
                GUILayout.EndHorizontal();

                // Clicks are handled only after the row rect is known, while the page is fully
                // open and not scrolling; in any other state a pending press is dropped.
                if (relatedStruct.rect != kConstants.NULLRECT
                    && !isScrolling
                    && pageState == PageState.Opened)
                {
                    // A left press is recorded only once `kGlobals.sceneStarted` is set; the
                    // release check does not test that flag again.
                    if (_event.type == EventType.MouseDown
                        && _event.button == 0
                        && relatedStruct.rect.Contains(_event.mousePosition)
                        && kGlobals.sceneStarted)
                    {
                        clickedRelated = relatedStruct;
                    }
                    else if (_event.type == EventType.MouseUp
                             && _event.button == 0
                             && clickedRelated == relatedStruct
                             && relatedStruct.rect.Contains(_event.mousePosition))
                    {
                        // Scene items open either through the access manager request (when
                        // `kGlobals.telrilia` is off and `GetUsingGalvodexApi` returns true) or
                        // through the related-execute event.
                        if (relatedStruct.type == RelatedType.Scene)
                        {
                            if (!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi())
                            {
                                object[] _params = new object[] { };

                                // The request receives a one-element array that holds the item.
                                _params = (object[])RuntimeServices.AddArrays(typeof(object), _params, new object[] { relatedStruct as object });

                                StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenRelated(_params));
                            }
                            else
                                k.events.DoExecuteRelated(relatedStruct);
                        }
                        else
                            if (kGlobals.telrilia)
                        {
                            // For other types in telrilia mode, the item id and the active
                            // language are registered, then a message is sent; otherwise a browser
                            // opens the base URL joined to the item `url` with a slash.
                            k.telriLiaJsonInspector.AddLexiconItemOpenFunction(relatedStruct.id, kData.language.id);

                            k.service.SendMsgToTelriLia();
                        }
                        else
                            Application.OpenURL(k.dataSource.GetBaseUrl() + "/" + relatedStruct.url);

                        // Cleared after handling so the next release needs a new press.
                        clickedRelated = null;
                    }
                }
                else
                    clickedRelated = null;

                // The row rect is taken once, from the whole horizontal group, on a repaint after
                // `guiUpdated`, and stays fixed until `ResetRects` sets it back to null.
                if (guiUpdated
                    && relatedStruct.rect == kConstants.NULLRECT
                    && _event.type == EventType.Repaint)
                    relatedStruct.rect = GUILayoutUtility.GetLastRect();
            }
        }
    }

    /// <summary>
    /// Drops any pending press so that re-enabling the page cannot finish an old click.
    /// </summary>
    public override void OnDisable()
    {
        clickedRelated = null;
        base.OnDisable();
    }

    public override void OnLanguageChanged(object[] _params)
    {
        base.OnLanguageChanged(_params);
    }

    /// <summary>
    /// Skin metrics may change row sizes, so the stored rects are reset and re-measured on the next
    /// repaint, and the icons are reloaded from the new skin.
    /// </summary>
    public override void OnSkinChanged(object[] _params)
    {
        base.OnSkinChanged(_params);

        ResetRects();
        LoadTextures();
    }

    public override void OnExternalLoaded(object[] _params)
    {
    }

    public override void Main()
    {
    }
}
