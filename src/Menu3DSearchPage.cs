/*
 * Draws a search page inside the 3D menu. It shows a text field bound to the keyword of a
 * RenderPlayerMenuSearch found in the scene, followed by one row per result in that object's
 * searchResults, each with a thumbnail and a title. The inspector flags initialize, show and hide
 * each trigger one action in Update and are then cleared. Showing the page sends a JSON keyboard
 * request with the current language added, and hiding sends the same request with show set to 0. A
 * click on a row starts that row's scene only when both mouse down and mouse up fall inside the
 * rectangle recorded for that row.
 */
using Boo.Lang.Runtime;
using LitJson;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Menu3DSearchPage : kPage
{
  /// <summary>
  /// Upper bound on how many result rows Content draws; the constructor sets it to 100.
  /// </summary>
  public int maximumItemCount;
  public Menu3DManager manager;
  public int imageHeight;
  public TemplateEvent hideEvent;
  public bool initialize;
  public bool show;
  public bool hide;
  /// <summary>
  /// Found lazily in Content with FindObjectOfType; the text field edits its keyword, and its
  /// searchResults supply the rows.
  /// </summary>
  protected RenderPlayerMenuSearch search;
  /// <summary>
  /// Holds one rectangle per search result, recorded on a Repaint pass and then used to hit-test
  /// clicks.
  /// </summary>
  protected Rect[] projectRects;
  /// <summary>
  /// Result that was under the last left mouse down; the matching mouse up must land on the same
  /// result to start its scene.
  /// </summary>
  protected RenderPlayerMenuProjectData clickedProject;
  /// <summary>
  /// A null value means Content must rebuild both field styles before it draws.
  /// </summary>
  protected GUIStyle searchFieldStyle;
  public GUIStyle searchFieldLabelStyle;
  /// <summary>
  /// Keyboard request payloads built in Awake; they differ only in the show value.
  /// </summary>
  protected string jsonShowKeyboard;
  protected string jsonHideKeyboard;
  /// <summary>
  /// Inset of the clear button in unscaled pixels; Content multiplies it by kGlobals.skinSize each
  /// pass.
  /// </summary>
  private int clearRectOffsetBase;
  private Rect clearRect;
  private Rect lastRect;
  private GUIStyle closeStyle;
  private int clearRectOffset;
  private Color tempColor;

  public Menu3DSearchPage()
  {
    this.maximumItemCount = 100;
    this.imageHeight = 50;
    this.projectRects = new Rect[0];
    this.jsonShowKeyboard = string.Empty;
    this.jsonHideKeyboard = string.Empty;
    this.clearRectOffsetBase = 7;
  }

  public override void Awake()
  {
    // The id is set before base.Awake, and GetPageTitle also uses it to pick the pages/id/title
    // entry.
    this.id = "search";
    base.Awake();
    this.jsonShowKeyboard = string.Empty;
    // The string is assembled so that the closing }} appears only once, at the very end, which
    // SendShowMessage relies on when it adds the language.
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "{\"UnityCallKeyboard\": {");
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "\t\"show\": 1,");
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "\t\"type\": \"alphanum\",");
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "\t\"x\": 0,");
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "\t\"y\": 0,");
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "\t\"width\": 500,");
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "\t\"height\": 200,");
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "\t\"stagew\": 800,");
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "\t\"stageh\": 600");
    this.jsonShowKeyboard = RuntimeServices.op_Addition(this.jsonShowKeyboard, (object) "}}");
    this.jsonHideKeyboard = string.Empty;
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "{\"UnityCallKeyboard\": {");
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "\t\"show\": 0,");
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "\t\"type\": \"alphanum\",");
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "\t\"x\": 0,");
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "\t\"y\": 0,");
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "\t\"width\": 500,");
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "\t\"height\": 200,");
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "\t\"stagew\": 800,");
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "\t\"stageh\": 600");
    this.jsonHideKeyboard = RuntimeServices.op_Addition(this.jsonHideKeyboard, (object) "}}");
  }

  public override void Update()
  {
    base.Update();
    // Each flag is a one-shot trigger: it is cleared right after its action, so setting it again
    // runs the action again.
    if (this.initialize)
    {
      this.Initialize();
      this.initialize = false;
    }
    if (this.show)
    {
      this.CallShow();
      this.show = false;
    }
    if (!this.hide)
      return;
    this.CallHide();
    this.hide = false;
  }

  public override void SendShowMessage()
  {
    // Works on a local copy, so jsonShowKeyboard stays unchanged and the current language can be
    // added again on every call, such as after OnLanguageChanged.
    string jsonShowKeyboard = this.jsonShowKeyboard;
    // Adds the language by replacing the single trailing }} with a lang field followed by the
    // closing braces.
    jsonShowKeyboard = jsonShowKeyboard.Replace("}}", RuntimeServices.op_Addition(RuntimeServices.op_Addition(",\t\"lang\": \"", (object) LanguageData.GetUppercaseLanguageId(kData.language.id)), (object) "\"}}"));
    k.events.DoSendJsonMsgToTelriLia(jsonShowKeyboard);
    Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.gameObject.name, (object) " - k.events.DoSendJsonMsgToTelriLia(jsonShowKeyboard); "), (object) string.Empty));
  }

  public override void ShowImmediate()
  {
    base.ShowImmediate();
    this.SendShowMessage();
  }

  public override IEnumerator Show()
  {
    // Starts the base show coroutine separately and returns an empty enumerator at once, so the
    // keyboard message is sent without waiting for the base coroutine to finish.
    this.StartCoroutine_Auto(base.Show());
    this.SendShowMessage();
    return UnityRuntimeServices.EmptyEnumerator;
  }

  public override void Hide() => base.Hide();

  public override void HideImmediate()
  {
    base.HideImmediate();
    // hideEvent is optional and is started only when it is assigned.
    if (this.hideEvent != null)
      this.hideEvent.StartEvent();
    // Clearing the style makes Content rebuild both field styles the next time the page is drawn.
    this.searchFieldStyle = null;
    k.events.DoSendJsonMsgToTelriLia(this.jsonHideKeyboard);
    Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.gameObject.name, (object) " - k.events.DoSendJsonMsgToTelriLia(jsonHideKeyboard); "), (object) string.Empty));
  }

  public override void OnSkinChanged(object[] @params) => this.searchFieldStyle = null;

  public override void OnLanguageChanged(object[] @params)
  {
    base.OnLanguageChanged(@params);
    // Only an enabled page sends the keyboard request again, so the keyboard receives the new
    // language.
    if (!this.enabled)
      return;
    this.SendShowMessage();
  }

  protected override string GetPageTitle()
  {
    string pageTitle = string.Empty;
    // Returns an empty title when the language data has no pages key; if the id or title lookup
    // throws, the error is logged and the title stays empty.
    if (kJson.JsonContainsKey(kData.language.service, "pages"))
    {
      try
      {
        pageTitle = kJson.JsonToString(kData.language.service["pages"][this.id]["title"]);
        if (kService.data.IsRightToLeft())
          pageTitle = kConverter.TextToRTL(pageTitle);
      }
      catch (Exception)
      {
        Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT_LANG, (object) " - pages/"), (object) this.id), (object) "/title"));
      }
    }
    return pageTitle;
  }

  public override void Initialize() => base.Initialize();

  public override void CallShow() => k.pageManager.ShowPage((kPage) this);

  public override void CallHide() => k.pageManager.HidePage();

  public override GUIStyle GetPageStyle()
  {
    GUISkin currentGuiSkin = kService.skinManager.GetCurrentGUISkin();
    // Copies the skin style so that the width change does not modify the shared skin style.
    GUIStyle guiStyle = new GUIStyle(currentGuiSkin.GetStyle(this.GetPageStylePrefix()));
    GUIStyle style = currentGuiSkin.GetStyle("Related Image");
    // Widens the page by 0.827 times the related image height; for example, an image height of 100
    // adds 82.7 to fixedWidth.
    guiStyle.fixedWidth = guiStyle.fixedWidth + style.fixedHeight * 0.827f;
    return guiStyle;
  }

  protected override void Content(bool isRTL, Event @event)
  {
    GUIStyle labelStyle = null;
    base.Content(isRTL, @event);
    if (!(bool) this.search)
      this.search = (RenderPlayerMenuSearch) UnityEngine.Object.FindObjectOfType(typeof (RenderPlayerMenuSearch));
    // Nothing is drawn until the page is initialized and a search object has been found.
    if (!this.initialized || !(this.search != null))
      return;
    if (this.searchFieldStyle == null)
    {
      labelStyle = GUI.skin.GetStyle("Related Label");
      // Two overlapping styles are built. The label style draws the visible text with no
      // background, and the field style is the editable control with every text colour fully
      // transparent, so the typed text appears only once, through the label.
      this.searchFieldLabelStyle = new GUIStyle((GUIStyle) "textfield");
      this.searchFieldLabelStyle.fontSize = Mathf.FloorToInt((float) labelStyle.fontSize * 1.25f);
      this.searchFieldLabelStyle.border = new RectOffset(6, 6, 6, 6);
      this.searchFieldLabelStyle.padding = new RectOffset(Mathf.FloorToInt(10f * kGlobals.skinSize), Mathf.FloorToInt(10f * kGlobals.skinSize), Mathf.FloorToInt(5f * kGlobals.skinSize), Mathf.FloorToInt(5f * kGlobals.skinSize));
      // Both styles are 75% of the page width, so they cover the same rectangle.
      this.searchFieldLabelStyle.fixedWidth = this.pageRect.width * 0.75f;
      // The label shows its text in the focused colour even when it is not focused.
      this.searchFieldLabelStyle.normal.textColor = this.searchFieldLabelStyle.focused.textColor;
      this.searchFieldLabelStyle.normal.background = null;
      this.searchFieldStyle = new GUIStyle((GUIStyle) "textfield");
      this.searchFieldStyle.fontSize = Mathf.FloorToInt((float) labelStyle.fontSize * 1.25f);
      this.searchFieldStyle.border = new RectOffset(6, 6, 6, 6);
      this.searchFieldStyle.padding = new RectOffset(Mathf.FloorToInt(10f * kGlobals.skinSize), Mathf.FloorToInt(10f * kGlobals.skinSize), Mathf.FloorToInt(5f * kGlobals.skinSize), Mathf.FloorToInt(5f * kGlobals.skinSize));
      this.searchFieldStyle.fixedWidth = this.pageRect.width * 0.75f;
      this.tempColor = this.searchFieldStyle.normal.textColor;
      this.tempColor.a = 0.0f;
      this.searchFieldStyle.normal.textColor = this.tempColor;
      this.tempColor = this.searchFieldStyle.hover.textColor;
      this.tempColor.a = 0.0f;
      this.searchFieldStyle.hover.textColor = this.tempColor;
      this.tempColor = this.searchFieldStyle.active.textColor;
      this.tempColor.a = 0.0f;
      this.searchFieldStyle.active.textColor = this.tempColor;
      this.tempColor = this.searchFieldStyle.focused.textColor;
      this.tempColor.a = 0.0f;
      this.searchFieldStyle.focused.textColor = this.tempColor;
    }
    GUILayout.Space(20f * kGlobals.skinSize);
    GUILayout.BeginHorizontal(string.Empty, (GUIStyle) "Related");
    GUILayout.Space(20f * kGlobals.skinSize);
    GUI.SetNextControlName("TextField");
    // The box only reserves the layout slot; its rectangle is then reused to place the real
    // TextField and the label at absolute positions.
    GUILayout.Box(this.search.keyword, this.searchFieldStyle);
    this.lastRect = GUILayoutUtility.GetLastRect();
    this.closeStyle = GUI.skin.GetStyle("Window Close Button");
    this.searchFieldStyle.normal.background = null;
    this.searchFieldStyle.hover.background = null;
    // Narrows the field by its own height, which leaves a square on the right for the clear
    // button.
    this.lastRect.width -= this.lastRect.height;
    this.search.keyword = GUI.TextField(this.lastRect, this.search.keyword, this.searchFieldStyle);
    // The keyword is capped at 20 characters, so longer input is cut off after each edit.
    if (this.search.keyword.Length > 20)
      this.search.keyword = this.search.keyword.Substring(0, 20);
    GUI.Label(this.lastRect, this.search.keyword, this.searchFieldLabelStyle);
    this.clearRectOffset = Mathf.FloorToInt((float) this.clearRectOffsetBase * kGlobals.skinSize);
    // The clear button fills that square, inset by clearRectOffset on each side. For example, with
    // skinSize 1 and a field 40 pixels high, the offset is 7 and the button is 26 by 26, starting
    // 7 pixels to the right of the field.
    this.clearRect = new Rect(this.lastRect.x + this.lastRect.width + (float) this.clearRectOffset, this.lastRect.y + (float) this.clearRectOffset, this.lastRect.height - (float) (this.clearRectOffset * 2), this.lastRect.height - (float) (this.clearRectOffset * 2));
    if (GUI.Button(this.clearRect, string.Empty, this.closeStyle))
      this.search.keyword = string.Empty;
    // Focus is forced back to the field on every pass, so keystrokes always go into it.
    if (GUI.GetNameOfFocusedControl() != "TextField")
      GUI.FocusControl("TextField");
    GUILayout.Space(20f * kGlobals.skinSize);
    GUILayout.EndHorizontal();
    GUILayout.Space(20f * kGlobals.skinSize);
    GUIStyle imageStyle = new GUIStyle((GUIStyle) "Related Image");
    GUIStyle titleStyle = new GUIStyle((GUIStyle) "Related Title");
    // Thumbnails are 1.827 times as wide as they are tall.
    imageStyle.fixedWidth = imageStyle.fixedHeight * 1.827f;
    int contentWidth = this.GetContentMaxWidth();
    GUISkin currentGuiSkin = k.skinManager.GetCurrentGUISkin();
    labelStyle = currentGuiSkin.GetStyle("Related Label");
    int availableWidth = contentWidth - (labelStyle.margin.left + labelStyle.margin.right);
    // The title column gets what is left after the label margins, the image margins and the image
    // width. For example, content 600, label margins 10, image margins 10 and image width 182.7
    // give floor(397.3) = 397.
    int titleWidth = Mathf.FloorToInt((float) availableWidth - ((float) (imageStyle.margin.left + imageStyle.margin.right) + imageStyle.fixedWidth));
    titleStyle.fixedWidth = (float) titleWidth;
    // The array is reallocated only when the result count changes, so recorded rectangles are kept
    // while the count stays the same.
    if (this.projectRects.Length != this.search.searchResults.Length)
      this.projectRects = new Rect[this.search.searchResults.Length];
    // At most maximumItemCount rows are drawn, and results that are missing or have no image are
    // skipped.
    for (int index = 0; index < this.search.searchResults.Length && index < this.maximumItemCount; ++index)
    {
      if ((bool) this.search.searchResults[index] && (bool) this.search.searchResults[index].image)
      {
        string title;
        // Right-to-left titles are requested with the label style and the title width as extra
        // arguments.
        if (k.data.IsRightToLeft())
          title = this.search.searchResults[index].GetTitleText(k.data.languageId, labelStyle, titleWidth);
        else
          title = this.search.searchResults[index].GetTitleText(k.data.languageId);
        Texture2D image = this.search.searchResults[index].image;
        Rect rect = new Rect();
        GUILayout.BeginHorizontal(string.Empty, (GUIStyle) "Related");
        // In right-to-left layout the title column comes first and the image second, which
        // reverses the left-to-right order.
        if (isRTL)
        {
          GUILayout.BeginVertical(string.Empty, titleStyle);
          GUILayout.Label(title, (GUIStyle) "Related Label");
          GUILayout.FlexibleSpace();
          GUILayout.Box(string.Empty, (GUIStyle) "Related Separator");
          GUILayout.EndVertical();
          if ((bool) image)
          {
            GUILayout.Box(string.Empty, imageStyle);
            rect = GUILayoutUtility.GetLastRect();
            // The texture is drawn inside the box's padding.
            GUI.DrawTexture(new Rect(rect.x + (float) imageStyle.padding.left, rect.y + (float) imageStyle.padding.top, rect.width - (float) imageStyle.padding.left - (float) imageStyle.padding.right, rect.height - (float) imageStyle.padding.top - (float) imageStyle.padding.bottom), image);
          }
        }
        else
        {
          if ((bool) image)
          {
            GUILayout.Box(string.Empty, imageStyle);
            rect = GUILayoutUtility.GetLastRect();
            GUI.DrawTexture(new Rect(rect.x + (float) imageStyle.padding.left, rect.y + (float) imageStyle.padding.top, rect.width - (float) imageStyle.padding.left - (float) imageStyle.padding.right, rect.height - (float) imageStyle.padding.top - (float) imageStyle.padding.bottom), image);
          }
          GUILayout.BeginVertical(string.Empty, titleStyle);
          GUILayout.Label(title, (GUIStyle) "Related Label");
          GUILayout.FlexibleSpace();
          GUILayout.Box(string.Empty, (GUIStyle) "Related Separator");
          GUILayout.EndVertical();
        }
        GUILayout.EndHorizontal();
        // Clicks are ignored while the page is scrolling or before this row's rectangle is
        // recorded, and in that case any pending press is dropped.
        if (this.projectRects[index] != kConstants.NULLRECT && !this.isScrolling)
        {
          // A press is accepted only after kGlobals.sceneStarted is true.
          if (@event.type == EventType.MouseDown && @event.button == 0 && this.projectRects[index].Contains(@event.mousePosition) && kGlobals.sceneStarted)
            this.clickedProject = this.search.searchResults[index];
          else if (@event.type == EventType.MouseUp && @event.button == 0 && this.clickedProject == this.search.searchResults[index] && this.projectRects[index].Contains(@event.mousePosition))
          {
            this.manager.StartScene((RenderPlayerMenuData) this.search.searchResults[index]);
            this.clickedProject = null;
          }
        }
        else
          this.clickedProject = null;
        // Rectangles are captured on a Repaint event, where GetLastRect gives the real layout, and
        // only once for each slot while guiUpdated is set.
        if (this.guiUpdated && this.projectRects[index] == kConstants.NULLRECT && @event.type == EventType.Repaint)
          this.projectRects[index] = GUILayoutUtility.GetLastRect();
        // Reports this result's image y position and the current vertical scroll offset to the
        // manager.
        this.manager.UpdateProjectScrollPositionDifference(this.search.searchResults[index], rect.y, this.scrollPosition.y);
      }
    }
  }

  public override void OnDisable() => base.OnDisable();
}
