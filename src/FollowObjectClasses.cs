/*
 * Serializable settings blocks read by FollowObject, one for each followed property. Each block
 * names its source object and its switches per axis or per feature. The constructors set every
 * axis flag to true and the scale multipliers to 1, so a fresh block copies all axes unscaled.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class FollowObjectPositionClass
{
    public GameObject @object;

    public Vector3 offset;

	public bool moveX = true;
	public bool moveY = true;
	public bool moveZ = true;

	public bool local;

    /// <summary>
    /// 0 snaps to the target every frame; above 0 the follower eases toward it.
    /// </summary>
    public float dampening = 0.0f;
	/// <summary>
	/// Consumed once: FollowObject reparents under the source and then clears it.
	/// </summary>
	public bool followAsChild;

    public FollowObjectPositionClass()
    {
        moveX = true;
        moveY = true;
        moveZ = true;
    }
}

[System.Serializable]
public class FollowObjectRendererClass
{
	public MeshRenderer @object;
    public bool followEnabled;
    public bool followMaterialColorAlpha;

    public FollowObjectRendererClass()
    {
    }
}

[System.Serializable]
public class FollowObjectRotationClass
{
    public GameObject @object;

    public Vector3 offset;

	public bool rotateX = true;
	public bool rotateY = true;
	public bool rotateZ = true;

	public bool inverseX = false;
	public bool inverseY = false;
	public bool inverseZ = false;

	public bool local;

	public float dampening = 0.0f;

    public FollowObjectRotationClass()
    {
        rotateX = true;
        rotateY = true;
        rotateZ = true;
    }
}
[System.Serializable]
public class FollowObjectScaleClass
{
    public GameObject @object;

    public Vector3 offset;

	public bool scaleX = true;
	public bool scaleY = true;
	public bool scaleZ = true;
    /// <summary>
    /// Multipliers applied to the source scale before the offset is added.
    /// </summary>
    public float multiplierX;
    public float multiplierY;
    public float multiplierZ;

    public FollowObjectScaleClass()
    {
        scaleX = true;
        scaleY = true;
        scaleZ = true;
        multiplierX = 1.0f;
        multiplierY = 1.0f;
        multiplierZ = 1.0f;
    }
}
[System.Serializable]
public class FollowObjectAnimation
{
    public Animation @object;
    public AnimationClip clip;
    /// <summary>
    /// Seconds added to the source clip's time before it is wrapped into the clip length.
    /// </summary>
    public float offset;
}
