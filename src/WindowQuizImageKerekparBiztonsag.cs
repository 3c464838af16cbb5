/*
 * Quiz window that places an optional picture at the left with the question text beside it, and
 * grows the window to fit once per heightUpdated cycle. When the picture is taller than the text,
 * the text is centred vertically against it. The title is read from the language service JSON
 * under windows, then windowDataType, then title, and converted for right-to-left languages.
 * SetTitle applies the same conversion to a title given directly.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WindowQuizImageKerekparBiztonsag : WindowQuiz
{
    public Texture2D image;

    /// <summary>
    /// Horizontal offset of the picture from the left edge; it is also added on both sides of the
    /// picture's drawn width.
    /// </summary>
    public int imageBorder;

    public WindowQuizImageKerekparBiztonsag()
    {
        this.imageBorder = 4;
    }

    public override void Awake()
    {
        base.Awake();
    }

    protected override void ContentQuiz(Rect rect, bool isRTL, Event @event)
    {
        if (!this.textsUpdated)
        {
            this.GetWindowTitle();
            this.textsUpdated = true;
        }
        bool isLatin = kService.data.IsLatin();
        GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz Game Button");
        GUIStyle letterStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
        GUIStyle questionStyle = GUI.skin.GetStyle("Quiz Game Question Label");
        GUIStyle answerStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
        GUIStyle separatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
        int y = 0;
        if (!this.questionUpdated)
        {
            if (isRTL)
            {
                this.question = kConverter.TextToRTL(this.rawQuestion, rect.width, questionStyle);
                this.UpdateHeight();
                this.questionUpdated = true;
            }
        }
        y = y + questionStyle.margin.top;
        // Without an image, the rect stays zero-sized, so the question starts at x = imageBorder
        // and uses the full width.
        Rect imageRect = new Rect(this.imageBorder, y, 0, 0);
        if (this.image)
        {
            // The drawn width is the texture width plus imageBorder on each side, while the height
            // is the texture height unchanged.
            imageRect.width = this.image.width + this.imageBorder * 2f;
            imageRect.height = this.image.height;
            GUI.DrawTexture(imageRect, this.image);
        }
        int questionHeight = (int)questionStyle.CalcHeight(new GUIContent(this.question), rect.width - imageRect.width);
        float offsetY = 0;
        float textBlockHeight = questionHeight + questionStyle.margin.top + questionStyle.margin.bottom;
        // Example: an image 80 high beside question text 40 high, with margins of 5 and 5, makes a
        // text block 50 high, so the text moves down by (80 - 50) / 2 = 15.
        if (!(imageRect.height <= textBlockHeight)) offsetY = (imageRect.height - textBlockHeight) * 0.5f;
        GUI.Label(new Rect(imageRect.x + imageRect.width, (float)y + offsetY, rect.width - imageRect.width, (float)questionHeight), this.question, questionStyle);
        // y advances by the taller of the text and the image, plus the bottom margin.
        y = (int)((float)y + (Mathf.Max((float)questionHeight, imageRect.height) + questionStyle.margin.bottom));
        if (!this.heightUpdated)
        {
            // The height is the fixed header and footer heights, plus the content padding, plus
            // the content height y, plus 4.
            int newHeight = (int)(this.headerStyle.fixedHeight + this.footerStyle.fixedHeight + (float)this.contentStyle.padding.top + (float)this.contentStyle.padding.bottom) + y + 4;
            this.SetSize(this.width, newHeight);
            this.heightUpdated = true;
        }
    }

    protected override void Footer(Rect rect, bool isRTL, Event @event)
    {
        base.Footer(rect, isRTL, @event);
    }

    protected override void GetWindowTitle()
    {
        // The key path is checked before reading. Any exception while reading or converting the
        // title is logged with the missing-key message instead of being passed on.
        if (kJson.JsonContainsKey(kData.language.service, RuntimeServices.op_Addition("windows/", this.windowDataType)))
        {
            try
            {
                this.title = kJson.JsonToString(kData.language.service["windows"][this.windowDataType]["title"]);
                if (kService.data.IsRightToLeft()) this.title = kConverter.TextToRTL(this.title);
            }
            catch (Exception)
            {
                Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE_LANG);
            }
        }
    }

    public override void SetTitle(string _title)
    {
        this.title = _title;
        if (kService.data.IsRightToLeft()) this.title = kConverter.TextToRTL(this.title);
    }

    public override void SetImage(Texture2D _image)
    {
        this.image = _image;
    }
}
