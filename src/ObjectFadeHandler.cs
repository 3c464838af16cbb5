/*
 * Hides changes to a set of renderer objects behind camera-layer swapping. Awake records an
 * ObjectFadeHandlerData snapshot for every Renderer under objectParents and creates two holder
 * objects under this transform, one of them inactive. After OnReady, UpdateFadeObjects checks
 * whether any snapshot differs from its live object. If one does and a fade is wanted, DoFadeIn
 * shows clones on temporaryObjectLayer that carry the saved state, points the camera at them, and
 * passes the original mask back to the camera manager. Update clears fadeInProgress once the
 * camera manager reports no current transition.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ObjectFadeHandler : MonoBehaviour
{
	/// <summary>
	/// Polled in Update: setting it true runs one UpdateFadeObjects with fading on the next frame,
	/// and the flag is then reset.
	/// </summary>
	public bool updateFadeObjects;

	public GameObject[] objectParents;

	public ObjectFadeHandlerData[] objectData;

	/// <summary>
	/// Layer given to every clone and added to the camera mask during a fade.
	/// </summary>
	public int temporaryObjectLayer;

	public GameObject[] temporaryObjects;

	/// <summary>
	/// UpdateFadeObjects sets this to the objectData array itself, not just the changed entries, so
	/// clone order matches objectData order.
	/// </summary>
	public ObjectFadeHandlerData[] changedObjects;

	/// <summary>
	/// Bits of the layers of originals the camera was showing, computed in SetObjectVisibility and
	/// removed from the mask during a fade.
	/// </summary>
	private LayerMask defaultObjectLayerMask;

	private GameObject temporaryVisibleObjectParent;

	private GameObject temporaryHiddenObjectParent;

	private string TEMPORARY_PARENT;

	private string TEMPORARY_PARENT_HIDDEN;

	/// <summary>
	/// While true, further changes only re-snapshot instead of starting another fade.
	/// </summary>
	private bool fadeInProgress;

	/// <summary>
	/// Until OnReady sets this, UpdateFadeObjects does nothing.
	/// </summary>
	private bool ready;

	public ObjectFadeHandler()
	{
		this.objectParents = new GameObject[0];
		this.objectData = new ObjectFadeHandlerData[0];
		this.temporaryObjectLayer = 3;
		this.temporaryObjects = new GameObject[0];
		this.changedObjects = new ObjectFadeHandlerData[0];
		this.TEMPORARY_PARENT = "_TEMP_";
		this.TEMPORARY_PARENT_HIDDEN = "_TEMP_HIDDEN_";
	}

	public virtual void Awake()
	{
		int i = 0;
		Renderer[] renderers = new Renderer[0];
		for (i = 0; i < this.objectParents.Length; i++)
		{
			// This overload of GetComponentsInChildren leaves out inactive children, so their
			// renderers get no snapshot.
			Component[] componentsInChildren = this.objectParents[i].GetComponentsInChildren(typeof(Renderer));
			int j = 0;
			Component[] childRenderers = componentsInChildren;
			for (int k = childRenderers.Length; j < k; j++)
			{
				renderers = (Renderer[])RuntimeServices.AddArrays(typeof(Renderer), renderers, new Renderer[]
				{
					(Renderer)childRenderers[j]
				});
			}
		}
		this.objectData = new ObjectFadeHandlerData[0];
		for (i = 0; i < renderers.Length; i++)
		{
			this.objectData = (ObjectFadeHandlerData[])RuntimeServices.AddArrays(typeof(ObjectFadeHandlerData), this.objectData, new ObjectFadeHandlerData[]
			{
				new ObjectFadeHandlerData(renderers[i].gameObject)
			});
		}
		// Holders are created only if missing. The hidden holder is deactivated so clones parented
		// under it do not render.
		if (!this.temporaryVisibleObjectParent)
		{
			this.temporaryVisibleObjectParent = new GameObject(this.TEMPORARY_PARENT);
			this.temporaryVisibleObjectParent.transform.parent = base.transform;
			this.temporaryVisibleObjectParent.transform.localPosition = Vector3.zero;
		}
		if (!this.temporaryHiddenObjectParent)
		{
			this.temporaryHiddenObjectParent = new GameObject(this.TEMPORARY_PARENT_HIDDEN);
			this.temporaryHiddenObjectParent.transform.parent = base.transform;
			this.temporaryHiddenObjectParent.transform.localPosition = Vector3.zero;
			this.temporaryHiddenObjectParent.SetActive(false);
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (this.updateFadeObjects)
		{
			this.UpdateFadeObjects();
			this.updateFadeObjects = false;
		}
		if (this.fadeInProgress)
		{
			TransitionStruct currentTransition = k.cameraManager.GetCurrentTransition();
			if (currentTransition == null)
			{
				this.fadeInProgress = false;
			}
		}
	}

	public virtual void UpdateFadeObjects(object[] parameters)
	{
		if (parameters.Length > 0)
		{
			// The first parameter is unboxed as the doFade flag. An empty array means fade.
			bool doFade = RuntimeServices.UnboxBoolean(parameters[0]);
			this.UpdateFadeObjects(doFade);
		}
		else
		{
			this.UpdateFadeObjects();
		}
	}

	public virtual void UpdateFadeObjects()
	{
		this.UpdateFadeObjects(true);
	}

	public virtual void UpdateFadeObjects(bool doFade)
	{
		if (this.ready)
		{
			int i = 0;
			bool anyChanged = false;
			for (i = 0; i < this.objectData.Length; i++)
			{
				if (this.objectData[i].IsChanged())
				{
					anyChanged = true;
				}
			}
			if (anyChanged)
			{
				this.changedObjects = this.objectData;
				// With fading off or a fade already running, the snapshots are simply refreshed,
				// so the changes show at once.
				if (doFade && !this.fadeInProgress)
				{
					this.DoFadeIn(k.cameraManager.GetCurrentCamera());
				}
				else
				{
					this.SetupObjects();
				}
			}
		}
	}

	public virtual void DestroyTemporaryObjects()
	{
		int i = 0;
		for (i = 0; i < this.temporaryObjects.Length; i++)
		{
			UnityEngine.Object.Destroy(this.temporaryObjects[i]);
		}
		this.temporaryObjects = new GameObject[0];
	}

	public virtual void CreateTemporaryObjects()
	{
		// Old clones are removed first. Unity's Destroy takes effect at the end of the frame.
		this.DestroyTemporaryObjects();
		int i = 0;
		for (i = 0; i < this.changedObjects.Length; i++)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.changedObjects[i].@object);
			gameObject.name = this.changedObjects[i].@object.name;
			gameObject.transform.position = this.changedObjects[i].@object.transform.position;
			gameObject.transform.rotation = this.changedObjects[i].@object.transform.rotation;
			// Set while the clone has no parent, so its local scale equals the original's world
			// scale.
			gameObject.transform.localScale = this.changedObjects[i].@object.transform.lossyScale;
			gameObject.layer = this.temporaryObjectLayer;
			this.changedObjects[i].temporaryObject = gameObject;
			// Lens flares on clones are switched off.
			Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(LensFlare));
			int k = 0;
			Component[] lensFlares = componentsInChildren;
			for (int l = lensFlares.Length; k < l; k++)
			{
				((LensFlare)lensFlares[k]).enabled = false;
			}
			this.temporaryObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.temporaryObjects, new GameObject[]
			{
				gameObject
			});
			if (this.temporaryVisibleObjectParent)
			{
				gameObject.transform.parent = this.temporaryVisibleObjectParent.transform;
			}
		}
	}

	public virtual void DoFadeIn(kCameraControl thisCameraFrom)
	{
		// Clones are made once and reused by later fades until DestroyTemporaryObjects empties the
		// list.
		if (this.temporaryObjects.Length == 0)
		{
			this.CreateTemporaryObjects();
		}
		// Clones receive the snapshot taken before the change, so they show the old look.
		// SetupObjects only re-snapshots afterwards.
		this.ApplySavedProperiesOnTemporaryObjects();
		int cullingMask = thisCameraFrom.GetComponent<Camera>().cullingMask;
		this.SetObjectVisibility(cullingMask);
		// For a mask with layers 0 and 5 and originals on layer 5, the default mask is 100000.
		// With clone layer 3, the result is (100001 & ~100000) | 1000 = 001001, which hides layer
		// 5 and shows the clones.
		int value = (cullingMask & ~this.defaultObjectLayerMask.value) | 1 << (this.temporaryObjectLayer & 31);
		k.cameraManager.SetCameraLayerMask(thisCameraFrom, value, false);
		k.cameraManager.SetCameraLayerMask(thisCameraFrom, cullingMask, true);
		this.SetupObjects();
		this.fadeInProgress = true;
	}

	public virtual void SetObjectVisibility(int originalLayerMask)
	{
		// Needs a clone on every objectData entry, which holds because changedObjects is
		// objectData. A clone goes under the visible holder if its original's layer is in the
		// camera mask, and under the inactive holder otherwise.
		this.defaultObjectLayerMask.value = 0;
		for (int i = 0; i < this.objectData.Length; i++)
		{
			if (k.cameraManager.IsLayerOnLayerMask(this.objectData[i].@object.layer, originalLayerMask))
			{
				this.defaultObjectLayerMask.value = (this.defaultObjectLayerMask.value | 1 << (this.objectData[i].@object.layer & 31));
				this.objectData[i].temporaryObject.transform.parent = this.temporaryVisibleObjectParent.transform;
			}
			else
			{
				this.objectData[i].temporaryObject.transform.parent = this.temporaryHiddenObjectParent.transform;
			}
		}
	}

	public virtual void ApplySavedProperiesOnTemporaryObjects()
	{
		int i = 0;
		int j = 0;
		for (i = 0; i < this.temporaryObjects.Length; i++)
		{
			// Indexes changedObjects by clone position, relying on both arrays having the same
			// order and length.
			this.temporaryObjects[i].SetActive(this.changedObjects[i].active);
			this.temporaryObjects[i].GetComponent<Renderer>().enabled = this.changedObjects[i].rendererEnabled;
			// Each saved material is instantiated so the clone holds its own copies.
			this.temporaryObjects[i].GetComponent<Renderer>().materials = new Material[0];
			for (j = 0; j < this.changedObjects[i].materials.Length; j++)
			{
				this.temporaryObjects[i].GetComponent<Renderer>().materials = (Material[])RuntimeServices.AddArrays(typeof(Material), this.temporaryObjects[i].GetComponent<Renderer>().materials, new Material[]
				{
					(Material)UnityEngine.Object.Instantiate(this.changedObjects[i].materials[j])
				});
			}
		}
	}

	public virtual void SetupObjects()
	{
		int i = 0;
		for (i = 0; i < this.objectData.Length; i++)
		{
			// Re-snapshots every entry, so IsChanged returns false until the next change.
			this.objectData[i].Setup();
		}
	}

	public virtual void OnReady()
	{
		this.ready = true;
	}
}
