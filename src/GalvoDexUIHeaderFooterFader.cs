/*
 * Each physics step, fades this object's CanvasGroup by the vertical scroll position of
 * targetScrollRect. Through GalvoDexAndroidFloat, it also slides an optional background and button
 * in or out to follow the fade. With the default fadeMinMax the alpha is 1 minus the normalized
 * position, so the group is opaque at the bottom of the list and transparent at the top. Fading
 * applies only while the active view's holder has more than three children; otherwise the group is
 * hidden and click-through. SetFadeAllowed switches fading off, as GalvoDexAndroidFade does during
 * its squash animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class GalvoDexUIHeaderFooterFader : MonoBehaviour
{

    public GameObject targetUIElement;

    public ScrollRect targetScrollRect;

    public Vector2 fadeMinMax = new Vector2(0,1);
    public bool isVisibleInLastPage;
    public float scrollValue;
    public int numberOfTiles;
    public float imageAlpha;
    public float canvasAlpha;
    private bool isVisibleInCurrentPage;

    private bool isTrueOne;

    public CanvasGroup thisCanvas;

    private int childCount;
    public bool fadeAllowed = true;

    public GameObject backGround;
    public GameObject button;
    public float alphaTreshold;

    // When using this script on the scroll's content it's won't work
    // You need to provide the target UI element and the scrollbar for it to work

	// Use this for initialization
	public void  OnEnable (){

        // Takes the ScrollRect from targetUIElement each time the object is enabled, replacing any
        // assigned in the inspector.
        targetScrollRect = targetUIElement.GetComponent<ScrollRect>();
        thisCanvas = (CanvasGroup)GetComponent(typeof(CanvasGroup));


	}

    public void  Start (){
    }

	// Fixed update is sometimes better with these things
	public void  FixedUpdate (){
        if(targetUIElement && targetScrollRect) {

    	    scrollValue = targetScrollRect.verticalNormalizedPosition;
            numberOfTiles = app.manager.GetNumberOfTiles();

            this.isVisibleInCurrentPage = isVisibleInLastPage || (!app.manager.isLastPage && (!app.controller.searchActive));

            // isTrueOne latches true once the position reaches 0.8 and false once it falls to 0.2,
            // keeping its last value in between.
            if(!(scrollValue < 0.8f))
                isTrueOne = true;

            if(!(scrollValue > 0.2f))
                isTrueOne = false;

            if(scrollValue == 0 || (scrollValue == 1 && !isTrueOne)) {
                scrollValue = 0;
            }

            // Negative positions from overscroll, and NaN, become 0.
            if (!(scrollValue > 0)) {
                scrollValue = 0;
            }


            childCount = 0;
            if(app.views.activeView != null && app.views.activeView.holder != null && app.views.activeView.holder.transform)
                childCount = app.views.activeView.holder.transform.childCount;


            if(thisCanvas && childCount > 3 && (!(scrollValue < 0))){

                if(fadeAllowed){
                    thisCanvas.blocksRaycasts = true;
                    // Remaps the position from fadeMinMax to 0–1 and inverts it: with (0.2, 0.8),
                    // position 0.5 gives alpha 0.5, and 0.9 clamps to alpha 0.
                    thisCanvas.alpha = 1 - Mathf.Clamp((scrollValue - fadeMinMax.x) * (1 / (fadeMinMax.y - fadeMinMax.x)), 0, 1);


                    // At or below alphaTreshold both floats are sent out, otherwise both brought
                    // in; each pair moves only when the two agree on visibility.
                    if(thisCanvas.alpha <= alphaTreshold){
                        if(backGround && button && backGround.GetComponent<GalvoDexAndroidFloat>().isVisible && button.GetComponent<GalvoDexAndroidFloat>().isVisible){
                            backGround.GetComponent<GalvoDexAndroidFloat>().floatOut();
                            button.GetComponent<GalvoDexAndroidFloat>().floatOut();
                        }
                    }
                    else{
                        if(backGround && button && !backGround.GetComponent<GalvoDexAndroidFloat>().isVisible && !button.GetComponent<GalvoDexAndroidFloat>().isVisible){
                            backGround.GetComponent<GalvoDexAndroidFloat>().floatIn();
                            button.GetComponent<GalvoDexAndroidFloat>().floatIn();
                        }
                    }
                }
            }
            else{
                // With three or fewer children the group is hidden and does not block input.
                thisCanvas.alpha = 0;
                thisCanvas.blocksRaycasts = false;
            }

        }
	}

    public void  SetFadeAllowed (bool b){
        fadeAllowed = b;
    }

    public virtual void Main() { }
}
