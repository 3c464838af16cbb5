/*
 * Lays out a vertical quiz page: the question text, then for each label an optional picture and
 * the label text, with gaps scaled by kGlobals.skinSize. The setters fill the labels, a per-label
 * image array or one shared image, and SetImage empties the per-label array so the shared-image
 * branch is taken. ContentQuiz runs on every GUI pass and accumulates a running y. It converts the
 * question for right-to-left only once, guarded by questionUpdated. It resizes the window once,
 * guarded by heightUpdated.
 */
using UnityEngine;

[System.Serializable]
public class WindowQuizAlakzatokKirakasa : WindowQuiz
{
    /// <summary>
    /// Unscaled spacing that is multiplied by kGlobals.skinSize at each use; gap 10 at skinSize 1.5
    /// adds 15 pixels.
    /// </summary>
    public int gap;

    public string[] labels;

    public Texture2D[] images;

    public Texture2D image;

    /// <summary>
    /// Vertical advance for each label when the shared image is used, indexed by label index, so it
    /// needs an entry for every such label.
    /// </summary>
    public int[] imageHeightOffsets;

    /// <summary>
    /// Empty arrays let the loops in ContentQuiz run zero times before any setter is called.
    /// </summary>
    public WindowQuizAlakzatokKirakasa()
    {
        gap = 10;
        labels = new string[0];
        images = new Texture2D[0];
        imageHeightOffsets = new int[0];
    }

    public override void SetCorrectAnswer(int index)
    {
        // -1 marks that no answer has been clicked yet.
        correctAnswer = index;
        clickedAnswer = -1;
    }

    public override void SetImages(Texture2D[] _images)
    {
        images = _images;
    }

    public override void SetImage(Texture2D _image)
    {
        // With the per-label array emptied, every label falls through to the shared-image branch.
        images = new Texture2D[0] {  };
        image = _image;
    }

    public override void SetLabels(string[] _labels)
    {
        // The array is held by reference and converted in place, so the caller's array sees the
        // right-to-left text too.
        labels = _labels;
        int idx = 0;
        for (; idx < labels.Length; idx++)
        {
            if (k.data.IsRightToLeft())
            {
                // Each label is wrapped to the content width with the current skin's label style.
                labels[idx] = kConverter.TextToRTL(labels[idx], contentRect.width, k.skinManager.GetCurrentGUISkin().label);
            }
        }
    }

    protected override void ContentQuiz(Rect rect, bool isRTL, Event @event)
    {
        if (!textsUpdated)
        {
            GetWindowTitle();
            textsUpdated = true;
        }
        bool isLetter = kService.data.IsLatin();
        GUIStyle buttonStyle = GUI.skin.GetStyle("Quiz Game Button");
        GUIStyle letrerStyle = GUI.skin.GetStyle("Quiz Game Letter Normal");
        GUIStyle questionLabelStyle = GUI.skin.GetStyle("Quiz Game Question Label");
        GUIStyle answerLabelStyle = GUI.skin.GetStyle("Quiz Game Answer Label Normal");
        GUIStyle buttonSeparatorStyle = GUI.skin.GetStyle("Quiz Game Button Separator");
        int x = 0;
        int y = 0;
        int idx = 0;
        if (!questionUpdated)
        {
            if (isRTL)
            {
                question = kConverter.TextToRTL(rawQuestion, rect.width, questionLabelStyle);
                UpdateHeight();
                questionUpdated = true;
            }
        }
        // Draw the question label
        y += questionLabelStyle.margin.top;
        int questionHeight = (int)questionLabelStyle.CalcHeight(new GUIContent(question), rect.width);
        GUI.Label(
        new Rect(0, y, rect.width, questionHeight), question, questionLabelStyle);
        y += questionHeight + questionLabelStyle.margin.bottom;

        // Add a gap between the question and the first answer
        y = (int)(y + gap * kGlobals.skinSize);

        for (idx = 0; idx < labels.Length; idx++)
        {
            // Draw the image of the label
            if (idx < images.Length && images[idx])
            {
                float imageWidth = images[idx].width * kGlobals.skinSize;
                float imageHeight = images[idx].height * kGlobals.skinSize;
                x = (int)((rect.width - imageWidth) * 0.5f);
                Rect imageRect = new Rect(x, y, imageWidth, imageHeight);
                GUI.DrawTexture(imageRect, images[idx]);
                y = (int)(y + imageHeight);
            }
            else if (image != null)
            {
                float imageWidth = image.width * kGlobals.skinSize;
                float imageHeight = image.height * kGlobals.skinSize;
                // The shared image is drawn only above the first label, and every label then moves
                // y by its own offset, so the labels step down across that one picture.
                if (idx == 0)
                {
                    x = (int)((rect.width - imageWidth) * 0.5f);
                    Rect imageRect = new Rect(x, y, imageWidth, imageHeight);
                    GUI.DrawTexture(imageRect, image);
                }
                y = (int)(y + imageHeightOffsets[idx] * kGlobals.skinSize);
            }

            // Draw the answer label
            int labelHeight = (int)questionLabelStyle.CalcHeight(new GUIContent(labels[idx]), rect.width);
            Rect labelRect = new Rect(0, y, rect.width, labelHeight);
            GUI.Label(labelRect, labels[idx], questionLabelStyle);
            y += labelHeight;

            y = (int)(y + gap * kGlobals.skinSize);
        }
        // The final y plus 4 pixels becomes the content height, and it is applied once.
        if (!heightUpdated)
        {
            ResizeToContentSize((int)rect.width, y + 4);
            heightUpdated = true;
        }
    }
}
