/*
 * Keeps per-object snapshots of local transform, active state and renderer materials in an
 * inspector-editable array. CaptureSnapshot fills one entry from its assigned game object.
 * RestoreSnapshot writes back a single category of that entry, chosen by a string key, so
 * position, visibility and materials can be restored independently.
 */
using UnityEngine;

[System.Serializable]
public class SnapshotStruct{
	public string timeStamp = string.Empty;
	public string description = string.Empty;
	public int id;
	public GameObject gameObject;
	public Vector3 position = Vector3.zero;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 scale = Vector3.one;
	public bool state = true;
	public Material[] materials = new Material[0];
}

public class SelectionSnapshots : MonoBehaviour {
	
	public SnapshotStruct[] snapshots = new SnapshotStruct[0];
	
	public SnapshotStruct[] snapshotsBackup = new SnapshotStruct[0];
	
	[HideInInspector]
	public string[] captureButtonLabels = new string[]{"Original","Lightmap setting","Special Button","Play Mode"};
	
	public virtual void CaptureSnapshot(int i){
		// The entry at index i must exist and have its gameObject assigned; an index outside
		// snapshots throws.
		SnapshotStruct thisSnapshot = snapshots[i];
		// Local values are stored, so restoring places the object relative to whatever parent it
		// has then.
		thisSnapshot.position = thisSnapshot.gameObject.transform.localPosition;
		thisSnapshot.rotation = thisSnapshot.gameObject.transform.localRotation;
		thisSnapshot.scale = thisSnapshot.gameObject.transform.localScale;
		thisSnapshot.state = thisSnapshot.gameObject.activeSelf;
		
		// Materials are taken only when a Renderer exists; otherwise the entry keeps its earlier
		// materials array.
		if(thisSnapshot.gameObject.GetComponent<Renderer>()) thisSnapshot.materials = thisSnapshot.gameObject.GetComponent<Renderer>().sharedMaterials;
	}
	public virtual void RestoreSnapshot(int i,string t){
		SnapshotStruct thisSnapshot = snapshots[i];
		
		// The key must be "transform", "state" or "materials"; any other string restores nothing.
		switch(t){
		case "transform":
			thisSnapshot.gameObject.transform.localPosition = thisSnapshot.position;
            thisSnapshot.gameObject.transform.localRotation = thisSnapshot.rotation;
            thisSnapshot.gameObject.transform.localScale = thisSnapshot.scale;
		break;
		case "state":
			thisSnapshot.gameObject.SetActive(thisSnapshot.state);
		break;
		case "materials":
			if(thisSnapshot.gameObject.GetComponent<Renderer>()) thisSnapshot.gameObject.GetComponent<Renderer>().sharedMaterials = thisSnapshot.materials;
		break;
		}
	}
}
