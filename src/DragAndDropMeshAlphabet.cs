/*
 * Holds inspector references linking a drag-and-drop click object to its parent, original and
 * random-placement transforms.
 */
using UnityEngine;

[System.Serializable]
public class DragAndDropMeshAlphabet : MonoBehaviour {	

	public DragAndDropClick clickObject;
	public Transform parentObj;
	public Transform[]	parentOriginalTransform;
	public Transform parentRandomTransform;
	
	public void Main() {}
}
