/*
 * Draws a simpler search window: a text field bound to the keyword of a Menu3DSearch found in the
 * scene, and a scrolling list of its results that have an image. Each listed result appears as an
 * image button scaled to imageHeight, beside its title in the search's language. Content does the
 * drawing, while the other overrides only call the base or are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu3DSearchWindow : kWindow
{
  public Menu3DManager manager;
  public int imageHeight;
  /// <summary>
  /// Kept across frames so the result list keeps its scroll position.
  /// </summary>
  private Vector2 scrollPosition;
  protected Menu3DSearch search;

  public Menu3DSearchWindow()
  {
  }

  public override void Awake() => base.Awake();

  public override void Start()
  {
  }

  public override void Update() => base.Update();

  protected override void Header(Rect rect, bool isRTL, Event @event) => base.Header(rect, isRTL, @event);

  protected override void Content(Rect rect, bool isRTL, Event @event)
  {
    // The search object is looked up lazily, the first time Content runs without one.
    if (!(bool) this.search)
      this.search = (Menu3DSearch) UnityEngine.Object.FindObjectOfType(typeof (Menu3DSearch));
    GUIStyle imageStyle = new GUIStyle();
    GUIStyle fieldStyle = new GUIStyle((GUIStyle) "textfield");
    GUIStyle labelStyle = new GUIStyle((GUIStyle) "label");
    GUILayout.Space(20f * kGlobals.skinSize);
    GUILayout.BeginHorizontal();
    GUILayout.Space(20f * kGlobals.skinSize);
    this.search.keyword = GUILayout.TextField(this.search.keyword, fieldStyle);
    GUILayout.Space(20f * kGlobals.skinSize);
    GUILayout.EndHorizontal();
    GUILayout.Space(20f * kGlobals.skinSize);
    this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition);
    for (int index = 0; index < this.search.searchResults.Length; ++index)
    {
      if ((bool) this.search.searchResults[index].image)
      {
        imageStyle.normal.background = this.search.searchResults[index].image;
        // Keeps the image's aspect ratio at a height of imageHeight; for example, a 200 by 100
        // image with imageHeight 50 is drawn 100 by 50.
        imageStyle.fixedWidth = (float) this.search.searchResults[index].image.width * ((float) this.imageHeight / (float) this.search.searchResults[index].image.height);
        imageStyle.fixedHeight = (float) this.imageHeight;
        GUILayout.BeginHorizontal();
        GUILayout.Button(string.Empty, imageStyle);
        GUILayout.Label(this.search.searchResults[index].GetTitle(this.search.languageId), labelStyle);
        GUILayout.EndHorizontal();
        GUILayout.Space(10f * kGlobals.skinSize);
      }
    }
    GUILayout.EndScrollView();
  }

  protected override void Footer(Rect rect, bool isRTL, Event @event) => base.Header(rect, isRTL, @event);

  public override void OnDisable() => base.OnDisable();

  public override void OnLanguageChanged(object[] @params)
  {
  }

  public override void OnSkinChanged(object[] @params)
  {
  }

  public override void OnEnable()
  {
  }
}
