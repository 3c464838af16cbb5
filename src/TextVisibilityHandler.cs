/*
 * Shows or hides groups of kText2D texts depending on which camera is active. Each group lists
 * cameras and parent objects. At play start, Awake gathers every kText2D under each group's
 * parents. In the editor, Update rebuilds each group's inspector label, and Awake moves the old
 * single-camera field into the camera list. At runtime, the first Update after k.cameraManager
 * exists sets visibility for the current camera. The camera-change messages then hide every group
 * before a switch and show the matching groups after it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// One group: its texts are visible only while the active camera's name matches one of its cameras.
/// </summary>
[Serializable]
public class TextVisibilityHandlerData
{
	[HideInInspector]
	public string name;

	public Camera[] cameras;

	public GameObject[] textParents;

	/// <summary>
	/// Rebuilt in Awake during play from textParents, so anything stored here in the editor is
	/// discarded.
	/// </summary>
	[HideInInspector]
	public kText2D[] texts;

	/// <summary>
	/// Single-camera field kept for migration; UpdateDeprecated moves it into cameras and clears
	/// it.
	/// </summary>
	[HideInInspector]
	public Camera camera;

	public TextVisibilityHandlerData()
	{
		cameras = new Camera[0];
		textParents = new GameObject[0];
		texts = new kText2D[0];
	}
}

[Serializable]
[ExecuteInEditMode]
public class TextVisibilityHandler : MonoBehaviour
{
	public TextVisibilityHandlerData[] data;

	/// <summary>
	/// Set after the first visibility pass in play mode, so Update runs that pass only once.
	/// </summary>
	private bool initialized;

	private bool cameraSwitchInProgress;

	public TextVisibilityHandler()
	{
		data = new TextVisibilityHandlerData[0];
	}

	public virtual void Awake()
	{
		int i = 0;
		int j = 0;
		if (Application.isPlaying)
		{
			// If one parent sits under another, their shared kText2D children are added twice.
			for (i = 0; i < data.Length; i++)
			{
				data[i].texts = new kText2D[0];
				for (j = 0; j < data[i].textParents.Length; j++)
				{
					Component[] componentsInChildren = data[i].textParents[j].GetComponentsInChildren(typeof(kText2D));
					foreach (Component component in componentsInChildren)
					{
						// Each append copies into a new array, so three texts produce arrays of
						// length 1, 2 and 3.
						data[i].texts = (kText2D[])RuntimeServices.AddArrays(typeof(kText2D), data[i].texts, new kText2D[1]
						{
							(kText2D)component
						});
					}
				}
			}
		}
		else
		{
			UpdateDeprecated();
		}
	}

	/// <summary>
	/// Replaces the whole camera list with the one old camera, then nulls it, so the migration
	/// happens once per group.
	/// </summary>
	public virtual void UpdateDeprecated()
	{
		int i = 0;
		for (i = 0; i < data.Length; i++)
		{
			if ((bool)data[i].camera)
			{
				data[i].cameras = new Camera[0];
				data[i].cameras = (Camera[])RuntimeServices.AddArrays(typeof(Camera), data[i].cameras, new Camera[1]
				{
					data[i].camera
				});
				data[i].camera = null;
			}
		}
	}

	public virtual void Update()
	{
		int i = 0;
		int j = 0;
		// Edit-mode label, e.g. cameras "Main", "Top" and parents "Sign", "Door" give "Main Top -
		// Sign Door "; with no parents it is "Main Top - ?".
		if (!Application.isPlaying)
		{
			for (i = 0; i < data.Length; i++)
			{
				string groupName = string.Empty;
				Camera[] cameras = data[i].cameras;
				foreach (Camera camera in cameras)
				{
					groupName = RuntimeServices.op_Addition(groupName, RuntimeServices.op_Addition(camera.name, (object)" "));
				}
				if (data[i].textParents.Length == 0)
				{
					data[i].name = RuntimeServices.op_Addition(groupName, (object)"- ?");
					continue;
				}
				data[i].name = RuntimeServices.op_Addition(groupName, (object)"- ");
				for (j = 0; j < data[i].textParents.Length; j++)
				{
					if ((bool)data[i].textParents[j])
					{
						data[i].name = RuntimeServices.op_Addition(data[i].name, RuntimeServices.op_Addition(data[i].textParents[j].name, (object)" "));
					}
				}
			}
		}
		else if (!initialized && (bool)k.cameraManager)
		{
			string cameraName = k.cameraManager.cameras[k.cameraManager.cameraIndex].name;
			SwitchTextVisibility(cameraName, cameraName);
			initialized = true;
		}
	}

	public virtual void UpdateTextVisibility()
	{
		string cameraName = k.cameraManager.cameras[k.cameraManager.cameraIndex].name;
		SwitchTextVisibility(cameraName, cameraName);
	}

	/// <summary>
	/// Only the to name decides visibility; each text and each of its non-null lines gets the same
	/// flag.
	/// </summary>
	public virtual void SwitchTextVisibility(string from, string to)
	{
		int i = 0;
		int j = 0;
		int k = 0;
		for (i = 0; i < data.Length; i++)
		{
			bool visible = IsCameraNameInArray(to, data[i].cameras);
			for (j = 0; j < data[i].texts.Length; j++)
			{
				data[i].texts[j].visible = visible;
				for (k = 0; k < data[i].texts[j].lines.Length; k++)
				{
					if ((bool)data[i].texts[j].lines[k])
					{
						data[i].texts[j].lines[k].visible = visible;
					}
				}
			}
		}
	}

	/// <summary>
	/// Matches by name, so any camera with that name counts; an empty array gives false.
	/// </summary>
	public virtual bool IsCameraNameInArray(string cameraName, Camera[] cameras)
	{
		foreach (Camera camera in cameras)
		{
			if (camera.name == cameraName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Both parameters are coerced to kCameraControl; passing an empty name hides every group whose
	/// cameras all have non-empty names.
	/// </summary>
	public virtual void OnBeforeCameraChange(object[] @params)
	{
		object fromValue = @params[0];
		if (!(fromValue is kCameraControl))
		{
			fromValue = RuntimeServices.Coerce(fromValue, typeof(kCameraControl));
		}
		kCameraControl fromCamera = (kCameraControl)fromValue;
		object toValue = @params[1];
		if (!(toValue is kCameraControl))
		{
			toValue = RuntimeServices.Coerce(toValue, typeof(kCameraControl));
		}
		kCameraControl toCamera = (kCameraControl)toValue;
		cameraSwitchInProgress = true;
		SwitchTextVisibility(string.Empty, string.Empty);
	}

	/// <summary>
	/// Shows the groups that list the destination camera's name and hides all others.
	/// </summary>
	public virtual void OnCameraChanged(object[] @params)
	{
		object fromValue = @params[0];
		if (!(fromValue is kCameraControl))
		{
			fromValue = RuntimeServices.Coerce(fromValue, typeof(kCameraControl));
		}
		kCameraControl fromCamera = (kCameraControl)fromValue;
		object toValue = @params[1];
		if (!(toValue is kCameraControl))
		{
			toValue = RuntimeServices.Coerce(toValue, typeof(kCameraControl));
		}
		kCameraControl toCamera = (kCameraControl)toValue;
		cameraSwitchInProgress = false;
		SwitchTextVisibility(fromCamera.name, toCamera.name);
	}
}
