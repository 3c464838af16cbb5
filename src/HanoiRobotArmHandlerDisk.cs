using UnityEngine;

/// <summary>
/// One disk of the Tower of Hanoi. size orders the disks (a smaller size may go on a larger one)
/// and actualSize is the scale the handler works out from it. The disk remembers the rotation it
/// rests in, so a rod can lay it down straight after the grabber held it.
/// </summary>
[System.Serializable]
public class HanoiRobotArmHandlerDisk : MonoBehaviour
{
	public int size;
	[HideInInspector]
	public float actualSize = 1f;
	private Quaternion restRotation = Quaternion.identity;
	private bool restRotationSet;

	public virtual void Awake()
	{
		GetRestRotation();
	}

	public virtual Vector3 GetLocalScale()
	{
		return transform.localScale;
	}

	public virtual void SetLocalScale(Vector3 scale)
	{
		transform.localScale = scale;
	}

	/// <summary>
	/// The world rotation the disk had before it was first moved.
	/// </summary>
	public virtual Quaternion GetRestRotation()
	{
		if (!restRotationSet)
		{
			restRotation = transform.rotation;
			restRotationSet = true;
		}
		return restRotation;
	}
}
