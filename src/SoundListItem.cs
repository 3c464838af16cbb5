/*
 * Holds one group of sound sources with its play options and a start/end window, plus helpers that
 * stop and rewind the sounds, seek them to startTime, pick the longest real clip and check whether
 * any clip is attached.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class SoundListItem
{
      public string id="";
      public bool autoplay=true;
      public bool autorewind=true;
      public bool loop=false;
      public float startTime;
      public float endTime;
      /// <summary>
      /// Entries may be null or have no clip; every helper here skips such entries instead of
      /// failing.
      /// </summary>
      public AudioSource[] sounds=new AudioSource[0];
      [HideInInspector]
      public AudioSource longestSound=null;

      public virtual void  ResetSound(AudioSource sound)
      {
               if(sound && sound.clip)
               {
                        sound.time=0f;
                        sound.Stop();
               }
      }

      public virtual void  ResetSounds()
      {
                int i=0;

                for(i=0; i < sounds.Length; i++)
                {
                        ResetSound(sounds[i]);
                }
      }

      /// <summary>
      /// The order matters: the window is cleared before SetSoundsStartTime runs, so each sound is
      /// seeked back to 0.
      /// </summary>
      public virtual void ResetItem()
      {
                ResetSounds();
                startTime=0;
                endTime=0;
                SetSoundsStartTime();
      }

      public virtual void  SetSoundsStartTime()
      {
              for(int i=0; i < sounds.Length; i++)
              {
                      AudioSource sound=sounds[i];

                      if(sound && sound.clip)
                      {
                                sound.time=startTime;
                      }
              }
      }

      /// <summary>
      /// Only a strictly longer clip replaces the current pick, so on equal lengths the first one
      /// wins; returns null when the array is empty or only holds null, clipless or dummy-named
      /// entries.
      /// </summary>
      public virtual AudioSource GetLongestSound()
      {
              AudioSource longestAudio=null;

              for(int i=0; i < sounds.Length; i++)
              {
                        AudioSource currentSound=sounds[i];

                        /* Note: Don't even check DummyClip */
                        if(currentSound && currentSound.clip && currentSound.clip.name != kConstants.DUMMY_AUDIO_CLIP_NAME)
                        {
                                  if(longestAudio == null || (longestAudio && longestAudio.clip && currentSound.clip.length > longestAudio.clip.length))
                                  {
                                            longestAudio=currentSound;
                                  }
                        }
              }

              return longestAudio;
      }

      /// <summary>
      /// Stops at the first entry that has a clip; an empty array gives false.
      /// </summary>
      public virtual bool  HasSoundAttached()
      {
              bool attached=false;

              for(int i=0; i < sounds.Length; i++)
              {
                        if(sounds[i] && sounds[i].clip)
                        {
                                  attached=true;
                                  break;
                        }
              }

              return attached;
      }
}
