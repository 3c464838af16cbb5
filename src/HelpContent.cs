/*
 * Builds one help entry from a JSON object: a display style, trimmed text, an optional texture and
 * a layout rect. JsonToObject fills the fields in a fixed order. It reads the style, then the
 * text, then the image, which comes from an explicit image key or from a bracketed id at the start
 * of the text. It then substitutes placeholders, snapshots the text into rawText and finally
 * applies right-to-left wrapping. The rect starts as kConstants.NULLRECT and is reset on each
 * load, so the drawing page measures it again. LoadImage can also be rerun on its own to refresh
 * the texture.
 */
using LitJson;
using UnityEngine;
using Debug = RenderSharp.Debug;

[System.Serializable]
public class HelpContent {
    public string text;
    /// <summary>
    /// Text after placeholder substitution but before right-to-left conversion;
    /// kHelpPage.GetContentRawTexts joins these snapshots.
    /// </summary>
    public string rawText;
    public string imageId;
    public Texture2D image;
    public string style;
    /// <summary>
    /// Screen area recorded by the drawing page; NULLRECT means not measured yet.
    /// </summary>
    public Rect rect;

    /// <summary>
    /// Strings start empty so Trim and IndexOf in JsonToObject have a value to work on when the
    /// JSON lacks a text key.
    /// </summary>
    public HelpContent() {
        this.text = string.Empty;
        this.rawText = string.Empty;
        this.imageId = string.Empty;
        this.style = string.Empty;
        this.rect = kConstants.NULLRECT;
    }

    public virtual void JsonToObject(JsonData jsonData) {
        if (jsonData != null) {
            try {
                this.ResetRect();
                // A nolang_style key wins over style; any exception in this block abandons the
                // remaining steps and is logged by the catch below.
                if (kJson.JsonContainsKey(jsonData, "nolang_style"))
                    this.style = kJson.JsonToString(jsonData["nolang_style"]);
                else
                    this.style = kJson.JsonToString(jsonData["style"]);

                if (kJson.JsonContainsKey(jsonData, "text"))
                    this.text = kJson.JsonToString(jsonData["text"]);
                // Trimming must come before ParseImage, which only detects an image id when '[' is
                // at index 0.
                this.text = this.text.Trim();

                // With an explicit image key the bracket prefix is not parsed, so a leading
                // "[...]" stays part of the text.
                if (kJson.JsonContainsKey(jsonData, "nolang_image")) {
                    this.imageId = kJson.JsonToString(jsonData["nolang_image"]);
                    this.LoadImage();
                } else {
                    this.ParseImage();
                }

                this.ReplaceVariables();
                // Taken before ConvertRightToLeft so the stored text keeps its unwrapped form.
                this.rawText = this.text;
                this.ConvertRightToLeft();
            } catch (System.Exception) {
                Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
            }
        }
    }

    /// <summary>
    /// Path is skin prefix + HELP_IMAGE_PREFIX + a space + imageId; a development skin loads
    /// through Resources under SKIN_GUI_HELP, otherwise through k.skinManager.LoadAsset. The rect
    /// is reset so a new image size is measured again; failures are swallowed.
    /// </summary>
    public virtual void LoadImage() {
        if (!kUtils.StringEmpty(this.imageId)) {
            try {
                this.ResetRect();
                string skinPath = string.Empty;
                SkinStruct skin = kSkinManager.skin;

                if (kService.skinManager.developmentSkin) {
                    skinPath = kConstants.SKIN_GUI_HELP + "/" + kService.skinManager.developmentSkinPrefix + kConstants.HELP_IMAGE_PREFIX + " ";
                    this.image = (Texture2D) Resources.Load(skinPath + this.imageId, typeof(Texture2D));
                } else {
                    skinPath = skin.prefix + kConstants.HELP_IMAGE_PREFIX + " ";
                    this.image = k.skinManager.LoadAsset(skinPath + this.imageId, typeof(Texture2D)) as Texture2D;
                }
            } catch (System.Exception) {
            }
        }
    }

    public virtual void ResetRect() {
        this.rect = kConstants.NULLRECT;
    }

    //* Private methods
    private void ParseImage() {
        // Example: "[arrow] Click here" gives IndexOf("]") = 6, imageId = Substring(1, 5) =
        // "arrow", and text becomes "Click here" after removing "[arrow]" and trimming. "[]abc"
        // yields an empty id, so LoadImage does nothing.
        if (!kUtils.StringEmpty(this.text) && this.text.Length > 1 && this.text.IndexOf("[") == 0 && this.text.IndexOf("]") > 0) {
            this.imageId = this.text.Substring(1, this.text.IndexOf("]") - 1);
            this.text = this.text.Replace("[" + this.imageId + "]", string.Empty).Trim();
            this.LoadImage();
        }
    }

    /// <summary>
    /// Each placeholder is handled on its own, so a missing data key logs an error and leaves only
    /// that placeholder unreplaced. The version replacement has no catch of its own, so its
    /// exceptions reach JsonToObject.
    /// </summary>
    private void ReplaceVariables() {
        try {
            if (this.text.IndexOf(kConstants.HELP_REPLACE_EMAILLINK) > -1)
                this.text = this.text.Replace(kConstants.HELP_REPLACE_EMAILLINK, kJson.JsonToString(kData.service["links"]["email"]));
        } catch (System.Exception) {
            Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
        }

        if (this.text.IndexOf(kConstants.HELP_REPLACE_VERSION_ASSET) > -1) {
            string _letter = string.Empty;
            RuntimePlatform _platform = Application.platform;
            // Example: prefix "2", number "15" on Android gives "2.15a"; on any platform not
            // listed here the letter is empty.
            if (_platform == RuntimePlatform.WindowsEditor || _platform == RuntimePlatform.WindowsPlayer)
                _letter = "w";
            else if (_platform == RuntimePlatform.OSXEditor || _platform == RuntimePlatform.OSXPlayer)
                _letter = "m";
            else if (_platform == RuntimePlatform.LinuxPlayer)
                _letter = "u";
            else if (_platform == RuntimePlatform.Android)
                _letter = "a";
            else if (_platform == RuntimePlatform.IPhonePlayer)
                _letter = "i";
            this.text = this.text.Replace(kConstants.HELP_REPLACE_VERSION_ASSET, RenderPlayer.renderPlayer.versionNumberPrefix + "." + RenderPlayer.renderPlayer.versionNumber + _letter);
        }

        try {
            if (this.text.IndexOf(kConstants.HELP_REPLACE_TITLE_3D) > -1)
                this.text = this.text.Replace(kConstants.HELP_REPLACE_TITLE_3D, kJson.JsonToString(kData.language.dbinit["title"]));
        } catch (System.Exception) {
            Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG);
        }

        try {
            if (this.text.IndexOf(kConstants.HELP_REPLACE_VERSION_3D) > -1)
                this.text = this.text.Replace(kConstants.HELP_REPLACE_VERSION_3D, kJson.JsonToString(kData.dbinit["version"]));
        } catch (System.Exception) {
            Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT);
        }
    }

    /// <summary>
    /// Runs only with a skin, right-to-left language and non-empty text. Available width is the
    /// page content width minus paragraph margins, and minus the floated image margins and width
    /// when an image exists. For example, 600 - (10 + 10) - (8 + 8 + 64) = 500. Text containing "@"
    /// is left unwrapped.
    /// </summary>
    private void ConvertRightToLeft() {
        GUISkin skin = k.skinManager.GetCurrentGUISkin();
        if (skin && k.data.IsRightToLeft() && !kUtils.StringEmpty(this.text)) {
            GUIStyle paragraphStyle = skin.GetStyle("Help Paragraph");
            GUIStyle labelStyle = skin.GetStyle("Help Label");
            GUIStyle floatedImageStyle = skin.GetStyle("Help Floated Image");

            int maxWidth = ((kPage) k.helpPage).GetContentMaxWidth();
            maxWidth -= paragraphStyle.margin.left + paragraphStyle.margin.right;
            if (this.image)
                maxWidth -= floatedImageStyle.margin.left + floatedImageStyle.margin.right + this.image.width;

            if (this.text.IndexOf("@") <= -1) // No conversion if contains email link
                this.text = kConverter.TextToRTL(this.text, maxWidth, labelStyle);
        }
    }
}
