using UnityEngine;
using System.Collections;

/// <summary>
/// The start panel of the robot-arm game: holds the chosen disk count, and its start button
/// (re)starts the game on the handler with that many disks.
/// </summary>
[System.Serializable]
public class HanoiRobotArmStartPanelHandler : MonoBehaviour
{
	public HanoiRobotArmHandler handler;
	public int diskCount = 3;

	/// <summary>
	/// The chosen disk count, kept between one and the number of disks the handler has.
	/// </summary>
	public virtual int GetDiskCount()
	{
		int max = (handler != null && handler.diskPool.Length > 0) ? handler.diskPool.Length : diskCount;
		return Mathf.Clamp(diskCount, 1, Mathf.Max(1, max));
	}

	/// <summary>
	/// Sets the handler's disk count and brings the arm in: from stand-by or out this plays the
	/// intro; when it is already in, the rods are reset (outro, then intro).
	/// </summary>
	public virtual IEnumerator PushStartButton()
	{
		if (handler != null)
		{
			handler.diskCount = GetDiskCount();
			if (handler.handlerState != HanoiRobotArmHandlerState.In)
				handler.SetState(HanoiRobotArmHandlerState.In);
			else
				handler.move.reset = true;
		}
		yield break;
	}
}
