/*
 * Runs a coloring game with two modes: a menu of sheets, and a sheet view where clicked objects
 * take the palette's color. A change of gameType or sheetIndex, through DoStartWithType, MenuClick
 * or an edit to the fields, starts DoStart. DoStart hides the menu and switches the camera, then
 * shows the menu or the palette, and after 0.25 s resets the palette and sheets. A reset asked for
 * while the current camera is fading is only flagged, and OnCameraFadingIn performs it. Update
 * also derives guiAlpha from the fader and advances the color blend started by ObjectClick.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class LogicKifesto : Logic{
	public float guiAlpha;

	public LogicKifestoGameType gameType = LogicKifestoGameType.None;
	private bool logicStarted;
	private LogicKifestoGameType lastLogicKifestoGameType = LogicKifestoGameType.None;
	private int lastSheetIndex;

	private PaletteKifesto palette;
	private MainMenuKifesto mainMenu;

	private Color COLOR_ORIGINAL = Color.white;
	private Color COLOR_NULL = new Color(0, 0, 0, 0);

	public kCameraControl mainMenuCamera;

	public Sheet[] sheets = new Sheet[0];
	public int sheetIndex;
	public GameObject sheetParent;

	//if some methods are called during camera\fader transition we have to wait for them to process
	public bool resetPalette;
	public bool resetSheets;

	// special color updates
	private GameObject colorTargetobject;
	/// <summary>
	/// Runs from 0 to 1 during a recolor; at a speed of 5 the blend takes about 0.2 s.
	/// </summary>
	private float colorInterpolation;
	private float colorInterpolationSpeed = 5f;
	private Color startColor;
	private Color endColor;

	
	public override void DoEnterLogic(bool needReset){
		if(needReset)
			ResetLogic();
		
		started = true;
		isActive = true;
		
		ResetMainCamera();
		
		if(feedback)
			feedback.SetLogic(this);

		// DoStartWithType only acts when the type differs, so re-entering while already in Menu
		// does not restart the menu.
		DoStartWithType(LogicKifestoGameType.Menu);
	}

	public override void DoBreakLogic(){
		if(feedback && feedback.IsActive())
			feedback.StopFeedback();
		
		isActive = false;
	}

	public override void DoContinueLogic(){
		isActive = true;
		
		ResetMainCamera();

		DoStartWithType(LogicKifestoGameType.Menu);
	}

	public override void DoExitLogic(bool needReset){
		isActive = false;
		
		if(needReset)
			ResetLogic();
	}

	public override void DoGetCurrentQuestion(){
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion(){
		base.DoStartCurrentQuestion();
	}

	public override void ResetLogic(){
		base.ResetLogic();
	}

	public override void ResetData(){
		base.ResetData();
	}
	
	public override void ResetWindows(){
		base.ResetWindows();
	}

	public override void Awake(){
		base.Awake();

		// These match the starting fields, so Update does not see a change and restart on its
		// first frame.
		lastLogicKifestoGameType = gameType;
		lastSheetIndex = sheetIndex;

		palette = (PaletteKifesto) GetComponent(typeof(PaletteKifesto));		
		mainMenu = (MainMenuKifesto) GetComponent(typeof(MainMenuKifesto));
	}

	public override void Start(){
		base.Start();
	}

	public override void ResetPalette(){
		// While the camera fades, the reset waits for OnCameraFadingIn.
		if(k.cameraManager.GetCurrentCamera().IsFading())
			resetPalette = true;
		else
			DoResetPalette();
	}
	
	public override void DoResetPalette(){
		if(palette){
			palette.ResetColor();
			palette.Hide();
		}
	}

	/// <summary>
	/// Performs the resets that were deferred because a fade was running, then clears their flags
	/// so each runs only once.
	/// </summary>
	public override void OnCameraFadingIn(object[] @params){
		if(resetSheets){
			DoResetSheets();
			resetSheets = false;
		}

		if(resetPalette){
			DoResetPalette();
			resetPalette = false;
		}
	}

	public override void ResetMainMenu(){
		if(mainMenu)
			mainMenu.Hide();
	}

	public override void ResetSheets(){
		if(k.cameraManager.GetCurrentCamera().IsFading())
			resetSheets = true;
		else
			DoResetSheets();
	}

	public override void DoResetSheets(){
		// The parent is looked up again by name in the scene, not used through the sheetParent
		// reference itself.
		GameObject objParent = GameObject.Find(sheetParent.name);
		if(objParent){
			Component[] children = objParent.GetComponentsInChildren(typeof(Transform));
			ClickHandlerKifesto clickHandler;
			for(int i = 0, i_max = children.Length; i < i_max; i++){
				clickHandler = (ClickHandlerKifesto) children[i].GetComponent(typeof(ClickHandlerKifesto));
				if(clickHandler)
					clickHandler.occlusion = gameType == LogicKifestoGameType.Sheets;
			}
		}
	}
	
	public override void SetSheetEnabled(GameObject parent){
		if(parent){
			Component[] children = parent.GetComponentsInChildren(typeof(Transform));
			ClickHandlerKifesto clickHandler;
			for(int i = 0, i_max = children.Length; i < i_max; i++){
				clickHandler = (ClickHandlerKifesto) children[i].GetComponent(typeof(ClickHandlerKifesto));
				if(clickHandler)
					clickHandler.occlusion = true;
			}
		}
	}
	
	public override void Update(){
		TransitionStruct transition = k.cameraManager.GetCurrentTransition();
		// The second if belongs to the first, so it only runs when a transition with a fader
		// exists.
		if(transition != null && transition.fader)
		if(transition.fadingStruct.method == FadingMethod.SolidColor ||
			transition.fadingStruct.method == FadingMethod.Texture)
			guiAlpha =  1 - (transition.fader.GetComponent<GUITexture>().color.a * 2);

		base.Update();

		// This picks up gameType or sheetIndex changed directly on the component, such as from the
		// inspector.
		if(lastLogicKifestoGameType != gameType || lastSheetIndex != sheetIndex)
			DoStartWithType(gameType, sheetIndex);

		// The starting mode is applied once, on the first Update.
		if(!logicStarted){
			logicStarted = true;
			ReallyDoStart();
		}

		UpdateColor();
	}

	public override void ReallyDoStart(){
		Debug.Log(gameType);
		switch(gameType){
			case LogicKifestoGameType.None:
				break;
			case LogicKifestoGameType.Menu:
				if(mainMenu && mainMenuCamera){
					// The camera only switches when it is not already the menu camera, which
					// avoids a fade for nothing.
					if(k.cameraManager.GetCurrentCamera() != mainMenuCamera)
						k.cameraManager.Switch(mainMenuCamera.name, FadingMethod.Texture);
					mainMenu.Show();
				}
				break;
			case LogicKifestoGameType.Sheets:
				// A sheet opens only when its index is in range, it has a camera, and a palette is
				// present.
				if((sheetIndex >= 0 && sheetIndex < sheets.Length) && sheets[sheetIndex].camera && palette){
					SetSheetEnabled(sheets[sheetIndex].parent);

					// The sheet camera is switched to only from the menu camera.
					if(k.cameraManager.GetCurrentCamera() == mainMenuCamera)
						k.cameraManager.Switch(sheets[sheetIndex].camera.name, FadingMethod.Texture);
					palette.Show();
				}
				break;
			default:
				break;
		}
	}
	
	public virtual IEnumerator DoStart(){
		ResetMainMenu();
		ReallyDoStart();
		
		// The pause lets the switch begin before ResetPalette and ResetSheets check whether the
		// camera is fading.
		yield return new WaitForSeconds(0.25f);
		
		ResetPalette();
		ResetSheets();
	}

	public override void DoStartWithType(LogicKifestoGameType type){
		DoStartWithType(type, sheetIndex);
	}
	
	public override void DoStartWithType(LogicKifestoGameType type, int index){
		// When the type is unchanged, nothing happens, including a new index. A menu click while
		// already in Sheets therefore does not change the sheet.
		if(gameType != type){
			gameType = type;
			lastLogicKifestoGameType = type;
			
			sheetIndex = index;
			lastSheetIndex = index;
			
			StartCoroutine_Auto(DoStart());
		}
	}

	public override void ObjectClick(GameObject @object){
		if(palette && @object && @object.GetComponent<Renderer>() && @object.GetComponent<Renderer>().material){
			Color color = palette.GetColor();
			// A clear color means the palette has no selection or the pointer is over the palette,
			// so nothing gets painted.
			if(color != COLOR_NULL){
				colorTargetobject = @object;
				
				// The blend starts from the object's current material color, and
				// colorInterpolation restarts at 0.
				startColor = @object.GetComponent<Renderer>().material.color;
				endColor = color;
				colorInterpolation = 0;
			}
		}
	}
	
	public override void UpdateColor(){
		if(colorTargetobject != null){
			// Color.Lerp clamps its factor, so the last step can pass 1 without overshooting.
			colorInterpolation += Time.deltaTime * colorInterpolationSpeed;
			colorTargetobject.GetComponent<Renderer>().material.color = Color.Lerp(startColor, endColor, colorInterpolation);
			
			if(colorInterpolation >= 1)
				colorTargetobject = null;
		}
	}

	public override void MenuClick(int index){
		DoStartWithType(LogicKifestoGameType.Sheets, index);
	}
}
