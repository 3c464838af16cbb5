/*
 * Fades this object's CanvasGroup between fully shown and hidden over timeToFade seconds, and
 * switches raycast blocking along with the alpha. fadeHandler uses checkIfItsVisible to pick
 * fadeIn or fadeOut. Those set startAlpha and endAlpha and start the FadeInOut coroutine, which
 * steps alpha each frame and snaps it to the target. When a fade reaches zero, it deactivates the
 * object, or only stops raycasts when isOnlyVisualFade is set. isCorutineRunning keeps fadeHandler
 * from toggling mid-fade. A fade begun through panelFadeHandler clears isTransitioning on the
 * GalvoDexAppPanels found on the root in Start. FadeOutWithWaitRoutine is a separate
 * squash-and-fade that pauses the sibling header/footer fader while it runs.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class GalvoDexAndroidFade : MonoBehaviour
{
    CanvasGroup thisCanvasGroup;

    /// <summary>
    /// Stop tolerance for FadeInOut: with endAlpha 1 the loop ends once alpha reaches 0.8, and
    /// alpha is then snapped to 1.
    /// </summary>
    float closeEnough = 0.2f;
    float startAlpha;
    float endAlpha;
    public float timeToFade;

    /// <summary>
    /// Held true for the whole FadeInOut run; only fadeHandler consults it.
    /// </summary>
    bool isCorutineRunning;
    bool isVisible;
    public bool isOnlyVisualFade = false;
    GalvoDexAppPanels panels;
    bool isPanelTransition;

    public void  Awake (){
        this.thisCanvasGroup = (CanvasGroup)base.gameObject.GetComponent(typeof(CanvasGroup));
    }

    public void  Start (){
        this.panels = (GalvoDexAppPanels)base.gameObject.transform.root.GetComponent( typeof(GalvoDexAppPanels) );
    }

    /// <summary>
    /// Shows the panel fully opaque and interactive, which checkIfItsVisible reads as visible, so
    /// the next fadeHandler call fades out.
    /// </summary>
    public void  InitBaseState (){

        (thisCanvasGroup.transform).gameObject.SetActive(true);

        this.startAlpha = 1;
        this.endAlpha = 0;
        thisCanvasGroup.blocksRaycasts = true;
        thisCanvasGroup.alpha = 1;

    }

    /// <summary>
    /// FadeInOut reads and clears this flag when it finishes.
    /// </summary>
    public void  panelFadeHandler (){
        isPanelTransition = true;
        this.fadeHandler();
	}

	public void fadeHandler(){

        if(isCorutineRunning)
            return;
            
	    this.checkIfItsVisible();
        if(isVisible){
            fadeOut();
        }

	    else{
            fadeIn();
        }

	}

    /// <summary>
    /// Fades in, waits time seconds, then fades out only if alpha is exactly 1 with raycasts on; if
    /// time is shorter than the fade, alpha has not yet been snapped to 1 and the group stays
    /// shown.
    /// </summary>
    public void FadeWithWait(int time){

        StartCoroutine(FadeWithWaitRoutine(time));
    }

    public void FadeOutWithWait(){

        StartCoroutine(FadeOutWithWaitRoutine());
    }

    private IEnumerator FadeWithWaitRoutine(int time){
        
        this.startAlpha = 0;
        this.endAlpha = 1;

        StartCoroutine(FadeInOut(timeToFade));
        this.thisCanvasGroup.blocksRaycasts = true;
        yield return new WaitForSeconds(time);

        checkIfItsVisible();
        if(isVisible){
            this.endAlpha = 0;
            this.startAlpha = 1;
            this.thisCanvasGroup.blocksRaycasts = false;

            StartCoroutine(FadeInOut(timeToFade));
        }
    }

    /// <summary>
    /// Eases x scale and alpha from 1 to 0 together over timeToFade, with the
    /// GalvoDexUIHeaderFooterFader on the same object told not to fade until the squash ends.
    /// </summary>
    private IEnumerator FadeOutWithWaitRoutine(){

        GalvoDexUIHeaderFooterFader footerFader;
        footerFader = GetComponent<GalvoDexUIHeaderFooterFader>();
        footerFader.SetFadeAllowed(false);
    	float elapsedTime = 0;
        isVisible = true;

        while(!checkIfItsCloseEnough(0.000001f, transform.localScale.x, 0)){

            // The nested SmoothStep(1,0,…) calls turn progress t into an eased 0-to-1 value, so
            // Lerp gives 1 at t = 0 and 0 at t = 1; past t = 1 it stays 0, which ends the loop.
            transform.localScale = transform.localScale = new Vector3(Mathf.Lerp(1.0f, 0.0f, Mathf.SmoothStep(1.0f, 0.0f, Mathf.SmoothStep(1f, 0f, elapsedTime/timeToFade))), transform.localScale.y, transform.localScale.z);
            this.thisCanvasGroup.alpha = Mathf.Lerp(1.0f, 0.0f, Mathf.SmoothStep(1.0f, 0.0f, Mathf.SmoothStep(1f, 0f, elapsedTime/timeToFade)));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        footerFader.SetFadeAllowed(true);
        // Width is restored afterwards while alpha stays 0, so the element remains invisible at
        // its normal width.
        transform.localScale = transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
    }

    public void fadeOut(){

        this.checkIfItsVisible();
        if(isVisible){
            this.endAlpha = 0;
            this.startAlpha = 1;
            this.thisCanvasGroup.blocksRaycasts = false;

            if( gameObject.activeInHierarchy )
	            StartCoroutine(FadeInOut(timeToFade));
        }
    }

    public void fadeIn(){

        this.startAlpha = 0;
        this.endAlpha = 1;
        StartCoroutine(FadeInOut(timeToFade));
        this.thisCanvasGroup.blocksRaycasts = true;
    }

    private IEnumerator FadeInOut(float timeToFadeIn){
        
        this.isCorutineRunning = true;
    	float elapsedTime = 0;
    	this.timeToFade = timeToFadeIn;

        thisCanvasGroup = (CanvasGroup)this.gameObject.GetComponent(typeof(CanvasGroup));

        while(!checkIfItsCloseEnough(this.closeEnough, this.thisCanvasGroup.alpha, this.endAlpha)){

            // Interpolates from startAlpha rather than the current alpha, so on its first frame a
            // fade jumps to startAlpha.
            this.thisCanvasGroup.alpha = Mathf.Lerp(this.startAlpha, this.endAlpha, elapsedTime/timeToFade);
            elapsedTime += Time.deltaTime;
            yield return null;

        }

        this.thisCanvasGroup.alpha = this.endAlpha;
        this.isCorutineRunning = false;
        
        // The exact comparison with 0 relies on the snap above.
        if(this.thisCanvasGroup.alpha == 0 && !isOnlyVisualFade)
	        this.gameObject.SetActive(false);
        
        else if(this.thisCanvasGroup.alpha == 0 && isOnlyVisualFade)
            this.thisCanvasGroup.blocksRaycasts = false;



        if(this.isPanelTransition)
        {
            // If no GalvoDexAppPanels was found on the root, this access throws and only a log
            // message is written; the flag below is still cleared.
            try {
                    this.panels.isTransitioning = false;
                 } catch (Exception) {
                        RenderSharp.Debug.Log("még nincs beállítva");
                     }
        this.isPanelTransition = false;
        }
    }

    /// <summary>
    /// Visible means alpha exactly 1 with raycasts blocked; a partial alpha such as 0.9 counts as
    /// hidden.
    /// </summary>
    private void  checkIfItsVisible (){
        bool blocksRaycasts = true;
        thisCanvasGroup = (CanvasGroup)this.gameObject.GetComponent(typeof(CanvasGroup));

        if(thisCanvasGroup.alpha == 1 && thisCanvasGroup.blocksRaycasts == blocksRaycasts){
            this.isVisible = true;
        }
        else
        {
            this.isVisible = false;
        }
    }

        /// <summary>
        /// Inclusive test that number lies within expected ± range; a NaN number passes because
        /// both comparisons are false.
        /// </summary>
        private bool checkIfItsCloseEnough(float range, float number, float expected){

        if( (!(number > (expected+range))) && (!(number < (expected-range))) ){
            return true;
        }
        else{
            return false;
        }
    }

    public virtual void Main() { }
}
