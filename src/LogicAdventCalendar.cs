/*
 * Drives a calendar scene of numbered day objects. It fetches the current date from a server,
 * marks which days are active or hidden, fills in each day's image and scene paths from the
 * language XML, loads textures for active days, and handles clicks. Start calls SetDayTexts and a
 * coroutine that waits for SetActiveDays and then for datasLoaded before it requests textures.
 * Update keeps calling LoadDatas until it succeeds, then polls the ImageLoader every frame.
 * Clicking an active day object plays its animations and moves it toward nearPoint, and clicking
 * that day's scene panel sends a bundle-load message to the render player.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogicAdventCalendar : Logic {

    public WindowQuiz windowQuiz;
	/// <summary>
	/// Per-day entries; dayNum is the key that the date check, the XML lookup and ScenePanelClick
	/// all match against.
	/// </summary>
	public LogicAdventCalendarDayData[] days = new LogicAdventCalendarDayData[0];
    public Transform nearPoint;
    public float objectMoveSpeed = 1.0f;
    /// <summary>
    /// Sent with the password as a two-element string array to RenderPlayer.SetSpecialAccount
    /// before a day's bundle is requested.
    /// </summary>
    public string accountUsername = "<ACCOUNT_USERNAME>";
    public string accountPassword = "<ACCOUNT_PASSWORD>";

    protected int currentDay;
    /// <summary>
    /// Interpolation factor for MoveSelectedObject; it is reset to 0 on each selection and clamped
    /// to the range 0 to 1.
    /// </summary>
    protected float objectMoveProgress;
    protected bool debugLogicWindow = false;
    /// <summary>
    /// Set once LoadDatas finds the XML child. It gates texture polling in Update and the coroutine
    /// that requests textures.
    /// </summary>
    protected bool datasLoaded = false;

    /// <summary>
    /// While this is non-null, ObjectClick ignores further day clicks.
    /// </summary>
    protected GameObject selectedObject;
    protected ImageLoader imageLoader;

    public override void Awake(){
        // Takes the first ImageLoader found in the scene, which LoadSceneTextures and
        // UpdateSceneTextures both rely on.
        imageLoader = (ImageLoader) FindObjectOfType(typeof(ImageLoader));

        base.Awake();
    }

    //////////////////////////////////////////////////////////////
    // Override methods
    //////////////////////////////////////////////////////////////

    public override void SetDayTexts(){
		// Labels each day with its number; for example, dayNum 5 shows "5".
		for(var j = 0; j < days.Length; j++) days[j].dayText.SetText("" + days[j].dayNum);
	}

    public override IEnumerator SetActiveDays ()
    {
        // These stay 0 if the request errors or the response has no usable date. Month 0 then
        // fails every check in the loop below, so all days stay inactive and hidden.
        int year = 0;
        int month = 0;
        int day = 0;

        DownloadStruct d = k.downloadManager.CreateDownload(k.dataSource.GetBaseUrl() + kConstants.GALVODEX_DATE_TIME_API_URL);
        yield return StartCoroutine(d.WaitForDownload());

        string dateString = string.Empty;
        LitJson.JsonData currentDateTimeJson = null;
        if(string.IsNullOrEmpty(d.error))
        {
            try
            {
                currentDateTimeJson = LitJson.JsonMapper.ToObject(kJson.CleanJsonDataString(d.text));
                if(kJson.JsonContainsKey(currentDateTimeJson, "date"))
                {
                    dateString = kJson.JsonToString(kJson.JsonGetData(currentDateTimeJson, "date"));
                    // Takes the part before the first space and splits it on '-'. A value shaped
                    // as year-month-day, then a space and a time, gives three parts, which are
                    // parsed in that order.
                    string[] arraryDatum = dateString.Split(' ')[0].Split('-');
                    if(arraryDatum.Length == 3)
                    {
                        year = int.Parse(arraryDatum[0]);
                        month = int.Parse(arraryDatum[1]);
                        day = int.Parse(arraryDatum[2]);
                    }
                }
            }
            catch(System.Exception ex)
            {
                Debug.Log(ex);
            }
        }

        Debug.Log("Current date: " + year + "." + month + "." + day);

        for (int i = 0; i < days.Length; i++) 
        {
            // This loop only ever sets active; it never clears it.
            if(days[i].dayNum == day && month == 12 && year == 2017) days[i].active = true;
            // Days from today onward stay visible and earlier ones are hidden. For example, on day
            // 5 of the matching month and year, days 1-4 are hidden, and day 5 onward stays
            // visible with only day 5 clickable.
            days[i].visible = (days[i].dayNum >= day && month == 12 && year == 2017);
            if(!days[i].visible) 
            {
                days[i].dayText.SetVisible(false);
                days[i].dayTextObject.SetActive(false);
                days[i].dayObject.SetActive(false);
            }
        }

        yield return null;
    }

    public override void LoadDatas(){

        // Requires the language XML to have a child at xmlChildIndex. Until it does, nothing
        // happens here and Update retries on the next frame.
        if(k.data && kData.language != null && kData.language.dataXML != null && kData.language.dataXML.children.Length > xmlChildIndex){
            datasLoaded = true;
            allNodes = kData.language.dataXML.children[xmlChildIndex];
            for(var i = 0; i < allNodes.children.Length; i++){
				var node = allNodes.children[i];
                if(node.HasAttribute("nolang_day") && !kUtils.StringEmpty(node.attributes["nolang_day"])){
                    for(var j = 0; j < days.Length; j++){
                        // Each node with a nolang_day attribute updates every day entry with that
                        // number. A later node for the same day overwrites earlier paths, while an
                        // empty attribute leaves the existing path unchanged.
                        if(days[j].dayNum == int.Parse(node.attributes["nolang_day"])){
                            if(node.HasAttribute("nolang_image") && !kUtils.StringEmpty(node.attributes["nolang_image"])) {
								days[j].sceneImagePath = node.attributes["nolang_image"];
							}
                            if(node.HasAttribute("nolang_path") && !kUtils.StringEmpty(node.attributes["nolang_path"])) {
								days[j].scenePath = node.attributes["nolang_path"];
							}
                        }
                    }
                }
            }
        }	
	}

    public override void LoadSceneTextures()
    {
        // Only active days without a texture are requested; the image arrives later and is picked
        // up by UpdateSceneTextures.
        for (int i = 0; i < days.Length; i++) if(days[i].active && days[i].sceneImage == null) imageLoader.LoadImage(days[i].sceneImagePath);
    }


    public override void UpdateSceneTextures()
    {
        // Polls every frame until GetImage returns an image, then stores it as the day's texture
        // and on its panel material. Once sceneImage is set, polling for that day stops.
        for (int i = 0; i < days.Length; i++) if(days[i].active && days[i].sceneImage == null && imageLoader.GetImage(days[i].sceneImagePath)){
            days[i].sceneImage = (Texture2D)(object)imageLoader.GetImage(days[i].sceneImagePath);
            days[i].scenePanelMaterial.mainTexture = imageLoader.GetImage(days[i].sceneImagePath);
        }
    }

    public override void MoveSelectedObject(){
        if(selectedObject != null){
            if(selectedObject.transform.position != nearPoint.position 
                || selectedObject.transform.rotation != nearPoint.rotation 
                || selectedObject.transform.localScale != nearPoint.localScale){

                // Progress grows by deltaTime times objectMoveSpeed and serves as the lerp factor
                // from the current transform, so the motion eases in. At progress 1 the lerp lands
                // exactly on nearPoint and the inequality check stops the motion; with a speed of
                // 1 this takes one second.
                objectMoveProgress = Mathf.Clamp01(objectMoveProgress + Time.deltaTime * objectMoveSpeed);
                selectedObject.transform.position = Vector3.Lerp(selectedObject.transform.position, nearPoint.position, objectMoveProgress);
                selectedObject.transform.rotation = Quaternion.Lerp(selectedObject.transform.rotation, nearPoint.rotation, objectMoveProgress);
                selectedObject.transform.localScale = Vector3.Lerp(selectedObject.transform.localScale, nearPoint.localScale, objectMoveProgress);
            }
        }
    }
        

    public override void Start(){
        base.Start();

        SetDayTexts();
        // Textures are requested only after the date check has marked active days and the XML has
        // supplied image paths.
        StartCoroutine(LoadSceneTexturesWhenReady());
    }

    private IEnumerator LoadSceneTexturesWhenReady(){
        yield return StartCoroutine(SetActiveDays());
        while(!datasLoaded) yield return null;
        LoadSceneTextures();
    }

    public override void Update(){
        base.Update();

        // Because LoadDatas runs later in this method, texture polling starts on the frame after
        // LoadDatas succeeds.
        if(datasLoaded) UpdateSceneTextures();
        MoveSelectedObject();

        if(!datasLoaded) LoadDatas();
	}

    public override void DoEnterLogic(bool needReset){
		base.DoEnterLogic(needReset);
	}

    public override void DoContinueLogic(){
		base.DoContinueLogic();
	}

    public override void DoExitLogic(bool needReset){
        // Unlike entry and continue, exit does not call the base method. It clears isActive and,
        // when a reset is needed, resets the quiz button and the logic.
        isActive = false;

        if(needReset){
            if(windowQuiz) windowQuiz.SetButtonState(QuizButtonState.None);
            ResetLogic();
        }
	}

    public override void ObjectClick(GameObject @object){
        if(isActive) print("click: " + @object.name);
        else Debug.LogWarning("ObjectClick() called on inactive logic");
	}

    public override void ObjectClick(object[] @params){
        // Expects the clicked GameObject as the first parameter.
        GameObject obj = (GameObject)@params[0];
        for(var i = 0; i < days.Length; i++){
            // Accepts only an active day's object, and only when nothing is selected yet.
            if(days[i].dayObject == obj && days[i].active && selectedObject == null){
                for(var j = 0; j < days[i].animations.Length; j++){
                    // Animation j gets clip j when one is given; otherwise it plays the clip it
                    // already has.
                    if(days[i].animationClips.Length > j && days[i].animationClips[j] != null) days[i].animations[j].clip = days[i].animationClips[j];
                    days[i].animations[j].Play();
                }

                selectedObject = days[i].dayObject;
                objectMoveProgress = 0.0f;
                // Hides every day label once an object starts moving toward nearPoint.
                for(var j = 0; j < days.Length; j++) days[j].dayTextObject.SetActive(false);
                break;
            }
        }
    }

    public override void ScenePanelClick(object[] @params){
        // Expects the day number as an int in the first parameter; inactive days are ignored.
        int day = (int) @params[0];
        for(var i = 0; i < days.Length; i++){
            if(days[i].dayNum == day && days[i].active) {
                object[] data = new string[]{accountUsername, accountPassword};
                RenderPlayer.renderPlayer.SetSpecialAccount(data);

                string levelPath = string.Empty;
                // The content address comes from dbinit settings first and falls back to service
                // settings. If neither has it, levelPath stays empty.
                if(kJson.JsonContainsKey(kData.dbinit, "settings/menu3DContentAddress")) levelPath = kJson.JsonToString(kData.dbinit["settings"]["menu3DContentAddress"]);
                else if(kJson.JsonContainsKey(kData.service, "settings/menu3DContentAddress")) levelPath = kJson.JsonToString(kData.service["settings"]["menu3DContentAddress"]);

                // The last path segment becomes the second message argument; for example, "a/b/c"
                // gives "c".
                string[] path = days[i].scenePath.Split('/');
                // The first argument is the full URL: the base URL, the content address, a slash,
                // then the day's scenePath.
                object[] @params2 = new string[]{k.dataSource.GetBaseUrl() + levelPath + "/" + days[i].scenePath, path[path.Length-1], string.Empty};
                k.service.SendMessageToRenderPlayer("LoadBundle", @params2);
                break;
            }
        }
    }

    public override void OnLanguageChanged(){
        base.OnLanguageChanged();
    }

    public override void OnReady(){
    }
}
