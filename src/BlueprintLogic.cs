/*
 * Runs a rotation puzzle. A textured mesh first spins in a demo. After a difficulty is chosen, the
 * player drags to turn it until its local up axis hits aimTarget and its local forward axis hits
 * aimTargetUpward. StartGame calls StartDemo, then Reset, then GetMesh, which picks a mesh and an
 * image name and starts LoadImageTexture. Update notices when `image` is set and applies it.
 * SetDifficulty calls DoStartGame, which sets gameIsOn, and Update turns that change into a new
 * round. Holding the alignment lets StartCountdown end the round with the plane mesh, and the Next
 * button in OnGUI calls DoNext to start another.
 */
using UnityEngine;
using System;
using System.Collections;
[System.Serializable]
public class BlueprintLogic : Logic {
	public float test 					= 0.001f;
	/// <summary>
	/// When true, the demo picks a new random spin axis each time the lerped speed turns from
	/// falling to rising.
	/// </summary>
	public bool changeDemoDirectionVector		= true;
	public bool demoMode;
	public float demoRotateSpeed				= 0.2f;
	/// <summary>
	/// Target demo spin speed. Update flips its sign once the lerped speed comes within 0.1 of its
	/// magnitude, so the item swings between spinning one way and the other.
	/// </summary>
	public float demoRotateEndSpeed				= 5;
	/// <summary>
	/// Must hold at least one entry, because StartDemo and Update index it at random.
	/// </summary>
	public Vector3[] demoRotationVectors;
	private Vector3 demoRotationVector;
	public GUISkin skin;
	public Texture2D textureNextButton;
							
	public Camera gameCamera;
	public GameObject item;
	public Texture2D image;
	/// <summary>
	/// Bundled textures, searched by exact name before any external or internal load.
	/// </summary>
	public Texture2D[] images						= new Texture2D[0];

	public GameObject aimTarget;
	public GameObject aimTargetUpward;
	public bool gameIsOn;
	/// <summary>
	/// Value of gameIsOn seen by the previous Update; a mismatch triggers the new-round setup.
	/// </summary>
	public bool lastGameIsOn;
	
	public BlueprintGameClickHandlerClass clickHandler	= new BlueprintGameClickHandlerClass();
	public BlueprintControlClass controls			= new BlueprintControlClass();
	
	public BlueprintTextureClass[] textures;
	/// <summary>
	/// GetMesh keeps drawing until it gets an entry whose difficulty matches and whose mesh differs
	/// from the one shown, so at least one such entry must exist.
	/// </summary>
	public BlueprintMeshClass[] meshes;
	
	/// <summary>
	/// Set by GetMesh from the chosen entry and swapped onto the item by StartCountdown when the
	/// puzzle is solved.
	/// </summary>
	public Mesh planeMesh;
	public int difficulty;
	
	/// <summary>
	/// Rate factor shared by the parent-rotation, field-of-view and return-to-rest lerps.
	/// </summary>
	public float dampening							= 8;
	public float zAxisCorrectionSpeed				= 10;
	
	public GameObject backgroundObject;
	
	
	
	
	/// <summary>
	/// True while StartCountdown is pending; Update stops it and clears this flag as soon as the
	/// alignment breaks.
	/// </summary>
	public bool countDownStarted;
	
	
	/// <summary>
	/// Per-type image counts; GetMesh draws numbers from 1 to the count for the current type.
	/// </summary>
	public int sphereImageCount;
	public int wideImageCount;
	public int normalImageCount;
	
	/// <summary>
	/// "wide", "sphere" or anything else, which counts as normal. Set from the chosen mesh, it
	/// selects the file prefix, the x-scale and the field of view.
	/// </summary>
	public string currentImageType					= string.Empty;
	/// <summary>
	/// Names GetMesh checks so it does not repeat an image; Start empties it.
	/// </summary>
	public string[] seenImages						= new string[0];
	
	
	

	/// <summary>
	/// Scale of the help overlay. OnGUI recomputes it from helpSizePx whenever that is nonzero; for
	/// example, 255 over a 1024-wide texture gives about 0.249.
	/// </summary>
	public float helpSize							= 1f;
	public float helpSizePx							= 255;
	public float helpGap							= 10;
	
	public bool help;
	public int XMLChildNum;
	
	private WindowDifficulty windowSzint;
	/// <summary>
	/// Starts far above the screen so the overlay slides in rather than appearing.
	/// </summary>
	private float lerpedHelpY							= -1000;
	
	public Color selectedColor;
	public Color lerpedColor;
	
	
	private float lerpedRotationSpeed;
	
	private Quaternion desiredRotation;
	/// <summary>
	/// Aim rotation toward the last clicked point. While it is still identity, Update treats it as
	/// "no target yet" and leaves the parent alone.
	/// </summary>
	private Quaternion originalDesiredRotation;
	
	
	
	/// <summary>
	/// Nearest click hit from ClickHandler, read by Update. It keeps last frame's value when
	/// nothing is hit.
	/// </summary>
	private	RaycastHit hit;
	
	
	
	
	
	
	/// <summary>
	/// Origin is set once in Awake at the item position; only the direction changes each frame.
	/// </summary>
	private Ray aimRay;
	private RaycastHit aimHit;
	private RaycastHit aimHitUpward;
	
	private float desiredFieldOfView;
	
	
	
	private bool buttonNextVisible;
	private bool buttonNextMouseDown;
	
	private float lerpedDemoRotateEndSpeed;
	private Vector3	lerpedDemoRotationVector;
	/// <summary>
	/// +1 if the lerped demo speed rose this frame, -1 otherwise; a change between frames marks a
	/// turn.
	/// </summary>
	public int thisDirection;
	public int lastDirection;
	
	public VirtualScreenRect rect;
	
	public float lerpY;

	
	
	
	//-------------------------------------------------------------
	
	public override void SetDifficulty(object[] _params) {
		// Convert.ToInt32 accepts boxed numbers and numeric strings.
		difficulty	= Convert.ToInt32(_params[0]);
		DoStartGame();
	}
	
	
	public override void SetDifficulty(int[] _params) {
		difficulty	= _params[0];
		DoStartGame();
	}
	
	
	public override void DoEnterLogic(bool needReset) {
		base.DoEnterLogic(needReset);
		
		StartGame();
	}
	
	public override void DoExitLogic(bool needReset) {
		base.DoExitLogic(needReset);
	}
	
	public override void DoContinueLogic() {
		base.DoContinueLogic();
		
		StartGame();
	}
	
	public override void DoStartCurrentQuestion() {
		base.DoStartCurrentQuestion();
	}
	
	public override void ResetLogic () {
		base.ResetLogic();
	}
	
	public override void ResetData () {
		base.ResetData();
	}
	
	public override void ResetWindows() {
		base.ResetWindows();
	}
	
	
	public override void ClickHandler () {
		// Held state, not a press edge; Update compares it with lastButtonDown to find the first
		// frame.
		clickHandler.buttonDown				= Input.GetButton("Fire1");
		
		
		var currentCamera					= k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
		var mouseFree						= k.input.IsMouseFree() && k.input.IsTouchFree();
		
		if (currentCamera) {
			// Picking is skipped while the pointer is busy or over GUI, so hit stays as it was.
			if (mouseFree && !k.input.IsMouseOverGUIElement()) {
				var _ray					= currentCamera.ScreenPointToRay(Input.mousePosition);
				// RaycastAll returns hits in no set order, so the loop keeps the one closest to
				// the camera.
				var _hits					= Physics.RaycastAll(_ray, float.PositiveInfinity);
				
				bool hitFound				= false;
				int hitIndex				= -1;
				if (_hits.Length > 0) {
					var nearestDistance		= float.PositiveInfinity;
					for (int i = 0; i < _hits.Length; i++) {
						hit					= _hits[i];
						var distanceToCam	= Vector3.Distance(hit.point, currentCamera.transform.position);
						
						if (nearestDistance > distanceToCam) {
							nearestDistance	= distanceToCam;
							hitIndex		= i;
						}
					}
					
					hit						= _hits[hitIndex];
					hitFound				= true;
				}
			}
		}
	}
	
	
	public override void StartGame () {
		// StartDemo runs first because it calls Reset, which hides the difficulty window; showing
		// it afterwards keeps it visible.
		StartDemo();
		
		if (windowSzint)
			windowSzint.Show();
	}
	
	
	public override void StartDemo() {
		Reset();
		
		demoMode							= true;
		lerpedDemoRotateEndSpeed			= 0;
		gameIsOn							= false;
		
		// Rest orientation, the same one Update lerps back to outside demo and game.
		item.transform.rotation				= Quaternion.Euler(-90, 0, 0);
		demoRotationVector					= demoRotationVectors[(int)Mathf.Floor(UnityEngine.Random.Range(0, demoRotationVectors.Length))];
		lerpedDemoRotationVector			= demoRotationVector;
		
		// Keeps the first phase positive, which Update checks before changing the spin axis.
		demoRotateEndSpeed					= Mathf.Abs(demoRotateEndSpeed);
	}
	
	
	
	
	protected override void LoadButtonTextures() {
		SkinStruct res						= kSkinManager.skin;
		
		string skinPrefix					= res.prefix + kConstants.BUTTON_TEXTURE_NEXT;
		// Loads the right-to-left or left-to-right variant of the Next texture to match the data's
		// text direction.
		if (kService.data.IsRightToLeft()) textureNextButton	= k.skinManager.LoadAsset(skinPrefix + " RTL", typeof(Texture2D)) as Texture2D;
		else textureNextButton				= k.skinManager.LoadAsset(skinPrefix + " LTR", typeof(Texture2D)) as Texture2D;
	}
	
	
	// TEMPLATE CALLBACKS
	//-------------------------------------------------------------
	
	public override void Start () {
		base.Start();
		
		// May find nothing; every use checks for null.
		windowSzint							= (WindowDifficulty)FindObjectOfType(typeof(WindowDifficulty));
		
		seenImages							= new string[0];
	}
	
	
	public override void OnDataLoaded() {
		StartDemo();
	}
	
	public override void OnSkinLoaded() {
		LoadButtonTextures();
	}
	
	public override void OnSkinChanged() {
		LoadButtonTextures();
	}
	
	public override void Reset () {
		
		if (windowSzint)
			windowSzint.Hide();
			
		// GetMesh hides the renderer again right away; it reappears once Update applies the loaded
		// image.
		item.GetComponent<Renderer>().enabled	= true;
		GetMesh();
		
		
		buttonNextVisible					= false;
	}
	
	public override void UpdateBackground () {
		if (backgroundObject && gameCamera) {
		}
	}
	
	public override void Awake () {
		base.Awake();
		
		desiredRotation						= Quaternion.Euler(0, 0, 0);
		originalDesiredRotation				= Quaternion.Euler(0, 0, 0);
		
		lerpedDemoRotateEndSpeed			= 0;
		
		demoRotateEndSpeed					= Mathf.Abs(demoRotateEndSpeed);
		
		aimRay.origin						= item.transform.position;
	}
	
	public override void Update () {
		base.Update();
		
		var desiredColor					= Color.white;
		
		var lastLerpedSpeed					= lerpedDemoRotateEndSpeed;
		// Frame-rate scaled easing; at 0.2 and 60 fps it closes about 0.33% of the gap per frame.
		lerpedDemoRotateEndSpeed			= Mathf.Lerp(lerpedDemoRotateEndSpeed, demoRotateEndSpeed, Time.deltaTime * demoRotateSpeed);
		
		lastDirection						= thisDirection;
		if (lastLerpedSpeed < lerpedDemoRotateEndSpeed) thisDirection = 1;
		else thisDirection					= -1;
		
		lerpedDemoRotationVector			= Vector3.Lerp(lerpedDemoRotationVector, demoRotationVector, Time.deltaTime * demoRotateSpeed);
		
		
		// One-shot control flags, cleared once acted on.
		if (controls.play) {
			StartGame();
			controls.play					= false;
		}
		if (controls.stop) {
			Reset();
			
			demoMode						= true;
			gameIsOn						= false;
			controls.stop					= false;
		}
		
		
		
		// Runs only on the frame gameIsOn changes, so a round starts with a fresh mesh, field of
		// view and random orientation.
		if (lastGameIsOn != gameIsOn) {
			if (gameIsOn) {
				Reset();
				
				if (currentImageType == "wide")	desiredFieldOfView	= 35;
				else							desiredFieldOfView	= 25;
				
				
				if (item)		item.transform.rotation				= Quaternion.Euler(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), 0);
			}
			lastGameIsOn						= gameIsOn;
		}
		
		if (gameIsOn) {
			
			if (aimTarget && aimTargetUpward) {
				
				
				// First ray follows the item's local up and must hit aimTarget (red); second
				// follows local forward and must hit aimTargetUpward (blue).
				aimRay.direction			= item.transform.rotation * Vector3.up;
				var huhu					= Physics.Raycast(aimRay, out aimHit);
				
				aimRay.direction			= item.transform.rotation * Vector3.forward;
				var haha					= Physics.Raycast(aimRay, out aimHitUpward);
				
				if (huhu) {
					if (aimHit.collider.gameObject == aimTarget) {
						desiredColor		= Color.red;
						
						if (haha && aimHitUpward.collider.gameObject == aimTargetUpward) {
							desiredColor	= Color.blue;
							
							// Started by name so StopCoroutine("StartCountdown") can cancel it if
							// the alignment is lost within 0.5 s.
							if (!countDownStarted)
								StartCoroutine("StartCountdown", 0.5f);
						}
						else if (countDownStarted) {
							StopCoroutine("StartCountdown");
							countDownStarted		= false;
						}
					}
					else {
						if (countDownStarted) {
							StopCoroutine("StartCountdown");
							countDownStarted		= false;
							
							desiredColor	= Color.white;
						}
					}
				}
				else {
					if (countDownStarted) {
						StopCoroutine("StartCountdown");
						countDownStarted		= false;
						
						desiredColor	= Color.white;
					}
				}
			}
			
			
			
			
			Debug.DrawLine(item.transform.position, item.transform.rotation * Vector3.up, desiredColor);
			Debug.DrawLine(item.transform.position, item.transform.rotation * Vector3.forward, desiredColor);
			
			
			ClickHandler();
			
			
			if (clickHandler.buttonDown) {
				// On the first pressed frame, the parent is re-aimed at the hit point and the
				// item's world rotation restored, so later parent lerps carry it on without a
				// jump.
				if (!clickHandler.lastButtonDown) {
					Vector3 eulerAngles		= item.transform.eulerAngles;
					item.transform.parent.rotation	= Quaternion.LookRotation(hit.point - item.transform.position);
					item.transform.rotation			= Quaternion.Euler(eulerAngles);
				}
				
				
				// Retargeted every frame while the button is held, so dragging steers the parent.
				originalDesiredRotation		= Quaternion.LookRotation(hit.point - item.transform.position);
				clickHandler.lastButtonDown = true;
			}
			else {
				clickHandler.lastButtonDown = false;
			}
			
			desiredRotation					= originalDesiredRotation;
			
			if (desiredRotation != Quaternion.Euler(0, 0, 0)) {
				item.transform.parent.rotation	= Quaternion.Lerp(item.transform.parent.rotation, desiredRotation, Time.deltaTime * dampening);
				
				var distUp					= Vector3.Angle(item.transform.rotation * Vector3.up, Vector3.forward);
				var distRollCross			= Vector3.Angle(item.transform.rotation * Vector3.forward, Vector3.up);
				
				// Compares the item's +x and -x axes against world up; unequal angles mean the
				// item is rolled.
				var distRightUp				= Vector3.Angle(item.transform.rotation * new Vector3(1, 0, 0), Vector3.up);
				var distLeftUp				= Vector3.Angle(item.transform.rotation * new Vector3(-1, 0, 0), Vector3.up);
				
				// While held, the roll step is deltaTime × zAxisCorrectionSpeed × difference. A
				// 20° difference at speed 10 and 60 fps gives about 3.3°, and the side further
				// from up picks the direction.
				if (Mathf.Abs(distRightUp - distLeftUp) > 0 && clickHandler.buttonDown)
					item.transform.RotateAround(item.transform.position, item.transform.position + (distRightUp > distLeftUp ? new Vector3(0, 0, -1) : new Vector3(0, 0, 1)), Time.deltaTime * zAxisCorrectionSpeed * Mathf.Abs(distRightUp - distLeftUp));
			}
		}
		else {
			if (demoMode) {
				// Picks a new axis only in the positive phase, on a frame where the speed trend
				// reversed.
				if (demoRotateEndSpeed == Mathf.Abs(demoRotateEndSpeed) && lastDirection != thisDirection && changeDemoDirectionVector)
					demoRotationVector				= demoRotationVectors[(int)Mathf.Floor(UnityEngine.Random.Range(0, demoRotationVectors.Length))];
				
				if (Mathf.Abs(Mathf.Abs(lerpedDemoRotateEndSpeed) - Mathf.Abs(demoRotateEndSpeed)) < 0.1f)
					demoRotateEndSpeed			*= -1;
				
				item.transform.Rotate(lerpedDemoRotationVector, Time.deltaTime * lerpedDemoRotateEndSpeed);
			}
			else {
				// Outside demo mode, the item eases back to rest at twice the usual rate.
				item.transform.rotation			= Quaternion.Lerp(item.transform.rotation, Quaternion.Euler(-90, 0, 0), Time.deltaTime * dampening * 2);
			}
		}
		
		if (gameCamera) {
			// Narrowing the view runs at a tenth of the rate; widening runs at full rate.
			var lerpFactor						= desiredFieldOfView <= gameCamera.fieldOfView ? 0.1f : 1;
			gameCamera.fieldOfView				= Mathf.Lerp(gameCamera.fieldOfView, desiredFieldOfView, Time.deltaTime * dampening * lerpFactor);
			
			// A wider target set by StartCountdown holds only until the camera gets within 1° of
			// it; then the target falls back to 35 or 25.
			if (gameCamera.fieldOfView > desiredFieldOfView - 1) {
				if (currentImageType == "wide") desiredFieldOfView	= 35;
				else desiredFieldOfView			= 25;
			}
		}
		
		selectedColor	= ((MatchBackgroundColorBlueprint)gameObject.GetComponent(typeof(MatchBackgroundColorBlueprint))).avgColor;
		// The factor grows with total play time; at 100 s it is 0.05 per frame, and from 2000 s on
		// the colour snaps each frame.
		lerpedColor		= Color.Lerp(lerpedColor, selectedColor, Time.time * 0.0005f);
		if (backgroundObject) {
			backgroundObject.GetComponent<Renderer>().material.SetColor("_Color", lerpedColor);
			backgroundObject.GetComponent<Renderer>().material.SetColor("_Emission", lerpedColor);
		}
		
		// Applied once, when the loaded image differs from the material's texture; GetMesh clears
		// the texture so the next image passes this test.
		if (image && image != item.GetComponent<Renderer>().material.mainTexture) {
			item.GetComponent<Renderer>().material.mainTexture		= image;
			
			if (currentImageType == "sphere") {
				var scale					= item.transform.localScale;
				scale.x						= 1;
				item.transform.localScale	= scale;
			}
			else if (currentImageType == "wide") {
				var scale					= item.transform.localScale;
				// Wide images get half their aspect ratio; for example, 2048×512 gives 2, while a
				// normal 1024×768 gives about 1.33.
				scale.x						= (image.width + 0f) / image.height * 0.5f;
				item.transform.localScale	= scale;
			}
			else {
				var scale					= item.transform.localScale;
				scale.x						= (image.width + 0f) / image.height;
				item.transform.localScale	= scale;
			}
			
			
			GetNewBackgroundColor();
			
			item.GetComponent<Renderer>().enabled							= true;
		}
	}
	
	public override void GetNewBackgroundColor () {
		// Resets the averaged colour to white and raises matchColor on the same component.
		if ((MatchBackgroundColorBlueprint)this.gameObject.GetComponent(typeof(MatchBackgroundColorBlueprint))) {
			((MatchBackgroundColorBlueprint)this.gameObject.GetComponent(typeof(MatchBackgroundColorBlueprint))).avgColor	= Color.white;
			
			var tempColor 		= Color.white;
			
			((MatchBackgroundColorBlueprint)this.gameObject.GetComponent(typeof(MatchBackgroundColorBlueprint))).matchColor		= true;
		}
	}
	
	
	public  IEnumerator  StartCountdown (float time  ) {
		countDownStarted						= true;
		yield return new WaitForSeconds(time);
		
		// With gameIsOn false and demoMode false, Update eases the item back to rest, now showing
		// the plane mesh.
		gameIsOn								= false;
		((MeshFilter)item.gameObject.GetComponent(typeof(MeshFilter))).mesh			= planeMesh;
		
		
		buttonNextVisible						= true;
		
		if (currentImageType == "wide")		desiredFieldOfView	= 45;
		else desiredFieldOfView					= 35;
	}
	
	
	
	
	
	
	public override void GetMesh () {
		// Hides the item and clears its texture until LoadImageTexture supplies the next image.
		item.GetComponent<Renderer>().enabled						= false;
		
		var prevImage											= item.GetComponent<Renderer>().material.mainTexture ? (Texture2D)item.GetComponent<Renderer>().material.mainTexture : null;
		item.GetComponent<Renderer>().material.mainTexture		= null;
		
		var prev												= ((MeshFilter)item.GetComponent(typeof(MeshFilter))).mesh;
		image													= null;
		
		int index												= 0;
		// The condition is true on entry because the mesh still equals prev, so at least one draw
		// always happens.
		while (prev == ((MeshFilter)item.GetComponent(typeof(MeshFilter))).mesh || difficulty != meshes[index].difficulty) {
			index												= UnityEngine.Random.Range(0, meshes.Length);
			((MeshFilter)item.GetComponent(typeof(MeshFilter))).mesh				= meshes[index].mesh;
			planeMesh											= meshes[index].planeMesh;
		}
		
		var imageFound											= false;
		string file												= null;
		int editedSleepHours;
		int imageCount											= 0;
		
		currentImageType										= meshes[index].textureType;
		
		if (meshes[index].textureType == "wide") {
			file												= "long_";
			imageCount											= wideImageCount;
		}
		else if (meshes[index].textureType == "sphere") {
			file												= "sherical_";
			imageCount											= sphereImageCount;
		}
		else {
			file												= "normal_";
			imageCount											= normalImageCount;
		}
		
		var tryCount											= 0;
		// 75% of the smallest per-type count, truncated; counts 20, 12 and 8 give 6 tries. If this
		// is 0, no number is drawn and the name is the prefix alone.
		var maxTryCount											= ((int)((Mathf.Min(wideImageCount, Mathf.Min(normalImageCount, sphereImageCount)) + 0) * 0.75f));
		string imageNumber										= null;
		while (tryCount < maxTryCount) {
			imageFound											= false;
			// Numbers run from 1 to imageCount and are zero-padded to two digits: 7 becomes "07"
			// and 12 stays "12".
			editedSleepHours									= UnityEngine.Random.Range(0, imageCount) + 1;
			imageNumber     									= editedSleepHours <= 9 ? "0" + editedSleepHours : string.Empty + editedSleepHours;
			
			for (int i = 0; i < seenImages.Length; i++) {
				if (seenImages[i] == file + imageNumber) {
					imageFound									= true;
					break;
				}
			}
			
			// An unseen number ends the search; if every try hits a seen name, the last draw is
			// used anyway.
			if (!imageFound) {
				break;
			}
			
			print("seen " + tryCount + " -> " + maxTryCount);
			tryCount++;
		}
		
		
		// Loading is asynchronous; Update applies `image` whenever it arrives.
		StartCoroutine(LoadImageTexture(file + imageNumber));
	}
	
	
	
	/// <summary>
	/// Tries the bundled images first, then the data source: external files polled every 0.25 s for
	/// up to 2 s, or internal files looked up by bare name.
	/// </summary>
	public override IEnumerator LoadImageTexture (string imageFile) {
		var imageFound						= false;
		
		for (int i = 0; i < images.Length; i++) {
			if (images[i].name == imageFile) {
				image						= images[i];
				imageFound					= true;
				break;
			}
		}
		
		if (!imageFound) {
			if (k.dataSource.accessMode == DataAccessMode.External) {
				image						= null;
				var external				= (kExternal)FindObjectOfType(typeof(kExternal));
				external.LoadTexture(imageFile, "images/" + imageFile + ".png");
				
				var timeout					= 2f;
				var timeoutEnd				= Time.time + timeout;
				// On timeout, image stays null, so the item stays hidden.
				while (Time.time < timeoutEnd) {
					yield return new WaitForSeconds(0.25f);
					
					if (external.IsLoaded(imageFile) && kExternal.files[imageFile] != null && kExternal.files[imageFile].texture) {
						image				= kExternal.files[imageFile].texture;
						break;
					}
				}
			}
			else if (k.dataSource.accessMode == DataAccessMode.Internal) {
					// Strips folders and extension: "a/b/normal_07.png" becomes "normal_07".
					var split				= imageFile.Split(new char[]{"/"[0]});
					var imageName			= split[split.Length - 1].Split(new char[]{"."[0]})[0];
					
					image					= k.dataSource.internalFiles.GetImage(imageName);
					
					Debug.Log(imageFile + " " + imageName + (!image ? " ?x?" : " " + image.width + "x" + image.height));
			}
		}
	}
	
	public override void DoNext () {
		// StartCountdown left gameIsOn false and Update synced lastGameIsOn to it, so setting it
		// true here makes the next Update start a new round.
		gameIsOn							= true;
		image								= null;
		item.GetComponent<Renderer>().material.mainTexture	= null;
		
		buttonNextVisible					= false;
		
		// Starts zoomed in, so Update widens the view to 25 or 35.
		gameCamera.fieldOfView				= 10;
	}
	
	public override void DoStartGame () {
		demoMode							= false;
		gameIsOn							= true;
		image								= null;
		item.GetComponent<Renderer>().material.mainTexture	= null;
	}
	
	public override void DoGetCurrentQuestion () {
		currentNode		= allNodes;
	}
	
	public override void DoGetQuestions () {
		gotNodes = true;
	}
	
	public override void OnGUI () {
		rect								= kScreen.rect;
		
		if ((GUISkin)skin) GUI.skin			= skin;
		
		if (buttonNextVisible) {
			if (textureNextButton) {
				// Centred horizontally, 1.25 button heights above the bottom of kScreen.rect; the
				// second offset lifts it above any area below that rect.
				var rRight					= new Rect(
				Screen.width * 0.5f - textureNextButton.width * 0.5f,
				Screen.height - textureNextButton.height * 1.25f - (Screen.height - kScreen.rect.bottom + 0),
				textureNextButton.width,
				textureNextButton.height
				);
				
				GUI.DrawTexture(rRight, textureNextButton);
				
				// A press and a release both inside the button trigger it; moving out cancels the
				// press.
				if (Event.current.type == EventType.MouseDown && rRight.Contains(Event.current.mousePosition)) {
					buttonNextMouseDown		= true;
				}
				if (Event.current.type == EventType.MouseUp && buttonNextMouseDown && rRight.Contains(Event.current.mousePosition)) {
					buttonNextMouseDown		= false;
					
					DoNext();
					Event.current.Use();
				}
				
				if (!rRight.Contains(Event.current.mousePosition)) {
					buttonNextMouseDown		= false;
				}
			}
			else {
				// Text fallback used when no Next texture is loaded.
				if (GUI.Button (new Rect(Screen.width - 150, Screen.height - 35 - (Screen.height - kScreen.rect.bottom + 0), 140, 25), ">>>")) {
					DoNext();
				}
			}
		}
		
		// The help overlay shows the item's current texture at the top right.
		var helpTexture						= item.GetComponent<Renderer>().material.mainTexture;
		if (helpTexture) {
			if (helpSizePx != 0) helpSize	= helpSizePx / helpTexture.width;
			
			// Visible helpGap below the top when help is on during play; otherwise parked its own
			// scaled height above the top. It slides ten times faster when no game is on.
			lerpY							= help && gameIsOn ? 0 + helpGap + kScreen.rect.top: -1 * (helpTexture.height * helpSize + helpGap + kScreen.rect.top);
			lerpedHelpY						= Mathf.Lerp(lerpedHelpY, lerpY, Time.deltaTime * (!gameIsOn ? 10 : 1));
			
			
			var rRight						= new Rect(Screen.width - helpTexture.width * helpSize - helpGap, helpGap + lerpedHelpY, helpTexture.width * helpSize, helpTexture.height * helpSize);
			
			GUI.DrawTexture(rRight, helpTexture);
		}
	}
}
