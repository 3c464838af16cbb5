/*
 * Builds the help page's entries from language service data and draws each one with GUILayout
 * according to its style string. UpdateTexts reads one of two layouts. The "contentsDesktop"
 * layout is an array filtered by an optional scene id. The "contents" layout is keyed by id, with
 * the scene id and platform postfix inside the key, and its entries can borrow text or images from
 * sibling keys. Content runs on every GUI event and calls GUIDrawContent for each entry. The rect
 * each entry records on Repaint drives link clicks and a three-press toggle of k.systemInfo, with
 * clickedContent as press state shared across all entries.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Debug = RenderSharp.Debug;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/HelpPage")]
public class kHelpPage : kPage {
    /// <summary>
    /// Entries in display order; UpdateTexts rebuilds this from empty and appends one entry at a
    /// time.
    /// </summary>
    private HelpContent[] contents;

    /// <summary>
    /// Entry that got the last left mouse-down; a mouse-up acts only on that same entry, so
    /// dragging a press onto another entry does nothing.
    /// </summary>
    private HelpContent clickedContent;
    /// <summary>
    /// Count of quick presses on the marker entry; reset once the shared timer passes 1 or the
    /// pointer rests on another entry.
    /// </summary>
    private int systemInfoClickCounter = 0;

    /// <summary>
    /// Stays empty when the service links have no supportAddress key.
    /// </summary>
    private string supportUrl;

    public kHelpPage() {
        this.contents = new HelpContent[0];
        this.supportUrl = string.Empty;
    }

    /// <summary>
    /// Assigned after base.Awake, so this id is the one that remains.
    /// </summary>
    public override void Awake() {
        base.Awake();
        this.id = kConstants.PAGE_ID_HELP;
    }

    /// <summary>
    /// Texts and URL load only while initialized is false; base.Initialize runs on every call.
    /// </summary>
    public override void Initialize() {
        if (!this.initialized) {
            this.UpdateTexts();

            if (kJson.JsonContainsKey(kData.service["links"], "supportAddress")) {
                this.supportUrl = k.dataSource.GetBaseUrl() + kJson.JsonToString(kData.service["links"]["supportAddress"]);
            }
        }

        base.Initialize();
    }

    public override void OnEnable() {
        if (this.contents.Length == 0)
            this.UpdateTexts();
    }

    public override void UpdateTexts() {
        this.contents = new HelpContent[0];

        int i = 0;

        // "contents" is used when present under help, otherwise "contentsDesktop". Note the branch
        // below reads "contentsDesktop" as an array and "contents" as an object keyed by id.
        string contentsKey = "contents";
        if (!kJson.JsonContainsKey(kData.language.service, "help/" + contentsKey))
            contentsKey = "contentsDesktop";

        if (kJson.JsonContainsKey(kData.language.service, "help")) {
            try {
                LitJson.JsonData contentsArray = null;
                HelpContent contentObject = null;

                if (!kUtils.StringsEqual(contentsKey, "contents")) {
                    contentsArray = kData.language.service["help"];

                    for (i = 0; i < contentsArray[contentsKey].Count; i++) {
                        // Keeps entries without nolang_sceneId, and entries whose nolang_sceneId
                        // equals the current kData.sceneId.
                        if (!kJson.JsonContainsKey(contentsArray[contentsKey][i], "nolang_sceneId") || (kJson.JsonContainsKey(contentsArray[contentsKey][i], "nolang_sceneId") && kUtils.StringsEqual(kJson.JsonToString(contentsArray[contentsKey][i]["nolang_sceneId"]), kData.sceneId))) {
                            contentObject = new HelpContent();
                            contentObject.JsonToObject(contentsArray[contentsKey][i]);
                            // AddArrays returns a new array with the entry appended, so contents
                            // is replaced on every add.
                            this.contents = (HelpContent[]) RuntimeServices.AddArrays(typeof(HelpContent), this.contents, new HelpContent[] { contentObject });
                        }
                    }
                } else {
                    contentsArray = kData.language.service["help"][contentsKey];
                    // Display order follows the enumeration order of the object's entries.
                    foreach (System.Collections.Generic.KeyValuePair<string, LitJson.JsonData> item in contentsArray) {
                        // A malformed item is skipped silently and the rest still load.
                        try {
                            string id = item.Key;

                            LitJson.JsonData contentData = item.Value;
                            contentObject = new HelpContent();

                            // The key is split on '_'. With a mobile or desktop postfix as the
                            // last segment, the scene id is every segment except the first and the
                            // last two. For example, "a_my_scene_b_desktop" gives "my_scene".
                            // Without a postfix, the first and last segments are dropped instead.
                            // Keys too short for that pattern are not filtered by scene.
                            string[] idArray = id.Split(new char[] { '_' });
                            string sceneIdFromContent = string.Empty;
                            bool isMobileItem = false;
                            if (kUtils.StringsEqual(idArray[idArray.Length - 1], kConstants.HELP_ITEM_POSTFIX_MOBILE) || kUtils.StringsEqual(idArray[idArray.Length - 1], kConstants.HELP_ITEM_POSTFIX_DESKTOP))
                                isMobileItem = true;

                            if (idArray.Length >= (!isMobileItem ? 3 : 4)) {
                                for (i = 1; i < idArray.Length - (!isMobileItem ? 1 : 2); i++)
                                    sceneIdFromContent += idArray[i] + (i < idArray.Length - (!isMobileItem ? 2 : 3) ? "_" : string.Empty);

                                if (!kUtils.StringsEqual(sceneIdFromContent, kData.sceneId))
                                    continue;
                            }

                            // Mobile-postfix entries are always left out, after the scene filter.
                            if (kUtils.StringsEqual(idArray[idArray.Length - 1], kConstants.HELP_ITEM_POSTFIX_MOBILE)) {
                                continue;
                            } else {
                                // A link key makes the whole entry come from the sibling entry
                                // that the link names.
                                if (kJson.JsonContainsKey(contentData, kConstants.HELP_ITEM_LINK)) {
                                    contentObject.JsonToObject(contentsArray[kJson.JsonToString(contentData[kConstants.HELP_ITEM_LINK])]);
                                } else {
                                    // Missing text or image keys are borrowed from the sibling
                                    // named by the link_text or link_image value. They are added
                                    // to this JSON object itself, so on later rebuilds the
                                    // Contains check already finds them.
                                    System.Collections.IDictionary contentDictionary = (System.Collections.IDictionary) contentData;
                                    if (!contentDictionary.Contains(kConstants.HELP_ITEM_LINK_POSTFIX_TEXT) && contentDictionary.Contains(kConstants.HELP_ITEM_LINK + "_" + kConstants.HELP_ITEM_LINK_POSTFIX_TEXT))
                                        contentDictionary.Add(kConstants.HELP_ITEM_LINK_POSTFIX_TEXT, contentsArray[kJson.JsonToString(contentData[kConstants.HELP_ITEM_LINK + "_" + kConstants.HELP_ITEM_LINK_POSTFIX_TEXT])][kConstants.HELP_ITEM_LINK_POSTFIX_TEXT]);
                                    if (!contentDictionary.Contains("nolang_" + kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE) && contentDictionary.Contains(kConstants.HELP_ITEM_LINK + "_" + kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE))
                                        contentDictionary.Add("nolang_" + kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE, contentsArray[kJson.JsonToString(contentData[kConstants.HELP_ITEM_LINK + "_" + kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE])]["nolang_" + kConstants.HELP_ITEM_LINK_POSTFIX_IMAGE]);
                                    contentObject.JsonToObject(contentData);
                                }

                                this.contents = (HelpContent[]) RuntimeServices.AddArrays(typeof(HelpContent), this.contents, new HelpContent[] { contentObject });
                            }
                        } catch (Exception) {
                        }
                    }
                }

                // GUIDrawContent records rects only while guiUpdated is true.
                this.guiUpdated = false;
            } catch (Exception) {
                Debug.Log(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG, this);
            }
        }
    }

    /// <summary>
    /// LoadImage also resets each rect, so entries are measured again.
    /// </summary>
    public override void UpdateImages() {
        foreach (HelpContent item in this.contents) {
            item.LoadImage();
        }
    }

    /// <summary>
    /// Example: a Title "Help" followed by a Label "Use arrows" gives "Help. Use arrows ".
    /// </summary>
    public override string GetContentRawTexts() {
        string result = string.Empty;

        foreach (HelpContent item in this.contents) {
            if (item.style == "Title" || item.style == "Subtitle")
                result += item.rawText + ". ";
            else
                result += item.rawText + " ";
        }

        return result;
    }

    //* Private methods
    private void OpenURL(string url) {
        try {
            url = url.Trim();
            if (url.IndexOf("@") > -1) {
                // Email link
                string generalLingo = kJson.JsonToString(kData.language.dbinit["title"]);
                Application.OpenURL("mailto:" + url + "?subject=" + generalLingo);
            } else if (url.IndexOf(kConstants.PROTOCOL_HTTP) == 0 || url.IndexOf(kConstants.PROTOCOL_HTTPS) == 0 || url.IndexOf(kConstants.PROTOCOL_FILE) == 0) {
                Application.OpenURL(url);
            } else
                Application.OpenURL(kConstants.PROTOCOL_HTTP + url);
        } catch (Exception) {
            Debug.LogError(kLogMessages.ERR_URL_CANNOT_OPEN, this);
        }
    }

    //* Update methods
    protected override void Content(bool isRTL, Event _event) {
        base.Content(isRTL, _event);

        for (int i = 0; i < contents.Length; i++) {
            HelpContent content = contents[i];
            this.GUIDrawContent(content, isRTL, _event);
        }
    }

    /// <summary>
    /// Unknown styles draw no control of their own, but still run the rect and marker handling
    /// below.
    /// </summary>
    private void GUIDrawContent(HelpContent content, bool isRTL, Event _event) {
        switch (content.style) {
            case "Image":
                // An Image entry without a loaded texture draws nothing.
                if (content.image) {
                    GUILayout.BeginHorizontal(string.Empty, "Help Paragraph");
                    GUILayout.FlexibleSpace();
                    GUILayout.Box(new GUIContent(content.image), "Help Image");
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                }
                break;
            case "Label":
                GUILayout.BeginHorizontal(string.Empty, "Help Paragraph");
                if (content.image) {
                    GUILayout.BeginHorizontal();
                    // Right-to-left mirrors the layout: flexible space first and the image last.
                    if (isRTL) {
                        // Image right, with text wrap
                        GUILayout.FlexibleSpace();
                        // The minimum height of the image, with flexible space above and below,
                        // centres the text vertically beside it.
                        GUILayout.BeginVertical(GUILayout.MinHeight(content.image.height));
                        GUILayout.FlexibleSpace();
                        GUILayout.Label(content.text, "Help Label");
                        GUILayout.FlexibleSpace();
                        GUILayout.EndVertical();
                        GUILayout.Box(new GUIContent(content.image), "Help Floated Image");
                    } else {
                        // Image left, with text wrap
                        GUILayout.Box(new GUIContent(content.image), "Help Floated Image");
                        GUILayout.BeginVertical(GUILayout.MinHeight(content.image.height));
                        GUILayout.FlexibleSpace();
                        GUILayout.Label(content.text, "Help Label");
                        GUILayout.FlexibleSpace();
                        GUILayout.EndVertical();
                        GUILayout.FlexibleSpace();
                    }
                    GUILayout.EndHorizontal();
                } else
                    GUILayout.Label(content.text, "Help Label");
                GUILayout.EndHorizontal();
                break;
            case "Label Center":
                GUILayout.BeginHorizontal(string.Empty, "Help Paragraph");
                GUILayout.Label(content.text, "Help Label Center");
                GUILayout.EndHorizontal();
                break;
            case "Link":
                // Building a new GUIStyle copies the skin's style, so changing fixedHeight leaves
                // the shared "Help Link" style untouched.
                GUIStyle _newLinkStyle = new GUIStyle("Help Link");
                _newLinkStyle.fixedHeight = Mathf.Floor(kGlobals.skinSize);
                GUILayout.BeginHorizontal(string.Empty, "Help Paragraph");
                GUILayout.FlexibleSpace();
                GUILayout.BeginVertical();
                GUILayout.Label(content.text, "Help Label");
                GUILayout.Box(string.Empty, _newLinkStyle);
                GUILayout.EndVertical();
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                // Press needs the left button inside the rect with the scene started; release on
                // the same entry opens supportUrl, whatever the entry text says. An unmeasured
                // rect or scrolling clears any pending press, even one on another entry.
                if (content.rect != kConstants.NULLRECT && !this.isScrolling) {
                    if (_event.type == EventType.MouseDown && _event.button == 0 && content.rect.Contains(_event.mousePosition) && kGlobals.sceneStarted) {
                        this.clickedContent = content;
                    } else if (_event.type == EventType.MouseUp && _event.button == 0 && RuntimeServices.EqualityOperator(this.clickedContent, content) && content.rect.Contains(_event.mousePosition)) {
                        this.OpenURL(this.supportUrl);
                        this.clickedContent = null;
                    }
                } else
                    this.clickedContent = null;
                break;
            case "Separator":
                GUILayout.Box(string.Empty, "Help Separator");
                break;
            case "Title":
                GUILayout.Label(content.text, "Help Title Label");
                break;
            case "Subtitle":
                GUILayout.Label(content.text, "Help Subtitle Label");
                break;
            default:
                break;
        }

        // Taken once, on the first Repaint after guiUpdated is set, from the last layout element;
        // for grouped styles that is the outer paragraph group. It is kept until ResetRect.
        if (this.guiUpdated && content.rect == kConstants.NULLRECT && _event.type == EventType.Repaint)
            content.rect = GUILayoutUtility.GetLastRect();

        // Entries whose text contains this marker count presses. A press increments the counter if
        // it is the first, or if TimerUtil.Check is still below 1, and then restarts the timer. If
        // Check stays below 1 between presses, three presses bring the counter to 3, and the third
        // release flips k.systemInfo.enabled and zeroes the counter.
        if (content.text.IndexOf("Elnono") > -1)
            if (content.rect != kConstants.NULLRECT && !this.isScrolling) {
                if (_event.type == EventType.MouseDown && _event.button == 0 && content.rect.Contains(_event.mousePosition) && kGlobals.sceneStarted) {
                    this.clickedContent = content;
                    if ((systemInfoClickCounter > 0 && TimerUtil.Check("SystemInfoClickCounter") < 1f) || systemInfoClickCounter == 0)
                        systemInfoClickCounter++;
                    TimerUtil.Start("SystemInfoClickCounter");
                } else if (_event.type == EventType.MouseUp && _event.button == 0 && RuntimeServices.EqualityOperator(this.clickedContent, content) && content.rect.Contains(_event.mousePosition)) {
                    this.clickedContent = null;
                    if (systemInfoClickCounter > 2) {
                        systemInfoClickCounter = 0;
                        k.systemInfo.enabled = !k.systemInfo.enabled;
                    }
                }
            } else
                this.clickedContent = null;

        // Runs for every entry on each event, so a pause longer than the threshold ends the
        // streak.
        if (TimerUtil.Check("SystemInfoClickCounter") > 1f)
            systemInfoClickCounter = 0;
        // Hovering over any other measured entry during Repaint resets the streak and ends the
        // timer.
        if (_event.type == EventType.Repaint && content.text.IndexOf("Elnono") == -1 && content.rect != kConstants.NULLRECT && !this.isScrolling && content.rect.Contains(_event.mousePosition)) {
            systemInfoClickCounter = 0;
            TimerUtil.End("SystemInfoClickCounter");
        }
    }

    public override void OnDisable() {
        // Drops a pending press so a release after re-enabling cannot fire a stale click.
        this.clickedContent = null;
        base.OnDisable();
    }

    //* Events
    public override void Main() {
    }
}
