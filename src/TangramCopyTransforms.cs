/*
 * Copies a source object's child renderers onto this object. Start clones each renderer object of
 * original that is not named base and has no same-named renderer here, places the clone under this
 * transform on this object's layer, then calls Refresh. Refresh pairs renderers by object name and
 * copies local position, scale and Y Euler angle unless doubleInvert is set. It always copies the
 * enabled flag. SetLayer depends on the renderer list that Start fills.
 */
using UnityEngine;
using System;

[Serializable]

public class TangramCopyTransforms : MonoBehaviour
{
	public GameObject original;
	public bool doubleInvert;
	Renderer[] ownRenderers;
	Renderer[] origRenderers;
	
	public TangramCopyTransforms()
	{
	}
	
	public virtual void  Start()
	{
		ownRenderers = GetComponentsInChildren<Renderer>() as Renderer[];
		origRenderers = original.GetComponentsInChildren<Renderer>() as Renderer[];
		int i;
		int j;
		i = 0;
		while (i < origRenderers.Length)
		{
			if (origRenderers[i].gameObject.name != "base")
			{
				bool hasRenderer = false;
				j = 0;
				while (j < ownRenderers.Length)
				{
					if (ownRenderers[j] && origRenderers[i] && Boo.Lang.Runtime.RuntimeServices.Equals(ownRenderers[j].gameObject.name, origRenderers[i].gameObject.name))
						hasRenderer = true;
					j++;
				}
				if (hasRenderer == false)
				{
					GameObject renderObject = (GameObject) Instantiate(origRenderers[i].gameObject, origRenderers[i].gameObject.transform.position, origRenderers[i].gameObject.transform.rotation);
					renderObject.transform.parent = transform;
					renderObject.name = origRenderers[i].gameObject.name;
					renderObject.layer = gameObject.layer;
				}
			}
			i++;
		}
		// Both lists are read again so that Refresh and SetLayer include the new clones.
		ownRenderers = GetComponentsInChildren<Renderer>() as Renderer[];
		origRenderers = original.GetComponentsInChildren<Renderer>() as Renderer[];
		Refresh();
	}
	
	public virtual void  Refresh()
	{
		int i;
		int j;
		i = 0;
		while (i < origRenderers.Length)
		{
			j = 0;
			while (j < ownRenderers.Length)
			{
				// Objects named base are never synced. If several originals share a name, the last
				// one matched decides the values.
				if (Boo.Lang.Runtime.RuntimeServices.Equals(ownRenderers[j].gameObject.name, origRenderers[i].gameObject.name) && Boo.Lang.Runtime.RuntimeServices.Equals(ownRenderers[j].gameObject.name, "base") == false)
				{
					if (!doubleInvert)
					{
						ownRenderers[j].gameObject.transform.localPosition = origRenderers[i].gameObject.transform.localPosition;
						ownRenderers[j].gameObject.transform.localScale = origRenderers[i].gameObject.transform.localScale;
						Vector3 cachedAngles;
						// Only the Y angle is copied, so the clone keeps its own X and Z world
						// rotation.
						cachedAngles = ownRenderers[j].gameObject.transform.eulerAngles;
						cachedAngles.y = origRenderers[i].gameObject.transform.eulerAngles.y;
						ownRenderers[j].gameObject.transform.eulerAngles = cachedAngles;
					}
					ownRenderers[j].enabled = origRenderers[i].enabled;
				}
				j++;
			}
			i++;
		}
	}
	
	public virtual void  SetLayer(int layer)
	{
		int i;
		i = 0;
		while (i < ownRenderers.Length)
		{
			ownRenderers[i].gameObject.layer = layer;
			i++;
		}
	}
	
	public virtual void  Main()
	{
	}
}
