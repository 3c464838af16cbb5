/*
 * Maps the current game data's ordered letter names to cube and sound child objects under the
 * parents picked by the data manager's index, and keeps only that cube group active. Each frame
 * while active, it raycasts from the current camera's view under the mouse. A left click on a
 * mapped cube tints it toward highlightColor, plays its sound, waits a second, then tints it back.
 * SettingUp must fill letterStruct before clicks can match anything; it runs from Awake when
 * editor.update is set and again on a language change. isClickable shares state across coroutines
 * so a new click is ignored while a highlight sequence is running.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
[ExecuteInEditMode]
public class LogicKezdoBetukAlphabet : Logic {

	public GameDataManagerAlphabet gameDataManager;
	public GameDataAlphabet gameData;

	public Camera kezdoBetukGameCamera;

	public KezdoBetukEditorClass editor = new KezdoBetukEditorClass();
	
	public KezdoBetukLetterStruct[] letterStruct;

	public GameObject[] cubeObjectsParent;
	public GameObject[] soundObjectsParent;

	public float selectionSpeed = 5f;

	public Color highlightColor = new Color(0.19607843f, 0.7058824f, 0.19607843f);
	public Color selectionColor = new Color(0.7058824f, 0.19607843f, 0.19607843f);
	public float colorLerpProgress;

	protected CommonClickHandler commonClickHandler;

	private RaycastHit[] hits = new RaycastHit[0];
	private kCameraControl activeCamera;
	private Color originalColor;
	private bool isClickable = true;

	public override void AwakeEditor() {
		if(editor.update) {
			SettingUp();
		}
	}

	public override void SettingUp() {
		gameData = gameDataManager.GetCurrentGameData();
		
		// All setup is skipped unless a sound parent exists at the current index, and that index
		// must be within both parent arrays.
		if(soundObjectsParent[gameDataManager.gameDataIndex]) {
			int i;
			int j;

			//minden kockacsoport kikapcsolasa a sajat szulo kocsakot ki hagya
			for(i = 0; i < cubeObjectsParent.Length; i++) {
				if(cubeObjectsParent[i] != null) {
					if(i != gameDataManager.gameDataIndex) {
						cubeObjectsParent[i].SetActive(false);
					} else {
						cubeObjectsParent[i].SetActive(true);
					}
				}
			}

			// GetComponentsInChildren also returns the parent's own Transform as the first
			// element, which is why the cube loop starts at 1 and the sound loop reads j + 1.
			Component[] _objectToRenderArr = cubeObjectsParent[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));
			Component[] _soundObjArr = soundObjectsParent[gameDataManager.gameDataIndex].GetComponentsInChildren(typeof(Transform));

			// There is one entry per order item, in order, matched by name; the parent check below
			// keeps only direct children, so deeper objects with the same name are ignored.
			letterStruct = new KezdoBetukLetterStruct[gameData.order.Length];
			for(i = 0; i < letterStruct.Length; i++) {
				Transform _tmpTRans;
				for(j = 1; j < _objectToRenderArr.Length; j++) {
					_tmpTRans = _objectToRenderArr[j].transform;

					if(_tmpTRans.parent == cubeObjectsParent[gameDataManager.gameDataIndex].transform && gameData.order[i].name == _tmpTRans.name) {
						letterStruct[i] = new KezdoBetukLetterStruct();

						letterStruct[i].cube = _tmpTRans.gameObject;
						letterStruct[i].name = _tmpTRans.name;

						break;
					}
				}
				for(j = 0; j < _soundObjArr.Length - 1; j++) {
					_tmpTRans = _soundObjArr[j + 1].transform;

					if(_tmpTRans.parent == soundObjectsParent[gameDataManager.gameDataIndex].transform && letterStruct[i].name == _tmpTRans.name) {
						letterStruct[i].sound = _tmpTRans.gameObject;
						break;
					}
				}				
			}
		}
	}

	public override void DoEnterLogic(bool needReset) {
		StartCoroutine(DoSwitchCamera(kezdoBetukGameCamera.gameObject.name, 0f));

		// Index 0 skips switching cube groups here, and DoExitLogic likewise leaves the group
		// active for that index.
		if(gameDataManager.gameDataIndex != 0)
			ActivateKezdoBetukCubes();

		base.DoEnterLogic(true);
	}
	
	public virtual void ActivateKezdoBetukCubes() {
		//minden kockacsoport kikapcsolasa a sajat szulo kocsakot ki hagya
		int i;
		for(i = 0; i < cubeObjectsParent.Length; i++) {
			if(cubeObjectsParent[i] != null) {
				if(i != gameDataManager.gameDataIndex) {
					cubeObjectsParent[i].SetActive(false);
				} else {
					cubeObjectsParent[i].SetActive(true);
				}
			}
		}
	}

	public override void DoExitLogic(bool needReset) {
		if(gameDataManager.gameDataIndex != 0)
			cubeObjectsParent[gameDataManager.gameDataIndex].SetActive(false);

		base.DoExitLogic(needReset);
	}

	public override void DoContinueLogic() {
		base.DoContinueLogic();
	}
	
	public override void DoGetCurrentQuestion() {
		base.DoGetCurrentQuestion();
	}
	
	public override void DoStartCurrentQuestion() {
		base.DoStartCurrentQuestion();
	}

	public override void Awake() {
		base.Awake();

		commonClickHandler = new CommonClickHandler(10f, 0.025f);

		AwakeEditor();
	}

	public override void Start() {
		base.Start();
	}

	public virtual void PlayAudio(GameObject characterSound) {
		characterSound.GetComponent<AudioSource>().Play();
	}
		
	public override void Update() {
		base.Update();

		if(isActive) {		
			commonClickHandler.Update();

			kCameraControl activeCamera = k.cameraManager.GetCurrentCamera();

			Camera camera = activeCamera.GetComponent<Camera>();
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			// Rebuilt every frame, it holds at most one entry: the nearest hit on a layer the
			// camera renders.
			hits = new RaycastHit[0];

			if(Physics.Raycast(ray, out hit, Mathf.Infinity, camera.cullingMask)) {
				System.Array.Resize(ref hits, hits.Length + 1);
				hits[hits.Length - 1] = hit;

				// A coroutine starts on every frame the mouse is over any collider, and the click
				// check inside decides whether it does anything.
				StartCoroutine(UpdateClick());
			}

			// Resetting here is safe because the coroutine reads leftButton.click before its first
			// yield, so it has already seen this frame's click.
			commonClickHandler.Reset();
		}
	}

	public virtual IEnumerator UpdateClick() {
		for(int i = 0; i < hits.Length; i++) {
			RaycastHit hit = hits[i];

			// The value stays -1 when the hit collider is not one of the letter cubes.
			int sameSoundCubeIndex = -1;

			// A progress value of 1 or more left from an earlier run is reset here.
			if(!(colorLerpProgress < 1)) {
				colorLerpProgress = 0f;
			}

			for(int j = 0; j < letterStruct.Length; j++) {
				if(hit.collider.gameObject == letterStruct[j].cube) {
					sameSoundCubeIndex = j;
					break;
				}
			}

			if(commonClickHandler.leftButton.click && isClickable){

				// Cleared before the one-second wait, so coroutines started in later frames ignore
				// clicks until the sequence finishes.
				isClickable = false;
				
				if(sameSoundCubeIndex != -1) {
					
					Renderer highlightedCube = letterStruct[sameSoundCubeIndex].cube.GetComponent<Renderer>();

					// originalColor is saved only when the cube is not already highlighted, so the
					// restore step returns it to its pre-click color.
					if(highlightedCube.material.color != highlightColor) {
						originalColor = highlightedCube.material.color;
					
						// Color.Lerp clamps t at 1. With selectionSpeed 5 and deltaTime 0.02,
						// progress goes 0.1, 0.2 … 1.0, and the last step sets exactly
						// highlightColor.
						while(colorLerpProgress < 1) {
							colorLerpProgress += Time.deltaTime * selectionSpeed;

							highlightedCube.material.color = Color.Lerp(highlightedCube.material.color, highlightColor, colorLerpProgress);
						}
					
						PlayAudio(letterStruct[sameSoundCubeIndex].sound);

						yield return new WaitForSeconds(1);

						// The progress must be zeroed so the restore loop runs; it ends at 1 or
						// more, which the check at the top of the next run clears.
						colorLerpProgress = 0f;

						while(colorLerpProgress < 1) {
							colorLerpProgress += Time.deltaTime * selectionSpeed;

							highlightedCube.material.color = Color.Lerp(highlightedCube.material.color, originalColor, colorLerpProgress);
						}
					
						isClickable = true;
					}
				}else{
					// A click on something that is not a letter cube releases the lock at once.
					isClickable = true;
				}
			}

		}
	}

	public override void ResetLogic() {
		base.ResetLogic();
	}
	
	public override void ResetData() {
		base.ResetData();
	}
	
	public override void ResetWindows() {
		base.ResetWindows();
	}

	public override void OnLanguageChanged() {
		gameData = gameDataManager.GetCurrentGameData();

		// Mappings are rebuilt for the new language's data before the questions are reloaded.
		SettingUp();
		DoGetQuestions();
	}
}
