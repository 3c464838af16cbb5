/*
 * Lets the inspector watch and drive clips of a legacy Animation component. Each frame
 * AnimationDebugger copies each listed clip's state into an AnimDebugData entry. In play mode it
 * then applies and clears that entry's one-shot control flags, and in edit mode it gives newly
 * added entries fresh objects. AnimDebugMonitor then records the current clip's time into a curve,
 * throttled by an interval and restarted whenever its enabled flag is toggled.
 */
using UnityEngine;

[System.Serializable]
public class AnimDebugData  {
	
	[HideInInspector()]
	public string name;
	
	public AnimationClip clip = null;
	
	public AnimDebugControl control = new AnimDebugControl();
	
	/// <summary>
	/// isPlaying, time, speed and length mirror the clip's AnimationState and are overwritten every
	/// frame, so edits to them do not reach the clip.
	/// </summary>
	public bool isPlaying;
	
	public float time;
	
	public float speed;
	
	public float length;
	
}

[System.Serializable]
public class AnimDebugControl  {
	
	/// <summary>
	/// Each flag is one-shot: it is acted on in a play-mode Update and then set back to false.
	/// </summary>
	public bool play = false;
	
	public bool stop = false;
	
	public bool pause = false;
	
	public bool reset = false;
	
	public float time = 0;
	
	public float speed = 1;
	
}

[System.Serializable]
public class AnimDebugMonitor  {
	
	public float samplingTimeInterval = 0.1f;
	
	public bool enabled = false;
	
	public AnimationCurve timeCurve = new AnimationCurve();
	
	private bool lastEnabled = false;
	
	private float lastSampleTime = 0;

	private float recordStartTime;
	
	public virtual void  Update (){
		
		if (enabled != lastEnabled) {
			
			Reset();
			
			lastEnabled = enabled;
			
		}
		
	}
	
	public virtual void  Reset (){
		
		// The origin set here makes later keys relative: if recording starts at Time.time 5.0, a
		// value added at 7.3 is keyed at 2.3.
		recordStartTime = Time.time;
		
		timeCurve = new AnimationCurve();
		
	}
	
	public virtual void  AddValue ( float value  ){
		
		AddKey(Time.time -recordStartTime , value);
		
	}
	
	public virtual void  AddKey ( float time , float value  ){
		
		// The gate uses Time.time, not the time argument: with interval 0.1 and the last key at
		// 2.00, a call at 2.05 is dropped.
		if (lastSampleTime + samplingTimeInterval < Time.time) {
			
			timeCurve.AddKey(time,value);
			
			lastSampleTime=Time.time;
			
		}
		
	}
	
	
}

[ExecuteInEditMode]
[System.Serializable]
public class AnimationDebugger : MonoBehaviour {
	
	public AnimDebugData[] data = new AnimDebugData[0];
	
	public AnimDebugMonitor monitor = new AnimDebugMonitor();
	
	public Animation anim = null;
	
	private int lastDataCount = 0;
	
	
	
	public virtual void  Awake (){
		
		lastDataCount = data.Length;
		
	}
	
	public virtual void  Update (){
		
		if (Application.isPlaying == false) {
			
			// If the array grows from 2 to 4 entries, slots 2 and 3 are replaced with new default
			// objects; a shrink only lowers the count.
			if (lastDataCount < data.Length) {
			
				for (int i = lastDataCount; i < data.Length; i++) {
				
					data [i] = new AnimDebugData();
				
					data [i].control = new AnimDebugControl();		
				
				}
			
				lastDataCount = data.Length;
		
			} else if(lastDataCount > data.Length) lastDataCount = data.Length;	
			
		}
		
		if (anim == null) return;
		
		for (int i = 0; i < data.Length; i++) {
			
			if (data [i] == null || data [i].clip == null) {
				
				continue;
				
			}
		
			if (anim [data [i].clip.name] == null) {
				
				continue;
				
			}
		
			data [i].isPlaying = anim [data [i].clip.name].enabled;
				
			data [i].time = anim [data [i].clip.name].time;
			
			data [i].speed = anim [data [i].clip.name].speed;
			
			data [i].length = anim [data [i].clip.name].length;
			
			if (Application.isPlaying) {
				
				if (data [i].control.play) {
					
					anim.clip = data [i].clip;
					
					// A disabled state is enabled just long enough to sample its pose at the new
					// speed, then disabled again before Play.
					if (anim [data [i].clip.name].enabled == false) {
				
						anim [data [i].clip.name].enabled = true;
				
						anim [data [i].clip.name].speed = data [i].control.speed;
							
						anim.Sample();
				
						anim [data [i].clip.name].enabled = false;
				
					} else {
				
						anim [data [i].clip.name].speed = data [i].control.speed;
						
						anim.Sample();
					
					}
				
					anim.Play();

					data [i].control.play = false;
					
				}
				
				if (data [i].control.stop) {
					
					// Stop acts on the whole component, not only on this entry's clip.
					anim.Stop();
					
					data [i].control.stop = false;
					
				}
				
				if (data [i].control.pause) {
					
					// Pause is done with speed 0 plus a sample, so the pose holds until a play or
					// reset gives the clip a speed again.
					if (anim [data [i].clip.name].enabled == false) {
				
						anim [data [i].clip.name].enabled = true;
				
						anim [data [i].clip.name].speed = 0;
							
						anim.Sample();
				
						anim [data [i].clip.name].enabled = false;
				
					} else {
				
						anim [data [i].clip.name].speed = 0;
						
						anim.Sample();
					
					}
					
					data [i].control.pause = false;
					
				}
				
				if (data [i].control.reset) {
					
					if (anim [data [i].clip.name].enabled == false) {
				
						anim [data [i].clip.name].enabled = true;
				
						anim [data [i].clip.name].time = data [i].control.time;
							
						anim [data [i].clip.name].speed = data [i].control.speed;
							
						anim.Sample();
				
						anim [data [i].clip.name].enabled = false;
				
					} else {
				
						anim [data [i].clip.name].time = data [i].control.time;
				
						anim [data [i].clip.name].speed = data [i].control.speed;
						
						anim.Sample();
					
					}
					
					data [i].control.reset = false;
					
				}
				
			}
			
		}
		
		UpdateMonitor();
		
	}
	
	public virtual void  UpdateMonitor (){
		
		monitor.Update();
		
		if (monitor.enabled) monitor.AddValue(anim[anim.clip.name].time);
		
	}
	
}
