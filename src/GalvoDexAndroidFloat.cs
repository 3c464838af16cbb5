/*
 * Slides a UI element between an off-screen coordinate and its shown position over timeToFade
 * seconds, along x or, when isVerticalFloat is set, along y. Start records the positions that
 * floatIn and floatOut depend on, so it must run before either. floatHandler uses
 * checkIfItsVisible to choose between the two. floatIn jumps the element off screen and heads for
 * the saved shown position, while floatOut reverses the current start and end. MoveToPosition
 * eases the element each frame and snaps it to the target. It then returns an element that left
 * the screen to its saved start, deactivating it in the horizontal case. A move begun through
 * panelFloatHandler clears isTransitioning on the root's GalvoDexAppPanels when it ends.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class GalvoDexAndroidFloat : MonoBehaviour
{

    public float timeToFade;

    public bool isLeftSide = true;
    public bool isUpSide = true;
    public bool isVisible;

    public bool isVerticalFloat;
    /// <summary>
    /// Shown x for horizontal floats, used only by checkIfItsVisible and compared exactly against a
    /// rounded x, so only a whole number can match: x 12.4 rounds to 12 and matches 12.
    /// </summary>
    public float visiblePosition; 
    float visibleYPosition;

    /// <summary>
    /// Current move endpoints; floatIn overwrites startPosition and floatOut swaps the pair, so
    /// inspector values only hold until the first toggle.
    /// </summary>
    public float startPosition;
    public float startYPosition;

    public float endPosition;
    public float endYPosition;

    /// <summary>
    /// Copies taken in Start: startPositionSave is where a horizontal element is parked after
    /// leaving, endPositionSave is the x floatIn moves to, and endYPositionSave is the y a vertical
    /// element returns to.
    /// </summary>
    float startPositionSave;
    float startYPositionSave;

    float endPositionSave;
    float endYPositionSave;


    /// <summary>
    /// Stop tolerance in position units for MoveToPosition, after which the element is snapped
    /// exactly to the target.
    /// </summary>
    float closeEnough = 0.2f;
    bool isCorutineRunning;
    GalvoDexAppPanels panels;
    bool isPanelTransition;

	// Use this for initialization
	public void  Start (){
        this.panels = (GalvoDexAppPanels)this.gameObject.transform.root.GetComponent( typeof(GalvoDexAppPanels) );
        if(!isVerticalFloat){
            this.gameObject.transform.localPosition = new Vector3(this.startPosition, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
            this.startPositionSave = this.startPosition;
            this.endPositionSave = this.endPosition;
        }
        else{
            // Vertical floats treat their current y as the shown position; endYPosition holds the
            // inspector start value until floatIn replaces it.
            this.startYPositionSave =  this.startYPosition;
            this.endYPosition = this.startYPosition;
            this.endYPositionSave = this.gameObject.transform.localPosition.y;
        }
	}

    /// <summary>
    /// Ignored while a move is running, so rapid calls cannot reverse a slide midway.
    /// </summary>
    public void floatHandler(){
        if(isCorutineRunning)
            return;

        this.checkIfItsVisible();

        if(isVisible){
            floatOut();

        }
    	else{
                floatIn();
        }
    }

    public void floatOut(){
        if(!isVerticalFloat){

            this.checkIfItsVisible();
            if(this.gameObject.activeSelf && isVisible){
                // Swapping runs the move back the way it came: after floatIn from -4500 to 0,
                // start becomes 0 and end -4500.
                float save = this.endPosition;
                this.endPosition = this.startPosition;
                this.startPosition = save;

                StartCoroutine(MoveToPosition(timeToFade));
            }

            // Cleared even when no move starts, such as on an inactive object.
            this.isVisible = false;
        }
        else{
            if(this.gameObject.activeSelf && isVisible){
                // Targets the off-screen y from the last floatIn, or the inspector startYPosition
                // before any floatIn, starting from wherever the element now is.
                this.endYPosition = this.startYPosition;
                this.startYPosition = this.gameObject.transform.localPosition.y;

                StartCoroutine(MoveToPosition(timeToFade));
            }

            this.isVisible = false;
        }
    }

    public void panelFloatHandler()
    {
        isPanelTransition = true;
        this.floatHandler();
    }

    public void floatIn(){
        if(this.gameObject.activeSelf && !isVerticalFloat){
    	
            // The entry side is fixed at ±4500 by isLeftSide rather than taken from
            // startPositionSave.
            if(isLeftSide){        

                this.transform.localPosition = new Vector3(-4500, this.transform.localPosition.y, this.transform.localPosition.z);
                this.startPosition = -4500;

            }
            else{
                this.transform.localPosition = new Vector3(+4500, this.transform.localPosition.y, this.transform.localPosition.z);
                this.startPosition = +4500;
            }


            this.endPosition = endPositionSave;
            StartCoroutine(MoveToPosition(timeToFade));
            this.isVisible = true;
        }
        else if(isVerticalFloat && isUpSide){
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, 1200f, this.transform.localPosition.z);
            this.startYPosition = 1200f;
        }
        else if(isVerticalFloat){
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, -1500f, this.transform.localPosition.z);
            this.startYPosition = -1500f;
        }
        // Vertical moves always head back to the y captured in Start.
        this.endYPosition = endYPositionSave;
        if(this.gameObject.activeSelf){
            StartCoroutine(MoveToPosition(timeToFade));
        }
        this.isVisible = true;
    }

    private IEnumerator MoveToPosition(float timeToFadeIn){
        
        this.isCorutineRunning = true;
    	float elapsedTime = 0;
    	this.timeToFade = timeToFadeIn;

        if(!isVerticalFloat) {

            while(!checkIfItsCloseEnough(closeEnough, this.transform.localPosition.x, this.endPosition)){

                // Progress t is eased twice by SmoothStep(0,1,…), which keeps 0.5 at 0.5 but
                // flattens both ends, then used to lerp x.
                this.transform.localPosition = new Vector3(Mathf.Lerp(this.startPosition, this.endPosition, Mathf.SmoothStep(0f, 1f, Mathf.SmoothStep(0f, 1f, elapsedTime/timeToFade))), this.transform.localPosition.y, this.transform.localPosition.z);
                elapsedTime += Time.deltaTime;
                yield return null;

            }

            this.transform.localPosition = new Vector3(this.endPosition, this.transform.localPosition.y, this.transform.localPosition.z);
            this.isCorutineRunning = false;

            // A left-side float that moved toward smaller x, such as 0 to -4500, has left the
            // screen, so it is parked at startPositionSave and deactivated; the next branch
            // mirrors this for right-side floats.
            if(this.startPosition > this.endPosition && this.isLeftSide){
                this.transform.localPosition = new Vector3(this.startPositionSave, this.transform.localPosition.y, this.transform.localPosition.z);
                this.gameObject.SetActive(false);
            }
            else if(this.startPosition < this.endPosition && !this.isLeftSide){
                this.transform.localPosition = new Vector3(this.startPositionSave, this.transform.localPosition.y, this.transform.localPosition.z);
                this.gameObject.SetActive(false);                
            }
        }
        else{

            while(!checkIfItsCloseEnough(closeEnough, this.transform.localPosition.y, this.endYPosition)){

                // Vertical motion eases y itself with a single SmoothStep on linear progress.
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, Mathf.SmoothStep(this.startYPosition, this.endYPosition, elapsedTime/timeToFade), this.transform.localPosition.z);
                elapsedTime += Time.deltaTime;
                yield return null;

            }

            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.endYPosition, this.transform.localPosition.z);
            this.isCorutineRunning = false;

            // An up-side float that moved up, or a down-side float that moved down, returns to
            // startYPositionSave but, unlike the horizontal case, stays active.
            if(this.startYPosition < this.endYPosition && this.isUpSide)
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.startYPositionSave, this.transform.localPosition.z);
            else if(this.startYPosition > this.endYPosition && !this.isUpSide)
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.startYPositionSave, this.transform.localPosition.z);
        }

        // Runs only for moves begun through panelFloatHandler.
        if(this.isPanelTransition)
        {
            this.panels.isTransitioning = false;
            this.isPanelTransition = false;
        }
    }

    private void  checkIfItsVisible (){

        // Horizontal floats compare the rounded x with visiblePosition; vertical floats compare the
        // rounded y with their shown position.
        if(isVerticalFloat ? Mathf.Round(this.transform.localPosition.y) == Mathf.Round(this.endYPositionSave) : Mathf.Round(this.transform.localPosition.x) == this.visiblePosition){
            this.isVisible = true;

        }
        else
        {
            this.isVisible = false;
        }

    }

    /// <summary>
    /// Inclusive range test; a NaN number passes because both comparisons are false.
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
