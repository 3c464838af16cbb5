/*
 * Maps the playback time of a narration track, whose phase timing differs per language, onto Unity
 * animations whose own timeline is split into phases at the fixed times in phaseArray.
 * AppendConfig reads this manager's XML node from kData's config, CreateAlternateLanguages gives
 * languages without a node a copy of another language's node, and UpdateConfig builds one
 * NarrationLanguageData per language with phase starts, skip flags, segment types, an audio clip
 * and a flat dummy animation clip of the narration length. UpdatePhaseData then derives each
 * phase's length, speed ratio and display name, and OnLanguageChanged selects the active language.
 * In play mode, Update reads the player's time each frame and calls GetAnimationTime, which places
 * every animation inside the matching phase and sets the screen fade near phase starts. Inspector
 * checkboxes let the config be reloaded or printed in edit mode too.
 */
using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System;
using LitJson;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Update also runs in the editor, so the loadConfig and printConfig checkboxes work outside play
/// mode; everything after them in Update is limited to play mode.
/// </summary>
[ExecuteInEditMode]
[Serializable]
public class NarrationPhaseManager : MonoBehaviour
{
	/// <summary>
	/// Timeline source; if unassigned, Awake takes the first kAnimationPlayer in the scene, and
	/// Update reads its time, enabled state and playing state each frame.
	/// </summary>
	public kAnimationPlayer player;
	/// <summary>
	/// Entry of player.animationList this manager follows; Update drives the animations only while
	/// the player's own animationIndex equals it.
	/// </summary>
	public int animationIndex;
	/// <summary>
	/// Filled from the player's entry by UpdatePhaseData only while empty;
	/// animations[0].clip.length closes the last phase's span.
	/// </summary>
	public Animation[] animations = new Animation[0];
	public FadeScreen fadeScreen;
	/// <summary>
	/// Alpha ramps up over fadeLength once playerTime is within fadeOutDuration + fadeLength
	/// seconds (0.9 by default) of a phase start.
	/// </summary>
	public float fadeLength = 0.8f;
	public float fadeOutDuration = 0.1f;
	public bool manualPhaseSettings;
	/// <summary>
	/// Animation-timeline start of each phase, indexed like phaseData; every non-last phase also
	/// reads phaseArray[j + 1], so it needs an entry per phase.
	/// </summary>
	public float[] phaseArray = new float[0];
	/// <summary>
	/// One entry per language, rebuilt from XML by UpdateConfig; phase times in it are in narration
	/// seconds.
	/// </summary>
	public NarrationLanguageData[] languageData = new NarrationLanguageData[0];
	public bool getPhases;
	public bool destroyDebugSounds;
	public bool loadConfig;
	public bool printConfig;
	/// <summary>
	/// Index of the child of the config node whose children are the language nodes.
	/// </summary>
	public int xmlChildNum;
	[System.NonSerialized]
	public static string version = "1.0.11";
	/// <summary>
	/// Stays -1 until SetCurrentLanguageIndex runs; GetAnimationTime does nothing while it is -1 or
	/// past the end of languageData.
	/// </summary>
	int currentLanguageIndex = -1;
	int defaultLanguageIndex = -1;
	bool getLanguageData;
	bool playerAvailable = true;
	bool getPlayerData;
	/// <summary>
	/// Previous-frame states, so Update acts only on the frame the player stops or becomes
	/// disabled.
	/// </summary>
	bool playerWasEnabled;
	bool playerWasPlaying;
	int phaseNameDecimalCount = 3;
	bool phaseNameInMinutes = true;
	/// <summary>
	/// Alpha shown at a phase start, on a language change and when the player is disabled.
	/// </summary>
	float MAX_ALPHA = 0.5f;
	[HideInInspector]
	public Animation dummyAnimation;
	[HideInInspector]
	public int lastAnimationIndex;
	/// <summary>
	/// Working values written by each GetAnimationTime call and shared between its loops.
	/// </summary>
	float originalSegmentLength;
	float segmentTimeScale;
	float originalSegmentFrom;
	int nextIndex;
	int phaseIndex;
	bool xmlConfigLoaded;
	XMLNode xmlNode;
	string[] languages = new string[0];
	kDataSource dataSource;
	kData data;
	string configURL;
	string dbinitURL;
	
	/// <summary>
	/// Resolves scene references and turns the two relative file names into full URLs through
	/// kDataSource, so one must be in the scene when Awake runs.
	/// </summary>
	public virtual void Awake () {
		if (!player) {
			player = (kAnimationPlayer)GameObject.FindObjectOfType (typeof(kAnimationPlayer));
		}
		
		//data
		dataSource = (kDataSource)GameObject.FindObjectOfType (typeof(kDataSource));
		data = (kData)GameObject.FindObjectOfType (typeof(kData));
		
		configURL = "config/narrationphasemanager.xml";
		dbinitURL = "dbinit.txt";
		
		k.converter = (kConverter)GameObject.FindObjectOfType (typeof(kConverter));
		
		//get config
		configURL = dataSource.GetFileUrl (configURL);
		dbinitURL = dataSource.GetFileUrl (dbinitURL);

		enabled = true;
	}
	
	public virtual void Start () {
		SetupVersionNote ();
		
		if (Application.isPlaying) {
			if (fadeScreen) {
				// Fade is switched to the Scriptable method in play mode only; its alpha is then
				// set by GetAnimationTime, OnLanguageChanged and Update.
				fadeScreen.method = ScreenFadingMethod.Scriptable;
			}
		}
		
		// Initial state that UpdatePhaseData compares against to notice the player being assigned
		// or removed.
		playerAvailable = player != null;
	}
	
	public virtual void SetupVersionNote () {
	}

	public virtual void OnReady() {
		// Even with no delay the coroutine yields once before AppendConfig, so languageData stays
		// empty until it resumes.
		StartCoroutine(LoadConfig(0));
	}
	
	/// <summary>
	/// Picks the entry named "hu" as current and default language, else index 0; with an empty
	/// languageData both stay 0, which GetAnimationTime treats as out of range.
	/// </summary>
	public virtual void SetCurrentLanguageIndex () {
		currentLanguageIndex = 0;
		defaultLanguageIndex = 0;
		
		for (int i = 0; i < languageData.Length; i++) {
			if (languageData[i].name == "hu") {
				currentLanguageIndex = i;
				defaultLanguageIndex = i;
				break;
			}
		}
	}
	public virtual int GetCurrentLanguageIndex () {
		return currentLanguageIndex;
	}
	
	/// <summary>
	/// Selects the language whose name matches the second parameter without regard to case, falling
	/// back to the default index when it is missing or unmatched. It then switches the dummy
	/// animation to that language's clip, shows the full fade and, in play mode, resets the
	/// player's entry to full range at speed 1 before recomputing its length.
	/// </summary>
	public virtual void OnLanguageChanged (object[] @params) {
		string _languageId = string.Empty;
		string _alternateLanguageId = string.Empty;
		
		SetCurrentLanguageIndex ();
		
		if (@params.Length > 0) {
			_languageId = (string) RuntimeServices.Coerce (@params [0], typeof(string));
		}
		
		if (@params.Length > 1) {
			_alternateLanguageId = (string) RuntimeServices.Coerce (@params [1], typeof(string));
		}
		
		// Reset here so an unmatched id leaves the default rather than the previous language.
		currentLanguageIndex = defaultLanguageIndex;
		
		for (int i = 0; i < languageData.Length; i++) {
			if (@params.Length > 1 && languageData [i].name.ToLower () == _alternateLanguageId.ToLower ()) {
				currentLanguageIndex = i;
				break;
			}
		}
		
		// This check keeps an empty languageData, where the index is 0, from being read.
		if (dummyAnimation && currentLanguageIndex < languageData.Length) {
			dummyAnimation.clip = languageData [currentLanguageIndex].dummyAnimationClip;
			dummyAnimation[dummyAnimation.clip.name].enabled = true;
		}
		
		if (fadeScreen) {
			fadeScreen.SetAlpha(MAX_ALPHA);
		}
		
		if (player && Application.isPlaying) {
			player.animationList [animationIndex].adjustSpeedToLongestSound = false;
			player.animationList [animationIndex].startTime = 0;
			player.animationList [animationIndex].endTime = 0;
			player.animationList [animationIndex].speed = 1;
			
			if (player.enabled) player.SetupLength ();
		}
	}
	
	public virtual void GetAnimationTime (float playerTime, bool setSpeed) {
		if (currentLanguageIndex == -1 || currentLanguageIndex >= languageData.Length) return;
		
		// Reset each call; phaseIndex stays -1 when every phase is skipped or starts after
		// playerTime, and then nothing is moved or faded.
		originalSegmentFrom = 0;
		nextIndex = -1;
		phaseIndex = -1;
		
		//find correct phase
		for (int i = 0; i < languageData [currentLanguageIndex].phaseData.Length; i++) {
			//skip phase
			if (languageData [currentLanguageIndex].phaseData [i].skip) continue;
			
			//wrong from
			if (languageData [currentLanguageIndex].phaseData [i].from > playerTime) {
				continue;
			}
			
			//in wrong segment
			nextIndex = -1;
			
			// Next non-skipped phase; skipped phases are passed over, so their from values never
			// end a segment.
			for (int j = i + 1; j < languageData [currentLanguageIndex].phaseData.Length; j++) {
				//skip phase
				if (languageData [currentLanguageIndex].phaseData [j].skip) continue;
			
				//found next phase
				nextIndex = j;
				break;
			}
			
			//found correct phase
			if (nextIndex > -1 && languageData [currentLanguageIndex].phaseData [nextIndex].from > playerTime) {
				// A phase is chosen once the next non-skipped phase starts after playerTime;
				// otherwise it stays the candidate, so past the last start the last non-skipped
				// phase wins. Example: froms 0, 10, 25 with playerTime 12 pass phase 0, since 10
				// is not after 12, and stop at phase 1.
				phaseIndex = i;
				break;
			}
			
			//found last phase
			phaseIndex = i;
		}
		
		if (phaseIndex > -1) {
			//find prev phase index
			int prevPhaseIndex = -1;
			
			// The search starts at phaseIndex, which is never skipped, so it ends there and
			// prevFrom below is the current phase's own start.
			for (int j = phaseIndex; j >= 0; j--) {
				//skip phase
				if (languageData [currentLanguageIndex].phaseData [j].skip) continue;
				
				//found prev phase
				prevPhaseIndex = j;
				break;
			}
			
			//get original segment
			if (phaseIndex < languageData [currentLanguageIndex].phaseData.Length - 1) {
				// Animation span of the phase: up to phaseArray[phaseIndex + 1], or to the end of
				// animations[0]'s clip for the final phase.
				originalSegmentLength = phaseArray[phaseIndex + 1] - phaseArray[phaseIndex];
			} else {
				originalSegmentLength = animations[0].clip.length - phaseArray[phaseIndex];
			}
			
			originalSegmentFrom = phaseArray [phaseIndex];
			
			//set time
			for (int i = 0; i < animations.Length; i++) {
				//get segment time scale
				segmentTimeScale = (playerTime - languageData [currentLanguageIndex].phaseData [phaseIndex].from) / languageData [currentLanguageIndex].phaseData [phaseIndex].length;
				
				//stretch segment
				if (languageData [currentLanguageIndex].phaseData [phaseIndex].segmentType == NarrationPhaseSegmentType.Stretch) {
					// Stretch maps the elapsed fraction of the narration phase onto the whole
					// span. Example: phaseArray 8 and 20, phase from 10 with length 15, playerTime
					// 12: fraction 2 / 15, time 8 + 2 / 15 × 12 = 9.6.
					animations [i] [animations [i].clip.name].time = phaseArray [phaseIndex] + segmentTimeScale * originalSegmentLength;
					
					if (setSpeed) {
						// A dummy animation at speed 0 freezes the stretched animation too;
						// otherwise it runs at the phase speed, span over narration length (12 /
						// 15 = 0.8 above).
						if (dummyAnimation [dummyAnimation.clip.name].speed == 0) {
							animations [i] [animations [i].clip.name].speed = 0;
						} else {
							animations [i] [animations [i].clip.name].speed = languageData [currentLanguageIndex].phaseData [phaseIndex].speed;
						}
					}
				//begin segment
				} else if (languageData [currentLanguageIndex].phaseData [phaseIndex].segmentType == NarrationPhaseSegmentType.Begin) {
					// Begin aligns the phase start with the span start and advances one second per
					// narration second.
					animations [i] [animations [i].clip.name].time = phaseArray [phaseIndex] + (playerTime - languageData [currentLanguageIndex].phaseData [phaseIndex].from);
				//end segment
				} else if (languageData [currentLanguageIndex].phaseData [phaseIndex].segmentType == NarrationPhaseSegmentType.End) {
					// End also advances one-to-one but aligns the phase end with the span end.
					// Example: a 12 s span from 8 and a 15 s phase give an offset of −3, so at 15
					// s elapsed the time is 8 + 15 − 3 = 20.
					animations [i] [animations [i].clip.name].time = phaseArray [phaseIndex] + (playerTime - languageData [currentLanguageIndex].phaseData [phaseIndex].from) + (originalSegmentLength - languageData [currentLanguageIndex].phaseData [phaseIndex].length);
				}
			}
			
			//fading
			if (fadeScreen) {
				// Fade depends on the distance to the nearest phase start: the current one, or the
				// next non-skipped one (0 when there is none).
				float prevFrom = 0;
				
				if (prevPhaseIndex > -1) {
					prevFrom = languageData [currentLanguageIndex].phaseData [prevPhaseIndex].from;
				}
				
				float nextFrom = 0;
				
				if (nextIndex > -1 && phaseIndex < languageData [currentLanguageIndex].phaseData.Length - 1) {
					nextFrom = languageData [currentLanguageIndex].phaseData [nextIndex].from;
				}
				
				var minFrom = Mathf.Min (Mathf.Abs (playerTime - prevFrom), Mathf.Abs (playerTime - nextFrom));
				
				if (minFrom <= fadeOutDuration + fadeLength) {
					// Linear ramp: with the defaults the window is 0.9 s; 0.5 s from a start gives
					// (0.9 − 0.5) / 0.8 × 0.5 = 0.25, and 0.1 s gives 0.5.
					fadeScreen.SetAlpha((fadeOutDuration + fadeLength - minFrom) / fadeLength * MAX_ALPHA);
				} else {
					fadeScreen.SetAlpha(0);
				}
			}
		}
	}
	/// <summary>
	/// Creates a child GameObject at the world origin holding an AudioSource with the given clip
	/// that does not play on awake, and returns that source.
	/// </summary>
	public virtual AudioSource CreateAudioSource (string name, AudioClip clip) {
		GameObject audioSourceObject = new GameObject();
		audioSourceObject.transform.position = Vector3.zero;
		audioSourceObject.transform.parent = transform;
		audioSourceObject.name = name;
		
		audioSourceObject.AddComponent(typeof(AudioSource));
		audioSourceObject.GetComponent<AudioSource>().clip = clip;
		audioSourceObject.GetComponent<AudioSource>().playOnAwake = false;
		
		return audioSourceObject.GetComponent<AudioSource>();
	}
	
	public virtual void UpdatePhaseData () {
		UpdatePhaseData (false);
	}
	
	/// <summary>
	/// Downloads the dbinit file, parses it as JSON and collects settings.languages into languages,
	/// each appended through AddArrays; on a download error it only logs, and languages stays
	/// empty.
	/// </summary>
	public virtual IEnumerator GetLanguages() {
		languages = new string[0];

		int i;
		
		WWW www = null;
		
		//url
		www = new WWW(dbinitURL);

		// Wait for download to complete
		yield return www;
		
		// Check for errors
		if(string.IsNullOrEmpty(www.error)) {
			//access data
			JsonData dbinitSource = LitJson.JsonMapper.ToObject(kJson.CleanJsonDataString (www.text));
			
			//languages
			for(i=0; i<dbinitSource["settings"]["languages"].Count; i++) {
				languages = (string[]) RuntimeServices.AddArrays(typeof(string), languages, new string[] {kJson.JsonToString(dbinitSource["settings"]["languages"][i])});
			}
		} else {
			Debug.Log(www.error);
		}
	}
	
	/// <summary>
	/// Refreshes the animations taken from the player, handles the inspector play switches that
	/// preview a phase's narration, and recomputes each phase's length, speed and display name for
	/// every language. UpdateConfig calls it after reading XML.
	/// </summary>
	public virtual void UpdatePhaseData (bool getLanguageData) {
		// getPlayerData is set when the player reference appears or disappears relative to
		// playerAvailable.
		if (player && !playerAvailable) {
			playerAvailable = true;
			getPlayerData = true;
		}
		
		if (!player && playerAvailable) {
			playerAvailable = false;
			getPlayerData = true;
		}
		
		if (lastAnimationIndex != animationIndex) {
			if (player && animationIndex >= 0) {
				getPlayerData = true;
			}
			
			lastAnimationIndex = animationIndex;
		}

		if (getPlayerData) {
			// Copies the selected entry's animations only when none are assigned, so animations
			// set by hand are kept.
			if (player && player.animationList.Length > animationIndex && animations.Length == 0) {
				for (int i = 0; i < player.animationList [animationIndex].animations.Length; i++) {
					animations = (Animation[])RuntimeServices.AddArrays(typeof(Animation), animations, new Animation[]{player.animationList [animationIndex].animations [i]});
				}
			}
			
			getPlayerData = false;
		}
		
		if (getLanguageData) {			
			getLanguageData = false;
		}

		for (int i = 0; i < languageData.Length; i++) {
			//auto fill phases
			for (int j = 0; j < languageData[i].phaseData.Length; j++) {
				//phase switch changed:
				if (languageData[i].phaseData[j].play != languageData[i].phaseData[j].lastPlay) {
					//turned to play
					if (languageData[i].phaseData[j].play) {
						//start audio source
						if (languageData[i].audioClip && languageData[i].audioSource) {
							// Restarts the preview audio at the phase start and clears every other
							// phase's switch, so only one phase previews at a time.
							languageData[i].audioSource.Stop();
							languageData[i].audioSource.time = languageData[i].phaseData[j].from;
							languageData[i].audioSource.Play();
							
							//turn off other switches
							for (int k = 0; k < languageData[i].phaseData.Length; k++) {
								if (j != k) {
									languageData[i].phaseData[k].play = false;
									languageData[i].phaseData[k].lastPlay = false;
								}
							}
						}
					//turned to stop
					} else {
						//stop audio source
						if (languageData[i].audioSource) languageData[i].audioSource.Stop();
					}
					
					// Stored so a toggle is handled once rather than on every call.
					languageData[i].phaseData[j].lastPlay = languageData[i].phaseData[j].play;
				}
				
				//stop play when audiosource continues
				if (languageData[i].phaseData[j].play && languageData[i].audioSource && j < languageData[i].phaseData.Length - 1 && languageData[i].audioSource.time >= languageData[i].phaseData[j + 1].from) {
					// The preview ends when the audio reaches the from of index j + 1, skipped or
					// not; the last phase is never stopped by this check.
					languageData[i].phaseData[j].play = false;
					languageData[i].phaseData[j].lastPlay = false;
					languageData[i].audioSource.Stop();
				}
				
				//find prev phase
				int prevPhaseIndex = -1;
				
				for (int k = j - 1; k >= 0; k--) {
					//skip phase
					if (languageData[i].phaseData[k].skip) continue;
					
					//found prev phase
					prevPhaseIndex = k;
					break;
				}
				
				//find next phase
				int nextPhaseIndex = -1;
				
				for (int k = j + 1; k < languageData[i].phaseData.Length; k++) {
					//skip phase
					if (languageData[i].phaseData[k].skip) continue;
					
					//found next phase
					nextPhaseIndex = k;
					break;
				}

				//skipped phase
				if (languageData[i].phaseData[j].skip) {
					// Skipped phases get a marker name and -1 length and speed, and the next-phase
					// search passes over them.
					languageData[i].phaseData[j].name = " <SKIPPED PHASE> ";
					
					languageData[i].phaseData[j].length = -1;
					languageData[i].phaseData[j].speed = -1;
					
					continue;
				}
				
				//first from is always 0
				if (IsFirstPhase (languageData [i], j)) {
					// The first non-skipped phase is set to start at 0 narration seconds, whatever
					// the XML said.
					languageData [i].phaseData [j].from = 0;
				}

				//start
				languageData[i].phaseData[j].name = GetNumberString (languageData[i].phaseData[j].from) + string.Empty;

				//end
				if (nextPhaseIndex > -1) {
					// Length runs to the next non-skipped phase, and speed is the animation span
					// over it. Example: from 10 and next 25 give length 15 and the name "00:10 ->
					// 00:25 (00:15)".
					languageData[i].phaseData[j].length = languageData[i].phaseData[nextPhaseIndex].from - languageData[i].phaseData[j].from;
					languageData[i].phaseData[j].name += " -> " + GetNumberString(languageData[i].phaseData[nextPhaseIndex].from);
					
					languageData[i].phaseData[j].speed = (phaseArray [j + 1] - phaseArray [j]) / languageData[i].phaseData[j].length;
				} else if (languageData[i].audioClip) {
					// The last phase runs to the end of the language's audio clip and uses the
					// rest of animations[0]'s clip; with no audio clip, length and speed keep
					// their earlier values.
					languageData[i].phaseData[j].length = languageData[i].audioClip.length - languageData[i].phaseData[j].from;
					languageData[i].phaseData[j].name += " -> " + GetNumberString(languageData[i].audioClip.length);
					
					languageData[i].phaseData[j].speed = (animations[0].clip.length - phaseArray [j]) / languageData[i].phaseData[j].length;
				}
				
				//length
				languageData[i].phaseData[j].name += " (" + GetNumberString (languageData[i].phaseData[j].length, 0) + ")";
			}
			
			//print segment type
			for (int j = 0; j < languageData[i].phaseData.Length; j++) {
				//skip segment
				if (languageData[i].phaseData[j].skip) continue;
				
				int optionIndex = j;
				// Shows the inverse of speed as a percentage: speed 0.8 gives 125%, speed 1.25
				// gives 80%.
				string speedString = Mathf.Round (100 / languageData[i].phaseData [optionIndex].speed) + "%";
				
				//speed string
				languageData[i].phaseData[optionIndex].name += " - ";
				
				string rightSpaces = string.Empty;
				
				// Left-pads to five characters, so "80%" gets two spaces and tab-separated names
				// line up.
				if (speedString.Length < 5) {
					for (int k = 0; k < 5 - speedString.Length; k++) {
						rightSpaces += " ";
					}
				}
				
				languageData[i].phaseData[optionIndex].name += "\t" + rightSpaces + speedString + "\t";
				
				//skip if not speed
				if (languageData [i].phaseData [optionIndex].speed > 1) {
					if (languageData [i].phaseData [optionIndex].segmentType == NarrationPhaseSegmentType.Stretch) {
						languageData[i].phaseData[optionIndex].name += " |><| ";
					} else if (languageData [i].phaseData [optionIndex].segmentType == NarrationPhaseSegmentType.Begin) {
						languageData[i].phaseData[optionIndex].name += " |<-- ";
					} else if (languageData [i].phaseData [optionIndex].segmentType == NarrationPhaseSegmentType.End) {
						languageData[i].phaseData[optionIndex].name += " -->| ";
					}
				} else if (languageData [i].phaseData [optionIndex].speed < 1) {
					languageData[i].phaseData[optionIndex].name += " |<>| ";
					// The stored type is changed, so GetAnimationTime stretches every phase whose
					// narration is longer than its span.
					languageData[i].phaseData[optionIndex].segmentType = NarrationPhaseSegmentType.Stretch;
				}
				
				//debug sound
				if (languageData[i].phaseData[optionIndex].play && languageData[i].audioSource) languageData[i].phaseData[optionIndex].name += " ~ " + languageData[i].audioSource.time;
			}
		}
	}
	
	/// <summary>
	/// True when phaseIndex is the first non-skipped phase; if all phases are skipped, index 0
	/// counts as first.
	/// </summary>
	public virtual bool IsFirstPhase (NarrationLanguageData languageData, int phaseIndex) {
		var firstPhase = 0;
		
		for (int i = 0; i < languageData.phaseData.Length; i++) {
			if (!languageData.phaseData [i].skip) {
				firstPhase = i;
				break;
			}
		}
		
		return firstPhase == phaseIndex;
	}
	public virtual string GetNumberString (float number) {
		return GetNumberString (number, phaseNameDecimalCount, 0);
	}
	public virtual string GetNumberString (float number, int digits) {
		return GetNumberString (number, digits, 0);
	}
	/// <summary>
	/// Formats seconds for phase names, rounding first when digitsAfterDecimalPoint is 0. In
	/// minutes mode, which phaseNameInMinutes selects here, 75 gives "01:15" and digits is not
	/// used; otherwise the number is left-padded with zeros to digits + digitsAfterDecimalPoint
	/// characters, so 7 with 3 digits gives "007".
	/// </summary>
	public virtual string GetNumberString (float number, int digits, int digitsAfterDecimalPoint) {
		if (digitsAfterDecimalPoint == 0) {
			number = Mathf.Round (number);
		}
		
		string numberString;
		
		if (phaseNameInMinutes) {
			string numberMinutesString = Mathf.Floor (number / 60) + string.Empty;
			
			if (numberMinutesString.Length < 2) {
				numberMinutesString = "0" + numberMinutesString;
			}
			
			// Seconds are the remainder after whole minutes, so unrounded input keeps its fraction
			// here.
			string numberSecondsString = (number % 60) + string.Empty;
			
			if (numberSecondsString.Length < 2) {
				numberSecondsString = "0" + numberSecondsString;
			}
			
			numberString = numberMinutesString + ":" + numberSecondsString;
		} else {
			string numberStringTemp = number + string.Empty;
			
			string leftZeros = string.Empty;
			
			if (numberStringTemp.Length < digits + digitsAfterDecimalPoint) {
				for (int i = 0; i < digits + digitsAfterDecimalPoint - numberStringTemp.Length; i++) {
					leftZeros += "0";
				}
			}
			
			numberString = leftZeros + numberStringTemp;
		}
		
		return numberString;
	}
	public virtual void CreateDummyAnimation (Animation anim) {
	}
	
	/// <summary>
	/// Builds the slash-separated name path from the object up to, but excluding, parent: Root/A/B
	/// with parent Root gives "A/B". If parent is not an ancestor the walk reaches the scene root;
	/// the object as its own parent gives an empty string.
	/// </summary>
	public virtual string GetObjectPathToParent (GameObject @object, Transform parent) {
		Transform currentObject = @object.transform;
		string path = string.Empty;
		
		while (currentObject != null && currentObject != parent) {
			path = currentObject.gameObject.name + ((path != string.Empty) ? "/" : string.Empty) + path;
			
			currentObject = currentObject.parent;
		}
		
		return path;
	}
	
	/// <summary>
	/// DestroyImmediate removes each preview AudioSource's object in edit mode as well, and both
	/// clip and source references are dropped.
	/// </summary>
	public virtual void DestroyDebugSounds () {
		for (int i = 0; i < languageData.Length; i++) {
			if (languageData [i].audioSource) DestroyImmediate (languageData [i].audioSource.gameObject);
			languageData [i].audioClip = null;
			languageData [i].audioSource = null;
		}
	}
	
	/// <summary>
	/// languageData is cleared at once but refilled only after the delay.
	/// </summary>
	public virtual IEnumerator LoadConfig (float delay) {
		ClearConfig ();

		yield return new WaitForSeconds(delay);

		AppendConfig ();
	}
	
	public virtual void LoadConfig () {
		ClearConfig ();
		AppendConfig ();
	}
	
	public virtual void ClearConfig () {
		languageData = new NarrationLanguageData[0];
	}
	
	/// <summary>
	/// Takes this manager's XML node from the loaded kData config when present and adds
	/// alternate-language nodes, then selects the default language and builds languageData. Without
	/// config, xmlNode stays null and UpdateConfig changes nothing.
	/// </summary>
	public virtual void AppendConfig() {
		xmlNode = null;
		
		if (typeof(k) != null && k.data && kData.config != null && kData.config.narrationPhaseManager != null) {
			xmlNode = kData.config.narrationPhaseManager.xmlData;
			
			CreateAlternateLanguages ();
		}
		
		SetCurrentLanguageIndex ();
		UpdateConfig ();
	}
	
	/// <summary>
	/// Lets languages without their own XML node reuse another language's phase timing. Each kData
	/// language is sorted by whether dataNode has a node with its id; then, for each
	/// alternateNarrationLanguages key lacking a node, the first listed language with a node
	/// supplies a new node appended to dataNode under the key's id.
	/// </summary>
	public virtual void CreateAlternateLanguages () {
		int i;
		int j;
		
		string[] originalLanguageIds = new string[0];
		string[] alternateLanguageIds = new string[0];
		bool languageFound = false;

		if (xmlNode != null) {
			XMLNode dataNode = xmlNode.children[xmlChildNum] as XMLNode;
			
			XMLNode languageNode = null;
			
			//find original languages
			for (j=0; j<kData.languages.Length; j++) {
				languageFound = false;
				
				for (i=0; i<(dataNode.children.Length); i++) {
					languageNode = dataNode.children[i] as XMLNode;
					
					if (languageNode.HasAttribute("id") && languageNode.attributes["id"]==kData.languages[j].id) {
						languageFound = true;
						break;
					}
				}
				
				if (languageFound) {
					originalLanguageIds = (string[])RuntimeServices.AddArrays(typeof(string), originalLanguageIds, new string[] {kData.languages[j].id});
				} else {
					alternateLanguageIds = (string[])RuntimeServices.AddArrays(typeof(string), alternateLanguageIds, new string[] {kData.languages[j].id});
				}
			}
			
			//find languages used by current language
			if (kData.service != null && kJson.JsonContainsKey (kData.service, "alternateNarrationLanguages")) {
				bool currentLanguageFound = false;
				
				foreach (KeyValuePair<string, JsonData> entry in kData.service["alternateNarrationLanguages"]) {
					var languageId = entry.Key;
					var entryData = entry.Value;
					
					if (kUtils.IsStringInArray (languageId, alternateLanguageIds, false)) {
						for(j=0; j<entryData.Count; j++) {
							var entryLanguageId = kJson.JsonToString (entryData[j]);
							
							// A listed language without its own node cannot supply one and is
							// passed over.
							if (!kUtils.IsStringInArray (entryLanguageId, originalLanguageIds, false)) {
								continue;
							}
							
							//create language nodes based on dictionary data
							for (i=0; i<dataNode.children.Length; i++) {
								languageNode = dataNode.children[i] as XMLNode;
								
								if (languageNode.HasAttribute("id") && languageNode.attributes["id"]==entryLanguageId) {
									XMLNode newLanguageNode = new XMLNode(languageNode);
									
									dataNode.children = (XMLNode[])RuntimeServices.AddArrays(typeof(XMLNode), dataNode.children, new XMLNode[] {newLanguageNode});
									
									newLanguageNode.attributes["id"] = languageId;
									
									currentLanguageFound = true;
									break;
								}
							}
							
							// Stops at the first language that supplied a node for this key.
							if (currentLanguageFound) {
								break;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Walks the language nodes and fills languageData: a language not yet present is created with
	/// one phase per child node, plus an audio clip and a dummy animation clip of the length
	/// attribute; each phase's from, skip and type are then read in. Finally phase values are
	/// derived and the data language is selected.
	/// </summary>
	public virtual void UpdateConfig() {
		if (xmlNode != null) {
			XMLNode dataNode = xmlNode.children[xmlChildNum] as XMLNode;
			
			for (int i=0; i<(dataNode.children.Length); i++) {
				var languageNode = dataNode.children[i] as XMLNode;
				
				if (languageNode.HasAttribute("id")) {
					var index = -1;
					
					//get index of language
					for (int j=0; j<languageData.Length; j++) {
						// A language already present, matched by name, is updated in place instead
						// of being added twice.
						if (languageNode.attributes["id"] == languageData [j].name) {
							index = j;
							break;
						}
					}
					
					//create language
					if (index == -1) {
						languageData = (NarrationLanguageData[])RuntimeServices.AddArrays(typeof(NarrationLanguageData), languageData, new NarrationLanguageData[]{ new NarrationLanguageData (languageNode.attributes["id"], new float[0], null) });
						index = languageData.Length - 1;
						
						//create phase data
						languageData[index].phaseData = new NarrationPhaseData [languageNode.children.Length];
						
						for (int j=0; j<languageData[index].phaseData.Length; j++) {
							languageData[index].phaseData[j] = new NarrationPhaseData(0);
						}
						
						//create dummy audioclip
						float audioClipLength = 0;
						// A missing length leaves 0, and float.TryParse also writes 0 when parsing
						// fails.
						if (languageNode.HasAttribute("length")) float.TryParse(languageNode.attributes["length"] + string.Empty, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out audioClipLength);
						
						int samplingFrequency = 100;
						// At 100 samples per second the clip length is the length cut to 0.01 s:
						// 12.345 gives 1234 samples, 12.34 s.
						int audioClipNumSamples = (int)(audioClipLength * samplingFrequency);
						
						languageData[index].audioClip = AudioClip.Create("_dummy_audioclip_", audioClipNumSamples, 1, samplingFrequency, false, true);
						
						//create dummy animation
						AnimationClip animationClip = new AnimationClip ();
						string animationClipName = gameObject.name + "_dummy_" + languageNode.attributes["id"];
						
						AnimationCurve animationCurve = new AnimationCurve ();
						// Two zero keys span the narration length so the clip's length matches it;
						// ClampForever holds the last frame after that time.
						animationCurve.AddKey (new Keyframe (0, 0));
						animationCurve.AddKey (new Keyframe (audioClipLength, 0));
						
						animationClip.SetCurve ("", typeof(Transform), "localPosition.x", animationCurve);
						animationClip.name = animationClipName;
						animationClip.wrapMode = WrapMode.ClampForever;
						
						languageData[index].dummyAnimationClip = animationClip;
						dummyAnimation.AddClip (animationClip, animationClipName);
						
						// The clip of the data language becomes the dummy animation's default
						// clip.
						if (data.languageId == languageNode.attributes["id"]) {
							dummyAnimation.clip = animationClip;
						}
					}
					
					//create phase
					for (int j=0; j<languageNode.children.Length; j++) {
						var phaseNode = languageNode.children[j] as XMLNode;
						
						// Missing or empty attributes keep the phase's current value; a from that
						// fails to parse becomes 0, since TryParse writes 0 into the field.
						if (phaseNode.HasAttribute ("from") && !string.IsNullOrEmpty (phaseNode.attributes["from"])) float.TryParse (phaseNode.attributes["from"] + string.Empty, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out languageData[index].phaseData[j].from);
						// Skip is true only for the exact string "1".
						if (phaseNode.HasAttribute ("skip") && !string.IsNullOrEmpty (phaseNode.attributes["skip"])) languageData[index].phaseData[j].skip = phaseNode.attributes["skip"] == "1";
						if (phaseNode.HasAttribute ("type") && !string.IsNullOrEmpty (phaseNode.attributes["type"])) {
							var segmentType = phaseNode.attributes["type"] as string;
							
							// Type matches without regard to case; other values keep the current
							// type.
							if (segmentType.ToLower () == "stretch") languageData[index].phaseData[j].segmentType = NarrationPhaseSegmentType.Stretch;
							else if (segmentType.ToLower () == "begin") languageData[index].phaseData[j].segmentType = NarrationPhaseSegmentType.Begin;
							else if (segmentType.ToLower () == "end") languageData[index].phaseData[j].segmentType = NarrationPhaseSegmentType.End;
						}
					}
				}
			}

			UpdatePhaseData ();
			// The data language goes in as the second parameter, which is the one
			// OnLanguageChanged matches.
			OnLanguageChanged(new string[] {data.languageId, data.languageId});
		}
	}
	
	/// <summary>
	/// Logs languageData in the same XML shape UpdateConfig reads: a length per language, the audio
	/// clip's or else the dummy clip's, and from, skip and type per phase.
	/// </summary>
	public virtual void PrintConfig() {
		var phaseData = string.Empty;
		
		phaseData += "<languagedata>" + "\n";
		
		for (var i=0; i<languageData.Length; i++) {
			float clipLength = 0;
			
			if(languageData[i].audioClip) clipLength = languageData[i].audioClip.length;
			else if(languageData[i].dummyAnimationClip) clipLength = languageData[i].dummyAnimationClip.length;
			
			phaseData += "\t" + "<language id=\"" + languageData[i].name + "\" length=\"" + clipLength + "\">" + "\n";
			
			for (var j=0; j<languageData[i].phaseData.Length; j++) {
				string type = string.Empty;
				
				if (languageData [i].phaseData [j].segmentType == NarrationPhaseSegmentType.Stretch) type = "stretch";
				else if (languageData [i].phaseData [j].segmentType == NarrationPhaseSegmentType.Begin) type = "begin";
				else if (languageData [i].phaseData [j].segmentType == NarrationPhaseSegmentType.End) type = "end";
				
				phaseData += "\t\t" + "<phase from=\"" + languageData[i].phaseData[j].from + "\" skip=\"" + (languageData[i].phaseData[j].skip ? 1 : 0) + "\" type=\"" + type + "\" />" + "\n";
			}
			
			phaseData += "\t" + "</language>" + "\n";
		}
		
		phaseData += "</languagedata>" + "\n";
		
		print (phaseData);
	}
	
	/// <summary>
	/// Handles the inspector action flags, clearing each after use, then in play mode keeps the
	/// animations in step with the player.
	/// </summary>
	public virtual void Update () {
		if (loadConfig) {
			LoadConfig ();
			loadConfig = false;
		}

		if (printConfig) {
			PrintConfig ();
			printConfig = false;
		}

		//patch only in playmode
		if (!Application.isPlaying) return;
		
		//get player state
		var playerEnabled = player != null && player.enabled && player.animationIndex == animationIndex;
		var playerPlaying = player != null && player.IsPlaying ();
		
		//get player time
		var playerTimeNotValid = player != null && float.IsNaN (player.GetTime ());
		// Player time is divided by the current entry's speed before mapping: 20 at speed 2 gives
		// 10.
		var playerTime = (player == null) ? 0 : player.GetTime () / player.animationList [player.animationIndex].speed;
		
		//animate
		if (!playerTimeNotValid) {
			for (int i = 0; i<animations.Length; i++) {
				//player enabled
				if (playerEnabled) {
					//player plays
					if (playerPlaying) {
						// Each GetAnimationTime call sets every animation, so calling it per i
						// repeats the same result; Play is only needed for animations not yet
						// running.
						GetAnimationTime (playerTime, true);
						if (!animations [i].isPlaying) animations [i].Play ();
					//player stops
					} else {
						GetAnimationTime (playerTime, false);
						// On the first stopped frame after playing, running animations are frozen
						// with speed 0 while their time still follows the player.
						if (playerWasPlaying && animations [i].isPlaying) animations [i] [animations [i].clip.name].speed = 0;
					}
				//player disabled
				} else {
					// Acts only on the frame the player becomes disabled: full fade, frozen speed
					// restored to 1, animations stopped.
					if (playerWasEnabled) {
						if (fadeScreen) {
							fadeScreen.SetAlpha (MAX_ALPHA);
						}
						
						if (animations [i] [animations [i].clip.name].speed == 0) {
							animations [i] [animations [i].clip.name].speed = 1;
						}
						
						if (animations [i].isPlaying) animations [i].Stop ();
					}
				}
			}
		}
		
		// Stored after the loop so every animation in a frame compares against the same previous
		// state.
		playerWasEnabled = playerEnabled;
		playerWasPlaying = playerPlaying;
	}
	public virtual void Main() {}
}
