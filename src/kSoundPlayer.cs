/*
 * Plays one list item made of several audio sources in step, using a hidden lead animation as the
 * clock: its state time is both the playback position and the slider value. Selecting an item
 * resets the previous one and starts loading any external audio. Update polls until loading
 * finishes, then measures the longest clip, prepares the lead animation, and either plays or
 * pauses. Play, Pause and seeking keep the animation speed and the sources' times together, while
 * the immediate-mode GUI draws a button, time labels and a slider bounded by the item's start and
 * end times.
 */
using System.Collections;
using UnityEngine;
using RenderSharp;
using Debug = RenderSharp.Debug;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Players/SoundPlayer")]
public class kSoundPlayer : kPlayer
{
	/// <summary>
	/// Changes made to this outside SetSoundIndex are detected in Update by comparing it with
	/// lastSoundIndex.
	/// </summary>
	public int soundIndex;
	public SoundListItem[] soundList = new SoundListItem[1];

	/// <summary>
	/// Set once every external audio component of the current item has finished loading; cleared
	/// when an item is selected or loading restarts.
	/// </summary>
	protected bool externalsCompleted;
	protected SoundListItem currentItem;
	protected int lastSoundIndex;
	/// <summary>
	/// Advances at speed 1 during play and stays at speed 0 when paused, so its state time serves
	/// as the playback clock.
	/// </summary>
	protected Animation leadAnimation;
	/// <summary>
	/// Set when the slider value differs from the animation time; consumed and cleared by
	/// SetSoundsTime during play.
	/// </summary>
	protected bool sliderThumbMoved;
	/// <summary>
	/// True only while a Fire1 press that began over the window is held, so only an active drag
	/// writes the slider value back to time.
	/// </summary>
	protected bool isDragging;

	public override void Awake ()
	{
		// Matching the index here stops the first Update from treating the initial index as a
		// change.
		lastSoundIndex = soundIndex;

		base.Awake();
	}

	public override void Start ()
	{
		CreateLeadAnimation();
	}

	public override void Update ()
	{
		// Runs only until loading finishes for the current item, so the setup below happens once
		// per selection.
		if(!externalsCompleted && currentItem != null)
		{
			externalsCompleted = AreExternalsCompleted();

			if(externalsCompleted)
			{
				SetupLength();

				// Setup and autoplay continue only when a longest sound is known, which
				// SetupLength assigns when it finds one.
				if(currentItem.longestSound)
				{
					SetupLeadAnimation(length);

					if(currentItem.autoplay)
						Play();
					else
						SetState(PlayerState.Paused);
				}
			}
		}

		if(lastSoundIndex != soundIndex)
			SetCurrentItem(soundIndex);

		base.Update();
	}

	public override void SetTime (float _time)
	{
		// Times outside the item's range are ignored; e.g. with start 2 and end 10, a request of
		// 11 changes nothing, while 10 is accepted.
		if(currentItem != null && leadAnimation != null && !(_time < currentItem.startTime) && !(_time > currentItem.endTime))
		{
			// Dropping any pending delayed resync stops it from overwriting the new position.
			CancelInvoke();

			leadAnimation[leadAnimation.clip.name].time = _time;

			for(int i = 0;i < currentItem.sounds.Length;i++)
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
					currentItem.sounds[i].time = _time;

			base.SetTime(_time);
		}
	}

	public override float GetRelativeTime ()
	{
		// Returns time measured from the item's start, e.g. time 7 with start 2 gives 5; returns 0
		// when no item is selected.
		float t = 0.0f;

		if(currentItem != null)
			t = time - currentItem.startTime;

		return(t);
	}

	public override bool HasItems ()
	{
		return(soundList.Length > 0);
	}

	public override void Play ()
	{
		if(currentItem != null && leadAnimation != null)
		{
			// Records whether at least one source with a clip started; only then does the clock
			// run and the play event fire.
			bool canPlay = false;

			CancelInvoke();

			for(int i = 0;i < currentItem.sounds.Length;i++)
			{
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
				{
					currentItem.sounds[i].Play();
					canPlay = true;
				}
			}

			if(canPlay)
			{
				leadAnimation[leadAnimation.clip.name].speed = 1.0f;

				UnmuteSound();
			}

			base.Play();

			if(canPlay)
				kService.events.DoSoundPlayerPlay(currentItem);
		}
	}

	public override void Pause ()
	{
		if(currentItem != null && leadAnimation != null)
		{
			CancelInvoke();

			// Speed 0 freezes the lead animation, so its time stays at the paused position.
			leadAnimation[leadAnimation.clip.name].speed = 0.0f;

			for(int i = 0;i < currentItem.sounds.Length;i++)
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
					currentItem.sounds[i].Pause();

			base.Pause();

			kService.events.DoSoundPlayerPause(currentItem);
		}
	}

	public override void Rewind ()
	{
		if(currentItem != null)
		{
			time = currentItem.startTime;
			// Matching lastTime to time keeps Content from seeing a change; the forced resync
			// below applies the jump even while playing.
			lastTime = currentItem.startTime;

			SetLeadAnimationTime();
			SetSoundsTime(true);
		}
	}

	public override void SetSoundIndex (object[] _params)
	{
		// Empty parameter arrays are ignored; the first element is converted to an int, so a
		// non-numeric string throws.
		if(_params.Length > 0)
		{
			soundIndex = System.Convert.ToInt32(_params[0]);
			
			SetCurrentItem(soundIndex);
		}
	}

	public override void ResetPlayer ()
	{
		CancelInvoke();

		base.ResetPlayer();

		ResetLeadAnimation();
		ResetListItems();
	}
	
	// PROTECTED METHODS AND FUNCTIONS:
	
	protected override void CreateLeadAnimation ()
	{
		// The instance's name includes this object's name, and the instance is registered with the
		// temporary helper.
		GameObject go = (GameObject)Instantiate(Resources.Load(kConstants.SOUND_PLAYER_LEAD_AMIMATION_PREFAB));

		if(go != null)
		{
			go.name = kConstants.SOUND_PLAYER_LEAD_AMIMATION_OBJECT + " (" + gameObject.name + ")";

			kService.temporary.Attach(go);
			
			leadAnimation = go.GetComponent<Animation>();
		}
		
		// A failure is only logged; leadAnimation then stays null, and Play, Pause, SetTime and
		// Content do nothing.
		if(go == null || leadAnimation == null)
			Debug.LogError(kLogMessages.ERR_SOUND_PLAYER_LEAD_ANIMATION_CREATE_FAILED, this);
	}

	protected override void SetCurrentItem(int itemIndex)
	{
		// externalsCompleted is cleared so that Update repeats the loading poll for the new item.
		if(currentItem != null)
			currentItem.ResetItem();

		currentItem = null;
		externalsCompleted = false;

		// Recorded even for an invalid index, so Update does not retry that index every frame.
		lastSoundIndex = itemIndex;

		if(HasItems() && (itemIndex >= 0 && itemIndex < soundList.Length))
		{
			SoundListItem item = soundList[soundIndex];

			currentItem = item;
			currentItem.ResetItem();

			LoadExternals();

			// An item without attached sound is still selected; only an error is logged.
			if(item == null || !item.HasSoundAttached())
				Debug.LogError(kLogMessages.ERR_SOUND_PLAYER_INVALID_ITEM, this);
		}
		else
			Debug.LogError(kLogMessages.ERR_SOUND_PLAYER_INVALID_INDEX, this);
	}
	
	protected override void ResetListItems ()
	{
		for(int i = 0;i < soundList.Length;i++)
			soundList[i].ResetItem();
	}

	protected override void ResetLeadAnimation ()
	{
		if(leadAnimation != null)
		{
			// Clears the curves and parks the state at time 0 with speed 0, so the clock stays
			// stopped until an item is set up.
			AnimationState clip = leadAnimation[leadAnimation.clip.name];

			leadAnimation.clip.ClearCurves();
			
			clip.time = 0f;
			clip.speed = 0f;
			clip.wrapMode = WrapMode.ClampForever;
			
			leadAnimation.Play();
		}
	}

	protected override void SetupLeadAnimation (float _length)
	{
		if(leadAnimation != null && currentItem != null)
		{
			AnimationState clip = leadAnimation[leadAnimation.clip.name];

			leadAnimation.clip.ClearCurves();
			
			// A flat curve on localPosition.x from 0 to _length gives the clip that duration
			// without moving anything; e.g. _length 8 lets the state time run from 0 to 8.
			leadAnimation.clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x",
			                            AnimationCurve.Linear(0f, 0f, _length, 0f));
			
			clip.time = currentItem.startTime;
			clip.speed = 0f;
			// ClampForever holds the state at its end instead of looping, so Content can compare
			// time against the end.
			clip.wrapMode = WrapMode.ClampForever;
			
			leadAnimation.Play();
		}
	}

	protected override void SetLeadAnimationTime ()
	{
		if(leadAnimation != null)
			leadAnimation[leadAnimation.clip.name].time = time;
	}

	protected override void SetupLength ()
	{
		SetLength(0f);

		if(currentItem != null)
		{
			AudioSource longest = currentItem.GetLongestSound();

			if(longest)
			{
				float clipLength = longest.clip.length;

				// The item's times are kept only when 0 <= start < end <= clip length; e.g. with a
				// 30 s clip, start 5 and end 20 give length 15, while end 40 falls back to the
				// full 30 s with start 0 and end 30.
				if(currentItem.startTime >= 0.0f && currentItem.endTime > 0.0f
				   && !(currentItem.startTime >= clipLength) && !(currentItem.endTime > clipLength)
				   && currentItem.startTime < currentItem.endTime)
				{
					SetLength(currentItem.endTime - currentItem.startTime);
				}
				else
				{
					SetLength(clipLength);

					currentItem.startTime = 0;
					currentItem.endTime = clipLength;
				}
				
				currentItem.longestSound = longest;
			}
		}

		// Length stays 0 when no source has a clip, and that case is logged as an error.
		if(length == 0)
			Debug.LogError(kLogMessages.ERR_SOUND_PLAYER_LENGTH, this);
	}

	protected override void SetSoundsTime (bool immediate)
	{
		// Seeks that are forced or made while paused apply at once; during play, only a slider
		// move schedules a delayed resync.
		if(state == PlayerState.Paused || immediate)
			SetSoundsTimeImmediate();
		else if(state == PlayerState.Playing && isGUIChanged && sliderThumbMoved)
		{
			SetSoundsTimeInvoked();

			sliderThumbMoved = false;
		}
	}

	protected override void SetSoundsTime ()
	{
		SetSoundsTime(false);
	}

	protected override void SetSoundsTimeInvoked ()
	{
		if(currentItem != null && currentItem.sounds.Length > 0)
		{
			for(int i = 0;i < currentItem.sounds.Length;i++)
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
					currentItem.sounds[i].Pause();

			// Sources pause while the user scrubs. Below 1 s, any pending resync is replaced by
			// one after 0.3 s; otherwise a 1 s resync is scheduled only if none is pending, so
			// continued dragging does not pile up calls. The calls name the method as a string, so
			// renaming SetSoundsTimeImmediate breaks them without a compile error.
			if(time < 1.0f)
			{
				CancelInvoke();
				Invoke("SetSoundsTimeImmediate", 0.3f);
			}
			else if(!IsInvoking("SetSoundsTimeImmediate"))
				Invoke("SetSoundsTimeImmediate", 1.0f);
		}
	}

	protected override void SetSoundsTimeImmediate ()
	{
		if(currentItem != null)
		{
			for(int i = 0;i < currentItem.sounds.Length;i++)
			{
				if(currentItem.sounds[i] && currentItem.sounds[i].clip)
				{
					// Stopping before seeking, and replaying only while playing, leaves paused
					// sources stopped at the new time.
					currentItem.sounds[i].Stop();
					currentItem.sounds[i].time = time;

					if(state == PlayerState.Playing)
						currentItem.sounds[i].Play();
				}
			}
		}
	}

	protected override bool AreExternalsCompleted ()
	{
		// Sources without an ExternalAudio component count as ready; the first incomplete one
		// makes the result false, and so does having no current item.
		bool retVal = true;

		if(currentItem != null)
		{
			for(int i = 0;i < currentItem.sounds.Length;i++)
			{
				if(currentItem.sounds[i])
				{
					ExternalAudio externalAudio = (ExternalAudio)currentItem.sounds[i].gameObject.GetComponent(typeof(ExternalAudio));

					if(externalAudio && !externalAudio.IsCompleted())
					{
						retVal = false;
						break;
					}
				}
			}
		}
		else
			retVal = false;

		return(retVal);
	}

	protected override void LoadExternals ()
	{
		externalsCompleted = false;

		if(currentItem != null)
		{
			for(int i = 0;i < currentItem.sounds.Length;i++)
			{
				if(currentItem.sounds[i])
				{
					ExternalAudio externalAudio = (ExternalAudio)currentItem.sounds[i].gameObject.GetComponent(typeof(ExternalAudio));
					
					if(externalAudio)
						externalAudio.Load(enabled);
				}
			}
		}
	}
	
	// GUI METHODS AND FUNCTIONS:

	protected override void Content (bool isRTL, Event _event)
	{
		base.Content(isRTL, _event);

		if(currentItem != null && leadAnimation != null)
		{
			if(externalsCompleted)
			{
				if(state == PlayerState.Playing || state == PlayerState.Paused)
				{
					// The button is drawn whenever showButton is set, but its click is handled
					// only when the window is opaque and the scene has started.
					if(showButton && GUILayout.Button(string.Empty, GetCurrentButtonStyle(isRTL)) && IsOpaque() && kGlobals.sceneStarted)
						DoButtonClick();
					
					if(showLabel)
					{
						// The time shown is relative to the item's start, e.g. time 12 with start
						// 2 shows 10.
						GUILayout.Label(FormatTime(time - currentItem.startTime), "Player Label Time");
						GUILayout.Label("/", "Player Label Slash");
						GUILayout.Label(FormatTime(length), "Player Label Length");
					}
					
					// The slider reads the lead animation's time, so it advances with the clock
					// during play.
					float sliderValue = leadAnimation[leadAnimation.clip.name].time;
					float buffer = GUILayout.HorizontalSlider(sliderValue, currentItem.startTime, currentItem.endTime, "Player Slider", "Player Slider Thumb");
					
					if(buffer != sliderValue)
						sliderThumbMoved = true;
					
					// Dragging ends when Fire1 is up and the pointer is outside the window; it
					// begins on a Fire1 press unless the pointer is over a text hint.
					if(!IsMouseOverWindow() && !Input.GetButton("Fire1"))
						isDragging = false;
					else if(Input.GetButtonDown("Fire1") && !k.textHint.IsMouseOverTextHint())
						isDragging = true;

					if(kGlobals.sceneStarted)
					{
						// While dragging, the slider value becomes the new time; otherwise time
						// follows the clock and lastTime is matched, so no resync is triggered.
						if(IsOpaque() && isDragging)
							time = buffer;
						else
						{
							time = sliderValue;
							lastTime = sliderValue;
						}
					}
					
					// A changed time moves the clock and resyncs the sources, with a delay during
					// play.
					if(lastTime != time)
					{
						lastTime = time;
						
						SetLeadAnimationTime();
						SetSoundsTime();
					}
					
					// At the end during play, loop or autorewind jumps back to the start;
					// autorewind without loop then pauses there, and with neither set the player
					// pauses at the end.
					if(state == PlayerState.Playing && time >= currentItem.startTime + length)
					{
						if(currentItem.loop || currentItem.autorewind)
						{
							time = currentItem.startTime;
							lastTime = currentItem.startTime;

							SetLeadAnimationTime();
							SetSoundsTime(true);
							
							if(currentItem.autorewind && !currentItem.loop)
							{
								Pause();
								ResetVisibility();
							}
						}
						else
						{
							Pause();
							ResetVisibility();
						}
					}

					// The stored flag feeds SetSoundsTime's check on the next seek, and any GUI
					// change restarts the uptime timer.
					isGUIChanged = GUI.changed;

					if(isGUIChanged)
						ResetUptimeTimer();
				}
				else
				{
					// Outside the playing and paused states, an inert placeholder at zero is drawn
					// and its button click is ignored.
					GUILayout.Button(string.Empty, GetCurrentButtonStyle(isRTL));

					GUILayout.Label(FormatTime(0), "Player Label Time");
					GUILayout.Label("/", "Player Label Slash");
					GUILayout.Label(FormatTime(0), "Player Label Length");
					
					GUILayout.HorizontalSlider(0, 0, 0, "Player Slider", GUIStyle.none);
				}
			}
			else
			{
				GUILayout.Button(string.Empty, GetCurrentButtonStyle(isRTL));

				GUILayout.Label(FormatTime(0), "Player Label Time");
				GUILayout.Label("/", "Player Label Slash");
				GUILayout.Label(FormatTime(0), "Player Label Length");

				GUILayout.HorizontalSlider(0, 0, 0, "Player Slider", GUIStyle.none);
			}
		}
	}

	protected override void DoButtonClick ()
	{
		base.DoButtonClick();

		if(currentItem != null)
		{
			if(state == PlayerState.Playing)
				Pause();
			else if(state == PlayerState.Paused)
			{
				// Pressing play at or past the end rewinds first, so playback restarts from the
				// item's start.
				if(time >= currentItem.startTime + length)
					Rewind();

				Play();
			}
		}

		ResetUptimeTimer();
	}

	// EVENT METHODS AND FUNCTIONS:

	public override void OnDisable ()
	{
		ResetPlayer();

		base.OnDisable();
	}

	public override void OnEnable ()
	{
		base.OnEnable();
		
		// Reselecting the item restarts external loading, followed by the setup in Update.
		if(HasItems())
			SetCurrentItem(soundIndex);
	}

	public override void OnLanguageChanged (object[] _params)
	{
		// Resetting and then reselecting the item restarts external loading and the setup that
		// follows it in Update.
		ResetPlayer();

		if(HasItems())
		{
			SetCurrentItem(soundIndex);
			ResetVisibility();
		}
	}
	
	public override IEnumerator OnApplicationFocus (bool focusStatus)
	{
		// Acts at the end of the frame. On focus loss it saves the state, pauses and resyncs the
		// sources at once; on regain, play resumes only if the player was playing before.
		yield return new WaitForEndOfFrame();
		
		if(focusStatus)
		{
			if(stateOnFocusLost == PlayerState.Playing)
				Play();
		}
		else
		{
			stateOnFocusLost = state;
			Pause();
			SetSoundsTimeImmediate();
		}
	}
}
