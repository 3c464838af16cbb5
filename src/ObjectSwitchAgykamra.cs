/*
 * Each ObjectSwitchAgykamraData entry groups a normal object, a shadow-free variant and an x-ray
 * variant with an optional text label, and its Apply turns the variants' renderers on or off from
 * its state flag. The ObjectSwitchAgykamra component holds these entries and also runs in the
 * editor. There, setting update scans the direct children of objectsParent and creates or links
 * entries by name suffix. In play mode, Update compares each entry's state with its stored last
 * state and reapplies every entry when one differs. SwitchObject sets one state on every entry
 * named in a group string and applies those entries at once.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ObjectSwitchAgykamraData
{
	public string name;
	
	public GameObject @object;
	
	public GameObject noshadowObject;
	
	public GameObject[] noShadowIfHidden;
	
	public GameObject[] hideWhenVisible;
	
	public GameObject xrayObject;
	
	public bool state;
	
	public kText2D text;

	/// <summary>
	/// Holds the state the component last handled. Apply never reads it, so in play mode a state
	/// change is noticed only when Update compares against this value.
	/// </summary>
	private bool lastState;
	
	/// <summary>
	/// These caches are filled on the first Apply. An empty array counts as not yet collected, so
	/// an object with no renderers at all is scanned again on every Apply.
	/// </summary>
	private Renderer[] objectChildrenRenderer;
	
	private Renderer[] noshadowObjectChildrenRenderer;
	
	private Renderer[] xrayObjectChildrenRenderer;

	public ObjectSwitchAgykamraData ()
	{
		// Starting empty makes the Length == 0 tests in Apply run the first scan.
		objectChildrenRenderer = new Renderer[] {};
		noshadowObjectChildrenRenderer = new Renderer[] {};
		xrayObjectChildrenRenderer = new Renderer[] {};
	}
	
	/// <summary>
	/// Called by Apply only while state is on. Null entries are skipped as well.
	/// </summary>
	public virtual bool CoveringMissing()
	{
		// True when any listed cover object has a disabled renderer; those without a renderer are
		// ignored.
		for (int i = 0; i < noShadowIfHidden.Length; i++){
			if ((bool)noShadowIfHidden[i] && noShadowIfHidden[i].GetComponent<Renderer>() && !noShadowIfHidden[i].GetComponent<Renderer>().enabled) {
				return true;
			}
		}
		return false;
	}
	
	public virtual bool NeedToHide()
	{
		// Text labels are hidden while any listed object has an enabled renderer; null entries are
		// skipped.
		if (hideWhenVisible != null) {
			for (int i = 0; i < hideWhenVisible.Length; i++){
				if ((bool)hideWhenVisible[i] && hideWhenVisible[i].GetComponent<Renderer>() && hideWhenVisible[i].GetComponent<Renderer>().enabled) {
					return true;
				}
			}
		}
		return false;
	}
	
	public virtual void Apply()
	{
		// Renderer lists are cached on first use; renderers added later are not picked up.
		if ((bool)this.@object && this.objectChildrenRenderer.Length == 0) {
			// This overload of GetComponentsInChildren includes the root's own Transform but skips
			// inactive children, so renderers under inactive children are not cached.
			Component[] componentsInChildren = this.@object.GetComponentsInChildren(typeof(Transform));
			int i = 0;
			Component[] objectTransforms = componentsInChildren;
			for (int length = objectTransforms.Length; i < length; i++) {
				if ((bool)((Transform)objectTransforms[i]).GetComponent<Renderer>()) {
					this.objectChildrenRenderer = (Renderer[])RuntimeServices.AddArrays(typeof(Renderer), this.objectChildrenRenderer, new Renderer[] {
						((Transform)objectTransforms[i]).GetComponent<Renderer>()
					});
				}
			}
		}
		if ((bool)this.noshadowObject && this.noshadowObjectChildrenRenderer.Length == 0) {
			Component[] componentsInChildren2 = this.noshadowObject.GetComponentsInChildren(typeof(Transform));
			int j = 0;
			Component[] noshadowTransforms = componentsInChildren2;
			for (int length2 = noshadowTransforms.Length; j < length2; j++) {
				if ((bool)((Transform)noshadowTransforms[j]).GetComponent<Renderer>()) {
					this.noshadowObjectChildrenRenderer = (Renderer[])RuntimeServices.AddArrays(typeof(Renderer), this.noshadowObjectChildrenRenderer, new Renderer[] {
						((Transform)noshadowTransforms[j]).GetComponent<Renderer>()
					});
				}
			}
		}
		if ((bool)this.xrayObject && this.xrayObjectChildrenRenderer.Length == 0) {
			Component[] componentsInChildren3 = this.xrayObject.GetComponentsInChildren(typeof(Transform));
			int k = 0;
			Component[] xrayTransforms = componentsInChildren3;
			for (int length3 = xrayTransforms.Length; k < length3; k++) {
				if ((bool)((Transform)xrayTransforms[k]).GetComponent<Renderer>()) {
					this.xrayObjectChildrenRenderer = (Renderer[])RuntimeServices.AddArrays(typeof(Renderer), this.xrayObjectChildrenRenderer, new Renderer[] {
						((Transform)xrayTransforms[k]).GetComponent<Renderer>()
					});
				}
			}
		}
		// Label is shown only when on and nothing in hideWhenVisible is showing.
		if (this.state && !this.NeedToHide()) {
			if ((bool)this.text) {
				this.text.visible = true;
				for (int l = 0; l < this.text.lines.Length; l++) {
					this.text.lines[l].visible = true;
				}
			}
		} else if ((bool)this.text) {
			this.text.visible = false;
			for (int m = 0; m < this.text.lines.Length; m++) {
				this.text.lines[m].visible = false;
			}
		}
		// When on, the normal object shows unless a cover is missing, then the shadow-free variant
		// shows instead. When off, only the x-ray variant shows.
		if (this.state) {
			// Computed once for the whole pass. For example, if one cover object's renderer is
			// disabled, every normal renderer goes off and every shadow-free renderer comes on.
			bool coverMissing = this.CoveringMissing();
			for (int n = 0; n < this.objectChildrenRenderer.Length; n++) {
				this.objectChildrenRenderer[n].enabled = !coverMissing;
			}
			for (int n = 0; n < this.noshadowObjectChildrenRenderer.Length; n++) {
				this.noshadowObjectChildrenRenderer[n].enabled = coverMissing;
			}
			for (int n = 0; n < this.xrayObjectChildrenRenderer.Length; n++) {
				this.xrayObjectChildrenRenderer[n].enabled = false;
			}
		} else {
			for (int n = 0; n < this.objectChildrenRenderer.Length; n++) {
				this.objectChildrenRenderer[n].enabled = false;
			}
			for (int n = 0; n < this.noshadowObjectChildrenRenderer.Length; n++) {
				this.noshadowObjectChildrenRenderer[n].enabled = false;
			}
			for (int n = 0; n < this.xrayObjectChildrenRenderer.Length; n++) {
				this.xrayObjectChildrenRenderer[n].enabled = true;
			}
		}
	}
	
	/// <summary>
	/// The component records the state here as it handles an entry, so later Update frames compare
	/// against the state already handled.
	/// </summary>
	public virtual void SetLastState(bool lS)
	{
		this.lastState = lS;
	}
	
	public virtual bool GetLastState()
	{
		return this.lastState;
	}
}

[Serializable]
[ExecuteInEditMode]
public class ObjectSwitchAgykamra : MonoBehaviour
{
	public string[] groups;

	public ObjectSwitchAgykamraData[] objectData;

	public GameObject objectsParent;

	public string noShadowPostfix;

	public string xrayPostfix;

	public bool applyOnStart;

	public bool update;

	private GameObject[] children;

	public ObjectSwitchAgykamra()
	{
		this.groups = new string[0];
		this.objectData = new ObjectSwitchAgykamraData[0];
		// With these defaults, a child named "Door_off" becomes the x-ray variant of entry "Door",
		// and "Door_noshadow" becomes its shadow-free variant.
		this.noShadowPostfix = "_noshadow";
		this.xrayPostfix = "_off";
		this.children = new GameObject[0];
	}

	/// <summary>
	/// Does nothing in the editor. At play start it brings each lastState up to date so the first
	/// Update does not react to the serialized states.
	/// </summary>
	public virtual void Awake()
	{
		int i = 0;
		if (Application.isPlaying)
		{
			for (i = 0; i < this.objectData.Length; i++)
			{
				// With applyOnStart every entry is applied; otherwise lastState is synced without
				// applying.
				if (this.objectData[i].state != this.objectData[i].GetLastState() || this.applyOnStart)
				{
					if (this.applyOnStart)
					{
						this.objectData[i].Apply();
					}
					this.objectData[i].SetLastState(this.objectData[i].state);
				}
			}
		}
	}

	public virtual void Update()
	{
		int i = 0;
		int j = 0;
		if (Application.isPlaying)
		{
			// If entries A and B exist and A's state was flipped, A is applied first and then B.
			// This happens once for each changed entry in the same frame.
			for (i = 0; i < this.objectData.Length; i++)
			{
				if (this.objectData[i].state != this.objectData[i].GetLastState())
				{
					this.objectData[i].SetLastState(this.objectData[i].state);
					// The other entries are reapplied too, since their covering and hiding checks
					// may depend on renderers this one just changed.
					this.objectData[i].Apply();
					for (j = 0; j < this.objectData.Length; j++)
					{
						if (i != j)
						{
							this.objectData[j].Apply();
						}
					}
				}
			}
		}
		else if (this.update && this.objectsParent)
		{
			// Entries that are already linked keep their state, label and lists; only the matching
			// object reference is replaced. Entries whose child no longer exists are left in
			// place.
			this.children = new GameObject[0];
			Component[] componentsInChildren = this.objectsParent.GetComponentsInChildren(typeof(Transform));
			Component[] transforms = componentsInChildren;
			for (int k = 0; k < transforms.Length; k++)
			{
				// GetComponentsInChildren returns all descendants, and this test keeps only the
				// direct children of objectsParent.
				if ((((Transform)transforms[k]).parent == this.objectsParent.transform))
				{
					GameObject child = ((Transform)transforms[k]).gameObject;
					string baseName = string.Empty;
					bool found = false;
					ObjectSwitchAgykamraData objectSwitchAgykamraData = null;
					// The shadow-free suffix is tested before the x-ray suffix; the base name is
					// the text before the first occurrence.
					if (child.name.IndexOf(this.noShadowPostfix) > -1)
					{
						// For example, "Lamp_noshadow_off" contains the shadow-free suffix, so it
						// becomes the shadow-free variant of "Lamp", not an x-ray object.
						baseName = child.name.Substring(0, child.name.IndexOf(this.noShadowPostfix));
						found = false;
						for (i = 0; i < this.objectData.Length; i++)
						{
							if (this.objectData[i].name == baseName)
							{
								this.objectData[i].noshadowObject = child;
								found = true;
								break;
							}
						}
						if (!found)
						{
							objectSwitchAgykamraData = new ObjectSwitchAgykamraData();
							objectSwitchAgykamraData.noshadowObject = child;
							objectSwitchAgykamraData.name = baseName;
							this.objectData = (ObjectSwitchAgykamraData[])RuntimeServices.AddArrays(typeof(ObjectSwitchAgykamraData), this.objectData, new ObjectSwitchAgykamraData[]
							{
								objectSwitchAgykamraData
							});
						}
					}
					else if (child.name.IndexOf(this.xrayPostfix) > -1)
					{
						baseName = child.name.Substring(0, child.name.IndexOf(this.xrayPostfix));
						found = false;
						for (i = 0; i < this.objectData.Length; i++)
						{
							if (this.objectData[i].name == baseName)
							{
								this.objectData[i].xrayObject = child;
								found = true;
								break;
							}
						}
						if (!found)
						{
							objectSwitchAgykamraData = new ObjectSwitchAgykamraData();
							objectSwitchAgykamraData.xrayObject = child;
							objectSwitchAgykamraData.name = baseName;
							this.objectData = (ObjectSwitchAgykamraData[])RuntimeServices.AddArrays(typeof(ObjectSwitchAgykamraData), this.objectData, new ObjectSwitchAgykamraData[]
							{
								objectSwitchAgykamraData
							});
						}
					}
					else
					{
						// A name without either suffix is matched in full and becomes the entry's
						// normal object.
						baseName = child.name;
						found = false;
						for (i = 0; i < this.objectData.Length; i++)
						{
							if (this.objectData[i].name == baseName)
							{
								this.objectData[i].@object = child;
								found = true;
								break;
							}
						}
						if (!found)
						{
							objectSwitchAgykamraData = new ObjectSwitchAgykamraData();
							objectSwitchAgykamraData.@object = child;
							objectSwitchAgykamraData.name = baseName;
							this.objectData = (ObjectSwitchAgykamraData[])RuntimeServices.AddArrays(typeof(ObjectSwitchAgykamraData), this.objectData, new ObjectSwitchAgykamraData[]
							{
								objectSwitchAgykamraData
							});
						}
					}
					this.children = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), this.children, new GameObject[]
					{
						child
					});
				}
			}
			// Clearing the flag makes the scan run once each time update is ticked.
			this.update = false;
		}
	}

	public virtual void SwitchObject(object[] parameters)
	{
		int i = 0;
		int j = 0;
		int index = RuntimeServices.UnboxInt32(parameters[0]);
		// parameters[1] indexes into groups, and parameters[2] is the state to set.
		int index2 = RuntimeServices.UnboxInt32(parameters[1]);
		bool state = RuntimeServices.UnboxBoolean(parameters[2]);
		// The group string is a comma-separated list of entry names; unknown names are ignored.
		UnityScript.Lang.Array names = (UnityScript.Lang.Array)(System.Array)this.groups[index2].Split(new char[]
		{
			","[0]
		});
		int[] indexes = new int[0];
		if (names != null)
		{
			// Names are compared without trimming. With "Door,Lamp" both entries are found, but
			// with "Door, Lamp" the second lookup searches for " Lamp".
			for (i = 0; i < names.length; i++)
			{
				for (j = 0; j < this.objectData.Length; j++)
				{
					if (RuntimeServices.EqualityOperator(this.objectData[j].name, names[i]))
					{
						indexes = (int[])RuntimeServices.AddArrays(typeof(int), indexes, new int[]
						{
							j
						});
						// Only the first entry with a given name is switched.
						break;
					}
				}
			}
		}
		// lastState is left unchanged here. In play mode, the next Update then sees each changed
		// state and reapplies every entry, including ones outside the group.
		for (i = 0; i < indexes.Length; i++)
		{
			this.objectData[indexes[i]].state = state;
			this.objectData[indexes[i]].Apply();
		}
	}

	public virtual void Main()
	{
	}
}
