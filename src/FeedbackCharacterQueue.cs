/*
 * Extends FeedbackCharacter so that successive answers are acted out by different characters,
 * taken in turn from an inspector array. Before each StartFeedback, the current entry's camera,
 * animation, clips and sounds are copied into the inherited fields, and SetupLookAt rebuilds the
 * look-at helpers. Ending or stopping a feedback advances the index, wrapping to 0, and
 * PrepareFeedback rewinds it. In the editor outside play mode, Update fills clip fields from clip
 * names when edit.setupClips is ticked.
 */
using UnityEngine;

[System.Serializable()]
[ExecuteInEditMode()]
public class FeedbackCharacterQueue : FeedbackCharacter {
    public FeedbackCharacterDatabaseStruct[] characters=new FeedbackCharacterDatabaseStruct[0];
    int characterIndex=0;
    public FeedbackCharacterDatabaseEdit edit=new FeedbackCharacterDatabaseEdit();
    public override void ResetCharacterQueue(){
        characterIndex=0;
    }
    public override void SetupCharacter(){
        SetupCharacter(characterIndex);
    }
    /// <summary>
    /// Matching is by substring, so a clip named idle_wrong fills both idleClip and wrongClip, and
    /// later clips overwrite earlier matches. Perfect and very-bad clips are not set here.
    /// </summary>
    public override void SetupClips(){
        for (int i=0; i<characters.Length; i++){
            if (characters[i].animatingObject){
                characters[i].name=characters[i].animatingObject.name;
                foreach (AnimationState animationState in characters[i].animatingObject){
                    if (animationState.clip.name.IndexOf(edit.idleClipName)>-1) {
                        characters[i].idleClip=animationState.clip;
                    }
					if (animationState.clip.name.IndexOf(edit.defaultClipName)>-1) {
						characters[i].defaultClip=animationState.clip;
					}
					if (animationState.clip.name.IndexOf(edit.rightClipName)>-1) {
						characters[i].rightClip=animationState.clip;
					}
					if (animationState.clip.name.IndexOf(edit.wrongClipName)>-1) {
						characters[i].wrongClip=animationState.clip;
					}
                }
            }
        }
    }
    public override void SetupCharacter(int _characterIndex){
        // An index past the end keeps the previous character's fields but still rebuilds the
        // look-at setup.
        if (characters.Length>_characterIndex){
            characterCamera=characters[_characterIndex].characterCamera;
            animatingObject=characters[_characterIndex].animatingObject;
            defaultClip=characters[_characterIndex].defaultClip;
            rightClip=characters[_characterIndex].rightClip;
            wrongClip=characters[_characterIndex].wrongClip;
            perfectClip=characters[_characterIndex].perfectClip;
            verybadClip=characters[_characterIndex].verybadClip;
            rightSound=characters[_characterIndex].rightSound;
            wrongSound=characters[_characterIndex].wrongSound;
        }
        SetupLookAt();
    }

    public override void Initialize () {
        base.Initialize();
    }
    public override void Start () {
        // The base Start is not called; SetupCharacter runs SetupLookAt instead, and only in play
        // mode.
        if (Application.isPlaying) SetupCharacter();
    }
    public override void Update () {
        if (Application.isPlaying) base.Update();
        else if (edit.setupClips){
            SetupClips();            
            // Cleared after a single run, so ticking the flag acts as a one-shot button.
            edit.setupClips=false;
        }
    }
    public override void PrepareFeedback(){
		// Replaces the base preparation entirely, so the button-state and camera-switch steps are
		// not run here.
		ResetCharacterQueue();
	}
	public override void StartFeedback(QuizRating rating){
		SetupCharacter();
		base.StartFeedback(rating);
	}
	public override void EndFeedback(){
		base.EndFeedback();
		NextCharacter();
	}
	public override void StopFeedback(){
		base.StopFeedback();
		NextCharacter();
	}
    public override void NextCharacter(){
        characterIndex++;
        // With three characters, the index runs 0, 1, 2, 0.
        if (characters.Length<=characterIndex) characterIndex=0;
    }
}
