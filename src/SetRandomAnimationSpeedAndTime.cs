/*
 * Randomizes the speed and start time of each listed Animation's default clip once in Awake, and
 * each of the two parts can be switched on or off.
 */
using UnityEngine;
using System;

[Serializable()]
public class SetRandomAnimationSpeedAndTime: MonoBehaviour {
 
	public Animation[] animations = new Animation[0];
	public Boolean randomizeSpeed = true;
	public float speedFrom = 0.9f;
	public float speedTo = 1.1f;
	public RandomAnimationTime randomizeTime = RandomAnimationTime.Normalized;
	public float timeFrom;
	public float timeTo = 0.5f;
 
	virtual public void Awake() {
		var i = 0;
		while (i < animations.Length) {
			if (randomizeSpeed) {
				animations[i][animations[i].clip.name].speed = UnityEngine.Random.Range(speedFrom, speedTo);
			}
			RandomAnimationTime timeMode = randomizeTime;
			// Normalized treats timeFrom and timeTo as fractions of the clip length. A 4-second
			// clip with the defaults 0 and 0.5 starts between 0 and 2 seconds.
			if (timeMode == RandomAnimationTime.Normalized) {
				animations[i][animations[i].clip.name].time = UnityEngine.Random.Range(animations[i][animations[i].clip.name].length * timeFrom, animations[i][animations[i].clip.name].length * timeTo);
			} else if (timeMode == RandomAnimationTime.Seconds) {
				animations[i][animations[i].clip.name].time = UnityEngine.Random.Range(timeFrom, timeTo);
			}
			i = (i + 1);
		}
	}
 
	virtual public void Update() {}
	virtual public void Main() {}
}
