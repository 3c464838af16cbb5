using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// <para>Class for representing an FPS monitor component.</para>
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/Fps")]
public class kFps : kAsset {

	public float updateInterval = 0.5f;

	private float accum = 0; // FPS accumulated over the interval
	private float rts = 0;
	private int frames = 0;	// Frames drawn over the interval
	private float timeLeft; // Left time for current interval
	private float fps; // Current FPS
	private float fpsAverage; // Average FPS
	private int intervalsCount = 1;
	private double lastSample; // Last sample time
	private bool waitForStart = true; // flag for detecting first run of update

	private float averageFpsBeforeReset; // Average FPS 
										// before reset event

	private float newSample;
	private float deltaTime;

	public override void Start() {
	
	}

	/// <summary>
	/// Sampling starts only after OnReady has set the first timestamp, so the first delta is
	/// measured from the ready time and not from zero.
	/// </summary>
	public override void Update() {
		if (!waitForStart) {
			++frames;
			rts = Time.realtimeSinceStartup;
			newSample = Time.realtimeSinceStartup;
			// Real time is used, so the reading is not affected by Time.timeScale.
			deltaTime = (float)(newSample - lastSample);
			lastSample = newSample;
			timeLeft -= deltaTime;
			// A delta of zero gives an infinite term, and infinity minus infinity later gives NaN;
			// the NaN checks below guard the stored readings against this.
			accum += (1.0f / deltaTime);
		
		  if (!(timeLeft > 0.0f)) {
	  		if (!float.IsNaN(accum)) {
		  		// The current FPS is the mean of the per-frame rates, e.g. 30 frames at 60 and 30
		  		// at 40 give 50, not frames divided by elapsed time.
		  		fps = (accum / frames);
		  		if (float.IsNaN(fps)) fps = fpsAverage; 
		  		// The lerp weight (n-1)/n makes this a running mean: on the third interval the old
		  		// average keeps 2/3 and the new reading gets 1/3.
		  		if (fpsAverage == 0) fpsAverage = fps; 
		  		else fpsAverage = Mathf.Lerp(fps, fpsAverage, 1f * (intervalsCount-1.0f) 
					                                        / intervalsCount * 1f);
				}
		    // The counters reset even when accum was NaN, so one bad interval is dropped instead
		    // of spoiling later ones.
		    timeLeft = updateInterval;
				accum = 0.0f;
		    frames = 0;
		    ++intervalsCount;
		  } 
		}
	}
	
	/// <summary>
	/// <para>Gets the current FPS value.</para>
	/// </summary>
  public override float GetFPS() {
    return fps;
  }

	/// <summary>
	/// <para>Resets the average FPS value.</para>
	/// <remarks>This is useful when it's necessary to
	/// start FPS measurements again.</remarks>
	/// </summary>
  public override void ResetAverageFPS() {
  	// The old average is kept so GetAverageFPS can still report it while the new average settles.
  	averageFpsBeforeReset = fpsAverage;
  	fpsAverage = fps;
    intervalsCount = 1;
  }

	/// <summary>
	/// <para>Gets the average FPS value.</para>
	/// <remarks>If the average FPS is reseted, then
	/// this methods return the value calculated just after
	/// the reset event (just four first intervals).
	/// After four intervals, returns the new value.</remarks>
	/// <returns>The average FPS value in float type.</returns>
	/// </summary>
  public override float GetAverageFPS() {
  	// For the first intervals after a start or reset the pre-reset average is returned, because
  	// the new one rests on too few samples.
  	return (intervalsCount <= 4) ? 
  	       (averageFpsBeforeReset) : (fpsAverage);
  }

	/// <summary>
	/// <para>Gets the current FPS value in string type.</para>
	/// </summary>
  public override string GetFPSText() {
  	return GetFPS().ToString("f2");
  }

	/// <summary>
	/// <para>Gets the average FPS value in string type.</para>
	/// <remarks>This method is a convenience method for method
	/// kFps.GetAverageFPS().</remarks>
	/// <returns>The average FPS value in string type.</returns>
	/// </summary>
  public override string GetAverageFPSText() {
  	return GetAverageFPS().ToString("f2");
  }

	/// <summary>
	/// <para>Verifies if there is already at least one calculated FPS interval.</para>
	/// <returns><c>True</c> if any interval has been Calculated, <c>false</c> otherwise.</returns>
	/// </summary>
  public override bool HasFPS() {
    // Before any reset the stored average is zero, so nothing is reported until intervalsCount
    // passes 4, which is about 1.5 s at the default interval.
    return (intervalsCount <= 4) ?
           (averageFpsBeforeReset != 0) : (true);
  }

	/// <summary>
	/// <para>This method is called by the container scene kScene when
	/// it is charging.</para>
	/// <remarks>Use this method to initialize your object before the 
	/// container scene execute Start methods of the internal objects.</remarks>
	/// </summary>
	/// <param name="params">The array of params given by the container
	/// scene. These params only exist if the developer linked some object
	/// using the kEventsLinker component.</param>
	/// <seealso cref='kScene'/>
	/// <seealso cref='kEventsLinker'/>
	public override void OnReady(object[] @params) {
		// Update does nothing until this runs, so the first interval is timed from the moment the
		// scene is ready.
		timeLeft = updateInterval;
    lastSample = Time.realtimeSinceStartup;
    waitForStart = false;
  }

  public override void Main() {
	}

}
