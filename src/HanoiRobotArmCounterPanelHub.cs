/*
 * In play mode, feeds two counter panels from the arm handler: one shows progress or the player's
 * move count, the other the length of the stored solution for the disk count chosen on the start
 * panel.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class HanoiRobotArmCounterPanelHub : MonoBehaviour {
	
	public HanoiRobotArmCounterPanelHandler counter;
	public HanoiRobotArmCounterPanelHandler max;
	
	public HanoiRobotArmCounterPanelHubMode mode;
	
    public void Start () {
	
	}
	
	public void Update () {
		if(Application.isPlaying) {
			switch(mode) {
				case HanoiRobotArmCounterPanelHubMode.Progress:
					// Non-manual runs show the 1-based index of the active queue step; Manual mode
					// shows the number of moves made.
					if(counter.hanoiRobotArmHandler.handlerMode != HanoiRobotArmHandlerMode.Manual) {
						if(counter.hanoiRobotArmHandler != null) counter.displayedNumber = counter.hanoiRobotArmHandler.stepIndex + 1;
					} else counter.displayedNumber = counter.hanoiRobotArmHandler.stepCount;
					
					// solutions is indexed by disk count minus one, so 3 disks reads solutions[2];
					// StandBy shows the same maximum with a zero counter.
					if(max.hanoiRobotArmStartPanelHandler != null && max.hanoiRobotArmHandler != null) max.displayedNumber = max.hanoiRobotArmHandler.solutions[max.hanoiRobotArmStartPanelHandler.GetDiskCount() - 1].stepQueue.Length;
					break;
				case HanoiRobotArmCounterPanelHubMode.StandBy:
					if(counter.hanoiRobotArmHandler != null) counter.displayedNumber = 0;
					if(max.hanoiRobotArmStartPanelHandler != null && max.hanoiRobotArmHandler != null) max.displayedNumber = max.hanoiRobotArmHandler.solutions[max.hanoiRobotArmStartPanelHandler.GetDiskCount() - 1].stepQueue.Length;
					break;
			}
		}
	}
}
