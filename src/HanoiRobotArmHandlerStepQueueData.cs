using UnityEngine;

/// <summary>
/// A stored solution: the moves that carry diskCount disks from the first rod to the last. The
/// handler keeps one per disk count, the solution for n disks at index n - 1.
/// </summary>
[System.Serializable]
public class HanoiRobotArmHandlerStepQueueData : MonoBehaviour
{
	public int diskCount;
	public HanoiRobotArmHandlerStepData[] stepQueue = new HanoiRobotArmHandlerStepData[0];
}
