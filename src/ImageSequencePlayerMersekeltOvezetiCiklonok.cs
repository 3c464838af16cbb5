/*
 * Cycles the renderer's main texture through sequence at framePerSec while playInEditor is set.
 * Because of ExecuteInEditMode, this also runs in the editor.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class ImageSequencePlayerMersekeltOvezetiCiklonok : MonoBehaviour {
	public bool playInEditor;
	public Texture[] sequence;
	public float framePerSec = 5;
	private int currentFrame;
	private float tempTime;

	public virtual void Update() {
		if(playInEditor && !(Time.time <= tempTime)) {
			// At 5 frames per second, the next swap comes 0.2 seconds later.
			tempTime = Time.time + 1/framePerSec;
			GetComponent< Renderer >().material.SetTexture("_MainTex",sequence[currentFrame]);
			currentFrame++;
			if(currentFrame == sequence.Length) {
				currentFrame = 0;
			}
		}
	}

	public virtual void Main() {
	}
}
