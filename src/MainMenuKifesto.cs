/*
 * Draws the main menu as a grid of live thumbnails, one per sheet of LogicKifesto. Each thumbnail
 * comes from a camera named after the sheet camera plus "_render", rendering into a RenderTexture.
 * Show and Hide set the target alpha and mark a pending visibility change that OnCameraFadingIn
 * commits. Update fades the alpha, keeps the render cameras in line with the sheet cameras, lays
 * out the grid for the screen's orientation, and rebuilds the textures when the size changes.
 * OnGUI draws the grid and passes a clicked cell's index to logic.MenuClick.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class MainMenuKifesto : MonoBehaviour{
	int IMAGE_WIDTH = 190;
	int IMAGE_HEIGHT = 110;
	float COLS;
	float ROWS;

	public Vector2 margin = Vector2.zero;

	private float guiAlpha = 0;
	private float guiAlphaLerpSpeed;
	private float guiAlphaLerpSpeedTarget = 5.0f;
	
	private float desiredGUIAlpha = 0;
	
	public bool hiding;
	public bool showing;
	
	private LogicKifesto logic;
	private bool guiEnabled;
	
	private Texture image;
	
	private float imageWidth;
	private float imageHeight;
	
	private float width;
	private float height;

	private float screenWidth = Screen.width;
	private float screenHeight = Screen.height;

	private int xOffset;
	private int yOffset;
	
	private int x;
	private int y;
	
	private Rect rect;
	
	private bool refreshScale;
	
	private bool ready;
	
	//click handler
	private CommonClickHandler commonClickHandler;

	//camera
	private RenderTexture renderTexture;

	private float defaultFieldOfView = 35;
	private float currentFieldOfView = 35;

	private float neededViewHeight;
	private float neededViewWidth;

	private float viewHeight;
	private float viewWidth;

	private float neededViewldOfView;

	private Vector2 screenSize = new Vector2(980, 610);
	
	public virtual void Awake(){
		commonClickHandler = new CommonClickHandler(10, 0.025f);
		
		// Awake expects a LogicKifesto in the scene whose sheets each have a camera.
		logic = (LogicKifesto) FindObjectOfType(typeof(LogicKifesto));
		
		guiAlpha = 0;
		desiredGUIAlpha = 0;
		
		int i;
		GameObject renderCameraObject = null;
		
		//find render cameras
		for(i = 0; i < logic.sheets.Length; i++){
			// A sheet gets a thumbnail only if an object named after its camera plus "_render"
			// exists and has a Camera.
			renderCameraObject = GameObject.Find(logic.sheets[i].camera.name + "_render");
			
			if(renderCameraObject != null && renderCameraObject.GetComponent<Camera>() != null){
				logic.sheets[i].SetRenderCamera(renderCameraObject.GetComponent<Camera>());
				logic.sheets[i].GetRenderCamera().enabled = true;
				logic.sheets[i].SetRenderCameraEnabled(false);
			}
		}
	}

	public virtual void Show(){
		desiredGUIAlpha = 1.0f;
        refreshScale = true;
		
		// Only a change from hidden raises showing; OnCameraFadingIn turns that into guiEnabled.
		if(!guiEnabled){
			guiEnabled = false;
			showing = true;
            hiding = false;
		}
	}
	
	public virtual void Hide(){
		desiredGUIAlpha = 0;
		
		if(guiEnabled){
			guiEnabled = true;
            hiding = true;
			showing = false;
		}
	}
	
	/// <summary>
	/// The visibility change asked for by Show or Hide is committed here, and both flags are then
	/// cleared.
	/// </summary>
	public virtual void OnCameraFadingIn(object[] @params){
		if(showing)
			guiEnabled = true;
		
		if(hiding)
			guiEnabled = false;
		
		showing = false;
		hiding = false;
	}
	
	public virtual void OnReady(){
		ready = true;
	}
	
	public virtual void Update(){
		if(logic != null){
			if(k.cameraManager != null){
				TransitionStruct transition = k.cameraManager.GetCurrentTransition();
				// The alpha only animates when no transition is running, or when fading out to 0.
				if(transition == null || desiredGUIAlpha == 0){
					// guiAlphaLerpSpeed starts at 0 and only rises toward 5 after OnReady. Until
					// then the Lerp factor is 0 and guiAlpha does not move.
					if(ready)
						guiAlphaLerpSpeed = Mathf.Lerp(guiAlphaLerpSpeed, guiAlphaLerpSpeedTarget, Time.deltaTime);
					
					guiAlpha = Mathf.Lerp(guiAlpha, desiredGUIAlpha, Time.deltaTime * guiAlphaLerpSpeed);
				}
			}
			
			int i;
			for(i = 0; i < logic.sheets.Length; i++){
				logic.sheets[i].Update();
				
				if(logic.sheets[i].GetRenderCamera() == null)
					continue;

				//handle camera rendering on toggle
				if(logic.sheets[i].GetRenderCamera().enabled != logic.sheets[i].camera.enabled)
					logic.sheets[i].SetRenderCameraEnabled(logic.sheets[i].camera.enabled);
				
				logic.sheets[i].GetRenderCamera().fieldOfView = currentFieldOfView;

				// This is the view height at the near plane for the default field of view, 2 *
				// tan(fov / 2) * near. With fov 35 and near 0.3 it is about 0.189.
				viewHeight = 2f * Mathf.Tan(defaultFieldOfView * 0.5f * Mathf.PI / 180f) * logic.sheets[i].GetRenderCamera().nearClipPlane;
				screenSize.x = Screen.width;
				screenSize.y = Screen.height;
				viewWidth = viewHeight * (screenSize.x / screenSize.y);

				// screenWidth and screenHeight still hold last frame's size here, because they are
				// updated below.
				if(screenHeight > screenWidth){
					neededViewWidth = viewHeight;
					neededViewHeight = neededViewWidth * (screenSize.y / screenSize.x);
					// In portrait, the vertical field of view is widened so the horizontal view
					// spans the default height. Dividing by π/360 turns the half-angle in radians
					// into the full angle in degrees.
					neededViewldOfView = Mathf.Atan(neededViewHeight/( 2 * logic.sheets[i].GetRenderCamera().nearClipPlane) ) / 0.008726646f;
					
					currentFieldOfView = neededViewldOfView;
				}
			}

			screenWidth = Screen.width;
			screenHeight = Screen.height;

			if(screenWidth > screenHeight){
				COLS = 4;
				ROWS = 2;

				// The screen height is split into ROWS cells plus 2 for margins plus half a cell
				// per gap. For 1920x1080 that gives 1080 / 4.5 = 240.
				height = screenHeight / (ROWS + 2 + ((ROWS - 1) * 0.5f));

				imageHeight = Mathf.Round(height * 2);
				// Continuing 1920x1080, imageHeight is 480 and imageWidth is round(1.777... * 480)
				// = 853, so each thumbnail keeps the screen's aspect ratio.
				imageWidth = Mathf.Round((screenWidth / screenHeight) * imageHeight);
			}
			else{
				COLS = 2;
				ROWS = 4;

				// In portrait, with ROWS 4, the divisor is 4 + 2 + 1.5 = 7.5.
				height = screenHeight / (ROWS + 2 + ((ROWS - 1) * 0.5f));
				
				imageWidth = Mathf.Round(height * 2);
				imageHeight = Mathf.Round((screenHeight / screenWidth) * imageWidth);
			}

			// The textures render at twice the drawn size; width and height are the drawn cell
			// size.
			width = imageWidth * 0.5f;
			height = imageHeight * 0.5f;

			// For 1920x1080 the cell width is 426.5, so xOffset = (1920 - 1706) / 5 = 42 after
			// truncation, and yOffset = (1080 - 480) / 3 = 200.
			xOffset = (int) ((screenWidth - (COLS * width)) / (COLS + 1));
			yOffset = (int) ((screenHeight - ((ROWS + 0) * height)) / (ROWS + 1));

			// A texture is rebuilt after Show, when it is missing, or when its size no longer
			// matches the computed image size.
			for(i = 0; i < logic.sheets.Length; i++)
				if(logic.sheets[i].GetRenderCamera() != null && (refreshScale ||
				  logic.sheets[i].GetTexture() == null ||
				  logic.sheets[i].GetTexture().width != imageWidth || logic.sheets[i].GetTexture().height != imageHeight)){
					logic.sheets[i].GetRenderCamera().enabled = true;
					
					//release previous texture
					if(logic.sheets[i].GetTexture() != null){
						renderTexture = (RenderTexture) logic.sheets[i].GetTexture();
						
						// Releasing the old texture frees its GPU memory before the new one
						// replaces it.
						if(renderTexture != null)
							renderTexture.Release();
					}
					
					// The third argument gives the new texture a 24-bit depth buffer.
					logic.sheets[i].SetTexture(new RenderTexture((int) imageWidth, (int) imageHeight, 24));
					logic.sheets[i].GetRenderCamera().targetTexture = (RenderTexture) logic.sheets[i].GetTexture();
				}
			
			refreshScale = false;
		}
	}
	
	public virtual void OnGUI(){
		// The click handler updates at the start of OnGUI and resets at its end, so a click is
		// seen only within one OnGUI pass.
		commonClickHandler.Update();
		
		int i;
		
		if(logic && guiAlpha > 0.01f){
			// The menu's own fade and the camera-transition alpha from the logic multiply
			// together.
			float alpha = logic.guiAlpha * guiAlpha;
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			
			x = xOffset;
			y = yOffset;
			
			for(i = 0; i < logic.sheets.Length; i++){
				if(logic.sheets[i].GetTexture()){
					rect = new Rect(x, y, imageWidth * 0.5f, imageHeight * 0.5f);
					// A sheet on standby is not drawn but still takes its grid cell and can still
					// be clicked.
					if(!logic.sheets[i].Standby())
						GUI.DrawTexture(rect, logic.sheets[i].GetRenderCamera().targetTexture);
						
					x = (int) (x + (width + xOffset));
					// The row wraps after every COLS thumbnails.
					if((i + 1) % COLS == 0){
						y = (int) (y + (height + yOffset));
						x = xOffset;
					}
					
					if(commonClickHandler.leftButton.click && rect.Contains(Event.current.mousePosition) && logic)
						logic.MenuClick(i);
				}
			}
		}
		
		
		commonClickHandler.Reset();
	}
}
