/*
 * A prism whose faces are planeData entries, each with a pivot, a text and an image, turned by an
 * Animation. Start plays the clip at speed direction. ResetAnimation rewinds and freezes it, and
 * Update restarts it resetDelay seconds later. AddText3D and AddImage fill each face: an empty
 * slot gets a clone of the source, and every face gets the source's local pose under its pivot.
 * Play mode edits per-renderer materials and edit mode edits shared ones.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Menu3DImageCategoryRotatingPlaneData
{
	public Transform pivot;
	public kText3D text3D;

	public Renderer imagePlane;
}

[System.Serializable]
[ExecuteInEditMode]
public class Menu3DImageCategoryRotatingPlane : MonoBehaviour
{
	public Transform pivot;
	public Renderer prism;
	public Animation anim;

	/// <summary>
	/// 1 plays forward and -1 plays backward; the value is used directly as the clip speed.
	/// </summary>
	public int direction = 1;

	/// <summary>
	/// Zero means no restart is pending; any other value is the Time.time at which the clip
	/// resumes.
	/// </summary>
	float animationStartTime;

	public float resetDelay = 2f;

	public Menu3DImageCategoryRotatingPlaneData[] planeData = new Menu3DImageCategoryRotatingPlaneData[0];

	// Use this for initialization
	public virtual void Start()
	{
		if (Application.isPlaying)
		{
			if (anim && anim.clip)
			{
				anim[anim.clip.name].speed = (direction);
				anim.Play();
			}
		}
	}

	// Update is called once per frame
	public virtual void Update()
	{
		if (Application.isPlaying)
		{
			UpdateAnimation();
		}
	}

	/// <summary>
	/// The result has one entry per face, in planeData order, and holds null where a face has no
	/// text.
	/// </summary>
	public virtual kText3D[] GetText3Ds()
	{
		kText3D[] a = new kText3D[0];
		var i = 0;
		for (i = 0; i < planeData.Length; i++)
		{
			a = a.Concat(new kText3D[] { planeData[i].text3D }).ToArray();
		}
		return a;
	}

	public virtual void UpdateAnimation()
	{
		if (anim)
		{
			// Example: a reset at Time.time 10 with resetDelay 2 stores 12, and the first Update
			// after 12 rewinds the clip, restores its speed and clears the pending time.
			if (animationStartTime > 0 && Time.time > animationStartTime)
			{
				anim[anim.clip.name].time = 0;
				anim[anim.clip.name].speed = direction;
				animationStartTime = 0;
			}
		}
	}

	public virtual void ResetAnimation()
	{
		if (anim)
		{
			// Speed 0 holds the clip on its first frame for the whole delay.
			animationStartTime = Time.time + resetDelay;
			anim[anim.clip.name].time = 0;
			anim[anim.clip.name].speed = 0;
		}
	}

	public virtual void SetText(string text)
	{
		var i = 0;
		for (i = 0; i < planeData.Length; i++)
		{
			// Every face gets the same text.
			planeData[i].text3D.SetText(text);
		}
	}

	public virtual void InitTitles()
	{
		var i = 0;
		for (i = 0; i < planeData.Length; i++)
		{
			if (planeData[i].text3D)
			{
				planeData[i].text3D.UpdateFont();
				planeData[i].text3D.SetActive(true, true);
			}
		}
	}

	public virtual void SetBackground(Renderer backgroundPlane){
		if (prism)
		{
			var i = 0;
			// In play mode, materials gives this renderer its own copies; in edit mode, the shared
			// materials are written. Each slot gets the background's main texture.
			if (Application.isPlaying)
			for (i = 0; i < prism.materials.Length; i++)
			{
				prism.materials[i].mainTexture = backgroundPlane.material.mainTexture;
			}
			else 
			for (i = 0; i < prism.sharedMaterials.Length; i++)
			{
				prism.sharedMaterials[i].mainTexture = backgroundPlane.sharedMaterial.mainTexture;
			}
		}
	}

	public virtual void AddImage(Renderer _imagePlane)
	{
		var i = 0;
		Renderer _plane = null;
		for (i = 0; i < planeData.Length; i++)
		{
			// An empty slot gets a new clone of the source renderer; a filled slot keeps its
			// object and only takes the source's material.
			if (planeData[i].imagePlane == null)
			{
				_plane = (Renderer)Instantiate(_imagePlane);
				_plane.gameObject.layer = _imagePlane.gameObject.layer;
				planeData[i].imagePlane = _plane;
			}
			else
			{
				if (Application.isPlaying)
					planeData[i].imagePlane.material = _imagePlane.material;
				else
					planeData[i].imagePlane.sharedMaterial = _imagePlane.sharedMaterial;
			}
			// In both cases the image is parented to the face pivot with the source's local pose,
			// so it sits on each face as it sat on the source.
			planeData[i].imagePlane.transform.parent = planeData[i].pivot;
			planeData[i].imagePlane.transform.localPosition = _imagePlane.transform.localPosition;
			planeData[i].imagePlane.transform.localRotation = _imagePlane.transform.localRotation;
			planeData[i].imagePlane.transform.localScale = _imagePlane.transform.localScale;
		}
	}

	public virtual void AddText3D(kText3D _text3D)
	{
		var i = 0;
		kText3D _plane = null;
		for (i = 0; i < planeData.Length; i++)
		{
			// Only missing texts are cloned; an existing text keeps its object and content and is
			// just placed again.
			if (planeData[i].text3D == null)
			{
				_plane = (kText3D)Instantiate(_text3D);
				_plane.gameObject.layer = _text3D.gameObject.layer;
				planeData[i].text3D = _plane;
			}
			planeData[i].text3D.transform.parent = planeData[i].pivot;
			planeData[i].text3D.transform.localPosition = _text3D.transform.localPosition;
			planeData[i].text3D.transform.localRotation = _text3D.transform.localRotation;
			planeData[i].text3D.transform.localScale = _text3D.transform.localScale;
		}
	}

	public virtual void Main(){}
}
