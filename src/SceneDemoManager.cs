/*
 * Runs an unattended demo. After waitInterval seconds without mouse movement it starts a chain of
 * template events, speeds up the orbit cameras and can switch to full screen. Mouse movement or a
 * click ends the demo. In the editor, one-shot flags in edit build the chain with Initialize, add
 * an animation event, and snapshot camera speeds, which ResetRotationSpeed later restores. state
 * goes from None to Wait to Demo, and EndDemo returns it to None.
 */
using UnityEngine;




using Boo.Lang.Runtime;



[System.Serializable]

[ExecuteInEditMode]

public class SceneDemoManager : MonoBehaviour{

	#region Variables

	public TemplateEventManager templateEventManager;

	public GameObject		demoEventParent;

	public TemplateEvent	startEvent;

	

	/// <summary>
	/// Idle seconds before the demo starts; zero or less turns the idle trigger off.
	/// </summary>
	public float          waitInterval = -1;

	/// <summary>
	/// Countdown text shown while waiting, such as 3.4 sec.
	/// </summary>
	public string 		  demoStartIn = "";

	public bool 		  terminateOnClick = true;

	public bool fullScreenMode;

	public bool debug;

	

	public SceneDemoManagerEdit edit = new SceneDemoManagerEdit();

	

	private SceneDemoManagerState state = SceneDemoManagerState.None;

	private float 		waitEndTime;

	private Vector2 	lastMousePosition;

	

	/// <summary>
	/// Releasing D, E, M, O in order toggles debug. listenToKeyIndex is the next expected key, and
	/// each correct key allows listenToKeyInterval seconds for the next.
	/// </summary>
	private KeyCode[]	demoKeyCodes = new KeyCode[]{KeyCode.D, KeyCode.E, KeyCode.M, KeyCode.O};

	private KeyCode[]	pressedKeys = new KeyCode[0];

	private int			listenToKeyIndex;

	private float 		listenToKeyTime;

	private float		listenToKeyInterval = 0.5f;

	#endregion

	

	#region Behavoir functions

	public virtual void Start(){

		if(Application.isPlaying){

	

		}

	}

	

	public virtual void Update(){

		// In play mode: keeps global rotation on during the demo, runs the idle countdown, and
		// ends the demo on any mouse button or new touch when terminateOnClick is set. It also
		// watches the debug key sequence.
		if(Application.isPlaying){

			//Test for rotating

			if(state == SceneDemoManagerState.Demo && edit.rotationSpeed > 0 && kGlobals.rotatingVisible) kGlobals.rotating = true;

			

			//Test for wait time

			if(waitInterval > 0){

				//Test for different mouse position

				if(Input.mousePosition != (Vector3)lastMousePosition){

					// Any mouse movement ends a running demo and restarts the countdown; a still
					// mouse moves state from None to Wait.
					if(state == SceneDemoManagerState.Demo) EndDemo();

					

					#region Wait update

					//Reset wait time

					waitEndTime = Time.time + waitInterval;

					

					//Store mouse position

					lastMousePosition = Input.mousePosition;

					#endregion

				}else if(state == SceneDemoManagerState.None) state = SceneDemoManagerState.Wait;

				

				//Update wait state

				if(state == SceneDemoManagerState.Wait){

					// Example: 3.44 seconds left rounds to 3.4 sec. Starting also needs
					// waitEndTime above 0, which stays 0 until a mouse movement sets a deadline.
					demoStartIn = Mathf.Round((waitEndTime - Time.time) * 10) / 10 + " sec.";

					

					//Test for end wait time

					if(Time.time > waitEndTime && waitEndTime > 0) StartDemo();

				}

			}

			

			//Test for demo termination

			if(terminateOnClick && state == SceneDemoManagerState.Demo) if(Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButton("Fire3") || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) EndDemo();

			

			//Test for starting demo

			if(edit.startDemo){

				// edit.startDemo acts as an inspector button: it fires once and is then cleared.
				StartDemo();

				edit.startDemo = false;

			}

			

			//Debug

			UpdateDebugInput();

		}else{

			#region Editor

			//Test for initialization

			if(edit.initialize){

				// In edit mode, each flag in edit is a one-shot inspector button that is cleared
				// after its action runs.
				Initialize();

				edit.initialize = false;

			}

			

			//Test for animation player adding

			if(edit.addAnimationPlayerEvent){

				AddAnimationPlayerEvent();

				edit.addAnimationPlayerEvent = false;

			}

				

			//Test for get script data update

			if(edit.getCameraData){

				GetCameraData();

				edit.getCameraData = false;

			}

			#endregion

		}

	}

	

	public virtual void UpdateDebugInput(){

		// Only the next expected key is checked, so other keys neither advance nor reset the
		// sequence.
		if(Input.GetKeyUp(demoKeyCodes[listenToKeyIndex])){

			pressedKeys = (KeyCode[])RuntimeServices.AddArrays(typeof(KeyCode), pressedKeys, new KeyCode[]{demoKeyCodes[listenToKeyIndex]});

			listenToKeyIndex++;

			listenToKeyTime = Time.time + listenToKeyInterval;

			// pressedKeys only ever receives expected keys, so after the fourth one it matches
			// demoKeyCodes and debug flips.
			if(listenToKeyIndex >= demoKeyCodes.Length && RuntimeServices.op_Equality(pressedKeys, demoKeyCodes)){

				listenToKeyIndex = 0;

				listenToKeyTime = 0;

				pressedKeys = new KeyCode[0];

				debug = !debug;

			}

		}else if(listenToKeyTime < Time.time && listenToKeyTime > 0){

			// When no correct key follows within listenToKeyInterval, the sequence resets; a
			// listenToKeyTime of 0 means no sequence is in progress.
			listenToKeyIndex = 0;

			listenToKeyTime = 0;

			pressedKeys = new KeyCode[0];

		}

	}

	#endregion

	

	#region Functions

	//Get camera data

	public virtual void GetCameraData(){

		var cameraOrbits = FindObjectsOfType(typeof(kCameraOrbit)) as kCameraOrbit[];
		int i;

		// Replaces any earlier snapshot with one entry per orbit camera, each holding that
		// camera's current rotationSpeed.
		edit.cameraData = new SceneDemoManagerCameraData[0];

		for(i = 0; i < cameraOrbits.Length; i++){

			edit.cameraData = (SceneDemoManagerCameraData[])RuntimeServices.AddArrays(typeof(SceneDemoManagerCameraData), edit.cameraData, new SceneDemoManagerCameraData[]{new SceneDemoManagerCameraData(cameraOrbits[i])});

		}

	}

	

	//Set rotation speed [use for showing]

	public virtual void SetRotationSpeed(){

		// Multiplies each snapshotted camera's speed, so GetCameraData must have run first.
		// Example: 10 with multiplier 2 gives 20, and a second call would give 40. StartDemo
		// avoids that by calling this only outside the demo.
		if(edit.rotationSpeed > 0){
			int i;

			for(i = 0; i < edit.cameraData.Length; i++) edit.cameraData[i].orbitCamera.rotationSpeed *= edit.rotationSpeed;

			

			// Saves the global rotating state so that ResetRotationSpeed can restore it.
			edit.rotating = kGlobals.rotating;

			k.control.SetRotating(true);

		}

	}

	

	//Reset rotation speed [use for stopping demo]

	public virtual void ResetRotationSpeed(){
		int i;

		// Restores the snapshotted speeds, not the speeds in effect when the demo started.
		for(i = 0; i < edit.cameraData.Length; i++) edit.cameraData[i].orbitCamera.rotationSpeed = edit.cameraData[i].rotationSpeed;

		

		k.control.SetRotating(edit.rotating);

	}

	

	//Add animation player event

	public virtual void AddAnimationPlayerEvent(){

		#region Check input

		// Needs both templateEventManager and demoEventParent; otherwise nothing is added.
		if(templateEventManager && demoEventParent){

		#endregion

			var eventObject = new GameObject("newDemoEvent");

			eventObject.transform.parent = demoEventParent.transform;

			eventObject.transform.localPosition = Vector3.zero;

			var childEvent = (TemplateEventAnimationPlayer)eventObject.AddComponent(typeof(TemplateEventAnimationPlayer));

			childEvent.id = "demo anim";

			// A single index entry with the default value 0.
			childEvent.animationIndexes = new int[1];

			childEvent.mode = TemplateEventAnimationPlayerMode.OnEnd;

		}

	}

	

	//Initialize

	public virtual void Initialize(){

		int i;

		#region Check input

		// Without templateEventManager no events are built, but the chaining loop below still runs
		// over the existing demoEvents.
		if(templateEventManager){

		#endregion

			float xStart;

			xStart = 0;

			if(!demoEventParent){

				demoEventParent = new GameObject("[_demo_]");

				demoEventParent.transform.parent = templateEventManager.transform;

				demoEventParent.transform.localPosition = Vector3.zero;

			}

			

			#region Main events

			edit.demoEvents = new TemplateEvent[0];

			// Builds one event per button, linked to that button, in a column 20 units left of the
			// first button and at each button's z. Each run adds new child objects.
			for(i = 0; i < edit.buttons.Length; i++){

				if(i == 0) xStart = edit.buttons[i].transform.localPosition.x-20;



				var eventObject = new GameObject("newDemoEvent");

				eventObject.transform.parent = demoEventParent.transform;

				var childEvent = (TemplateEvent)eventObject.AddComponent(typeof(TemplateEvent));

				childEvent.id = "demo #"+i;

				childEvent.AddLinkedEvent(edit.buttons[i]);

				childEvent.transform.localPosition = new Vector3(xStart, 0, edit.buttons[i].transform.localPosition.z);

				edit.demoEvents = (TemplateEvent[])RuntimeServices.AddArrays(typeof(TemplateEvent), edit.demoEvents, new TemplateEvent[]{childEvent});

			}

			#endregion

			#region Restart event

			var restartObject = new GameObject("demo Restart");

			restartObject.transform.parent = demoEventParent.transform;

			// The final event calls RestartDemo on this GameObject and sits 3 units behind the
			// last button event on z.
			var restartEvent = (TemplateEventCallFunction)restartObject.AddComponent(typeof(TemplateEventCallFunction));

			restartEvent.id = "demo Restart";

			var restartFunction = new TemplateEventWindowSettingsFunction();

			restartFunction.functionName = "RestartDemo";

			restartEvent.target = gameObject;

			restartEvent.callFunction = (TemplateEventWindowSettingsFunction[])RuntimeServices.AddArrays(typeof(TemplateEventWindowSettingsFunction), restartEvent.callFunction, new TemplateEventWindowSettingsFunction[]{restartFunction});

			if(edit.demoEvents.Length > 0) restartEvent.transform.localPosition = edit.demoEvents[edit.demoEvents.Length-1].transform.localPosition + new Vector3(0, 0, -3);

			edit.demoEvents = (TemplateEvent[])RuntimeServices.AddArrays(typeof(TemplateEvent), edit.demoEvents, new TemplateEvent[]{restartEvent});

			#endregion

		}

		

		// Links each event to the next and gives every following event a delay of 5. Example: 3
		// buttons give 4 events and 3 links ending at restart, and startEvent becomes the first.
		// With fewer than two events startEvent is left unchanged.
		for(i = 0; i < edit.demoEvents.Length-1; i++){

			if(i == 0) startEvent = edit.demoEvents[i];

			edit.demoEvents[i].AddLinkedEvent(edit.demoEvents[i+1]);

			

			edit.demoEvents[i+1].delay = 5;

		}

	}

	

	//End demo

	public virtual void EndDemo(){

		// Always restores camera speeds; the demo flag, delays and full screen are handled only
		// when templateEventManager is set.
		ResetRotationSpeed();

		if(templateEventManager){

			k.control.SetDemo(false);

			templateEventManager.ResetDelay();

			// Leaves full screen only when this manager uses it and full screen is currently on.
			if(fullScreenMode && kGlobals.fullScreen){ 

				kService.control.SetFullScreen(false);

				kService.events.DoFullScreen(false);

			}

		}

		// Back to None, from which a still mouse enters Wait again.
		state = SceneDemoManagerState.None;

	}

	

	//On fullscreen

	public virtual void OnFullScreen(object[] @params){

		// Only when clicks do not end the demo does leaving full screen, with params[0] false, end
		// it.
		if(!terminateOnClick){

			var state = (bool)@params[0];

			

			if(!state && this.state == SceneDemoManagerState.Demo) EndDemo();

		}

	}

	

	//On set demo

	public virtual void OnSetDemo(object[] @params){

		// params[0] true starts the demo; false does nothing here.
		if((bool)@params[0]) StartDemo();

	}

	

	//Start demo

	public virtual void StartDemo(){

		// Speed is multiplied only when entering the demo, so restarts do not compound it; the
		// steps below need startEvent.
		if(state != SceneDemoManagerState.Demo) SetRotationSpeed();

		if(startEvent){

			state = SceneDemoManagerState.Demo;

			// Clears the deadline so that the Wait check cannot fire again during the demo.
			waitEndTime = 0;

			startEvent.StartEvent();

			k.settingsPage.Hide();

			if(fullScreenMode){

				kService.control.SetFullScreen(true);

				kService.events.DoFullScreen(true);

			}

		}

	}

	

	//Restart demo

	public virtual void RestartDemo(){

		// Called by the chain's final event; it loops the demo only while the demo is still
		// running.
		if(state == SceneDemoManagerState.Demo) StartDemo();

	}

	#endregion

	

	#region Debug

	public virtual void OnGUI(){

		int i;

		if(debug){

			#region Play buttons

			GUILayout.BeginHorizontal();

			// Starts the chain directly, without changing state, camera speeds or full screen.
			if(GUILayout.Button("Start Demo!", GUILayout.ExpandWidth(false))) startEvent.StartEvent();

			GUILayout.EndHorizontal();

			

			for(i = 0; i < edit.buttons.Length; i++){

				GUILayout.BeginHorizontal();

				if(GUILayout.Button(edit.buttons[i].id, GUILayout.ExpandWidth(false))){

					// Clears every demo delay before starting that button's event.
					ResetDelay();

					edit.buttons[i].StartEvent();

				}

				GUILayout.EndHorizontal();

			}
			#endregion

		}

	}

	

	//Reset delay

	public virtual void ResetDelay(){
		int i;

		// Resets delays on startEvent, every button and every demo event, so startEvent must be
		// set.
		startEvent.ResetDelay();

		for(i = 0; i < edit.buttons.Length; i++) edit.buttons[i].ResetDelay();

		for(i = 0; i < edit.demoEvents.Length; i++) edit.demoEvents[i].ResetDelay();

	}

	#endregion

}
