/*
 * Keeps a fixed pool of 2D text labels and lends them out round-robin to menu image bases; each
 * label may have a 3D text at the same index. In play mode, Awake wraps each pair in a new pivot
 * and gives each 2D text a cloned background. Start sizes the owner table to the pool. AssignText
 * hands out slots only after OnReady has set the ready flag and while kGlobals.texts is true. Each
 * frame Update moves pivots when the filter state changes, fades texts and backgrounds, trims
 * labels that are too wide and places the visibility object in front of the current camera. In
 * edit mode the two add flags act as one-shot buttons that grow the pool.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
[ExecuteInEditMode]
public class Menu3DTextPoolManager : MonoBehaviour
{
  /// <summary>
  /// Inspector switch used as a button in edit mode: Update adds one 2D text and then clears it.
  /// </summary>
  public bool addText2D = false;
  public bool addText3D = false;
  public Menu3DImage menu3DImage;
  public Menu3DFilterDisplayManager menu3DFilterDisplayManager;
  public kText2D text2D;
  public kText3D text3D;
  /// <summary>
  /// Index i of text2Ds, text3Ds, textPivots, textBackgrounds and menu3DImageBases all describe the
  /// same slot. text3Ds may be shorter than text2Ds, and slots past its end have no 3D text.
  /// </summary>
  public kText2D[] text2Ds = new kText2D[0];
  public kText3D[] text3Ds = new kText3D[0];
  /// <summary>
  /// Current owner of each slot, or null; Start resizes it to text2Ds.Length so AssignText can
  /// index it by slot.
  /// </summary>
  public Menu3DImageBase[] menu3DImageBases = new Menu3DImageBase[0];
  /// <summary>
  /// Next slot AssignText gives out; it wraps back to 0 after the last 2D text.
  /// </summary>
  public int assingIndex = 0;
  public Renderer textBackgroundPrototype;
  public Renderer[] textBackgrounds = new Renderer[0];
  public Transform[] textPivots = new Transform[0];
  public kCameraControl currentCamera;
  public kCameraControl lastCamera;
  public Transform visibilityObject;
  private Vector3 visibilityObjectBasePosition;
  private Vector3 visibilityObjectClosePosition;
  private Vector3 visibilityObjectPosition;
  private Menu3DImagePreview menu3DImagePreview;
  /// <summary>
  /// Last filter state seen by Update; pivots are moved only when HasFilterOn differs from it.
  /// </summary>
  private bool hasFilterOn;
  /// <summary>
  /// Widest screen-rect width a 2D text may have before UpdateSize trims or hides it.
  /// </summary>
  public float maxTextWidth = 210;
  private Rect textRect;
  private string dotDotDot = "\u2026";
  /// <summary>
  /// Scratch state for TrimText: chunk indices of the first word containing "(" and the last later
  /// word containing ")".
  /// </summary>
  private int bracketStartIndex;
  private int bracketEndIndex;
  private string bracketString = string.Empty;
  /// <summary>
  /// Set by OnReady; AssignText refuses to assign until then.
  /// </summary>
  private bool ready;
  private string[] textChunks;

  public virtual void Awake()
  {
    if (!Application.isPlaying)
      return;
    // Texts start switched off: UpdateAlpha fades 3D texts toward 0 and AssignText refuses slots
    // while this is false.
    kGlobals.texts = false;
    // Pivots must exist before the backgrounds, because each background is parented to its text's
    // parent, which is then the new pivot, so the background moves with the text.
    CreateTextPivots();
    CreateTextBackgrounds();
    k.events.AddToReceivers(gameObject, MessageSendingMethod.Send, false);
  }

  public virtual void Start()
  {
    if (!Application.isPlaying)
      return;
    // One owner entry per 2D text; AssignText writes menu3DImageBases[assingIndex], which would
    // fail if this were shorter.
    menu3DImageBases = new Menu3DImageBase[text2Ds.Length];
  }

  /// <summary>
  /// Matches each background's alpha to the text shown in its slot, and skips slots without a
  /// background. A slot with no 3D text follows its 2D text. Otherwise the 3D text is faded and the
  /// 2D text made fully transparent, so only one of them shows.
  /// </summary>
  public virtual void UpdateAlpha()
  {
    var i = default(int);
    i = 0;
    while (i < text2Ds.Length)
    {
      if (i < textBackgrounds.Length && textBackgrounds[i] != null)
      {
        if (text2Ds[i] != null && i >= text3Ds.Length)
        {
          // A hidden text gives its background alpha 0, whatever its color.
          float alpha = !text2Ds[i].visible ? 0 : text2Ds[i].GetCurrentTextColor().a;
          Color color = textBackgrounds[i].material.color;
          color.a = alpha;
          textBackgrounds[i].material.color = color;
        }
        else if (text3Ds[i] != null)
        {
          // Eases alpha toward 1 or 0 depending on kGlobals.texts. At 60 fps the factor is about
          // 0.17, so an alpha of 0 rises to about 0.17 after one frame and nears 1 within a
          // fraction of a second.
          text3Ds[i].textColor.a = Mathf.Lerp(text3Ds[i].textColor.a, !kGlobals.texts ? 0.0f : 1.0f,
            Time.deltaTime * 10);
          text2Ds[i].textColor.a = 0;
          float alpha = !text3Ds[i].visible ? 0 : text3Ds[i].textColor.a;
          Color color = textBackgrounds[i].material.color;
          color.a = alpha;
          textBackgrounds[i].material.color = color;
        }
      }

      i++;
    }
  }

  /// <summary>
  /// Keeps each 2D text within maxTextWidth. A text that fits is shown. A text that is too wide is
  /// hidden for right-to-left languages; otherwise it is shortened together with the slot's 3D
  /// text, which is trimmed on the 2D text's measurement alone.
  /// </summary>
  public virtual void UpdateSize()
  {
    var i = default(int);
    i = 0;
    while (i < text2Ds.Length)
    {
      textRect = text2Ds[i].GetScreenRect();
      if (textRect.width <= (double) maxTextWidth)
        text2Ds[i].visible = true;
      else if (k.data.IsRightToLeft())
        text2Ds[i].visible = false;
      else
      {
        // TrimText drops one word per call, so a label that is still too wide on a later frame
        // loses another word, until it fits.
        text2Ds[i].SetText(TrimText(text2Ds[i].GetText()));
        text2Ds[i].visible = true;
        if (i < text3Ds.Length)
        {
          text3Ds[i].SetText(TrimText(text3Ds[i].GetText()));
          text3Ds[i].visible = true;
        }
      }

      i++;
    }
  }

  /// <summary>
  /// Removes the last word and ends the text with an ellipsis. Any ellipsis already present is
  /// stripped first, so repeated calls don't stack them. Example: "Big Red Car" splits into three
  /// chunks, the first two are joined as "Big Red", and the result is "Big Red…". A one-word text
  /// becomes just the ellipsis.
  /// </summary>
  public virtual string TrimText(string _text)
  {
    _text = _text.Replace(dotDotDot, string.Empty);
    textChunks = _text.Split(new char[1] {' '});
    _text = string.Empty;
    var i = default(int);
    bracketStartIndex = -1;
    bracketEndIndex = -1;
    // A chunk containing "(" only starts the bracket group; a ")" in that same chunk isn't
    // checked. Each later chunk with ")" moves the end, so the end is the last such chunk.
    for (i = 0; i < textChunks.Length; ++i)
      if (bracketStartIndex == -1)
      {
        if (textChunks[i].IndexOf("(") > -1)
          bracketStartIndex = i;
      }
      else if (textChunks[i].IndexOf(")") > -1)
        bracketEndIndex = i;

    // A bracket group is collapsed into its last chunk and the chunks before it are left empty, so
    // the join below keeps or drops the group as one unit. The pieces are joined without spaces.
    if (bracketStartIndex > -1 && bracketEndIndex > -1)
    {
      bracketString = string.Empty;
      for (i = bracketStartIndex; i <= bracketEndIndex; ++i)
      {
        bracketString += textChunks[i];
        textChunks[i] = i <= bracketEndIndex - 1 ? string.Empty : bracketString;
      }
    }

    // Joins every chunk but the last. Empty chunks add no space, and no space follows the final
    // joined chunk, so the ellipsis sits right after the word.
    for (i = 0; i < textChunks.Length - 1; ++i)
    {
      _text += textChunks[i];
      if (i < textChunks.Length - 2 && textChunks[i] != string.Empty)
      {
        _text += " ";
      }
    }

    _text += dotDotDot;
    return _text;
  }

  /// <summary>
  /// Lifts a pivot 2.52 units on local Y while a filter is shown, and otherwise puts it back at its
  /// parent's origin.
  /// </summary>
  public virtual void SetTextPivot(Transform textPivot, bool _filterOn)
  {
    if (_filterOn)
      textPivot.localPosition = new Vector3(0.0f, 2.52f, 0.0f);
    else
      textPivot.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
  }

  public virtual void SetTextPivot(bool _filterOn)
  {
    var i = default(int);
    i = 0;
    while (i < textPivots.Length)
    {
      SetTextPivot(textPivots[i], _filterOn);
      i++;
    }
  }

  public virtual void Update()
  {
    if (Application.isPlaying)
    {
      // Reacts only to changes, so pivots placed by AssignText are not rewritten every frame.
      if (menu3DFilterDisplayManager != null && hasFilterOn != menu3DFilterDisplayManager.HasFilterOn())
      {
        hasFilterOn = menu3DFilterDisplayManager.HasFilterOn();
        SetTextPivot(hasFilterOn);
      }

      UpdateAlpha();
      UpdateSize();
      currentCamera = k.cameraManager.GetCurrentCamera();
      if (visibilityObject != null && currentCamera != null && currentCamera.target != null)
      {
        // Reparenting happens once per camera switch; the rotation is zeroed so the object is
        // aligned with the new camera.
        if (lastCamera != currentCamera)
        {
          visibilityObject.SetParent(currentCamera.transform);
          visibilityObject.localEulerAngles = Vector3.zero;
          lastCamera = currentCamera;
        }

        if (menu3DImage != null)
        {
          // The base position sits 6 units beyond the camera's target in the camera's local depth
          // and 6 units below center. Example: with the target 10 units away the base is (0, -6,
          // 16).
          visibilityObjectBasePosition = new Vector3(0.0f, -6f,
            Vector3.Distance(currentCamera.transform.position, currentCamera.target.position) + 6f);
          visibilityObjectClosePosition = new Vector3(0.0f, -6f, 2f);
          // The blend factor is only 0 or 1. The object sits at the base position when smoothTime
          // is 0 or less, and at the close position (0, -6, 2) otherwise.
          visibilityObjectPosition = Vector3.Lerp(visibilityObjectBasePosition, visibilityObjectClosePosition,
            menu3DImage.smoothTime <= 0.0 ? 0.0f : 1f);
          visibilityObject.localPosition = visibilityObjectPosition;
        }
      }
    }
    else
    {
      // Edit-mode path: each flag is cleared after use, so each tick of the checkbox adds exactly
      // one text.
      if (addText2D)
      {
        AddText2D();
        addText2D = false;
      }

      if (addText3D)
      {
        AddText3D();
        addText3D = false;
      }
    }
  }

  /// <summary>
  /// Creates one pivot per 2D text under this object's parent and moves the text, and the 3D text
  /// of the same index, under it. Pivots are appended, so their indices match text2Ds only if
  /// textPivots starts empty.
  /// </summary>
  public virtual void CreateTextPivots()
  {
    var i = default(int);
    Transform pivot = null;
    for (i = 0; i < text2Ds.Length; ++i)
    {
      pivot = new GameObject(text2Ds[i].name + "_pivot").transform;
      pivot.transform.SetParent(transform.parent);
      text2Ds[i].transform.SetParent(pivot);
      if (i < text3Ds.Length)
        text3Ds[i].transform.SetParent(pivot);
      // The local transform is reset after parenting so the pivot sits exactly on the parent's
      // origin.
      pivot.transform.localPosition = Vector3.zero;
      pivot.transform.localEulerAngles = Vector3.zero;
      pivot.transform.localScale = Vector3.one;
      var transformArray = textPivots;
      var destinationArray = new Transform[1];
      destinationArray[0] = pivot;
      textPivots = (Transform[]) RuntimeServices.AddArrays(typeof(Transform), transformArray, destinationArray);
    }
  }

  public virtual void CreateTextBackgrounds()
  {
    // Without a prototype no backgrounds are made; UpdateAlpha and AssignText skip the missing
    // ones.
    if (!(textBackgroundPrototype != null))
      return;
    var i = default(int);
    Renderer textBackground = null;
    // Clones the prototype once per 2D text and parents each clone beside its text. It copies the
    // prototype's local transform, so every background sits at the same offset within its pivot.
    // Clones are appended, so indices line up with text2Ds when the array starts empty.
    for (i = 0; i < text2Ds.Length; ++i)
    {
      textBackground = (Renderer) Instantiate(textBackgroundPrototype);
      textBackground.transform.SetParent(text2Ds[i].transform.parent);
      textBackground.transform.localPosition = textBackgroundPrototype.transform.localPosition;
      textBackground.transform.localEulerAngles = textBackgroundPrototype.transform.localEulerAngles;
      textBackground.transform.localScale = textBackgroundPrototype.transform.localScale;
      textBackground.name = text2Ds[i].name + "_bg";
      textBackgrounds = (Renderer[]) RuntimeServices.AddArrays(typeof(Renderer), textBackgrounds,
        new Renderer[1] {textBackground});
    }
  }

  /// <summary>
  /// Linear search by reference over the current slot owners; true means the base already holds a
  /// text.
  /// </summary>
  public virtual bool DoesImageBaseHasText(Menu3DImageBase menu3DImageBase)
  {
    var i = default(int);
    for (i = 0; i < menu3DImageBases.Length; ++i)
    {
      if (menu3DImageBase == menu3DImageBases[i])
        return true;
    }

    return false;
  }

  /// <summary>
  /// Forwards setup to every current owner and skips empty slots.
  /// </summary>
  public virtual void SetupText2D()
  {
    var i = default(int);
    i = 0;
    while (i < menu3DImageBases.Length)
    {
      if (menu3DImageBases[i] != null)
        menu3DImageBases[i].SetupText2D();
      i++;
    }
  }

  /// <summary>
  /// Same walk as SetupText2D, calling the 3D setup instead.
  /// </summary>
  public virtual void SetupText3D()
  {
    var i = default(int);
    i = 0;
    while (i < menu3DImageBases.Length)
    {
      if (menu3DImageBases[i] != null)
        menu3DImageBases[i].SetupText3D();
      i++;
    }
  }

  /// <summary>
  /// Gives the next slot to an image base and returns true, or returns false and changes nothing.
  /// It assigns only to bases that carry a Menu3DImagePreview component and don't already own a
  /// slot, and only after OnReady while kGlobals.texts is true.
  /// </summary>
  public virtual bool AssignText(Menu3DImageBase menu3DImageBase)
  {
    menu3DImagePreview =
      (Menu3DImagePreview) menu3DImageBase.gameObject.GetComponent(typeof(Menu3DImagePreview));
    var result = default(bool);
    if (menu3DImagePreview != null && !DoesImageBaseHasText(menu3DImageBase) && ready && kGlobals.texts)
    {
      menu3DImageBase.AssignText(text2Ds[assingIndex], textPivots[assingIndex]);
      if (assingIndex < text3Ds.Length)
      {
        menu3DImageBase.AssignText(text3Ds[assingIndex], textPivots[assingIndex]);
        text3Ds[assingIndex].gameObject.layer = menu3DImageBase.gameObject.layer;
      }

      // The pivot is placed for the current filter state right away, because Update moves pivots
      // only when that state changes.
      SetTextPivot(textPivots[assingIndex],
        menu3DFilterDisplayManager != null && menu3DFilterDisplayManager.HasFilterOn());
      // The texts and the background take the owner's layer, so camera culling masks treat them
      // like the image.
      text2Ds[assingIndex].gameObject.layer = menu3DImageBase.gameObject.layer;
      if (assingIndex < textBackgrounds.Length)
        textBackgrounds[assingIndex].gameObject.layer = menu3DImageBase.gameObject.layer;
      // Recording the owner overwrites the slot's previous owner, so when the index wraps that
      // base loses its entry and can get a text again. Example: with 3 texts, assigning at index 2
      // moves the index to 3, which wraps to 0.
      menu3DImageBases[assingIndex] = menu3DImageBase;
      ++assingIndex;
      if (assingIndex >= text2Ds.Length)
        assingIndex = 0;
      result = true;
    }
    else
    {
      result = false;
    }

    return result;
  }

  /// <summary>
  /// Zero-pads to two digits for object names: 7 gives "07", and 12 stays "12".
  /// </summary>
  public virtual string GetIndex(int intIndex)
  {
    var str = intIndex + string.Empty;
    if (intIndex < 10)
      str = "0" + str;
    return str;
  }

  /// <summary>
  /// Edit-mode helper: duplicates the last 3D text, so at least one must exist, names the copy by
  /// its new index and appends it.
  /// </summary>
  public virtual void AddText3D()
  {
    text3D =
      (kText3D) ((GameObject) Instantiate(text3Ds[text3Ds.Length - 1].gameObject))
      .GetComponent(typeof(kText3D));
    text3D.transform.SetParent(transform);
    text3D.name = "text3d_" + GetIndex(text3Ds.Length);
    text3Ds = (kText3D[]) RuntimeServices.AddArrays(typeof(kText3D), text3Ds, new kText3D[1] {text3D});
  }

  /// <summary>
  /// Creates an empty object with a fresh kText2D under this object, named by its new index, for
  /// example "text_03" for the fourth entry.
  /// </summary>
  public virtual void AddText2D()
  {
    text2D = (kText2D) new GameObject("text_" + GetIndex(text2Ds.Length))
      .AddComponent(typeof(kText2D));
    text2D.transform.SetParent(transform);
    text2Ds = (kText2D[]) RuntimeServices.AddArrays(typeof(kText2D), text2Ds, new kText2D[1] {text2D});
  }

  public virtual void OnReady()
  {
    ready = true;
  }

  public virtual void Main()
  {
  }
}
