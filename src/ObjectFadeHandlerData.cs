/*
 * Snapshots a GameObject's activeSelf state, its Renderer enabled flag and its material list, and
 * holds the clone made for it. IsChanged compares the snapshot with the live object. Setup is
 * called by the constructor and again by ObjectFadeHandler.SetupObjects.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ObjectFadeHandlerData
{
	[HideInInspector]
	public string name;
	
	public GameObject @object;
	
	public GameObject temporaryObject;
	
	public bool active;
	
	public bool rendererEnabled;
	
	public Material[] materials;
	
	public ObjectFadeHandlerData(GameObject _object)
	{
		this.materials = new Material[0];
		this.name = _object.name;
		this.@object = _object;
		this.Setup();
	}
	
	public virtual void Setup()
	{
		int i = 0;
		this.active = this.@object.activeSelf;
		// Without a Renderer, materials and rendererEnabled keep their earlier values. In a fresh
		// entry that means an empty array and false.
		if (this.@object.GetComponent("Renderer") as Renderer)
		{
			this.materials = new Material[0];
			this.rendererEnabled = this.@object.GetComponent<Renderer>().enabled;
			for (i = 0; i < this.@object.GetComponent<Renderer>().materials.Length; i++)
			{
				this.materials = (Material[])RuntimeServices.AddArrays(typeof(Material), this.materials, new Material[]
				{
					this.@object.GetComponent<Renderer>().materials[i]
				});
			}
		}
	}
	
	public virtual bool IsActiveChanged()
	{
		return this.active != this.@object.activeSelf;
	}
	
	public virtual bool IsRendererEnabledChanged()
	{
		// An object without a Renderer never counts as changed here.
		return this.@object.GetComponent("Renderer") as Renderer && this.rendererEnabled != this.@object.GetComponent<Renderer>().enabled;
	}
	
	public virtual bool IsMaterialChanged()
	{
		int i = 0;
		bool result;
		if (this.@object.GetComponent("Renderer") as Renderer)
		{
			// Only the first min(live count, saved count) materials are compared, so a change in
			// count alone returns false.
			for (i = 0; i < this.@object.GetComponent<Renderer>().materials.Length && i < this.materials.Length; i++)
			{
				if (this.@object.GetComponent<Renderer>().materials[i] != this.materials[i])
				{
					result = true;
					return result;
				}
			}
			result = false;
		}
		else
		{
			result = false;
		}
		return result;
	}
	
	public virtual bool IsChanged()
	{
		return this.IsActiveChanged() || this.IsRendererEnabledChanged() || this.IsMaterialChanged();
	}
}
