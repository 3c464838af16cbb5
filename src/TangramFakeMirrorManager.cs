/*
 * Each frame, shows or hides four groups of objects depending on which side of origo the current
 * camera stands. Update first reactivates every renderer object in all groups. It then hides
 * hideAtLowerX when the camera's x is at or below origo's and hideAtHigherX when it is above, and
 * does the same for the Z groups along z. Unlike the X loops, the Z loops only deactivate objects,
 * so an object listed in both an X and a Z group stays hidden if either test hides it.
 */
using System;
using UnityEngine;

[Serializable]

public class TangramFakeMirrorManager : MonoBehaviour
{
	public Transform origo;
	public GameObject[] hideAtLowerX;
	public GameObject[] hideAtHigherX;
	public GameObject[] hideAtLowerZ;
	public GameObject[] hideAtHigherZ;
	
	public TangramFakeMirrorManager()
	{
	}
	
	public virtual void  Start()
	{
	}
	
	public virtual void  Update()
	{
		ResetHides();
		Renderer[] renders;
		Renderer[] temprenders;
		int j;
		foreach (GameObject hidden in hideAtLowerX)
		{
			// Passing true includes inactive children, so objects hidden in the previous frame are
			// found again.
			renders = hidden.GetComponentsInChildren<Renderer>(true) as Renderer[];
			temprenders = renders;
			for (j = 0; j < temprenders.Length; j++)
			{
				Renderer renderer = temprenders[j];
				renderer.gameObject.SetActive(true);
				// The camera comes from the manager's cameras list at cameraIndex; SetActive acts
				// on the renderer's whole GameObject and its children.
				if ((k.cameraManager.cameras[k.cameraManager.cameraIndex].transform.position.x <= origo.position.x))
					renderer.gameObject.SetActive(false);
			}
		}
		foreach (GameObject hidden in hideAtHigherX)
		{
			renders = hidden.GetComponentsInChildren<Renderer>(true) as Renderer[];
			temprenders = renders;
			for (j = 0; j < temprenders.Length; j++)
			{
				Renderer renderer = temprenders[j];
				renderer.gameObject.SetActive(true);
				if ((k.cameraManager.cameras[k.cameraManager.cameraIndex].transform.position.x > origo.position.x))
					renderer.gameObject.SetActive(false);
			}
		}
		foreach (GameObject hidden in hideAtLowerZ)
		{
			renders = hidden.GetComponentsInChildren<Renderer>(true) as Renderer[];
			temprenders = renders;
			for (j = 0; j < temprenders.Length; j++)
			{
				Renderer renderer = temprenders[j];
				if ((k.cameraManager.cameras[k.cameraManager.cameraIndex].transform.position.z <= origo.position.z))
					renderer.gameObject.SetActive(false);
			}
		}
		foreach (GameObject hidden in hideAtHigherZ)
		{
			renders = hidden.GetComponentsInChildren<Renderer>(true) as Renderer[];
			temprenders = renders;
			for (j = 0; j < temprenders.Length; j++)
			{
				Renderer renderer = temprenders[j];
				if ((k.cameraManager.cameras[k.cameraManager.cameraIndex].transform.position.z > origo.position.z))
					renderer.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Reactivates every renderer object in all four groups so that each frame's tests start with
	/// everything visible.
	/// </summary>
	public virtual void  ResetHides()
	{
		Renderer[] renders;
		Renderer[] temprenders;
		int j;
		foreach (GameObject hidden in hideAtLowerX)
		{
			renders = hidden.GetComponentsInChildren<Renderer>(true) as Renderer[];
			temprenders = renders;
			for (j = 0; j < temprenders.Length; j++)
			{
				Renderer renderer = temprenders[j];
				renderer.gameObject.SetActive(true);
			}
		}
		foreach (GameObject hidden in hideAtHigherX)
		{
			renders = hidden.GetComponentsInChildren<Renderer>(true) as Renderer[];
			temprenders = renders;
			for (j = 0; j < temprenders.Length; j++)
			{
				Renderer renderer = temprenders[j];
				renderer.gameObject.SetActive(true);
			}
		}
		foreach (GameObject hidden in hideAtLowerZ)
		{
			renders = hidden.GetComponentsInChildren<Renderer>(true) as Renderer[];
			temprenders = renders;
			for (j = 0; j < temprenders.Length; j++)
			{
				Renderer renderer = temprenders[j];
				renderer.gameObject.SetActive(true);
			}
		}
		foreach (GameObject hidden in hideAtHigherZ)
		{
			renders = hidden.GetComponentsInChildren<Renderer>(true) as Renderer[];
			temprenders = renders;
			for (j = 0; j < temprenders.Length; j++)
			{
				Renderer renderer = temprenders[j];
				renderer.gameObject.SetActive(true);
			}
		}
	}
	
	public virtual void  Main()
	{
	}
}
