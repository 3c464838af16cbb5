/*
 * Runs k.textGame as a logic layer, starting or advancing it with this layer's own maxQuestion in
 * place of the text game's value for the length of each call. Starting waits until the current
 * camera is mainCamera and no camera transition is running, using flags that Update polls each
 * frame. Exit does not stop the game at once. It schedules isActive to become false a few frames
 * later, and when that happens Update notifies the feedback and stops k.textGame; entering again
 * cancels the pending change.
 */
using UnityEngine;
using UnityEngine.UI;
public class LogicTextGame : Logic {
 
    public int maxQuestion = 10;
    private bool waitForCameraChange = false;
	private bool waitForPlayTime = false;
    private int originalMaxQuestion;
    private float playTime = 0f;
    private float playTimeDelay = 0.5f;
    private int setActiveDelay = -1;
    private bool setActiveValue = false;

    public override void Awake () {
        base.Awake();
    }

    public override void Start () {
        base.Start();
    }

    // @doc Called to reset the logic state.
    public override void ResetLogic () {
        base.ResetLogic();
    }

    public override void ResetFeedback () {
        base.ResetFeedback();
    }

    public override void ResetData () {
        base.ResetData();
    }

    public override void ResetWindows () {
        base.ResetWindows();
    }

    // @doc Logic template function, called when this logic layer is activated.
    public override void DoEnterLogic (bool needReset) {

       // The play-next handler is registered before the base call. When this layer is already
       // active on the main camera, entry continues with PlayNext instead of starting over with
       // Play.
       if(k.textGame!=null) k.textGame.SetPlayNextHandler(gameObject);
       Debug.Log(gameObject.name+" - DoEnterLogic");

        base.DoEnterLogic(needReset);

        // check for camera change
        if (k.cameraManager.GetCurrentCamera() == mainCamera) {
            // check for logic active state
            if (isActive) {
                PlayNext();
                Debug.Log(gameObject.name+" - PlayNext();");
            } else {
                Play();
                Debug.Log(gameObject.name+" - Play();");
            }
        } else {
            waitForCameraChange = true;
        }

        // Cancels a deactivation still counting down from an earlier DoExitLogic.
        setActiveDelay = -1;
    }

    /// <summary>
    /// Only starts when playTime is before the current time; otherwise waitForPlayTime makes Update
    /// retry Play once no camera transition is running. With a text game limit of 20 and a
    /// maxQuestion of 10 here, the call runs with 10 and the field is back to 20 when it returns.
    /// </summary>
    public override void Play () {
        if(playTime<Time.time){
        Debug.Log(gameObject.name+" - Play");
        if (!kGlobals.texts)
            k.control.SetTexts(true);
        originalMaxQuestion = k.textGame.maxQuestion;
        k.textGame.maxQuestion = maxQuestion;
        k.textGame.Play();
        k.textGame.maxQuestion = originalMaxQuestion;
        waitForPlayTime = false;
        }else{
            waitForPlayTime = true;        
            Debug.Log(gameObject.name+" - waitForPlayTime = true;");
        }
    }
    
    public override void HandlePlayNext(object[] @params) {
        // @doc Display the next question.
        PlayNext();
    }

    public override void PlayNext() {
        if(playTime<Time.time){
        Debug.Log(gameObject.name+" - PlayNext");
        if (!kGlobals.texts)
            k.control.SetTexts(true);
        originalMaxQuestion = k.textGame.maxQuestion;
        k.textGame.maxQuestion = maxQuestion;
        k.textGame.PlayNext(true);
        k.textGame.maxQuestion = originalMaxQuestion;
        waitForPlayTime = false;
        }else{
            waitForPlayTime = true;        
            Debug.Log(gameObject.name+" - waitForPlayTime = true;");
        }
    }

    public override void DoBreakLogic () {
        base.DoBreakLogic();
    }

    public override void DoContinueLogic () {
        base.DoContinueLogic();
    }

    public override void DoExitLogic (bool needReset) {
        Debug.Log(gameObject.name+" - DoExitLogic");
        // A value of 2 leaves three Update calls before deactivation: the counter goes 2, then 1,
        // then at 0 isActive takes setActiveValue and the counter ends at -1.
        setActiveDelay = 2;
        setActiveValue = false;
    }
    
    public override void Update() {
        base.Update();

        if (k.cameraManager.GetCurrentTransition() == null) {
	        if(waitForPlayTime){
               Play();
            }
            if (waitForCameraChange && k.cameraManager.GetCurrentCamera() == mainCamera) {
                Play();
                waitForCameraChange = false;
            }
        }
  
        if(setActiveDelay>-1){
          if (setActiveDelay == 0){
            isActive = setActiveValue;
            if(!isActive){
                if(feedback!=null) feedback.OnExitLogic();
                k.textGame.Stop();
            }
            Debug.Log(gameObject.name+" - isActive = setActiveValue;" + " *****");
          }
          setActiveDelay--;
        }
		
    }

    public override void DoRight () {
        base.DoRight();
    }

    public override void DoWrong () {
        base.DoWrong();
    }

    public override void DoWhatNext () {
        base.DoWhatNext();
    }

    public override void DoGetCurrentQuestion () {
        base.DoGetCurrentQuestion();
    }

    public override void DoStartCurrentQuestion () {
        base.DoStartCurrentQuestion();
    }

    public override void OnLanguageChanged () {
        base.OnLanguageChanged();
    }
}
