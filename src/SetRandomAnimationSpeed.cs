/*
 * Randomizes playback once in Awake for each listed Animation, using the state of its default
 * clip.
 */
using UnityEngine;
using System;

[Serializable()]
public class SetRandomAnimationSpeed: MonoBehaviour {

	public Animation[] animations = new Animation[0];
	public float speedFrom = 0.9f;
	public float speedTo = 1.1f;
	
	virtual public void Awake() {
		var i = 0;
		while (i < animations.Length) {
			animations[i][animations[i].clip.name].speed = UnityEngine.Random.Range(speedFrom, speedTo);
			// The start time falls within the first half of the clip, so a 2-second clip starts
			// somewhere from 0 to 1 second.
			animations[i][animations[i].clip.name].time = UnityEngine.Random.Range(0f, animations[i][animations[i].clip.name].length * 0.5f);
			i = (i + 1);
		}
	}

	virtual public void Update() {}
	virtual public void Main() {}
}
