/*
 * Serializable data holders for a character queue. FeedbackCharacterDatabaseStruct holds one
 * character's camera, animation, clips and sounds; FeedbackCharacterDatabaseEdit holds the name
 * fragments and the one-shot flag that SetupClips uses to fill clip fields.
 */
using UnityEngine;

[System.Serializable()]
public class FeedbackCharacterDatabaseEdit{
    public string idleClipName="idle";
    public string defaultClipName="default";
    public string rightClipName="right";
    public string wrongClipName="wrong";
    public bool setupClips;
}
[System.Serializable()]
public class FeedbackCharacterDatabaseStruct{
    public string name;
	public kCameraControl characterCamera;
	public Animation animatingObject;
    public AnimationClip idleClip;
	public AnimationClip defaultClip;
	public AnimationClip rightClip;
	public AnimationClip wrongClip;
    public AnimationClip perfectClip;
    public AnimationClip verybadClip;
	public AudioSource rightSound;
	public AudioSource wrongSound;
}
