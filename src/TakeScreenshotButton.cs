/*
 * Drives the screenshot UI. ShowScreenshotUI opens the panel. CallTakeScreenshot hides the panel
 * and captures either the whole screen or a region taken from the crop rectangle, then resets the
 * crop and leaves screenshot mode through k.control.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TakeScreenshotButton : MonoBehaviour
{
    public CanvasScaler canvasScaler;
    public GameObject screenshotPanel;
    public ScreenshotCropInterfaceManager screenshotCropInterfaceManager;
    private Rect cropRect;
    // Handles different in the game showing up at different resolutions vs. the screenshot render
    private float scaleFactor;

    public virtual void ShowScreenshotUI()
    {
        screenshotPanel.SetActive(true);
    }

    public virtual void CallTakeScreenshot( int isCropped )
    {
        screenshotPanel.SetActive(false);
        TakeScreenshot(isCropped);
    }

    public virtual void ExitScreenshotMode()
    {
        k.control.SetScreenshot(false);
    }

    public virtual void TakeScreenshot(int isCropped)
    {
        // The canvas scale is read on every capture to turn canvas units into pixels; offsetMin
        // (100, 50), sizeDelta (400, 300) and scale 1.5 give Rect(150, 75, 600, 450).
        if (scaleFactor != canvasScaler.scaleFactor)
            scaleFactor = canvasScaler.scaleFactor;

        // Any positive value selects the cropped capture; zero or a negative value captures the
        // full screen.
        if ( isCropped > 0 )
        {
            float x = screenshotCropInterfaceManager.rectTransform.offsetMin.x * scaleFactor;
            float y = screenshotCropInterfaceManager.rectTransform.offsetMin.y * scaleFactor;

            float width = screenshotCropInterfaceManager.rectTransform.sizeDelta.x * scaleFactor;
            float height = screenshotCropInterfaceManager.rectTransform.sizeDelta.y * scaleFactor;
            
            Rect rect = new Rect(x, y, width, height);

            StartCoroutine(k.screenshotTool.CreateAndSendScreenshot(rect));

        }
        else
        {
            StartCoroutine(k.screenshotTool.CreateAndSendScreenshot());
        }

        // These steps run as soon as the coroutine is started, not after it finishes.
        k.screenshotTool.DisableFullscreenMode();

        screenshotCropInterfaceManager.ResetRect();
        k.control.SetScreenshot(false);
    }
}
