using UnityEngine;

/// <summary>
/// One rod of the Tower of Hanoi: the disks on it (the last is the top one), the rod object
/// they stack on, the arm's pose clip for reaching it and the grabber jaws' closed offsets there.
/// </summary>
[System.Serializable]
public class HanoiRobotArmHandlerRod : MonoBehaviour
{
	public HanoiRobotArmHandlerDisk[] disks = new HanoiRobotArmHandlerDisk[0];
	public GameObject rod;
	public AnimationClip clip;
	public float grabberOffsetMinLeft = 0.23f;
	public float grabberOffsetMinRight = 0.23f;

	/// <summary>
	/// Called by the handler each frame: stacks the rod's disks on the rod, bottom first, each at
	/// the grab height of its level (the handler's state heights: half a disk height, then one
	/// disk height per level), which also takes a disk just put on the rod off the grabber head.
	/// </summary>
	public virtual void DoUpdate(HanoiRobotArmHandler handler)
	{
		if (rod == null)
			return;
		Transform rodTransform = rod.transform;
		float height = handler.diskHeight * 0.5f;
		for (int i = 0; i < disks.Length; i++)
		{
			HanoiRobotArmHandlerDisk disk = disks[i];
			if (disk == null)
				continue;
			Quaternion rotation = disk.GetRestRotation();
			if (disk.transform.parent != rodTransform)
				disk.transform.parent = rodTransform;
			disk.transform.position = rodTransform.position + Vector3.up * height;
			disk.transform.rotation = rotation;
			height += handler.diskHeight;
		}
	}
}
