/*
 * Component grouping camera settings: a mode, several flags, a target transform, and one nested
 * settings object for each camera style. Each nested object is created with the component, so none
 * starts null. Awake, Update and Main have empty bodies, so the values are only stored and
 * serialized.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Accessories/Dummy/CameraControl")]
public class CameraControl : MonoBehaviour
{
	public Texture2D BGTexture;
	public CameraModes cameraMode = CameraModes.Controllable;
	public bool freeze;
	public bool reverseCullingMask;
	public bool screenSaver;
	public float shadowDistance = 300f;
	public Transform target;
	public bool lookAtTargetInEditor = true;
	public anaglyphClass anaglyph = new anaglyphClass();
	public AnimatedClass animated = new AnimatedClass();
	public ControlsClass controls = new ControlsClass();
	/// <summary>
	/// The @ prefix lets the C# keyword fixed serve as the field name.
	/// </summary>
	public FixedClass @fixed = new FixedClass();
	public FreeviewClass freeview = new FreeviewClass();
	public RotatingClass rotating = new RotatingClass();
	public SurfaceClass surface = new SurfaceClass();
	public ThirdPersonClass thirdPerson = new ThirdPersonClass();
	public WalkingClass walking = new WalkingClass();
	public ZoomClass zoom = new ZoomClass();

	public void Awake()
	{
	}

	public void Update()
	{
	}

	public void Main()
	{
	}
}
