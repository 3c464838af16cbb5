/*
 * Runs a 3D coloring quiz: the player picks an atom type in an on-screen menu and clicks atoms or
 * their rods, which then take that type's color, and a click whose color matches the atom's own
 * type reveals it. In play mode, Awake adds colliders to rod meshes and StopGame leaves the
 * molecule fully shown, while StartGame fades every atom out and ResetGame rebuilds the
 * name-to-atom tables that the raycast lookups in UpdateClickHandler depend on. Each frame Update
 * runs the fades, reads localized strings, acts on one-shot control flags, drives the blink of the
 * last clicked atom, lays out the menu, syncs cameras and, while playing, handles hover and
 * clicks. DoEndGame ends the game when every atom is revealed or an end is requested. Outside play
 * mode Update instead rebuilds each flagged type's atom list from the children of atomsParent and
 * textsParent.
 */
using System;
using System.Collections;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class ChemGame : BasicQuizLogic 
{
	/// <summary>
	/// Distance the cursor sits from the hit surface, measured toward the game camera; with 0.025
	/// the cursor floats 0.025 units in front of the point under the mouse.
	/// </summary>
	public float cursorDistance = 0.025f;

	[UnityEngine.HideInInspector]
	public bool isPlaying = false;

	public ChemGameControlClass controls;

	/// <summary>
	/// One entry per atom type; an entry's index is the typeID of its atoms, the
	/// atomContainerTypeID of its menu icon and the value selectedTypeID takes, so all three index
	/// this array.
	/// </summary>
	public AtomTypeContainerClass[] gameData;

	public ChemGameClickMenuClass menuHandler = new ChemGameClickMenuClass();

	public bool showTextInGame;

	public kCameraControl gameCamera;

	public UnityEngine.GameObject atomsParent;
	public UnityEngine.GameObject textsParent;

	public UnityEngine.GameObject cursorObj;

	public UnityEngine.AnimationCurve blinkCurveRight;
	public UnityEngine.AnimationCurve blinkCurveWrong;
	public float blinkSpeedWrong = 3;
	public float blinkSpeedRight = 1;

	/// <summary>
	/// Maps atom GameObject names to their AtomContainerClass, filled by ResetGame; raycast hits
	/// are resolved through it by object name, so atom names must be unique or Hashtable.Add
	/// throws.
	/// </summary>
	public System.Collections.Hashtable nameTable = new System.Collections.Hashtable ();

	/// <summary>
	/// Same lookup for rod GameObject names, consulted only when the name is not found in
	/// nameTable.
	/// </summary>
	public System.Collections.Hashtable rodNameTable = new System.Collections.Hashtable ();

	/// <summary>
	/// ResetGame counts every atom here; once revealedCount equals it while playing, Update calls
	/// DoEndGame.
	/// </summary>
	public int atomCount = 0;
	public int revealedCount = 0;

	/// <summary>
	/// Index into the language data's children from which Update reads the three attributes behind
	/// sHibas, sHelyes and sVege.
	/// </summary>
	public int XMLChildNum;

	public bool onMouseBlink = true;

	[UnityEngine.HideInInspector]
	public int selectedTypeID = 0;

	/// <summary>
	/// Menu bounds in Input.mousePosition coordinates (origin bottom-left), rebuilt by RefreshMenu;
	/// it starts empty, so Contains is false until the first layout, and it freezes the camera and
	/// suppresses hover painting while the mouse is over the menu.
	/// </summary>
	UnityEngine.Rect windowRect = new UnityEngine.Rect (0,0,0,0);

	/// <summary>
	/// Last clicked unrevealed atom, whose fill Update animates from blinkStart along a blink curve
	/// until the curve time passes 1, then sets it back to null.
	/// </summary>
	AtomContainerClass animatedAtom = null;
	float blinkStart;

	bool lastButtonDown = false;

	UnityEngine.Vector2 lastMousePosition = UnityEngine.Vector2.zero;

	ChemGameEvaluate windowErtekeles;
	/// <summary>
	/// Pixel amount used to nudge the evaluate text and the menu icons, scaled by skinSize for the
	/// text and by iconSize/70 for the icons.
	/// </summary>
	int shadowSize = 6;

	string sHibas;
	string sHelyes;
	string sVege;

	UnityEngine.Vector3 lastCameraPosition;

	/// <summary>
	/// Padding added on every side of windowRect; 0 keeps it equal to the header, body and footer
	/// bounds.
	/// </summary>
	int windowRectBorder = 0;

	CommonClickHandler commonClickHandler;

	UnityEngine.GameObject clickedObject;

	UnityEngine.Renderer[] cursorRenderers = new UnityEngine.Renderer[0];

	/// <summary>
	/// Input-free state seen on the previous frame; Update changes cursor alpha only when this
	/// flips.
	/// </summary>
	bool receiveClick;

	/// <summary>
	/// Previous frame's verticalOffsetTemp; when the new value differs, RefreshMenu snaps icons to
	/// their targets instead of easing.
	/// </summary>
	float lastVerticalOffset;

	/// <summary>
	/// Set by StartGame; OnGUI applies no skin styling until it is true.
	/// </summary>
	bool ready = false;

	/// <summary>
	/// Cursor child renderers picked by exact name in Awake and textured from the GUI skin in
	/// OnGUI.
	/// </summary>
	UnityEngine.Renderer cursorObjBrush;
	string cursorObjBrushName = "cursorPlane";
	UnityEngine.Renderer cursorObjColor;
	string cursorObjColorName = "cursorPlaneColor";

	/// <summary>
	/// First camera under gameCamera other than its own; UpdateCameras copies the game camera's
	/// field of view onto it each frame.
	/// </summary>
	UnityEngine.Camera cursorCamera;

	/// <summary>
	/// Filled from skin styles in OnGUI and shown by ShowAnswer for right and wrong clicks.
	/// </summary>
	UnityEngine.Texture2D textureEvaluateCorrect;
	UnityEngine.Texture2D textureEvaluateWrong;

	/// <summary>
	/// Scratch array shared by every method that touches rod renderers; each use reloads it before
	/// reading.
	/// </summary>
	UnityEngine.MeshRenderer[] tempRodRenderers = null;

	/// <summary>
	/// Fade requests processed by Update; each branch clears the other flag, so only one runs at a
	/// time, and clicks and hover painting are ignored while either is set.
	/// </summary>
	bool fadeInAll = false;
	bool fadeOutAll = false;

	/// <summary>
	/// Per-frame result of a fade pass; it starts true and any atom not yet near the target clears
	/// it.
	/// </summary>
	bool finish = true;

	/// <summary>
	/// In play mode it zeroes the stored header and footer heights so OnGUI captures them again,
	/// puts the game in its stopped state, and adds a MeshCollider to every rod mesh so RaycastAll
	/// can hit rods; in every mode it builds the click handler and gathers the cursor renderers.
	/// </summary>
	public override void Awake ()
	{
		int i;
		nameTable.Clear();
		
		int j;
		if(UnityEngine.Application.isPlaying)
		{
			menuHandler.originalHeaderHeight = 0;
			menuHandler.originalFooterHeight = 0;
			
			// StopGame runs ResetGame, which fills nameTable and rodNameTable and counts atomCount
			// before any click can arrive.
			StopGame();
			
			windowErtekeles = (ChemGameEvaluate) UnityEngine.Object.FindObjectOfType(typeof(ChemGameEvaluate));
			
			selectedTypeID = 0;
			
			for(i=0; i<gameData.Length; i++)
			{
				for(j=0; j<gameData[i].atoms.Length; j++)
				{
					if(gameData[i].atoms[j].rodObj)
					{
						gameData[i].atoms[j].SetRodRenderers(gameData[i].atoms[j].rodObj.GetComponentsInChildren<UnityEngine.MeshRenderer>());
						
						// Without these colliders only atoms could be hit; rod hits are resolved
						// through rodNameTable by the rod object's name.
						for(int k=0 ; k<gameData[i].atoms[j].GetRodRenderers().Length; k++)
							gameData[i].atoms[j].GetRodRenderers()[k].gameObject.AddComponent(typeof(UnityEngine.MeshCollider));
					}
				}
			}
			
			
		}
		commonClickHandler = new CommonClickHandler(10, (float) 0.025);
		
		cursorRenderers = new UnityEngine.Renderer[0];
		
		if(cursorObj)
		{
			UnityEngine.Component[] cursorRendererComponents = cursorObj.GetComponentsInChildren(typeof(UnityEngine.Renderer));
			// Appends one renderer at a time, so cursorRenderers ends up holding every Renderer
			// under cursorObj, including cursorObj's own.
			for(i=0; i<cursorRendererComponents.Length; i++)
				cursorRenderers = (UnityEngine.Renderer[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(UnityEngine.Renderer), cursorRenderers, new UnityEngine.Renderer[]{((UnityEngine.Renderer) cursorRendererComponents[i])});
			
			for(i=0; i<cursorRenderers.Length; i++)
			{
				// Matched by exact name; if several renderers share a name, the last one in the
				// list is kept.
				if(cursorRenderers[i].name == cursorObjBrushName)
					cursorObjBrush = cursorRenderers[i];
				
				if(cursorRenderers[i].name == cursorObjColorName)
					cursorObjColor = cursorRenderers[i];
			}
		}
		
	}

	/// <summary>
	/// Changes only the alpha channel of each cursor material and keeps its RGB; renderers without
	/// a material are skipped.
	/// </summary>
	public override void SetCursorAlpha(float alpha)
	{
		int i;
		
		for(i=0; i<cursorRenderers.Length; i++)
		{
			if(cursorRenderers[i].material)
			{
				var tempColor077 = cursorRenderers[i].material.color;
				tempColor077.a = alpha;
				cursorRenderers[i].material.color = tempColor077;
			}
		}
	}

	/// <summary>
	/// Marks the game as over, scores it, shows the evaluation window and the end message.
	/// </summary>
	public override void DoEndGame()
	{
		// Cleared first so ShowAnswer below takes its not-playing branch and shows sVege, and so
		// the all-revealed check in Update does not call this again next frame.
		isPlaying = false;
		
		int answerCount =  0;
		
		for(int i=0; i<gameData.Length; i++)
		{
			for(int j=0; j<gameData[i].atoms.Length; j++)
			{
				// An atom counts only if it was revealed and never got a wrong click, because a
				// wrong click clears correct for good; with five atoms, three right first time,
				// one right after a miss and one never found, answerCount is 3 and the second
				// score is 2.
				if(gameData[i].atoms[j].correct && gameData[i].atoms[j].revealed)
					answerCount++;
			}
		}
		
		if(windowErtekeles)
		{
			windowErtekeles.SetScores(answerCount, atomCount-answerCount, 0, atomCount);
			windowErtekeles.Show();
		}
		
		ShowAnswer();
	}

	/// <summary>
	/// Returns every atom to its unrevealed, correct, type-colored state with its label hidden,
	/// rebuilds both name tables and the atom count, and hides the evaluate icon and window; every
	/// atom needs atomObj and textObj assigned.
	/// </summary>
	public override void ResetGame()
	{
		int i;
		int j;
		SetCursorAlpha(0);
		
		((UnityEngine.GUITexture) menuHandler.evaluate.GetComponent(typeof(UnityEngine.GUITexture))).enabled = false;
		((UnityEngine.GUIText) menuHandler.evaluate.GetComponent(typeof(UnityEngine.GUIText))).enabled = false;

		// Cleared before refilling so repeated resets do not hit duplicate keys in Hashtable.Add.
		nameTable.Clear();
		rodNameTable.Clear();
		atomCount = 0;

		for(i=0; i<gameData.Length; i++)
		{
			for(j=0; j<gameData[i].atoms.Length; j++)
			{
                nameTable.Add(gameData[i].atoms[j].atomObj.name, gameData[i].atoms[j]);

                if(gameData[i].atoms[j].rodObj)
                    rodNameTable.Add(gameData[i].atoms[j].rodObj.name, gameData[i].atoms[j]);

                gameData[i].atoms[j].revealed = false;
				// Starts true; only a click with a non-matching color clears it.
				gameData[i].atoms[j].correct = true;

				gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.color = gameData[i].color;
			
				// revealed was just set to false, so this hides every label.
				gameData[i].atoms[j].textObj.GetComponent<UnityEngine.Renderer>().enabled = gameData[i].atoms[j].revealed;
				// Recounted from gameData so atomCount matches the current atom lists.
				atomCount++;
			}
		}

		revealedCount = 0;
		
		selectedTypeID = 0;
		
		if(windowErtekeles)
			windowErtekeles.Hide();
		
	}

	/// <summary>
	/// Sets fadeInAll so Update raises every atom's fill to 1 in its type color, showing the full
	/// molecule, and hides the menu and its icons.
	/// </summary>
	public override void StopGame()
	{
		fadeInAll = true;
		isPlaying = false;
		
		ResetGame();
		
		menuHandler.visible = false;
		for(int i=0; i<menuHandler.items.Length; i++)
			((IconHandler) menuHandler.items[i].GetComponent(typeof(IconHandler))).visible = false;
		
	}

	/// <summary>
	/// Sets fadeOutAll so Update drains every atom's fill to 0, shows the menu, and sets ready so
	/// OnGUI begins styling; clicks stay ignored until the fade finishes.
	/// </summary>
	public override void StartGame()
	{
		fadeOutAll = true;
		isPlaying = true;
		
		ResetGame();
		
		menuHandler.visible = true;
		for(int i=0; i<menuHandler.items.Length; i++)
			((IconHandler) menuHandler.items[i].GetComponent(typeof(IconHandler))).visible = true;
		
		ready = true;
	}

	/// <summary>
	/// Places and fills the evaluate icon: while playing it reflects whether animatedAtom was
	/// revealed by the latest click, otherwise it shows the end text in white; while playing,
	/// animatedAtom must already be set.
	/// </summary>
	public override void ShowAnswer()
	{
		if(menuHandler.evaluate)
		{
			UnityEngine.GUITexture guiTexture = (UnityEngine.GUITexture) menuHandler.evaluate.GetComponent(typeof(UnityEngine.GUITexture));
			UnityEngine.GUIText guiText = (UnityEngine.GUIText) menuHandler.evaluate.GetComponent(typeof(UnityEngine.GUIText));
			
			// Puts the icon at depth 0.1, the same z RefreshMenu gives the menu items.
			float z = (float)0.01 * 10;
			var tempPosition088 = menuHandler.evaluate.transform.localPosition;
			tempPosition088.z = z;
			menuHandler.evaluate.transform.localPosition = tempPosition088;

			guiTexture.enabled = true;
			// Only the texture is enabled here; the text and its color are still set below but the
			// text component stays disabled.
			guiText.enabled = false;
			
			// Centers the text on the evaluate inset, shifted left and up by half the scaled
			// shadow size.
			guiText.pixelOffset = new UnityEngine.Vector2(menuHandler.evaluate.pixelInset.x + menuHandler.evaluate.pixelInset.width/2 - shadowSize*kGlobals.skinSize*0.5f, menuHandler.evaluate.pixelInset.y + guiTexture.pixelInset.height/2 + shadowSize*kGlobals.skinSize*0.5f);
			
			if(isPlaying)
			{
				if(animatedAtom.revealed)
				{
					guiTexture.texture = textureEvaluateCorrect;
					guiText.text = sHelyes;
					
					// Copies red, green and blue from rightColor one channel at a time, keeping
					// the material's current alpha.
					var tempColor089 = guiText.material.color;
					tempColor089.r = menuHandler.rightColor.r;
					guiText.material.color = tempColor089;
					
					var tempColor090 = guiText.material.color;
					tempColor090.g = menuHandler.rightColor.g;
					guiText.material.color = tempColor090;
					
					var tempColor091 = guiText.material.color;
					tempColor091.b = menuHandler.rightColor.b;
					guiText.material.color = tempColor091;
				}
				else
				{
					guiTexture.texture = textureEvaluateWrong;
					guiText.text = sHibas;
					
					var tempColor092 = guiText.material.color;
					tempColor092.r = menuHandler.wrongColor.r;
					guiText.material.color = tempColor092;
					
					var tempColor093 = guiText.material.color;
					tempColor093.g = menuHandler.wrongColor.g;
					guiText.material.color = tempColor093;
					
					var tempColor094 = guiText.material.color;
					tempColor094.b = menuHandler.wrongColor.b;
					guiText.material.color = tempColor094;
					
				}
				
			}
			else
			{
				guiText.text = sVege;
				// White text that keeps the alpha of the menu font color.
				guiText.material.color = new UnityEngine.Color(1,1,1,menuHandler.fontColor.a);
			}
			
			// Blinks only if the evaluate object carries a GUITextBlink component.
			if((GUITextBlink) menuHandler.evaluate.gameObject.GetComponent(typeof(GUITextBlink)))
				((GUITextBlink) menuHandler.evaluate.gameObject.GetComponent(typeof(GUITextBlink))).Blink();
			
		}
		
	}

	/// <summary>
	/// Casts a ray through the mouse, picks the hit mesh nearest the game camera, and then handles
	/// a click on it (painting and judging an atom) and hover (moving and tinting the cursor and
	/// easing atom fills).
	/// </summary>
	public override void UpdateClickHandler()
	{
		int i;
		
		AtomContainerClass atomContainer = null;
		
		commonClickHandler.Update();
		commonClickHandler.leftButton.buttonDown = UnityEngine.Input.GetButton("Fire1");

		// The ray is cast from this camera, while the distances below are measured to gameCamera.
		UnityEngine.Camera cameraTemp = k.cameraManager.GetCurrentCamera().GetComponent<UnityEngine.Camera>();

		if(cameraTemp)
		{
			UnityEngine.Ray ray = cameraTemp.ScreenPointToRay(UnityEngine.Input.mousePosition);
			UnityEngine.RaycastHit rayCastHit = new UnityEngine.RaycastHit();

			// RaycastAll does not sort its hits by distance, so the loop below chooses one itself.
			UnityEngine.RaycastHit[] raycastHitArray = UnityEngine.Physics.RaycastAll(ray, UnityEngine.Mathf.Infinity);
			
			bool mouseOnScreen = false;
			int selectedMeshClosestToCameraID = -1;
			int selectedMeshOutterID = -1;
			
			if(raycastHitArray.Length > 0)
			{
				float minDist = UnityEngine.Mathf.Infinity;
				
				for(i=0; i<raycastHitArray.Length; i++)
				{
					rayCastHit = raycastHitArray[i];
					
					// Hits on cursor children are kept aside so the cursor never counts as the
					// nearest mesh; if several are hit, the last one is kept.
					if(rayCastHit.collider.gameObject.transform.parent == cursorObj.transform)
					{
						selectedMeshOutterID = i;
					}
					else
					{
						// Compares the distance from the camera to each renderer's bounds center
						// rather than to the hit point, so every hit collider outside the cursor
						// needs a Renderer.
						float distance = UnityEngine.Vector3.Distance(rayCastHit.collider.gameObject.GetComponent<UnityEngine.Renderer>().bounds.center, gameCamera.transform.position);
						
						if(minDist > distance)
						{
							minDist = distance;	
							selectedMeshClosestToCameraID = i;
						}
					}
				}
				
				// Every hit lands in one of the two branches above, so with any hits one of the
				// two ids is set; a cursor hit is used only when nothing else was hit.
				if(selectedMeshClosestToCameraID == -1)
				{
					if(selectedMeshOutterID > -1)
						rayCastHit = raycastHitArray[selectedMeshOutterID];
				}
				else
				{
					rayCastHit = raycastHitArray[selectedMeshClosestToCameraID];
				}
				
				// True whenever the ray hit anything at all, including only the cursor.
				mouseOnScreen = true;
			}

			if(mouseOnScreen && commonClickHandler.leftButton.click  && !fadeOutAll && !fadeInAll)
			{
				clickedObject = rayCastHit.collider.gameObject;
				
				// A Hashtable returns null for a missing key, so the name falls through to
				// rodNameTable; a hit on the cursor or any unregistered object resolves to null
				// and the click is ignored.
				atomContainer = ((AtomContainerClass) nameTable[rayCastHit.collider.gameObject.name]);
				
				if(atomContainer == null)
					atomContainer = ((AtomContainerClass) rodNameTable[rayCastHit.collider.gameObject.name]);

				if(atomContainer != null)
				{
					// Revealed atoms ignore clicks, while an atom that got a wrong click can be
					// clicked again.
					if(!atomContainer.revealed)
					{
						tempRodRenderers = atomContainer.GetRodRenderers();
						
						if(tempRodRenderers != null)
						{
							for(i=0; i<tempRodRenderers.Length; i++)
								tempRodRenderers[i].material.color = gameData[selectedTypeID].color;
						}
						
						atomContainer.atomObj.GetComponent<UnityEngine.Renderer>().material.color = gameData[selectedTypeID].color;
							
						// Correctness compares colors, not type ids, so two types sharing the same
						// color count as a match; a right guess is counted once because revealed
						// atoms are skipped above.
						if(gameData[atomContainer.typeID].color == gameData[selectedTypeID].color)
						{
							revealedCount++;
							atomContainer.revealed = true;
						}
						else
						{
							atomContainer.correct = false;
						}
						// Cuts short the previous blink: a revealed atom is snapped to full fill
						// and its label shown if labels are enabled, while a wrong one keeps
						// whatever fill it had.
						if(animatedAtom != null)
						{
							if(animatedAtom.atomObj )
							if(animatedAtom.textObj)
							{
								if(animatedAtom.revealed)
								{
									animatedAtom.atomObj.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Fill", (float)1);
									
									tempRodRenderers = animatedAtom.GetRodRenderers();
									
									if(tempRodRenderers != null)
									{
										for(i=0; i<tempRodRenderers.Length; i++)
											tempRodRenderers[i].material.SetFloat("_Fill", (float)1);
									}
									
									if(showTextInGame)
										animatedAtom.textObj.GetComponent<UnityEngine.Renderer>().enabled = true;
								}
							}
						}
						
						// Starts a new blink; the half fill set here shows at once, then Update
						// drives the fill from the blink curve measured from blinkStart.
						animatedAtom = atomContainer;
						blinkStart = UnityEngine.Time.time;
						
						animatedAtom.atomObj.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Fill", 0.5f);
						
						tempRodRenderers = animatedAtom.GetRodRenderers();
						
						if(tempRodRenderers != null)
						{
							for(i=0; i<tempRodRenderers.Length; i++)
								tempRodRenderers[i].material.SetFloat("_Fill", 0.5f);
						}
						
						// Called after animatedAtom is replaced so the right-or-wrong icon
						// reflects this click.
						ShowAnswer();
						
					}
				}
				
			}

			// True only when the hovered object is an atom rather than a rod, which changes how
			// the cursor is oriented below.
			bool freshAtomContainer = false;
			
			if(onMouseBlink && isPlaying)
			{
				if(mouseOnScreen)
				{
					atomContainer = ((AtomContainerClass) nameTable[rayCastHit.collider.gameObject.name]);
					
					if(atomContainer == null)
					{
						atomContainer = ((AtomContainerClass) rodNameTable[rayCastHit.collider.gameObject.name]);
						freshAtomContainer = false;
					}
					else
						freshAtomContainer = true;
					
					// Cursor children placed more than 0.5 along local z take the selected type's
					// color and emission; when a real mesh is under the mouse, each child's alpha
					// eases toward 1 starting from the first cursor renderer's alpha, about a
					// sixth of the gap per frame at 60 fps.
					if(cursorObj)
					{
						UnityEngine.Component[] cursorComponents = cursorObj.GetComponentsInChildren(typeof(UnityEngine.Renderer));
						for(i=0; i<cursorComponents.Length; i++)
						{
							if(((UnityEngine.Renderer) cursorComponents[i]).transform.localPosition.z > 0.5f)
							{
								var tempColor095 = ((UnityEngine.Renderer) cursorComponents[i]).material.color;
								tempColor095.r = gameData[selectedTypeID].color.r;
								((UnityEngine.Renderer) cursorComponents[i]).material.color = tempColor095;
								
								var tempColor096 = ((UnityEngine.Renderer) cursorComponents[i]).material.color;
								tempColor096.g = gameData[selectedTypeID].color.g;
								((UnityEngine.Renderer) cursorComponents[i]).material.color = tempColor096;
								
								var tempColor097 = ((UnityEngine.Renderer) cursorComponents[i]).material.color;
								tempColor097.b = gameData[selectedTypeID].color.b;
								((UnityEngine.Renderer) cursorComponents[i]).material.color = tempColor097;
								
								((UnityEngine.Renderer) cursorComponents[i]).material.SetColor("_Emission", gameData[selectedTypeID].color);
							}
							
							if(selectedMeshClosestToCameraID > -1)
							{
								var tempColor098 = ((UnityEngine.Renderer) cursorComponents[i]).material.color;
								tempColor098.a = UnityEngine.Mathf.Lerp(((UnityEngine.Renderer) cursorObj.GetComponentInChildren(typeof(UnityEngine.Renderer))).material.color.a, 1, UnityEngine.Time.deltaTime * 10);
								((UnityEngine.Renderer) cursorComponents[i]).material.color = tempColor098;
							}
						}
						// Rotating (0, 0, cursorDistance) by a look rotation from the hit point
						// toward the camera gives a point that far toward the camera; with the
						// camera straight above the hit and 0.025, the cursor sits 0.025 above the
						// surface.
						var finalPosition = UnityEngine.Quaternion.LookRotation(gameCamera.transform.position - rayCastHit.point) * new UnityEngine.Vector3(0, 0, cursorDistance) + rayCastHit.point;
						
						// Eases toward the target only when the cursor is visible (alpha at least
						// 0.5) and inside the viewport; otherwise it jumps, so it does not glide
						// in from a stale position.
						if(!((cursorObj.GetComponentsInChildren(typeof(UnityEngine.Renderer))[0] as UnityEngine.Renderer).material.color.a < 0.5F) && CursorObjOnScreen())
							cursorObj.transform.position = UnityEngine.Vector3.Lerp(cursorObj.transform.position, finalPosition, UnityEngine.Time.deltaTime * 20);
						else
							cursorObj.transform.position = finalPosition;
						
						// For an atom the cursor faces out from the atom's center, following the
						// surface around it; for a rod or other mesh it faces out along the line
						// from the hit point to the camera.
						cursorObj.transform.rotation = UnityEngine.Quaternion.LookRotation(finalPosition - (!freshAtomContainer ? rayCastHit.point : rayCastHit.collider.transform.position));
					}
					
					// Hover highlighting needs a real mesh under the mouse that resolves to an
					// atom, and no fade in progress.
					if(selectedMeshClosestToCameraID > -1)
					{
						if(atomContainer != null)
							if(!fadeOutAll && !fadeInAll)
							{
								if(mouseOnScreen)
								{
									// The atom that is blinking is skipped so hover does not fight
									// its blink curve.
									if(animatedAtom != atomContainer)
									{
										if(!atomContainer.revealed)
											if(!windowRect.Contains(UnityEngine.Input.mousePosition))
											{
												tempRodRenderers = atomContainer.GetRodRenderers();

												if(tempRodRenderers != null)
												{
													for(i=0; i<tempRodRenderers.Length; i++)
														tempRodRenderers[i].material.color = gameData[selectedTypeID].color;
												}
												
												atomContainer.atomObj.GetComponent<UnityEngine.Renderer>().material.color = gameData[selectedTypeID].color;
												
												tempRodRenderers = atomContainer.GetRodRenderers();

												if(tempRodRenderers != null)
												{
													for(i=0; i<tempRodRenderers.Length; i++)
														tempRodRenderers[i].material.SetFloat("_Fill", UnityEngine.Mathf.Lerp(tempRodRenderers[i].material.GetFloat("_Fill"), 0.4f, UnityEngine.Time.deltaTime * 10));


												}
												
												atomContainer.atomObj.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Fill", UnityEngine.Mathf.Lerp(atomContainer.atomObj.GetComponent<UnityEngine.Renderer>().material.GetFloat("_Fill"), 0.4f, UnityEngine.Time.deltaTime * 10));
												
											}
											
											// Runs whenever the hovered atom is not the blinking
											// one, even if it is revealed or under the menu: every
											// other unrevealed atom eases its fill toward 0 by
											// deltaTime per frame, a slower rate than the
											// highlight above.
											for(i=0; i<gameData.Length; i++)
											{
												for(int j=0; j<gameData[i].atoms.Length; j++)
												{
													if(!gameData[i].atoms[j].revealed)
														if(!gameData[i].atoms[j].Equals(atomContainer))
														{
															tempRodRenderers = gameData[i].atoms[j].GetRodRenderers();

															if(tempRodRenderers != null)
															{
																for(int m=0; m<tempRodRenderers.Length; m++)
																	((UnityEngine.Renderer) tempRodRenderers[m]).material.SetFloat("_Fill", UnityEngine.Mathf.Lerp(((UnityEngine.Renderer) tempRodRenderers[m]).material.GetFloat("_Fill"), 0, UnityEngine.Time.deltaTime));
															}
															
															gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Fill", UnityEngine.Mathf.Lerp(gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.GetFloat("_Fill"), 0, UnityEngine.Time.deltaTime));
														}
													
												}
											}
									}
								}
							}					
						
					}
					else
					{
						// With no real mesh under the mouse, every unrevealed atom eases back
						// toward empty.
						if(!fadeOutAll && !fadeInAll)
						{
							for(i=0; i<gameData.Length; i++)
							{
								for(int j=0; j<gameData[i].atoms.Length; j++)
								{
									if(!gameData[i].atoms[j].revealed)
									{
										tempRodRenderers = gameData[i].atoms[j].GetRodRenderers();
										
										if(tempRodRenderers != null)
										{
											for(int m=0; m<tempRodRenderers.Length; m++)
												((UnityEngine.Renderer) tempRodRenderers[m]).material.SetFloat("_Fill", UnityEngine.Mathf.Lerp(((UnityEngine.Renderer) tempRodRenderers[m]).material.GetFloat("_Fill"), 0, UnityEngine.Time.deltaTime));
										}


										gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Fill", UnityEngine.Mathf.Lerp(gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.GetFloat("_Fill"), 0, UnityEngine.Time.deltaTime));
									}
								}
							}	
						}
					}
				}
			}
			lastCameraPosition = this.gameCamera.transform.position;
			// Runs at the end of every frame in which the camera lookup succeeded.
			commonClickHandler.Reset();
		}
	}		

	/// <summary>
	/// Reports whether cursorObj projects inside the game camera's viewport; only x and y are
	/// tested against 0..1 inclusive, and false comes back when the cursor, the camera or its
	/// Camera component is missing.
	/// </summary>
	public override bool CursorObjOnScreen()
	{
		if(cursorObj)
		{
			if(gameCamera)
			{
				if(gameCamera.GetComponent<UnityEngine.Camera>())
				{
					var pos = gameCamera.GetComponent<UnityEngine.Camera>().WorldToViewportPoint(cursorObj.transform.position);
					if(pos.x >= 0 && pos.x <= 1 && pos.y >= 0 && pos.y <= 1)
						return true;
					else
						return false;
					
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// In play mode it stacks header, body and footer downward from a top offset, sizes the body to
	/// the item count, places each item's icon and label with eased sizes and positions, and
	/// records the menu bounds in windowRect; outside play mode it only sets visibility, labels and
	/// icon sizes.
	/// </summary>
	public override void RefreshMenu()
	{
		int i;
		
		UnityEngine.GUIText guiText = null;
		UnityEngine.GUITexture guiTexture = null;

		if(UnityEngine.Application.isPlaying)
		{
			// Body height is one icon slot and one label per item plus a margin; with 3 items,
			// iconSpace 40, labelHeight 15, verticalMargin 10 and skinSize 1 this gives 120 + 45 +
			// 10 = 175.
			float totalHeight = menuHandler.items.Length * menuHandler.iconSpace * kGlobals.skinSize + menuHandler.items.Length * menuHandler.labelHeight * kGlobals.skinSize + menuHandler.verticalMargin * kGlobals.skinSize;
			
			var tempPixelInset000 = menuHandler.body.pixelInset;
			tempPixelInset000.height = totalHeight;
			menuHandler.body.pixelInset = tempPixelInset000;
			
			float verticalOffsetTemp = 0;
			if(menuHandler.verticalAlignToCenter)
				menuHandler.verticalOffset = (int) ((UnityEngine.Screen.height - menuHandler.body.pixelInset.height - menuHandler.header.pixelInset.height - menuHandler.footer.pixelInset.height)/2);
			
			// Negated below, this becomes the header's top edge in bottom-up pixel coordinates;
			// with kScreen.rect.top at 0, -(282 - 800) = 518.
			verticalOffsetTemp = (menuHandler.verticalOffset - UnityEngine.Screen.height + kScreen.rect.top);
			
			// When a window texture exists it draws the whole frame, so the separate header and
			// footer are hidden and the body loses its texture.
			if(menuHandler.window)
			{
				menuHandler.window.enabled = menuHandler.visible;
				menuHandler.header.enabled = false;
				menuHandler.footer.enabled = false;
				
				menuHandler.body.enabled = menuHandler.visible;
				
				menuHandler.body.texture = null;
			}
			else
			{
				menuHandler.header.enabled = menuHandler.visible;
				menuHandler.footer.enabled = menuHandler.visible;
				menuHandler.body.enabled = menuHandler.visible;
			}
			
			if(menuHandler.icon)
				menuHandler.icon.enabled = menuHandler.visible;
			
			if(menuHandler.evaluate)
				menuHandler.evaluate.enabled = menuHandler.visible;
			
			float maxWidth = 0;
			
			for(i=0; i<menuHandler.items.Length; i++)
			{
				if(maxWidth < (float) menuHandler.items[i].textRect.width)
					maxWidth = (float) menuHandler.items[i].textRect.width;
				
				guiText = (UnityEngine.GUIText) menuHandler.items[i].GetComponent(typeof(UnityEngine.GUIText));
				guiTexture = (UnityEngine.GUITexture) menuHandler.items[i].GetComponent(typeof(UnityEngine.GUITexture));
				guiTexture.enabled = menuHandler.visible;
				
				float z = (float)0.01 * 10;
				var tempPosition100 = guiTexture.gameObject.transform.localPosition;
				tempPosition100.z = z;
				guiTexture.gameObject.transform.localPosition = tempPosition100;
				
				float iconScale = menuHandler.iconSize * kGlobals.skinSize;
				
				// The selected type's entry is bold and its icon is scaled by scaleMultiplier.
				if(selectedTypeID == ((IconHandler) menuHandler.items[i].GetComponent(typeof(IconHandler))).atomContainerTypeID)
				{
					guiText.fontStyle = UnityEngine.FontStyle.Bold;
					iconScale = iconScale * menuHandler.scaleMultiplier;
				}
				else
				{
					guiText.fontStyle = UnityEngine.FontStyle.Normal;
				}
				
				guiText.text = ((IconHandler) menuHandler.items[i].GetComponent(typeof(IconHandler))).label;
				// Label i sits under icon slot i: header y minus half the margin, minus (i+1) icon
				// slots and i label heights, all scaled by skinSize.
				guiText.pixelOffset = new UnityEngine.Vector2(menuHandler.header.pixelInset.x + menuHandler.header.pixelInset.width /2, menuHandler.header.pixelInset.y - menuHandler.verticalMargin * kGlobals.skinSize * (float)0.5 - (i+1) * menuHandler.iconSpace*kGlobals.skinSize - i*menuHandler.labelHeight*kGlobals.skinSize);
				
				guiText.material.color = menuHandler.fontColor;
				guiText.fontSize = menuHandler.fontSize;
				
				guiText.enabled = menuHandler.visible;
				
				// A changed offset, such as after a screen resize, snaps icons straight to place;
				// otherwise they ease, so a change of selection grows or shrinks the icon
				// smoothly.
				if(lastVerticalOffset != verticalOffsetTemp)
				{
					var tempPixelInset001 = guiTexture.pixelInset;
					// The last term centers an icon of size iconScale inside its slot after the
					// margin: with iconSpace 40, iconScale 30 and margin 10 it adds 0.
					tempPixelInset001.y = verticalOffsetTemp * -1 - menuHandler.header.pixelInset.height - (i+1)*menuHandler.iconSpace * kGlobals.skinSize - i*menuHandler.labelHeight*kGlobals.skinSize + (menuHandler.iconSpace * kGlobals.skinSize - iconScale - menuHandler.verticalMargin*kGlobals.skinSize) / 2;
					guiTexture.pixelInset = tempPixelInset001;
					
				}
				else
				{
					var tempPixelInset002 = guiTexture.pixelInset;
					tempPixelInset002.y = UnityEngine.Mathf.Lerp(guiTexture.pixelInset.y, verticalOffsetTemp * -1 - menuHandler.header.pixelInset.height - (i+1)*menuHandler.iconSpace * kGlobals.skinSize - i*menuHandler.labelHeight*kGlobals.skinSize + (menuHandler.iconSpace * kGlobals.skinSize - iconScale - menuHandler.verticalMargin*kGlobals.skinSize) / 2, UnityEngine.Time.deltaTime * 10);
					guiTexture.pixelInset = tempPixelInset002;
				}
				
				var tempPixelInset003 = guiTexture.pixelInset;
				tempPixelInset003.width = UnityEngine.Mathf.Lerp(guiTexture.pixelInset.width, iconScale, UnityEngine.Time.deltaTime * 10);
				guiTexture.pixelInset = tempPixelInset003;
				
				var tempPixelInset004 = guiTexture.pixelInset;
				tempPixelInset004.height = UnityEngine.Mathf.Lerp(guiTexture.pixelInset.height, iconScale, UnityEngine.Time.deltaTime * 10);
				guiTexture.pixelInset = tempPixelInset004;
				
			}
			
			// The menu is at least 125 scaled pixels wide, or as wide as the widest label plus the
			// horizontal margin.
			float width = UnityEngine.Mathf.Max(125 * kGlobals.skinSize, maxWidth + menuHandler.horizontalMargin * kGlobals.skinSize);
			
			var tempPixelInset005 = menuHandler.header.pixelInset;
			tempPixelInset005.width = width;
			menuHandler.header.pixelInset = tempPixelInset005;
			
			var tempPixelInset006 = menuHandler.footer.pixelInset;
			tempPixelInset006.width = width;
			menuHandler.footer.pixelInset = tempPixelInset006;
			
			var tempPixelInset007 = menuHandler.body.pixelInset;
			tempPixelInset007.width = width;
			menuHandler.body.pixelInset = tempPixelInset007;
			
			lastVerticalOffset = verticalOffsetTemp;
			
			var tempPixelInset014 = menuHandler.header.pixelInset;
			tempPixelInset014.x = menuHandler.horizontalOffset * kGlobals.skinSize;
			menuHandler.header.pixelInset = tempPixelInset014;
			
			var tempPixelInset015 = menuHandler.header.pixelInset;
			// The header's bottom edge is its top (the negated offset) minus its height; body and
			// footer follow directly below it.
			tempPixelInset015.y = verticalOffsetTemp * -1 - menuHandler.header.pixelInset.height;
			menuHandler.header.pixelInset = tempPixelInset015;
			
			var tempPixelInset016 = menuHandler.body.pixelInset;
			tempPixelInset016.x = menuHandler.horizontalOffset * kGlobals.skinSize;
			menuHandler.body.pixelInset = tempPixelInset016;
			
			var tempPixelInset017 = menuHandler.body.pixelInset;
			tempPixelInset017.y = verticalOffsetTemp * -1 - menuHandler.header.pixelInset.height - menuHandler.body.pixelInset.height;
			menuHandler.body.pixelInset = tempPixelInset017;
			
			var tempPixelInset018 = menuHandler.footer.pixelInset;
			tempPixelInset018.x = menuHandler.horizontalOffset * kGlobals.skinSize;
			menuHandler.footer.pixelInset = tempPixelInset018;
			
			var tempPixelInset019 = menuHandler.footer.pixelInset;
			tempPixelInset019.y = verticalOffsetTemp * -1 - menuHandler.header.pixelInset.height - menuHandler.body.pixelInset.height -menuHandler.footer.pixelInset.height;
			menuHandler.footer.pixelInset = tempPixelInset019;
			
			for(i=0; i<menuHandler.items.Length; i++)
			{
				guiTexture = (UnityEngine.GUITexture) menuHandler.items[i].GetComponent(typeof(UnityEngine.GUITexture));
				
				// Centers each icon horizontally on the header, shifted by iconSize/70 times
				// shadowSize, a term not scaled by skinSize.
				float newX = menuHandler.horizontalOffset * kGlobals.skinSize + menuHandler.header.pixelInset.width / 2 - guiTexture.pixelInset.width / 2 - menuHandler.iconSize/70 * shadowSize;
				
				var tempPixelInset020 = guiTexture.pixelInset;
				tempPixelInset020.x = newX;
				guiTexture.pixelInset = tempPixelInset020;
			}
			
			float windowRectHeight = menuHandler.header.pixelInset.height + menuHandler.body.pixelInset.height + menuHandler.footer.pixelInset.height;
			
			// Converts to mouse coordinates: with a 235-pixel menu and verticalOffset 282 on an
			// 800 screen, y = 800 - 235 - 282 = 283, so the rect spans 283 to 518, matching the
			// header top computed above.
			windowRect.Set(menuHandler.horizontalOffset * kGlobals.skinSize, UnityEngine.Screen.height - (float) windowRectHeight - (float) menuHandler.verticalOffset, menuHandler.header.pixelInset.width, windowRectHeight);
			windowRect.x = windowRect.x - (float) windowRectBorder;
			windowRect.y = windowRect.y - (float) windowRectBorder;
			windowRect.width = windowRect.width + (float) (windowRectBorder * 2);
			windowRect.height = windowRect.height + (float) (windowRectBorder * 2);
			
		}
		else
		{
			// Outside play mode the sections only follow visible and icons get their base size,
			// with no stacking.
			menuHandler.header.enabled = menuHandler.visible;
			menuHandler.footer.enabled = menuHandler.visible;
			menuHandler.body.enabled = menuHandler.visible;
			
			for(i=0; i<menuHandler.items.Length; i++)
			{
				guiText = (UnityEngine.GUIText) menuHandler.items[i].GetComponent(typeof(UnityEngine.GUIText));
				guiTexture = (UnityEngine.GUITexture) menuHandler.items[i].GetComponent(typeof(UnityEngine.GUITexture));
				guiTexture.enabled = menuHandler.visible;
				
				float z = (float)0.01 * 10;
				var tempPosition102 = menuHandler.items[i].gameObject.transform.localPosition;
				tempPosition102.z = z;
				menuHandler.items[i].gameObject.transform.localPosition = tempPosition102;
				
				guiText.text = ((IconHandler) menuHandler.items[i].GetComponent(typeof(IconHandler))).label;
				guiText.pixelOffset = new UnityEngine.Vector2(menuHandler.header.pixelInset.x + menuHandler.header.pixelInset.width /2, guiTexture.pixelInset.y);
				guiText.fontSize = menuHandler.fontSize;
				
				var tempPixelInset021 = guiTexture.pixelInset;
				tempPixelInset021.width = menuHandler.iconSize * kGlobals.skinSize;
				guiTexture.pixelInset = tempPixelInset021;
				
				var tempPixelInset022 = guiTexture.pixelInset;
				tempPixelInset022.height = menuHandler.iconSize * kGlobals.skinSize;
				guiTexture.pixelInset = tempPixelInset022;
				
			}
		}
	}

	/// <summary>
	/// Returns the alpha of the first cursor renderer that has a material, or 0 when none does;
	/// Update uses 0 to tell that the cursor is hidden.
	/// </summary>
	public override float GetCursorAlpha()
	{
		int i;
		
		for(i=0; i<cursorRenderers.Length; i++)
		{
			if(cursorRenderers[i])
			{
				if(cursorRenderers[i].material)
				{
					return cursorRenderers[i].material.color.a;
				}
			}
		}
		
		return 0;
	}

	public override void OnReady()
	{
	}

	/// <summary>
	/// Once the game has started, it captures the unscaled header and footer heights, creates the
	/// icon and window GUITextures on first need under the header's parent, and applies textures,
	/// sizes and font settings from named skin styles.
	/// </summary>
	public override void OnGUI()
	{
		if(UnityEngine.Application.isPlaying)
		{
			UnityEngine.GUI.skin = kService.skinManager.GetCurrentGUISkin();
			if(ready)
			{
				if(UnityEngine.Application.isPlaying)
				{
					// A stored height of 0 means not yet captured, so each height is read once
					// from the inset before the scaling below changes it.
					if(menuHandler.originalFooterHeight == 0 && menuHandler.footer)
						menuHandler.originalFooterHeight = menuHandler.footer.pixelInset.height;
					
					if(menuHandler.originalHeaderHeight == 0 && menuHandler.header)
						menuHandler.originalHeaderHeight = menuHandler.header.pixelInset.height;
				}
				
				UnityEngine.GUIStyle windowStyle = UnityEngine.GUI.skin.FindStyle("Window With Header And Footer");
				UnityEngine.GUIStyle iconStyle = UnityEngine.GUI.skin.FindStyle("Chem Game Icon");
				UnityEngine.GUIStyle evaluateIconCorrectStyle = UnityEngine.GUI.skin.FindStyle("Quiz Game Score Icon Correct");
				UnityEngine.GUIStyle evaluateIconWrongStyle = UnityEngine.GUI.skin.FindStyle("Quiz Game Score Icon Wrong");
				
				// Created once and parented next to the header so it shares the header's
				// coordinate space.
				if(!menuHandler.icon)
				{
					UnityEngine.GameObject tempObj = new UnityEngine.GameObject("ChemGameIcon");
					tempObj.transform.parent = menuHandler.header.transform.parent;
					tempObj.transform.position = menuHandler.header.transform.position;
					menuHandler.icon = ((UnityEngine.GameObject) tempObj).AddComponent(typeof(UnityEngine.GUITexture)) as UnityEngine.GUITexture;
					
				}
				if(iconStyle!=null && menuHandler.icon)
				{
					if(iconStyle.normal.background)
						menuHandler.icon.texture = iconStyle.normal.background;
					
					var tempPixelInset023 = menuHandler.icon.pixelInset;
					tempPixelInset023.width = iconStyle.fixedWidth;
					menuHandler.icon.pixelInset = tempPixelInset023;
					
					var tempPixelInset024 = menuHandler.icon.pixelInset;
					tempPixelInset024.height = iconStyle.fixedHeight;
					menuHandler.icon.pixelInset = tempPixelInset024;
					
					var tempPixelInset025 = menuHandler.icon.pixelInset;
					// Centers the icon on the header and drops it by iconOffset scaled by
					// skinSize.
					tempPixelInset025.x = menuHandler.header.pixelInset.x + menuHandler.header.pixelInset.width * (float)0.5 - menuHandler.icon.pixelInset.width * (float)0.5;
					menuHandler.icon.pixelInset = tempPixelInset025;

					var tempPixelInset026 = menuHandler.icon.pixelInset;
					tempPixelInset026.y = menuHandler.header.pixelInset.y + menuHandler.header.pixelInset.height * (float)0.5 - menuHandler.icon.pixelInset.height * (float)0.5 - menuHandler.iconOffset * kGlobals.skinSize;
					menuHandler.icon.pixelInset = tempPixelInset026;
					
				}
				
				if(evaluateIconCorrectStyle!=null && evaluateIconWrongStyle!=null && menuHandler.evaluate)
				{
					
					
					if(evaluateIconCorrectStyle.normal.background)
						textureEvaluateCorrect = evaluateIconCorrectStyle.normal.background;
					
					if(evaluateIconWrongStyle.normal.background)
						textureEvaluateWrong = evaluateIconWrongStyle.normal.background;
					
					
					var tempPixelInset027 = menuHandler.evaluate.pixelInset;
					tempPixelInset027.width = evaluateIconCorrectStyle.fixedWidth;
					menuHandler.evaluate.pixelInset = tempPixelInset027;
					
					var tempPixelInset028 = menuHandler.evaluate.pixelInset;
					tempPixelInset028.height = evaluateIconCorrectStyle.fixedHeight;
					menuHandler.evaluate.pixelInset = tempPixelInset028;
					
					var tempPixelInset029 = menuHandler.evaluate.pixelInset;
					// Centered across the header width from the footer's x, and vertically inside
					// the footer.
					tempPixelInset029.x = menuHandler.footer.pixelInset.x + menuHandler.header.pixelInset.width * (float)0.5 - menuHandler.evaluate.pixelInset.width * (float)0.5;
					menuHandler.evaluate.pixelInset = tempPixelInset029;
					
					var tempPixelInset030 = menuHandler.evaluate.pixelInset;
					tempPixelInset030.y = menuHandler.footer.pixelInset.y + (menuHandler.footer.pixelInset.height - menuHandler.evaluate.pixelInset.height) * (float)0.5;
					menuHandler.evaluate.pixelInset = tempPixelInset030;
					
				}
				
				if(windowStyle!=null && menuHandler.header)
				{
					if(!menuHandler.window)
					{
						UnityEngine.GameObject temp = new UnityEngine.GameObject("ChemGameWindow");
						temp.transform.parent = menuHandler.header.transform.parent;
						temp.transform.position = menuHandler.header.transform.position;
						menuHandler.window = temp.AddComponent(typeof(UnityEngine.GUITexture)) as UnityEngine.GUITexture;
					}
					
					if(windowStyle.normal.background)
						menuHandler.window.texture = windowStyle.normal.background;
					
					// Copies the style's border so the window texture stretches with its border
					// kept at size.
					UnityEngine.RectOffset tempBorder = new UnityEngine.RectOffset(windowStyle.border.left, windowStyle.border.right, windowStyle.border.top, windowStyle.border.bottom);
					menuHandler.window.border = tempBorder;
					
					var tempPixelInset031 = menuHandler.window.pixelInset;
					tempPixelInset031.x = menuHandler.footer.pixelInset.x;
					menuHandler.window.pixelInset = tempPixelInset031;
					
					var tempPixelInset032 = menuHandler.window.pixelInset;
					tempPixelInset032.y = menuHandler.footer.pixelInset.y;
					menuHandler.window.pixelInset = tempPixelInset032;
					
					var tempPixelInset033 = menuHandler.window.pixelInset;
					tempPixelInset033.width = menuHandler.header.pixelInset.width;
					menuHandler.window.pixelInset = tempPixelInset033;
					
					var tempPixelInset034 = menuHandler.window.pixelInset;
					// The window covers header, body and footer from the footer's bottom-left
					// corner.
					tempPixelInset034.height = menuHandler.header.pixelInset.height + menuHandler.body.pixelInset.height + menuHandler.footer.pixelInset.height;
					menuHandler.window.pixelInset = tempPixelInset034;
					
				}
				
				if(menuHandler.header)
				{
					var tempPixelInset035 = menuHandler.header.pixelInset;
					// Recomputed from the captured height each call, so scaling by skinSize never
					// compounds across frames.
					tempPixelInset035.height = menuHandler.originalHeaderHeight * kGlobals.skinSize;
					menuHandler.header.pixelInset = tempPixelInset035;
				}
				
				if(menuHandler.footer)
				{
					var tempPixelInset036 = menuHandler.footer.pixelInset;
					tempPixelInset036.height = menuHandler.originalFooterHeight * kGlobals.skinSize;
					menuHandler.footer.pixelInset = tempPixelInset036;
				}
				
				
				
				UnityEngine.GUIStyle cursorObjBrushStyle = UnityEngine.GUI.skin.FindStyle("Chem Game Brush");
				UnityEngine.GUIStyle cursorObjColorStyle = UnityEngine.GUI.skin.FindStyle("Chem Game Brush Color");
				
				UnityEngine.GUIStyle chemGameLabelStyle = UnityEngine.GUI.skin.FindStyle("Chem Game Label");
				
				
				if(cursorObjBrushStyle!=null)
				{
					if(cursorObjBrush)
					{
						if(cursorObjBrush.material)
						{
							if(cursorObjBrushStyle.normal.background)
								cursorObjBrush.material.mainTexture = cursorObjBrushStyle.normal.background;
						}
					}
				}
				
				if(cursorObjColorStyle!=null)
				{
					if(cursorObjColor)
					{
						if(cursorObjColor.material)
						{
							if(cursorObjColorStyle.normal.background)
								cursorObjColor.material.mainTexture = cursorObjColorStyle.normal.background;
						}
					}
				}
				
				if(chemGameLabelStyle!=null)
				{
					// A style text color of Color.clear is treated as unset, and then neither
					// color nor size is taken.
					if(chemGameLabelStyle.normal.textColor != UnityEngine.Color.clear)
					{
						menuHandler.fontColor = chemGameLabelStyle.normal.textColor;
						menuHandler.fontSize = chemGameLabelStyle.fontSize;
					}
				}
				
			}
		}
	}

	public override void OnEvaluateRestartClicked()
	{
		ResetGame();
		StartGame();
	}

	/// <summary>
	/// Per-frame driver; the fades run first, then in play mode strings, control flags, the end
	/// check, camera freezing, the blink, menu layout, cameras and input, in that order.
	/// </summary>
	public override void Update()
	{
		int i;
		int j;
		int m;
		
		AtomContainerClass atomContainer;
		UnityEngine.Transform[] temp;
		
		float currentValueFloat;

		if(fadeOutAll)
		{
			fadeInAll = false;
			finish = true;
			
			for(i=0; i<gameData.Length; i++)
			{
				for(j=0; j<gameData[i].atoms.Length; j++)
				{
					// Eases each atom's fill toward 0 by deltaTime / 0.4 of the gap, about 4% per
					// frame at 60 fps; its rods copy the atom's value instead of easing on their
					// own.
					currentValueFloat = UnityEngine.Mathf.Lerp(gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.GetFloat("_Fill"), 0, (float) UnityEngine.Time.deltaTime / 0.4f);
					
					gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Fill", currentValueFloat);
					
					tempRodRenderers = gameData[i].atoms[j].GetRodRenderers();

					if(tempRodRenderers != null)
					{
						for(m=0 ; m<tempRodRenderers.Length; m++)
						{
							((UnityEngine.Renderer) tempRodRenderers[m]).material.SetFloat("_Fill", currentValueFloat);
						}
					}

					// The easing never quite reaches 0, so an atom counts as done once its fill
					// rounds to 0 at one decimal, below about 0.05.
					if(System.Math.Round(currentValueFloat, 1) > 0)
						finish = false;
				}
			}
			
			// finish stays true only if every atom was done, which ends the fade.
			if(finish)
				fadeOutAll = false;
			
		}
		
		if(fadeInAll)
		{
			fadeOutAll = false;
			finish = true;

			for(i=0; i<gameData.Length; i++)
			{
				for(j=0; j<gameData[i].atoms.Length; j++)
				{
					// Fading in first restores every atom and rod to its type color, undoing any
					// paint from play.
					gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.color = gameData[i].color;

					tempRodRenderers = gameData[i].atoms[j].GetRodRenderers();

					if(tempRodRenderers != null)
					{
						for(m=0 ; m<tempRodRenderers.Length; m++)
						{
							((UnityEngine.Renderer) tempRodRenderers[m]).material.color = gameData[i].color;
						}
					}
				}
			}


			for(i=0; i<gameData.Length; i++)
			{
				for(j=0; j<gameData[i].atoms.Length; j++)
				{
					currentValueFloat = UnityEngine.Mathf.Lerp(gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.GetFloat("_Fill"), 1, (float) UnityEngine.Time.deltaTime / 0.4f);
					gameData[i].atoms[j].atomObj.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Fill", currentValueFloat);

					tempRodRenderers = gameData[i].atoms[j].GetRodRenderers();

					if(tempRodRenderers != null)
					{
						for(m=0 ; m<tempRodRenderers.Length; m++)
						{
							((UnityEngine.Renderer) tempRodRenderers[m]).material.SetFloat("_Fill", currentValueFloat);
						}
					}
					
					// Done once every atom's fill rounds to 1, about 0.95 or more.
					if(System.Math.Round(currentValueFloat, 1) < 1)
						finish = false;
				}
			}
			
			if(finish)
				fadeInAll = false;
			
		}
		
		if(UnityEngine.Application.isPlaying)
		{
			if(kData.language.dataXML!=null)
			{
				// Read again every frame from children[XMLChildNum], so a language change shows up
				// without a restart.
				string strHibas = kData.language.dataXML.children[XMLChildNum].attributes["hibas"];
				string strHelyes = kData.language.dataXML.children[XMLChildNum].attributes["helyes"];
				string strVege = kData.language.dataXML.children[XMLChildNum].attributes["vege"];
				
				if(k.data.IsRightToLeft())
				{
					// The second argument pairs this component's type name with the text, giving
					// each string its own key.
					sHibas = kConverter.TextToRTL(strHibas, (this.GetType().Name + strHibas));
					sHelyes = kConverter.TextToRTL(strHelyes, (this.GetType().Name + strHelyes));
					sVege = kConverter.TextToRTL(strVege, (this.GetType().Name + strVege));
				}
				else
				{
					sHibas = strHibas;
					sHelyes = strHelyes;
					sVege = strVege;
				}
			}
			
			// Control flags are one-shot and are cleared once handled; if play and stop arrive in
			// the same frame, stop runs last and wins.
			if(controls.reset)
			{
				ResetGame();
				controls.reset = false;
			}
			
			if(controls.play)
			{
				StartGame();
				controls.play = false;
			}
			
			if(controls.stop)
			{
				StopGame();
				controls.stop = false;
			}
			
			// end is cleared only when acted on, so a request made while not playing stays pending
			// until a game is running.
			if(controls.end && isPlaying)
			{
				DoEndGame();
				controls.end = false;
			}
			
			
			// Ends the game once every atom is revealed; DoEndGame clears isPlaying, so this fires
			// once, and a game with no atoms ends on its first frame because 0 equals 0.
			if(revealedCount == atomCount && isPlaying)
				DoEndGame();
			
			// Freezes the camera while the mouse is over the menu, so menu clicks do not also move
			// the view.
			if(gameCamera)
				if(windowRect.Contains(UnityEngine.Input.mousePosition))
					gameCamera.freezed = true;
				else
					gameCamera.freezed = false;
			
			if(animatedAtom != null)
			{
				if(animatedAtom.atomObj )
				{
					if(animatedAtom.textObj)
					{
						float fadeNubmer = (float) 0.001;
						float compiledBlinkSpeed;
						
						UnityEngine.AnimationCurve compiledCurve = null;
						
						if(animatedAtom.revealed)
						{
							compiledBlinkSpeed = blinkSpeedRight;
							compiledCurve = blinkCurveRight;
						}
						else
						{
							compiledBlinkSpeed = blinkSpeedWrong;
							compiledCurve = blinkCurveWrong;
						}
						
						// Curve time is seconds since the click times the speed: with
						// blinkSpeedWrong 3 a wrong blink runs through the curve's 0..1 range in a
						// third of a second, and with blinkSpeedRight 1 a right one takes a full
						// second.
						currentValueFloat = (float) compiledCurve.Evaluate((UnityEngine.Time.time - blinkStart) * compiledBlinkSpeed);

						animatedAtom.atomObj.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Fill",currentValueFloat);
						tempRodRenderers = animatedAtom.GetRodRenderers();
						
						if(tempRodRenderers != null)
						{
							for(i=0; i<tempRodRenderers.Length; i++)
								tempRodRenderers[i].material.SetFloat("_Fill", currentValueFloat);
						}

						// Ends the blink once curve time passes 0.999; a revealed atom is set to
						// full fill and its label shown if enabled, a wrong one keeps the curve's
						// last value.
						if(((UnityEngine.Time.time - blinkStart) * compiledBlinkSpeed) > 1 - fadeNubmer)
						{
							if(animatedAtom.revealed)
							{
								if(showTextInGame)
									animatedAtom.textObj.GetComponent<UnityEngine.Renderer>().enabled = true;
								
								animatedAtom.atomObj.GetComponent<UnityEngine.Renderer>().material.SetFloat("_Fill",1);
								tempRodRenderers = animatedAtom.GetRodRenderers();
								
								if(tempRodRenderers != null)
								{
									for(i=0; i<tempRodRenderers.Length; i++)
											tempRodRenderers[i].material.SetFloat("_Fill",1);
								}
								
								animatedAtom = null;
							}
							else
								animatedAtom = null;
						}
					}
				}
				
			}
			
			
			RefreshMenu();
			
			UpdateCameras();
			
			if(isPlaying)
			{
				UpdateClickHandler();
				
				// The cursor shows when mouse and touch input become free (apart from GUI
				// elements) and hides when they do not; alpha changes only on the frame the state
				// flips.
				bool inputFree = k.input.IsMouseFree(new FreeExclude[]{FreeExclude.GUIElement}) && k.input.IsTouchFree(new FreeExclude[]{FreeExclude.GUIElement});
				
				if(receiveClick != inputFree)
				{
					if(inputFree && GetCursorAlpha() == 0)
					{
						SetCursorAlpha((float)1);
					}
					else
					{
						if(!inputFree)
							SetCursorAlpha(0);
					}
					
					receiveClick = inputFree;
				}
				
			}

			// cursorObj's active state follows isPlaying, so cursorObj must be assigned in play
			// mode.
			if(isPlaying && !cursorObj.activeSelf)
				cursorObj.SetActive(true);
			
			if(!isPlaying && cursorObj.activeSelf)
				cursorObj.SetActive(false);

		}
		else
		{
			// Rebuilds the atom list of every type whose update flag is set, from the current
			// scene objects.
			for(i=0; i<gameData.Length; i++)
			{
				if(gameData[i].update)
				{
					RefreshMenu();
					
					temp = (UnityEngine.Transform[]) atomsParent.GetComponentsInChildren(typeof(UnityEngine.Transform));
					gameData[i].atoms = new AtomContainerClass[0];
					
					for(j=0; j<temp.Length; j++)
					{
						// Takes direct children of atomsParent whose name contains the type's name
						// anywhere, so a type named C would also collect atoms named Cl.
						if(temp[j].parent == atomsParent.transform && ((UnityEngine.GameObject) temp[j].gameObject).name.IndexOf(gameData[i].name, 0) != -1)
						{
							atomContainer = new AtomContainerClass();
							
							atomContainer.typeID = i;
							atomContainer.atomObj = ((UnityEngine.GameObject) temp[j].gameObject);
							
							UnityEngine.Transform[] temp2 = (UnityEngine.Transform[]) temp[j].gameObject.GetComponentsInChildren(typeof(UnityEngine.Transform));
							
							for(m=0; m<temp2.Length; m++)
							{
								// rodObj is set only while it is still null, so the first direct
								// child of the atom becomes its rod.
								if(temp2[m].parent == temp[j] && !atomContainer.rodObj)
								{
									atomContainer.rodObj = ((UnityEngine.GameObject) temp2[m].gameObject);
								}
							}
							
							UnityEngine.Transform[] temp3 = (UnityEngine.Transform[]) textsParent.GetComponentsInChildren(typeof(UnityEngine.Transform));
							for(m=0; m<temp3.Length; m++)
							{
								if(temp3[m].parent == textsParent.transform)
								{
									// The label is a direct child of textsParent closer to the
									// atom than the atom's bounds height; when several qualify,
									// the last one found is kept.
									if(UnityEngine.Vector3.Distance(temp3[m].position, atomContainer.atomObj.transform.position) < atomContainer.atomObj.GetComponent<UnityEngine.Renderer>().bounds.size.y)
									{
										atomContainer.textObj = ((UnityEngine.GameObject) temp3[m].gameObject);
									}
								}
							}
							
							gameData[i].atoms = ((AtomContainerClass[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AtomContainerClass), gameData[i].atoms, new AtomContainerClass[]{atomContainer}));
							
							// The type color comes from the shared material of each matched atom
							// in turn, so the last one found decides it.
							gameData[i].color = atomContainer.atomObj.GetComponent<UnityEngine.Renderer>().sharedMaterial.color;
						}
					}

					// Links the type's menu icon to its color, its index and this component.
					gameData[i].iconHandler.color = gameData[i].color;
					gameData[i].iconHandler.atomContainerTypeID = i;
					gameData[i].iconHandler.logic = this;
					
					// Cleared so the rebuild runs once per request rather than every frame.
					gameData[i].update = false;
				}

			}
			
		}
		
		
	}

	/// <summary>
	/// Looks up gameCamera from k.cameraManager when it is unset, finds the cursor camera under it
	/// once, and keeps the cursor camera's field of view equal to the game camera's so the cursor
	/// lines up with the scene.
	/// </summary>
	public override void UpdateCameras()
	{
		if(gameCamera)
		{
			if(!cursorCamera)
			{
				UnityEngine.Component[] cameras = gameCamera.gameObject.GetComponentsInChildren(typeof(UnityEngine.Camera));
				// Takes the first child camera other than the game camera's own; if none exists,
				// the lookup is tried again next frame.
				foreach (UnityEngine.Camera camera in cameras)
					if(camera != gameCamera.GetComponent<UnityEngine.Camera>())
					{
						cursorCamera = camera;
						break;
					}
			}
		}
		else
			gameCamera = k.cameraManager.GetCurrentCamera();

		if(gameCamera)
			if(cursorCamera)
				cursorCamera.fieldOfView = gameCamera.GetComponent<UnityEngine.Camera>().fieldOfView;
		
	}

	public override void Main()
	{
	}

}
