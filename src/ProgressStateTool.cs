/*
 * Tracks nested progress ranges as a stack of intervals inside 0..1. StartSubState carves a slice
 * of the current interval starting at the current progress, AddProgress advances within that
 * slice, and EndSubState jumps to the slice end and returns to the parent. GetProgress reports a
 * fixed value chosen by intervalIndex rather than the tracked progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressStateTool {
	
	private float progress;
	private List<Vector2> intervals = new List<Vector2>(){new Vector2(0,1)};
	private Vector2 currentInterval = new Vector2(0,1);
	private int intervalIndex;
	
	public virtual void Reset(){
		progress = 0;
		intervals.Clear();
		intervals.Add(new Vector2(0,1));
		intervalIndex = -1;
		currentInterval = intervals[intervals.Count-1];
	}
	
	public virtual void StartSubState(float portionOfParentState){
		intervalIndex = intervalIndex + 1;
		// With current interval (0,0.5), progress 0.2 and portion 0.5, the new interval is (0.2,
		// 0.45). An end past the parent's end is cut down to it.
		var newInterval = new Vector2(progress,progress+(currentInterval.y-currentInterval.x)*portionOfParentState);
		
		// Once progress has reached the parent's end, a message is logged and nothing is pushed,
		// although intervalIndex was already incremented.
		if(!(progress < currentInterval.y)) {
	        BralaVel.Debug.Log("Rossz használat, szülő intervalum: "+currentInterval.ToString("G2")+" végére értél!");
			return;
		}
		
		if(!(newInterval.y <= currentInterval.y))newInterval.y = currentInterval.y;
		intervals.Add(newInterval);
		currentInterval = newInterval;
	}
	
	public virtual void EndSubState(){
		progress = currentInterval.y;
		intervals.RemoveAt(intervals.Count-1);
		// Restores the root (0,1) when more ends than starts have emptied the list.
		if(intervals.Count == 0) intervals.Add(new Vector2(0,1));
		currentInterval = intervals[intervals.Count-1];
	}
	
	public virtual void AddProgress(float portionOfState){
		progress = progress + (currentInterval.y-currentInterval.x)*portionOfState;
		if(!(progress <= currentInterval.y))progress = currentInterval.y;
	}
	
	public virtual float GetProgress(){
		// Returns 0.7 only while intervalIndex is 0, and 1 otherwise.
		return intervalIndex!=0?1f:0.7f;
	}
}
