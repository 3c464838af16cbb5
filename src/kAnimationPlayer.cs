/*
 * Plays one AnimationListItem at a time, keeping its Animation states and AudioSources at a shared
 * player time, and draws a play button, time labels and a seek slider. Choosing an item
 * (SetCurrentItem, called from OnEnable, a language change, or Update when animationIndex changes)
 * resets the item, fixes its playable window through SetupLength and starts loading any
 * ExternalAudio on its sounds. Update waits until those loads finish or forcePlay is set, then
 * autoplays or pauses, and later re-seeks when player time runs ahead of the animation. Content
 * reads the longest animation's time on each GUI pass, applies slider drags and handles
 * end-of-window rewind, loop or pause. Hint, draw tool and focus events pause and resume through
 * flags that remember what caused the pause.
 */
using RenderSharp;
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using Debug = RenderSharp.Debug;

[AddComponentMenu("Teltatix Assets NG/Players/AnimationPlayer")]
[Serializable]
public class kAnimationPlayer : kPlayer
    {
        /// <summary>
        /// When false, OnHintShow and OnHintHide leave playback alone.
        /// </summary>
        public bool pausableByHint=true;
        /// <summary>
        /// Index into animationList of the item to play; Update notices a change by comparing it
        /// with lastAnimationIndex.
        /// </summary>
        public int animationIndex=0;
        public AnimationListItem[] animationList=new AnimationListItem[1];

        /// <summary>
        /// Becomes true once every ExternalAudio of the current item reports completed, or
        /// forcePlay is set; Play does nothing while it is false, and SetCurrentItem and
        /// LoadExternals clear it.
        /// </summary>
        protected bool externalsCompleted=false;
        protected AnimationListItem currentItem=null;
        /// <summary>
        /// The index last passed to SetCurrentItem, used by Update to detect a new animationIndex.
        /// </summary>
        protected int lastAnimationIndex;
        /// <summary>
        /// These two flags record that a hint or the draw tool caused the pause, so only the
        /// matching release resumes play; Play clears both.
        /// </summary>
        protected bool pausedByHint=false;
        protected bool pausedByDrawTool=false;
        /// <summary>
        /// Set by Content when the slider value differs from the animation time; SetSoundsTime
        /// consumes it to start a delayed sound re-seek.
        /// </summary>
        protected bool sliderThumbMoved=false;
        protected bool resetPlayerOnDisable=true;
        /// <summary>
        /// True while Fire1 is held over the window; while set, Update skips its drift correction
        /// and Content takes the time from the slider.
        /// </summary>
        protected bool isDragging=false;
        /// <summary>
        /// Lets Update treat external loads as finished even when they are not; it is cleared once
        /// the item has started.
        /// </summary>
        protected bool forcePlay=false;
        protected bool fullScreenMode=false;
        /// <summary>
        /// Lower bound that uptime is clamped to when full screen mode is switched on.
        /// </summary>
        protected float animPlayerUptime=4f;
        protected float soundTime=0f;
        protected float animationTime=0f;
        /// <summary>
        /// How far player time may lead the first animation's state time before Update re-seeks
        /// everything.
        /// </summary>
        protected float timeDifferenceThreshold=0.5f;
        /// <summary>
        /// tempCurrentTime holds the longest animation's state time and tempTime the slider value
        /// within one Content pass.
        /// </summary>
        protected float tempCurrentTime=0f;
        protected float tempTime;

        /// <summary>
        /// lastAnimationIndex is copied first so the first Update does not treat the starting index
        /// as a change.
        /// </summary>
        public override void Awake()
        {
                 lastAnimationIndex=animationIndex;
                 ResetPlayer();
                 base.Awake();
        }

        public override void  Update()
        {
                  // In full screen mode any mouse movement restarts the uptime timer and shows the
                  // player again, except while drawing, taking screenshots or in VR.
                  if(fullScreenMode)
                  {
                           if(Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
                           {
                                     if(!k.drawTool.GetQueuedDrawMode() && !k.drawTool.IsTakingScreenshot()
                                     && !k.screenshotTool.IsTakingScreenshot() && !kGlobals.vr)
                                     {
                                               ResetUptimeTimer();
                                               if(kGlobals.fullScreen)
                                               {
                                                           Show();
                                               }
                                     }
                           }
                  }

                  // Runs each frame until the current item's loads finish; SetCurrentItem clears
                  // externalsCompleted, so the check starts over for each new item.
                  if(!externalsCompleted && currentItem != null)
                  {
                            externalsCompleted=AreExternalsCompleted()?true:forcePlay;

                            if(externalsCompleted)
                            {
                                      // Speed is player length over sound length: a 10 s window
                                      // with a 20 s longest sound gives 0.5, so the animation runs
                                      // at half speed and ends with the sound.
                                      if(currentItem.adjustSpeedToLongestSound)
                                      {
                                                var longestSound = currentItem.GetLongestSound();
                                                if(longestSound)
                                                {
                                                          var length = longestSound.clip.length;
                                                          // A zero or negative clip length falls back to speed
                                                          // 1 instead of dividing by zero.
                                                          currentItem.speed=length<=0?1f:this.length/length;
                                                          
                                                }
                                      }

                                      if(currentItem.autoplay)
                                      {
                                                Play();
                                                //better display of line-by-line display of text without touching
                                                //infopage append mode
                                                if(!k.audioListener.HasNarration(kData.language.id))
                                                {
                                                          // The info page is opened only when there is no
                                                          // narration for the current language, info exists
                                                          // and is visible, and at least one sound with a clip
                                                          // carries an ExternalAudio outside VR; break stops
                                                          // after the first match.
                                                          if(k.infoPage.HasInfo() && kGlobals.infoVisible)
                                                          {
                                                                    for(int index=0; index <  currentItem.sounds.Length; index++)
                                                                    {
                                                                              if(currentItem.sounds[index] && currentItem.sounds[index].clip 
                                                                              && currentItem.sounds[index].GetComponent(typeof(ExternalAudio)) != null 
                                                                              && !kGlobals.vr
                                                                              )
                                                                              {
                                                                                  k.pageManager.ShowPage(PageType.Info);
                                                                                  break;
                                                                              }
                                                                    }
                                                          }
                                                }
                                      }
                                      else
                                      {
                                                // Without autoplay the player waits in Paused,
                                                // unless something already started it.
                                                if(!this.IsPlaying())
                                                {
                                                          this.SetState(PlayerState.Paused);
                                                }
                                      }

                                      // Rewinding after Play makes playback start at the item's
                                      // startTime, and the immediate sound seek restarts sounds
                                      // there.
                                      Rewind();

                                      // Cleared so the next item waits for its own loads.
                                      forcePlay=false;
                            }
                            else if(state != PlayerState.Downloading) 
                            {
                                      // While loads are pending the animations are frozen with
                                      // speed 0 and rewound; the state check makes this happen
                                      // once rather than on every frame.
                                      SetAnimationsSpeed(0);
                                      Rewind();
                                      SetState(PlayerState.Downloading);
                            }
                  }

                  if(lastAnimationIndex != animationIndex)
                  {
                            // Switching items happens here, so SetAnimationIndex only has to store
                            // the new index.
                            SetCurrentItem(animationIndex);
                  }

                  // Drift correction is skipped while the GUI changed or a drag is active, so it
                  // does not fight a slider seek.
                  if(currentItem != null && !isGUIChanged && !isDragging)
                  {
                            if(currentItem.animations.Length>0)
                            {
                                   // Only the first animation's clip state is read as the
                                   // reference time.
                                   animationTime=currentItem.animations[0][currentItem.animations[0].clip.name].time;
                            }

                            if(currentItem.sounds.Length > 0)
                            {
                                   soundTime=time;

                                   // Only player time running ahead is corrected: with time 3.2,
                                   // animation 2.5 and threshold 0.5, 3.2 > 3.0, so everything is
                                   // seeked to 3.2; a player behind the animation is left alone.
                                   if(!(soundTime <= animationTime+timeDifferenceThreshold))
                                   {
                                              SetTime(soundTime);
                                   }
                            }
                  }

                  base.Update();
        }

        public override void  ResetPlayer()
        {
                  // Pending delayed sound re-seeks are cancelled first so none fires after the
                  // reset.
                  CancelInvoke();
                  base.ResetPlayer();
                  ResetListItems();
                  pausedByHint=false;
        }

        public override void  SetResetPlayerOnDisable(System.Object[] _params)
        {
                  //The first parameter contains boolean value
                  bool resetOnDisable=RuntimeServices.UnboxBoolean(_params[0]);
                  resetPlayerOnDisable=resetOnDisable;
        }

        /// <summary>
        /// Times outside the item's [startTime, endTime] window, or with no item, are ignored
        /// entirely.
        /// </summary>
        public override void  SetTime(float _time)
        {
             if(currentItem!=null && _time>=currentItem.startTime && _time<=currentItem.endTime)
             {
                  int i=0;

                  // Cancels any delayed re-seek so it does not overwrite this position later.
                  CancelInvoke();

                  for(i=0; i < currentItem.animations.Length; i++)
                  {
                           if(currentItem.animations[i] && currentItem.animations[i].clip)
                           {
                                    currentItem.animations[i][currentItem.animations[i].clip.name].time=_time;
                           }
                  }

                  for(i=0; i < currentItem.sounds.Length; i++)
                  {
                           if(currentItem.sounds[i] && currentItem.sounds[i].clip)
                           {
                                     // Sound time is animation time over speed: at speed 0.5,
                                     // animation time 4 maps to sound time 8.
                                     float s_time=_time/currentItem.speed;

                                     // A non-looping sound is clamped to its clip length: time 12
                                     // on a 10 s clip becomes 10.
                                     currentItem.sounds[i].time=s_time <= currentItem.sounds[i].clip.length || currentItem.sounds[i].loop?s_time:currentItem.sounds[i].clip.length;
                           }
                  }

                  base.SetTime(_time);
             }
        }

        public override float GetRelativeTime()
        {
                  float relativeTime=0;

                  if(currentItem != null)
                  {
                            // Time within the window, e.g. startTime 2 and time 5 give 3; it stays
                            // 0 with no current item.
                            relativeTime=time-currentItem.startTime;
                  }

                  return relativeTime;
        }

        public override bool HasItems()
        {
                  // True as soon as the list is non-empty, even if its entries are null.
                  return animationList.Length>0;
        }

        public override void  Show()
        {
                 // Showing the player takes the view out of full screen when it is in full screen
                 // mode outside VR.
                 base.Show();

                 if(fullScreenMode && kGlobals.fullScreen && !kGlobals.vr)
                 {
                          k.control.SetFullScreen(false);
                 }
        }

        public override void  Play()
        {
                  // Does nothing with no item or while external loads are pending.
                  if(currentItem!=null && externalsCompleted)
                  {
                            int i=0;
                            bool soundVerified=false;
                            
                            for(i=0; i <  currentItem.animations.Length; i++)
                            {
                                      currentItem.animations[i].Play();        
                            }

                            // Playing at or past the window end starts over: with startTime 2 and
                            // length 4, any time ≥ 6 is rewound first.
                            if(time >= (currentItem.startTime+length))
                            {
                                      Rewind();
                            }

                            // Drops a pending delayed re-seek so it does not restart sounds at an
                            // old time.
                            CancelInvoke();

                            SetAnimationsSpeed(currentItem.speed);

                            for(i=0; i <  currentItem.sounds.Length; i++)
                            {
                                    if(currentItem.sounds[i] && currentItem.sounds[i].clip)
                                    {
                                              currentItem.sounds[i].Play();

                                              soundVerified=true;
                                    }
                            }

                            // Sound is unmuted only when at least one source with a clip was
                            // started.
                            if(soundVerified)
                            {
                                      UnmuteSound();
                            }

                            pausedByHint=false;
                            pausedByDrawTool=false;

                            base.Play();

                            k.events.DoAnimationPlayerPlay(currentItem);
                  }
        }

        /// <summary>
        /// Animations are frozen by setting their state speed to 0 rather than stopping them, so
        /// their time is kept for resuming; sounds are paused so their position is kept too.
        /// </summary>
        public override void  Pause()
        {
                  if(currentItem!=null)
                  {
                            int i=0;
                            CancelInvoke();

                            for(i=0; i <  currentItem.animations.Length; i++)
                            {
                                      if(currentItem.animations[i] && currentItem.animations[i].clip)                                
                                      {
                                             currentItem.animations[i][currentItem.animations[i].clip.name].speed=0;
                                      }
                            }

                            for(i=0; i < currentItem.sounds.Length; i++)
                            {
                                      if(currentItem.sounds[i] && currentItem.sounds[i].clip)
                                      {
                                                currentItem.sounds[i].Pause();
                                      }
                            }

                            // Pause clears pausedByHint, so OnHintShow sets the flag only after
                            // calling Pause.
                            pausedByHint=false;

                            base.Pause();

                            k.events.DoAnimationPlayerPause(currentItem);
                  }
        }

        /// <summary>
        /// lastTime is set along with time so Content sees no change and does not seek a second
        /// time.
        /// </summary>
        public override void  Rewind()
        {
                 if(currentItem!=null)
                 {
                           time=currentItem.startTime;
                           lastTime=currentItem.startTime;
                           SetAnimationsTime();
                           // Immediate mode re-seeks the sounds whatever the state is.
                           SetSoundsTime(true);
                 }
        }

        public override void  HideAndKeepEnabled()
        {
                  // Hiding is skipped while the mouse or a touch is over the tool bar or the
                  // control bar.
                  if(!k.toolBar.IsMouseOverBar() && !k.toolBar.IsTouchOverBar() && 
                  !k.controlBar.IsMouseOverBar() && !k.controlBar.IsTouchOverBar())
                  {
                            base.HideAndKeepEnabled();

                            // In full screen mode, hiding the player also switches the view to
                            // full screen.
                            if(fullScreenMode)
                            {
                                  k.control.SetFullScreen(true);
                            }
                  }
        }

        public override void  ResetVisibility()
        {
                 base.ResetVisibility();

                 // Resetting visibility leaves full screen outside VR.
                 if(fullScreenMode && !kGlobals.vr)
                 {
                           k.control.SetFullScreen(false);
                 }
        }

        public override void SetAnimationIndex(System.Object[] _params)
        {
              /* The first parameter contains animation index */
              if(_params.Length>0)
              {
                       animationIndex=RuntimeServices.UnboxInt32(_params[0]);
              }

              //force show full screen animplayer if window-loght is visible & show narration is on
              if(!kGlobals.fullScreen && 
              k.controlButtons && k.controlButtons.GetCurrentButton()!=null && k.controlButtons.GetCurrentButton().style == ControlButtonStyle.NarrAnim)
              {
                       fullScreenMode=true;
                       // Uptime is raised to at least animPlayerUptime: 2 becomes 4, while 10
                       // stays 10.
                       uptime=Mathf.Clamp(uptime, animPlayerUptime,kConstants.VERY_LARGE_INT);
              }
              else
              {
                       fullScreenMode=false;
              }
        }

        public virtual void  SetupLength()
        {
              // Length starts at 0, so an item without a usable animation keeps 0 and logs an
              // error below.
              SetLength(0f);

              if(currentItem != null)
              {
                        Animation lAnimation=currentItem.GetLongestAnimation();

                        if(lAnimation)
                        {
                                var length=lAnimation[lAnimation.clip.name].length;

                                // An invalid window falls back to the whole clip: on an 8 s clip,
                                // start 2 and end 10 becomes 0–8 with length 8, while start 2 and
                                // end 6 is kept and gives length 4.
                                if(currentItem.startTime < 0 || currentItem.endTime <= 0 || 
                                currentItem.startTime >= length || currentItem.endTime > length || 
                                currentItem.startTime >= currentItem.endTime)
                                {
                                          SetLength(length);
                                          currentItem.startTime=0;
                                          currentItem.endTime=length;
                                }
                                else
                                {
                                          SetLength(currentItem.endTime-currentItem.startTime);
                                }

                                // Content draws the full controls only when longestAnimation is
                                // set.
                                currentItem.longestAnimation=lAnimation;
                        }
              }

              if(length == 0)
              {
                        Debug.LogError(kLogMessages.ERR_ANIMATION_PLAYER_LENGTH,this);
              }
        }

        protected override void  SetCurrentItem(int itemIndex)
        {
              if(currentItem!=null)
              {
                        // The previous item is reset so its sounds stop and rewind before the
                        // switch.
                        currentItem.ResetItem();
              }

              currentItem=null;
              externalsCompleted=false;
              pausedByHint=false;
              // Updated even for an invalid index, so Update does not call this again on every
              // frame.
              lastAnimationIndex=itemIndex;

              if(HasItems() && itemIndex >= 0 && itemIndex < animationList.Length)
              {
                        AnimationListItem item=animationList[animationIndex];
                        currentItem=item;
                        // The order matters: the item is reset, then SetupLength sets its window
                        // and length, then the loads of its external sounds start.
                        currentItem.ResetItem();

                        SetupLength();
                        LoadExternals();

                        if(item == null || !item.HasAnimationAttached())
                        {
                                Debug.LogError(kLogMessages.ERR_ANIMATION_PLAYER_INVALID_ITEM,this);
                        }
              }
              else
              {
                        Debug.LogError(kLogMessages.ERR_ANIMATION_PLAYER_INVALID_INDEX,this);
              }
        }

        /// <summary>
        /// Resets every entry, including its window; ResetListItemSounds below only stops and
        /// rewinds the sounds, leaving the windows as they are.
        /// </summary>
        protected override void  ResetListItems()
        {
                  for(int i=0; i < animationList.Length; i++)
                  {
                            animationList[i].ResetItem();
                  }
        }

        protected override void  ResetListItemSounds()
        {
                  for(int i=0; i < animationList.Length; i++)
                  {
                            animationList[i].ResetSounds();
                  }
        }

        protected override void  SetAnimationsTime()
        {
             // Copies player time into every animation's clip state; nothing happens with no
             // current item.
             if(currentItem != null)
             {
                  for(int i=0; i < currentItem.animations.Length; i++)
                  {
                             if(currentItem.animations[i] && currentItem.animations[i].clip)
                             {
                                           currentItem.animations[i][currentItem.animations[i].clip.name].time=time;
                             }
                  }
             }
        }

        /// <summary>
        /// A speed of 0 freezes the animations, as done while loading; the value is applied to
        /// every animation with a clip.
        /// </summary>
        public override void  SetAnimationsSpeed(float speed)
        {
              int i=0;

              for(i=0; i < currentItem.animations.Length; i++)
              {
                        if(currentItem.animations[i] && currentItem.animations[i].clip)
                        {
                                currentItem.animations[i][currentItem.animations[i].clip.name].speed=speed;
                        }
              }
        }

        protected override void  SetSoundsTime(bool immediate)
        {
                // Paused or immediate calls seek the sounds at once; while playing, only a slider
                // move starts a delayed re-seek; otherwise the sounds keep running.
                if(state == PlayerState.Paused || immediate)
                {
                         SetSoundsTimeImmediate();
                }
                else if(state == PlayerState.Playing && isGUIChanged && sliderThumbMoved)
                {
                         SetSoundsTimeInvoked();

                         // Cleared so the next pass does not start another re-seek unless the
                         // thumb moves again.
                         sliderThumbMoved=false;
                }
        }

        protected override void  SetSoundsTime()
        {
                  SetSoundsTime(false);
        }

        /// <summary>
        /// Sounds are paused during a drag and their seek is delayed, so they are not restarted on
        /// every slider step.
        /// </summary>
        protected override void  SetSoundsTimeInvoked()
        {
                if(currentItem != null && currentItem.sounds.Length > 0)
                {
                         for(int i=0; i < currentItem.sounds.Length; i++)
                         {
                                  if(currentItem.sounds[i] && currentItem.sounds[i].clip)
                                  {
                                              currentItem.sounds[i].Pause();
                                  }
                         }

                         // Near the start (time under 1) the 0.3 s timer is restarted on each
                         // call; later a 1 s re-seek is scheduled only if none is pending, so a
                         // continuing drag does not push it back.
                         if(time < 1)
                         {
                                  // CancelInvoke removes every pending invoke on this component,
                                  // not only the sound re-seek.
                                  CancelInvoke();

                                  Invoke("SetSoundsTimeImmediate",0.3f);
                         }
                         else
                         {
                                 if(!IsInvoking("SetSoundsTimeImmediate"))
                                 {
                                               Invoke("SetSoundsTimeImmediate",1f);
                                 }
                         }
                }
        }

        /// <summary>
        /// Each sound is stopped, seeked to the player time mapped by speed and clamped as in
        /// SetTime, and played again only while the state is Playing, so paused sounds stay stopped
        /// at the new position.
        /// </summary>
        protected override void  SetSoundsTimeImmediate()
        {
                 if(currentItem != null)
                 {
                          for(int i=0; i < currentItem.sounds.Length; i++)
                          {
                                  if(currentItem.sounds[i] && currentItem.sounds[i].clip)
                                  {
                                            currentItem.sounds[i].Stop();

                                            float s_time=time/currentItem.speed;

                                            currentItem.sounds[i].time=s_time <= currentItem.sounds[i].clip.length || currentItem.sounds[i].loop?s_time:currentItem.sounds[i].clip.length;

                                            if(state == PlayerState.Playing) 
                                            {
                                                     currentItem.sounds[i].Play();
                                            }
                                  }
                          }
                 }
        }

        protected override bool  AreExternalsCompleted()
        {
                 // Returns false with no current item; sounds without an ExternalAudio count as
                 // ready, and the first unfinished load ends the scan.
                 bool _state=true;

                 if(currentItem != null)
                 {
                          for(int i=0; i < currentItem.sounds.Length; i++)
                          {
                                  if(currentItem.sounds[i])
                                  {
                                            ExternalAudio externalAudio=(ExternalAudio)currentItem.sounds[i].gameObject.GetComponent(typeof(ExternalAudio));

                                            if(externalAudio && !externalAudio.IsCompleted())
                                            {
                                                        _state=false;
                                                        break;
                                            }
                                  }
                          }
                 }
                 else
                 {
                         _state=false;
                 }

                 return _state;
        }

        protected override void  LoadExternals()
        {
                 // Clears externalsCompleted so Update waits again, then asks each ExternalAudio
                 // to load, passing whether this component is enabled.
                 externalsCompleted=false;

                 if(currentItem != null)
                 {
                            for(int i=0; i < currentItem.sounds.Length; i++)
                            {
                                     if(currentItem.sounds[i])
                                     {
                                             ExternalAudio externalAudio=(ExternalAudio)currentItem.sounds[i].gameObject.GetComponent(typeof(ExternalAudio));

                                             if(externalAudio)
                                             {
                                                       externalAudio.Load(this.enabled);
                                             }
                                     }
                            }
                 }
        }

        protected override void  Content(bool isRTL, Event _event)
        {
              base.Content(isRTL,_event);

              // Runs during GUI layout; nothing is drawn until the current item has a longest
              // animation.
              if(currentItem!=null && currentItem.longestAnimation)
              {
                      // The full controls appear only once loads are done and the player is
                      // playing or paused; otherwise zeroed placeholders are drawn.
                      if(externalsCompleted && (state == PlayerState.Playing || state == PlayerState.Paused))
                      {
                                          if(showButton)
                                          {
                                                // A click acts only when the player is opaque and
                                                // the scene has started.
                                                if(GUILayout.Button(string.Empty,GetCurrentButtonStyle(isRTL)) && IsOpaque() && kGlobals.sceneStarted)
                                                {
                                                       DoButtonClick();
                                                }
                                          }

                                          if(showLabel)
                                          {
                                                    // Labels are divided by speed to show time on the
                                                    // sound's scale: 3 s elapsed at speed 0.5 shows as 6
                                                    // s.
                                                    GUILayout.Label(FormatTime((time-currentItem.startTime)/currentItem.speed),"Player Label Time");
                                                    GUILayout.Label("/","Player Label Slash");
                                                    GUILayout.Label(FormatTime(this.length/currentItem.speed),"Player Label Length");
                                          }

                                          // The longest animation's clip-state time drives both
                                          // the slider and the player time.
                                          tempCurrentTime=currentItem.longestAnimation[currentItem.longestAnimation.clip.name].time;

                                          tempTime=GUILayout.HorizontalSlider(tempCurrentTime,currentItem.startTime,currentItem.endTime,"Player Slider","Player Slider Thumb");

                                          // Any difference between the slider value and the
                                          // animation time counts as a thumb move.
                                          if(tempTime!=tempCurrentTime)
                                          {
                                                    sliderThumbMoved=true;
                                          }

                                          // Releasing outside the window ends a drag; pressing
                                          // Fire1 starts one unless the mouse is over the text
                                          // hint.
                                          if(!IsMouseOverWindow() && !Input.GetButton("Fire1"))
                                          {
                                                    isDragging=false;
                                          }
                                          else if(Input.GetButtonDown("Fire1") && !k.textHint.IsMouseOverTextHint())
                                          {
                                                    isDragging=true;
                                          }

                                          if(kGlobals.sceneStarted)
                                          {
                                                    // While dragging, the slider value becomes the
                                                    // player time; otherwise time and lastTime follow
                                                    // the animation, so no seek is triggered.
                                                    if(IsOpaque() && isDragging)
                                                    {
                                                              time=tempTime;
                                                    }
                                                    else
                                                    {
                                                              time=tempCurrentTime;
                                                              lastTime=tempCurrentTime;
                                                    }
                                          }

                                          // A changed time, which here comes from a drag, re-seeks
                                          // animations and sounds and re-enables the animation
                                          // states.
                                          if(lastTime!=time)
                                          {
                                                    lastTime=time;

                                                    SetAnimationsTime();
                                                    SetSoundsTime();
                                                    EnableAnimations();
                                          }

                                          // End of window while playing: with startTime 2 and
                                          // length 4 this fires once time reaches 6.
                                          if(state == PlayerState.Playing && time >= (currentItem.startTime+length))
                                          {
                                                    if(currentItem.loop || currentItem.autorewind)
                                                    {
                                                              time=currentItem.startTime;
                                                              lastTime=currentItem.startTime;

                                                              SetAnimationsTime();
                                                              SetSoundsTime(true);

                                                              // Autorewind without loop rewinds and then pauses;
                                                              // loop keeps playing from the start.
                                                              if(currentItem.autorewind && !currentItem.loop)
                                                              {
                                                                        Pause();
                                                                        ResetVisibility();
                                                              }
                                                    }
                                                    else
                                                    {
                                                              // With neither loop nor autorewind the player pauses
                                                              // at the end position.
                                                              Pause();
                                                              ResetVisibility();
                                                    }
                                          }

                                          if(state == PlayerState.Paused && time >= (currentItem.startTime+length))
                                          {
                                                     // While paused at or past the end, Pause is called
                                                     // again on each pass, freezing the states once more
                                                     // and raising the pause event again.
                                                     Pause();
                                          }
                                          
                                          // GUI.changed is saved so Update skips drift correction
                                          // on the next frame, and the uptime timer restarts.
                                          isGUIChanged = GUI.changed;

                                          if(isGUIChanged)
                                          {
                                                    ResetUptimeTimer();
                                          }
                      }
                      else
                      {
                                          // The placeholder button's click result is ignored, and
                                          // the slider has a zero range.
                                          GUILayout.Button(string.Empty,GetCurrentButtonStyle(isRTL));
                                          GUILayout.Label(FormatTime(0),"Player Label Time");
                                          GUILayout.Label("/","Player Label Slash");
                                          GUILayout.Label(FormatTime(0),"Player Label Length");
                                          GUILayout.HorizontalSlider(0,0,0,"Player Slider",GUIStyle.none);
                      }
              }
        }

        /// <summary>
        /// Works on animationList[animationIndex] rather than currentItem; for each animation whose
        /// default-clip state is disabled, that state is enabled and every other state on the
        /// object is disabled.
        /// </summary>
        public override void  EnableAnimations()
        {
                  for(int i=0; i < animationList[animationIndex].animations.Length; i++)
                  {
                            Animation anim=animationList[animationIndex].animations[i];

                            if(!anim[anim.clip.name].enabled)
                            {
                                       foreach (AnimationState state in anim)
                                       {
                                                  if(state.clip == anim.clip)
                                                  {
                                                            state.enabled=true;
                                                  }
                                                  else
                                                  {
                                                            state.enabled=false;
                                                  }
                                       }
                            }
                  }
        }

        protected override void  DoButtonClick()
        {
                 // Toggles between Playing and Paused; in any other state, such as Downloading,
                 // only the uptime timer restarts.
                 base.DoButtonClick();

                 if(currentItem != null)
                 {
                            if(state == PlayerState.Playing)
                            {
                                    Pause();
                            }
                            else if(state == PlayerState.Paused)
                            {
                                    Play();
                            }
                 }

                 ResetUptimeTimer();
        }

        public override void  PlayWithoutNarration()
        {
        }

        public override void  OnDisable()
        {
                    // Either fully resets the player or only stops and rewinds the sounds of every
                    // item, keeping the current time state.
                    if(resetPlayerOnDisable)
                    {
                               ResetPlayer();
                    }
                    else
                    {
                               ResetListItemSounds();
                    }

                    // Leaves full screen when the player is switched off while in full screen mode
                    // outside VR.
                    if(fullScreenMode && k.control && !kGlobals.vr)
                    {
                             k.control.SetFullScreen(false);
                    }

                    fullScreenMode=false;

                    base.OnDisable();
        }

        public override void  OnEnable()
        {
                   // The item is chosen again on each enable, so its external loads start again.
                   base.OnEnable();

                   if(HasItems())
                   {
                            SetCurrentItem(animationIndex);
                   }

                   // Uses the same full screen rule as SetAnimationIndex.
                   if(!kGlobals.fullScreen && k.controlButtons && k.controlButtons.GetCurrentButton()!=null
                   && k.controlButtons.GetCurrentButton().style == ControlButtonStyle.NarrAnim)
                   {
                                 fullScreenMode=true;
                                 uptime=Mathf.Clamp(uptime, animPlayerUptime,kConstants.VERY_LARGE_INT);
                   }
        }

        public override void  OnLanguageChanged(System.Object[] _params)
        {
                 // A disabled player does nothing here; it picks the item again in OnEnable.
                 if(this.enabled)
                 {
                             //Stop current item sounds before language changed
                             if(currentItem != null)
                             {
                                      for(int i=0; i < currentItem.sounds.Length; i++)
                                      {
                                              currentItem.sounds[i].clip=null;
                                      }
                             }

                             ResetPlayer();

                             /*  We need to setup current item after ResetPlayer() to match the item index */
                             if(HasItems())
                             {
                                      SetCurrentItem(animationIndex);

                                      ResetVisibility();
                             }
                 }
        }

        public override void  OnHintShow(System.Object[] _params)
        {
                 // Pauses only a playing player; the flag is set after Pause because Pause clears
                 // it.
                 if(this.IsPlaying() && pausableByHint)
                 {
                           Pause();
                           ResetVisibility();
                           pausedByHint=true;
                 }
        }

        public override void  OnHintHide(System.Object[] _params)
        {
                 // Resumes only a player that is still paused and that a hint paused.
                 if(this.IsPaused() && pausedByHint && pausableByHint)
                 {
                           Play();
                           pausedByHint=false;
                 }
        }

        public override IEnumerator  OnApplicationFocus(bool focusStatus)
        {
                 // Waits until the end of the frame before acting on the focus change.
                 yield return new WaitForEndOfFrame();

                 if(focusStatus)
                 {
                           if(stateOnFocusLost == PlayerState.Playing)
                           {
                                     Play();
                           }
                 }
                 else
                 {
                           // On focus loss the state is saved before Pause changes it, and the
                           // sounds are seeked at once to the player time; on regain, play resumes
                           // only if it was Playing.
                           stateOnFocusLost=state;
                           Pause();

                           SetSoundsTimeImmediate();
                 }
        }

        public override void  OnLogoClick(System.Object[] _params)
        {
                   //The first parameter contains boolean argument
                   bool restored=RuntimeServices.UnboxBoolean(_params[0]);
                   // A restored view turns full screen mode off; otherwise it is turned on.
                   fullScreenMode=!restored;
        }

        public override void  OnExternalLoaded(System.Object[] _params)
        {
                   int i=0;
                   int j=0;

                   // The URL comes from the second parameter; the loops then visit the current
                   // item's sounds, or those of every non-null list item when none is selected,
                   // holding each in currentSound.
                   string url=RuntimeServices.Coerce(_params[1], typeof(string)) as string;

                   AudioSource currentSound=null;

                   if(!RuntimeServices.EqualityOperator(currentItem, null))
                   {
                              for(i=0; i < currentItem.sounds.Length; i++)
                              {
                                         currentSound=currentItem.sounds[i];
                              }
                   }
                   else
                   {
                              for(i=0; i < animationList.Length; i++)
                              {
                                  if(!RuntimeServices.EqualityOperator(animationList[i], null))
                                  {
                                                for(j=0; j < animationList[i].sounds.Length; j++)
                                                {
                                                            currentSound=animationList[i].sounds[j];
                                                }
                                  }
                              }
                   }
        }

        public override void  OnExternalLoadError(System.Object[] _params)
        {
                   int i=0;
                   int j=0;

                   // Same walk as OnExternalLoaded, for a failed load.
                   string url=RuntimeServices.Coerce(_params[1], typeof(string)) as string;

                   AudioSource currentSound=null;

                   if(!RuntimeServices.EqualityOperator(currentItem, null))
                   {
                              for(i=0; i < currentItem.sounds.Length; i++)
                              {
                                         currentSound=currentItem.sounds[i];
                              }
                   }
                   else
                   {
                              for(i=0; i < animationList.Length; i++)
                              {
                                  if(!RuntimeServices.EqualityOperator(animationList[i], null))
                                  {
                                                for(j=0; j < animationList[i].sounds.Length; j++)
                                                {
                                                            currentSound=animationList[i].sounds[j];
                                                }
                                  }
                              }
                   }
        }

        public override void  OnDrawToolPencilClick(System.Object[] _params)
        {
                  // A true parameter pauses a playing player and marks the draw tool as the cause;
                  // a false one resumes only if the draw tool paused it.
                  if(RuntimeServices.UnboxBoolean(_params[0]))
                  {
                             if(state == PlayerState.Playing)
                             {
                                       pausedByDrawTool=true;
                                       Pause();
                             }
                  }
                  else
                  {
                             if(pausedByDrawTool)
                             {
                                       Play();
                             }
                  }
        }

        public override void Main()
        {
        }
}
