/*
 * Drives a quiz question that shows one picture on a plane together with a title. When a question
 * becomes current, DoGetCurrentQuestion starts LoadImage to fetch the picture and sets the title
 * while it is still hidden. The lifecycle overrides slide the plane through DoAnimate, which
 * raises changeImage when the plane starts moving down from its reset or up pose. Update waits
 * until changeImage is set and a texture has arrived, then applies the texture and sizes the plane
 * to fit inside imagePlaneMax while keeping the aspect ratio. DoRight and DoWrong reveal the title
 * after an answer, and ResetImage hides everything and drops the texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inspector-serialized scene references and sizes used by LogicSingleImageQuiz; imagePlaneMax's
/// local scale is the box the picture is fitted into, and imagePlaneMove plays the three plane
/// clips.
/// </summary>
[System.Serializable]
public class LogicSingleImageSettings {
    public kText3D imageTitle = null;
    public GameObject imagePlane = null;
    public GameObject imagePlaneBg = null;
    public GameObject imagePlaneMax = null;
    public Animation imagePlaneMove = null;
    public AnimationClip imagePlaneMoveReset = null;
    public AnimationClip imagePlaneMoveUp = null;
    public AnimationClip imagePlaneMoveDown = null;
    public Texture2D image = null;
    /// <summary>
    /// Prefix joined to the question's nolang_kep attribute before it is resolved through
    /// k.dataSource.GetFileUrl.
    /// </summary>
    public string imagesFolder = "images/quiz/";
    /// <summary>
    /// Added to both the x and y scale of imagePlane to size imagePlaneBg, so the background is
    /// larger than the picture by this amount on each axis.
    /// </summary>
    public float borderSize = 0.05f;
}

[System.Serializable]
public class LogicSingleImageQuiz : LogicQuiz {

    public LogicSingleImageSettings imageSettings = new LogicSingleImageSettings();

    /// <summary>
    /// Set by DoAnimate when the plane starts moving down, and cleared by Update only after a
    /// texture has been applied, so a download that finishes late is still shown as soon as it
    /// arrives.
    /// </summary>
    private bool changeImage = false;
    private int imageLoadState = 0; // start; 1 - in progress; 2 - done; 3 - error

    /// <summary>
    /// Queues a plane move: if a clip is still playing, it first waits out that clip's remaining
    /// time, then plays the new clip only for allowed transitions. Down is allowed after reset or
    /// up, up only after down, and reset from any pose, because &amp;&amp; binds tighter than || in
    /// the guard. For example, asking for up while the plane is already up ends without playing
    /// anything.
    /// </summary>
    public override IEnumerator DoAnimate (Animation anim, AnimationClip clip) {
        if (anim.isPlaying)
          yield return new WaitForSeconds(anim [anim.clip.name].length - anim [anim.clip.name].time);
        // Holds the same condition as the guard's first branch, so changeImage is raised exactly
        // when a down move is about to start.
        if (anim.clip == imageSettings.imagePlaneMoveReset || anim.clip == imageSettings.imagePlaneMoveUp)
          if (clip == imageSettings.imagePlaneMoveDown)
            changeImage = true;

        if (!((anim.clip == imageSettings.imagePlaneMoveReset || anim.clip == imageSettings.imagePlaneMoveUp) && clip == imageSettings.imagePlaneMoveDown ||
              (anim.clip == imageSettings.imagePlaneMoveDown && clip == imageSettings.imagePlaneMoveUp || clip == imageSettings.imagePlaneMoveReset)))
            yield break;

        anim.clip = clip;
        // Test mode plays the clip ten times faster; the speed is set on every call so it never
        // carries over from an earlier test-mode move.
        if (logicControl.testMode)
            anim[anim.clip.name].speed = 10;
        else
            anim[anim.clip.name].speed = 1;
        anim.Play();
    }

    /// <summary>
    /// Clears the windows, then moves the plane up when the logic is interrupted.
    /// </summary>
    public override void DoBreakLogic () {
        base.DoBreakLogic();

        ResetWindows();

        StartCoroutine(DoAnimate (imageSettings.imagePlaneMove, imageSettings.imagePlaneMoveUp));
    }

    public override void DoEnterLogic (bool needReset) {
        base.DoEnterLogic(needReset);

        // hide title, just in case
        if (imageSettings.imageTitle)
            imageSettings.imageTitle.visible = false;

        StartCoroutine(DoAnimate (imageSettings.imagePlaneMove,
                                  imageSettings.imagePlaneMoveDown));
    }

    /// <summary>
    /// A reset exit returns the plane to its reset pose; otherwise it moves up. Both poses let a
    /// later DoEnterLogic or DoContinueLogic move it down again.
    /// </summary>
    public override void DoExitLogic (bool needReset) {
        base.DoExitLogic(needReset);

        if (needReset)
            StartCoroutine(DoAnimate (imageSettings.imagePlaneMove, imageSettings.imagePlaneMoveReset));
        else
            StartCoroutine(DoAnimate (imageSettings.imagePlaneMove, imageSettings.imagePlaneMoveUp));
    }

    public override void DoContinueLogic () {
        base.DoContinueLogic();

        // hide title, just in case
        if (imageSettings.imageTitle)
            imageSettings.imageTitle.visible = false;

        StartCoroutine(DoAnimate (imageSettings.imagePlaneMove, imageSettings.imagePlaneMoveDown));
    }

    // @doc Logic template function, called when the current question is answered correctly.
    public override void DoRight () {
        base.DoRight();

        // show description
        if (imageSettings.imageTitle)
            imageSettings.imageTitle.visible = true;
    }

    public override void DoWrong () {
        base.DoWrong();

        // show description
        if (imageSettings.imageTitle)
            imageSettings.imageTitle.visible = true;
    }

    // @doc Logic template function, called when the current question is changed.
    public override void DoGetCurrentQuestion () {
        base.DoGetCurrentQuestion();

        // Does nothing further when currentNode is null after the base call; otherwise
        // imageLoadState goes back to 0 first, because LoadImage only starts from that state.
        if (currentNode != null) {
            // set state
            imageLoadState = 0;

            // download and display image
            StartCoroutine(LoadImage (k.dataSource.GetFileUrl (imageSettings.imagesFolder + currentNode.attributes["nolang_kep"])));

            // set title
            if (imageSettings.imageTitle) {
                // The title text is swapped while hidden and stays hidden until DoRight or DoWrong
                // shows it after an answer.
                imageSettings.imageTitle.visible = false;
                imageSettings.imageTitle.SetText(currentNode.attributes["cim"]);
            }

            // show question
            DoShowQuestion();
        }
    }

    public override void DoStartCurrentQuestion () {
        base.DoStartCurrentQuestion();
    }

    public override void Awake () {
        base.Awake();
    }

    public override void Start () {
        base.Start();
    }

    public override void Update () {
        base.Update();

        // Runs only once a down move has started and a texture is present, in whichever order
        // those happen; the picture is fitted to imagePlaneMax along the axis with the larger
        // pixels-per-unit ratio.
        if (changeImage && imageSettings.image) {
            // set imagePlane mainTexture
            imageSettings.imagePlane.GetComponent<Renderer>().material.mainTexture = imageSettings.image;

            // set imagePlane scale
            if ((imageSettings.image.width + 0) / imageSettings.imagePlaneMax.transform.localScale.x >
                (imageSettings.image.height + 0) / imageSettings.imagePlaneMax.transform.localScale.y) {
                // Width-limited case: for an 800x400 image and an imagePlaneMax scale of (4, 3),
                // 800/4 = 200 exceeds 400/3 ≈ 133, so the plane becomes 4 wide and 400/800 × 4 = 2
                // high, keeping its own z.
                imageSettings.imagePlane.transform.localScale = new Vector3 (imageSettings.imagePlaneMax.transform.localScale.x,
                                                               (float)(imageSettings.image.height + 0) / imageSettings.image.width * imageSettings.imagePlaneMax.transform.localScale.x,
                                                               imageSettings.imagePlane.transform.localScale.z);

            } else {
                // Height-limited case: for a 400x800 image in the same (4, 3) box, 100 is not
                // above 266, so the height is 3 and the width is 400/800 × 3 = 1.5.
                imageSettings.imagePlane.transform.localScale = new Vector3 ((float)(imageSettings.image.width + 0) / imageSettings.image.height * imageSettings.imagePlaneMax.transform.localScale.y,
                                                               imageSettings.imagePlaneMax.transform.localScale.y,
                                                               imageSettings.imagePlane.transform.localScale.z);
            }

            // set imagePlaneBg scale
            imageSettings.imagePlaneBg.transform.localScale = imageSettings.imagePlane.transform.localScale + new Vector3(1, 1, 0) * imageSettings.borderSize;

            // enable textures
            imageSettings.imagePlaneBg.GetComponent<Renderer>().enabled = true;
            // Both renderers are turned on only here, after sizing, because ResetImage turns them
            // off. With borderSize 0.05 the background in the width-limited example is 4.05 by
            // 2.05, and the title scale is then set to the reciprocal of the plane scale, 0.25 by
            // 0.5.
            imageSettings.imagePlane.GetComponent<Renderer>().enabled = true;

            // set title scale
            if (imageSettings.imageTitle)
                imageSettings.imageTitle.transform.localScale = new Vector3 (1f / imageSettings.imagePlane.transform.localScale.x,
                                                               1f / imageSettings.imagePlane.transform.localScale.y,
                                                               1f / imageSettings.imagePlane.transform.localScale.z);

            // reset state
            changeImage = false;
        }
    }

    /// <summary>
    /// Fetches the question picture into imageSettings.image only when imageLoadState is 0 and the
    /// URL is not blank, so a second call for the same question returns at once. In External mode
    /// it downloads through k.downloadManager and records 2 on completion or 3 on failure; in
    /// Internal mode it looks the picture up by file name instead.
    /// </summary>
    public virtual IEnumerator LoadImage(string imageURL){
        if(imageLoadState == 0 && imageURL.Trim()!=string.Empty){
            imageLoadState = 1;
            DataAccessMode accessMode = k.dataSource.accessMode;
            switch(accessMode){
                case DataAccessMode.External:
                    DownloadStruct www = k.downloadManager.CreateDownload(imageURL);
                    yield return StartCoroutine(www.WaitForDownload());
                    if(www.error!=null) Debug.Log(www.error);
                    if(www.isDone){
                        imageSettings.image = www.texture;
                    if(imageSettings.image.width==8){
                        Debug.Log("? - "+imageURL);
                                        imageSettings.image = new Texture2D (0, 0,TextureFormat.ARGB32,false);
                                        imageSettings.image = www.GetTexture();
                                    }
                        imageLoadState = 2;
                    }else{
                        imageLoadState = 3;
                        Debug.LogWarning("Image load error: "+imageURL);
                    }                        
                    break;
                case DataAccessMode.Internal:
                    // Internal files are keyed by the bare name, which is the last path segment up
                    // to its first dot, so images/quiz/cat.jpg looks up cat.
                    string[] pathParts = imageURL.Split (new char[] {"/" [0]});
                    string[] fileParts = pathParts [pathParts.Length - 1].Split (new char[] {"." [0]});
                    string fileName = fileParts[0];
                    imageSettings.image = k.dataSource.internalFiles.GetImage(fileName);
                    break;
            }
        }
    }

    /// <summary>
    /// Hides the picture, its background, the imagePlaneMax box and the title, and drops the
    /// texture, so Update has nothing to apply until LoadImage stores a new one.
    /// </summary>
    public virtual void ResetImage(){
        imageSettings.imagePlane.GetComponent<Renderer> ().enabled = false;
        imageSettings.imagePlaneBg.GetComponent<Renderer> ().enabled = false;
        imageSettings.imagePlaneMax.GetComponent<Renderer> ().enabled = false;
        if (imageSettings.imageTitle)
            imageSettings.imageTitle.visible = false;
        imageSettings.image = null;
        if (imageSettings.imageTitle)
            imageSettings.imageTitle.SetText(string.Empty);
    }

    /// <summary>
    /// Resetting the logic also clears the displayed picture through ResetImage.
    /// </summary>
    public override void ResetLogic () {
        base.ResetLogic();
        ResetImage();
    }

    public override void ResetData () {
        base.ResetData();
    }

    public override void ResetWindows () {
        base.ResetWindows();
    }

    public override void ResetWindowQuiz () {
        base.ResetWindowQuiz();
    }
}
