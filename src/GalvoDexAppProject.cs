/*
 * Drives one project tile in a list: it fills images, texts and the play, favorite and gift
 * markers from its GalvoDex3DContainer, and starts playback or the details view. Update runs
 * InitProject once the container is non-empty; that sets the markers and, for special tiles, crops
 * the full image. Play runs a coroutine that pings the server and, from the result, takes a load,
 * access-check, network-dialog or offline path. runningPlayCheck blocks overlapping runs. Played
 * and favorite state come from space-separated key lists on app.controller, each key being
 * sceneId#lexikonID.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GalvoDexAppProject : MonoBehaviour
{
    /// <summary>
    /// Set once the Update-driven init has fired, so InitProject is not rerun every frame.
    /// </summary>
    bool projectInitialized;
    public Image thumbnail;
    public GalvoDex3DContainer container;
    public Text title, description;
    public Image mainImage;
    public GameObject play, played, giftImage;
    public Image favImage;
    public GameObject center;
    public float centerTreshold;
    public bool initComplete;
    /// <summary>
    /// When false, CallDetailsSetup does nothing, but SuggestionDetailsSetup ignores it.
    /// </summary>
    public bool hasDetails = true;
    /// <summary>
    /// Makes SetSpecial replace mainImage with a crop of the container's full image.
    /// </summary>
    public bool isSpecial;
    public bool mobileNet = true;
    /// <summary>
    /// Blocks both the Update-driven init and InitProject itself.
    /// </summary>
    public bool skipInit;

    bool checkingInternetConnection;
    /// <summary>
    /// Guards Play3DScene against overlapping runs; it is cleared only when the coroutine reaches
    /// its end.
    /// </summary>
    public bool runningPlayCheck;

    public GalvoDexAppProject()
    {
    }

    public virtual void Awake()
    {
        // Falls back to the first direct child named thumbnail. Deeper descendants are not
        // searched, and thumbnail stays null if no child matches.
        if (thumbnail == null)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.name == "thumbnail")
                {
                    thumbnail = transform.GetChild(i).gameObject.GetComponent<Image>();
                    break;
                }
            }
        }
    }

    public virtual void SetImage()
    {
        SetImage(null);
    }

    /// <summary>
    /// Container images win over the argument, in the order icon, small, full. The passed sprite is
    /// used only when all three are null, so SetImage() with no argument then clears mainImage.
    /// </summary>
    public virtual void SetImage(Sprite sprite)
    {
        Sprite newSprite = sprite;
        if (container.iconImage != null)
            newSprite = container.iconImage;
        else if (container.smallImage != null)
            newSprite = container.smallImage;
        else if (container.fullImage != null)
            newSprite = container.fullImage;
        mainImage.sprite = newSprite;
    }

    public virtual void Update()
    {
            // projectInitialized is set before InitProject runs, so init is tried only once even
            // if it fails partway.
            if (!projectInitialized && !container.IsNullOrEmpty() && !skipInit)
            {
                projectInitialized = true;
                InitProject();
            }
    }

    public virtual void Play()
    {
        StartCoroutine(Play3DScene());
    }

    IEnumerator Play3DScene()
    {
        // A second Play while a check is running only logs and returns.
        if (!runningPlayCheck)
        {
            runningPlayCheck = true;
            yield return StartCoroutine(app.loading.SetBackgroundImmediate(false));
            app.manager.SetLoading("Play");
            // Connection state is refreshed before every play, and the branches below read its
            // result.
            yield return StartCoroutine(app.server.CheckInternetConnection(app.server.CreateUrl() + "/ping.php"));
            if (app.server.internet.online)
            {
                // This test comes before IsMobile, so a connection that matches both is handled
                // here.
                if (app.server.internet.IsMobileAndPlay() || app.server.internet.IsWifi())
                {
                    // Non-MOZ scenes go through the access check, which this coroutine waits for;
                    // the Play loading flag is not cleared here.
                    if (container.category != CatType.MOZ)
                        yield return StartCoroutine(app.access.CheckSceneAccessForGalvodexApp(container));
                    else
                    {
                        if (app.manager.IsLoading("Play"))
                            app.manager.SetLoading(false, "Play");
                        // Started without yield, so runningPlayCheck clears before the 3D load
                        // finishes.
                        StartCoroutine(app.manager.Load3D(container));
                    }
                }
                else if (app.server.internet.IsMobile())
                {
                    if (app.manager.IsLoading("Play"))
                        app.manager.SetLoading(false, "Play");
                    app.server.ShowNetDialog(container);
                }
                else
                {
                    if (app.manager.IsLoading("Play"))
                        app.manager.SetLoading(false, "Play");
                    RenderSharp.Debug.Log(app.server.internet.internetType.ToString());
                }
            }
            else
            {
                // Offline mode decides access locally, and the Play loading flag is cleared
                // whether or not the load starts.
                if (app.offline.IsOfflineModeActivated())
                {
                    if (app.offline.HasAccess(container))
                        StartCoroutine(app.manager.Load3D(container));
                    else
                        app.utilities.PopToast("offline_expired", 3);
                    app.manager.SetLoading(false, "Play");
                }
                else
                {
                    app.manager.SetLoading(false, "Play");
                    // Without offline mode, the coroutine only waits for the loading panel before
                    // releasing the guard.
                    yield return StartCoroutine(app.loading.WaitForLoadingPanel());
                }
            }
            runningPlayCheck = false;
        }
        else
            RenderSharp.Debug.Log("Check already running");
    }

    public virtual void SetProjectTexts()
    {
        // Alignment is reversed for both languages. The RTL branch wraps each text to its own rect
        // width, using the description's style for both.
        m3DStatic.RevereseTextAlignment(title);
        m3DStatic.RevereseTextAlignment(description);
        if (app.language.isRTL)
        {
            var style = m3DStatic.GetDefaultStyle(description);
            title.text = kConverter.TextToRTL(container.title, title.rectTransform.rect.width, style, false, false, true, null);
            description.text = kConverter.TextToRTL(container.description, description.rectTransform.rect.width, style, false, false, true, null);
        }
        else
        {
            // Shortens each text with dots so it fits its rect.
            title.text = m3DStatic.FitTextToRectWithDots(container.title, title);
            description.text = m3DStatic.FitTextToRectWithDots(container.description, description);
        }
    }

    /// <summary>
    /// Checks skipInit again because this method is public and can be called directly. initComplete
    /// becomes true as soon as SetSpecial first yields, which can be before its image load and crop
    /// are done.
    /// </summary>
    public virtual void InitProject()
    {
        if(!skipInit)
        {
            if (container.isFree)
                giftImage.SetActive(true);
            SetPlayed();
            SetFavorites();
            StartCoroutine(SetSpecial());
            initComplete = true;
        }
    }

    public virtual IEnumerator SetSpecial()
    {
        // The crop is 95% of the largest region with mainImage's aspect ratio that fits inside the
        // texture.
        float zoom = 0.95f;
        if (isSpecial)
        {
            if (!container.fullImage)
                yield return StartCoroutine(app.model.LoadImage(container, this, ImageType.full));
            
            // Crops a copy of the texture, so container.fullImage keeps its own texture untouched.
            Texture2D _texture = (Texture2D)Instantiate(container.fullImage.texture);
            Rect mainrect = mainImage.rectTransform.rect;
            float aspect = mainrect.height/mainrect.width;
            float cropWidth = Mathf.Min(_texture.width, _texture.height / aspect) * zoom;
            float cropHeight = cropWidth * aspect;
            // Example: a 1000x800 texture with a 200x100 rect gives aspect 0.5, cropWidth
            // min(1000, 1600)*0.95 = 950, cropHeight 475 and y = min(250, 325) = 250. The second
            // term keeps the crop's top inside the texture, and x is always 0.
            var newRect = new Rect(0, Mathf.Min(_texture.width * aspect * 0.5f, _texture.height - cropHeight), cropWidth, cropHeight);
            _texture.wrapMode = TextureWrapMode.Clamp;
            mainImage.sprite = Sprite.Create(_texture, newRect, new Vector2(0.5f, 0.5f));
        }
    }

    public virtual void SetPlayed()
    {
        // The key is sceneId#lexikonID, so ids 12 and 3 give 12#3, matched as a whole entry of the
        // space-separated played list. The container and controller checks come first so later
        // terms don't read through null, and empty ids always show play.
        if (container != null && container.title != string.Empty && app.controller && m3DStatic.ArrayContains(app.controller.played.Split(' '), container.sceneId + "#" + container.lexikonID) && container.sceneId != string.Empty && container.lexikonID != string.Empty)
        {
            play.SetActive(false);
            played.SetActive(true);
        }
        else
        {
            play.SetActive(true);
            played.SetActive(false);
        }
    }

    public virtual void SetFavorites()
    {
        // With either id empty, the icon color is left unchanged.
        if (container.sceneId != string.Empty && container.lexikonID != string.Empty)
        {
            if (m3DStatic.ArrayContains(app.controller.favorites.Split(' '), container.sceneId + "#" + container.lexikonID))
                favImage.color = new Color32(252, 154, 38, 255);
            else
                favImage.color = new Color32(164, 164, 164, 255);
        }
    }

    public virtual void Favorites()
    {
        // Ignored while anything is loading.
        if (!app.manager.IsLoading())
        {
            // Removal takes the key string, while AddFavorite receives the whole container.
            if (m3DStatic.ArrayContains(app.controller.favorites.Split(' '), container.sceneId + "#" + container.lexikonID))
                app.controller.RemoveFavorite(container.sceneId + "#" + container.lexikonID);
            else
                app.controller.AddFavorite(container);

            // Refreshes the icon color from the updated list.
            SetFavorites();
        }
    }

    public virtual void CallDetailsSetup()
    {
        // Details open only for tiles with details and only when nothing is loading.
        if(hasDetails)
        {
            if(!app.manager.IsLoading())
            {
                DetailsSetup();
            }
        }
    }

    public virtual void DetailsSetup()
    {
        // Uses the online state from the last connection check; no new ping is made here. Offline
        // without offline mode does nothing.
        if(app.server.internet.online)
            app.details.CallDetailsLoading(container);

        else
        {
            if(app.offline.IsOfflineModeActivated())
                app.offline.ShowOfflineDialog();
        }
    }

    public virtual void CallSuggestionDetailsSetup()
    {
        SuggestionDetailsSetup();
    }

    /// <summary>
    /// Starts details loading directly, skipping the hasDetails, loading and online checks used by
    /// the other path.
    /// </summary>
    public virtual void SuggestionDetailsSetup()
    {
        StartCoroutine(app.details.StartDetailsLoading(container));
    }

    public virtual void SetShare()
    {
        if (!app.manager.IsLoading())
        {
            // Link form: server base URL, language id, then the container's extraItemName, joined
            // with slashes; built only when nothing is loading.
            string share = app.server.CreateUrl() + "/" + app.manager.languageId + "/" + container.extraItemName;
        }
    }
}
