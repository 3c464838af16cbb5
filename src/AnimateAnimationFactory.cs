/*
 * Builds and maintains, in the editor only, one data entry per animation in a kAnimationPlayer's
 * animation list, and runs each entry's Init and Create steps. Update returns at once in play
 * mode. In the editor it first makes sure an AnimationAssembler sits on the same object. It then
 * re-initialises entries whose first animation changed and runs Create for entries whose create
 * flag is ticked. Finally it adds entries for any player animations not yet listed when
 * initializeData is ticked.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Animate animation factory.
/// </summary>
[ExecuteInEditMode()]
[Serializable]
public class AnimateAnimationFactory : MonoBehaviour {

	//Variables
	public kAnimationPlayer player;
	public AnimateAnimationFactoryData[] data = new AnimateAnimationFactoryData[0];
	public bool initializeData;
	public AnimationAssembler animationAssembler;

	public virtual void Start () {
		if(!Application.isPlaying) { return; }
	}

	/// <summary>
	/// Without a player this call only finds one in the scene, so the flag must be ticked a second
	/// time before any entries are added.
	/// </summary>
	public virtual void InitializeData () {
		int i = 0;
		if(player) {
			for(i = 0; i<player.animationList.Length; i++) {
				if(!IsPlayerListNameRegistered(i)) {
					AnimateAnimationFactoryData entry = new AnimateAnimationFactoryData(player.animationList[i].animations);
					entry.name = player.animationList[i].id;
					// Each new entry is appended by copying the whole array into a new one.
					data = data.Concat(new AnimateAnimationFactoryData[] { entry }).ToArray();
				}
			}
		} else {
			player = (kAnimationPlayer)FindObjectOfType(typeof(kAnimationPlayer));
		}
	}

	/// <summary>
	/// An entry counts as registered when its name equals the player animation's id; an index out
	/// of range, or a missing player, gives false.
	/// </summary>
	public virtual bool IsPlayerListNameRegistered (int animationIndex) {
		if(player && (animationIndex >= 0) && (animationIndex < player.animationList.Length)) {
			int i = 0;
			for(i = 0; i<data.Length; i++) {
				if(player.animationList[animationIndex].id == data[i].name) {
					return true;
				}
			}
		}
		return false;
	}
	
	public virtual void Update () {

		if(Application.isPlaying) { return; }
		if(!animationAssembler) { animationAssembler = gameObject.GetComponent<AnimationAssembler>();
			if(!animationAssembler) { animationAssembler = gameObject.AddComponent<AnimationAssembler>(); }
		}
		int i = 0;
		for(i = 0; i<data.Length; i++) {

			if(data[i].animations.Length > 0) {
				// Init reruns only when the first animation reference differs from the one
				// recorded after the last Init.
				if(data[i].animations[0] != data[i].lastAnimation) {
					data[i].Init (this);
					data[i].lastAnimation = data[i].animations[0];
				}
			}


			if(data[i].create) {
				data[i].Create (this);
				// Clearing the flag makes Create run once for each time it is ticked.
				data[i].create = false;
			}

		}

		if(initializeData) {
			InitializeData ();
			initializeData = false;
		}
	}

}
