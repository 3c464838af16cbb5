/*
 * Slides one UI object and fades one UI object on a timer, moving its RectTransform along one axis
 * or its CanvasGroup alpha from a start to an end value. The Float and Fade overloads record the
 * target, the end points, the duration and what to do at the end, and FixedUpdate turns the time
 * elapsed since that start into progress each step. When a run completes, FixedUpdate can hide or
 * destroy the target, clears that run's fields, reports to a canvas through Callback, and can
 * destroy this component's own GameObject. A slide and a fade keep separate fields and can run at
 * once, but they share callbackObject and selfDestroy. FadeWithWait chains a fade to a given
 * alpha, a wait and a fade to zero.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using System.Collections;
using UnityScript.Lang;


[Serializable]
public class GalvoDexAppAnimation : MonoBehaviour
{
    /// <summary>
    /// True from a Float start until the slide completes; while it is set, further Float requests
    /// are refused. Clearing it through SetIsFloating stops the slide where it is, without any of
    /// the completion steps.
    /// </summary>
    bool isFloating;
    float floatStartTime;
    /// <summary>
    /// Holds only until the first slide completes, after which completion sets it to 0.
    /// </summary>
    float floatTimeTaken = 0.1f;
    /// <summary>
    /// Start and end are both on the one axis that floatDirection picks, in localPosition units.
    /// </summary>
    float floatStartPosition;
    float floatEndPosition;
    GameObject floatObject;
    /// <summary>
    /// "Left" and "Right" move x, and "Up" and "Down" move y. Any other string moves nothing, but
    /// the slide still completes on time.
    /// </summary>
    String floatDirection;

    bool isFading;
    float fadeStartTime;
    float fadeTimeTaken = 0.1f;
    GameObject fadeObject;
    CanvasGroup fadeCanvasGroup;
    float fadeStartValue;
    float fadeEndValue;

    /// <summary>
    /// Only one of these is ever set for a fade: Fade sets turnItOff and FadeAndDestroy sets
    /// destroy, and each only when the end alpha is 0.
    /// </summary>
    bool turnItOff;
    bool floatTurnItOff;
    bool destroy;
    /// <summary>
    /// Shared by slide and fade and never cleared, so whichever run completes first after it is set
    /// destroys this GameObject.
    /// </summary>
    bool selfDestroy;

    /// <summary>
    /// Every start call overwrites this, so the completion message carries the object of the latest
    /// start, whether slide or fade.
    /// </summary>
    public GameObject callbackObject;

    public virtual void SetIsFading(bool b)
    {
        isFading = b;
    }

    public virtual bool GetIsFading()
    {
        return isFading;
    }

    public virtual void SetIsFloating(bool b)
    {
        isFloating = b;
    }

    public virtual bool GetIsFloating()
    {
        return isFloating;
    }

    /// <summary>
    /// Progress comes from elapsed Time.time and not from a step count, so the duration holds at
    /// any fixed step. For example, with a time of 0.5 and 0.25 s elapsed, perc is 0.5, so a slide
    /// from 0 to 300 puts x at 150.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if(isFloating)
        {
            float t = Time.time - floatStartTime;
            // perc passes 1 at the end; Mathf.Lerp clamps, so the last frame lands exactly on the
            // end value. A time of 0 gives infinity and finishes on the first frame.
            float perc = t / floatTimeTaken;
            // A null direction passes this test but matches neither pair below, so the object
            // stays in place.
            if(floatDirection != String.Empty)
            {
                if(floatDirection == "Left" || floatDirection == "Right")
                {
                    float moveX = Mathf.Lerp(floatStartPosition, floatEndPosition, perc);
                    // Only the chosen coordinate is replaced; the other two keep their current
                    // values.
                    Vector3 position = ((RectTransform) floatObject.GetComponent<RectTransform>()).localPosition;
                    position.x = moveX;
                    ((RectTransform) floatObject.GetComponent<RectTransform>()).localPosition = position;
                }
                else if(floatDirection == "Up" || floatDirection == "Down")
                {
                    float moveY = Mathf.Lerp(floatStartPosition, floatEndPosition, perc);
                    Vector3 position = ((RectTransform) floatObject.GetComponent<RectTransform>()).localPosition;
                    position.y = moveY;
                    ((RectTransform) floatObject.GetComponent<RectTransform>()).localPosition = position;
                }
            }
            // Fields are reset on completion so the next Float starts clean; floatTimeTaken
            // becomes 0, so callers must always pass a time.
            if(!(perc < 1))
            {
                if(floatTurnItOff)
                {
                    if(floatObject != null)
                    {
                        floatObject.SetActive(false);
                    }
                    floatTurnItOff = false;
                }
                isFloating = false;
                floatStartPosition = 0;
                floatEndPosition = 0;
                floatObject = null;
                floatTimeTaken = 0;
                floatDirection = null;
                // Callback runs after deactivation, so a listener sees the object already hidden.
                Callback();
                // This destroys the GameObject that holds this script, which need not be the
                // object that slid.
                if(selfDestroy)
                {
                    UnityEngine.Object.Destroy(gameObject);
                }
            }
        }
        if(isFading)
        {
            float t_2 = Time.time - fadeStartTime;
            float perc_2 = t_2 / fadeTimeTaken;
            // If the CanvasGroup has been destroyed during the fade, the alpha step is skipped,
            // but the fade still completes on time.
            if(((bool) fadeCanvasGroup))
            {
                fadeCanvasGroup.alpha = Mathf.Lerp(fadeStartValue, fadeEndValue, perc_2);
            }
            if(!(perc_2 < 1))
            {
                if(turnItOff)
                {
                    if(fadeObject != null)
                    {
                        fadeObject.SetActive(false);
                    }
                    turnItOff = false;
                } else if(destroy)
                {
                    // The target is destroyed instead of hidden, and Unity carries out Destroy at
                    // the end of the frame.
                    UnityEngine.Object.Destroy(fadeObject);
                    destroy = false;
                }
                isFading = false;
                fadeObject = null;
                fadeTimeTaken = 0;
                fadeStartTime = 0;
                fadeEndValue = 0;
                fadeCanvasGroup = null;
                fadeStartValue = 0;
                // The message can carry the object of a slide that started after this fade,
                // because the two runs share callbackObject.
                Callback();
                if(selfDestroy)
                {
                    UnityEngine.Object.Destroy(gameObject);
                }
            }
        }
    }

    public virtual void Float(GameObject _object, float time, String direction, float visiblePosition, float startPosition, float endPosition)
    {
        // The object is activated before the busy check, so a refused request still shows a hidden
        // object at its current position without moving it.
        if(!(_object.activeInHierarchy))
        {
            _object.SetActive(true);
        }
        if(!isFloating)
        {
            floatStartPosition = startPosition;
            floatEndPosition = endPosition;
            floatObject = _object;
            callbackObject = _object;
            floatTimeTaken = time;
            floatDirection = direction;
            floatStartTime = Time.time;
            isFloating = true;
            // Sliding anywhere but the visible position hides the object once it arrives.
            if(floatEndPosition != visiblePosition)
            {
                floatTurnItOff = true;
            }
        }
    }

    /// <summary>
    /// This is the same as the other overload, and it also arms selfDestroy. Passing false leaves a
    /// true set by an earlier call in place.
    /// </summary>
    public virtual void Float(GameObject _object, float time, String direction, float visiblePosition, float startPosition, float endPosition, bool _selfDestroy)
    {
        if(!(_object.activeInHierarchy))
        {
            _object.SetActive(true);
        }
        if(!isFloating)
        {
            floatStartPosition = startPosition;
            floatEndPosition = endPosition;
            floatObject = _object;
            callbackObject = _object;
            floatTimeTaken = time;
            floatDirection = direction;
            floatStartTime = Time.time;
            isFloating = true;
            if(floatEndPosition != visiblePosition)
            {
                floatTurnItOff = true;
            }
            if(_selfDestroy)
            {
                selfDestroy = true;
            }
        }
    }

    public virtual void Fade(GameObject _object, float time, float endValue)
    {
        if(!(_object.activeInHierarchy))
        {
            _object.SetActive(true);
        }
        if(!isFading)
        {
            fadeObject = _object;
            callbackObject = _object;
            fadeTimeTaken = time;
            fadeStartTime = Time.time;
            fadeEndValue = endValue;
            fadeCanvasGroup = _object.GetComponent<CanvasGroup>();
            // The object must have a CanvasGroup, since its alpha is read here without a check.
            fadeStartValue = fadeCanvasGroup.alpha;
            isFading = true;
            // This is an exact comparison with 0. A fade to 0.01 leaves the object active and
            // almost invisible.
            if(fadeEndValue == 0)
            {
                turnItOff = true;
            }
        }
    }

    /// <summary>
    /// This is Fade with selfDestroy also armed. As with Float, false never clears a true that was
    /// set earlier.
    /// </summary>
    public virtual void Fade(GameObject _object, float time, float endValue, bool _selfDestroy)
    {
        if(!(_object.activeInHierarchy))
        {
            _object.SetActive(true);
        }
        if(!isFading)
        {
            fadeObject = _object;
            callbackObject = _object;
            fadeTimeTaken = time;
            fadeStartTime = Time.time;
            fadeEndValue = endValue;
            fadeCanvasGroup = _object.GetComponent<CanvasGroup>();
            fadeStartValue = fadeCanvasGroup.alpha;
            isFading = true;
            if(fadeEndValue == 0)
            {
                turnItOff = true;
            }
            if(_selfDestroy)
            {
                selfDestroy = true;
            }
        }
    }

    /// <summary>
    /// Delegates to the overload below without arming selfDestroy.
    /// </summary>
    public virtual void FadeAndDestroy(GameObject _object, float time, float endValue)
    {
        FadeAndDestroy(_object, time, endValue, false);
    }

    public virtual void FadeAndDestroy(GameObject _object, float time, float endValue, bool _selfDestroy)
    {
        if(!(_object.activeInHierarchy))
        {
            _object.SetActive(true);
        }
        if(!isFading)
        {
            fadeObject = _object;
            callbackObject = _object;
            fadeTimeTaken = time;
            fadeStartTime = Time.time;
            fadeEndValue = endValue;
            fadeCanvasGroup = _object.GetComponent<CanvasGroup>();
            fadeStartValue = fadeCanvasGroup.alpha;
            isFading = true;
            // With a non-zero end alpha, FadeAndDestroy only fades and does not destroy anything.
            if(fadeEndValue == 0)
            {
                destroy = true;
            }
            if(_selfDestroy)
            {
                selfDestroy = true;
            }
        }
    }

    public virtual void FadeWithWaitCaller(GameObject _object, float time, float endValue, float wait, bool selfDestroy)
    {
        // The coroutine runs on this MonoBehaviour, so Unity stops it if this GameObject is
        // deactivated or destroyed before it ends.
        StartCoroutine_Auto(FadeWithWait(_object, time, endValue, wait, selfDestroy));
    }

    public virtual IEnumerator FadeWithWait(GameObject _object, float time, float endValue, float wait, bool selfDestroy)
    {
        // The parameter selfDestroy hides the field of the same name; Fade here never arms the
        // field. For example, with time 0.2 and wait 2, the first fade runs for 0.2 s, the fade to
        // 0 starts at 2 s, and the toast is reported at about 2.2 s.
        Fade(_object, time, endValue);
        // Fade ignores a second request while busy, so wait should be at least time for the
        // fade-out to start.
        yield return new WaitForSeconds(wait);
        // A fade to 0 sets turnItOff, so the object is deactivated when this fade completes.
        Fade(_object, time, 0);
        yield return new WaitForSeconds(time);
        GalvoDexAppToast.ToastFinished(_object);
        if(selfDestroy)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    /// <summary>
    /// The canvas is looked up by name on every call, and GameObject.Find only returns active
    /// objects, so nothing is sent while the canvas is absent or inactive. With Unity's default
    /// RequireReceiver, SendMessage logs an error if no component on the canvas has
    /// TransitionFinishedCallback.
    /// </summary>
    public virtual void Callback()
    {
        GameObject callback = GameObject.Find("galvoDexFreeViewCanvas");
        if(((bool) callback))
        {
            callback.SendMessage("TransitionFinishedCallback", callbackObject);
        }
    }
}
