/*
 * Starts TemplateEvents for the current phase while the object's legacy Animation is playing.
 * Nothing happens until OnReady is received. When a player is assigned, the player must also be
 * enabled and on the same animationIndex. Events fire when playback starts and whenever the
 * rounded phase changes. With forceAnimationPlay, a stopped animation is played again.
 */
using System;
using UnityEngine;

/// <summary>
/// Animate template event struct.
/// </summary>
[Serializable]
public class AnimateTemplateEventStruct {
	public TemplateEvent[] events = new TemplateEvent[0];
	public TemplateEventManagerAutoStartType type = TemplateEventManagerAutoStartType.Single;
}

/// <summary>
/// Animate template event.
/// </summary>
[Serializable]
public class AnimateTemplateEvent : MonoBehaviour {

	//Variables
	public kAnimationPlayer player;
	public int animationIndex;
	public AnimateTemplateEventStruct[] phases = new AnimateTemplateEventStruct[0];
	public float phase;
	public bool forceAnimationPlay = true;
	private int currentPhase = -1;
	private int lastPhase = -1;
	private bool isPlaying = false;
	private bool ready = false;

	/// <summary>
	/// Starts the event.
	/// </summary>
	public virtual void StartEvent () {
		if(currentPhase >= 0 && currentPhase < phases.Length) {
			object[] arguments = null;
			switch (phases[currentPhase].type) {
			case TemplateEventManagerAutoStartType.Single:
				// Single events receive false and null as arguments; every other type receives a
				// null argument array.
				arguments = new object[] { false, null };
				break;
			case TemplateEventManagerAutoStartType.Progress:
				arguments = null;
				break;
			default:
				arguments = null;
				break;
			}
			int i = 0;
			for(i = 0; i<phases[currentPhase].events.Length; i++) {
				phases[currentPhase].events[i].StartEvent(arguments);
			}
		}
	}

	public virtual void Update () {
		// With no player assigned, the events always run on their own.
		bool usesAutoplay = player == null || (player != null && player.enabled && player.animationIndex == animationIndex);
		if(GetComponent<Animation>()) {
			if(usesAutoplay && ready) {
				// On the first start currentPhase is still -1, so nothing fires here and the phase
				// check below fires the current phase instead.
				if(GetComponent<Animation>().isPlaying && !isPlaying) {
					StartEvent();
					isPlaying = true;
				}
				if(!GetComponent<Animation>().isPlaying && isPlaying) {
					isPlaying = false;
				}
				// isPlaying has just been cleared, so when playback is running again the start
				// branch fires the current phase's events again.
				if(forceAnimationPlay && !GetComponent<Animation>().isPlaying) {
					GetComponent<Animation>().Play();
				}
				if(GetComponent<Animation>().isPlaying) {
					// For example, a phase of 2.5 rounds to 2 under Mathf.Round, which rounds
					// halves to the even number.
					currentPhase = (int)Mathf.Round(phase);
					if(currentPhase != lastPhase) {
						StartEvent();
						lastPhase = currentPhase;
					}
				}
			}
		}
	}

	public virtual void OnReady () {
		ready = true;
	}

}
