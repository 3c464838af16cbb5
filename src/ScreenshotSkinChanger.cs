/*
 * Swaps the crop interface's sprites between a default set and a flat set. ChangeSkin sets the
 * frame, handle, action-button and cross sprites, and it re-runs ChangeAspectRatioButtons. That
 * method picks the ratio-button sprites from both the skin and the frame's orientation. Each
 * method stores its flag in a field so the other can reapply the latest combination, letting
 * orientation changes from the crop manager and skin changes arrive in any order.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using UnityEngine.UI;
using Boo.Lang;

[Serializable]
public class ScreenshotSkinChanger : MonoBehaviour
{
    /// <summary>
    /// False until ChangeSkin is first called, so ratio buttons set before then get the flat
    /// sprites.
    /// </summary>
    private bool isDefaultSkin;
    /// <summary>
    /// Last orientation passed in, reused by ChangeSkin when it refreshes the ratio buttons.
    /// </summary>
    private bool isPortrait;
    [Header("Panels")]
    public Image screenshotCropPanelImg;
    public Image topMiddlePanelImg;
    public Image topRightPanelImg;
    public Image topLeftPanelImg;
    public Image leftMiddlePanelImg;
    public Image leftBottomPanelImg;
    public Image bottomMiddlePanelImg;
    public Image bottomRightPanelImg;
    public Image rightMiddlePanelImg;
    public Image crossPanelImg;
    [Header("Buttons")]
    public Image oneByOneButtonImg;
    public Image fourByThreeButtonImg;
    public Image threeByTwoButtonImg;
    public Image sixteenByNineButtonImg;
    public Image screenshotCropButtonImg;
    public Image screenshotFullButtonImg;
    public Image screenshotExitButtonImg;
    [Header("Rect Sprites")]
    public Sprite screenshotCropPanelSpriteFlat;
    public Sprite screenshotCropPanelSpriteDefault;
    public Sprite crossPanelSpriteFlat;
    public Sprite crossPanelSpriteDefault;
    public Sprite roundHandleSpriteFlat;
    public Sprite roundHandleSpriteDefault;
    public Sprite diamondHandleSpriteFlat;
    public Sprite diamondHandleSpriteDefault;
    [Header("Button Sprites")]
    public Sprite oneByOneButtonSpriteFlat;
    public Sprite oneByOneButtonSpriteDefault;
    public Sprite fourByThreeButtonSpriteFlat;
    public Sprite fourByThreeButtonSpriteDefault;
    public Sprite threeByFourButtonSpriteFlat;
    public Sprite threeByFourButtonSpriteDefault;
    public Sprite threeByTwoButtonSpriteFlat;
    public Sprite threeByTwoButtonSpriteDefault;
    public Sprite twoByThreeButtonSpriteFlat;
    public Sprite twoByThreeButtonSpriteDefault;
    public Sprite sixteenByNineButtonSpriteFlat;
    public Sprite sixteenByNineButtonSpriteDefault;
    public Sprite nineBySixteenButtonSpriteFlat;
    public Sprite nineBySixteenButtonSpriteDefault;
    public Sprite screenshotCropButtonSpriteFlat;
    public Sprite screenshotCropButtonSpriteDefault;
    public Sprite screenshotFullButtonSpriteFlat;
    public Sprite screenshotFullButtonSpriteDefault;
    public Sprite screenshotExitButtonSpriteFlat;
    public Sprite screenshotExitButtonSpriteDefault;

    public ScreenshotSkinChanger()
    {
    }

    /// <summary>
    /// Exactly one branch runs per combination of orientation and skin. In landscape the buttons
    /// show 1:1, 4:3, 3:2 and 16:9. In portrait the last three show the transposed 3:4, 2:3 and
    /// 9:16, while 1:1 stays the same, matching how SetRatio swaps width and height for a portrait
    /// frame.
    /// </summary>
    public virtual void ChangeAspectRatioButtons(bool _isPortrait)
    {
        isPortrait = _isPortrait;

        if (_isPortrait == false && isDefaultSkin == true)
        {
            oneByOneButtonImg.sprite = oneByOneButtonSpriteDefault;
            fourByThreeButtonImg.sprite = fourByThreeButtonSpriteDefault;
            threeByTwoButtonImg.sprite = threeByTwoButtonSpriteDefault;
            sixteenByNineButtonImg.sprite = sixteenByNineButtonSpriteDefault;
        }
        else if (_isPortrait == false && isDefaultSkin == false)
        {
            oneByOneButtonImg.sprite = oneByOneButtonSpriteFlat;
            fourByThreeButtonImg.sprite = fourByThreeButtonSpriteFlat;
            threeByTwoButtonImg.sprite = threeByTwoButtonSpriteFlat;
            sixteenByNineButtonImg.sprite = sixteenByNineButtonSpriteFlat;
        }
        else if (_isPortrait == true && isDefaultSkin == true)
        {
            oneByOneButtonImg.sprite = oneByOneButtonSpriteDefault;
            fourByThreeButtonImg.sprite = threeByFourButtonSpriteDefault;
            threeByTwoButtonImg.sprite = twoByThreeButtonSpriteDefault;
            sixteenByNineButtonImg.sprite = nineBySixteenButtonSpriteDefault;
        }
        else if (_isPortrait == true && isDefaultSkin == false)
        {
            oneByOneButtonImg.sprite = oneByOneButtonSpriteFlat;
            fourByThreeButtonImg.sprite = threeByFourButtonSpriteFlat;
            threeByTwoButtonImg.sprite = twoByThreeButtonSpriteFlat;
            sixteenByNineButtonImg.sprite = nineBySixteenButtonSpriteFlat;
        }
    }

    public virtual void ChangeSkin(bool _isDefaultSkin)
    {
        isDefaultSkin = _isDefaultSkin;
        // The ratio buttons are refreshed first with the stored orientation, since their sprites
        // depend on the skin as well.
        ChangeAspectRatioButtons(isPortrait);
        if (_isDefaultSkin)
        {

            screenshotCropPanelImg.sprite = screenshotCropPanelSpriteDefault;
            // In both skins, corner handles get the round sprite and edge handles get the diamond
            // sprite.
            topRightPanelImg.sprite = roundHandleSpriteDefault;
            topLeftPanelImg.sprite = roundHandleSpriteDefault;
            leftBottomPanelImg.sprite = roundHandleSpriteDefault;
            bottomRightPanelImg.sprite = roundHandleSpriteDefault;
            topMiddlePanelImg.sprite = diamondHandleSpriteDefault;
            leftMiddlePanelImg.sprite = diamondHandleSpriteDefault;
            bottomMiddlePanelImg.sprite = diamondHandleSpriteDefault;
            rightMiddlePanelImg.sprite = diamondHandleSpriteDefault;
            screenshotCropButtonImg.sprite = screenshotCropButtonSpriteDefault;
            screenshotFullButtonImg.sprite = screenshotFullButtonSpriteDefault;
            screenshotExitButtonImg.sprite = screenshotExitButtonSpriteDefault;
            crossPanelImg.sprite = crossPanelSpriteDefault;

        }
        else
        {

            screenshotCropPanelImg.sprite = screenshotCropPanelSpriteFlat;
            topRightPanelImg.sprite = roundHandleSpriteFlat;
            topLeftPanelImg.sprite = roundHandleSpriteFlat;
            leftBottomPanelImg.sprite = roundHandleSpriteFlat;
            bottomRightPanelImg.sprite = roundHandleSpriteFlat;
            topMiddlePanelImg.sprite = diamondHandleSpriteFlat;
            leftMiddlePanelImg.sprite = diamondHandleSpriteFlat;
            bottomMiddlePanelImg.sprite = diamondHandleSpriteFlat;
            rightMiddlePanelImg.sprite = diamondHandleSpriteFlat;
            screenshotCropButtonImg.sprite = screenshotCropButtonSpriteFlat;
            screenshotFullButtonImg.sprite = screenshotFullButtonSpriteFlat;
            screenshotExitButtonImg.sprite = screenshotExitButtonSpriteFlat;
            crossPanelImg.sprite = crossPanelSpriteFlat;
        }

    }

    public virtual void OnSkinChanged(object[] args)
    {
        object arg = args[0];
        // Boo's runtime coercion converts the first argument to SkinStruct when it is not one
        // already; an empty args array throws at the index.
        if (!(arg is SkinStruct)) arg = Boo.Lang.Runtime.RuntimeServices.Coerce(arg, typeof(SkinStruct));
        SkinStruct skinStruct = (SkinStruct) arg;
        // The set is chosen from the skin manager's current base id: exactly "Default" selects the
        // default sprites, and any other id selects the flat ones.
        ChangeSkin(k.skinManager.GetCurrentSkinBaseId() == "Default");
    }
}
