/*
 * Runs a timed Unity minigame in which the player works two levers and steps each wheel through a
 * four-click sequence on its screw and wheel, after which the car moves on to its Go state and the
 * run is scored by elapsed time. Update drives everything once per frame. ClickHandler turns a
 * mouse click into clickHandler.clickedObject, the timer and the controls flags are processed, and
 * then a state machine over carState, each leverState and each wheelState advances. A step
 * advances only when a click arrives and the relevant animations report finished. The
 * animationFinished flags are the shared gate: each is set false when a clip starts and set true
 * once Update sees the clip stop. ResetGame puts every part back in its starting pose, and
 * StartGame and StopGame wrap it and toggle gameRunning.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable()]
public class LogicCarGame
	: Logic
{

	/// <summary>
	/// Seconds elapsed since startTime while the timer counts. It is shown by the timer text and
	/// read by DoEndGame for scoring.
	/// </summary>
	public Single gameTime = 0f;
	/// <summary>
	/// Gates the whole state machine in Update. Only StartGame sets it, and StopGame and DoEndGame
	/// clear it.
	/// </summary>
	[HideInInspector()]
	public bool gameRunning = false;
	/// <summary>
	/// One-shot request flags. Update acts on each set flag once and clears it in the same frame.
	/// </summary>
	public CarGameControlClass controls = new CarGameControlClass();
	/// <summary>
	/// Its clickedObject holds the nearest object hit by a click until a step consumes it or Update
	/// clears it.
	/// </summary>
	public CarGameClickHandlerClass clickHandler = new CarGameClickHandlerClass();
	/// <summary>
	/// Each entry needs Animation components on its wheel and its screw. The wheel's name selects
	/// the clip-name prefix. Entry i is paired with the scene icon "click_icon_wheel" + (i + 1).
	/// </summary>
	public WheelClass[] wheels = new WheelClass[0];
	/// <summary>
	/// Update indexes levers[0] and levers[1] directly, so this array must hold at least two
	/// entries. Entry i is paired with "click_icon_lever" + (i + 1).
	/// </summary>
	public LeverClass[] levers = new LeverClass[0];
	public GameObject car = null;
	/// <summary>
	/// Advances Zero, Down, Up, Ready, Go in Update. Only ResetGame returns it to Zero.
	/// </summary>
	public CarState carState = CarState.Zero;
	/// <summary>
	/// False while a car clip is playing. Lever clicks and most car transitions wait for it to be
	/// true.
	/// </summary>
	public bool carAnimationFinished = true;
	/// <summary>
	/// Countdown length in seconds. With the defaults 540 and 11, the text turns to the warning
	/// colour once 529 seconds have elapsed.
	/// </summary>
	public Single timeToPlay = 540f;
	public Single timeWarning = 11f;
	public kText2D timerText = null;
	public Color timerTextNormalColor = new Color((1.1486486f * 1), (1.1486486f * 1), (1.1486486f * 1), (1f * 1));
	public Color timerTextWarningColor = new Color((1f * 1), (0f * 1), (0f * 1), (1f * 1));
	/// <summary>
	/// When true and the timer is stopped, Update glides the timer text toward the screen centre;
	/// otherwise it eases back toward its corner.
	/// </summary>
	public bool timeToMiddle = false;
	public WindowQuiz windowEvaluate = null;
	/// <summary>
	/// True only between StartGame and the end of a run. It also decides whether a click on the
	/// timer text may restart the game.
	/// </summary>
	private Boolean isTimerCounting;
	private Single timeLeft;
	private Single startTime;
	/// <summary>
	/// Scratch value shared by the wheel loops. If a wheel's name matches none of the four names,
	/// it keeps the clip chosen for the previous wheel.
	/// </summary>
	private String clipName;
	private Boolean initialized;
	private Vector2 timerMiddlePosOffset;
	private Color originalColor;
	private GameObject animatingObject;
	private bool blinkingTo = false;
	protected CommonClickHandler commonClickHandler = null;
	/// <summary>
	/// Snapshot taken in Awake, so audio sources created later are not searched by StopSound.
	/// </summary>
	private AudioSource[] allSound;
	/// <summary>
	/// StartGame resets before it starts, so entering always begins from the starting pose.
	/// </summary>
	public override void DoEnterLogic(bool needReset)
	{
		base.DoEnterLogic(needReset);
		StartGame();
	}
	
	/// <summary>
	/// StopGame also runs ResetGame, so leaving puts the scene back in its starting pose.
	/// </summary>
	public override void DoExitLogic(bool needReset)
	{
		base.DoExitLogic(needReset);
		StopGame();
	}
	
	public override void DoContinueLogic()
	{
		base.DoContinueLogic();
		// An exit stops the game, so continuing starts it again.
		if (!gameRunning) StartGame();
	}
	
	public override void DoGetCurrentQuestion()
	{ base.DoGetCurrentQuestion(); }
	
	public override void DoStartCurrentQuestion()
	{ base.DoStartCurrentQuestion(); }
	
	public override void ResetLogic()
	{ base.ResetLogic(); }
	
	public override void ResetData()
	{ base.ResetData(); }
	
	public override void ResetWindows()
	{ base.ResetWindows(); }
	
	/// <summary>
	/// Adds colliders so that raycasts can hit the wheels and screws, caches the audio sources and
	/// the click handler, then poses the scene with ResetGame.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		Renderer renderer = null;
		
		for ( int i = 0; i < wheels.Length; i++ )
		{
			System.Collections.IEnumerator screwRenderers = wheels[i].screw.GetComponentsInChildren(typeof(Renderer) ).GetEnumerator();
			while (screwRenderers.MoveNext()) {
				object current = screwRenderers.Current;
				// Converts the enumerated element to Renderer through the Boo runtime when it is
				// not already one, before the cast.
				if (!(current is Renderer)) current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(Renderer));
				renderer = ((Renderer)(current));
				// Only direct children get colliders. Update identifies a click by comparing the
				// hit object's parent with the wheel or screw transform, so a hit on a deeper
				// child would not match.
				if (renderer.transform.parent == wheels[i].screw.transform)
				{
					renderer.gameObject.AddComponent(typeof(BoxCollider) );
				}
			}
			
			System.Collections.IEnumerator wheelRenderers = wheels[i].wheel.GetComponentsInChildren(typeof(Renderer) ).GetEnumerator();
			while (wheelRenderers.MoveNext()) {
				object current = wheelRenderers.Current;
				if (!(current is Renderer)) current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(Renderer));
				renderer = ((Renderer)(current));
				if (renderer.transform.parent == wheels[i].wheel.transform)
				{
					renderer.gameObject.AddComponent(typeof(SphereCollider) );
				}
			}
		}
		
		// Collected once; StopSound later matches these sources by GameObject name.
		allSound = (AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource) );
		commonClickHandler = new CommonClickHandler(10, 0.025f);
		// ResetGame needs the colliders and the click handler to exist, so it runs last.
		ResetGame();
	}

	/// <summary>
	/// Update sets initialized to true on its first frame while the application is playing, so that
	/// same pass both sets the flag and uses it.
	/// </summary>
	public override void Start()
	{
		base.Start();
		initialized = false;
	}
	
	/// <summary>
	/// Turns a left click into clickHandler.clickedObject, keeping the nearest collider hit. A
	/// frame without a click leaves the earlier value in place.
	/// </summary>
	public override void ClickHandler()
	{
		commonClickHandler.Update();
		if (commonClickHandler.leftButton.click)
		{
			kCameraControl cameraControl = k.cameraManager.GetCurrentCamera();
			RaycastHit[] hits = null;
			// Casts through every layer the current camera renders, with no distance limit, and
			// returns the hits in no guaranteed order, hence the search for the nearest.
			hits = Physics.RaycastAll(cameraControl.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, cameraControl.GetComponent<Camera>().cullingMask);
			Single distancetocompare = float.PositiveInfinity;
			int closestIndex = -1;
			{
				int hitIndex = 0;
				for ( ; hitIndex < hits.Length; hitIndex++ )
				{
					RaycastHit hit = hits[hitIndex];

					if (hit.collider && hit.distance < distancetocompare)
					{
						distancetocompare = hit.distance;
						closestIndex = hitIndex;
					}
				}
			}
			
			// -1 means nothing was hit, so clickedObject is left as it was.
			if (closestIndex > -1)
			{
				clickHandler.clickedObject = hits[closestIndex].collider.gameObject;
			}
		}
		
		// Clears the handler's click state once it has been read, so the next frame starts fresh.
		commonClickHandler.Reset();
	}
	
	/// <summary>
	/// Stops the run and, if an evaluation window is assigned, reports a score of up to 5 based on
	/// gameTime.
	/// </summary>
	public override void DoEndGame()
	{
		gameRunning = false;
		isTimerCounting = false;
		print("VEGE " + gameTime);
		if (windowEvaluate)
		{
			int scoresMax = 5;
			int scoreCorrect;
			// Each 10-second band past 25 costs one point. For example, gameTime 40 falls in the
			// "≤ 45" band, giving scoreCorrect 3 and scoreNotAnswered 2.
			if (gameTime <= 25) scoreCorrect = 5;
			else if (gameTime <= 35) scoreCorrect = 4;
			else if (gameTime <= 45) scoreCorrect = 3;
			else if (gameTime <= 55) scoreCorrect = 2;
			else if (gameTime <= 65) scoreCorrect = 1;
			else scoreCorrect = 0;
			
			int scoreWrong = 0;
			int scoreAll = scoresMax;
			
			int scoreNotAnswered = scoresMax - scoreCorrect;
			windowEvaluate.SetScores(scoreCorrect, scoreNotAnswered, scoreWrong, scoreAll);
			windowEvaluate.SetButtonState(QuizButtonState.Evaluate);
			windowEvaluate.Show();
		}
	}
	
	/// <summary>
	/// startTime is restarted here, but the car's first state step in Update restarts it again, so
	/// timing really begins on the first running frame.
	/// </summary>
	public override void ResetTimer()
	{
		timeToMiddle = false;
		timeLeft = timeToPlay;
		isTimerCounting = false;
		timerText.visible = false;
		startTime = Time.time;
	}
	
	/// <summary>
	/// Skips silently when no timer text is assigned.
	/// </summary>
	public override void SetTimerText(String text, Boolean visible)
	{
		if (timerText)
		{
			timerText.SetText(text);
			timerText.visible = visible;
		}
	}
	
	public override void SetTimerTextColor(Color color)
	{
		if (timerText) timerText.textColor = color;
	}
	
	/// <summary>
	/// Reached from Update once timeLeft hits zero. It ends the run the same way as finishing the
	/// task.
	/// </summary>
	public override void DoTimeIsUp()
	{
		isTimerCounting = false;
		DoEndGame();
	}
	
	/// <summary>
	/// Formats seconds as m:ss. For example, 75.5 gives 7550 hundredths, mins = floor(7550 / 6000)
	/// = 1, and secs = ceil(1550 / 100) - 1 = 16 - 1 = 15, so the result is "1:15".
	/// </summary>
	public override String FormatTime(Single time)
	{
		Single hundredths = time * 100.0f;
		int mins = ((int)(Mathf.Floor(((float)(hundredths / 6000)))));
		// For a value with a fractional part, ceil minus one equals floor. A value with no
		// fraction would give -1 at a minute boundary, which the next line clamps to 0.
		int secs = ((int)(Mathf.Ceil(((float)(hundredths % 6000 / 100))) - 1));
		if (secs < 0) secs = 0;
		return String.Format("{0:0}:{1:00}", mins, secs);
	}

	/// <summary>
	/// Restores the timer, hides the evaluation window, plays each wheel's and lever's start clip,
	/// and poses the car at frame 0 of "bejon". All state enums and flags go back to their starting
	/// values.
	/// </summary>
	public override void ResetGame()
	{
		ResetTimer();
		if (windowEvaluate) windowEvaluate.Hide();
		gameTime = 0;
		
		for ( int i = 0; i < wheels.Length; i++ )
		{
			String wheelName = wheels[i].wheel.name;
			// Maps each of the four known wheel names to its start clip name.
			if (wheelName == "balElsoKerekek")
				clipName = "bEstart";
			else if (wheelName == "balHatsoKerekek")
				clipName = "bHstart";
			else if (wheelName == "jobbElsoKerekek")
				clipName = "jEstart";
			else if (wheelName == "jobbHatsoKerekek")
				clipName = "jHstart";
			// The Animation indexer yields an AnimationState, whose bool conversion is false when
			// the clip is missing. A wheel without that clip is skipped and its state is left
			// unchanged.
			if (wheels[i].wheel.GetComponent<Animation>()[clipName] as TrackedReference)
			{
				wheels[i].wheel.GetComponent<Animation>().clip = wheels[i].wheel.GetComponent<Animation>()[clipName].clip;
				wheels[i].wheel.GetComponent<Animation>().Play();
				wheels[i].wheelState = WheelState.Zero;
				wheels[i].animationFinished = true;
				wheels[i].wheel1IsClickable = false;
				wheels[i].wheel2IsClickable = false;
				wheels[i].screwIsClickable = false;
			}
		}
		
		for ( int i = 0; i < levers.Length; i++ )
		{
			levers[i].lever.GetComponent<Animation>().clip = levers[i].lever.GetComponent<Animation>()["start"].clip;
			levers[i].lever.GetComponent<Animation>().Play();
			levers[i].leverState = LeverState.Off;
			levers[i].animationFinished = true;
			levers[i].leverIsClickable = true;
		}
		
		// Setting the time to 0, sampling and then stopping puts the car in the clip's first pose
		// without playing it.
		car.GetComponent<Animation>().clip = car.GetComponent<Animation>()["bejon"].clip;
		car.GetComponent<Animation>()["bejon"].time = 0;
		car.GetComponent<Animation>().Sample();
		car.GetComponent<Animation>().Stop();
		carState = CarState.Zero;
		carAnimationFinished = true;
		
	}
	
	/// <summary>
	/// Clearing gameRunning halts the state machine; ResetGame then puts the scene back in its
	/// starting pose.
	/// </summary>
	public override void StopGame()
	{
		gameRunning = false;
		ResetGame();
	}
	
	/// <summary>
	/// The next Update sees gameRunning with carState Zero and starts the car's entry clip.
	/// </summary>
	public override void StartGame()
	{
		ResetGame();
		gameRunning = true;
		isTimerCounting = true;
	}
	
	/// <summary>
	/// Per-frame driver: click intake, then timer and its text, then controls, then lever clicks,
	/// then, while running, the car, lever and wheel state machine, animation-finished polling and
	/// icon placement.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if ((UnityEngine.Application.isPlaying && (! initialized))) initialized = true;
		if ((UnityEngine.Application.isPlaying && initialized))
		{
			ClickHandler();
			if ((animatingObject && clickHandler.clickedObject))
			{
				animatingObject.GetComponent<Renderer>().material.color = originalColor;
				animatingObject = null;
			}
			
			// These are fetched every frame and used only when both exist.
			GUIText timerTextGUI = timerText.GetGUITextComponent();
			GUITexture timerTextGUIBg = timerText.GetGUIBackgroundComponent();
			if (isTimerCounting)
			{
				// Both values come from the same elapsed time. For example, with timeToPlay 540
				// and 100 seconds elapsed, timeLeft is 440 and gameTime is 100.
				timeLeft = timeToPlay - (Time.time - startTime);
				gameTime = Time.time - startTime;
				if (timeLeft <= timeWarning)
				{
					SetTimerTextColor(timerTextWarningColor);
				}
				else
					{
					SetTimerTextColor(timerTextNormalColor);
				}
				
				// Clamps timeLeft and ends the run in the same frame it reaches zero.
				if (timeLeft <= 0)
				{
					timeLeft = 0;
					isTimerCounting = false;
					DoTimeIsUp();
				}
				
				// Shows elapsed time rather than time left.
				SetTimerText(FormatTime(gameTime), true);
				// Each frame moves the font size toward 60, the text's vertical pixel offset
				// toward 0 and the fixed offset toward zero.
				if ((! timeToMiddle) && timerTextGUIBg && timerTextGUI)
				{
					timerTextGUI.fontSize = ((int)(Mathf.Lerp(timerTextGUI.fontSize, 60, Time.deltaTime)));
					Vector2 pixelOffset = timerTextGUI.pixelOffset;
					pixelOffset.y = Mathf.Lerp(timerTextGUI.pixelOffset.y, 0, Time.deltaTime);
					timerTextGUI.pixelOffset = pixelOffset;
					
					timerText.fixedOffset = Vector2.Lerp(timerText.fixedOffset, Vector2.zero, (Time.deltaTime * 7.5f));
				}
				
			}
			else if (timeToMiddle)
			{
				// Font size follows the fixed offset's y; the vertical pixel offset follows the
				// font size. Both ease in at five times frame time.
				if (timerTextGUIBg && timerTextGUI)
				{
					
					timerTextGUI.fontSize = ((int)(Mathf.Lerp(timerTextGUI.fontSize, timerText.fixedOffset.y * 1.5f, (Time.deltaTime * 5))));

					Vector2 pixelOffset = timerTextGUI.pixelOffset;
					pixelOffset.y = Mathf.Lerp(timerTextGUI.pixelOffset.y, (timerTextGUI.fontSize * 6/(-40)), (Time.deltaTime * 5));
					timerTextGUI.pixelOffset = pixelOffset;
					// Top-left position that centres the background on screen. For example, on an
					// 800×600 screen with a 200×100 inset it is (300, 250).
					timerMiddlePosOffset = new Vector2((Screen.width / 2) - (timerTextGUIBg.pixelInset.width / 2), (Screen.height / 2) - (timerTextGUIBg.pixelInset.height / 2));
					timerText.fixedOffset = Vector2.Lerp(timerText.fixedOffset, timerMiddlePosOffset, (Time.deltaTime * 2));
				}
				
			}
			else
				{
				if (timerTextGUIBg && timerTextGUI)
				{
					timerTextGUI.fontSize = ((int)(Mathf.Lerp(timerTextGUI.fontSize, 60, Time.deltaTime)));
					Vector2 pixelOffset = timerTextGUI.pixelOffset;
					pixelOffset.y = Mathf.Lerp(timerTextGUI.pixelOffset.y, 0, Time.deltaTime);
					timerTextGUI.pixelOffset = pixelOffset;
					timerText.fixedOffset = (Vector2.Lerp(timerText.fixedOffset, Vector2.zero, (Time.deltaTime * 7.5f)));
				}
				
			}
			
			
			// The flags are handled in this order, so if play and stop are both set in one frame,
			// stop runs last and the game ends up stopped.
			if (controls.reset)
			{
				ResetGame();
				controls.reset = false;
			}
			
			if (controls.play)
			{
				StartGame();
				controls.play = false;
			}
			
			if (controls.stop)
			{
				StopGame();
				controls.stop = false;
			}
			
			if (controls.end)
			{
				// End only scores a run that is in progress.
				if (gameRunning)DoEndGame();
				controls.end = false;
			}
			
			// A lever matches by its transform or by its numbered click icon. It only reacts while
			// neither that lever nor the car is animating.
			if (clickHandler.clickedObject)
			{
				for ( int i = 0; i < levers.Length; i++ )
				{
					if ((clickHandler.clickedObject.transform.parent == levers[i].lever.transform || clickHandler.clickedObject.transform.parent.gameObject.name == "click_icon_lever" + (1 + i)) && levers[i].animationFinished && carAnimationFinished)
					{
						// The first lever step needs the car in Down. The other accepted step
						// needs the lever in Down and the car in Ready. Clicks in any other
						// combination are ignored.
						if (levers[i].leverState == LeverState.Off && carState == CarState.Down)
						{
							levers[i].leverState = LeverState.On;
							levers[i].animationFinished = false;
							levers[i].lever.GetComponent<Animation>().clip = levers[i].lever.GetComponent<Animation>()["odatol"].clip;
							levers[i].lever.GetComponent<Animation>().Play();
							levers[i].leverIsClickable = false;
							print(clickHandler.clickedObject.name + " Off - > On");
							clickHandler.clickedObject = null;
							break;
						}
						else if (levers[i].leverState == LeverState.Down && carState == CarState.Ready)
						{
							// Clearing clickedObject and breaking keep one click from moving more
							// than one lever.
							levers[i].leverState = LeverState.Off;
							levers[i].animationFinished = false;
							levers[i].lever.GetComponent<Animation>().clip = levers[i].lever.GetComponent<Animation>()["elvesz"].clip;
							levers[i].lever.GetComponent<Animation>().Play();
							levers[i].leverIsClickable = false;
							print(clickHandler.clickedObject.name + " On - > Off");
							clickHandler.clickedObject = null;
							break;
						}
						
					}
					
				}
				
			}
			
			
			
			// From here on the code indexes levers[0] and levers[1] and expects Animation
			// components on the car, levers, wheels and screws.
			if (gameRunning)
			{
				// The first running frame after a start begins the car's entry and restarts
				// startTime, so the run is timed from here.
				if (carState == CarState.Zero)
				{
					StopSound("cam07_pit_all");
					car.GetComponent<Animation>().clip = car.GetComponent<Animation>()["bejon"].clip;
					car.GetComponent<Animation>().Play();
					carAnimationFinished = false;
					levers[0].leverIsClickable = true;
					levers[1].leverIsClickable = true;
					carState = CarState.Down;
					// Overwrites the value ResetTimer set, so gameTime counts from this frame.
					startTime = Time.time;
				}
				else if (((carState == CarState.Ready && carAnimationFinished) && (levers[0].leverState == LeverState.Off && levers[0].animationFinished)) && (levers[1].leverState == LeverState.Off && levers[1].animationFinished))
				{
					// Go needs the car in Ready with both levers back to Off and all of these
					// animations finished.
					StopSound("cam07_pit_all");
					car.GetComponent<Animation>().clip = car.GetComponent<Animation>()["kimegy"].clip;
					car.GetComponent<Animation>().Play();
					carAnimationFinished = false;
					carState = CarState.Go;
				}
				
				
				// The run ends only when the Go clip has finished.
				if ((carState == CarState.Go && carAnimationFinished))DoEndGame();
				// Lever and wheel steps wait until both levers and the car are idle.
				if ((levers[0].animationFinished && levers[1].animationFinished) && carAnimationFinished)
				{
					if (levers[0].leverState == LeverState.On && levers[1].leverState == LeverState.On)
					{

						// True only if every wheel is in FelCsavaroz with its animations finished.
						// An empty wheels array counts as fastened.
						Boolean allWheelsFastened = true;
						for ( int i = 0; i < wheels.Length; i++ )
						{
							if (((wheels[i].wheelState != WheelState.FelCsavaroz || !wheels[i].animationFinished)))
							{
								allWheelsFastened = false;
								break;
							}
							
						}
						
						if (allWheelsFastened == false)
						{
							// Both levers On with the car in Down plays the lever and car clips
							// and sets the car to Up. Once those finish, the next idle frame takes
							// the Up branch below.
							if (carState == CarState.Down)
							{
								levers[0].lever.GetComponent<Animation>().clip = levers[0].lever.GetComponent<Animation>()["felemel"].clip;
								levers[0].lever.GetComponent<Animation>().Play();
								levers[0].animationFinished = false;
								levers[1].lever.GetComponent<Animation>().clip = levers[1].lever.GetComponent<Animation>()["felemel"].clip;
								levers[1].lever.GetComponent<Animation>().Play();
								levers[1].animationFinished = false;
								levers[0].leverIsClickable = false;
								levers[1].leverIsClickable = false;
								car.GetComponent<Animation>().clip = car.GetComponent<Animation>()["kocsi_felemel"].clip;
								car.GetComponent<Animation>().Play();
								carAnimationFinished = false;
								carState = CarState.Up;
							}
							else if (carState == CarState.Up)
							{

								// Plays each wheel's "start 1" clip and makes its screw the first
								// clickable part.
								for ( int i = 0; i < wheels.Length; i++ )
								{
									String wheelName = wheels[i].wheel.name;
									if (wheelName == "balElsoKerekek")
										clipName = "bEstart 1";
									else if (wheelName == "balHatsoKerekek")
										clipName = "bHstart 1";
									else if (wheelName == "jobbElsoKerekek")
										clipName = "jEstart 1";
									else if (wheelName == "jobbHatsoKerekek")
										clipName = "jHstart 1";
									if (wheels[i].wheel.GetComponent<Animation>()[clipName] as TrackedReference)
									{
										wheels[i].wheel.GetComponent<Animation>().clip = wheels[i].wheel.GetComponent<Animation>()[clipName].clip;
										wheels[i].wheel.GetComponent<Animation>().Play();
										wheels[i].screwIsClickable = true;
										wheels[i].wheel1IsClickable = false;
										wheels[i].wheel2IsClickable = false;
										wheels[i].animationFinished = false;
									}
								}
								
								car.GetComponent<Animation>().clip = car.GetComponent<Animation>()["kocsi_nincs_kerek"].clip;
								car.GetComponent<Animation>().Play();
								carAnimationFinished = false;
								// Setting both levers to Up means that, on the next idle frame,
								// the wheel-click branch below runs instead of this one.
								levers[0].leverState = LeverState.Up;
								levers[1].leverState = LeverState.Up;
							}
							
						}
						
					}
					else if (((levers[0].leverState == LeverState.Up && levers[1].leverState == LeverState.Up)))
					{
						// Lever icons show only once every wheel is fastened, because the loop
						// hides them as soon as it finds an unfinished wheel.
						Boolean allWheelsFastened = true;
						levers[0].leverIsClickable = true;
						levers[1].leverIsClickable = true;
						for ( int i = 0; i < wheels.Length; i++ )
						{
							if (((wheels[i].wheelState != WheelState.FelCsavaroz || !wheels[i].animationFinished)))
							{
								allWheelsFastened = false;
								levers[0].leverIsClickable = false;
								levers[1].leverIsClickable = false;
								break;
							}
							
						}
						
						// A click on either lever or lever icon finishes the car only when all
						// wheels are fastened. Otherwise the click falls through to the wheel
						// checks below.
						if (clickHandler.clickedObject)
						{
							if ((clickHandler.clickedObject.transform.parent == levers[0].lever.transform || clickHandler.clickedObject.transform.parent == levers[1].lever.transform || clickHandler.clickedObject.transform.parent.gameObject.name == "click_icon_lever1" || clickHandler.clickedObject.transform.parent.gameObject.name == "click_icon_lever2") && allWheelsFastened)
							{

								for ( int i = 0; i < wheels.Length; i++ )
								{
									String wheelName = wheels[i].wheel.name;
									if (wheelName == "balElsoKerekek")
										clipName = "bEfinish";
									else if (wheelName == "balHatsoKerekek")
										clipName = "bHfinish";
									else if (wheelName == "jobbElsoKerekek")
										clipName = "jEfinish";
									else if (wheelName == "jobbHatsoKerekek")
										clipName = "jHfinish";
									if (wheels[i].wheel.GetComponent<Animation>()[clipName] as TrackedReference)
									{
										wheels[i].wheel.GetComponent<Animation>().clip = wheels[i].wheel.GetComponent<Animation>()[clipName].clip;
										wheels[i].wheel.GetComponent<Animation>().Play();
										wheels[i].animationFinished = false;
									}
								}
								
								// Both levers go to Down and the car to Ready; a further lever
								// click then moves each lever to Off.
								levers[0].lever.GetComponent<Animation>().clip = levers[0].lever.GetComponent<Animation>()["leereszt"].clip;
								levers[0].lever.GetComponent<Animation>().Play();
								levers[0].animationFinished = false;
								levers[0].leverState = LeverState.Down;
								levers[1].lever.GetComponent<Animation>().clip = levers[1].lever.GetComponent<Animation>()["leereszt"].clip;
								levers[1].lever.GetComponent<Animation>().Play();
								levers[1].animationFinished = false;
								levers[1].leverState = LeverState.Down;
								car.GetComponent<Animation>().clip = car.GetComponent<Animation>()["kocsi_letesz"].clip;
								car.GetComponent<Animation>().Play();
								carState = CarState.Ready;
								carAnimationFinished = false;
							}
							
							// The wheel matches by its own or its screw's transform, or by its
							// numbered icon, which counts as both a wheel click and a screw click.
							for ( int i = 0; i < wheels.Length; i++ )
							{
								Boolean wheelClicked = false;
								Boolean screwClicked = false;
								if (clickHandler.clickedObject.transform.parent)
								{
									wheelClicked = (clickHandler.clickedObject.transform.parent == wheels[i].wheel.transform ? true : false);
									screwClicked = (clickHandler.clickedObject.transform.parent == wheels[i].screw.transform ? true : false);
									if (clickHandler.clickedObject.transform.parent.gameObject.name == "click_icon_wheel" + (1 + i))
									{
										wheelClicked = true;
										screwClicked = true;
									}
									
								}
								
								if ((wheelClicked || screwClicked))
								{
									if (wheels[i].animationFinished)
									{
										// Each wheel goes Zero, LeCsavaroz, LeVesz, FelTesz,
										// FelCsavaroz, alternating screw and wheel clicks. Every
										// step starts a clip, so the next step waits for it to
										// finish.
										if (wheels[i].wheelState == WheelState.Zero)
										{
											if (screwClicked)
											{
												wheels[i].screw.GetComponent<Animation>().clip = wheels[i].screw.GetComponent<Animation>()["furas"].clip;
												wheels[i].screw.GetComponent<Animation>().Play();
												wheels[i].wheelState = WheelState.LeCsavaroz;
												((ParticleAndSoundPlayer)wheels[i].screw.GetComponent(typeof(ParticleAndSoundPlayer))).DoSounds(0f);
												wheels[i].animationFinished = false;
												wheels[i].screwIsClickable = false;
												wheels[i].wheel1IsClickable = true;
												wheels[i].wheel2IsClickable = false;
												print(wheels[i].screw.name + " <- fur");
												clickHandler.clickedObject = null;
												break;
											}
											
										}
										
										// The name test refuses a hit object whose name contains
										// "yellow" for this step; the following step refuses
										// "white".
										if (((wheels[i].wheelState == WheelState.LeCsavaroz && clickHandler.clickedObject.name.IndexOf("yellow") == -1)))
										{
											if (wheelClicked)
											{
												String wheelName = wheels[i].wheel.name;
												if (wheelName == "balElsoKerekek")
													clipName = "bElevesz";
												else if (wheelName == "balHatsoKerekek")
													clipName = "bHlevesz";
												else if (wheelName == "jobbElsoKerekek")
													clipName = "jElevesz";
												else if (wheelName == "jobbHatsoKerekek")
													clipName = "jHlevesz";
												wheels[i].wheel.GetComponent<Animation>().clip = wheels[i].wheel.GetComponent<Animation>()[clipName].clip;
												wheels[i].wheel.GetComponent<Animation>().Play();
												wheels[i].wheelState = WheelState.LeVesz;
												wheels[i].animationFinished = false;
												wheels[i].wheel1IsClickable = false;
												wheels[i].wheel2IsClickable = true;
												wheels[i].screwIsClickable = false;
												print(wheels[i].wheel.name + " <- levesz");
												clickHandler.clickedObject = null;
												break;
											}
											
										}
										
										if (((wheels[i].wheelState == WheelState.LeVesz && clickHandler.clickedObject.name.IndexOf("white") == -1)))
										{
											if (wheelClicked)
											{
												String wheelName = wheels[i].wheel.name;
												if (wheelName == "balElsoKerekek")
													clipName = "bEfeltesz";
												else if (wheelName == "balHatsoKerekek")
													clipName = "bHfeltesz";
												else if (wheelName == "jobbElsoKerekek")
													clipName = "jEfeltesz";
												else if (wheelName == "jobbHatsoKerekek")
													clipName = "jHfeltesz";
												wheels[i].wheel.GetComponent<Animation>().clip = wheels[i].wheel.GetComponent<Animation>()[clipName].clip;
												wheels[i].wheel.GetComponent<Animation>().Play();
												wheels[i].wheelState = WheelState.FelTesz;
												wheels[i].animationFinished = false;
												wheels[i].wheel1IsClickable = false;
												wheels[i].wheel2IsClickable = false;
												wheels[i].screwIsClickable = true;
												print(wheels[i].wheel.name + " <- feltesz");
												clickHandler.clickedObject = null;
												break;
											}
											
										}
										
										// The break after each step matters. Without it, the next
										// check in the same pass would read clickedObject.name
										// after it was set to null.
										if (wheels[i].wheelState == WheelState.FelTesz)
										{
											if (screwClicked)
											{
												wheels[i].screw.GetComponent<Animation>().clip = wheels[i].screw.GetComponent<Animation>()["furas"].clip;
												wheels[i].screw.GetComponent<Animation>().Play();
												wheels[i].wheelState = WheelState.FelCsavaroz;
												((ParticleAndSoundPlayer)wheels[i].screw.GetComponent(typeof(ParticleAndSoundPlayer))).DoSounds(0f);
												wheels[i].animationFinished = false;
												wheels[i].screwIsClickable = false;
												wheels[i].wheel1IsClickable = false;
												wheels[i].wheel2IsClickable = false;
												print(wheels[i].screw.name + " <- fur");
												clickHandler.clickedObject = null;
												break;
											}
											
										}
										
									}
									
								}
								
							}
							
							
						}
						
					}
				}
				
				if (animatingObject)
				{
					if (blinkingTo) animatingObject.GetComponent<Renderer>().material.color = Color.Lerp(animatingObject.GetComponent<Renderer>().material.color, new Color((1f * 1), (0f * 1), (0f * 1), (1f * 1)), (Time.deltaTime * 2.5f));
					else
						animatingObject.GetComponent<Renderer>().material.color = Color.Lerp(animatingObject.GetComponent<Renderer>().material.color, originalColor, (Time.deltaTime * 2.5f));
					Color colorDifference = new Color();
					Vector3 colorVector = new Vector3();
					Single bound = 0.1f;
					colorDifference = animatingObject.GetComponent<Renderer>().material.color - new Color((1f * 1), (0f * 1), (0f * 1), (1f * 1));
					colorVector = new Vector3(colorDifference.r,colorDifference.g,colorDifference.b);
					if (((blinkingTo && Vector3.Min(colorVector, new Vector3(bound, bound, bound)) == colorVector)))
						blinkingTo = false;
					colorDifference = animatingObject.GetComponent<Renderer>().material.color - originalColor;
					colorVector = new Vector3(colorDifference.r,colorDifference.g,colorDifference.b);
					if (((!blinkingTo && Vector3.Min(colorVector, new Vector3(bound, bound, bound)) == colorVector)))
						blinkingTo = true;
				}
				
				// A lever counts as finished once its Animation stops playing; animationTime
				// mirrors the current clip's time.
				for ( int i = 0; i < levers.Length; i++ )
				{
					levers[i].animationTime = levers[i].lever.GetComponent<Animation>()[levers[i].lever.GetComponent<Animation>().clip.name].time;
					if (((levers[i].animationFinished == false && levers[i].lever.GetComponent<Animation>().isPlaying == false)))
						levers[i].animationFinished = true;
				}
				
				for ( int i = 0; i < wheels.Length; i++ )
				{
					wheels[i].animationTime = wheels[i].wheel.GetComponent<Animation>()[wheels[i].wheel.GetComponent<Animation>().clip.name].time;
					// A wheel counts as finished only when both its wheel and its screw animations
					// have stopped.
					if (((wheels[i].animationFinished == false && wheels[i].wheel.GetComponent<Animation>().isPlaying == false) && wheels[i].screw.GetComponent<Animation>().isPlaying == false))
						wheels[i].animationFinished = true;
				}
				
				// Moves each clickable lever's icon to the matching "_pivot" object and shows it;
				// icons of levers that cannot be clicked are hidden.
				for ( int i = 0; i < levers.Length; i++ )
				{
					if (levers[i].leverIsClickable)
					{
						if (GameObject.Find("click_icon_lever" + (1 + i)))
						{
							GameObject.Find("click_icon_lever" + (1 + i)).transform.position = GameObject.Find("click_icon_lever" + (1 + i) + "_pivot").transform.position;
							((Renderer)GameObject.Find("click_icon_lever" + (1 + i)).GetComponentInChildren(typeof(Renderer) )).enabled = true;
						}
						
					}
					else if (GameObject.Find("click_icon_lever" + (1 + i)))
					{
						((Renderer)GameObject.Find("click_icon_lever" + (1 + i)).GetComponentInChildren(typeof(Renderer) )).enabled = false;
					}
					
				}
				
				// While a wheel is idle, its icon sits on whichever part the flags make clickable:
				// the screw, the first wheel renderer or the second. During animation the icon is
				// hidden.
				for ( int i = 0; i < wheels.Length; i++ )
				{
					if (wheels[i].animationFinished)
					{
						if (wheels[i].screwIsClickable)
						{
							GameObject.Find("click_icon_wheel" + (1 + i)).transform.position = ((Renderer)wheels[i].screw.GetComponentInChildren(typeof(Renderer) )).transform.position;
							((Renderer)GameObject.Find("click_icon_wheel" + (1 + i)).GetComponentInChildren(typeof(Renderer) )).enabled = true;
						}
						else if (wheels[i].wheel1IsClickable)
						{
							GameObject.Find("click_icon_wheel" + (1 + i)).transform.position = ((Renderer)wheels[i].wheel.GetComponentsInChildren(typeof(Renderer) )[0]).transform.position;
							((Renderer)GameObject.Find("click_icon_wheel" + (1 + i)).GetComponentInChildren(typeof(Renderer) )).enabled = true;
						}
						else if (wheels[i].wheel2IsClickable)
						{
							GameObject.Find("click_icon_wheel" + (1 + i)).transform.position = ((Renderer)wheels[i].wheel.GetComponentsInChildren(typeof(Renderer) )[1]).transform.position;
							((Renderer)GameObject.Find("click_icon_wheel" + (1 + i)).GetComponentInChildren(typeof(Renderer) )).enabled = true;
						}
						else if (GameObject.Find("click_icon_wheel" + (1 + i)))
						{
							((Renderer)GameObject.Find("click_icon_wheel" + (1 + i)).GetComponentInChildren(typeof(Renderer) )).enabled = false;
						}
						
						// This runs after the click checks, so a click that no step used is
						// dropped, as long as at least one wheel is idle.
						clickHandler.clickedObject = null;
					}
					else if (GameObject.Find("click_icon_wheel" + (1 + i)))
					{
						((Renderer)GameObject.Find("click_icon_wheel" + (1 + i)).GetComponentInChildren(typeof(Renderer) )).enabled = false;
					}
					
				}
				
				// The entry clip counts as finished once its time passes 1.6666666, without
				// waiting for it to stop playing.
				if (((carAnimationFinished == false && car.GetComponent<Animation>().clip.name == "bejon")))
				{
					if (car.GetComponent<Animation>()[car.GetComponent<Animation>().clip.name].time > 1.6666666f)
					{
						clickHandler.clickedObject = null;
						carAnimationFinished = true;
					}
					
				}
				
				// Clearing clickedObject here drops any click made while the car was animating.
				if (((carAnimationFinished == false && !car.GetComponent<Animation>().isPlaying)))
				{
					clickHandler.clickedObject = null;
					carAnimationFinished = true;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Stops only the first cached source whose GameObject has this name; an unknown name does
	/// nothing.
	/// </summary>
	public override void StopSound(String name)
	{
		int index = 0;
		AudioSource[] sounds = allSound;
		for ( int count = sounds.Length; index < count; index++ )
		{
			AudioSource aud = sounds[index];

			if (aud.name == name)
			{
				aud.Stop();
				break;
			}
			
		}
	}
	
	/// <summary>
	/// Clicking the timer text starts a new game, but only while the timer is stopped. The first
	/// parameter must be a MonoBehaviour.
	/// </summary>
	public override void OnTextClicked(System.Object[] @params)
	{
		if ((((@params[0] as MonoBehaviour).gameObject == timerText.gameObject && (! isTimerCounting))))
		StartGame();
	}
	
}
