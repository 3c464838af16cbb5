/*
 * Data holders for the arm handler: step buffer entries, per-level arm poses and one-shot move
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class HanoiRobotArmHandlerStepBuffer {
	
	[HideInInspector] public string name;
	
	public int index;
	public float progress;
	public int direction;
	
	public HanoiRobotArmHandlerStepBuffer(int _index, float _progress, int _direction, string comment) {
		// Inspector label; e.g. index 3, progress 0.5, direction 1 and comment "x" give "#3 [0.5]
		// (1) x".
		name = "#" + _index + " [" + _progress + "] (" + _direction + ") " + comment;
		index = _index;
		progress = _progress;
		direction = _direction;
	}
	
	public HanoiRobotArmHandlerStepBuffer(int _index, float _progress, int _direction) {
		name = "#" + _index + " [" + _progress + "] (" + _direction + ")";
		index = _index;
		progress = _progress;
		direction = _direction;
	}
}

/// <summary>
/// One stacking level: the rotations are its pose, and height and endPointDistance are written by
/// the handler's UpdateStateData.
/// </summary>
[System.Serializable]
public class HanoiRobotArmHandlerStateData {
	
	public float height;
	public float handRotation;
	public float elbowRotation;
	public float shoulderRotation;
	public float hipRotation;
	
	public float endPointDistance;
}

/// <summary>
/// Each flag asks UpdateMove for one move between the named rods, or for a reset, and is cleared
/// once handled.
/// </summary>
[System.Serializable]
public class HanoiRobotArmHandlerMoveData {
	
	public bool moveFromTemp;
	public bool moveFromTo;
	public bool moveTempFrom;
	public bool moveTempTo;
	public bool moveToFrom;
	public bool moveToTemp;
	
	public bool reset;
}
